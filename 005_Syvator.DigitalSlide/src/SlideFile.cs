/*
 * Slide item that adds a Length value to the SlideItem fields.
 */
namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片文件
    /// </summary>
    public class SlideFile : SlideItem
    {
        public long Length { get; set; }
    }
}
