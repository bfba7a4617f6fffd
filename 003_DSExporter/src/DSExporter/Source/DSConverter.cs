/*
 * Converts a region of a local or network slide, at a given scale, into JPEG, JPEG 2000, tiled
 * TIFF or SVS, or a new MDS slide. Every public entry funnels into Convert. Convert opens a
 * SlideSource, resolves the tier list, picks a writer from the target extension and deletes any
 * written files on failure or cancel. Each writer pulls the output image in horizontal bands of at
 * most 256 rows through CaptureBand, which advances the progress counters and throws when a cancel
 * is pending. Progress, step counts and the cancel flag are static and shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using BitMiracle.LibTiff.Classic;
using DSCommon;
using Syvator.DigitalSlide;

namespace DSExporter
{
    /// <summary>
    /// 导出引擎：把本地或网络切片的区域按倍率转换为图像（JPEG、JPEG 2000、TIFF、SVS）或新的切片（MDS）
    /// </summary>
    public static class DSConverter
    {
        #region 私有成员

        /// <summary>
        /// 瓦片（及截图条带）的边长，像素
        /// </summary>
        private const int TileSize = 256;

        /// <summary>
        /// 当前转换的进度（0~100）
        /// </summary>
        private static volatile int m_Progress;

        /// <summary>
        /// 是否要求取消当前转换
        /// </summary>
        private static volatile bool m_Cancel;

        /// <summary>
        /// 当前转换已完成和总共的条带数
        /// </summary>
        private static int m_DoneSteps;
        /// <summary>
        /// Convert sets this to tier count times band count; WriteMds replaces it with its own
        /// total, because it captures one band per tile row of every layer.
        /// </summary>
        private static int m_TotalSteps;

        #endregion

        #region 公共方法

        /// <summary>
        /// 按倍率转换切片的区域（默认层）
        /// </summary>
        /// <param name="source">切片路径或网络切片URL</param>
        /// <param name="dest">目标文件，按扩展名决定格式</param>
        /// <param name="scale">导出倍率与扫描倍率之比</param>
        /// <param name="region">基础图像上的区域，Rectangle.Empty为整幅图像</param>
        /// <param name="password">加密切片的密码</param>
        /// <returns>成功返回true</returns>
        public static bool ConvertRegion(string source, string dest, float scale, Rectangle region, string password = null)
        {
            // Uses the default tier (null index, one tier) and JPEG quality 75.
            return Convert(source, dest, scale, region, null, 1, 75, password);
        }

        /// <summary>
        /// 按倍率转换切片区域的3D层
        /// </summary>
        /// <param name="tierIndex">起始3D层</param>
        /// <param name="tierCount">层数，-1为从起始层起的所有层</param>
        /// <param name="quality">JPEG质量</param>
        public static bool ConvertRegion3D(string source, string dest, float scale, Rectangle region, int tierIndex, int tierCount, int quality, string password = null)
        {
            // A tierIndex below 0 falls back to the default tier in GetTiers.
            return Convert(source, dest, scale, region, tierIndex, tierCount, quality, password);
        }

        /// <summary>
        /// 按扫描倍率转换整张切片的3D层
        /// </summary>
        public static bool Convert3D(string source, string dest, int tierIndex, int tierCount, int quality, string password = null)
        {
            // Scale 1 and Rectangle.Empty make Convert export the whole base image at full size.
            return Convert(source, dest, 1f, Rectangle.Empty, tierIndex, tierCount, quality, password);
        }

        /// <summary>
        /// 当前转换的进度（0~100）
        /// </summary>
        public static int GetProgress()
        {
            // Read from another thread while a conversion runs; it stays at most 99 during capture
            // and reaches 100 only when Convert succeeds.
            return m_Progress;
        }

        /// <summary>
        /// 取消当前（或下一个）转换，转换随即返回false
        /// </summary>
        public static void Cancel()
        {
            // Checked before each band in CaptureBand; Convert catches the resulting exception,
            // deletes its output and returns false.
            m_Cancel = true;
        }

        #endregion

        #region 转换

        /// <summary>
        /// 打开源切片，按目标扩展名写出，失败或取消时删除已写出的文件
        /// </summary>
        private static bool Convert(string source, string dest, float scale, Rectangle region, int? tierIndex, int tierCount, int quality, string password)
        {
            // Counters are reset here, but m_Cancel is not, so a cancel requested before the call
            // stops it at the first band.
            m_Progress = 0;
            m_DoneSteps = 0;
            List<string> files = new List<string>();
            bool result = false;
            try
            {
                using (SlideSource slide = new SlideSource(source, password))
                {
                    if (region == Rectangle.Empty)
                    {
                        // An empty region means the whole base image.
                        region = new Rectangle(0, 0, slide.Width, slide.Height);
                    }
                    int?[] tiers = GetTiers(slide, tierIndex, tierCount);
                    // The size is truncated: region 1000x750 at scale 0.25 gives 250x187.
                    Size size = new Size((int)(region.Width * scale), (int)(region.Height * scale));
                    // Returning here still runs the finally block, which deletes nothing because
                    // files is still empty.
                    if (tiers == null || size.Width <= 0 || size.Height <= 0 || scale <= 0)
                    {
                        return false;
                    }
                    string extension = Path.GetExtension(dest).ToLowerInvariant();
                    // Example: 3 tiers at output height 600 give 3 * 3 = 9 steps.
                    m_TotalSteps = tiers.Length * Bands(size.Height);
                    switch (extension)
                    {
                        case ".jpg":
                        case ".jp2":
                            for (int i = 0; i < tiers.Length; i++)
                            {
                                // Later tiers go next to dest as name_tier.ext; out.jpg with tiers
                                // 2 and 3 yields out.jpg and out_3.jpg.
                                string fileName = i == 0 ? dest : Path.Combine(Path.GetDirectoryName(dest), Path.GetFileNameWithoutExtension(dest) + "_" + tiers[i] + extension);
                                // Added before writing, so a partly written file is deleted on
                                // failure.
                                files.Add(fileName);
                                if (extension == ".jpg")
                                {
                                    WriteJpeg(slide, fileName, scale, region, size, tiers[i], quality);
                                }
                                else
                                {
                                    WriteJpeg2000(slide, fileName, scale, region, size, tiers[i]);
                                }
                            }
                            break;
                        case ".tif":
                        case ".svs":
                            files.Add(dest);
                            // TIFF and SVS hold all tiers as pages of one file.
                            WriteTiff(slide, dest, scale, region, size, tiers, quality, extension == ".svs");
                            break;
                        case ".mds":
                            files.Add(dest);
                            WriteMds(slide, dest, scale, region, size, tiers, quality);
                            break;
                        default:
                            // An unknown extension fails before anything is written.
                            return false;
                    }
                    result = true;
                }
            }
            catch (Exception)
            {
                // Any exception, including cancel, a wrong password or a failed open, ends as
                // false.
                result = false;
            }
            finally
            {
                // Cleared whether the run succeeded or not, so a cancel affects only one
                // conversion.
                m_Cancel = false;
                if (result)
                {
                    m_Progress = 100;
                }
                else
                {
                    // Deletes every listed file, including files already finished for earlier
                    // tiers.
                    foreach (string file in files)
                    {
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 要转换的3D层；未指定层（小于0）与网络切片取默认层；越界返回null
        /// </summary>
        private static int?[] GetTiers(SlideSource slide, int? tierIndex, int tierCount)
        {
            // A null or negative index gives one default-tier entry; network slides always get
            // only the default tier.
            if (tierIndex == null || tierIndex.Value < 0 || slide.IsNet)
            {
                return new int?[] { null };
            }
            // A negative count means all remaining tiers: TierCount 5 from index 2 gives 3.
            int count = tierCount < 0 ? slide.TierCount - tierIndex.Value : tierCount;
            // Math.Max lets index 0 with count 1 pass on a slide that reports zero tiers;
            // TierCount 5, index 3, count 3 gives 6 > 5, so the result is null and Convert returns
            // false.
            if (count <= 0 || tierIndex.Value + count > Math.Max(slide.TierCount, 1))
            {
                return null;
            }
            int?[] tiers = new int?[count];
            for (int i = 0; i < count; i++)
            {
                tiers[i] = tierIndex.Value + i;
            }
            return tiers;
        }

        /// <summary>
        /// 高度按条带（瓦片行）切分的条带数
        /// </summary>
        private static int Bands(int height)
        {
            // Ceiling division: height 600 gives 3 bands, and 512 gives 2.
            return (height + TileSize - 1) / TileSize;
        }

        /// <summary>
        /// 截取输出图像中的一条（输出像素坐标），完成后更新进度并响应取消
        /// </summary>
        private static Bitmap CaptureBand(SlideSource slide, double scale, Rectangle region, int y, int width, int height, int? tierIndex)
        {
            // Throwing unwinds the current writer, and Convert catches the exception and cleans
            // up.
            if (m_Cancel)
            {
                throw new OperationCanceledException();
            }
            // y is in output pixels, so it is divided by scale to get the base offset; output row
            // 512 at scale 0.5 starts 1024 base pixels below region.Y.
            Bitmap band = slide.Capture(scale, region.X, region.Y + (int)Math.Round(y / scale), width, height, tierIndex);
            m_DoneSteps++;
            // Math.Max avoids division by zero, and the cap leaves 100 for Convert's success path;
            // 4 of 9 steps gives 44.
            m_Progress = Math.Min(99, m_DoneSteps * 100 / Math.Max(1, m_TotalSteps));
            return band;
        }

        /// <summary>
        /// 取出图像的RGB像素（每行width*3字节，无填充）
        /// </summary>
        private static byte[] GetRgb(Bitmap image)
        {
            int width = image.Width;
            int height = image.Height;
            byte[] rgb = new byte[width * height * 3];
            // A 24bpp lock gives BGR bytes with each row padded to Stride, so rows are copied one
            // by one and then repacked.
            BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, data.Stride);
                    for (int x = 0; x < width; x++)
                    {
                        int i = (y * width + x) * 3;
                        // Swaps blue and red: byte x*3 of a locked row is blue and x*3+2 is red.
                        rgb[i] = row[x * 3 + 2];
                        rgb[i + 1] = row[x * 3 + 1];
                        rgb[i + 2] = row[x * 3];
                    }
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
            return rgb;
        }

        /// <summary>
        /// 按质量保存JPEG
        /// </summary>
        private static void SaveJpeg(Image image, Stream stream, int quality)
        {
            // Looks up the GDI+ JPEG encoder, because a quality parameter can only be passed with
            // an explicit codec.
            ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid);
            using (EncoderParameters parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                image.Save(stream, codec, parameters);
            }
        }

        /// <summary>
        /// 输出JPEG图像
        /// </summary>
        private static void WriteJpeg(SlideSource slide, string fileName, double scale, Rectangle region, Size size, int? tierIndex, int quality)
        {
            // The whole output image is held in memory and saved once, after every band is drawn.
            using (Bitmap image = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    for (int y = 0; y < size.Height; y += TileSize)
                    {
                        int height = Math.Min(TileSize, size.Height - y);
                        using (Bitmap band = CaptureBand(slide, scale, region, y, size.Width, height, tierIndex))
                        {
                            // Source and destination rectangles are the same size, so each band is
                            // copied into place without scaling.
                            graphics.DrawImage(band, new Rectangle(0, y, size.Width, height), new Rectangle(0, 0, size.Width, height), GraphicsUnit.Pixel);
                        }
                    }
                }
                using (FileStream stream = File.Create(fileName))
                {
                    SaveJpeg(image, stream, quality);
                }
            }
        }

        /// <summary>
        /// 输出JPEG 2000图像：先写PPM，再由OpenJPEG的opj_compress压缩
        /// </summary>
        private static void WriteJpeg2000(SlideSource slide, string fileName, double scale, Rectangle region, Size size, int? tierIndex)
        {
            // A unique temp name keeps parallel runs apart; the file is deleted in finally, even
            // on failure.
            string ppmName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ppm");
            try
            {
                using (FileStream stream = File.Create(ppmName))
                {
                    // Binary PPM header with magic, size and a maximum value of 255, followed by
                    // raw RGB rows in the order GetRgb produces.
                    byte[] header = Encoding.ASCII.GetBytes("P6\n" + size.Width + " " + size.Height + "\n255\n");
                    stream.Write(header, 0, header.Length);
                    for (int y = 0; y < size.Height; y += TileSize)
                    {
                        using (Bitmap band = CaptureBand(slide, scale, region, y, size.Width, Math.Min(TileSize, size.Height - y), tierIndex))
                        {
                            byte[] rgb = GetRgb(band);
                            stream.Write(rgb, 0, rgb.Length);
                        }
                    }
                }
                // Paths are quoted so that spaces in them survive as single arguments.
                ProcessStartInfo info = new ProcessStartInfo("opj_compress", "-i \"" + ppmName + "\" -o \"" + fileName + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                using (Process process = Process.Start(info))
                {
                    // stderr is read asynchronously while stdout is read to the end, so neither
                    // redirected pipe fills up and stalls the tool before it exits.
                    process.StandardError.ReadToEndAsync();
                    process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    // A non-zero exit code or a missing output file throws, so Convert deletes the
                    // partial output.
                    if (process.ExitCode != 0 || !File.Exists(fileName))
                    {
                        throw new IOException("opj_compress failed: " + fileName);
                    }
                }
            }
            finally
            {
                File.Delete(ppmName);
            }
        }

        /// <summary>
        /// 输出分块TIFF，每个3D层一页；SVS为JPEG压缩并带Aperio图像描述
        /// </summary>
        private static void WriteTiff(SlideSource slide, string fileName, double scale, Rectangle region, Size size, int?[] tiers, int quality, bool isSvs)
        {
            // Tile columns by ceiling division: width 600 gives 3.
            int cols = (size.Width + TileSize - 1) / TileSize;
            using (Tiff tiff = Tiff.Open(fileName, "w"))
            {
                if (tiff == null)
                {
                    throw new IOException("Can not create " + fileName);
                }
                // One TIFF directory per tier; the tags are set again for each page because
                // WriteDirectory starts a new, empty directory.
                for (int page = 0; page < tiers.Length; page++)
                {
                    tiff.SetField(TiffTag.IMAGEWIDTH, size.Width);
                    tiff.SetField(TiffTag.IMAGELENGTH, size.Height);
                    tiff.SetField(TiffTag.TILEWIDTH, TileSize);
                    tiff.SetField(TiffTag.TILELENGTH, TileSize);
                    tiff.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                    tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                    tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                    tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                    // Page tags are written only when there is more than one tier.
                    if (tiers.Length > 1)
                    {
                        tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                        tiff.SetField(TiffTag.PAGENUMBER, page, tiers.Length);
                    }
                    if (isSvs)
                    {
                        tiff.SetField(TiffTag.COMPRESSION, Compression.JPEG);
                        tiff.SetField(TiffTag.JPEGQUALITY, quality);
                        // AppMag and MPP follow the export scale: objective 40 at scale 0.5 gives
                        // AppMag 20, and 0.25 µm/px becomes 0.5.
                        tiff.SetField(TiffTag.IMAGEDESCRIPTION, string.Format(CultureInfo.InvariantCulture, "Aperio Image Library DSExporter\r\n{0}x{1} [0,0 {0}x{1}] ({2}x{2}) JPEG/RGB Q={3}|AppMag = {4}|MPP = {5}",
                            size.Width, size.Height, TileSize, quality, slide.ScanObjective * scale, slide.Scale / scale));
                    }
                    else
                    {
                        tiff.SetField(TiffTag.COMPRESSION, Compression.LZW);
                    }
                    // One buffer is reused for all tiles and cleared each time, so edge tiles are
                    // zero-padded past the image width and height.
                    byte[] tile = new byte[TileSize * TileSize * 3];
                    for (int y = 0, row = 0; y < size.Height; y += TileSize, row++)
                    {
                        int height = Math.Min(TileSize, size.Height - y);
                        byte[] rgb;
                        using (Bitmap band = CaptureBand(slide, scale, region, y, size.Width, height, tiers[page]))
                        {
                            rgb = GetRgb(band);
                        }
                        for (int col = 0; col < cols; col++)
                        {
                            int width = Math.Min(TileSize, size.Width - col * TileSize);
                            Array.Clear(tile, 0, tile.Length);
                            for (int line = 0; line < height; line++)
                            {
                                // Copies one tile line: the source offset is the band line start
                                // plus the column start, and width*3 bytes are copied.
                                Buffer.BlockCopy(rgb, (line * size.Width + col * TileSize) * 3, tile, line * TileSize * 3, width * 3);
                            }
                            // Tiles are numbered row by row: row 1, column 2 with 3 columns is
                            // tile 5.
                            tiff.WriteEncodedTile(row * cols + col, tile, tile.Length);
                        }
                    }
                    // Closes this page; the next tier starts a new directory.
                    tiff.WriteDirectory();
                }
            }
        }

        /// <summary>
        /// 输出新切片：MdsFile写入分层金字塔，每个3D层都转换
        /// </summary>
        private static void WriteMds(SlideSource slide, string fileName, double scale, Rectangle region, Size size, int?[] tiers, int quality)
        {
            // Halves the longer side until it fits one tile: 1000 px runs 1000, 500, 250, so 3
            // layers.
            int layerCount = 1;
            while (Math.Max(size.Width, size.Height) >> (layerCount - 1) > TileSize)
            {
                layerCount++;
            }
            MdsBaseInfo info = new MdsBaseInfo();
            info.Width = size.Width;
            info.Height = size.Height;
            info.TileWidth = TileSize;
            info.TileHeight = TileSize;
            info.TileFormat = TileFormat.TF_BGR24BITS_JPEG_FILE;
            info.BackgroundColor = slide.BackgroundColor;
            // Objective and micrometres per pixel are both rescaled to the export scale.
            info.ScanObjective = (int)Math.Round(slide.ScanObjective * scale);
            info.Scale = slide.Scale / scale;
            info.TierCount = tiers.Length;
            info.TierSpacing = slide.TierSpacing;
            info.Layers = MdsFile.CreateLayers(size.Width, size.Height, TileSize, TileSize, layerCount);
            // Replaces Convert's band total with one capture per tile row of each layer and tier.
            m_TotalSteps = 0;
            foreach (LayerInfo layer in info.Layers)
            {
                m_TotalSteps += tiers.Length * layer.Rows;
            }

            //按瓦片行截取条带，瓦片按写入顺序（3D层、切片层、行、列）从当前条带切出
            Bitmap band = null;
            string bandKey = null;
            try
            {
                MdsFile.Write(fileName, info, (tier, layerIndex, row, col) =>
                {
                    LayerInfo layer = info.Layers[layerIndex];
                    // Layer size is at least 1 pixel: width 1000 at layer scale 0.25 is 250.
                    int layerWidth = Math.Max(1, (int)(size.Width * layer.Scale));
                    int layerHeight = Math.Max(1, (int)(size.Height * layer.Scale));
                    string key = tier + "/" + layerIndex + "/" + row;
                    // A change of tier, layer or tile row triggers a new capture and disposes the
                    // previous band; tiles of the same row reuse the cached band.
                    if (key != bandKey)
                    {
                        if (band != null)
                        {
                            band.Dispose();
                        }
                        int y = row * TileSize;
                        // Captured at the combined scale; y is in this layer's pixels, which
                        // CaptureBand maps back to the base image, and the height is clipped to
                        // the rows left.
                        band = CaptureBand(slide, scale * layer.Scale, region, y, layerWidth, Math.Min(TileSize, layerHeight - y), tiers[tier]);
                        bandKey = key;
                    }
                    using (Bitmap tile = new Bitmap(TileSize, TileSize, PixelFormat.Format24bppRgb))
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (Graphics graphics = Graphics.FromImage(tile))
                        {
                            // Fills the tile first, so any part past the layer edge is WhiteSmoke
                            // rather than black.
                            graphics.Clear(Color.WhiteSmoke);
                            // The last column gets only the remaining width: layer width 600 at
                            // column 2 gives 88.
                            int width = Math.Min(TileSize, layerWidth - col * TileSize);
                            graphics.DrawImage(band, new Rectangle(0, 0, width, band.Height), new Rectangle(col * TileSize, 0, width, band.Height), GraphicsUnit.Pixel);
                        }
                        SaveJpeg(tile, stream, quality);
                        // The tile's JPEG bytes are handed back to MdsFile.Write to store.
                        return stream.ToArray();
                    }
                });
            }
            finally
            {
                // Disposes the last cached band, also when writing throws.
                if (band != null)
                {
                    band.Dispose();
                }
            }
        }

        #endregion

        #region 源切片

        /// <summary>
        /// 源切片：本地切片（只读打开其MDS文件）或网络切片（切片服务SlideReaderSoapClient）
        /// </summary>
        private sealed class SlideSource : IDisposable
        {
            /// <summary>
            /// 切片服务返回"切片已加密"的结果码
            /// </summary>
            private const int SlideEncrypted = 8;

            /// <summary>
            /// 本地切片的数据文件；不经DigitalSlideFile打开，因为它按数据文件路径打开时会在源切片里建.dsmeta和info.ini
            /// </summary>
            private MdsFile m_Slide;
            /// <summary>
            /// The client and the slide ID are used only for network slides; an image ID of -1
            /// means the main image.
            /// </summary>
            private DSCommon.SlideService.SlideReaderSoapClient m_Client;
            private int m_SlideId;
            private int m_ImageId = -1;

            public bool IsNet { get; private set; }
            public int Width { get; private set; }
            public int Height { get; private set; }
            public int TierCount { get; private set; }
            public double TierSpacing { get; private set; }
            /// <summary>
            /// 扫描物镜倍率
            /// </summary>
            public double ScanObjective { get; private set; }
            /// <summary>
            /// 标尺，微米/像素
            /// </summary>
            public double Scale { get; private set; }
            public int BackgroundColor { get; private set; }

            /// <summary>
            /// 打开源切片，加密切片用密码打开；打不开时抛出异常
            /// </summary>
            public SlideSource(string url, string password)
            {
                // Local or network is decided from the URL alone, before anything is opened.
                IsNet = SlideUrl.IsNetUrl(url);
                try
                {
                    if (IsNet)
                    {
                        OpenNetSlide(url, password);
                        return;
                    }
                    // A directory is resolved to its data file name; any other path is opened as
                    // given.
                    m_Slide = new MdsFile(Directory.Exists(url) ? SlideNameParser.GetSlideNames(url).DataFileName : url);
                    if (!m_Slide.Descypt(password))
                    {
                        throw new UnauthorizedAccessException("Wrong password: " + url);
                    }
                    Width = m_Slide.Width;
                    Height = m_Slide.Height;
                    TierCount = m_Slide.TierCount;
                    TierSpacing = m_Slide.TierSpacing;
                    ScanObjective = m_Slide.GetScanObjective();
                    Scale = m_Slide.GetScale();
                    BackgroundColor = m_Slide.BackgroundColor;
                }
                catch (Exception)
                {
                    // Releases whatever was opened before the failure, because the caller never
                    // receives an object it could dispose.
                    Dispose();
                    throw;
                }
            }

            /// <summary>
            /// 通过切片服务打开网络切片（URL可带&amp;ImageId=N指定子图像）
            /// </summary>
            private void OpenNetSlide(string url, string password)
            {
                SlideUrl slideUrl = new SlideUrl(url);
                m_Client = new DSCommon.SlideService.SlideReaderSoapClient("SlideReaderSoap", slideUrl.ServiceUrl);
                m_SlideId = slideUrl.SlideID;
                int imageId;
                // The ImageId argument is optional; without a parsable number the main image is
                // used.
                if (int.TryParse(slideUrl.GetArgument("ImageId"), out imageId))
                {
                    m_ImageId = imageId;
                }

                int result = -1;
                // Opens without a password first and retries with it only when the service reports
                // encryption; any other non-zero result throws.
                DSCommon.SlideService.SlideInfo info = m_Client.OpenSlide(m_SlideId, ref result);
                if (result == SlideEncrypted)
                {
                    info = m_Client.OpenSlideWithPassword(m_SlideId, password, ref result);
                }
                if (result != 0)
                {
                    throw new UnauthorizedAccessException("Can not open " + url + ": " + result);
                }
                DSCommon.SlideService.ImageInfo image = info.Image;
                if (m_ImageId >= 0)
                {
                    // A missing sub-image list is treated as empty, so a requested ImageId then
                    // throws.
                    image = Array.Find(info.Image.SubImages ?? new DSCommon.SlideService.ImageInfo[0], i => i.ID == m_ImageId);
                    if (image == null)
                    {
                        throw new ArgumentException("No sub image " + m_ImageId + " in " + url);
                    }
                }
                Width = image.ImgSize.Width;
                Height = image.ImgSize.Height;
                TierCount = image.TierCount;
                TierSpacing = image.TierSpacing;
                ScanObjective = image.ScanObjective;
                Scale = image.Scale;
                // Network slides get a fixed WhiteSmoke background.
                BackgroundColor = Color.WhiteSmoke.ToArgb();
            }

            /// <summary>
            /// 截图：x、y为基础图像坐标，width、height为输出像素；tierIndex为null时取默认层
            /// </summary>
            public Bitmap Capture(double scale, int x, int y, int width, int height, int? tierIndex)
            {
                if (IsNet)
                {
                    // The service renders network captures itself at the requested scale;
                    // tierIndex is not passed on.
                    byte[] data = m_Client.CaptureImage(m_SlideId, m_ImageId, scale, x, y, width, height);
                    using (MemoryStream stream = new MemoryStream(data))
                    using (Image image = Image.FromStream(stream))
                    {
                        // Copies into a new Bitmap, because an image loaded from a stream needs
                        // that stream to stay open.
                        return new Bitmap(image);
                    }
                }
                //与DigitalSlideFile.Capture同样取比例大于scale的最小层，画出与截图范围相交的瓦片
                LayerInfo layer = m_Slide.GetLayer(0);
                // Example: with layers 1, 0.5 and 0.25 and scale 0.3, the loop stops at layer 0.5.
                for (int i = 1; i < m_Slide.LayerCount && m_Slide.GetLayer(i).Scale > scale; i++)
                {
                    layer = m_Slide.GetLayer(i);
                }
                // zoom maps layer pixels to output pixels: scale 0.3 on layer 0.5 gives 0.6.
                double zoom = scale / layer.Scale;
                // x and y are base-image coordinates, converted here to this layer's pixels.
                double left = x * layer.Scale;
                double top = y * layer.Scale;
                // Last tile the capture touches, clamped to the layer's tile grid.
                int endCol = Math.Min(layer.Cols - 1, (int)((left + width / zoom) / m_Slide.TileWidth));
                int endRow = Math.Min(layer.Rows - 1, (int)((top + height / zoom) / m_Slide.TileHeight));
                Bitmap capture = new Bitmap(width, height);
                using (Graphics graphics = Graphics.FromImage(capture))
                {
                    graphics.Clear(Color.WhiteSmoke);
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    // Clips drawing to the slide's own area in output pixels, so nothing drawn
                    // beyond the slide edge covers the WhiteSmoke fill.
                    graphics.SetClip(new RectangleF((float)(-x * scale), (float)(-y * scale), (float)(Width * scale), (float)(Height * scale)));
                    for (int row = Math.Max(0, (int)(top / m_Slide.TileHeight)); row <= endRow; row++)
                    {
                        for (int col = Math.Max(0, (int)(left / m_Slide.TileWidth)); col <= endCol; col++)
                        {
                            byte[] data = tierIndex.HasValue ? m_Slide.GetJpeg2kToJpegTierTileData(tierIndex.Value, layer.Index, row, col) : m_Slide.GetJpeg2kToJpegTileData(layer.Index, row, col);
                            // A tile without data is skipped and shows the background.
                            if (data == null)
                            {
                                continue;
                            }
                            using (MemoryStream stream = new MemoryStream(data))
                            using (Image tile = Image.FromStream(stream))
                            {
                                // Tile origin scaled to output pixels, minus the capture origin in
                                // output pixels.
                                graphics.DrawImage(tile, (int)(col * m_Slide.TileWidth * zoom) - (int)(x * scale), (int)(row * m_Slide.TileHeight * zoom) - (int)(y * scale),
                                    (int)(tile.Width * zoom), (int)(tile.Height * zoom));
                            }
                        }
                    }
                }
                return capture;
            }

            /// <summary>
            /// Handles a partly opened source: either field may be null when the constructor failed
            /// early.
            /// </summary>
            public void Dispose()
            {
                if (m_Slide != null)
                {
                    m_Slide.Dispose();
                }
                if (m_Client != null)
                {
                    try
                    {
                        m_Client.CloseSlide(m_SlideId);
                        m_Client.Close();
                    }
                    catch (Exception)
                    {
                        // If closing the service session fails, the channel is aborted instead.
                        m_Client.Abort();
                    }
                }
            }
        }

        #endregion
    }
}
