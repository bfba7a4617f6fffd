/*
 * Tests slide metadata reading for local slide folders, single .mds files, password-protected
 * slides and network slides served by the fixture's slide service stub. They also cover SlideUrl
 * parsing and the writing and reading of a target info.ini through TargetSlideInfo. The shared
 * SlideFixture builds its slides once for the whole class, and every test only reads them. Tests
 * that write get a fresh directory from NewDir under the fixture root, so the shared slides stay
 * untouched and the files are removed with the root.
 */
using System;
using System.Drawing;
using System.IO;
using DSCommon;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.DSCommonTests
{
    public class DSCommonTests : IClassFixture<SlideFixture>
    {
        private readonly SlideFixture m_Slides;

        public DSCommonTests(SlideFixture slides)
        {
            m_Slides = slides;
        }

        [Fact]
        public void ReadsLocalFolderSlideAndSingleMds()
        {
            // The second argument -1 selects the main image. A non-negative value selects a
            // sub-image by its link index, as the next test and the null result for index 5 show.
            DSInfo si = SlideReader.Read(m_Slides.FolderSlide, -1);
            Assert.Equal("251", si.SlideName);
            // For a folder slide, ImageUrl points at the folder's 1.mds, while SlideName comes
            // from the folder name.
            Assert.Equal(Path.Combine(m_Slides.FolderSlide, "1.mds"), si.ImageUrl);
            Assert.Equal("guid-251", si.Guid);
            Assert.Equal(new Size(600, 400), si.ImageSize);
            Assert.Equal(0.25, si.Scale);
            Assert.Equal(40f, si.ScanObjective);
            // The region comes from the scanRegion keys in info.ini: Left 1000, Top 2000, Right
            // 1150 and Bottom 2100 give width 150 and height 100.
            Assert.Equal(new RectangleF(1000, 2000, 150, 100), si.ScanRegion);
            // createTime in info.ini holds Unix seconds, which are read as UTC and compared in
            // local time.
            Assert.Equal(new DateTime(2020, 9, 13, 12, 26, 40, DateTimeKind.Utc).ToLocalTime(), si.CreateTime);
            Assert.Equal(EncryptType.NoEncrypt, si.EncryptType);
            Assert.False(si.Is3D);

            DSInfo single = SlideReader.Read(m_Slides.SingleMds, -1);
            // A bare .mds file takes its name from the file name without extension, and ImageUrl
            // is the file itself.
            Assert.Equal("glass", single.SlideName);
            Assert.Equal(m_Slides.SingleMds, single.ImageUrl);
            Assert.Equal(new Size(500, 300), single.ImageSize);

            // Slide 252 was written with a password. Reading it without one still returns an info
            // object, marked as Password-encrypted.
            Assert.Equal(EncryptType.Password, SlideReader.Read(Path.Combine(m_Slides.SlidesDir, "252"), -1).EncryptType);
        }

        [Fact]
        public void ReadsLocalSubImageFromItsRoi()
        {
            DSInfo si = SlideReader.Read(m_Slides.FolderSlide, 0);
            // Index 0 is the [link0] entry, whose image is the 1.mds inside the link0 subfolder.
            Assert.Equal(Path.Combine(m_Slides.FolderSlide, "link0", "1.mds"), si.ImageUrl);
            Assert.Equal(new Size(400, 200), si.ImageSize);
            Assert.Equal(80f, si.ScanObjective);
            Assert.Equal(0.125, si.Scale);
            // The expected values are the link0 box (x1 100, y1 40, x2 300, y2 140) scaled by the
            // main image's 0.25: 1000+100×0.25=1025, 2000+40×0.25=2010, 200×0.25=50 and
            // 100×0.25=25. The Scale of 0.125 is then 50 region units over 400 pixels.
            Assert.Equal(new RectangleF(1025, 2010, 50, 25), si.ScanRegion);
            Assert.Equal("guid-251", si.Guid);
        }

        [Fact]
        public void ReadsNetworkSlideThroughTheSlideService()
        {
            // The service serves the same slides folder, so the network read must match a local
            // read of that folder field for field.
            DSInfo local = SlideReader.Read(m_Slides.FolderSlide, -1);
            string url = m_Slides.NetUrl(251);
            DSInfo si = SlideReader.Read(url, -1);
            // ImageUrl stays the URL that was passed in, not a local path.
            Assert.Equal(url, si.ImageUrl);
            Assert.Equal(local.SlideName, si.SlideName);
            Assert.Equal(local.Guid, si.Guid);
            Assert.Equal(local.CreateTime, si.CreateTime);
            Assert.Equal(local.ImageSize, si.ImageSize);
            Assert.Equal(local.Scale, si.Scale);
            Assert.Equal(local.ScanObjective, si.ScanObjective);
            Assert.Equal(local.ScanRegion, si.ScanRegion);
            Assert.Equal(local.TileFormat, si.TileFormat);
            Assert.Equal(local.TierCount, si.TierCount);

            DSInfo sub = SlideReader.Read(url, 0);
            Assert.Equal(new Size(400, 200), sub.ImageSize);
            Assert.Equal(0.125, sub.Scale);
            Assert.Equal(new RectangleF(1025, 2010, 50, 25), sub.ScanRegion);
            // info.ini declares only one link, so index 5 yields null.
            Assert.Null(SlideReader.Read(url, 5));
        }

        [Fact]
        public void NetworkSlideWithPasswordAsksForItAndChecksIt()
        {
            string url = m_Slides.NetUrl(252);
            // Without a password, the network read returns a stub info carrying only the name, the
            // URL and EncryptType.Password, so a caller can prompt for the password.
            DSInfo asked = SlideReader.Read(url, -1);
            Assert.Equal(EncryptType.Password, asked.EncryptType);
            Assert.Equal("252", asked.SlideName);
            Assert.Equal(url, asked.ImageUrl);

            // A wrong password gives null rather than an exception.
            Assert.Null(SlideReader.Read(url, -1, "wrong"));

            DSInfo si = SlideReader.Read(url, -1, SlideFixture.Password);
            Assert.Equal("guid-252", si.Guid);
            Assert.Equal(new Size(300, 200), si.ImageSize);
        }

        [Fact]
        public void ParsesSlideUrlAndRejectsBadOnes()
        {
            SlideUrl url = new SlideUrl("http://10.1.1.1/vsproxy/slides/251?SlideID=251&TYPE=0&TICKET=123456789");
            // ServiceUrl is everything before '?', and Server is the host. GetArgument matches
            // "Ticket" to TICKET regardless of case, and an absent argument gives an empty string.
            Assert.Equal("http://10.1.1.1/vsproxy/slides/251", url.ServiceUrl);
            Assert.Equal("10.1.1.1", url.Server);
            Assert.Equal(251, url.SlideID);
            Assert.Equal("123456789", url.GetArgument("Ticket"));
            Assert.Equal(string.Empty, url.GetArgument("guid"));
            Assert.False(SlideUrl.IsNetUrl("/data/slides/251"));

            Assert.Throws<ArgumentNullException>(() => new SlideUrl(null));
            // A URL with no SlideID query throws a plain Exception with this message, and a
            // non-numeric SlideID also throws.
            Assert.Equal("slide url error.", Assert.Throws<Exception>(() => new SlideUrl("http://10.1.1.1/vsproxy/slides/251")).Message);
            Assert.Throws<Exception>(() => new SlideUrl("http://10.1.1.1/vsproxy/slides/251?SlideID=abc"));
        }

        [Fact]
        public void CreatesInfoIniForARegionAndReadsItBack()
        {
            DSInfo src = SlideReader.Read(m_Slides.FolderSlide, -1);
            // Tier values are set on the source so the test can check that passing true as the
            // last argument copies them into info.ini.
            src.TierCount = 3;
            src.TierSpacing = 1.5;
            string dir = NewDir();
            TargetSlideInfo.CreateInfoINI(src, dir, new Rectangle(100, 50, 400, 300), 20, true);

            TargetSlideInfo target = new TargetSlideInfo(dir);
            Assert.Equal(src.ImageUrl, target.OriginalSlideUrl);
            Assert.Equal("guid-251", target.OriginalGuid);
            Assert.Equal(40f, target.OriginalScanObjective);
            Assert.Equal(20f, target.ScanObjective);
            Assert.Equal(0.5f, target.Scale);
            Assert.Equal(new Size(400, 300), target.ImageSize);
            Assert.Equal(new Rectangle(100, 50, 400, 300), target.AssemblyRegion);
            // Scale 0.5 is the target objective 20 over the source's 40. ScanRegion maps the pixel
            // region through the source's 0.25: 1000+100×0.25=1025, 2000+50×0.25=2012.5, expected
            // as 2012, and 400×0.25 by 300×0.25 gives 100×75.
            Assert.Equal(new RectangleF(1025, 2012, 100, 75), target.ScanRegion);
            SlideINI ini = new SlideINI(Path.Combine(dir, "info.ini"));
            Assert.Equal(3, ini.GetTierCount());
            Assert.Equal(1.5, ini.GetTierSpace());

            string whole = NewDir();
            // Rectangle.Empty means the whole 600×400 image. With false as the last argument, the
            // tier count written is 1, even though src still carries TierCount 3.
            TargetSlideInfo.CreateInfoINI(src, whole, Rectangle.Empty, 40, false);
            Assert.Equal(new Rectangle(0, 0, 600, 400), new TargetSlideInfo(whole).AssemblyRegion);
            Assert.Equal(1, new SlideINI(Path.Combine(whole, "info.ini")).GetTierCount());
        }

        [Fact]
        public void TargetSlideRoiIsWrittenUpdatedAndRead()
        {
            string dir = NewDir();
            TargetSlideInfo.CreateInfoINI(SlideReader.Read(m_Slides.FolderSlide, -1), dir, Rectangle.Empty, 40, false);
            // The constructor accepts either the folder or the info.ini path itself.
            TargetSlideInfo target = new TargetSlideInfo(Path.Combine(dir, "info.ini"));
            ROI roi = new ROI { LinkId = "link2", ID = 2, X1 = 10, Y1 = 20, X2 = 110, Y2 = 70, Lens = 40, ImageWidth = 400, ImageHeight = 200, Rows = 1, Cols = 2, HasPicture = true };
            target.UpdateROI(roi);
            roi.X2 = 210;
            // The second UpdateROI with the same ID replaces the first entry's values, which a
            // fresh TargetSlideInfo then reads back from disk.
            target.UpdateROI(roi);

            ROI read = new TargetSlideInfo(dir).GetROI(2);
            Assert.Equal(new[] { 10, 20, 210, 70, 40, 400, 200 }, new[] { read.X1, read.Y1, read.X2, read.Y2, read.Lens, read.ImageWidth, read.ImageHeight });
            Assert.Equal("link2", read.LinkId);
            Assert.Equal(2u, read.Cols);
            Assert.True(read.HasPicture);

            // CropROI clips to the image size. (-10,-5,700,100) becomes x 0..600 and y 0..95,
            // since -5+100=95. In the second case, 500+200 is cut at 600 to width 100, and 350+100
            // is cut at 400 to height 50.
            Assert.Equal(new Rectangle(0, 0, 600, 95), new Rectangle(-10, -5, 700, 100).CropROI(new Size(600, 400)));
            Assert.Equal(new Rectangle(500, 350, 100, 50), new Rectangle(500, 350, 200, 100).CropROI(new Size(600, 400)));
            Assert.Throws<ArgumentException>(() => new TargetSlideInfo(Path.Combine(dir, "missing")));
        }

        private string NewDir()
        {
            // Each call makes a unique folder inside Root, so the fixture's Dispose deletes it.
            string dir = Path.Combine(m_Slides.Root, "target-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
