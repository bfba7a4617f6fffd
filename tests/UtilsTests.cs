/*
 * Tests shared helpers: Base64 HMAC-SHA1 signing, the alert and redirect scripts MessageBox writes
 * into a page, validation, parsing and quoting helpers, and the canonical string used to sign HTTP
 * requests. The MessageBox test runs a real ASP.NET application in a separate app domain through
 * PageHost.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;
using Syvator.Utils;
using Xunit;

namespace BackEnd.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void SignatureIsBase64HmacSha1()
        {
            // The message comes first and the key second.
            Assert.Equal("3nybhbi3iqa8ino29wqQcBydtNk=", CryptoString.ComputeHMACSHA1Hash("The quick brown fox jumps over the lazy dog", "key"));
        }

        /// <summary>Hosts an ASP.NET application in this process and renders one page.</summary>
        public class PageHost : MarshalByRefObject
        {
            /// <summary>
            /// Runs inside the hosted app domain, and deriving from MarshalByRefObject lets the
            /// test call it through a proxy. SimpleWorkerRequest sends the rendered response into
            /// the writer.
            /// </summary>
            public string Render(string page, string query)
            {
                using (StringWriter writer = new StringWriter())
                {
                    HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
                    return writer.ToString();
                }
            }
        }

        [Fact]
        public void PagesShowAlertsAndRedirects()
        {
            string site = Path.Combine(Path.GetTempPath(), "utils_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            // The new app domain loads types from the site's bin folder, so the assemblies holding
            // PageHost and MessageBox are copied there.
            foreach (Type type in new[] { typeof(PageHost), typeof(MessageBox) })
                File.Copy(type.Assembly.Location, Path.Combine(site, "bin", Path.GetFileName(type.Assembly.Location)));
            File.WriteAllText(Path.Combine(site, "a.aspx"), "<%@ Page Language=\"C#\" %><%@ Import Namespace=\"Syvator.Utils\" %>\n" +
                "<script runat=\"server\">protected void Page_Load(object s, EventArgs e) {\n" +
                "  if (Request[\"r\"] == \"1\") { MessageBox.Show(\"k2\", \"已保存\", \"~/list.aspx?id=1\", RedircetType.Replare); MessageBox.Redirect(\"k3\", \"~/b.aspx\", RedircetType.Normal); MessageBox.PageClose(\"bye\"); }\n" +
                "  else { MessageBox.Show(\"it's 保存\"); MessageBox.Show(\"second\"); }\n" +
                "}</script><html><body><form id=\"f\" runat=\"server\"></form></body></html>");
            PageHost host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);

            string alert = host.Render("a.aspx", "");
            Assert.Contains("<script type=\"text/javascript\" defer>alert('it\\u0027s 保存');</script>", alert);
            Assert.DoesNotContain("second", alert);

            string redirect = host.Render("a.aspx", "r=1");
            // The ~/ prefix resolves against the application root "/". RedircetType.Replare maps
            // to location.replace and Normal maps to location.href.
            Assert.Contains("alert('已保存');window.location.replace('/list.aspx?id=1');", redirect);
            Assert.Contains("window.location.href='/b.aspx';", redirect);
            Assert.Contains("alert('bye');window.close();", redirect);
        }

        [Fact]
        public void ValidationHelpersAndRequestSigning()
        {
            Assert.True(ValidateHelper.IsEmail("user.name@example.com"));
            Assert.False(ValidateHelper.IsEmail("user@"));
            Assert.True(ValidateHelper.IsContainHtmlTag("a <b>bold</b>"));
            // A bare < with no tag shape is not counted as HTML.
            Assert.False(ValidateHelper.IsContainHtmlTag("1 < 2"));
            Assert.True(ValidateHelper.IsImageFile("切片.JPG"));
            // Only the final extension counts, in any letter case.
            Assert.False(ValidateHelper.IsImageFile("a.jpg.exe"));
            Assert.Equal(12, HtmlHelper.StrToInt("12", -1));
            // A partial number falls back to the default instead of having its numeric prefix
            // parsed.
            Assert.Equal(-1, HtmlHelper.StrToInt("12a", -1));
            Assert.Equal("O''Brien", SqlHelper.SafeParameter("O'Brien"));

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1/slides/1?x=2");
            request.Method = "PUT";
            request.ContentType = "image/jpeg";
            request.Date = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            request.Headers["Content-Md5"] = "md5";
            request.Headers["X-DSS-B"] = "2";
            request.Headers["x-dss-a"] = "1";
            // The lines are the method, Content-Md5, Content-Type and the Date in GMT, then the
            // x-dss- headers lowercased and sorted by name (B was added before a), then the path
            // without host or query.
            string expected = "PUT\nmd5\nimage/jpeg\nFri, 02 Jan 2026 03:04:05 GMT\nx-dss-a:1\nx-dss-b:2\n/slides/1";
            Assert.Equal(expected, ValidateHelper.BuildStringToSign(request));
            // The signature is the HMAC-SHA1 of that string under the key.
            Assert.Equal(CryptoString.ComputeHMACSHA1Hash(expected, "key"), ValidateHelper.ClacSignature(request, "key"));
        }
    }
}
