/*
 * Checks the wizard pages' static rules and one real walk from the image type page to the task
 * type page. xunit builds a new instance for each test, so every test gets its own temporary
 * folder, made in the constructor and deleted in Dispose. Expected messages are read from the
 * program's resources at run time, so the checks compare the exact texts the pages return.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DSCommon;
using DSExporter;
using DSExporter.Forms;
using Xunit;

namespace BackEnd.Tests.Pages
{
    /// <summary>
    /// Rules of the wizard's pages between the format and the export: image types, objectives, the path and the new slide's checks.
    /// </summary>
    [Collection("DSExporter")]
    public class PagesTests : IDisposable
    {
        /// <summary>
        /// Folder for this test only. Its name ends with the first 8 of the 32 hex digits a Guid
        /// gives in "N" format.
        /// </summary>
        private readonly string m_Dir;

        public PagesTests()
        {
            m_Dir = Path.Combine(Path.GetTempPath(), "dsx-pages-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            // Recursive delete, so files the tests write, such as s/info.ini, go with the folder.
            Directory.Delete(m_Dir, true);
        }

        private static string R(string name)
        {
            // Reads a static property of the generated Resources class by reflection. Both access
            // flags are passed, so either access level is found. An unknown name makes GetProperty
            // return null, and the call then throws.
            return (string)typeof(ExportTask).Assembly.GetType("DSExporter.Properties.Resources")
                .GetProperty(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        [Fact]
        public void AllTiersOnlyForOneThreeDSlide()
        {
            // Three cases: one source with three tiers gives true; one tier gives false; two
            // sources give false even with three tiers.
            ExportTask task = new ExportTask { SourcePathes = new[] { "a" }, SingleDSInfo = new DSInfo { TierCount = 3 } };
            Assert.True(UcSelectImageType.CanExportAllTier(task));
            task.SingleDSInfo.TierCount = 1;
            Assert.False(UcSelectImageType.CanExportAllTier(task));
            task.SingleDSInfo.TierCount = 3;
            task.SourcePathes = new[] { "a", "b" };
            Assert.False(UcSelectImageType.CanExportAllTier(task));
        }

        [Fact]
        public void ObjectivesUpToTheScanObjective()
        {
            // Every list ends at the scan objective: for 25, the value 25 itself follows 20 and 40
            // is left out.
            Assert.Equal(new[] { 1, 2, 4, 5, 10, 20, 40 }, UcSelectObjective.GetObjectives(40f));
            Assert.Equal(new[] { 1, 2, 4, 5, 10, 20, 25 }, UcSelectObjective.GetObjectives(25f));
        }

        [Fact]
        public void NewSlideNeedsANameAFolderAndNoSlideThere()
        {
            // An empty name and a name with a slash get the same refusal.
            Assert.Equal(R("UcSelectObjective_EnterSlideName"), UcSelectObjective.CheckNewSlide(m_Dir, ""));
            Assert.Equal(R("UcSelectObjective_EnterSlideName"), UcSelectObjective.CheckNewSlide(m_Dir, "a/b"));
            // A parent folder that doesn't exist gives the folder message, not the name message.
            Assert.Equal(R("UcSelectExportPath_MsgSelectFoler"), UcSelectObjective.CheckNewSlide(Path.Combine(m_Dir, "none"), "s"));
            Directory.CreateDirectory(Path.Combine(m_Dir, "s"));
            // A plain folder with the slide's name is accepted. It counts as an existing slide
            // only once it holds info.ini.
            Assert.Null(UcSelectObjective.CheckNewSlide(m_Dir, "s"));
            File.WriteAllText(Path.Combine(m_Dir, "s", "info.ini"), "");
            Assert.Equal(R("UcSelectObjective_SlideExists"), UcSelectObjective.CheckNewSlide(m_Dir, "s"));
        }

        [Fact]
        public void ExportPathIsAFileForOneSlideAndAFolderForABatch()
        {
            // With true (a batch), the path must be an existing folder. With false (one slide), it
            // must be a file in an existing folder, so the temp folder itself is refused.
            Assert.Equal(R("UcSelectExportPath_MsgSelectFoler"), UcSelectExportPath.CheckExportPath("", true));
            Assert.Equal(R("UcSelectExportPath_MsgSelectFoler"), UcSelectExportPath.CheckExportPath(Path.Combine(m_Dir, "none"), true));
            Assert.Null(UcSelectExportPath.CheckExportPath(m_Dir, true));

            Assert.Equal(R("UcSelectExportPath_MsgSelectPath"), UcSelectExportPath.CheckExportPath("", false));
            Assert.Equal(R("UcSelectExportPath_MsgFileNameError"), UcSelectExportPath.CheckExportPath(m_Dir, false));
            Assert.Equal(R("UcSelectExportPath_MsgFileNameError"), UcSelectExportPath.CheckExportPath(Path.Combine(m_Dir, "none", "a.jpg"), false));
            Assert.Null(UcSelectExportPath.CheckExportPath(Path.Combine(m_Dir, "a.jpg"), false));
        }

        [Fact]
        public void ExportFileNamesFollowTheFormat()
        {
            ExportTask task = new ExportTask
            {
                SourcePathes = new[] { Path.Combine(m_Dir, "dir1"), Path.Combine(m_Dir, "dir2") },
                SlideNames = new[] { "s1", "s2" },
                SlideFormat = ExportSlideFormat.SlideToImage,
                ImageFormat = DSExporter.ImageFormat.Jpeg2000
            };
            // Image export names each file after SlideNames, with .jp2 for Jpeg2000. Zip export
            // names each file after the last folder of its source, with .ds.
            Assert.Equal(new[] { "s1.jp2", "s2.jp2" }, UcSelectExportPath.GetExportFileNames(task));
            task.SlideFormat = ExportSlideFormat.SlideToZip;
            Assert.Equal(new[] { "dir1.ds", "dir2.ds" }, UcSelectExportPath.GetExportFileNames(task));
            task.SlideFormat = ExportSlideFormat.ROI;
            Assert.Equal("dsx", UcSelectExportPath.GetFileExtension(task));
        }

        [Fact]
        public void ImagePagesLeadToTheTaskTypeWithTheChosenTypeAndQuality()
        {
            // ExportAllTier starts true although the slide has one tier, so the page's Next has to
            // clear it.
            ExportTask task = new ExportTask { SourcePathes = new[] { "a" }, ImageFormat = DSExporter.ImageFormat.TIFF, ExportAllTier = true };
            task.SingleDSInfo = new DSInfo { TierCount = 1 };
            UserControlBase first = new UcSelectExportFormat(task);
            using (Form form = new Form())
            {
                UserControlBase page = new UcSelectImageType(first);
                // The page is put on a shown form so that its controls exist before Next reads
                // them.
                form.Controls.Add(page);
                form.Show();
                UserControlBase quality = page.Next();
                Assert.IsType<UcSelectImageQuality>(quality);
                Assert.Equal(DSExporter.ImageFormat.TIFF, task.ImageFormat);
                Assert.False(task.ExportAllTier);

                // The quality page must also be on the form before its own Next.
                form.Controls.Add(quality);
                Assert.IsType<UcSelectTaskType>(quality.Next());
                // Nothing is changed on the quality page, so the task gets the page's starting
                // value, 75.
                Assert.Equal(75, task.ImageQuality);
            }
        }
    }
}
