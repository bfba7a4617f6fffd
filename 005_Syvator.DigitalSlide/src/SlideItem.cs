using System;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片项
    /// </summary>
    public class SlideItem
    {
        /// <summary>
        /// 名字（EnableDirCorrect）
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 如果是目录项的物理完整文件路径
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// 在压缩包中的相对路径，以切片文件夹名开头
        /// </summary>
        public string RelativePath { get; set; }
    }
}
