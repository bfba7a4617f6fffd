/*
 * Hosts an ASP.NET application inside this console process and prints the output of one page
 * request. Main creates the host over the site folder beside the executable. The returned PageHost
 * lives in the application's own domain, so Render runs there and only the rendered text comes
 * back.
 */
namespace Syvator.Utils.Example {
    using System;
    using System.IO;
    using System.Web;
    using System.Web.Hosting;

    /// <summary>
    /// 在本进程内承载ASP.NET应用，处理一个页面请求并返回输出
    /// </summary>
    public class PageHost : MarshalByRefObject {
        /// <summary>
        /// 处理页面请求
        /// </summary>
        /// <param name="page">页面，如Alert.aspx</param>
        /// <param name="query">查询字符串</param>
        /// <returns>页面输出</returns>
        public string Render(string page, string query) {
            using (StringWriter writer = new StringWriter()) {
                HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, query, writer));
                return writer.ToString();
            }
        }
    }

    /// <summary>
    /// Syvator.Utils示例：打印调用MessageBox.Show的页面
    /// </summary>
    public static class Program {
        public static int Main(string[] args) {
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            PageHost host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", site);
            // With no arguments, Alert.aspx is rendered with an empty query; with one argument,
            // only the page is chosen.
            string page = args.Length > 0 ? args[0] : "Alert.aspx";
            string query = args.Length > 1 ? args[1] : string.Empty;
            Console.WriteLine(host.Render(page, query));
            return 0;
        }
    }
}
