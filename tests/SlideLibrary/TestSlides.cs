/*
 * Builds throwaway slide folders in the temp directory, with tiles coloured by their position so
 * that tests can check decoded pixels. Make writes 1.mds through MdsFile.Write and a matching
 * info.ini. AddLink then adds a one-layer linked slide and registers it as an ROI in that
 * info.ini, so it must run after Make. CenterColor and AssertNear compare pixels with a tolerance
 * because the tiles are lossy.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Syvator.DigitalSlide;

namespace BackEnd.Tests.SlideLibrary
{
    /// <summary>
    /// Makes slide folders (info.ini + 1.mds written by MdsFile.Write) in a temp folder.
    /// </summary>
    internal static class TestSlides
    {
        public const int Width = 600, Height = 400, Tile = 256;

        public static string NewDir()
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets a new folder,
            // and nothing here deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "slidelib_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Tile colour: red = layer * 100, green = row * 100, blue = col * 100.</summary>
        public static Color TileColor(int layer, int row, int col)
        {
            // Color.FromArgb throws for components above 255, so indexes up to 2 (giving 200) work
            // and an index of 3 would fail.
            return Color.FromArgb(layer * 100, row * 100, col * 100);
        }

        public static byte[] Image(int width, int height, Color color, ImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                // Graphics is disposed before Save, so drawing is complete when the bitmap is
                // encoded.
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(stream, format);
                return stream.ToArray();
            }
        }

        public static byte[] Jpeg(Color color)
        {
            return Image(Tile, Tile, color, ImageFormat.Jpeg);
        }

        /// <summary>J2K codestream made with OpenJPEG's opj_compress.</summary>
        public static byte[] J2k(Color color)
        {
            string dir = NewDir();
            File.WriteAllBytes(Path.Combine(dir, "t.bmp"), Image(Tile, Tile, color, ImageFormat.Bmp));
            // opj_compress must be on the PATH, and the relative file names resolve against the
            // fresh working directory. Standard output is read to the end before WaitForExit so
            // that a full pipe cannot block the child.
            using (Process p = Process.Start(new ProcessStartInfo("opj_compress", "-i t.bmp -o t.j2k") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true }))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            return File.ReadAllBytes(Path.Combine(dir, "t.j2k"));
        }

        /// <summary>A 600x400 slide, 256 tiles, 2 layers, in parent/name.</summary>
        public static string Make(string parent, string name, string password = null, TileFormat format = TileFormat.TF_BGR24BITS_JPEG_FILE)
        {
            string dir = Path.Combine(parent, name);
            Directory.CreateDirectory(dir);
            MdsBaseInfo info = new MdsBaseInfo
            {
                Width = Width, Height = Height, TileWidth = Tile, TileHeight = Tile, TileFormat = format,
                ScanObjective = 40, Scale = 0.25, Layers = MdsFile.CreateLayers(Width, Height, Tile, Tile, 2)
            };
            // The J2K tile is made once and reused for every cell, so such a slide is all blue.
            // JPEG slides get one colour per layer, row and column, and the tier argument is
            // ignored.
            byte[] j2k = format == TileFormat.TF_RGB24BITS_J2K_STREAM ? J2k(Color.Blue) : null;
            MdsFile.Write(Path.Combine(dir, "1.mds"), info,
                (tier, layer, row, col) => j2k ?? Jpeg(TileColor(layer, row, col)),
                Jpeg(Color.Green), Jpeg(Color.Yellow), password);
            // The ini repeats the size, objective and scale that were given to MdsBaseInfo.
            File.WriteAllText(Path.Combine(dir, "info.ini"),
                "[info]\nGUID=" + Guid.NewGuid() + "\nmifwidth=600\nmifheight=400\nscanlens=40\nscale=0.25\nTierCount=1\n");
            return dir;
        }

        /// <summary>Adds link{id}/1.mds (300x200, one layer) and its [link{id}] section.</summary>
        public static void AddLink(string slideDir, int id)
        {
            string linkDir = Path.Combine(slideDir, "link" + id);
            Directory.CreateDirectory(linkDir);
            MdsBaseInfo info = new MdsBaseInfo
            {
                Width = 300, Height = 200, TileWidth = Tile, TileHeight = Tile,
                ScanObjective = 80, Scale = 0.125, Layers = MdsFile.CreateLayers(300, 200, Tile, Tile, 1)
            };
            // The link is 300x200, twice the size of the 150x100 ROI below, and its scale of 0.125
            // is half the parent's 0.25.
            MdsFile.Write(Path.Combine(linkDir, "1.mds"), info, (tier, layer, row, col) => Jpeg(Color.White));
            // Needs the info.ini that Make wrote; the ROI list and the ROI count are updated by
            // separate calls.
            SlideINI ini = new SlideINI(Path.Combine(slideDir, "info.ini"));
            ini.UpdateROIs(new[] { new ROI { LinkId = "link" + id, ID = id, X1 = 100, Y1 = 50, X2 = 250, Y2 = 150, Lens = 80, HasPicture = true } });
            ini.UpdateROICount(1);
        }

        public static Color CenterColor(byte[] image)
        {
            // A Bitmap read from a stream needs that stream open while in use, so the nested
            // usings dispose the bitmap first.
            using (MemoryStream stream = new MemoryStream(image))
            using (Bitmap bitmap = new Bitmap(stream))
                return bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2);
        }

        public static void AssertNear(Color expected, Color actual)
        {
            // Each RGB channel may differ by at most 11 and alpha is ignored; for example, an
            // expected 100 accepts 89 to 111.
            Xunit.Assert.True(Math.Abs(expected.R - actual.R) < 12 && Math.Abs(expected.G - actual.G) < 12 && Math.Abs(expected.B - actual.B) < 12,
                "expected " + expected + " got " + actual);
        }
    }
}
