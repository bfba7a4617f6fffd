/*
 * Represents one scanned digital slide by joining metadata from its info.ini with tiles and images
 * from the MDS data file, plus side files in the slide folder such as annotations, voice files,
 * attachments and thumbnails. The constructor parses the slide names and fills properties from the
 * ini. It opens the MDS file when the caller asks for it or when the ini size looks invalid; MDS
 * values then override the ini, and corrected sizes are written back to it. Layers, ROIs and
 * annotations load on first access into cache fields that the update methods replace. Tile reads
 * share one lock, and the thumbnail and capture code stitch decoded tiles from a chosen pyramid
 * layer into GDI+ bitmaps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 电子切片对象（不是电子切片文件）
    /// </summary>
    public class DigitalSlideFile : IDigitalSlideFile, IDisposable
    {
        #region Private Data Member

        /// <summary>
        /// Base of 1970 UTC; ReadCreateTime adds a numeric ini timestamp to it as a count of
        /// seconds.
        /// </summary>
        static DateTime m_baseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Paths derived from the constructor's file name by SlideNameParser; the ini, data, notes,
        /// attachment and side-file paths used below all come from it.
        /// </summary>
        private SlideNameInfo m_NameInfo;
        /// <summary>
        /// MDS电子切片文件
        /// </summary>
        private MdsFile m_MdsFile;
        /// <summary>
        /// 切片info.ini
        /// </summary>
        private SlideINI m_SlideIni;
        /// <summary>
        /// 是否打开MDS文件
        /// </summary>
        private bool m_OpenMdsFile;
        /// <summary>
        /// 附件缩略图目录名称
        /// </summary>
        private string m_CaseThumbnailName = "thumbnail";
        /// <summary>
        /// 已释放
        /// </summary>
        private Boolean m_disposed;
        /// <summary>
        /// 获取单个瓦片数据，异步方法
        /// </summary>
        private GetCellDataCallback m_GetCellDataCallback;
        /// <summary>
        /// 多线程访问锁
        /// </summary>
        private object m_LockObj = new object();
        /// <summary>
        /// 文件大小
        /// </summary>
        private long m_fileSize = -1;
        /// <summary>
        /// 是否判断过ROI标识
        /// </summary>
        private bool m_isRoiLoaded = false;
        /// <summary>
        /// 是否包含ROI
        /// </summary>
        private bool m_isRoi;
        #endregion

        #region Public Property

        #region 属性

        /// <summary>
        /// Guid
        /// </summary>
        public string Guid { get; private set; }
        public string SlideName { get; private set; }
        /// <summary>
        /// A single-file slide is identified by its data file path, a multi-file slide by its
        /// folder.
        /// </summary>
        public string SlideFullName
        {
            get
            {
                if (m_NameInfo.IsOneFile)
                    return m_NameInfo.DataFileName;
                else
                    return m_NameInfo.SlideDirName;
            }
        }
        public string MdsFileName { get; private set; }
        /// <summary>
        /// 扫描设备信息
        /// </summary>
        public string ScanMachine { get; private set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string Barcode { get; private set; }
        /// <summary>
        /// 切片层数
        /// </summary>
        public int LayerCount { get; private set; }
        /// <summary>
        /// 最大层宽度
        /// </summary>
        public int Width { get; private set; }
        /// <summary>
        /// 最大层高度
        /// </summary>
        public int Height { get; private set; }
        /// <summary>
        /// 切片瓦片宽度
        /// </summary>
        public int TileWidth { get; private set; }
        /// <summary>
        /// 切片瓦片高度
        /// </summary>
        public int TileHeight { get; private set; }
        /// <summary>
        /// 切片格式
        /// </summary>
        public TileFormat TileFormat { get; private set; }
        /// <summary>
        /// 加密类型
        /// </summary>
        public EncryptType EncryptType { get; private set; }
        /// <summary>
        /// 文件大小
        /// </summary>
        public long FileSize
        {
            get
            {
                // Computed once and cached. The MDS file's own size is tried first; when no MDS
                // file is open, or it reports 0 or less, the size is measured on disk. A measured
                // 0 is cached as well, because only negative values trigger the computation.
                if (m_fileSize < 0)
                {
                    if (m_MdsFile != null)
                        m_fileSize = m_MdsFile.GetFileSize();
                    if (m_fileSize <= 0)
                        m_fileSize = CalculateFileSize();
                }
                return m_fileSize;
            }
        }
        /// <summary>
        /// 扫描物镜倍率
        /// </summary>
        public double ScanObjective { get; private set; }
        /// <summary>
        /// 标尺，微米/像素
        /// </summary>
        public double Scale { get; private set; }
        /// <summary>
        /// 扫描的图片显示区域
        /// </summary>
        public RectangleF ScanRegion { get; private set; }
        /// <summary>
        /// 背景色
        /// </summary>
        public int BackgroundColor { get; private set; }
        /// <summary>
        /// 切片创建时间
        /// </summary>
        public DateTime CreateTime { get; private set; }
        /// <summary>
        /// 是否包含ROI
        /// </summary>
        public bool IsROI
        {
            get
            {
                // Detected once from the file system: the slide counts as having ROIs when the
                // folder holding the data file has any subdirectory whose name starts with "link".
                // The result is cached, so such folders created later are not seen.
                if (!m_isRoiLoaded)
                {
                    FileInfo file = new FileInfo(m_NameInfo.DataFileName);
                    DirectoryInfo[] linkDirs = file.Directory.GetDirectories("link*");
                    if (linkDirs.Length > 0)
                        m_isRoi = true;
                    else
                        m_isRoi = false;
                    m_isRoiLoaded = true;
                }
                return m_isRoi;
            }
        }
        #region 创作模式Info参数

        /// <summary>
        /// Flags set once in InitSlide: ThreeD when the ini reports more than one tier, and ROI
        /// when IsROI is true. A later TierCount taken from the MDS file does not change them.
        /// </summary>
        public Syvator.DigitalSlide.SlideType SlideType { get; private set; }

        #endregion
        #endregion

        #region 列表属性

        /// <summary>
        /// Cache for Layers, where null means not loaded. CreateThumbnailImage clears it after
        /// opening the MDS file, so the array is rebuilt with the real layer count.
        /// </summary>
        private LayerInfo[] m_Layers;
        /// <summary>
        /// 切片切割层信息
        /// </summary>
        public LayerInfo[] Layers
        {
            get
            {
                // In ini-only mode LayerCount is still 0, so this caches an empty array without
                // touching the MDS file.
                if (m_Layers == null)
                {
                    m_Layers = GetLevels();
                }
                return m_Layers;
            }
        }

        /// <summary>
        /// 3D层数目
        /// </summary>
        public int TierCount { get; private set; }
        /// <summary>
        /// 3D层间距
        /// </summary>
        public double TierSpacing { get; private set; }

        /// <summary>
        /// Cache for ROIs. UpdateROIs may set it back to null, which makes the next access reread
        /// the ini.
        /// </summary>
        private ROI[] m_ROIs;
        /// <summary>
        /// ROI列表
        /// </summary>
        public ROI[] ROIs
        {
            get
            {
                if (m_ROIs == null)
                {
                    m_ROIs = GetROIs();
                }
                return m_ROIs;
            }
        }

        /// <summary>
        /// Cache for Annotations, replaced by UpdateAnnotations and UpdateAnnotationDocument.
        /// </summary>
        private Annotation[] m_Annotations;
        /// <summary>
        /// 标注数组
        /// </summary>
        public Annotation[] Annotations
        {
            get
            {
                if (m_Annotations == null)
                {
                    m_Annotations = GetAnnotations();
                }
                return m_Annotations;
            }
        }

        #endregion

        #endregion

        #region Construction

        /// <summary>
        /// 构造Slide对象
        /// </summary>
        /// <param name="fileName">如果为一个文件的模式，这里直接给Mds文件的绝对路径和文件名。
        /// 如果为多个文件的模式，这里输入的切片名称要和info.ini名称一致。
        /// 比如切片根目录下，有文件SlideName.mds和SlideName.ini，这里输入的文件名就是SlideName</param>
        public DigitalSlideFile(string fileName)
            : this(fileName, true)
        {
        }
        /// <summary>
        /// 构造Slide对象
        /// </summary>
        /// <param name="fileName">如果为一个文件的模式，这里直接给Mds文件的绝对路径和文件名。
        /// 如果为多个文件的模式，这里输入的切片名称要和info.ini名称一致。
        /// 比如切片根目录下，有文件SlideName.mds和SlideName.ini，这里输入的文件名就是SlideName</param>
        /// <param name="openMdsFile">是否打开MDS文件</param>
        public DigitalSlideFile(string fileName, bool openMdsFile)
        {
            // Both fields are set before InitSlide runs, because InitSlide reads m_OpenMdsFile to
            // decide whether to open the data file.
            m_OpenMdsFile = openMdsFile;
            m_GetCellDataCallback = new GetCellDataCallback(GetCellData);
            InitSlide(fileName);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 初始化Slide数据
        /// </summary>
        /// <param name="fileName"></param>
        private void InitSlide(string fileName)
        {
            // Names must be parsed first, because the ini path, data path and ROI folder check all
            // come from them.
            m_NameInfo = SlideNameParser.GetSlideNames(fileName);
            m_SlideIni = new SlideINI(m_NameInfo.InfoIniName);
            Guid = m_SlideIni.GetGuid();
            ScanObjective = m_SlideIni.GetScanObjective();
            Scale = m_SlideIni.GetScale();
            SlideName = m_NameInfo.SlideName;
            MdsFileName = m_NameInfo.DataFileName;
            ScanMachine = m_SlideIni.GetScanMachineInfo();
            Barcode = m_SlideIni.GetBarcode();
            ScanRegion = m_SlideIni.GetScanRegion();
            Width = m_SlideIni.GetWidth();
            Height = m_SlideIni.GetHeight();
            CreateTime = ReadCreateTime();
            TierCount = m_SlideIni.GetTierCount();
            TierSpacing = m_SlideIni.GetTierSpace();
            // TierCount here is the ini value; InitMdsData may overwrite it later without touching
            // SlideType.
            if (TierCount > 1)
                SlideType |= Syvator.DigitalSlide.SlideType.ThreeD;//3D
            if (IsROI)
                SlideType |=Syvator.DigitalSlide.SlideType.ROI;//ROI

            //如果显式设置打开MDS文件或者info.ini有错，就打开MDS文件获取信息
            if (m_OpenMdsFile || IsErrorIni())
            {
                // Opening overwrites layer count, size, tile geometry, tier data and background
                // color with the data file's values.
                OpenMdsFile(m_NameInfo.DataFileName);
            }
        }
        /// <summary>
        /// info.ini是否出错
        /// </summary>
        /// <returns></returns>
        private bool IsErrorIni()
        {
            // A width or height below 10 pixels is treated as a broken ini, and it forces the MDS
            // file open even in ini-only mode. For example, ini getters returning 0 x 0 trigger
            // it.
            if (Width < 10 || Height < 10)
                return true;
            return false;
        }
        private long CalculateFileSize()
        {
            // A single-file slide reports the data file's length, or 0 when the file is missing. A
            // multi-file slide sums every file under the slide folder recursively, including
            // attachments and side files.
            long result = 0;
            //打开MDS、ims文件
            if (m_NameInfo.IsOneFile)
            {
                if (File.Exists(m_NameInfo.DataFileName))
                {
                    FileInfo file = new FileInfo(m_NameInfo.DataFileName);
                    result = file.Length;
                }
            }
            else
            {
                String[] files = Directory.GetFiles(m_NameInfo.SlideDirName, "*", SearchOption.AllDirectories);
                foreach (string fileName in files)
                {
                    FileInfo file = new FileInfo(fileName);
                    result += file.Length;
                }
            }
            return result;
        }

        /// <summary>
        /// 读取切片扫描时间
        /// </summary>
        /// <returns></returns>
        private DateTime ReadCreateTime()
        {
            // A text timestamp wins when DateTime.TryParse accepts it. Otherwise a numeric value
            // is read as seconds after 1970 UTC and converted to local time; for example, 86400
            // gives one day after the base. Only values above 0 and below the fixed bound are
            // used. Anything else falls back to the current local time, so CreateTime always gets
            // a value.
            string timeText = m_SlideIni.GetCreateTimeText();
            DateTime createTime = m_baseTime;
            if (DateTime.TryParse(timeText, out createTime))
            {
                return createTime;
            }
            long time = m_SlideIni.GetCreateTime();
            if (time < 253402300800 && time > 0)
            {
                createTime = m_baseTime.AddSeconds(time);
                createTime = createTime.ToLocalTime();
                return createTime;
            }
            return DateTime.Now;
        }
        /// <summary>
        /// 打开MDS文件
        /// </summary>
        /// <param name="dataFileName"></param>
        /// <returns></returns>
        private void OpenMdsFile(string dataFileName)
        {
            // EncryptType comes only from the MDS file, so in ini-only mode it keeps its default.
            m_MdsFile = new MdsFile(dataFileName);
            EncryptType = m_MdsFile.EncryptType;
            InitMdsData();
        }
        /// <summary>
        /// 使用Mds文件初始化切片参数
        /// </summary>
        private void InitMdsData()
        {
            // MDS values take precedence here. A differing width or height is also written back
            // through SetWidth/SetHeight so the ini agrees next time; the other fields are only
            // copied into memory. The ini objective and scale are kept when the MDS file reports 0
            // or less. Decrypt calls this again after a successful password.
            LayerCount = m_MdsFile.LayerCount;
            if (Width != m_MdsFile.Width)
            {
                Width = m_MdsFile.Width;
                m_SlideIni.SetWidth(Width);
            }
            if (Height != m_MdsFile.Height)
            {
                Height = m_MdsFile.Height;
                m_SlideIni.SetHeight(Height);
            }
            TileWidth = m_MdsFile.TileWidth;
            TileHeight = m_MdsFile.TileHeight;
            TileFormat = m_MdsFile.TileFormat;
            TierCount = m_MdsFile.TierCount;
            TierSpacing = m_MdsFile.TierSpacing;
            BackgroundColor = m_MdsFile.BackgroundColor;
            int scanObj = m_MdsFile.GetScanObjective();
            if (scanObj > 0)
                ScanObjective = scanObj;
            double scale = m_MdsFile.GetScale();
            if (scale > 0)
                Scale = scale;
        }
        /// <summary>
        /// 获取切片层信息(mds文件)
        /// </summary>
        /// <returns></returns>
        private LayerInfo[] GetLevels()
        {
            // One LayerInfo is read from the MDS file for each index below LayerCount.
            LayerInfo[] layers = new LayerInfo[LayerCount];
            for (int i = 0; i < LayerCount; i++)
            {
                layers[i] = m_MdsFile.GetLayer(i);
            }
            return layers;
        }
        /// <summary>
        /// 根据切片扫描时保存的info.ini文件
        /// </summary>
        /// <returns></returns>
        private ROI[] GetROIs()
        {
            // ROIs come from the ini entries, not from the link folders checked by IsROI.
            return m_SlideIni.GetROIs().ToArray();
        }
        /// <summary>
        /// 读取并解析注释文件
        /// </summary>
        private Annotation[] GetAnnotations()
        {
            // A missing notes file yields an empty array rather than null, so the Annotations
            // cache is filled and the file is not probed again.
            if (File.Exists(m_NameInfo.NotesName))
            {
                // The slide Scale is passed to the document together with the notes path.
                AnnotationDocument annotnDocument = new AnnotationDocument(m_NameInfo.NotesName, Scale);
                return annotnDocument.GetAllAnnotations();
            }
            else
            {
                return new Annotation[0];
            }
        }
        /// <summary>
        /// 获取缩略图所在的切片层
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private LayerInfo GetThumbnailLayer(int width, int height)
        {
            // Walks from the last layer toward layer 0 and returns the first layer whose size
            // (layer scale times full size) reaches the request on both sides. Example: full size
            // 40000 x 30000, request 200 x 200, a layer at scale 0.01 is 400 x 300 and qualifies.
            // A limit of 0 or less always passes. If no layer qualifies, layer 0 is returned,
            // which needs at least one layer to exist.
            for (int i = Layers.Length - 1; i >= 0; i--)
            {
                LayerInfo layer = Layers[i];
                double levelWidth = layer.Scale * Width;
                double levelHeight = layer.Scale * Height;
                if (levelWidth >= width && levelHeight >= height)
                {
                    return layer;
                }
            }
            return Layers[0];
        }
        /// <summary>
        /// 获取切片层级图图像
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        private Bitmap GetLayerImage(LayerInfo layer)
        {
            // Renders a whole layer into one bitmap of its scaled size and draws every tile at its
            // grid position; parts of edge tiles beyond the bitmap are clipped by GDI+. The middle
            // tier is used, by integer division: TierCount 5 gives tier 2, and TierCount 1 or 0
            // gives tier 0.
            int levelWidth = (int)(layer.Scale * Width);
            int levelHeight = (int)(layer.Scale * Height);
            int tierIndex = TierCount / 2; //获取中间层
            Bitmap bitmap = new Bitmap(levelWidth, levelHeight, PixelFormat.Format24bppRgb);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                for (int row = 0; row < layer.Rows; row++)
                {
                    for (int col = 0; col < layer.Cols; col++)
                    {
                        byte[] cellBuffer = GetJpeg2kToJpegTierCellData(tierIndex, layer.Index, row, col);
                        using (Bitmap cell = BufferToImage(cellBuffer))
                        {
                            // Tile (row, col) is placed at (col * TileWidth, row * TileHeight);
                            // for example, TileWidth 256 puts column 3 at x 768.
                            int x = TileWidth * col;
                            int y = TileHeight * row;
                            graphics.DrawImage(cell, x, y);
                        }
                    }
                }
            }
            return bitmap;
        }
        /// <summary>
        /// 将图像缓存转为Bitmap图像
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        private Bitmap BufferToImage(byte[] buffer)
        {
            //GDI+在位图的生命期内读取其流，流不能先关闭
            MemoryStream ms = new MemoryStream(buffer);
            // The caller disposes the returned Bitmap; the stream is left to the garbage collector
            // after that.
            return new Bitmap(ms);
        }
        /// <summary>
        /// 根据比例获取切片层
        /// </summary>
        /// <param name="scale"></param>
        /// <returns></returns>
        private LayerInfo GetCaptureLayer(double scale)
        {
            // Scans from the last layer down to index 1 and returns the first layer whose Scale
            // exceeds the requested scale. Index 0 is never tested in the loop and is the
            // fallback. Example: layer scales 1, 0.5 and 0.25 with a request of 0.3 return the 0.5
            // layer.
            for (int i = Layers.Length - 1; i > 0; i--)
            {
                LayerInfo layer = Layers[i];
                if (layer.Scale > scale)
                    return layer;
            }
            return Layers[0];
        }
        /// <summary>
        /// 获取截图范围
        /// </summary>
        /// <param name="captureLayer"></param>
        /// <param name="scale"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private Rectangle GetCaptureRect(LayerInfo captureLayer, double scale, int x, int y, int width, int height)
        {
            // Converts the request to pixel coordinates of the chosen layer. x and y are
            // full-resolution pixels and are multiplied by the layer scale. Width and height are
            // output pixels at the requested scale, so they are also divided by scale. Example:
            // layer scale 0.5, scale 0.25, x 1000 and width 400 give X 500 and Width 800.
            return new Rectangle()
            {
                X = (int)(captureLayer.Scale * x),
                Y = (int)(captureLayer.Scale * y),
                Width = (int)(captureLayer.Scale * width / scale),
                Height = (int)(captureLayer.Scale * height / scale)
            };
        }
        /// <summary>
        /// 获取截图范围的瓦片范围（相对于瓦片的范围）
        /// </summary>
        /// <param name="layer"></param>
        /// <param name="rect"></param>
        /// <returns></returns>
        private CaptureRange GetCaptureRange(LayerInfo layer, Rectangle rect)
        {
            // Turns the layer rectangle into inclusive tile bounds by integer division, then
            // clamps them to the grid. Example: TileWidth 256, X 500 and Width 800 give columns 1
            // to 5, and a layer with 4 columns cuts EndCol to 3. End bounds use X + Width, so a
            // rectangle ending exactly on a tile boundary also takes the next tile.
            CaptureRange range = new CaptureRange();

            //图像上下校本，原点在左上角
            range.StartRow = rect.Y / TileHeight;
            range.EndRow = (rect.Y + rect.Height) / TileHeight;
            range.StartCol = rect.X / TileWidth;
            range.EndCol = (rect.X + rect.Width) / TileWidth;
            if (range.StartRow < 0)
                range.StartRow = 0;
            if (range.StartCol < 0)
                range.StartCol = 0;
            if (range.EndRow >= layer.Rows)
                range.EndRow = layer.Rows - 1;
            if (range.EndCol >= layer.Cols)
                range.EndCol = layer.Cols - 1;

            return range;
        }
        /// <summary>
        /// 根据最大宽度或者高度，计算缩略图大小
        /// </summary>
        /// <param name="layerImageSize"></param>
        /// <param name="maxWidth"></param>
        /// <param name="maxHeight"></param>
        /// <returns></returns>
        private Size CalculateThumbnailSize(Size layerImageSize, int maxWidth, int maxHeight)
        {
            // Returns the original size when both sides are already under the limits. Otherwise it
            // fits width first, then height, keeping the aspect ratio with integer math; a limit
            // of 0 or less is ignored for its side. Example: 1000 x 500 with limits 200 x 200
            // gives 200 x 100. 500 x 1000 gives 200 x 400 after the width step, then 100 x 200
            // after the height step.
            var result = layerImageSize;
            if (layerImageSize.Width < maxWidth && layerImageSize.Height < maxHeight)//切片图像尺寸比要求的小，直接使用原尺寸
            {
                return layerImageSize;
            }
            if (maxWidth > 0 && layerImageSize.Width > maxWidth)
            {
                result.Width = maxWidth;
                result.Height = layerImageSize.Height * maxWidth / layerImageSize.Width;
            }
            if (maxHeight > 0 && result.Height > maxHeight)
            {
                var tmpHeight = result.Height;
                result.Height = maxHeight;
                result.Width = result.Width * maxHeight / tmpHeight;
            }
            return result;
        }
        /// <summary>
        /// 获取瓦片裁剪区域
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="layer"></param>
        /// <returns></returns>
        private Rectangle GetCropedRect(int row, int col, LayerInfo layer)
        {
            // Interior tiles get Rectangle.Empty, meaning no crop. Tiles in the last row or column
            // get the part that lies inside the layer image, anchored at the tile's top-left. The
            // valid width is TileWidth minus the grid's overhang: TileWidth 256, 4 columns and a
            // layer width of 900 give 256 - (1024 - 900) = 132. A result of 0 is raised to 1, so
            // edge tiles never get an empty rectangle.
            Rectangle rect = Rectangle.Empty;
            int lastRow = layer.Rows - 1;
            int lastCol = layer.Cols - 1;
            //不是最后一行或最后一列，不裁剪
            if (row < lastRow && col < lastCol)
            {
                return rect;
            }

            //计算最后一行或最后一列裁剪参数
            int width = TileWidth - (TileWidth * layer.Cols - (int)(Width * layer.Scale));
            int height = TileHeight - (TileHeight * layer.Rows - (int)(Height * layer.Scale));
            if (width == 0)
                width = 1;
            if (height == 0)
                height = 1;

            if (row == lastRow && col == lastCol)//右下角
            {
                rect = new Rectangle(0, 0, width, height);
            }
            else if (row == lastRow)//最后一行,裁剪高度
            {
                rect = new Rectangle(0, 0, TileWidth, height);
            }
            else//最后一列，裁剪宽度
            {
                rect = new Rectangle(0, 0, width, TileHeight);
            }
            return rect;
        }
        /// <summary>
        /// 组合目录与文件名，并确认结果位于该目录内
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string CombineInDirectory(string baseDir, string name)
        {
            // Every caller-supplied name passes through here. A combined path whose full form lies
            // outside baseDir, such as one built from "..\x.wav", throws. Path.Combine returns a
            // rooted name unchanged, so a rooted name outside baseDir throws too.
            string path = Path.Combine(baseDir, name);
            CheckInDirectory(baseDir, path);
            return path;
        }
        /// <summary>
        /// 确认路径位于指定目录内
        /// </summary>
        /// <param name="baseDir"></param>
        /// <param name="path"></param>
        private static void CheckInDirectory(string baseDir, string path)
        {
            // The base becomes a full path ending in exactly one separator. This keeps the prefix
            // test from matching a sibling folder that only shares the start of its name, such as
            // base "C:\a" against "C:\ab\f". An empty base means the current directory, and the
            // comparison ignores case.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("The file name must refer to a location inside the slide folder.", "path");
        }

        #endregion

        #region Public Method(成员方法)

        /// <summary>
        /// 相对MDS文件解密方法
        /// </summary>
        /// <param name="password">原密码</param>
        /// <returns>正确打开返回true</returns>
        public Boolean Decrypt(string password)
        {
            // Needs the MDS file to be open. On success the header values are reread through
            // InitMdsData; a wrong password leaves all properties as they were.
            Boolean result = m_MdsFile.Descypt(password);
            if (result)
                InitMdsData();//重新同步data文件数据
            return result;
        }
        /// <summary>
        /// 相对MDS文件加密方法
        /// </summary>
        /// <param name="oldPassword">原密码</param>
        /// <param name="newEncryptType">新密码加密方式</param>
        /// <param name="newPassword">新密码</param>
        /// <returns>成功返回true</returns>
        public Boolean Encrypt(string oldPassword, EncryptType newEncryptType, string newPassword)
        {
            // Passes straight through: unlike Decrypt, it does not refresh properties or
            // EncryptType afterwards.
            return m_MdsFile.Encrypt(oldPassword, newEncryptType, newPassword);
        }
        /// <summary>
        /// 获取加密算法库ID
        /// </summary>
        /// <returns></returns>
        public int GetEncryptLibraryID()
        {
            return m_MdsFile.LibraryID();
        }
        /// <summary>
        /// 打开子图像
        /// </summary>
        /// <returns>子图像对象</returns>
        public Syvator.DigitalSlide.ISubImage OpenSubImage(int imageId)
        {
            // Each call creates a new SubImage that refers back to this slide.
            return new SubImage(this, imageId);
        }
        /// <summary>
        /// 获取切片层次信息
        /// </summary>
        /// <param name="layerIndex">层级索引</param>
        /// <returns></returns>
        public LayerInfo GetLayer(int layerIndex)
        {
            // The bounds come from LayerCount, which stays 0 until the MDS file is opened, so
            // every index is rejected in ini-only mode. This reads the MDS file on each call
            // rather than using the Layers cache.
            if (layerIndex < 0 || layerIndex >= LayerCount)
                throw new ArgumentOutOfRangeException("layerIndex");
            return m_MdsFile.GetLayer(layerIndex);
        }
        /// <summary>
        /// 获取单个瓦片数据
        /// </summary>
        /// <param name="layerIndex">切片层索引</param>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>瓦片内容</returns>
        public byte[] GetCellData(int layerIndex, int row, int col)
        {
            // All tile reads share m_LockObj, so the MDS file is read by one thread at a time;
            // BeginGetCellData also ends up here.
            lock (m_LockObj)
            {
                return m_MdsFile.GetTileData(layerIndex, row, col);
            }
        }
        /// <summary>
        /// 获取裁剪后的瓦片数据
        /// </summary>
        /// <param name="layerIndex">切片层索引</param>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>瓦片内容</returns>
        public byte[] CropTile(int layerIndex, int row, int col, byte[] buffer)
        {
            // Null input passes through as null. Interior tiles come back as the same array. Edge
            // tiles are decoded, cut to the rectangle from GetCropedRect and re-encoded as JPEG.
            // The layer is looked up in the Layers cache, so layerIndex must lie within it.
            if (buffer == null)
                return null;
            var layer = Layers[layerIndex];
            Rectangle rect = GetCropedRect(row, col, layer);
            if (rect != Rectangle.Empty) //最右或最下边
            {
                MemoryStream sourceStream = null;
                Bitmap sourceImage = null;
                Bitmap cropedImage = null;
                MemoryStream cropedStream = null;
                try
                {
                    sourceStream = new MemoryStream(buffer);
                    sourceImage = new Bitmap(sourceStream);
                    // Clone copies only the valid part of the tile, in 24-bit RGB.
                    cropedImage = sourceImage.Clone(rect, PixelFormat.Format24bppRgb);
                    cropedStream = new MemoryStream();
                    cropedImage.Save(cropedStream, ImageFormat.Jpeg);
                    return cropedStream.ToArray();
                }
                finally
                {
                    // ToArray has already copied the bytes before these disposals run in the
                    // finally block.
                    if (cropedImage != null)
                    {
                        cropedImage.Dispose();
                    }
                    if (cropedStream != null)
                    {
                        cropedStream.Dispose();
                    }
                    if (sourceImage != null)
                    {
                        sourceImage.Dispose();
                    }
                    if (sourceStream != null)
                    {
                        sourceStream.Dispose();
                    }
                }
            }
            return buffer;
        }
        /// <summary>
        /// 获取单个瓦片数据
        /// </summary>
        /// <param name="layerIndex">切片层索引</param>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>瓦片内容</returns>
        public byte[] GetJpeg2kToJpegCellData(int layerIndex, int row, int col)
        {
            lock (m_LockObj)
            {
                return m_MdsFile.GetJpeg2kToJpegTileData(layerIndex, row, col);
            }
        }
        /// <summary>
        /// Tier-aware form of GetCellData, where tierIndex selects one of the TierCount planes; it
        /// uses the same lock.
        /// </summary>
        public byte[] GetTierCellData(int tierIndex, int layerIndex, int row, int col)
        {
            lock (m_LockObj)
            {
                return m_MdsFile.GetTierTileData(tierIndex, layerIndex, row, col);
            }
        }
        public byte[] GetJpeg2kToJpegTierCellData(int tierIndex, int layerIndex, int row, int col)
        {
            lock (m_LockObj)
            {
                return m_MdsFile.GetJpeg2kToJpegTierTileData(tierIndex, layerIndex, row, col);
            }
        }
        /// <summary>
        /// 异步获取单个瓦片图像
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="callback"></param>
        /// <param name="asyncState"></param>
        /// <returns></returns>
        public IAsyncResult BeginGetCellData(int layerIndex, int row, int col,
            AsyncCallback callback, Object asyncState)
        {
            // Runs GetCellData on a thread-pool thread through the delegate's BeginInvoke. The
            // caller must pass the returned IAsyncResult to EndGetCellData to get the bytes, and
            // EndGetCellData also rethrows any exception from the read.
            return m_GetCellDataCallback.BeginInvoke(layerIndex, row, col, callback, asyncState);
        }
        /// <summary>
        /// 获取瓦片图像（从其它线程调用）
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <returns></returns>
        public byte[] EndGetCellData(IAsyncResult asyncResult)
        {
            return m_GetCellDataCallback.EndInvoke(asyncResult);
        }
        /// <summary>
        /// 获取缩略图图像
        /// </summary>
        /// <returns></returns>
        public Byte[] GetThumbnail()
        {
            // Looks for a stored thumbnail in the slide folder in the order 1.jpg, 1.jpeg, 1.bmp.
            // A bitmap is converted to JPEG and saved beside it as 1.jpg so later calls find that
            // file; if the save fails, the JPEG bytes are built in memory instead. With no stored
            // file, a thumbnail bounded by 200 x 200 is rendered from the layers, saved as 1.jpg
            // in SlideDataDir and read back.
            string thumbnailName = null;
            string filePath = Path.Combine(m_NameInfo.SlideDirName, "1.jpg");
            if (File.Exists(filePath))
            {
                thumbnailName = filePath;
            }
            else
            {
                filePath = Path.Combine(m_NameInfo.SlideDirName, "1.jpeg");
                if (File.Exists(filePath))
                {
                    thumbnailName = filePath;
                }
            }
            if (!string.IsNullOrEmpty(thumbnailName))
            {
                return File.ReadAllBytes(thumbnailName);
            }
            filePath = Path.Combine(m_NameInfo.SlideDirName, "1.bmp");
            if (File.Exists(filePath))
            {
                using (Image image = Image.FromFile(filePath))
                {
                    try
                    {
                        string jpgFile = Path.ChangeExtension(filePath, "jpg");

                        image.Save(jpgFile, ImageFormat.Jpeg);
                        return File.ReadAllBytes(jpgFile);
                    }
                    catch
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            image.Save(stream, ImageFormat.Jpeg);
                            return stream.ToArray();
                        }
                    }
                }
            }

            // This may open the MDS file as a side effect, even for a slide constructed in
            // ini-only mode.
            Image thumbImage = CreateThumbnailImage(200, 200);
            if (thumbImage != null)
            {
                string jpgFile = Path.Combine(m_NameInfo.SlideDataDir, "1.jpg");
                thumbImage.Save(jpgFile, ImageFormat.Jpeg);
                thumbImage.Dispose();
                return File.ReadAllBytes(jpgFile);
            }
            return null;
        }
        /// <summary>
        /// 创建缩略图
        /// </summary>
        /// <returns></returns>
        public Image CreateThumbnailImage(int maxWidth, int maxHeight)
        {
            // At least one limit must be positive; the other may be 0 or less to leave that side
            // unbounded.
            if (maxWidth <= 0 && maxHeight <= 0)
                throw new ArgumentOutOfRangeException();
            //只读了info.ini时（未打开MDS文件），缩略图的图像层要从MDS文件读
            if (m_MdsFile == null)
            {
                // m_Layers is cleared because an earlier Layers access in ini-only mode may have
                // cached an empty array.
                OpenMdsFile(m_NameInfo.DataFileName);
                m_Layers = null;
            }
            Bitmap thumbnail = null;
            // Picks a layer at least as large as the limits, renders it whole, then draws it
            // scaled into a new bitmap of the fitted size. The caller owns the returned image.
            LayerInfo thumbnailLayer = GetThumbnailLayer(maxWidth, maxHeight);

            using (Bitmap levelImage = GetLayerImage(thumbnailLayer))
            {
                Size tSize = CalculateThumbnailSize(levelImage.Size, maxWidth, maxHeight);
                thumbnail = new Bitmap(tSize.Width, tSize.Height);
                Rectangle destRect = new Rectangle(0, 0, tSize.Width, tSize.Height);
                using (Graphics graphics = Graphics.FromImage(thumbnail))
                {
                    graphics.DrawImage(levelImage, destRect);
                }
            }
            return thumbnail;
        }
        /// <summary>
        /// 截图任意分辨率范围(其它)
        /// </summary>
        public System.Drawing.Image Capture(double scale, int x, int y, int width, int height)
        {
            // A null tier selects the non-tier tile reader.
            return Capture(scale, x, y, width, height, null);
        }
        public System.Drawing.Image Capture(double scale, int x, int y, int width, int height, int tierIndex)
        {
            return Capture(scale, x, y, width, height, (int?)tierIndex);
        }
        private System.Drawing.Image Capture(double scale, int x, int y, int width, int height, int? tierIndex)
        {
            // x and y give the top-left corner in full-resolution pixels, and width and height
            // give the output size at the requested scale. The tiles covering that area in the
            // chosen layer are drawn onto a canvas of the output size, each resized by the ratio
            // scale / layer scale.
            LayerInfo captureLayer = GetCaptureLayer(scale);
            Rectangle captureRect = GetCaptureRect(captureLayer, scale, x, y, width, height);
            CaptureRange range = GetCaptureRange(captureLayer, captureRect);

            // startX and startY are where the first covered tile begins, and captureX and captureY
            // are where the request begins, both in output pixels. Their difference is 0 or
            // negative and shifts all tiles so the requested corner lands at (0, 0). Example:
            // layer scale 0.5, scale 0.25, TileWidth 256, StartCol 1 and x 1000 give startX 128,
            // captureX 250 and zeroX -122.
            int startX = (int)(range.StartCol * TileWidth * scale / captureLayer.Scale);
            int startY = (int)(range.StartRow * TileHeight * scale / captureLayer.Scale);
            int captureX = (int)(x * scale);
            int captureY = (int)(y * scale);

            int zeroX = startX - captureX;
            int zeroY = startY - captureY;

            //计算缩放后的瓦片尺寸
            int tileWidth = (int)(TileWidth * scale / captureLayer.Scale);
            int tileHeight = (int)(TileHeight * scale / captureLayer.Scale);
            //瓦片各边合并1个像素
            int drawWidth = tileWidth;
            int drawHeight = tileHeight;
            // When scale is above 1, each tile is drawn scale / 2 pixels larger (truncated), so
            // neighbouring tiles overlap slightly. Scale 4 adds 2 pixels; scale 1.5 adds nothing.
            if (scale > 1)
            {
                drawWidth += (int)(scale / 2);
                drawHeight += (int)(scale / 2);
            }
            //画布
            Image image = new Bitmap(width, height);
            // Parts of tiles that fall outside the canvas are clipped by GDI+. The caller owns the
            // returned image.
            var graphics = Graphics.FromImage(image);
            // Nearest-neighbour sampling resizes tiles by copying pixels without blending.
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

            //使用灰色填充画布
            graphics.FillRectangle(Brushes.WhiteSmoke, 0, 0, image.Width, image.Height);
            // Row and column bounds are inclusive, as produced by GetCaptureRange.
            for (int row = range.StartRow; row <= range.EndRow; row++)
            {
                for (int col = range.StartCol; col <= range.EndCol; col++)
                {
                    byte[] buffer;
                    if (tierIndex.HasValue)
                        buffer = GetJpeg2kToJpegTierCellData(tierIndex.Value, captureLayer.Index, row, col);
                    else
                        buffer = GetJpeg2kToJpegCellData(captureLayer.Index, row, col);
                    using (Image tileImage = BufferToImage(buffer))
                    {
                        // Each tile starts tileWidth times its column offset to the right of
                        // zeroX; with the numbers above, the second tile starts at x 6.
                        int destX = zeroX + tileWidth * (col - range.StartCol);
                        int destY = zeroY + tileHeight * (row - range.StartRow);
                        //右，下边需要裁剪
                        Rectangle clipRect = GetCropedRect(row, col, captureLayer);
                        if (clipRect == Rectangle.Empty)
                        {
                            Rectangle destRect = new Rectangle(destX, destY, drawWidth, drawHeight);
                            graphics.DrawImage(tileImage, destRect);
                        }
                        else
                        {
                            // Edge tiles draw only their valid part, clipRect, scaled by the same
                            // ratio; a 132-pixel clip at ratio 0.5 becomes 66 pixels. No overlap
                            // pixels are added to edge tiles.
                            int destWidth = (int)(clipRect.Width * scale / captureLayer.Scale);
                            int destHeight = (int)(clipRect.Height * scale / captureLayer.Scale);
                            Rectangle destRect = new Rectangle(destX, destY, destWidth, destHeight);
                            graphics.DrawImage(tileImage, destRect, clipRect, GraphicsUnit.Pixel);
                        }
                    }
                }
            }
            graphics.Dispose();
            return image;
        }
        /// <summary>
        /// 根据ROI ID获取ROI
        /// </summary>
        /// <param name="linkId"></param>
        /// <returns></returns>
        public ROI GetROI(int linkId)
        {
            // Negative ids return null at once. Otherwise the cached ROIs are searched linearly by
            // ID, and the first match wins.
            if (linkId < 0)
                return null;
            foreach (ROI roi in ROIs)
            {
                if (roi.ID == linkId)
                {
                    return roi;
                }
            }
            return null;
        }
        /// <summary>
        /// 更新切片中的ROI元素
        /// </summary>
        public void UpdateROIs(ROI[] roiArray)
        {
            // The currently cached ROIs, loaded first if needed, are passed to DeleteROIs before
            // the new count and entries are written. Passing null writes a count of 0 and leaves
            // the cache null, so the next ROIs access rereads the ini.
            int count = roiArray == null ? 0 : roiArray.Length;
            m_SlideIni.DeleteROIs(this.ROIs);
            m_SlideIni.UpdateROICount(count);
            if (roiArray != null)
            {
                m_SlideIni.UpdateROIs(roiArray);
            }
            m_ROIs = roiArray;
        }
        /// <summary>
        /// 更新切片中的Annotation注释元素
        /// </summary>
        public void UpdateAnnotations(Annotation[] annotationList)
        {
            // Null is treated as an empty list: an empty document is saved, and the cache becomes
            // an empty array.
            if (annotationList == null)
                annotationList = new Annotation[0];
            AnnotationDocument document = new AnnotationDocument(m_NameInfo.NotesName, Scale);
            document.SaveAnnotations(annotationList);
            m_Annotations = annotationList;
        }
        /// <summary>
        /// 更新或添加语音文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="data"></param>
        public void UpdateVoiceFile(string path, byte[] data)
        {
            // path is relative to the slide folder. The combined path is checked to lie inside the
            // folder before anything is deleted or written, and the existing file is replaced
            // under the shared lock.
            string fullPath = CombineInDirectory(m_NameInfo.SlideDirName, path);
            lock (m_LockObj)
            {
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
                File.WriteAllBytes(fullPath, data);
            }
        }
        /// <summary>
        /// 获取语音文件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public byte[] ReadVoiceFile(string path)
        {
            // Applies the same folder check as UpdateVoiceFile and returns null for a missing
            // file; this read does not take the lock.
            string fullPath = CombineInDirectory(m_NameInfo.SlideDirName, path);
            if (File.Exists(fullPath))
            {
                return File.ReadAllBytes(fullPath);
            }
            return null;
        }
        /// <summary>
        /// 读取创建时记录的注释文档信息
        /// </summary>
        public String ReadAnnotationDocument()
        {
            // Returns an empty string rather than null when the notes file is missing.
            if (File.Exists(m_NameInfo.NotesName))
            {
                return File.ReadAllText(m_NameInfo.NotesName);
            }
            return string.Empty;
        }
        /// <summary>
        /// 更新切片中的Annotation注释文档
        /// </summary>
        public void UpdateAnnotationDocument(String docText)
        {
            // The raw text is written first and then reparsed into the annotation cache, so
            // Annotations matches the new file. If parsing throws, the file has already been
            // replaced.
            lock (m_LockObj)
            {
                File.WriteAllText(m_NameInfo.NotesName, docText);
                m_Annotations = GetAnnotations();
            }
        }
        /// <summary>
        /// 读取图像调整参数Adjust.xml文件
        /// </summary>
        /// <returns></returns>
        public String ReadImageAdjustmentDocument()
        {
            // Returns an empty string rather than null when the adjustment file is missing.
            if (File.Exists(m_NameInfo.ImageAdjustment))
            {
                return File.ReadAllText(m_NameInfo.ImageAdjustment);
            }
            return string.Empty;
        }
        /// <summary>
        /// 更新图像调整参数Adjust.xml文件
        /// </summary>
        /// <param name="docContent">图像调整参数</param>
        public void UpdateImageAdjustmentDocument(String docContent)
        {
            lock (m_LockObj)
            {
                File.WriteAllText(m_NameInfo.ImageAdjustment, docContent);
            }
        }
        /// <summary>
        /// 读取外观图像
        /// </summary>
        /// <returns>图像</returns>
        public byte[] GetProfileImage(Orientation orientation = Orientation.Original, int maxWidth = -1, int maxHeight = -1)
        {
            // Reads slide.jpg from the slide folder and returns null when it is missing. With the
            // defaults, the file bytes come back unchanged. Otherwise the JPEG header size
            // decides: Horizontal wants width at least height, Vertical wants height at least
            // width, and a mismatch rotates 90 degrees clockwise. A positive limit that the image
            // exceeds triggers scaling. When neither applies, the original bytes are returned even
            // though options were passed.
            string slidePath = Path.Combine(m_NameInfo.SlideDirName, "slide.jpg");
            if (!File.Exists(slidePath))
            {
                return null;
            }
            if (orientation == Orientation.Original && maxWidth == -1 && maxHeight == -1)
            {
                return File.ReadAllBytes(slidePath);
            }
            bool isChangeDirection = false;
            bool isChangeSize = false;
            Size size = Utils.GetJpegImageSize(slidePath);
            if (orientation == Orientation.Horizontal && size.Width < size.Height
                || orientation == Orientation.Vertical && size.Height < size.Width)
            {
                isChangeDirection = true;
            }
            if (maxWidth > 0 && size.Width > maxWidth || maxHeight > 0 && size.Height > maxHeight)
            {
                isChangeSize = true;
            }

            if (!isChangeSize && !isChangeDirection)
            {
                return File.ReadAllBytes(slidePath);
            }
            // Scaling runs before rotation, so the limits apply to the unrotated width and height.
            // When no scaling happens, currentImage and image are the same object.
            Image image = Image.FromFile(slidePath);
            Image currentImage = image;
            MemoryStream memStream = null;
            try
            {
                if (isChangeSize)
                {
                    currentImage = Utils.ScaleImage(image, maxWidth, maxHeight);
                }
                if (isChangeDirection)
                {
                    currentImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                memStream = new MemoryStream();
                currentImage.Save(memStream, ImageFormat.Jpeg);
                return memStream.ToArray();
            }
            finally
            {
                if (memStream != null)
                {
                    memStream.Dispose();
                }
                if (currentImage != null)
                {
                    currentImage.Dispose();
                }
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
        /// <summary>
        /// 读取宏观图像
        /// </summary>
        /// <returns>图像</returns>
        public byte[] GetMacroImage()
        {
            // Comes only from the MDS file, which must be open; there is no fallback file.
            return m_MdsFile.GetMacroData();
        }
        /// <summary>
        /// 读取标签图像
        /// </summary>
        /// <returns>图像</returns>
        public byte[] GetLabelImage()
        {
            // The label stored in the MDS file wins. label.jpg in the slide folder is the
            // fallback, and null is returned when neither exists.
            byte[] labelImageArray = m_MdsFile.GetLabelData();
            if (labelImageArray != null)
            {
                return labelImageArray;
            }
            string labelPath = Path.Combine(m_NameInfo.SlideDirName, "label.jpg");
            if (!File.Exists(labelPath))
            {
                return null;
            }
            return File.ReadAllBytes(labelPath);
        }
        /// <summary>
        /// 切片所有附件的名称
        /// </summary>
        /// <returns>所有附件的名称</returns>
        public String[] GetSlideAttachmentNames()
        {
            // Lists file names of the top level only, so the thumbnail subfolder and its files are
            // left out. Returns null both for a missing folder and for an empty one, never an
            // empty array.
            if (Directory.Exists(m_NameInfo.CaseDirName))
            {
                string[] caseFiles = Directory.GetFiles(m_NameInfo.CaseDirName);
                if (caseFiles == null || caseFiles.Length == 0)
                {
                    return null;
                }
                List<string> caseFileList = new List<string>();
                foreach (string fileName in caseFiles)
                {
                    caseFileList.Add(Path.GetFileName(fileName));
                }
                return caseFileList.ToArray();
            }
            return null;
        }
        /// <summary>
        /// 获取切片附件绝对路径
        /// </summary>
        /// <param name="attachName">附件名称</param>
        /// <param name="isThumbnail">是否缩略图，true缩略图，false原始图</param>
        /// <returns>附件绝对路径，不存在返回空</returns>
        public String GetSlideAttachmentPath(String attachName, bool isThumbnail = false)
        {
            // With isThumbnail, a copy of the same name in the thumbnail subfolder is preferred,
            // with the original as fallback; AddSlideAttachment only creates such copies for large
            // images. Returns null when neither file exists.
            if (isThumbnail)
            {
                string thumbPath = CombineInDirectory(Path.Combine(m_NameInfo.CaseDirName, m_CaseThumbnailName), attachName);
                if (File.Exists(thumbPath))
                {
                    return thumbPath;
                }
            }
            string attachPath = CombineInDirectory(m_NameInfo.CaseDirName, attachName);
            if (File.Exists(attachPath))
            {
                return attachPath;
            }
            return null;
        }
        /// <summary>
        /// 添加切片附件
        /// </summary>
        /// <param name="attachName">附件名称</param>
        /// <param name="data">附件图像数据</param>
        /// <param name="isIncreasing">是否两个附件，如果为true，自动增加附件名称</param>
        public void AddSlideAttachment(String attachName, byte[] data, bool isIncreasing)
        {
            if (!Directory.Exists(m_NameInfo.CaseDirName))
            {
                Directory.CreateDirectory(m_NameInfo.CaseDirName);
            }
            String filePath;
            if (isIncreasing)
            {
                // A "_{0}" placeholder goes before the last extension, and numbering starts at 1:
                // "scan.jpg" first tries "scan_1.jpg", then "scan_2.jpg", and so on. A name whose
                // only dot is at index 0, such as ".txt", gets the placeholder at the end.
                int dotIndex = attachName.LastIndexOf(".");
                if (dotIndex > 0)
                {
                    attachName = attachName.Substring(0, dotIndex) + "_{0}" + attachName.Substring(dotIndex, attachName.Length - dotIndex);
                }
                else
                {
                    attachName = attachName + "_{0}";
                }

                filePath = CombineInDirectory(m_NameInfo.CaseDirName, String.Format(attachName, 1));
            }
            else
            {
                filePath = CombineInDirectory(m_NameInfo.CaseDirName, attachName);
            }
            // Without isIncreasing, a taken name gets a counter in parentheses: "a.jpg" becomes
            // "a(1).jpg", then "a(2).jpg". In the increasing case cnt starts at 2, because suffix
            // 1 was already tried.
            if (File.Exists(filePath))
            {
                int cnt = 1;
                String dirPath = Path.GetDirectoryName(filePath);
                String format;
                if (isIncreasing)
                {
                    cnt++;
                    format = attachName;
                    do
                    {
                        attachName = String.Format(format, cnt++);
                        filePath = Path.Combine(dirPath, attachName);
                    }
                    while (File.Exists(filePath));
                }
                else
                {
                    String fileName = Path.GetFileNameWithoutExtension(filePath);
                    String ext = Path.GetExtension(filePath);
                    format = "{0}({1}){2}";
                    do
                    {
                        attachName = String.Format(format, fileName, cnt++, ext);
                        filePath = Path.Combine(dirPath, attachName);
                    }
                    while (File.Exists(filePath));
                }
            }
            // Names built in the loops above were combined without CombineInDirectory, so the
            // final path is checked again before writing.
            CheckInDirectory(m_NameInfo.CaseDirName, filePath);
            // The probing above ends on a path that did not exist, so OpenOrCreate creates a new
            // file here.
            using (FileStream fs = File.Open(filePath, FileMode.OpenOrCreate))
            {
                fs.Write(data, 0, data.Length);
                fs.Close();
                fs.Dispose();
            }
            //如果是图像，并且文件大于100K，生成缩略图
            if (IsImage(filePath) && data.Length / 1024 > 100)
            {
                // Images, judged by IsImage, whose data exceeds 100 KB get a 100 x 100 thumbnail
                // with the same file name in the thumbnail subfolder. Because of integer division,
                // 102400 bytes give 100 and are skipped, while 103424 bytes give 101 and qualify.
                // The picture is stretched to the square without keeping its aspect ratio.
                string thumbnailPath = Path.Combine(m_NameInfo.CaseDirName, m_CaseThumbnailName);
                if (!Directory.Exists(thumbnailPath))
                {
                    Directory.CreateDirectory(thumbnailPath);
                }
                string thumbnailPathFilePath = CombineInDirectory(thumbnailPath, Path.GetFileName(filePath));
                Image image = Image.FromFile(filePath);

                int targetSize = 100;
                Bitmap bitmap = new Bitmap(targetSize, targetSize);

                using (Graphics gr = Graphics.FromImage(bitmap))
                {
                    gr.SmoothingMode = SmoothingMode.HighQuality;
                    gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    gr.DrawImage(image, new Rectangle(0, 0, targetSize, targetSize));
                }
                bitmap.Save(thumbnailPathFilePath);
                bitmap.Dispose();
                image.Dispose();
            }
        }
        private bool IsImage(string fileName)
        {
            //简单测试
            String ext = Path.GetExtension(fileName).ToLower();
            // Case-insensitive extension test. Names such as ".jpeg" or ".tif" are not treated as
            // images, so they get no thumbnail and no thumbnail cleanup.
            switch (ext)
            {
                case ".jpg":
                case ".bmp":
                case ".gif":
                case ".png":
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 删除切片附件
        /// </summary>
        /// <param name="attachName">附件名称</param>
        public void DeleteSlideAttachment(String attachName)
        {
            // Missing files are ignored. For image extensions, a thumbnail of the same name is
            // deleted even when the original was already gone.
            string filePath = CombineInDirectory(m_NameInfo.CaseDirName, attachName);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            if (IsImage(filePath))
            {
                string thumbnailPathFilePath = CombineInDirectory(Path.Combine(m_NameInfo.CaseDirName, m_CaseThumbnailName), attachName);
                if (File.Exists(thumbnailPathFilePath))
                {
                    File.Delete(thumbnailPathFilePath);
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Only the MDS file is released; the flag turns repeated calls into no-ops.
            if (!this.m_disposed)
            {
                if (m_MdsFile != null)
                {
                    m_MdsFile.Dispose();
                }
                m_disposed = true;
            }
        }
        #endregion

        #region Nest Class

        /// <summary>
        /// Inclusive tile row and column bounds of one capture within one layer, filled and clamped
        /// by GetCaptureRange.
        /// </summary>
        private struct CaptureRange
        {
            public int StartRow { get; set; }

            public int EndRow { get; set; }

            public int StartCol { get; set; }

            public int EndCol { get; set; }
        }

        #endregion
    }
}
