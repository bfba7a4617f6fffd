namespace DSExporter
{
    /// <summary>
    /// 导出结果
    /// </summary>
    public class ExportResult
    {
        /// <summary>
        /// Starts as Failed so a run that never assigns a result reports failure. The field is
        /// static, so all exports in the process share one value.
        /// </summary>
        private static ReturnFlags m_result = ReturnFlags.Failed;
        
        /// <summary>
        /// 导出结果标志
        /// </summary>
        public static ReturnFlags Result
        {
            // Returns the last value assigned, which may have been set by an earlier export.
            get
            {
                return m_result;
            }
            // Any caller can overwrite the result, and the last assignment wins.
            set
            {
                m_result = value;
            }
        }
    }

    /// <summary>
    /// 导出任务类型
    /// </summary>
    public enum ExportTaskType
    {
        /// <summary>
        /// 保存为本地文件
        /// </summary>
        SaveToDisk = 0,
        /// <summary>
        /// 上传至FTP
        /// </summary>
        UploadToFtp,
        /// <summary>
        /// Email发送
        /// </summary>
        SendByMail
    }

    /// <summary>
    /// 输出切片格式
    /// </summary>
    public enum ExportSlideFormat
    {
        /// <summary>
        /// dsx
        /// </summary>
        SlideToZip = 0,
        /// <summary>
        /// 图像切片
        /// </summary>
        SlideToImage,
        /// <summary>
        /// 兴趣区域
        /// </summary>
        ROI,
        /// <summary>
        /// 新的切片
        /// </summary>
        NewSlide
    }

    /// <summary>
    ///  处理结果代码
    /// </summary>
    public enum ReturnFlags
    {
        /// <summary>
        /// 执行成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 执行失败
        /// </summary>
        Failed
    }

    /// <summary>
    /// 图像输出格式
    /// </summary>
    public enum ImageFormat
    {
        /// <summary>
        /// JPEG格式
        /// </summary>
        Jpeg = 0,
        /// <summary>
        /// Jpeg2000标准
        /// </summary>
        Jpeg2000,
        /// <summary>
        /// Aperio格式
        /// </summary>
        SVS,
        /// <summary>
        /// Tiff标准
        /// </summary>
        TIFF
    }

}
