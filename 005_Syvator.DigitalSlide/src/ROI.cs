namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 兴趣区，对应info.ini中的link{N}节
    /// </summary>
    public class ROI
    {
        /// <summary>
        /// 节名，如link0
        /// </summary>
        public string LinkId { get; set; }

        /// <summary>
        /// 兴趣区编号
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 左上角X坐标
        /// </summary>
        public int X1 { get; set; }

        /// <summary>
        /// 左上角Y坐标
        /// </summary>
        public int Y1 { get; set; }

        /// <summary>
        /// 右下角X坐标
        /// </summary>
        public int X2 { get; set; }

        /// <summary>
        /// 右下角Y坐标
        /// </summary>
        public int Y2 { get; set; }

        /// <summary>
        /// 扫描物镜倍数
        /// </summary>
        public int Lens { get; set; }

        /// <summary>
        /// 子图像宽度
        /// </summary>
        public int ImageWidth { get; set; }

        /// <summary>
        /// 子图像高度
        /// </summary>
        public int ImageHeight { get; set; }

        /// <summary>
        /// 瓦片行数
        /// </summary>
        public uint Rows { get; set; }

        /// <summary>
        /// 瓦片列数
        /// </summary>
        public uint Cols { get; set; }

        /// <summary>
        /// 是否有子图像
        /// </summary>
        public bool HasPicture { get; set; }
    }
}
