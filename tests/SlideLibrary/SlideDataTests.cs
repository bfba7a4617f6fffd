/*
 * Checks DigitalSlideFile and the INI classes on slide folders built by TestSlides. Most tests
 * write through one DigitalSlideFile, dispose it, then open a new one, so the values must come
 * back from the files on disk. The tests cover ROI sections in info.ini, INI rules, annotation
 * XML, voice files, attachments, the adjustment document, profile, macro and label images, and
 * password encryption. HuffmanTablesFirst builds a profile JPEG whose segments come in an unusual
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.SlideLibrary
{
    public class SlideDataTests
    {
        [Fact]
        public void RoisAreWrittenToInfoIniAndReadBack()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "roi");
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                // The two ROIs are stored under their LinkId sections, link0 and link3.
                ds.UpdateROIs(new[]
                {
                    new ROI { LinkId = "link0", ID = 0, X1 = 1, Y1 = 2, X2 = 30, Y2 = 40, Lens = 20, Rows = 1, Cols = 1 },
                    new ROI { LinkId = "link3", ID = 3, X1 = 5, Y1 = 6, X2 = 70, Y2 = 80, Lens = 40, HasPicture = true },
                });
            }
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                Assert.Equal(new[] { 0, 3 }, ds.ROIs.Select(r => r.ID).ToArray());
                ROI roi = ds.GetROI(3);
                Assert.Equal(new[] { 5, 6, 70, 80, 40 }, new[] { roi.X1, roi.Y1, roi.X2, roi.Y2, roi.Lens });
                Assert.True(roi.HasPicture);
                // GetROI returns null for an ID that was never written, here 1.
                Assert.Null(ds.GetROI(1));
                // Rewriting with only ROI 0 must set LinkNum to 1 and drop the link3 section, so
                // its x1 then reads as "".
                ds.UpdateROIs(new[] { ds.GetROI(0) });
            }
            SlideINI ini = new SlideINI(Path.Combine(slide, "info.ini"));
            Assert.Equal("1", ini.Read("LINK", "LinkNum"));
            Assert.Equal("", ini.Read("link3", "x1"));
        }

        [Fact]
        public void IniFileFollowsWindowsProfileRules()
        {
            string path = Path.Combine(TestSlides.NewDir(), "a.ini");
            INIFile ini = new INIFile(path);
            // ReadValue returns "" for a missing key.
            Assert.Equal("", ini.ReadValue("info", "none"));
            ini.WriteValue("Info", "GUID", "g1");
            ini.WriteValue("info", "tierCount", "3");
            ini.WriteValue("link0", "x1", "7");
            // Section and key names match regardless of case.
            Assert.Equal("g1", ini.ReadValue("INFO", "Guid"));
            // Writing under a different case replaces the value but keeps the first spelling,
            // "[Info]" and "GUID". The file has no blank lines between sections.
            ini.WriteValue("info", "guid", "g2");
            Assert.Equal(new[] { "[Info]", "GUID=g2", "tierCount=3", "[link0]", "x1=7" }, File.ReadAllLines(path));
            // A null value deletes one key; a null key and value delete the whole section, also
            // matched regardless of case.
            ini.WriteValue("info", "TierCount", null);
            ini.WriteValue("LINK0", null, null);
            Assert.Equal(new[] { "[Info]", "GUID=g2" }, File.ReadAllLines(path));
        }

        [Fact]
        public void AnnotationsAreWrittenAndReadBack()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "notes");
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                Annotation rect = Annotation.CreateAnnotation(AnnotationType.Rectangle);
                rect.Guid = "a1";
                // A non-ASCII name checks that the text survives the round trip through the
                // annotation file.
                rect.Name = "区域";
                rect.Scale = 0.5f;
                rect.Font = new Font(FontFamily.GenericSansSerif, 10);
                rect.Region = new RectangleF(10, 20, 30, 40);
                ds.UpdateAnnotations(new[] { rect });
            }
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                Annotation read = Assert.Single(ds.Annotations);
                // CreateAnnotation(Rectangle) comes back as the RectangleAnnoation type, spelled
                // as declared.
                Assert.IsType<RectangleAnnoation>(read);
                Assert.Equal("区域", read.Name);
                Assert.Equal(new RectangleF(10, 20, 30, 40), read.Region);
                string document = ds.ReadAnnotationDocument();
                Assert.Contains("GUID=\"a1\"", document);
                // The document must still parse with an XML declaration in front. An empty
                // Annotations element then clears every annotation.
                ds.UpdateAnnotationDocument("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" + document);
                Assert.Equal("区域", Assert.Single(ds.Annotations).Name);
                ds.UpdateAnnotationDocument("<Annotations Unit=\"um\" Scale=\"0.25\" />");
                Assert.Empty(ds.Annotations);
            }
        }

        [Fact]
        public void SideFilesAreKeptInTheSlideFolder()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "side");
            // A 300x100 red JPEG with its DHT segments moved first is stored as slide.jpg.
            byte[] profile = HuffmanTablesFirst(TestSlides.Image(300, 100, Color.Red, ImageFormat.Jpeg));
            File.WriteAllBytes(Path.Combine(slide, "slide.jpg"), profile);
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                // A missing voice file reads as null, and a name containing ".." throws
                // ArgumentException.
                ds.UpdateVoiceFile("v1.wav", new byte[] { 1, 2, 3 });
                Assert.Equal(new byte[] { 1, 2, 3 }, ds.ReadVoiceFile("v1.wav"));
                Assert.Null(ds.ReadVoiceFile("none.wav"));
                Assert.Throws<ArgumentException>(() => ds.UpdateVoiceFile("../escape.wav", new byte[1]));

                // With true, every copy gets a numbered suffix starting at _1, the first copy
                // included; with false, the first copy keeps its name and the second becomes
                // a(1).txt. A name without an extension gets the bare suffix, scan_1 and scan_2.
                ds.AddSlideAttachment("报告.txt", new byte[] { 9 }, true);
                ds.AddSlideAttachment("报告.txt", new byte[] { 9 }, true);
                ds.AddSlideAttachment("a.txt", new byte[] { 9 }, false);
                ds.AddSlideAttachment("a.txt", new byte[] { 9 }, false);
                // The scan pair is added from a thread-pool task and must finish within 10
                // seconds.
                Assert.True(Task.Run(() =>
                {
                    ds.AddSlideAttachment("scan", new byte[] { 9 }, true);
                    ds.AddSlideAttachment("scan", new byte[] { 9 }, true);
                }).Wait(10000));
                Assert.Equal(new[] { "a(1).txt", "a.txt", "scan_1", "scan_2", "报告_1.txt", "报告_2.txt" }, ds.GetSlideAttachmentNames().OrderBy(n => n, StringComparer.Ordinal).ToArray());
                ds.DeleteSlideAttachment("a(1).txt");
                Assert.Null(ds.GetSlideAttachmentPath("a(1).txt"));
                // With true, the full path under the slide's case folder is returned.
                Assert.Equal(Path.Combine(slide, "case", "a.txt"), ds.GetSlideAttachmentPath("a.txt", true));
                ds.AddSlideAttachment("photo.bmp", TestSlides.Image(200, 200, Color.Red, ImageFormat.Bmp), true);
                // The BMP attachment's path with true points into case/thumbnail.
                Assert.Equal(Path.Combine(slide, "case", "thumbnail", "photo_1.bmp"), ds.GetSlideAttachmentPath("photo_1.bmp", true));

                ds.UpdateImageAdjustmentDocument("<Adjust Gamma=\"1.2\" />");
                Assert.Equal("<Adjust Gamma=\"1.2\" />", ds.ReadImageAdjustmentDocument());

                // Vertical turns 300x100 into 100x300; scaled to a height of 50, the width is
                // 100*50/300 = 16.67, truncated to 16.
                using (Image image = Image.FromStream(new MemoryStream(ds.GetProfileImage(Orientation.Vertical, 50))))
                    Assert.Equal(new Size(16, 50), image.Size);
                // Limits larger than the image return the stored bytes unchanged, including the
                // reordered segments.
                Assert.Equal(profile, ds.GetProfileImage(Orientation.Original, 1000, 1000));
                TestSlides.AssertNear(Color.Green, TestSlides.CenterColor(ds.GetMacroImage()));
                TestSlides.AssertNear(Color.Yellow, TestSlides.CenterColor(ds.GetLabelImage()));
            }
        }

        /// <summary>The JPEG with its Huffman tables (DHT segments) moved before its frame header.</summary>
        private static byte[] HuffmanTablesFirst(byte[] jpeg)
        {
            // Starts after the 2-byte SOI marker. Each segment is a 2-byte marker and a big-endian
            // length that counts its own 2 bytes, so length bytes 0x00 0x11 give 17 and a 19-byte
            // segment. The loop stops at SOS (0xDA).
            List<byte[]> segments = new List<byte[]>();
            int pos = 2;
            while (jpeg[pos + 1] != 0xDA)
            {
                int length = (jpeg[pos + 2] << 8) | jpeg[pos + 3];
                segments.Add(jpeg.Skip(pos).Take(length + 2).ToArray());
                pos += length + 2;
            }
            // DHT segments (0xC4) go first and the others follow, each keeping its order; then
            // come SOI, the reordered segments and everything from SOS onward.
            IEnumerable<byte[]> tablesFirst = segments.Where(s => s[1] == 0xC4).Concat(segments.Where(s => s[1] != 0xC4));
            return jpeg.Take(2).Concat(tablesFirst.SelectMany(s => s)).Concat(jpeg.Skip(pos)).ToArray();
        }

        [Fact]
        public void PasswordSlideOpensOnlyWithTheRightPassword()
        {
            string slide = TestSlides.Make(TestSlides.NewDir(), "locked", password: "秘密1");
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                Assert.Equal(EncryptType.Password, ds.EncryptType);
                // Reading a tile fails before Decrypt.
                Assert.ThrowsAny<Exception>(() => ds.GetCellData(0, 0, 0));
                Assert.False(ds.Decrypt("wrong"));
                // Encrypt fails when given the wrong current password.
                Assert.False(ds.Encrypt("wrong", EncryptType.NoEncrypt, null));
                Assert.True(ds.Decrypt("秘密1"));
                TestSlides.AssertNear(TestSlides.TileColor(0, 0, 0), TestSlides.CenterColor(ds.GetCellData(0, 0, 0)));
                // Switching to SoftDog with "x" is refused even with the right password; the
                // password is then changed to "new".
                Assert.False(ds.Encrypt("秘密1", EncryptType.SoftDog, "x"));
                Assert.True(ds.Encrypt("秘密1", EncryptType.Password, "new"));
            }
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                // After reopening, only "new" works; Encrypt to NoEncrypt removes the password.
                Assert.False(ds.Decrypt("秘密1"));
                Assert.True(ds.Encrypt("new", EncryptType.NoEncrypt, null));
            }
            using (DigitalSlideFile ds = new DigitalSlideFile(slide))
            {
                // Without a password, tiles read without Decrypt and the macro image equals a
                // green JPEG byte for byte.
                Assert.Equal(EncryptType.NoEncrypt, ds.EncryptType);
                Assert.NotNull(ds.GetCellData(0, 0, 0));
                Assert.Equal(TestSlides.Jpeg(Color.Green), ds.GetMacroImage());
            }
        }
    }
}
