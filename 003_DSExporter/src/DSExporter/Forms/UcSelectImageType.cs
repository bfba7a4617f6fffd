/*
 * Wizard page that chooses the output image format (JPEG, JPEG 2000, SVS or TIFF) with radio
 * buttons, plus an all-tiers option. The option is visible only when CanExportAllTier holds.
 * Defaults come from the task; Next writes the format and the tier flag back and goes on to the
 * quality page.
 */
using System;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 选择导出图像类型
    /// </summary>
    public partial class UcSelectImageType : UserControlBase
    {
        public UcSelectImageType()
        {
            InitializeComponent();
        }

        public UcSelectImageType(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcSelectImageType_Title;
            Desc = Properties.Resources.UcSelectImageType_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            switch (m_Task.ImageFormat)
            {
                case ImageFormat.Jpeg2000:
                    rbJpeg2000.Checked = true;
                    break;
                case ImageFormat.SVS:
                    rbSvs.Checked = true;
                    break;
                case ImageFormat.TIFF:
                    rbTiff.Checked = true;
                    break;
                default:
                    // Jpeg and any value not named above select JPEG.
                    rbJpeg.Checked = true;
                    break;
            }

            chkAllTier.Visible = CanExportAllTier(m_Task);
            // The box is restored even when hidden; Next then ignores it.
            chkAllTier.Checked = m_Task.ExportAllTier;
        }

        /// <summary>
        /// 单张3D切片才能导出所有层
        /// </summary>
        /// <param name="task">导出任务</param>
        /// <returns>能导出所有层时为true</returns>
        public static bool CanExportAllTier(ExportTask task)
        {
            // Needs a non-batch task, a loaded SingleDSInfo and more than one tier; e.g. a single
            // slide with TierCount 1 gives false.
            return !task.IsBatch && task.SingleDSInfo != null && task.SingleDSInfo.Is3D;
        }

        public override UserControlBase Next()
        {
            m_Task.ImageFormat = GetImageFormat();
            // Re-evaluating the rule means a hidden but checked box cannot turn on all-tier
            // export.
            m_Task.ExportAllTier = CanExportAllTier(m_Task) && chkAllTier.Checked;
            m_NextControl = new UcSelectImageQuality(this);
            return m_NextControl;
        }

        /// <summary>
        /// JPEG is returned when none of the other three buttons is checked.
        /// </summary>
        private ImageFormat GetImageFormat()
        {
            if (rbJpeg2000.Checked)
            {
                return ImageFormat.Jpeg2000;
            }
            else if (rbSvs.Checked)
            {
                return ImageFormat.SVS;
            }
            else if (rbTiff.Checked)
            {
                return ImageFormat.TIFF;
            }
            else
            {
                return ImageFormat.Jpeg;
            }
        }
    }
}
