/*
 * Tests the static DSConverter export engine. Each test gets a fresh temp folder with a synthetic
 * 1100×700 slide of three 3D tiers, converts it to an output format, and compares the result with
 * the source's own Capture at the same scale. Expected reads the source through DigitalSlideFile,
 * Read decodes each output format back into a Bitmap, and AssertSame compares the two by sampling.
 * The converter's progress and cancel state are static, so the collection turns off parallel runs.
 * Network cases go through the SlideServiceStub server on a free loopback port.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using BitMiracle.LibTiff.Classic;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.ExportEngine
{
    using Converter = global::DSExporter.DSConverter;

    /// <summary>
    /// DSConverter的进度与取消是静态的：不与其它测试并行
    /// </summary>
    [CollectionDefinition("DSConverter", DisableParallelization = true)]
    public class DSConverterCollection
    {
    }

    /// <summary>
    /// 导出引擎DSConverter：各输出格式、3D层、网络切片、取消与失败返回
    /// </summary>
    [Collection("DSConverter")]
    public class DSConverterTests : IDisposable
    {
        private const int SlideWidth = 1100;
        private const int SlideHeight = 700;
        private const int Tiers = 3;
        /// <summary>
        /// xUnit constructs the class anew for each test, so every test gets its own folder and
        /// slide, and Dispose deletes them.
        /// </summary>
        private readonly string m_Dir;
        private readonly string m_Slide;

        public DSConverterTests()
        {
            m_Dir = Path.Combine(Path.GetTempPath(), "dsconv_" + Guid.NewGuid().ToString("N"));
            m_Slide = Path.Combine(m_Dir, "src");
            CreateSlide(m_Slide, null);
        }

        public void Dispose()
        {
            Directory.Delete(m_Dir, true);
        }

        #region 测试切片与读图

        /// <summary>
        /// 写一个3层3D、3级金字塔的测试切片：渐变加上随3D层变化的色块
        /// </summary>
        private static void CreateSlide(string dir, string password)
        {
            Directory.CreateDirectory(dir);
            // Each 3D tier is drawn once at full resolution. The tile callback below then cuts and
            // scales it into tiles.
            Bitmap[] tiers = new Bitmap[Tiers];
            for (int t = 0; t < Tiers; t++)
            {
                tiers[t] = new Bitmap(SlideWidth, SlideHeight, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(tiers[t]))
                {
                    for (int i = 0; i * 50 < SlideWidth; i++)
                    {
                        for (int j = 0; j * 50 < SlideHeight; j++)
                        {
                            // Each 50-pixel square has the grey level (i*37 + j*101 + t*60) mod
                            // 256, so neighbouring squares differ and each tier shifts by 60. For
                            // example, square i=1, j=0 on tier 2 is 37+120=157.
                            using (Brush brush = new SolidBrush(Color.FromArgb((i * 37 + j * 101 + t * 60) % 256, (i * 37 + j * 101 + t * 60) % 256, (i * 37 + j * 101 + t * 60) % 256)))
                            {
                                g.FillRectangle(brush, i * 50, j * 50, 50, 50);
                            }
                        }
                    }
                }
            }
            MdsBaseInfo info = new MdsBaseInfo
            {
                Width = SlideWidth, Height = SlideHeight, TileWidth = 256, TileHeight = 256, TileFormat = TileFormat.TF_BGR24BITS_JPEG_FILE,
                ScanObjective = 40, Scale = 0.25, TierCount = Tiers, TierSpacing = 1.5,
                Layers = MdsFile.CreateLayers(SlideWidth, SlideHeight, 256, 256, 3)
            };
            MdsFile.Write(Path.Combine(dir, "1.mds"), info, (tier, layer, row, col) =>
            {
                // s is the scale of the pyramid layer being written. The whole tier is drawn at
                // that scale, shifted by -col*256 and -row*256 so the cell's window lands in the
                // tile. WhiteSmoke fills the part past the image edge in the last row and column.
                double s = info.Layers[layer].Scale;
                using (Bitmap tile = new Bitmap(256, 256, PixelFormat.Format24bppRgb))
                using (MemoryStream ms = new MemoryStream())
                {
                    using (Graphics g = Graphics.FromImage(tile))
                    {
                        g.Clear(Color.WhiteSmoke);
                        g.DrawImage(tiers[tier], new RectangleF(-col * 256, -row * 256, (float)(SlideWidth * s), (float)(SlideHeight * s)));
                    }
                    tile.Save(ms, ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }, null, null, password);
            // The tier bitmaps are disposed only after MdsFile.Write returns, because the callback
            // draws from them while the file is written.
            foreach (Bitmap b in tiers)
            {
                b.Dispose();
            }
        }

        /// <summary>
        /// 源切片在该倍率下的区域截图
        /// </summary>
        private Bitmap Expected(double scale, Rectangle region, int? tier, string slide = null)
        {
            using (DigitalSlideFile ds = new DigitalSlideFile(slide ?? m_Slide))
            {
                // The output size is the region times the scale, truncated; for example,
                // 840×0.5=420 and 580×0.5=290. A null tier uses the Capture overload that takes no
                // tier.
                int w = (int)(region.Width * (float)scale), h = (int)(region.Height * (float)scale);
                return (Bitmap)(tier.HasValue ? ds.Capture(scale, region.X, region.Y, w, h, tier.Value) : ds.Capture(scale, region.X, region.Y, w, h));
            }
        }

        /// <summary>
        /// 读出图像文件（JPEG、JPEG 2000、TIFF/SVS的某页、新切片的某3D层）
        /// </summary>
        private Bitmap Read(string file, int page = 0)
        {
            switch (Path.GetExtension(file))
            {
                case ".jp2":
                    string bmp = file + ".bmp";
                    // JPEG 2000 is decoded by the external opj_decompress tool into a sibling
                    // .bmp. Its redirected stdout is drained before WaitForExit so a full pipe
                    // cannot stall the child process.
                    Process p = Process.Start(new ProcessStartInfo("opj_decompress", "-i \"" + file + "\" -o \"" + bmp + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                    p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    using (Image image = Image.FromFile(bmp))
                    {
                        return new Bitmap(image);
                    }
                case ".tif":
                case ".svs":
                    using (Tiff tiff = Tiff.Open(file, "r"))
                    {
                        // page picks the TIFF directory; for multi-tier TIFF output each tier is a
                        // page.
                        Assert.True(tiff.SetDirectory((short)page));
                        Assert.True(tiff.IsTiled());
                        int w = tiff.GetField(TiffTag.IMAGEWIDTH)[0].ToInt(), h = tiff.GetField(TiffTag.IMAGELENGTH)[0].ToInt();
                        int[] raster = new int[w * h];
                        // The TOPLEFT orientation gives rows top-down. Each packed int is unpacked
                        // with Tiff.GetR, GetG and GetB into a 24-bit bitmap.
                        Assert.True(tiff.ReadRGBAImageOriented(w, h, raster, BitMiracle.LibTiff.Classic.Orientation.TOPLEFT));
                        Bitmap result = new Bitmap(w, h, PixelFormat.Format24bppRgb);
                        for (int y = 0; y < h; y++)
                        {
                            for (int x = 0; x < w; x++)
                            {
                                int v = raster[y * w + x];
                                result.SetPixel(x, y, Color.FromArgb(Tiff.GetR(v), Tiff.GetG(v), Tiff.GetB(v)));
                            }
                        }
                        return result;
                    }
                case ".mds":
                    using (DigitalSlideFile ds = new DigitalSlideFile(file))
                    {
                        // For .mds output, page is the 3D tier, and the whole image is captured at
                        // scale 1.
                        return (Bitmap)ds.Capture(1.0, 0, 0, ds.Width, ds.Height, page);
                    }
                default:
                    // Copying into a new Bitmap lets the image loaded by Image.FromFile be
                    // disposed, which releases the file.
                    using (Image image = Image.FromFile(file))
                    {
                        return new Bitmap(image);
                    }
            }
        }

        /// <summary>
        /// 尺寸相同，取样点（每3像素）中颜色差过大的不到1%
        /// </summary>
        private static void AssertSame(Bitmap expected, Bitmap actual)
        {
            Assert.Equal(expected.Size, actual.Size);
            int bad = 0, count = 0;
            // Every third pixel is sampled, skipping the 1-pixel border, and a sample is bad when
            // the summed channel difference exceeds 48. For a 420×290 image that is 140×96 = 13440
            // samples, so at most 134 may differ.
            for (int y = 1; y < expected.Height - 1; y += 3)
            {
                for (int x = 1; x < expected.Width - 1; x += 3, count++)
                {
                    Color a = expected.GetPixel(x, y), b = actual.GetPixel(x, y);
                    if (Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) > 48)
                    {
                        bad++;
                    }
                }
            }
            Assert.True(bad * 100 < count, bad + " of " + count + " differ");
            // Both bitmaps are disposed here, so callers pass in freshly created ones.
            expected.Dispose();
            actual.Dispose();
        }

        private string Dest(string name)
        {
            return Path.Combine(m_Dir, name);
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        #endregion

        [Theory]
        [InlineData(".jpg")]
        [InlineData(".jp2")]
        [InlineData(".tif")]
        [InlineData(".svs")]
        [InlineData(".mds")]
        public void EachOutputType_HoldsTheSourceRegionAtThatScale(string extension)
        {
            Rectangle region = new Rectangle(101, 60, 840, 580);
            string dest = Dest("out" + extension);

            // Each extension picks the writer for that format; the same region, scale and
            // arguments are used for every format.
            Assert.True(Converter.ConvertRegion3D(m_Slide, dest, 0.5f, region, 1, 1, 95));

            // Progress is static and stays at 100 after a successful call returns.
            Assert.Equal(100, Converter.GetProgress());
            AssertSame(Expected(0.5, region, 1), Read(dest));
            if (extension == ".svs")
            {
                using (Tiff tiff = Tiff.Open(dest, "r"))
                {
                    string description = tiff.GetField(TiffTag.IMAGEDESCRIPTION)[0].ToString();
                    Assert.StartsWith("Aperio", description);
                    // AppMag 20 is the source objective 40 times the 0.5 scale. MPP 0.5 equals the
                    // source Scale 0.25 divided by 0.5.
                    Assert.Contains("|AppMag = 20|MPP = 0.5", description);
                }
            }
            if (extension == ".mds")
            {
                using (DigitalSlideFile ds = new DigitalSlideFile(dest))
                {
                    Assert.Equal(20.0, ds.ScanObjective);
                    Assert.Equal(2, ds.LayerCount);
                    Assert.Equal(1, ds.TierCount);
                    // The output has two pyramid layers. Layer 1 is at half the output scale, 0.25
                    // of the source, so the region becomes 840×0.25 by 580×0.25 = 210×145, and
                    // only that top-left part of tile (0,0) is compared.
                    using (Bitmap tile = new Bitmap(new MemoryStream(ds.GetTierCellData(0, 1, 0, 0))))
                    {
                        AssertSame(Expected(0.25, region, 1), tile.Clone(new Rectangle(0, 0, 210, 145), PixelFormat.Format24bppRgb));
                    }
                }
            }
        }

        [Fact]
        public void AllTiers_BecomePagesTiersOrOneFileEach()
        {
            Rectangle whole = new Rectangle(0, 0, SlideWidth, SlideHeight);
            Assert.True(Converter.Convert3D(m_Slide, Dest("all.tif"), 0, -1, 90));
            Assert.True(Converter.Convert3D(m_Slide, Dest("all.mds"), 0, -1, 90));
            // The expectations at scale 1 show that the Convert3D outputs are full size. The tier
            // arguments of -1 write every tier.
            Assert.True(Converter.ConvertRegion3D(m_Slide, Dest("all.jpg"), 0.5f, Rectangle.Empty, 1, -1, 90));

            for (int tier = 0; tier < Tiers; tier++)
            {
                // Tier t of the source becomes page t of the TIFF and tier t of the new .mds.
                AssertSame(Expected(1, whole, tier), Read(Dest("all.tif"), tier));
                AssertSame(Expected(1, whole, tier), Read(Dest("all.mds"), tier));
            }
            AssertSame(Expected(0.5, whole, 1), Read(Dest("all.jpg")));
            AssertSame(Expected(0.5, whole, 2), Read(Dest("all_2.jpg")));
            // In the JPEG case, the tier-1 image keeps the plain file name, tier 2 is written with
            // an _2 suffix, and no _1 file exists.
            Assert.False(File.Exists(Dest("all_1.jpg")));
        }

        [Fact]
        public void NetworkSlide_ThroughTheSlideService_WithItsPassword()
        {
            string folder = Path.Combine(m_Dir, "service");
            // The stub serves each subfolder under the slide ID that names it; slide 8 is
            // password-protected.
            CreateSlide(Path.Combine(folder, "7"), null);
            CreateSlide(Path.Combine(folder, "8"), "secret");
            int port = FreePort();
            using (SlideServiceStub.SlideServer server = new SlideServiceStub.SlideServer(folder, port))
            {
                server.Start();
                string url = "http://127.0.0.1:" + port + "/vsproxy/slides/{0}?SlideID={0}&TYPE=0&TICKET=1";
                Rectangle region = new Rectangle(300, 100, 600, 500);

                Assert.True(Converter.ConvertRegion(string.Format(url, 7), Dest("net.tif"), 0.5f, region));
                // The encrypted slide fails both without a password and with a wrong one, leaving
                // no enc.jpg, then succeeds under the same name with the right password.
                Assert.False(Converter.ConvertRegion(string.Format(url, 8), Dest("enc.jpg"), 0.5f, region));
                Assert.False(Converter.ConvertRegion(string.Format(url, 8), Dest("enc.jpg"), 0.5f, region, "wrong"));
                Assert.False(File.Exists(Dest("enc.jpg")));
                Assert.True(Converter.ConvertRegion(string.Format(url, 8), Dest("enc.jpg"), 0.5f, region, "secret"));

                AssertSame(Expected(0.5, region, null), Read(Dest("net.tif")));
                AssertSame(Expected(0.5, region, null), Read(Dest("enc.jpg")));
            }
        }

        [Fact]
        public void LocalEncryptedSlide_OpensOnlyWithItsPassword()
        {
            string slide = Path.Combine(m_Dir, "enc");
            CreateSlide(slide, "secret");
            Rectangle region = new Rectangle(0, 0, 400, 300);

            // A local encrypted slide follows the same rules as the network one.
            Assert.False(Converter.ConvertRegion(slide, Dest("enc.jpg"), 1f, region));
            Assert.False(Converter.ConvertRegion(slide, Dest("enc.jpg"), 1f, region, "wrong"));
            Assert.True(Converter.ConvertRegion(slide, Dest("enc.jpg"), 1f, region, "secret"));
            AssertSame(Expected(1, region, null), Read(Dest("enc.jpg")));
        }

        [Fact]
        public void Cancel_StopsTheConversionAndLeavesNoFile()
        {
            Assert.True(Converter.ConvertRegion3D(m_Slide, Dest("warm.jpg"), 0.25f, Rectangle.Empty, 0, 1, 80));
            // A Cancel issued while nothing runs still makes the next conversion fail without
            // leaving a file.
            Converter.Cancel();
            Assert.False(Converter.Convert3D(m_Slide, Dest("cancel.tif"), 0, -1, 80));
            Assert.False(File.Exists(Dest("cancel.tif")));

            // Scale 2 over all tiers into .mds runs long enough to be cancelled partway. SpinUntil
            // waits up to 60 seconds for progress to start or for the task to finish.
            Task<bool> running = Task.Run(() => Converter.ConvertRegion3D(m_Slide, Dest("cancel.mds"), 2f, Rectangle.Empty, 0, -1, 80));
            SpinWait.SpinUntil(() => Converter.GetProgress() > 0 || running.IsCompleted, 60000);
            Converter.Cancel();
            Assert.False(running.Result);
            // Progress stays where the cancellation stopped it instead of being reset or set to
            // 100.
            Assert.InRange(Converter.GetProgress(), 1, 99);
            Assert.False(File.Exists(Dest("cancel.mds")));

            // This call succeeds, which shows that a cancel does not outlast the conversion it
            // stopped.
            Assert.True(Converter.Convert3D(m_Slide, Dest("after.jpg"), 0, 1, 80));
        }

        [Fact]
        public void Failures_ReturnFalse()
        {
            Rectangle region = new Rectangle(0, 0, 200, 200);
            // Six failure cases follow: a missing source, a .png output, a 3D call with these tier
            // arguments, scale 0, a URL to a port with no listener, and a destination in a folder
            // that does not exist.
            Assert.False(Converter.ConvertRegion(Path.Combine(m_Dir, "missing"), Dest("a.jpg"), 1f, region));
            Assert.False(Converter.ConvertRegion(m_Slide, Dest("a.png"), 1f, region));
            Assert.False(Converter.ConvertRegion3D(m_Slide, Dest("a.jpg"), 1f, region, 2, 2, 80));
            Assert.False(Converter.ConvertRegion(m_Slide, Dest("a.jpg"), 0f, region));
            Assert.False(Converter.ConvertRegion("http://127.0.0.1:" + FreePort() + "/vsproxy/slides/1?SlideID=1", Dest("a.jpg"), 1f, region));
            Assert.False(Converter.ConvertRegion(m_Slide, Path.Combine(m_Dir, "no", "dir", "a.tif"), 1f, region));
            // The source slide is a subfolder, so GetFiles sees only files a failed call might
            // have left behind.
            Assert.Empty(Directory.GetFiles(m_Dir));
        }
    }
}
