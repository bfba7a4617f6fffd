/*
 * Checks slide packaging and discovery. It round-trips a slide through SlideZip in both sync and
 * async form, checks that unpacking cannot write outside the target folder and checks the lookup
 * errors. It also tests how SlideFinder and SlideFormat tell slides and files apart. Files turns a
 * folder tree into sorted relative paths, so a slide and its unpacked copy can be compared
 * directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.SlideLibrary
{
    public class SlidePackageTests
    {
        private static string[] Files(string dir)
        {
            // Strips the folder prefix so that paths from two different roots compare equal, and
            // sorts them so listing order does not matter.
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(dir.Length)).OrderBy(f => f).ToArray();
        }

        [Fact]
        public void ZipsAndUnzipsSlidesSyncAndAsync()
        {
            string root = TestSlides.NewDir();
            string slide = TestSlides.Make(root, "s1");
            TestSlides.AddLink(slide, 0);
            string out1 = Directory.CreateDirectory(Path.Combine(root, "out1")).FullName;
            // Zipping into a folder writes s1.ds, named after the slide, and unzipping recreates
            // the s1 subfolder.
            SlideZip.ZipSlide(slide, out1);
            SlideZip.UnZipSlide(Path.Combine(out1, "s1.ds"), out1);
            Assert.Equal(Files(slide), Files(Path.Combine(out1, "s1")));

            SlideZip zip = new SlideZip();
            ZipAsyncCompletedEventArgs zipped = null, unzipped = null;
            // One event serves both callbacks; it is Reset before the unzip so the second wait
            // only covers that step.
            ManualResetEvent done = new ManualResetEvent(false);
            zip.ZipCompleted += (s, e) => { zipped = e; done.Set(); };
            zip.UnZipCompleted += (s, e) => { unzipped = e; done.Set(); };
            Slide model = new Slide(slide);
            Assert.Equal(Files(slide).Length, model.SlideFiles.Count);
            string out2 = Directory.CreateDirectory(Path.Combine(root, "out2")).FullName;
            zip.ZipSlideAsync(model, out2, model.Guid);
            Assert.True(done.WaitOne(30000));
            Assert.Null(zipped.Error);
            Assert.Equal(Path.Combine(out2, "s1.ds"), zipped.ZipSlidePath);
            using (ZipFile package = new ZipFile(zipped.ZipSlidePath))
                Assert.All(package.Cast<ZipEntry>(), e => Assert.StartsWith("s1/", e.Name));

            done.Reset();
            zip.UnZipSlideAsync(zipped.ZipSlidePath, out2, "u1");
            Assert.True(done.WaitOne(30000));
            Assert.Null(unzipped.Error);
            Assert.Equal(Files(slide), Files(Path.Combine(out2, "s1")));
        }

        [Fact]
        public void PackagesNeverWriteOutsideTheTargetFolder()
        {
            string root = TestSlides.NewDir();
            string package = Path.Combine(root, "evil.ds");
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(package)))
            {
                // The entry name climbs out of the target; UnZipSlide must throw IOException and
                // write nothing beside the target.
                zip.PutNextEntry(new ZipEntry("../escaped.txt"));
                zip.Write(new byte[] { 1 }, 0, 1);
            }
            string target = Directory.CreateDirectory(Path.Combine(root, "target")).FullName;
            Assert.Throws<IOException>(() => SlideZip.UnZipSlide(package, target));
            Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));
            // A missing package throws FileNotFoundException, and a missing slide folder throws
            // SlideNotFoundException.
            Assert.Throws<FileNotFoundException>(() => SlideZip.UnZipSlide(Path.Combine(root, "none.ds"), target));
            Assert.Throws<SlideNotFoundException>(() => SlideZip.ZipSlide(Path.Combine(root, "none"), null));
        }

        [Fact]
        public void FindsAndValidatesSlides()
        {
            string root = TestSlides.NewDir();
            string a = TestSlides.Make(root, "a");
            string b = TestSlides.Make(Path.Combine(root, "sub"), "b");
            Directory.CreateDirectory(Path.Combine(root, "noini"));
            // noini holds a data file but no info.ini, so it is not a slide. a's link0 subfolder
            // is not reported as a slide of its own, and the missing second path adds nothing.
            File.Copy(Path.Combine(a, "1.mds"), Path.Combine(root, "noini", "1.mds"));
            Directory.CreateDirectory(Path.Combine(a, "link0"));
            Assert.Equal(new[] { a, b }, SlideFinder.GetSubSlides(root, Path.Combine(root, "missing")).OrderBy(p => p).ToArray());

            Assert.False(SlideFormat.IsValidSlide(new DirectoryInfo(Path.Combine(root, "noini"))));
            // ErrorMessage is static and holds the message from the last failed check.
            Assert.Equal("切片格式错误，缺少切片数据文件或info.ini", SlideFormat.ErrorMessage);
            Assert.True(SlideFormat.IsValidSlide(new DirectoryInfo(a)));
            Assert.True(SlideFormat.IsValidFile(new FileInfo(Path.Combine(a, "info.ini"))));
            File.WriteAllText(Path.Combine(a, "x.exe"), "");
            Assert.False(SlideFormat.IsValidFile(new FileInfo(Path.Combine(a, "x.exe"))));
            Assert.Equal("不支持的文件类型", SlideFormat.ErrorMessage);
            Assert.False(SlideFormat.IsValidFile(new FileInfo(Path.Combine(a, "none.jpg"))));
            Assert.Equal("文件不存在", SlideFormat.ErrorMessage);
            // The main data file is recognised by its .mds extension, matched regardless of case.
            Assert.True(SlideFormat.IsMainDataFile("x.MDS"));
            Assert.False(SlideFormat.IsMainDataFile("x.jpg"));
        }
    }
}
