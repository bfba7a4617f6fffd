/*
 * Checks strings with regular expressions (e-mail form, presence of an HTML-like tag, image file
 * extension) and builds a signature for an outgoing HttpWebRequest. BuildStringToSign assembles
 * canonical text from the request method, selected headers, the x-dss- headers in sorted order and
 * the request path; ClacSignature passes that text with a key to CryptoString.ComputeHMACSHA1Hash.
 */
namespace Syvator.Utils {
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Net;
    using System.Collections.Generic;

    /// <summary>
    /// 公共验证类
    /// </summary>
    public class ValidateHelper {

        private static Regex m_EmailRegex = new System.Text.RegularExpressions.Regex(@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);   

        /// <summary>
        /// 判断 邮箱格式是否正确
        /// </summary>
        /// <param name="strIn"></param>
        /// <returns></returns>
        public static bool IsEmail(string strIn) {
            return m_EmailRegex.IsMatch(strIn);
        }

        /// <summary>
        /// 判断 字符串中是否包含HTML标记
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsContainHtmlTag(string str) {
            // Matches any text from < to the next > with no < or > inside, such as "<b>" or
            // "</p>"; "a < b" alone does not match.
            return Regex.Match(str, @"<\/*[^<>]*>", RegexOptions.Multiline).Success;
        }

        /// <summary>
        /// 判断 文件名是否为图片
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool IsImageFile(string filename) {
            //:使用正则表达式
            return Regex.Match(filename, @"[^/\*\?<>\|]+(\.jpg|\.gif|\.bmp|\.png)$", RegexOptions.IgnoreCase).Success;
        }

        public static string ClacSignature(HttpWebRequest req, string key) {
            string stringToSign = BuildStringToSign(req);
            return CryptoString.ComputeHMACSHA1Hash(stringToSign, key);
        }

        /// <summary>
        /// Lines in order are method, Content-Md5, Content-Type and Date, each followed by "\n"; a
        /// missing header leaves an empty line.
        /// </summary>
        public static string BuildStringToSign(HttpWebRequest request) {
            StringBuilder sb = new StringBuilder();

            sb.Append(request.Method);
            sb.Append("\n");
            sb.Append(request.Headers["Content-Md5"]);
            sb.Append("\n");
            sb.Append(request.Headers["Content-Type"]);
            sb.Append("\n");
            sb.Append(request.Headers["Date"]);
            sb.Append("\n");

            List<string> dssKeys = new List<string>();
            // Names are lowercased, so X-Dss-A and x-dss-a are treated alike; the lookup below
            // still finds the value because header names are case-insensitive.
            foreach (string key in request.Headers.Keys) {
                string tKey = key.ToLowerInvariant();
                if (tKey.StartsWith("x-dss-")) {
                    dssKeys.Add(tKey);
                }
            }

            // Sorted with the default string comparer, so for X-Dss-B and x-dss-a the lines are
            // "x-dss-a:value" then "x-dss-b:value".
            dssKeys.Sort();
            foreach (string key in dssKeys) {
                sb.Append(key);
                sb.Append(":");
                sb.Append(request.Headers[key]);
                sb.Append("\n");
            }
            // AbsolutePath excludes the query string, so query parameters are not signed.
            sb.Append(request.RequestUri.AbsolutePath);
            return sb.ToString();
        }
    }

}
