namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片文件夹节点
    /// </summary>
    public class SlideDir : SlideItem
    {

    }
}
