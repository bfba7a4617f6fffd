/*
 * Loads the metadata of one sub-image of a digital slide: it finds the sub-image's link folder,
 * opens its tile file and works out geometry and scale from the slide and the sub-image's ROI.
 * Both constructors go through Init. The URL constructor opens the slide only for the duration of
 * Init, while the MdsFile opened there stays with this object and serves layer and tile reads
 * until Close or Dispose. Annotations are read from a Notes file in the same folder the first time
 * they are requested.
 */
using System;
using System.Drawing;
using System.IO;

namespace Syvator.DigitalSlide
{
	/// <summary>
    /// 子图像，数字切片LINK文件夹中MDS对应的数据
	/// </summary>
    internal class SubImage : ISubImage, IDisposable
	{
        /// <summary>
        /// Mds文件
        /// </summary>
        MdsFile m_MdsFile;
        /// <summary>
        /// LinkDir文件夹路径
        /// </summary>
        string m_LinkDirName;
        /// <summary>
        /// 注释信息
        /// </summary>
        Annotation[] m_annotations;
        /// <summary>
        /// 处理是否完成
        /// </summary>
        bool m_disposed = false;

        /// <summary>
        /// 从被GDIPLUS支持的切片中读取子图像信息
        /// </summary>
        /// <param name="ds">DigitalSlideFile对象</param>
        /// <param name="imageId">该图像的Id</param>
        public SubImage(IDigitalSlideFile ds, int imageId)
        {
            Init(ds, imageId);
        }

        /// <summary>
        /// 从不被GDIPLUS支持的切片中读取子图像信息
        /// </summary>
        /// <param name="slideUrl">数字切片文件夹的路径</param>
        /// <param name="imageId">该图像的Id</param>
        public SubImage(string slideUrl, int imageId)
		{
            //临时打开切片,读取子图像信息后关闭
			using(IDigitalSlideFile ds = new DigitalSlideFile(slideUrl))
			{
                // Init reads only values from ds and opens its own MdsFile, so disposing the slide
                // here leaves this object usable.
                Init(ds, imageId);
            }
        }

        private void Init(IDigitalSlideFile ds, int imageId)
        {
            // The folder is SlideFullName\link{imageId}; imageId 0 gives ...\link0.
            this.ImageId = imageId;
            // LinkDir文件夹的结构是, Slide0\Link0.
            // 比如, 对于文件夹Slide0中的切片文件MacroImage.mds, 它的完整路径是Slide0\Link0\MacroImage.mds.
            m_LinkDirName = Path.Combine(ds.SlideFullName, "link" + imageId.ToString());

            // 每个link对应多个mds文件
            this.MdsFileName = Path.Combine(m_LinkDirName, @"1.mds");
            // mds不存在时使用mi2
            if(!File.Exists(this.MdsFileName))
            {
                // The .mi2 path is taken without checking that it exists, and MdsFile is opened
                // with whichever path results.
                this.MdsFileName = Path.Combine(m_LinkDirName, @"1.mi2");
            }

            m_MdsFile = new MdsFile(MdsFileName);
            // The ROI for this imageId supplies the objective lens and the rectangle on the parent
            // image.
            ROI roi = ds.GetROI(imageId);
            this.ScanObjective = roi.Lens;
            // The Scale set next rescales the slide scale by the objective ratio: a slide
            // objective of 40, slide Scale 0.25 and ROI lens 10 give 40 × 0.25 / 10 = 1.
            this.LayerCount = m_MdsFile.LayerCount; //层的数量，每层包含一副图像
            //计算此子图像的扫描倍率
            this.Scale = (float)(ds.ScanObjective * ds.Scale / this.ScanObjective);
            this.BackgroundColor = m_MdsFile.BackgroundColor;                       //子图像的背景颜色
            // Converts ROI corners to origin plus size: X1 20 and X2 120 give X 20 and width 100.
            this.ImgRectOnParent = new Rectangle(roi.X1, roi.Y1, roi.X2 - roi.X1, roi.Y2 - roi.Y1);
            // Maps parent-image pixels into slide coordinates: ScanRegion.X 100, X1 20 and scale
            // 0.5 give X 110, with width (X2 − X1) × 0.5.
            float slidescale = (float)ds.Scale;
            //子图像的ScanRegion属性计算出子图像的扫描的范围(基于切片的坐标系)
            this.ScanRegion = new RectangleF((ds.ScanRegion.X) + (roi.X1 * slidescale), (ds.ScanRegion.Y) + (roi.Y1 * slidescale), (roi.X2 - roi.X1) * slidescale, (roi.Y2 - roi.Y1) * slidescale);
            this.ImgSize = new Size(m_MdsFile.Width, m_MdsFile.Height);  //子图像的大小
            this.TileFormat = m_MdsFile.TileFormat;
            this.TileSize = new Size(m_MdsFile.TileWidth, m_MdsFile.TileHeight);    //子图像的分片大小
            //子图像每层有几个分辨率
            //1.mds中的baseinfo中的TierSpacing表示分辨率层间的间隔也就是多少给分辨率，zoomtoscale表示分辨率的倍数
            this.TierCount = m_MdsFile.TierCount;
            this.TierSpace = m_MdsFile.TierSpacing;
        }
        /// <summary>
        /// 图象Id
        /// </summary>
        public int ImageId { get; private set; }

