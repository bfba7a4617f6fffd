using System;
using System.IO;
using System.Net;

namespace DSExporter
{
    /// <summary>
    /// FTP信息
    /// </summary>
    [Serializable()]
    public class FtpInfo
    {
        /// <summary>
        /// Port starts at 21, the standard FTP control port, until it is set.
        /// </summary>
        private int m_Port = 21;

        /// <summary>
        /// 服务器
        /// </summary>
        public string Server
        {
            get;
            set;
        }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName
        {
            get;
            set;
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// 登录FTP服务器
        /// </summary>
        /// <returns>登录成功时为true</returns>
        public bool Login()
        {
            try
            {
                // An empty file name gives the path "/", so a listing of the root directory serves
                // as the login test.
                FtpWebRequest request = CreateRequest(string.Empty, WebRequestMethods.Ftp.ListDirectory);
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    // The listing is read through and discarded; only whether the request succeeds
                    // matters.
                    reader.ReadToEnd();
                }
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// 上传文件到FTP根目录
        /// </summary>
        /// <param name="localFile">本地文件</param>
        /// <param name="progress">进度回调(百分比),返回false时取消上传</param>
        /// <returns>上传完成时为true,取消时为false</returns>
        public bool Upload(string localFile, Func<int, bool> progress)
        {
            // Path.GetFileName drops the folders, so a local path such as C:\out\data.zip is sent
            // to /data.zip at the server root.
            FtpWebRequest request = CreateRequest(Path.GetFileName(localFile), WebRequestMethods.Ftp.UploadFile);
            using (FileStream fs = File.OpenRead(localFile))
            {
                request.ContentLength = fs.Length;
                using (Stream ftpStream = request.GetRequestStream())
                {
                    byte[] buffer = new byte[64 * 1024];
                    long sent = 0;
                    int read;
                    while ((read = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ftpStream.Write(buffer, 0, read);
                        sent += read;
                        // The product is computed in long, so large files cannot overflow it. For
                        // a 102400-byte file, the first 65536-byte chunk gives 65536*100/102400 =
                        // 64.
                        int percentage = fs.Length == 0 ? 100 : (int)(sent * 100 / fs.Length);
                        if (progress != null && !progress(percentage))
                        {
                            // Cancelling aborts the request before any server response is read.
                            request.Abort();
                            return false;
                        }
                    }
                }
            }
            // Fetching the response after the request stream is closed completes the transfer. A
            // server rejection shows up here as a WebException, which Upload does not catch.
            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                return true;
            }
        }

        private FtpWebRequest CreateRequest(string fileName, string method)
        {
            UriBuilder uri = new UriBuilder(Uri.UriSchemeFtp, Server, Port, "/" + fileName);
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri.Uri);
            request.Method = method;
            request.UsePassive = true;
            request.UseBinary = true;
            request.KeepAlive = false;
            request.Timeout = 30000;
            // Without a user name no credentials are set, and FtpWebRequest falls back to an
            // anonymous login.
            if (!string.IsNullOrEmpty(UserName))
            {
                request.Credentials = new NetworkCredential(UserName, Password);
            }
            return request;
        }
    }
}
