/*
 * Wizard page that chooses where the export goes: saved to disk, uploaded to FTP or sent by mail,
 * preselected from the task. Next records the choice and picks the following page: FTP settings,
 * the path page, or for mail the exporting page directly with the user temp folder as destination.
 * CreateExportingControl maps the slide format to its exporting page; the path and FTP pages also
 * call it once they have set DestPath.
 */
using System;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 选择任务类型:保存到硬盘、上传FTP或发送邮件
    /// </summary>
    public partial class UcSelectTaskType : UserControlBase
    {
        public UcSelectTaskType()
        {
            InitializeComponent();
        }

        public UcSelectTaskType(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcSelectTaskType_Title;
            Desc = Properties.Resources.UcSelectTaskType_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            switch (m_Task.TaskType)
            {
                case ExportTaskType.UploadToFtp:
                    rbUploadToFtp.Checked = true;
                    break;
                case ExportTaskType.SendByMail:
                    rbSendByMail.Checked = true;
                    break;
                // SaveToDisk and any other value select save to disk.
                default:
                    rbSaveToDisk.Checked = true;
                    break;
            }
        }

        public override UserControlBase Next()
        {
            if (rbUploadToFtp.Checked)
            {
                m_Task.TaskType = ExportTaskType.UploadToFtp;
                m_NextControl = new UcSelectFtp(this);
            }
            else if (rbSendByMail.Checked)
            {
                m_Task.TaskType = ExportTaskType.SendByMail;
                // Mail has no path page, so DestPath is set here before the exporting page is
                // created.
                m_Task.DestPath = CommonPath.UserTempPath;
                m_NextControl = CreateExportingControl();
            }
            else
            {
                m_Task.TaskType = ExportTaskType.SaveToDisk;
                m_NextControl = new UcSelectExportPath(this);
            }
            return m_NextControl;
        }

        /// <summary>
        /// 按导出格式创建导出页(导出路径须已设置)
        /// </summary>
        /// <returns>导出页</returns>
        public static UserControlBase CreateExportingControl()
        {
            // A static method can reach only static members, so m_Task here is one task shared by
            // all pages.
            switch (m_Task.SlideFormat)
            {
                case ExportSlideFormat.SlideToImage:
                    return new UcExportingImage();
                case ExportSlideFormat.ROI:
                    return new UcExportingROI();
                case ExportSlideFormat.NewSlide:
                    return new UcExportingToNewSlide();
                // Any format not listed falls through to the plain disk export page.
                default:
                    return new UcExportingToDisk();
            }
        }
    }
}
