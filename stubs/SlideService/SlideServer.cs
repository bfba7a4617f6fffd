// 切片服务替身（stubs/SlideService）：本机没有的vsproxy切片服务（SOAP 1.1，命名空间 http://www.syvator.com/）的替代。
// 在127.0.0.1上用HttpListener监听，按SOAP信封中的操作作答；每个切片的ID即切片文件夹下的子文件夹名，
// 所有答复都经Syvator.DigitalSlide的DigitalSlideFile从切片文件算出：
// OpenSlide（结果0；密码加密的切片为8）、OpenSlideWithPassword（用DigitalSlideFile.Decrypt校验密码，错误为9）、
// CloseSlide、CaptureImage（DigitalSlideFile.Capture截取区域，返回JPEG）。找不到切片为1。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using DSCommon.SlideService;
using Syvator.DigitalSlide;

namespace SlideServiceStub
{
    /// <summary>
    /// 切片服务替身：HttpListener上的SOAP 1.1服务
    /// </summary>
    public class SlideServer : IDisposable
    {
        #region Const

        /// <summary>
        /// 服务契约的命名空间
        /// </summary>
        public const string ServiceNamespace = "http://www.syvator.com/";

        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// 结果码：成功
        /// </summary>
        public const int ResultOK = 0;

        /// <summary>
        /// 结果码：找不到切片
        /// </summary>
        public const int ResultNotFound = 1;

        /// <summary>
        /// 结果码：切片已加密，需要密码
        /// </summary>
        public const int ResultEncrypted = 8;

        /// <summary>
        /// 结果码：密码错误
        /// </summary>
        public const int ResultWrongPassword = 9;

        #endregion

        #region Private Field

        private readonly string m_SlideFolder;
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly Dictionary<int, DigitalSlideFile> m_OpenSlides = new Dictionary<int, DigitalSlideFile>();
        private readonly object m_LockObj = new object();
        private Thread m_Thread;

        #endregion