        /// <summary>
        /// Mds文件的完整路径
        /// </summary>
        public string MdsFileName { get; private set; }

        /// <summary>
        /// 扫描物镜倍数
        /// </summary>
        public float ScanObjective { get; private set; }

        /// <summary>
        /// 扫描的倍率
        /// </summary>
        public float Scale { get; private set; }
        /// <summary>
        /// 扫描的范围
        /// </summary>
        public RectangleF ScanRegion { get; private set; }
        /// <summary>
        /// 子图像的大小
        /// </summary>
        public Size ImgSize { get; private set; }
        /// <summary>
        /// 子图像在微缩图中的ROI
        /// </summary>
        public Rectangle ImgRectOnParent { get; private set; }
        /// <summary>
        /// 子图像分片的大小
        /// </summary>
        public Size TileSize { get; private set; }
        /// <summary>
        /// 分片的格式
        /// </summary>
        public TileFormat TileFormat { get; private set; }
        /// <summary>
        /// 图象有几层
        /// </summary>
        public int LayerCount { get; private set; }
        /// <summary>
        /// 背景颜色
        /// </summary>
        public int BackgroundColor { get; private set; }
        /// <summary>
        /// 每层有几个分辨率
        /// </summary>
        public int TierCount { get; private set; }
        /// <summary>
        /// 分辨率层间的间隔
        /// </summary>
        public double TierSpace { get; private set; }

        /// <summary>
        /// 注释
        /// </summary>
        public Annotation[] Annotations
        {
            get
            {
                // null means not loaded yet. After a successful read an array is always stored, so
                // the Notes file is not read again.
                if (m_annotations == null)
                {
                   ReadAnnotation();
                }
                return m_annotations;
            }
            
        }

        /// <summary>
        /// ReadAnnotation
        /// </summary>
        private void ReadAnnotation()
        {
            string annotationFilePath = Path.Combine( this.m_LinkDirName, "Notes");
            if (File.Exists(annotationFilePath))
            {
                // Annotations are built with this sub-image's Scale, not the slide's.
                AnnotationDocument annotationDocument = new AnnotationDocument(annotationFilePath, this.Scale);
                this.m_annotations = annotationDocument.GetAllAnnotations(); 
            }
            else
            {
                // An empty array rather than null, so a missing Notes file is not checked again on
                // the next access.
                this.m_annotations = new Annotation[]{};
            }
        }

        /// <summary>
        /// 读取层中分片的信息和扫描当前层的倍率
        /// </summary>
        /// <param name="layerIndex">第N层的信息</param>
        /// <returns></returns>
        public LayerInfo GetLayer(int layerIndex)
        {
            // Close sets m_MdsFile to null, so tile and layer reads after Close throw
            // OpenSlideFailedException.
            if (m_MdsFile == null)
            {
                throw new OpenSlideFailedException("Slide has been closed");
            }
            
            return m_MdsFile.GetLayer(layerIndex);
        }

        /// <summary>
        /// 读取某一图象上，某一层上某行某列的一个缩小图
        /// </summary>
        /// <param name="layerIndex">层的索引</param>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        /// <returns>数据</returns>
        public byte[] GetCellData(int layerIndex, int row, int col)
        {
            if (m_MdsFile == null)
            {
                throw new OpenSlideFailedException("Slide has been closed");
            }

            return m_MdsFile.GetTileData(layerIndex, row, col);
        }

        /// <summary>
        /// 关闭Digital Slide中的子图像
        /// 子图像的信息不是一次性全部取出的,记不要缓存了子图像信息,增强资源利用率
        /// </summary>
        public void Close()
        {
            // Disposes the file, clears the reference and marks the object disposed, so a later
            // Dispose does nothing.
            if (m_MdsFile != null)
            {
                m_MdsFile.Dispose();
                m_MdsFile = null;
                m_disposed = true;
            }
        }

        #region IDisposable 成员

        /// <summary>
        /// 释放子图像
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // 告诉垃圾收集器， 不要再调用析构函数
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// 释放子图像的资源
        /// </summary>
        /// <param name="disposing">是否释放</param>
        private void Dispose(bool disposing)
        {
            // m_disposed stops the MdsFile from being disposed twice, whether Close or Dispose ran
            // first.
            if (!m_disposed)
            {
                if (m_MdsFile != null)
                {
                    m_MdsFile.Dispose();
                }
                m_disposed = true;
            }
        }

	}//SubImage
}//namespace
