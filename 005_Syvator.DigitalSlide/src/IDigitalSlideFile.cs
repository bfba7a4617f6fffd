using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using ICSharpCode.SharpZipLib.Zip;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 所有MDS文件类型（WSI/3D/ROI）都公用的接口
    /// </summary>
    public interface IDigitalSlideFile : IDisposable
    {
        #region MDS 文件相关

        /// <summary>
        /// 扫描对象的全局唯一编号Guid  
        /// 这和NT、ICE的Guid是兼容的
        /// </summary>
        string Guid { get; }

        /// <summary>
        /// 扫描对象名称
        /// </summary>
        string SlideName { get; }

        /// <summary>
        /// 扫描对象源文件路径名称
        /// </summary>
        string SlideFullName { get; }

        /// <summary>
        /// 数字扫描对象MDS文件全名
        /// </summary>
        string MdsFileName { get; }

        /// <summary>
        /// 扫描仪名
        /// </summary>
        string ScanMachine { get; }

        /// <summary>
        /// 条码
        /// </summary>
        string Barcode { get; }

        /// <summary>
        /// 数字扫描对象的 宽[总扫描区域宽度（物理尺寸:微米）] 当同时存在多个扫描对象并存时,其值为最大附属扫描的SCAN_REGION
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 数字扫描对象的 高[总扫描区域宽度（物理尺寸:微米）] 当同时存在多个扫描对象并存时,其值为最大附属扫描的SCAN_REGION
        /// </summary>
        int Height { get; }

        /// <summary>
        /// 是否为ROI或3D
        /// </summary>
        bool IsROI { get; }

        /// <summary>
        /// 层数
        /// </summary>
        int LayerCount { get; }

        /// <summary>
        /// 数字扫描对象类型:Normal 0:完整的扫描,ROI 1:ROI局部扫描,ThreeD 2:3D扫描, 可以并存
        /// </summary>
        SlideType SlideType { get; }

        /// <summary>
        /// 分层信息
        /// </summary>
        LayerInfo[] Layers { get; }

        /// <summary>
        /// 3D层数总数,小于等于LayerCount
        /// </summary>
        int TierCount { get; }

        /// <summary>
        /// Tile之间的间隙
        /// </summary>
        double TierSpacing { get; }

        /// <summary>
        /// 取得ROI数组
        /// </summary>
        ROI[] ROIs { get; }

        /// <summary>
        /// 取得批注数组
        /// </summary>
        Annotation[] Annotations { get; }
        #endregion

        #region 扫描相关

        /// <summary>
        /// 数字扫描对象（Emap）被扫描的物镜倍数
        /// </summary>
        double ScanObjective { get; }

        /// <summary>
        /// 缩放倍数
        /// </summary>
        double Scale { get; }

        /// <summary>
        /// Tile的宽度（物理尺寸：像素）,一般为512~1024，根据固件压缩库而定
        /// </summary>
        int TileWidth { get; }

        /// <summary>
        /// Tile的高度（物理尺寸：像素）
        /// </summary>
        int TileHeight { get; }

        /// <summary>
        /// Tile数据格式
        /// </summary>
        TileFormat TileFormat { get; }
        #endregion

        #region 加密相关

        /// <summary>
        /// 0:不加密;1:带密码加密;2:无密码加密[仅内部使用,XML里没有此选项]
        /// </summary>
        EncryptType EncryptType { get; }
        #endregion

        // 文件大小
        long FileSize { get; }

        /// <summary>
        /// 实际扫描区域
        /// </summary>
        System.Drawing.RectangleF ScanRegion { get; }

        int BackgroundColor { get; }

        DateTime CreateTime { get; }

        #region 切片操作

        /// <summary>
        /// 解密操作
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        bool Decrypt(string password);

        /// <summary>
        /// 加密操作
        /// </summary>
        /// <param name="oldPassword"></param>
        /// <param name="newEncryptType"></param>
        /// <param name="newPassword"></param>
        /// <returns></returns>
        bool Encrypt(string oldPassword, EncryptType newEncryptType, string newPassword);

        /// <summary>
        /// 获取lic加密库ID
        /// </summary>
        /// <returns></returns>
        int GetEncryptLibraryID();
        #endregion

        #region 获取切片上每个层的信息

        /// <summary>
        /// 获取切片上每个层的信息
        /// </summary>
        /// <param name="layerIndex">层索引,不包含3维索引</param>
        /// <returns></returns>
        LayerInfo GetLayer(int layerIndex);

        /// <summary>
        /// 获取切片数据,直接从MDS文件里获取切片数据
        /// </summary>
        /// <param name="layerIndex">层索引,不包含3维索引</param>
        /// <param name="row">行号</param>
        /// <param name="col">列号</param>
        /// <returns></returns>
        byte[] GetCellData(int layerIndex, int row, int col);

        /// <summary>
        /// 专门用于解密MDS的2D和3D的Jpeg2000文件，并且转码成JPEG返回
        /// </summary>
        /// <param name="layerIndex"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        byte[] GetJpeg2kToJpegCellData(int layerIndex, int row, int col);

        /// <summary>
        /// 获取3维切片数据
        /// </summary>
        /// <param name="tierIndex">层索引</param>
        /// <param name="layerIndex">3维层索引</param>
        /// <param name="row">行号</param>
        /// <param name="col">列号</param>
        /// <returns></returns>
        byte[] GetTierCellData(int tierIndex, int layerIndex, int row, int col);
        /// <summary>
        /// Same argument order as GetTierCellData: tier index first, then layer index.
        /// </summary>
        byte[] GetJpeg2kToJpegTierCellData(int tierIndex, int layerIndex, int row, int col);
        #endregion

        /// <summary>
        /// 从Tilesdata(经过组合的全部数据)中剪切(理论上rectangle不能超出总tilesdata,否则抛异常)
        /// 若果指定的大小rectangle正好是一个Tiles就直接返回相应index长度的数组
        /// </summary>
        /// <param name="layerIndex">缩放层索引</param>
        /// <param name="row">行号</param>
        /// <param name="col">列号</param>
        /// <returns>如果取的值超出界限,那么返回的图片则会显示缺失的部分,如果不想这样,就控制里面的数值就可以的</returns>
        byte[] CropTile(int layerIndex, int row, int col, byte[] buffer);

        /// <summary>
        /// 获取缩略图
        /// </summary>
        /// <returns></returns>
        byte[] GetThumbnail();

        /// <summary>
        /// 创建缩小版图片,方便应用显示缩略图
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        /// <returns></returns>
        Image CreateThumbnailImage(int width, int height);

        /// <summary>
        /// 全局截图
        /// 原理:每次调用这两个方法都会重新建一个SubImageClass对象返回图片,导致对象实例化过多
        /// 当前常用于ROI批注上缩略图
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        Image Capture(double scale, int x, int y, int width, int height);

        // 截图[适用于区域超过切片大小,使用带背景全色填充]
        Image Capture(double scale, int x, int y, int width, int height, int tierIndex);

        // 异步操作
        IAsyncResult BeginGetCellData(int layerIndex, int row, int col, AsyncCallback callback, Object asyncState);
        /// <summary>
        /// Pass in the IAsyncResult returned by BeginGetCellData; the call returns the tile bytes
        /// that were requested.
        /// </summary>
        byte[] EndGetCellData(IAsyncResult asyncResult);

        #region ROI 相关
        // 调用这个方法要求的ROI[]必须是完整的
        void UpdateROIs(ROI[] roiArray);

        // 根据linkId获取ROI对象,这里内部重新打开MDS读取的XML文件
        ROI GetROI(int linkId);
        #endregion

        #region 批注相关

        /// <summary>
        /// 更新批注
        /// </summary>
        /// <param name="annotationList"></param>
        void UpdateAnnotations(Annotation[] annotationList);

        void UpdateVoiceFile(string name, byte[] data);

        // 读取声音数据
        byte[] ReadVoiceFile(string path);

        // 打开子图片对象[目前用于ROI]
        ISubImage OpenSubImage(int imageId);

        // 读取批注的XML文档
        string ReadAnnotationDocument();

        // 更新批注的XML文档[重写时候严重注意事物的完整性]
        void UpdateAnnotationDocument(string docText);
        #endregion

        #region 图像增强相关

        // 读取图像增强文档
        string ReadImageAdjustmentDocument();

        // 更新图像增强文档[外部应用自己解析这个XML文档,并且写入到Imageenhanceproc.xml]
        void UpdateImageAdjustmentDocument(string docContent);
        #endregion

        #region 扫描对象关联的图片

        // 读取cover缩略图,默认给应用读取缩略图的接口暂时是【128,128】的大小,用于考虑生成最大时是否要压缩
        byte[] GetProfileImage(Orientation orientation = Orientation.Original, int maxWidth = -1, int maxHeight = -1);

        // 读取macro图片
        byte[] GetMacroImage();

        // 读取label图片
        byte[] GetLabelImage();
        #endregion

        #region 扫描对象的附属库
        string[] GetSlideAttachmentNames();

        /// <summary>
        /// isThumbnail defaults to false, so callers that leave it out get the attachment's own
        /// path.
        /// </summary>
        string GetSlideAttachmentPath(string attachName, bool isThumbnail = false);

        void AddSlideAttachment(string attachName, byte[] data, bool isIncreasing);

        void DeleteSlideAttachment(string attachName);
        #endregion
    }

    /// <summary>
    /// 子图接口
    /// </summary>
    public interface ISubImage : IDisposable
    {
        int ImageId { get; }

        string MdsFileName { get; }

        /// <summary>
        /// Unlike IDigitalSlideFile, the objective and scale are float here. Copying the parent's
        /// double values into them can lose precision.
        /// </summary>
        float ScanObjective { get; }

        float Scale { get; }

        RectangleF ScanRegion { get; }

        Size ImgSize { get; }

        Rectangle ImgRectOnParent { get; }

        Size TileSize { get; }

        TileFormat TileFormat { get; }

        int LayerCount { get; }

        int TierCount { get; }

        /// <summary>
        /// This is the sub-image counterpart of TierSpacing, as a double.
        /// </summary>
        double TierSpace { get; }

        int BackgroundColor { get; }

        Annotation[] Annotations { get; }


        byte[] GetCellData(int layerIndex, int row, int col);

        LayerInfo GetLayer(int layerIndex);

        // 仅关闭操作
        void Close();
    }

    /// <summary>
    /// 方向
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// The members after Original take 1 and 2 by position, so reordering them changes their
        /// values. Original is the default used by GetProfileImage.
        /// </summary>
        Original = 0,
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// 加密类型
    /// </summary>
    public enum EncryptType
    {
        NoEncrypt = 0, // 不加密
        Password,      // 密码加密
        /// <summary>
        /// Library is not given a value, so it takes 4 from SoftDog. Inserting a member between
        /// them, or changing SoftDog, shifts Library's number.
        /// </summary>
        SoftDog = 3,   // 硬狗加密 **注意:这里并没有2,其实是1+2==3**
        Library,       // 库加密
    }

    /// <summary>
    /// 切片类型[枚举带FlagsAttribute属性,显示其可用组合值]
    /// </summary>
    [FlagsAttribute]
    public enum SlideType
    {
        /// <summary>
        /// FullScan is 0, so it means neither flag is set. Test for it by equality, because
        /// HasFlag(FullScan) is true for every value.
        /// </summary>
        FullScan = 0, // 完整的扫描
        /// <summary>
        /// ROI is 1 and ThreeD is 2, so a slide that is both is ROI | ThreeD, which is 3. A new
        /// member added after ThreeD would take 3 and collide with that combination. It needs an
        /// explicit power of two.
        /// </summary>
        ROI,   // ROI 分区块扫描
        ThreeD,    // 3D 多层扫描
    }

    /// <summary>
    /// 图片格式
    /// </summary>
    public enum TileFormat
    {
        /// <summary>
        /// The raw-pixel format is set to -1 so the JPEG format keeps 0. TF_RGB24BITS_J2K_STREAM
        /// follows as 1.
        /// </summary>
        TF_RGB24BITS_DATA = -1,//CzSVSImage.cs设置
        TF_BGR24BITS_JPEG_FILE = 0,//电动切片扫描用
        TF_RGB24BITS_J2K_STREAM,  //NT用
    }

    /// <summary>
    /// 批注类型
    /// </summary>
    public enum AnnotationType
    {
        /// <summary>
        /// Every member has an explicit number, so members can be reordered without changing their
        /// values. A new type needs a number not already used.
        /// </summary>
        Line = 0,
        Arrow = 1,      //带箭头的直线
        RoundedCurve = 2,     //贝塞尔曲线
        FreeRoundedCurve = 3, //自由均匀B样条曲线
        Rectangle = 4,
        Ellipse = 5,
        Remark = 6,
        Position = 7,
        Angle = 8,
        Circle = 9,             //圆
        CircleThreePoints = 10, //三点画圆
        Arc = 11,               //三点画弧
        Polygon = 12,           //多边形
        Voice = 13,//声音批注
    }

    /// <summary>
    /// cancel is passed by ref so the callee can write a value back to the code that reports
    /// progress.
    /// </summary>
    internal delegate void ConvertCallbackDelegate(int progress, ref int cancel);
    /// <summary>
    /// This has the same signature as GetCellData(layerIndex, row, col) on both interfaces, so
    /// either method can be passed directly as this callback.
    /// </summary>
    internal delegate byte[] GetCellDataCallback(int layerIndex, int row, int col);
}
