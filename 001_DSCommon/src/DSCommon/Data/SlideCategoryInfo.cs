/*
 * Holds one slide-to-category link as read and written by OleSlideCategory: the SlideID and
 * CategoryID pair identifies the row, and SlideOrder gives its position.
 */
namespace DSCommon
{
    /// <summary>
    /// 实体类SlideCategoryInfo 。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class SlideCategoryInfo
    {
        #region Model

        private int _slideid;
        private int _categoryid;
        /// <summary>
        /// Defaults to 0. SlideManager creates links without setting it, so those links are stored
        /// with order 0.
        /// </summary>
        private int _slideorder;
        public int SlideID
        {
            set { _slideid = value; }
            get { return _slideid; }
        }
        public int CategoryID
        {
            set { _categoryid = value; }
            get { return _categoryid; }
        }
        /// <summary>
        /// 幻灯片顺序
        /// </summary>
        public int SlideOrder
        {
            set { _slideorder = value; }
            get { return _slideorder; }
        }
        public SlideCategoryInfo()
        { }

        #endregion Model

    }
}
