using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DSCommon
{
    /// <summary>
    /// slide object url管理类
    /// </summary>
    /// <example>
    /// http://10.111.1.123/vsproxy/slides/251?SlideID=251&TYPE=0&TICKET=123456789
    /// </example>
    public class SlideUrl
    {
        /// <summary>
        /// slide server路径，类似 http://10.1.1.1/vsproxy/slides/251
        /// </summary>
        public string ServiceUrl
        {
            get;
            private set;
        }

        /// <summary>
        /// slide server ip或者机器名
        /// </summary>
        public string Server
        {
            get;
            private set;
        }

        /// <summary>
        /// slide ID
        /// </summary>
        public int SlideID
        {
            get;
            private set;
        }

        /// <summary>
        /// 其他类似参数
        /// </summary>
        private Dictionary<string, string> m_dictArguments = new Dictionary<string, string>();

        /// <summary>
        /// 初始化SlideUrl
        /// </summary>
        /// <param name="url">slide服务器路径，类似.
        /// http://10.1.1.1/vsproxy/slides/251?SlideID=251&TYPE=0&TICKET=123456789</param>
        public SlideUrl(string url)
        {
            // An empty string is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(url))
                throw new ArgumentNullException();

            m_url = url;            
            if( IsNetUrl(m_url))
            {
                ParseUrl();
            }
        }       

        /// <summary>
        /// 解析slide URL
        /// </summary>
        private void ParseUrl()
        {
            try
            {
                // Without a '?', IndexOf returns -1 and Substring throws. That case, a missing or
                // non-numeric slideid, a duplicate key, and a failed server match all surface as
                // the wrapping "slide url error." exception.
                int queryStart = m_url.IndexOf('?');
                // slide server url
                this.ServiceUrl = m_url.Substring(0, queryStart);

                this.Server= m_ServerRegex.Match(ServiceUrl).Result("${server}");
                string query = m_url.Substring(queryStart + 1);
                ParseArguments(query);
                // GetArgument returns an empty string for a missing slideid, and int.Parse rejects
                // it.
                this.SlideID = int.Parse(GetArgument("slideid"));
            }
            catch(Exception ex)
            {
                throw new Exception("slide url error.", ex);
            }
        }

        /// <summary>
        /// 解析传递参数
        /// </summary>
        /// <param name="arguments">形如 “Guid=12ESDD-3456HH&TYPE=0”(不包含？)</param>
        private void ParseArguments(string arguments)
        {
            string[] pairs = arguments.Split('&');

            foreach (string pair in pairs)
            {
                // Splitting into at most two parts keeps any later '=' in the value, so "a=b=c"
                // gives key "a" and value "b=c". A pair with no '=' is skipped.
                string[] keyValue = pair.Split(new char[] { '=' }, 2);
                if (keyValue != null && keyValue.Length == 2)
                {
                    // Keys are lowercased so GetArgument matches them regardless of case. Two keys
                    // that differ only by case collide, and Dictionary.Add throws.
                    string key = keyValue[0].ToLower();
                    m_dictArguments.Add(key, keyValue[1]);
                }
            }
        }

        /// <summary>
        /// 得到slide的参数值
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetArgument(string key)
        {
            if (string.IsNullOrEmpty(key))
                throw new ArgumentNullException("key");

            // Lowercases the key the same way ParseArguments did. An unknown key returns
            // string.Empty instead of throwing.
            string lowerKey = key.ToLower();
            if (m_dictArguments.ContainsKey(lowerKey))
            {
                return m_dictArguments[lowerKey];
            }

            return string.Empty;
        }

        /// <summary>
        /// 是否为网络url（以http开头）
        /// </summary>
        /// <param name="url">slide服务器路径，类似.
        /// http://10.1.1.1/vsproxy/slides/251?SlideID=251&TYPE=0&TICKET=123456789</param>
        /// <returns></returns>
        public static bool IsNetUrl(string url)
        {
            string lowerUrl = url.ToLower();
            if (lowerUrl.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
                return true;

            return false;
        }

        private string m_url;
        private static Regex m_ServerRegex = new Regex(@"^(?<proto>\w+)://(?<server>[^/]+)?/[^\?]+", RegexOptions.Compiled);
    }
}
