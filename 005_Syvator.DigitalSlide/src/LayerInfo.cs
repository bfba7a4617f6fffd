namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片层信息
    /// </summary>
    public class LayerInfo
    {
        /// <summary>
        /// 层索引，0为最大分辨率层
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 相对最大层的缩放比例
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 瓦片行数
        /// </summary>
        public int Rows { get; set; }

        /// <summary>
        /// 瓦片列数
        /// </summary>
        public int Cols { get; set; }
    }
}
