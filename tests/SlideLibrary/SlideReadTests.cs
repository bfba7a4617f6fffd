/*
 * Opens generated test slides through DigitalSlideFile and checks what it reports against what
 * TestSlides wrote: sizes, layer grids, tile pixels, cropping, thumbnail, capture, linked
 * sub-images, J2K-to-JPEG conversion and refusal of bad input. Each test builds its own slide in a
 * fresh temp folder, so tests share no state.
 */
using System;
using System.Drawing;
using System.IO;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.SlideLibrary
{
    public class SlideReadTests
    {
        [Fact]
        public void ReadsInfoLayersTilesThumbnailCaptureAndSubImage()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "s1");
            TestSlides.AddLink(slide, 0);
            using (IDigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                // Layer 0 is 3 columns by 2 rows (600/256 and 400/256 rounded up), so cell (0, 1,
                // 2) below is the bottom-right corner.
                Assert.Equal(new[] { 600, 400, 256, 2 }, new[] { ds.Width, ds.Height, ds.TileWidth, ds.LayerCount });
                Assert.Equal(40, ds.ScanObjective);
                Assert.Equal(0.25, ds.Scale);
                Assert.Equal(SlideType.ROI, ds.SlideType);
                LayerInfo layer1 = ds.GetLayer(1);
                Assert.Equal(new[] { 1, 2 }, new[] { layer1.Rows, layer1.Cols });
                // TileColor(1, 0, 1) is (100, 0, 100), so a match shows GetCellData takes layer,
                // row and column in the order Make coloured the tiles.
                TestSlides.AssertNear(TestSlides.TileColor(1, 0, 1), TestSlides.CenterColor(ds.GetCellData(1, 0, 1)));
                Assert.Equal(ds.GetCellData(0, 1, 2), ds.GetJpeg2kToJpegCellData(0, 1, 2));
                // The stored corner tile is a full 256 square, and CropTile trims it to the part
                // inside the image: 600 - 512 = 88 by 400 - 256 = 144.
                using (Image crop = Image.FromStream(new MemoryStream(ds.CropTile(0, 1, 2, ds.GetCellData(0, 1, 2)))))
                    Assert.Equal(new Size(600 - 512, 400 - 256), crop.Size);

                // A width of 200 keeps the 3:2 ratio: 400 * 200 / 600 = 133.3, truncated to 133.
                byte[] thumbnail = ds.GetThumbnail();
                Assert.True(File.Exists(Path.Combine(slide, "1.jpg")));
                using (Image image = Image.FromStream(new MemoryStream(thumbnail)))
                    Assert.Equal(new Size(200, 133), image.Size);

                // At scale 1.0 the point (300, 300) falls in row 1, column 1 of layer 0 (300 / 256
                // = 1), hence TileColor(0, 1, 1).
                using (Bitmap capture = (Bitmap)ds.Capture(1.0, 300, 300, 100, 50))
                {
                    Assert.Equal(new Size(100, 50), capture.Size);
                    TestSlides.AssertNear(TestSlides.TileColor(0, 1, 1), capture.GetPixel(5, 5));
                }

                using (ISubImage sub = ds.OpenSubImage(0))
                {
                    Assert.Equal(new Size(300, 200), sub.ImgSize);
                    // The rectangle is the ROI that AddLink wrote, (100, 50) to (250, 150), given
                    // as x, y, width 150 and height 100.
                    Assert.Equal(new Rectangle(100, 50, 150, 100), sub.ImgRectOnParent);
                    Assert.Equal(0.125f, sub.Scale);
                    TestSlides.AssertNear(Color.White, TestSlides.CenterColor(sub.GetCellData(0, 0, 1)));
                }
            }
        }

        [Fact]
        public void J2kTilesComeBackAsJpeg()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "j2k", format: TileFormat.TF_RGB24BITS_J2K_STREAM);
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                Assert.Equal(TileFormat.TF_RGB24BITS_J2K_STREAM, ds.TileFormat);
                // 0xFF 0x4F starts a JPEG 2000 codestream and 0xFF 0xD8 starts a JPEG, so raw
                // cells stay J2K while the tier call converts them.
                Assert.Equal(new byte[] { 0xFF, 0x4F }, new[] { ds.GetCellData(0, 0, 0)[0], ds.GetCellData(0, 0, 0)[1] });
                byte[] jpeg = ds.GetJpeg2kToJpegTierCellData(0, 0, 0, 0);
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpeg[0], jpeg[1] });
                TestSlides.AssertNear(Color.Blue, TestSlides.CenterColor(jpeg));
            }
        }

        [Fact]
        public void MissingOrBrokenSlidesAreRefused()
        {
            string root = TestSlides.NewDir();
            Assert.Throws<SlidePathException>(() => new DigitalSlideFile(Path.Combine(root, "none")));
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            Assert.Throws<SlidePathException>(() => new DigitalSlideFile(Path.Combine(root, "empty")));
            string broken = Path.Combine(root, "broken");
            Directory.CreateDirectory(broken);
            File.WriteAllText(Path.Combine(broken, "1.mds"), "not a zip");
            Assert.Throws<OpenSlideFailedException>(() => new DigitalSlideFile(broken));
            using (DigitalSlideFile ds = new DigitalSlideFile(TestSlides.Make(root, "ok")))
            {
                // Only layers 0 and 1 exist, and a cell outside the 2x3 grid gives null rather
                // than an exception.
                Assert.Throws<ArgumentOutOfRangeException>(() => ds.GetLayer(2));
                Assert.Null(ds.GetCellData(0, 5, 5));
            }
        }

        [Fact]
        public void SingleMdsFileKeepsSideFilesInDsmeta()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "one");
            string mds = Path.Combine(Path.GetDirectoryName(slide), "one.mds");
            // Once the path points at the lone file, the name comes from the file name and side
            // files go to a folder named after the file plus .dsmeta.
            File.Move(Path.Combine(slide, "1.mds"), mds);
            using (DigitalSlideFile ds = new DigitalSlideFile(mds))
            {
                Assert.Equal("one", ds.SlideName);
                Assert.Equal(600, ds.Width);
                Assert.True(File.Exists(Path.Combine(mds + ".dsmeta", "info.ini")));
            }
        }
    }
}
