/*
 * Runs whole export jobs through the wizard with WizardDriver, then checks the written files, the
 * messages shown and what local FTP and SMTP servers received. Each test builds slide A, which has
 * a link folder 0, and slide B in a fresh folder. That folder is removed in Dispose. Page steps
 * come from Pick and Type. Because they are Action delegates, + chains several of them into one
 * step, and the parts run in order. The FTP and SMTP servers are Python processes on a free port,
 * killed in finally even when an assertion fails. The SQL fixture is shared by the whole class.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using BackEnd.Tests.Importer;
using BackEnd.Tests.SlideLibrary;
using DSCommon;
using DSExporter.Forms;
using ICSharpCode.SharpZipLib.Zip;
using SlideServiceStub;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.Wizard
{
    /// <summary>
    /// Each export job of DSExporter driven through the wizard's pages from Main, then the pages' rules.
    /// One collection with PagesTests: the pages share one static task, so they must not run side by side.
    /// </summary>
    [Collection("DSExporter")]
    public class WizardTests : IClassFixture<SqlStandIn>, IDisposable
    {
        private readonly SqlStandIn m_Sql;
        /// <summary>
        /// A new folder per test instance, since xunit builds one instance per test.
        /// </summary>
        private readonly string m_Dir = TestSlides.NewDir();
        private readonly string m_A;
        private readonly string m_B;

        public WizardTests(SqlStandIn sql)
        {
            m_Sql = sql;
            m_A = TestSlides.Make(m_Dir, "A");
            // Link 0 is what -SourceImageId=0 exports and what the ROI package test looks for as
            // A/link0.
            TestSlides.AddLink(m_A, 0);
            m_B = TestSlides.Make(m_Dir, "B");
        }

        public void Dispose()
        {
            // An IOException during cleanup is ignored, so it can't turn a passed test into a
            // failed one.
            try { Directory.Delete(m_Dir, true); } catch (IOException) { }
        }

        private static string Res(string name)
        {
            // Gives the text the program shows for the name, to compare with the messages the
            // driver records.
            return new ResourceManager("DSExporter.Properties.Resources", typeof(FrmWizard).Assembly).GetString(name);
        }

        private static Action<UserControlBase> Pick(string control)
        {
            return p => WizardDriver.Ctl<RadioButton>(p, control).Checked = true;
        }

        private static Action<UserControlBase> Type(string control, string text)
        {
            // Works for any control with Text, whether text box or other.
            return p => WizardDriver.Ctl<Control>(p, control).Text = text;
        }

        /// <summary>The pages of a job saved to disk: format, (image type and quality), task type, path.</summary>
        private static WizardDriver ToDisk(string format, string path)
        {
            // The quality step does nothing, so Next runs with the page as it is. Steps for pages
            // a format never reaches are never run.
            return new WizardDriver().On("UcSelectExportFormat", Pick(format)).On("UcSelectImageType", Pick("rbJpeg"))
                .On("UcSelectImageQuality", p => { }).On("UcSelectTaskType", Pick("rbSaveToDisk")).On("UcSelectExportPath", Type("txtPath", path));
        }

        private string Out(string name)
        {
            Directory.CreateDirectory(Path.Combine(m_Dir, "out"));
            return Path.Combine(m_Dir, "out", name);
        }

        /// <summary>Each file and folder under a slide, files with a hash of their bytes.</summary>
        private static string[] Snapshot(string slide)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Ordinal order lets two snapshots be compared item by item. Each file's MD5
                // catches any change to its bytes.
                return Directory.GetFileSystemEntries(slide, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                    .Select(f => File.Exists(f) ? f + " " + Convert.ToBase64String(md5.ComputeHash(File.ReadAllBytes(f))) : f).ToArray();
            }
        }

        private static string[] Entries(string zip)
        {
            using (ZipFile file = new ZipFile(zip))
            {
                return file.Cast<ZipEntry>().Select(e => e.Name).ToArray();
            }
        }

        [Fact]
        public void SlidesToPackages_OneAndABatch()
        {
            // Entries in the package carry the slide's folder name as prefix, as in A/1.mds.
            Assert.Equal(0, ToDisk("rbExportToZip", Out("A.ds")).Run("-Source=" + m_A));
            Assert.Contains("A/1.mds", Entries(Out("A.ds")));

            // C is a copy of B, with B's GUID
            string c = Path.Combine(m_Dir, "C");
            Directory.CreateDirectory(c);
            foreach (string file in Directory.GetFiles(m_B))
            {
                File.Copy(file, Path.Combine(c, Path.GetFileName(file)));
            }
            string batch = Path.Combine(m_Dir, "batch");
            Directory.CreateDirectory(batch);
            // Sources are separated by ';'. C shares B's GUID, yet it still gets its own package,
            // named after its folder.
            Assert.Equal(0, ToDisk("rbExportToZip", batch).Run("-Source=" + m_A + ";" + m_B + ";" + c));
            Assert.Equal(new[] { "A.ds", "B.ds", "C.ds" }, Directory.GetFiles(batch).Select(Path.GetFileName).OrderBy(n => n));

            // a package that cannot be written fails the batch
            string failed = Path.Combine(m_Dir, "failed");
            // A folder named B.ds stands where B's package must go. The run returns 1, A's package
            // is still written, and the single message names B's path.
            Directory.CreateDirectory(Path.Combine(failed, "B.ds"));
            WizardDriver driver = ToDisk("rbExportToZip", failed);
            Assert.Equal(1, driver.Run("-Source=" + m_A + ";" + m_B));
            Assert.True(File.Exists(Path.Combine(failed, "A.ds")));
            Assert.Contains(m_B, driver.Messages.Single());
        }

        [Fact]
        public void RegionToJpeg_AfterThePathChecks()
        {
            string jpg = Out("A.jpg");
            File.WriteAllText(jpg, "old");
            // Three tries on the path page: the empty path from ToDisk, then a missing folder,
            // then the existing jpg. The last one asks to replace the file, which the driver
            // answers Yes. The three expected messages follow this order.
            WizardDriver driver = ToDisk("rbExportToImage", "").On("UcSelectExportPath", Type("txtPath", "/no/such/dir/A.jpg"))
                .On("UcSelectExportPath", Type("txtPath", jpg));

            // Taken before export, to prove at the end that neither export changed the source
            // slide.
            string[] source = Snapshot(m_A);

            // The region and the scan objective fix the picture's size, checked below as 200 by
            // 150.
            Assert.Equal(0, driver.Run("-Source=" + m_A, "-Region=100,50,500,350", "-ScanObjective=20"));
            Assert.Equal(0, ToDisk("rbExportToImage", Out("link0.jpg")).Run("-SourceImageId=0", "-Source=" + m_A));

            Assert.Equal(source, Snapshot(m_A));

            Assert.Equal(new[] { Res("UcSelectExportPath_MsgSelectPath"), Res("UcSelectExportPath_MsgFileNameError"), Res("Message_Replace") }, driver.Messages);
            using (Bitmap image = new Bitmap(jpg))
            {
                Assert.Equal(new Size(200, 150), image.Size);
            }
            using (Bitmap image = new Bitmap(Out("link0.jpg")))
            {
                Assert.Equal(new Size(300, 200), image.Size);
            }
        }

        [Fact]
        public void BatchToImages_CancelledOnItsExportingPage()
        {
            // Eight slides with J2K tiles. The cancel on the exporting page must stop the batch
            // before the last one, J7.
            string[] slides = Enumerable.Range(0, 8).Select(i => TestSlides.Make(m_Dir, "J" + i, null, TileFormat.TF_RGB24BITS_J2K_STREAM)).ToArray();
            string folder = Out("cancelled");
            Directory.CreateDirectory(folder);
            WizardDriver driver = ToDisk("rbExportToImage", folder);
            driver.CancelOn = "UcExportingImage";

            // A cancelled batch gives exit code 1.
            Assert.Equal(1, driver.Run("-Source=" + string.Join(";", slides)));

            Assert.False(File.Exists(Path.Combine(folder, "J7.jpg")));
        }

        [Fact]
        public void RoiPackage_WithAndWithoutRoiImages_WithTheNotes()
        {
            // Notes in the slide and in its link folder must reach the package whether or not ROI
            // images are included.
            File.WriteAllText(Path.Combine(m_A, "Notes"), "<Annotations />");
            File.WriteAllText(Path.Combine(m_A, "link0", "Notes"), "<Annotations />");
            foreach (bool images in new[] { true, false })
            {
                string dsx = Out(images + ".dsx");
                WizardDriver driver = ToDisk("rbExportRoi", dsx).On("UcExportRoiImage", p => WizardDriver.Ctl<CheckBox>(p, "chkExportRoiImage").Checked = images);

                Assert.Equal(0, driver.Run("-Source=" + m_A, "-DSX", "-ROI"));

                string[] entries = Entries(dsx);
                Assert.Contains("A/ROI.xml", entries);
                // Link 0's image file is packed only when the checkbox was ticked.
                Assert.Equal(images, entries.Contains("A/link0/1.mds"));
                Assert.Contains("A/Notes", entries);
                Assert.Contains("A/link0/Notes", entries);
            }
        }

        [Fact]
        public void RegionToNewSlide_AfterTheNameChecks_ThenItsRoisIntoLinkFolders()
        {
            DALFactory.ConnectionString = m_Sql.ConnectionString;
            Action<UserControlBase> folder = Type("txtFolder", m_Dir);
            // Three tries on the objective page. An empty name gives EnterSlideName. B is an
            // existing slide and gives SlideExists. N, with objective 20, passes.
            WizardDriver driver = new WizardDriver().On("UcSelectExportFormat", Pick("rbExportNewSlide"))
                .On("UcSelectObjective", folder + Type("txtSlideName", ""))
                .On("UcSelectObjective", folder + Type("txtSlideName", "B"))
                .On("UcSelectObjective", folder + Type("txtSlideName", "N") + (p => WizardDriver.Ctl<ComboBox>(p, "cbObjective").SelectedItem = 20));

            string[] source = Snapshot(m_A);

            Assert.Equal(0, driver.Run("-Source=" + m_A, "-Region=100,50,500,350"));

            Assert.Equal(new[] { Res("UcSelectObjective_EnterSlideName"), Res("UcSelectObjective_SlideExists") }, driver.Messages);
            string slide = Path.Combine(m_Dir, "N");
            using (MdsFile mds = new MdsFile(Path.Combine(slide, "1.mds")))
            {
                Assert.Equal(new Size(200, 150), new Size(mds.Width, mds.Height));
            }
            Assert.True(File.Exists(Path.Combine(slide, "1.jpg")) && File.Exists(Path.Combine(slide, "3.jpg")));
            SlideINI ini = new SlideINI(Path.Combine(slide, "info.ini"));
            Assert.Equal(Path.Combine(m_A, "1.mds"), ini.Read("info", "OriginalSlideURL"));
            Assert.Equal("20", ini.Read("info", "scanlens"));
            // Exactly one database row carries the new slide's GUID.
            Assert.Single(m_Sql.Query("select ID from DSStore_Slide where Guid='" + ini.Read("info", "Guid") + "'"));

            // One 100 by 50 ROI is added to the new slide. A run with only -Target then exports it
            // into link1, whose image must be 100 by 50.
            ini.UpdateROIs(new[] { new ROI { LinkId = "link1", ID = 1, X1 = 20, Y1 = 10, X2 = 120, Y2 = 60, Lens = 20 } });
            ini.UpdateROICount(1);
            Assert.Equal(0, new WizardDriver().Run("-Target=" + slide));

            Assert.Equal(source, Snapshot(m_A));

            using (MdsFile mds = new MdsFile(Path.Combine(slide, "link1", "1.mds")))
            {
                Assert.Equal(new Size(100, 50), new Size(mds.Width, mds.Height));
            }
            Assert.True(new SlideINI(Path.Combine(slide, "info.ini")).ReadROI("link1", 1).HasPicture);
        }

        [Fact]
        public void NewSlideRois_CancelledOnTheirExportingPage()
        {
            string source = TestSlides.Make(m_Dir, "J", null, TileFormat.TF_RGB24BITS_J2K_STREAM);
            string slide = Path.Combine(m_Dir, "NJ");
            Directory.CreateDirectory(slide);
            // Builds a target slide without the wizard and gives it 12 ROIs, so the ROI export has
            // many regions left when it is cancelled.
            TargetSlideInfo.CreateInfoINI(SlideReader.Read(source, -1), slide, Rectangle.Empty, 40, false);
            SlideINI ini = new SlideINI(Path.Combine(slide, "info.ini"));
            ini.UpdateROIs(Enumerable.Range(1, 12).Select(i => new ROI { LinkId = "link" + i, ID = i, X1 = 0, Y1 = 0, X2 = 400, Y2 = 300, Lens = 40 }).ToArray());
            ini.UpdateROICount(12);

            // Cancelling on the ROI export page gives exit code 1.
            Assert.Equal(1, new WizardDriver { CancelOn = "UcExportNewSlideToROI" }.Run("-Target=" + slide));

            // the export in the background ends with the region it was on
            Thread.Sleep(3000);
            Assert.False(File.Exists(Path.Combine(slide, "link12", "1.mds")));
        }

        [Fact]
        public void PackageUploadedToFtp_AfterAFailedLogin()
        {
            string ftpDir = Path.Combine(m_Dir, "ftp");
            Directory.CreateDirectory(ftpDir);
            int port = WizardDriver.FreePort();
            // One login step per password. The first try, with "bad", must show LoginFailed. The
            // second, with "p", matches the server's user.
            Func<string, Action<UserControlBase>> login = password => Type("txtServer", "127.0.0.1") + Type("txtUserName", "u")
                + Type("txtPassword", password) + (p => WizardDriver.Ctl<NumericUpDown>(p, "nudPort").Value = port);
            WizardDriver driver = new WizardDriver().On("UcSelectExportFormat", Pick("rbExportToZip")).On("UcSelectTaskType", Pick("rbUploadToFtp"))
                .On("UcSelectFtp", login("bad")).On("UcSelectFtp", login("p"));

            // -w lets user u with password p write into ftpDir, where the uploaded package is
            // checked afterwards.
            using (Process ftp = WizardDriver.StartServer(WizardDriver.Python, "-m pyftpdlib -i 127.0.0.1 -p " + port + " -w -u u -P p -d " + ftpDir, port))
            {
                try
                {
                    Assert.Equal(0, driver.Run("-Source=" + m_A));
                }
                finally
                {
                    ftp.Kill();
                }
            }

            Assert.Equal(new[] { Res("UcSelectFtp_LoginFailed") }, driver.Messages);
            Assert.Contains("A/1.mds", Entries(Path.Combine(ftpDir, "A.ds")));
        }

        /// <summary>
        /// Points the SMTP settings UcSendByMail reads (the test host's .config) at this test's server.
        /// </summary>
        private static void SetSmtpServer(int port)
        {
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
                new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
            foreach (string[] setting in new[] { new[] { "SmtpServer", "127.0.0.1" }, new[] { "SmtpPort", port.ToString() }, new[] { "MailFrom", "dsexporter@localhost" } })
            {
                // Removed before it is added, so a value saved by an earlier run is replaced
                // rather than joined to the new one.
                config.AppSettings.Settings.Remove(setting[0]);
                config.AppSettings.Settings.Add(setting[0], setting[1]);
            }
            config.Save();
            ConfigurationManager.RefreshSection("appSettings");
            // Mono's RefreshSection does nothing: drop its cached configuration, so that the next read opens the file
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            // The null-conditional calls make this do nothing where the runtime has no such
            // fields.
            system?.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance)?.SetValue(system, null);
        }

        [Fact]
        public void PackageSentByMail()
        {
            int port = WizardDriver.FreePort();
            string mail = Path.Combine(m_Dir, "mail");
            // Must run before the wizard, so that UcSendByMail reads this port.
            SetSmtpServer(port);
            WizardDriver driver = new WizardDriver().On("UcSelectExportFormat", Pick("rbExportToZip")).On("UcSelectTaskType", Pick("rbSendByMail"))
                .On("UcSendByMail", Type("txtTo", "doctor@localhost"));

            // The Mailbox handler stores each message as a file in a maildir at mail. New mail
            // lands in its new subfolder.
            using (Process smtp = WizardDriver.StartServer(WizardDriver.Python, "-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + mail, port))
            {
                try
                {
                    Assert.Equal(0, driver.Run("-Source=" + m_A));
                }
                finally
                {
                    smtp.Kill();
                }
            }

            // Exactly one message must have arrived.
            string message = File.ReadAllText(Directory.GetFiles(Path.Combine(mail, "new")).Single());
            Assert.Contains("doctor@localhost", message);
            Assert.Contains("filename=A.ds", message);
        }

        [Fact]
        public void EncryptedSlide_EmptyAndWrongPasswordRefused_RightOneExports_OrTheOneGiven()
        {
            string slide = TestSlides.Make(m_Dir, "E", "secret");
            string jpg = Out("E.jpg");
            WizardDriver driver = ToDisk("rbExportToImage", jpg);
            // The passwords are used in turn. The empty one and the wrong one each show
            // PasswordError, which gives two messages, and "secret" is accepted on the third
            // dialog.
            driver.Passwords.Enqueue("");
            driver.Passwords.Enqueue("wrong");
            driver.Passwords.Enqueue("secret");

            Assert.Equal(0, driver.Run("-Source=" + slide, "-ScanObjective=4"));

            Assert.Equal(3, driver.PasswordAsked);
            Assert.Equal(new[] { Res("DecryptForm_PasswordError"), Res("DecryptForm_PasswordError") }, driver.Messages);
            using (Bitmap image = new Bitmap(jpg))
            {
                // At scan objective 4, the exported image is 60 by 40.
                Assert.Equal(new Size(60, 40), image.Size);
            }

            File.Delete(jpg);
            driver = ToDisk("rbExportToImage", jpg);
            // With -Password on the command line, no dialog is shown, so PasswordAsked stays 0.
            Assert.Equal(0, driver.Run("-Source=" + slide, "-ScanObjective=4", "-Password=secret"));
            Assert.Equal(0, driver.PasswordAsked);
            Assert.True(File.Exists(jpg));
        }

        [Fact]
        public void NetworkSlide_EmptyAndWrongPasswordRefused_RightOneExports()
        {
            string service = Path.Combine(m_Dir, "service");
            // The slide folder is named 252 to match the SlideID in the URL the server is asked
            // for.
            TestSlides.Make(service, "252", "secret");
            string jpg = Out("252.jpg");
            WizardDriver driver = ToDisk("rbExportToImage", jpg);
            driver.Passwords.Enqueue("");
            driver.Passwords.Enqueue("wrong");
            driver.Passwords.Enqueue("secret");
            int port = WizardDriver.FreePort();
            using (SlideServer server = new SlideServer(service, port))
            {
                server.Start();
                // The using block stops the server once the run has ended.
                Assert.Equal(0, driver.Run("-Source=http://127.0.0.1:" + port + "/vsproxy/slides/252?SlideID=252&TYPE=0&TICKET=1", "-ScanObjective=4"));
            }

            Assert.Equal(new[] { Res("DecryptForm_PasswordError"), Res("DecryptForm_PasswordError") }, driver.Messages);
            using (Bitmap image = new Bitmap(jpg))
            {
                Assert.Equal(new Size(60, 40), image.Size);
            }
        }

        [Fact]
        public void FormatsShown_ForABatch_ARegion_AndNewSlideOnly()
        {
            string[] all = { "rbExportToZip", "rbExportToImage", "rbExportRoi", "rbExportNewSlide" };
            Func<string[], string[]> shown = args =>
            {
                string[] visible = null;
                // The assignment's result is never null, so Inspect returns true. The wizard then
                // closes on its first page after the visible buttons are recorded, and nothing is
                // exported.
                new WizardDriver { Inspect = p => (visible = all.Where(n => WizardDriver.Ctl<RadioButton>(p, n).Visible).ToArray()) != null }.Run(args);
                return visible;
            };

            // A batch hides new slide. A region shows only image and new slide.
            // -ExportNewSlideOnly leaves new slide alone.
            Assert.Equal(new[] { "rbExportToZip", "rbExportToImage", "rbExportRoi" }, shown(new[] { "-Source=" + m_A + ";" + m_B, "-DSX" }));
            Assert.Equal(new[] { "rbExportToImage", "rbExportNewSlide" }, shown(new[] { "-Source=" + m_A, "-Region=0,0,100,100" }));
            Assert.Equal(new[] { "rbExportNewSlide" }, shown(new[] { "-Source=" + m_A, "-ExportNewSlideOnly" }));
        }
    }
}
