namespace DSStore.Transport
{
    /// <summary>
    /// 切片服务器信息
    /// </summary>
    public class ServerInfo
    {
        /// <summary>
        /// 服务器名
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
    }
}
