/*
 * Runs the DSImporter program end to end against a server process that SqlStandIn builds from
 * stubs/SqlServer, starts on a free loopback port and loads with the DSStore schema. ImporterTests
 * gets one SqlStandIn through xUnit's class fixture and makes slide folders under its temporary
 * directory with MakeSlide. It starts the importer's real entry point through RunMain or drives
 * SlideManager and AddSlideForm directly, then checks exit codes, unzipped files and the rows read
 * back with Query. Every test in the class shares one database, so each test picks fresh GUIDs and
 * folder names and filters its queries to them. Some tests also set the static
 * DALFactory.ConnectionString and Result.ImportResult directly.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BackEnd.Tests.Wizard;
using DSCommon;
using DSImporter;
using Syvator.DigitalSlide;
using Xunit;

namespace BackEnd.Tests.Importer
{
    /// <summary>
    /// The SQL Server stand-in (stubs/SqlServer) on a free loopback port with a temporary database and the shipped schema.
    /// </summary>
    public sealed class SqlStandIn : IDisposable
    {
        /// <summary>
        /// The server process, started once per fixture and killed in Dispose if it is still
        /// running.
        /// </summary>
        private readonly Process m_Server;
        /// <summary>
        /// A fresh folder per fixture; the "N" GUID format has no hyphens. It holds the database
        /// file and every slide folder the tests create, and Dispose deletes it.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "dsimp-" + Guid.NewGuid().ToString("N"));
        public readonly string ConnectionString;

        public SqlStandIn()
        {
            // Walks up from the test binaries until a folder holds BackEnd.slnx, and resolves the
            // stub and schema paths from there. BaseDirectory ends in '/', so without TrimEnd the
            // first GetDirectoryName would only drop the slash and not climb.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "BackEnd.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            string dll = Path.Combine(root, "stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll");
            // Builds the stub only when its Debug output is absent, so an existing build is reused
            // as it is.
            if (!File.Exists(dll))
                Process.Start(new ProcessStartInfo("dotnet", "build " + Path.Combine(root, "stubs/SqlServer/SqlServer.csproj")) { UseShellExecute = false }).WaitForExit();
            Directory.CreateDirectory(Dir);
            // Port 0 lets the OS choose a free loopback port; the listener is stopped again at
            // once so the server can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string args = string.Format("\"{0}\" --port {1} --database \"{2}\" --schema \"{3}\"", dll, port,
                Path.Combine(Dir, "store.db"), Path.Combine(root, "001_DSCommon/src/DSCommon/Data/DSStore.sql"));
            m_Server = Process.Start(new ProcessStartInfo("dotnet", args) { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            // Reads the server's output until a line contains "listening". If the process exits
            // first, ReadLine returns null and the assertion fails the fixture.
            while ((line = m_Server.StandardOutput.ReadLine()) != null && !line.Contains("listening")) { }
            Assert.NotNull(line);
            // SqlClient names the TCP port with "host,port". Encrypt=false avoids a TLS handshake
            // with the local server.
            ConnectionString = "Data Source=127.0.0.1," + port + ";Initial Catalog=DSStore;User ID=dsstore;Password=dsstore;Encrypt=false";
        }

        /// <summary>
        /// Opens a new connection for each call and returns every row as an object array in column
        /// order. Tests also use it for an insert, which just yields an empty list.
        /// </summary>
        public List<object[]> Query(string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                conn.Open();
                using (SqlDataReader reader = new SqlCommand(sql, conn).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        // GetValues fills the array with the row's column values in column order.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public void Dispose()
        {
            if (!m_Server.HasExited)
                m_Server.Kill();
            // A leftover IOException while deleting the folder is ignored so cleanup never fails
            // the run.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }

    /// <summary>DSImporter's forms end with Application.Exit, which closes every open form: run alone.</summary>
    [CollectionDefinition("DSImporter", DisableParallelization = true)]
    public class ImporterCollection
    {
    }

    [Collection("DSImporter")]
    public class ImporterTests : IClassFixture<SqlStandIn>
    {
        private readonly SqlStandIn m_Sql;

        /// <summary>
        /// xUnit passes the one fixture to every test in the class, so rows written by earlier
        /// tests stay in the database.
        /// </summary>
        public ImporterTests(SqlStandIn sql)
        {
            m_Sql = sql;
        }

        /// <summary>A slide folder: info.ini, 1.mds (one tile), 1.jpg.</summary>
        private static string MakeSlide(string dir, string guid)
        {
            // Creates one 256x256 pink JPEG and uses it both as the only tile of 1.mds and as
            // 1.jpg. info.ini repeats the same 200x150 size, objective 40 and scale 0.25.
            Directory.CreateDirectory(dir);
            byte[] jpeg;
            using (Bitmap bmp = new Bitmap(256, 256))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(Color.Pink);
                bmp.Save(ms, ImageFormat.Jpeg);
                jpeg = ms.ToArray();
            }
            // A 200x150 image fits in a single 256x256 tile, so the tile callback can return the
            // same bytes for whatever tier, layer, row or column it is asked for.
            MdsBaseInfo info = new MdsBaseInfo { Width = 200, Height = 150, TileWidth = 256, TileHeight = 256, TileFormat = TileFormat.TF_BGR24BITS_JPEG_FILE, ScanObjective = 40, Scale = 0.25, Layers = MdsFile.CreateLayers(200, 150, 256, 256, 1) };
            MdsFile.Write(Path.Combine(dir, "1.mds"), info, (tier, layer, row, col) => jpeg);
            File.WriteAllBytes(Path.Combine(dir, "1.jpg"), jpeg);
            File.WriteAllText(Path.Combine(dir, "info.ini"), "[info]\r\nmifwidth=200\r\nmifheight=150\r\nscanlens=40\r\nscale=0.25\r\nGuid=" + guid + "\r\n");
            return dir;
        }

        /// <summary>Runs DSImporter's Main as the program does (forms under Xvfb) and returns its exit code.</summary>
        private static int RunMain(params string[] args)
        {
            // ImportResult is static, so it is reset to Failed first; otherwise a success from the
            // previous run would carry over.
            Result.ImportResult = ReturnFlags.Failed;
            // Invokes the importer assembly's entry point with the argument array as its single
            // parameter, and casts what it returns to the exit code.
            return (int)typeof(Result).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        private string Dir(string name)
        {
            return Path.Combine(m_Sql.Dir, name);
        }

        [Fact]
        public void UnZipsPackageThroughImportingForm()
        {
            string slide = MakeSlide(Dir("pkg/S1"), Guid.NewGuid().ToString());
            string package = Dir("S1.ds");
            SlideZip.ZipSlide(slide, package);

            // A .ds source together with a -Target selects unzipping, as the parser test at the
            // end shows. The quotes around the package path are stripped, and 0 means success.
            Assert.Equal(0, RunMain("-Source=\"" + package + "\"", "-Target=" + Dir("unzipped")));

            // The package is unpacked into a subfolder of the target named after the slide folder,
            // S1.
            Assert.Equal(File.ReadAllBytes(Path.Combine(slide, "1.mds")), File.ReadAllBytes(Dir("unzipped/S1/1.mds")));
            Assert.Equal(File.ReadAllText(Path.Combine(slide, "info.ini")), File.ReadAllText(Dir("unzipped/S1/info.ini")));
        }

        [Fact]
        public void RecordsSlidesInCategoriesThroughStandIn()
        {
            string g1 = Guid.NewGuid().ToString(), g2 = Guid.NewGuid().ToString();
            // B sits one level deeper, under sub, so the search must be recursive.
            string a = MakeSlide(Dir("store/A"), g1), b = MakeSlide(Dir("store/sub/B"), g2);
            // B loses its 1.jpg, yet the assertions below still expect it to be recorded with
            // ImgSize 200x150.
            File.Delete(Path.Combine(b, "1.jpg"));
            // The trailing ";" adds an empty source entry, which the parser drops. Repeated
            // -Category arguments add up to 3 and 5. args[4] is replaced further down.
            string[] args = { "-Source=" + Dir("store") + ";", "-Category=3", "-Category=5", "-DbType=1", "-ConnectionString=\"" + m_Sql.ConnectionString + "\"" };

            Assert.Equal(0, RunMain(args));

            // Ordering by Name puts A before B, so the rows line up with g1 and g2 and with the
            // folders a and b.
            List<object[]> slides = m_Sql.Query("select ID, Guid, Name, URL, HasCategory, ImgSize from DSStore_Slide where Guid in ('" + g1 + "','" + g2 + "') order by Name");
            Assert.Equal(new[] { g1, g2 }, slides.Select(r => (string)r[1]));
            Assert.Equal(new[] { "A", "B" }, slides.Select(r => (string)r[2]));
            Assert.Equal(new[] { a, b }, slides.Select(r => (string)r[3]));
            Assert.All(slides, r => Assert.Equal(true, r[4]));
            Assert.All(slides, r => Assert.Equal("200x150", r[5]));
            // Two slides times categories 3 and 5 give four links, compared as
            // "SlideID/CategoryID" strings.
            string links = "select SlideID, CategoryID from DSStore_SlideCategory where SlideID in (" + slides[0][0] + "," + slides[1][0] + ") order by SlideID, CategoryID";
            Assert.Equal(new[] { slides[0][0] + "/3", slides[0][0] + "/5", slides[1][0] + "/3", slides[1][0] + "/5" },
                m_Sql.Query(links).Select(r => r[0] + "/" + r[1]));

            // the same run again: the slides are found by GUID, no row nor link is added twice
            Assert.Equal(0, RunMain(args));
            // A second identical run must keep these counts at 2 slides and 4 links.
            Assert.Equal(2, m_Sql.Query("select ID from DSStore_Slide where Guid in ('" + g1 + "','" + g2 + "')").Count);
            Assert.Equal(4, m_Sql.Query(links).Count);

            // the store down: the run fails
            args[4] = "-ConnectionString=Data Source=127.0.0.1," + WizardDriver.FreePort() + ";User ID=dsstore;Password=dsstore;Encrypt=false;Connect Timeout=2";
            Assert.Equal(1, RunMain(args));
        }

        [Fact]
        public void OverrideUrlPointsKnownSlidesAtTheirNewFolder()
        {
            string g1 = Guid.NewGuid().ToString(), g2 = Guid.NewGuid().ToString();
            MakeSlide(Dir("old/C"), g1);
            MakeSlide(Dir("old/D"), g2);
            string cs = "-ConnectionString=" + m_Sql.ConnectionString;
            // No category is given, so HasCategory is read back as false on the next run.
            Assert.Equal(0, RunMain("-Source=" + Dir("old"), cs));
            string sql = "select URL, HasCategory from DSStore_Slide where Guid in ('" + g1 + "','" + g2 + "') order by URL";
            Assert.Equal(new[] { Dir("old/C"), Dir("old/D") }, m_Sql.Query(sql).Select(r => (string)r[0]));

            // Moving the folders keeps the GUIDs in info.ini; with -OverrideURL=1 the importer
            // finds the rows by GUID and rewrites their URL to the new folder.
            Directory.Move(Dir("old"), Dir("new"));
            Assert.Equal(0, RunMain("-Source=" + Dir("new"), "-OverrideURL=1", cs));

            List<object[]> rows = m_Sql.Query(sql);
            Assert.Equal(new[] { Dir("new/C"), Dir("new/D") }, rows.Select(r => (string)r[0]));
            Assert.All(rows, r => Assert.Equal(false, r[1]));
        }

        [Fact]
        public void KnownGuidIsUpdatedAndCategoryLinkedOnce()
        {
            string guid = Guid.NewGuid().ToString();
            string slide = MakeSlide(Dir("rules/E"), guid);
            // SlideManager is called here without Main, so the static connection string is set by
            // hand.
            DALFactory.ConnectionString = m_Sql.ConnectionString;
            string sql = "select ID, HasCategory from DSStore_Slide where Guid='" + guid + "'";

            // Adding the slide alone leaves HasCategory false until it is linked to a category.
            SlideManager.AddSlideToDb(slide);
            object[] before = m_Sql.Query(sql).Single();
            Assert.Equal(false, before[1]);

            SlideManager.AddSlideToCategories(slide, new List<int> { 7 });
            // Category 7 is passed twice across the two calls but linked once; the slide keeps its
            // row ID and gets HasCategory true.
            SlideManager.AddSlideToCategories(slide, new List<int> { 7, 8 });

            object[] after = m_Sql.Query(sql).Single();
            Assert.Equal(before[0], after[0]);
            Assert.Equal(true, after[1]);
            Assert.Equal(new[] { 7, 8 }, m_Sql.Query("select CategoryID from DSStore_SlideCategory where SlideID=" + after[0] + " order by CategoryID").Select(r => Convert.ToInt32(r[0])));

            // one link's order is updated, the slide's other link stays
            object dal = typeof(DALFactory).GetMethod("CreateSlideCategory", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            dal.GetType().GetMethod("Update").Invoke(dal, new object[] { new SlideCategoryInfo { SlideID = Convert.ToInt32(after[0]), CategoryID = 7, SlideOrder = 3 } });
            Assert.Equal(new[] { "7/3", "8/0" }, m_Sql.Query("select CategoryID, SlideOrder from DSStore_SlideCategory where SlideID=" + after[0] + " order by CategoryID").Select(r => r[0] + "/" + r[1]));

            // a slide stored without a thumbnail is found by its GUID
            string stored = Guid.NewGuid().ToString();
            // The row has only Guid, Name and URL, and its URL "elsewhere" does not match the
            // folder, so the next call can only find it by GUID.
            m_Sql.Query("insert into DSStore_Slide(Guid, Name, URL) values ('" + stored + "', 'F', 'elsewhere')");
            SlideManager.AddSlideToCategories(MakeSlide(Dir("rules/F"), stored), new List<int> { 9 });
            Assert.Single(m_Sql.Query("select c.ID from DSStore_SlideCategory c join DSStore_Slide s on s.ID=c.SlideID where c.CategoryID=9 and s.Guid='" + stored + "'"));
        }

        [Fact]
        public void CancelStopsAddingSlides()
        {
            // Ten slides give the cancel a chance to stop before all of them are added.
            string[] guids = Enumerable.Range(0, 10).Select(i => Guid.NewGuid().ToString()).ToArray();
            for (int i = 0; i < guids.Length; i++)
            {
                MakeSlide(Dir("many/S" + i), guids[i]);
            }
            DALFactory.ConnectionString = m_Sql.ConnectionString;
            Result.ImportResult = ReturnFlags.Failed;
            AddSlideForm form = new AddSlideForm(new ArgumentParser(new[] { "-Source=" + Dir("many") }).Parse());
            // Cancel as soon as the form has started adding
            form.Load += (s, e) => typeof(AddSlideForm).GetMethod("btnCancel_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e });

            // Application.Run blocks until the form closes.
            Application.Run(form);

            // The two-second wait lets any adding still running settle. Then fewer than ten rows
            // must exist and ImportResult must still be Failed.
            Thread.Sleep(2000);
            Assert.True(m_Sql.Query("select ID from DSStore_Slide where Guid in ('" + string.Join("','", guids) + "')").Count < guids.Length);
            Assert.Equal(ReturnFlags.Failed, Result.ImportResult);
        }

        [Fact]
        public void ArgumentParserOnMissingAndOddArguments()
        {
            // Without -DbType the type is Unknown, the key is matched regardless of case, and an
            // empty value throws FormatException.
            Assert.Equal(DbType.Unknown, new ArgumentParser(new[] { "-Source=x" }).GetDbType());
            Assert.Equal(DbType.Access, new ArgumentParser(new[] { "-dbtype=0" }).GetDbType());
            Assert.Throws<FormatException>(() => new ArgumentParser(new[] { "-DbType=" }).GetDbType());
            Assert.Empty(new ArgumentParser(new[] { "-Target=x" }).Parse().SlideUrls);

            // Quotes are stripped from the sources and the empty entries are dropped. The
            // non-numeric "x" category is skipped, "yes" does not turn on OverrideURL, and an
            // empty -Target still gives AddSlides.
            ImportArgument arg = new ArgumentParser(new[] { "-Source=\"a\";;b;\"\"", "-Category=x", "-Category=4", "-OverrideURL=yes", "-Target=" }).Parse();
            Assert.Equal(ImportType.AddSlides, arg.Type);
            Assert.Equal(new[] { "a", "b" }, arg.SlideUrls);
            Assert.Equal(new List<int> { 4 }, arg.Categories);
            Assert.False(arg.IsOverrideURL);
            Assert.Equal(DbType.Unknown, arg.DatabaseType);
            Assert.Equal(string.Empty, arg.ConnectionString);

            // -Target keeps only its first ';'-separated entry without quotes. A quoted connection
            // string keeps its inner semicolons.
            arg = new ArgumentParser(new[] { "-Source=p.ds", "-Target=\"out\";other", "-ConnectionString=\"Data Source=h;A=b\"" }).Parse();
            Assert.Equal(ImportType.UnZip, arg.Type);
            Assert.Equal("out", arg.DestPath);
            Assert.Empty(arg.Categories);
            Assert.Equal("Data Source=h;A=b", arg.ConnectionString);
        }
    }
}
