/*
 * Computes a keyed HMAC-SHA1 signature of a string and returns it as Base64.
 */
namespace Syvator.Utils {
    using System;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// 字符串加密类
    /// </summary>
    public class CryptoString {
        /// <summary>
        /// 计算字符串的HMAC-SHA1签名，返回Base64
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string ComputeHMACSHA1Hash(string value, string key) {
            // Key and value are both UTF-8 encoded; the 20-byte digest always becomes 28 Base64
            // characters.
            using (HMACSHA1 hmac = new HMACSHA1(Encoding.UTF8.GetBytes(key))) {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(value)));
            }
        }
    }
}
