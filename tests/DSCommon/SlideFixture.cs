/*
 * Builds on-disk test slides in a unique temp folder and starts the slide service stub over its
 * slides folder on a loopback port. xUnit creates one instance per test class that declares it
 * through IClassFixture and calls Dispose afterwards. Every .mds written here is filled with the
 * same solid-colour JPEG tile, so the tests check metadata rather than image content.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SlideServiceStub;
using Syvator.DigitalSlide;

namespace BackEnd.Tests.DSCommonTests
{
    /// <summary>
    /// 测试切片：切片文件夹 251（info.ini + 1.mds + link0/1.mds）、加密切片 252（密码 secret）、单文件 glass.mds；
    /// 并在空闲的回环端口上启动切片服务替身
    /// </summary>
    public class SlideFixture : IDisposable
    {
        public const string Password = "secret";

        public string Root { get; private set; }
        public string SlidesDir { get { return Path.Combine(Root, "slides"); } }
        public string FolderSlide { get { return Path.Combine(SlidesDir, "251"); } }
        public string SingleMds { get { return Path.Combine(Root, "glass.mds"); } }
        public SlideServer Server { get; private set; }

        public SlideFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "dscommon-" + Guid.NewGuid().ToString("N"));
            MakeSlide(FolderSlide, 600, 400, null);
            // These values agree with the 600×400 1.mds written above. The tests derive their
            // expected scan regions and sub-image scale from the scanRegion keys and the link0
            // box.
            File.WriteAllText(Path.Combine(FolderSlide, "info.ini"),
                "[info]\nGuid=guid-251\nmifwidth=600\nmifheight=400\nscanlens=40\nscale=0.25\ncreateTime=1600000000\n" +
                "scanRegion_Left=1000\nscanRegion_Top=2000\nscanRegion_Right=1150\nscanRegion_Bottom=2100\n" +
                "[link]\nlinknum=1\n[link0]\nx1=100\ny1=40\nx2=300\ny2=140\nlens=80\n");
            MakeSlide(Path.Combine(FolderSlide, "link0"), 400, 200, null);
            MakeSlide(Path.Combine(SlidesDir, "252"), 300, 200, Password);
            // 252's info.ini carries only the Guid. Its image size and other values come from its
            // password-protected .mds.
            File.WriteAllText(Path.Combine(SlidesDir, "252", "info.ini"), "[info]\nGuid=guid-252\n");
            WriteMds(SingleMds, 500, 300, null);

            // Port 0 asks the OS for an unused port. FreePort reads the assigned number and
            // releases it, so the stub server can bind that port.
            int port = FreePort();
            Server = new SlideServer(SlidesDir, port);
            Server.Start();
        }

        public string NetUrl(int slideId)
        {
            // The URL has the shape SlideUrl parses: a service path ending in the slide ID, plus
            // SlideID, TYPE and TICKET query arguments.
            return string.Format("http://127.0.0.1:{0}/vsproxy/slides/{1}?SlideID={1}&TYPE=0&TICKET=1", Server.Port, slideId);
        }

        public void Dispose()
        {
            // The server serves files from under Root, so it is shut down before Root is deleted
            // recursively.
            Server.Dispose();
            Directory.Delete(Root, true);
        }

        private static void MakeSlide(string dir, int width, int height, string password)
        {
            Directory.CreateDirectory(dir);
            WriteMds(Path.Combine(dir, "1.mds"), width, height, password);
        }

        private static void WriteMds(string fileName, int width, int height, string password)
        {
            // Every slide shares objective 40 and scale 0.25, and 251's info.ini repeats those
            // values.
            MdsBaseInfo info = new MdsBaseInfo
            {
                Width = width,
                Height = height,
                TileWidth = 256,
                TileHeight = 256,
                TileFormat = TileFormat.TF_BGR24BITS_JPEG_FILE,
                ScanObjective = 40,
                Scale = 0.25,
                TierCount = 1,
                Layers = MdsFile.CreateLayers(width, height, 256, 256, 2),
            };
            byte[] tile = Tile();
            // The callback returns the same tile bytes for every tier, layer, row and column. A
            // null password writes an unencrypted file.
            MdsFile.Write(fileName, info, (tier, layer, row, col) => tile, null, null, password);
        }

        private static byte[] Tile()
        {
            // The tile's 256×256 size matches the TileWidth and TileHeight declared in the slide
            // info.
            using (Bitmap bitmap = new Bitmap(256, 256))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (MemoryStream stream = new MemoryStream())
            {
                g.Clear(Color.SteelBlue);
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
