using System;
using System.Drawing;
using Syvator.DigitalSlide;

namespace DSCommon
{
    /// <summary>
    /// 数字切片信息（本地切片、子图像或网络切片），由SlideReader读出
    /// </summary>
    public class DSInfo
    {
        /// <summary>
        /// 切片扫描时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 切片名称
        /// </summary>
        public string SlideName { get; set; }

        /// <summary>
        /// 图像地址（本地MDS文件或网络切片URL）
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 切片的全局唯一编号
        /// </summary>
        public string Guid { get; set; }

        /// <summary>
        /// 图像大小（像素）
        /// </summary>
        public Size ImageSize { get; set; }

        /// <summary>
        /// 比例尺（每像素的微米数）
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 扫描物镜倍数
        /// </summary>
        public float ScanObjective { get; set; }

        /// <summary>
        /// 扫描区域
        /// </summary>
        public RectangleF ScanRegion { get; set; }

        /// <summary>
        /// 瓦片格式
        /// </summary>
        public TileFormat TileFormat { get; set; }

        /// <summary>
        /// 3D层数
        /// </summary>
        public int TierCount { get; set; }

        /// <summary>
        /// 3D层间距
        /// </summary>
        public double TierSpacing { get; set; }

        /// <summary>
        /// 加密类型
        /// </summary>
        public EncryptType EncryptType { get; set; }

        /// <summary>
        /// 是否为3D切片（多于一层）
        /// </summary>
        public bool Is3D
        {
            get { return TierCount > 1; }
        }
    }
}
