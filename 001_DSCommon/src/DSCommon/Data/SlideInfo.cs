/*
 * Carries one row of DSStore_Slide between OleSlide and its callers, with one property per table
 * column and no logic of its own. OleSlide.ReaderToModel fills it from a reader. SlideManager
 * builds it from a slide file before passing it to Add or Update.
 */
using System;
namespace DSCommon
{
    /// <summary>
    /// Serializable makes every field, including the thumbnail bytes, part of the serialized form.
    /// </summary>
    [Serializable]
    public class SlideInfo
    {
        /// <summary>
        /// Stays 0 until OleSlide.Add writes the generated identity back or ReaderToModel loads it.
        /// Update and the category links rely on this value.
        /// </summary>
        private int _id;
        /// <summary>
        /// Set from the slide file's Guid and used by OleSlide.GetSlide to find an existing row.
        /// The insert binds it as a 40-character VarChar.
        /// </summary>
        private string _guid;
        private string _name;
        private string _description;
        private string _barcode;
        /// <summary>
        /// Nullable, so a DBNull column survives a read and a later write without turning into 0.
        /// </summary>
        private int? _creatorid;
        private string _scanmachineinfo;
        /// <summary>
        /// A non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        private DateTime _createtime;
        private DateTime _updatetime;
        private string _url;
        private long _filesize;
        private int? _lockuserid;
        private DateTime? _lastlocktime;
        /// <summary>
        /// 1 normal, 2 panoramic
        /// </summary>
        private int _slidetype;
        /// <summary>
        /// Stored through a Single parameter, so the value kept in the table has single precision.
        /// </summary>
        private decimal _imgscanobjective;
        /// <summary>
        /// SlideManager fills this as "(Left,Top,Right,Bottom)" from the file's scan region, or as
        /// an empty string when that region is RectangleF.Empty.
        /// </summary>
        private string _imgscanregion;
        /// <summary>
        /// SlideManager writes the width and height joined by 'x'; for example, 1000 and 800 give
        /// "1000x800".
        /// </summary>
        private string _imgsize;
        /// <summary>
        /// Null when the column is DBNull, because ReaderToModel reads it with an as cast.
        /// </summary>
        private byte[] _thumbnail;
        private bool _islocal;
        /// <summary>
        /// 幻灯片导入时间
        /// </summary>
        private DateTime _importtime;
        /// <summary>
        /// True if this slide is added to one or more categories.
        /// </summary>
        private bool _hascategory;

        public SlideInfo()
        { }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Guid
        {
            set { _guid = value; }
            get { return _guid; }
        }
        /// <summary>
        /// 幻灯片名称
        /// </summary>
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
        /// <summary>
        /// 条形码
        /// </summary>
        public string Barcode
        {
            set { _barcode = value; }
            get { return _barcode; }
        }
        public int? CreatorID
        {
            set { _creatorid = value; }
            get { return _creatorid; }
        }
        /// <summary>
        /// 扫描机相关信息
        /// </summary>
        public string ScanMachineInfo
        {
            set { _scanmachineinfo = value; }
            get { return _scanmachineinfo; }
        }
        /// <summary>
        /// 幻灯片创建时间
        /// </summary>
        public DateTime CreateTime
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        /// <summary>
        /// 幻灯片更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            set { _updatetime = value; }
            get { return _updatetime; }
        }
        public string URL
        {
            set { _url = value; }
            get { return _url; }
        }
        public long FileSize
        {
            set { _filesize = value; }
            get { return _filesize; }
        }

        /// <summary>
        /// 锁定者ID
        /// </summary>
        public int? LockUserID
        {
            set { _lockuserid = value; }
            get { return _lockuserid; }
        }

        /// <summary>
        /// 最后锁定时间
        /// </summary>
        public DateTime? LastLockTime
        {
            set { _lastlocktime = value; }
            get { return _lastlocktime; }
        }

        /// <summary>
        /// 1 normal, 2 panoramic
        /// </summary>
        public int SlideType
        {
            set { _slidetype = value; }
            get { return _slidetype; }
        }
        public decimal ImgScanObjective
        {
            set { _imgscanobjective = value; }
            get { return _imgscanobjective; }
        }
        /// <summary>
        /// 幻灯片扫描区域坐标（x,y,w,h）
        /// </summary>
        public string ImgScanRegion
        {
            set { _imgscanregion = value; }
            get { return _imgscanregion; }
        }
        /// <summary>
        /// 幻灯片大小（w,h）
        /// </summary>
        public string ImgSize
        {
            set { _imgsize = value; }
            get { return _imgsize; }
        }
        /// <summary>
        /// 幻灯片缩略图
        /// </summary>
        public byte[] Thumbnail
        {
            set { _thumbnail = value; }
            get { return _thumbnail; }
        }
        public bool IsLocal
        {
            set { _islocal = value; }
            get { return _islocal; }
        }
        /// <summary>
        /// 幻灯片导入时间
        /// </summary>
        public DateTime ImportTime
        {
            set { _importtime = value; }
            get { return _importtime; }
        }

        /// <summary>
        /// True if this slide is added to one or more categories.
        /// </summary>
        public bool HasCategory
        {
            set { _hascategory = value; }
            get { return _hascategory; }
        }
    }
}