        #region Public Method

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="slideFolder">切片文件夹，每个切片的ID即其子文件夹名</param>
        /// <param name="port">127.0.0.1上的端口</param>
        public SlideServer(string slideFolder, int port)
        {
            m_SlideFolder = Path.GetFullPath(slideFolder);
            Port = port;
            m_Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        /// <summary>
        /// 监听端口
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void Start()
        {
            m_Listener.Start();
            m_Thread = new Thread(Listen) { IsBackground = true };
            m_Thread.Start();
        }

        /// <summary>
        /// 停止监听并关闭所有打开的切片
        /// </summary>
        public void Dispose()
        {
            m_Listener.Close();
            lock (m_LockObj)
            {
                foreach (DigitalSlideFile slide in m_OpenSlides.Values)
                {
                    slide.Dispose();
                }
                m_OpenSlides.Clear();
            }
        }

        #endregion

        #region Private Method

        private void Listen()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Handle((HttpListenerContext)state), context);
            }
        }

        /// <summary>
        /// 处理一个SOAP请求
        /// </summary>
        private void Handle(HttpListenerContext context)
        {
            int status = 200;
            byte[] reply;
            try
            {
                XElement envelope = XElement.Load(context.Request.InputStream);
                XElement operation = envelope.Element(XName.Get("Body", SoapNamespace)).Elements().First();
                object body = Dispatch(operation);
                reply = WriteEnvelope(operation.Name.LocalName + "Response", body, null);
            }
            catch (Exception ex)
            {
                status = 500;
                reply = WriteEnvelope(null, null, ex.Message);
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        /// <summary>
        /// 按操作名调用，返回答复的消息体（CloseSlide无消息体）
        /// </summary>
        private object Dispatch(XElement op)
        {
            int slideId = ReadInt(op, "slideId");
            switch (op.Name.LocalName)
            {
                case "OpenSlide":
                    {
                        int result;
                        SlideInfo info = OpenSlide(slideId, null, out result);
                        return new OpenSlideResponseBody { OpenSlideResult = info, result = result };
                    }
                case "OpenSlideWithPassword":
                    {
                        int result;
                        SlideInfo info = OpenSlide(slideId, Read(op, "password") ?? string.Empty, out result);
                        return new OpenSlideWithPasswordResponseBody { OpenSlideWithPasswordResult = info, result = result };
                    }
                case "CloseSlide":
                    CloseSlide(slideId);
                    return null;
                case "CaptureImage":
                    byte[] jpeg = CaptureImage(slideId, ReadInt(op, "imageId"), XmlConvert.ToDouble(Read(op, "scale")),
                        ReadInt(op, "x"), ReadInt(op, "y"), ReadInt(op, "width"), ReadInt(op, "height"));
                    return new CaptureImageResponseBody { CaptureImageResult = jpeg };
                default:
                    throw new NotSupportedException("Operation not supported: " + op.Name.LocalName);
            }
        }

        /// <summary>
        /// 打开切片；password为null时只打开，加密的切片返回8；否则用密码解密，错误返回9
        /// </summary>
        private SlideInfo OpenSlide(int slideId, string password, out int result)
        {
            string slidePath = Path.Combine(m_SlideFolder, slideId.ToString());
            if (!Directory.Exists(slidePath))
            {
                result = ResultNotFound;
                return null;
            }

            DigitalSlideFile slide = new DigitalSlideFile(slidePath);
            if (slide.EncryptType != EncryptType.NoEncrypt)
            {
                if (password == null)
                {
                    slide.Dispose();
                    result = ResultEncrypted;
                    return new SlideInfo { Name = slide.SlideName };
                }
                if (!slide.Decrypt(password))
                {
                    slide.Dispose();
                    result = ResultWrongPassword;
                    return null;
                }
            }

            lock (m_LockObj)
            {
                DigitalSlideFile old;
                if (m_OpenSlides.TryGetValue(slideId, out old))
                {
                    old.Dispose();
                }
                m_OpenSlides[slideId] = slide;
            }
            result = ResultOK;
            return new SlideInfo
            {
                Name = slide.SlideName,
                CreateTime = (long)(slide.CreateTime - new DateTime(1970, 1, 1)).TotalSeconds,
                Guid = slide.Guid,
                Image = GetImageInfo(slide),
            };
        }

        private void CloseSlide(int slideId)
        {
            lock (m_LockObj)
            {
                DigitalSlideFile slide;
                if (m_OpenSlides.TryGetValue(slideId, out slide))
                {
                    slide.Dispose();
                    m_OpenSlides.Remove(slideId);
                }
            }
        }

        /// <summary>
        /// 截取切片（imageId小于0）或其子图像（link文件夹）上的区域，返回JPEG
        /// </summary>
        private byte[] CaptureImage(int slideId, int imageId, double scale, int x, int y, int width, int height)
        {
            DigitalSlideFile slide;
            lock (m_LockObj)
            {
                m_OpenSlides.TryGetValue(slideId, out slide);
            }
            if (slide == null)
            {
                //未打开的切片先打开（加密的切片须先用OpenSlideWithPassword打开）
                int result;
                OpenSlide(slideId, null, out result);
                if (result != ResultOK)
                {
                    throw new InvalidOperationException("Slide is not open: " + slideId + ", result " + result);
                }
                lock (m_LockObj)
                {
                    slide = m_OpenSlides[slideId];
                }
            }

            DigitalSlideFile subSlide = null;
            try
            {
                lock (slide)
                {
                    IDigitalSlideFile source = slide;
                    if (imageId >= 0)
                    {
                        subSlide = new DigitalSlideFile(Path.Combine(slide.SlideFullName, "link" + imageId));
                        source = subSlide;
                    }
                    using (Image image = source.Capture(scale, x, y, width, height))
                    using (MemoryStream stream = new MemoryStream())
                    {
                        image.Save(stream, ImageFormat.Jpeg);
                        return stream.ToArray();
                    }
                }
            }
            finally
            {
                if (subSlide != null)
                {
                    subSlide.Dispose();
                }
            }
        }

        /// <summary>
        /// 主图像及其子图像（有link文件夹的ROI）的信息
        /// </summary>
        private static ImageInfo GetImageInfo(DigitalSlideFile slide)
        {
            List<ImageInfo> subImages = new List<ImageInfo>();
            foreach (ROI roi in slide.ROIs)
            {
                string linkDir = Path.Combine(slide.SlideFullName, "link" + roi.ID);
                if (!File.Exists(Path.Combine(linkDir, "1.mds")) && !File.Exists(Path.Combine(linkDir, "1.mi2")))
                {
                    continue;
                }
                ISubImage img = slide.OpenSubImage(roi.ID);
                subImages.Add(new ImageInfo
                {
                    ID = roi.ID,
                    ImgSize = new SizeInfo { Width = img.ImgSize.Width, Height = img.ImgSize.Height },
                    Scale = img.Scale,
                    ScanObjective = img.ScanObjective,
                    ScanRegion = ToRegion(img.ScanRegion),
                    TileFormat = (int)img.TileFormat,
                    TierCount = img.TierCount,
                    TierSpacing = img.TierSpace,
                });
                img.Close();
            }

            return new ImageInfo
            {
                ID = -1,
                ImgSize = new SizeInfo { Width = slide.Width, Height = slide.Height },
                Scale = slide.Scale,
                ScanObjective = slide.ScanObjective,
                ScanRegion = ToRegion(slide.ScanRegion),
                TileFormat = (int)slide.TileFormat,
                TierCount = slide.TierCount,
                TierSpacing = slide.TierSpacing,
                SubImages = subImages.ToArray(),
            };
        }

        private static RegionInfo ToRegion(RectangleF rect)
        {
            return new RegionInfo { X = rect.X, Y = rect.Y, Width = rect.Width, Height = rect.Height };
        }

        private static string Read(XElement op, string name)
        {
            XElement e = op.Elements().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null ? null : e.Value;
        }

        private static int ReadInt(XElement op, string name)
        {
            return XmlConvert.ToInt32(Read(op, name));
        }

        /// <summary>
        /// 写SOAP 1.1信封：消息体用数据契约序列化；fault不为null时写SOAP Fault
        /// </summary>
        private static byte[] WriteEnvelope(string replyName, object body, string fault)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    writer.WriteStartElement("s", "Envelope", SoapNamespace);
                    writer.WriteStartElement("s", "Body", SoapNamespace);
                    if (fault != null)
                    {
                        writer.WriteStartElement("s", "Fault", SoapNamespace);
                        writer.WriteElementString("faultcode", "s:Server");
                        writer.WriteElementString("faultstring", fault);
                        writer.WriteEndElement();
                    }
                    else if (body != null)
                    {
                        new DataContractSerializer(body.GetType(), replyName, ServiceNamespace).WriteObject(writer, body);
                    }
                    else
                    {
                        writer.WriteStartElement(replyName, ServiceNamespace);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                return stream.ToArray();
            }
        }

        #endregion
    }
}
