/*
 * Wizard step for choosing whether ROI images are exported: the checkbox is filled from the task
 * when the page is built or reset, and Next stores it back and moves on to UcSelectTaskType.
 */
using System.Windows.Forms;

namespace DSExporter.Forms
{
    public partial class UcExportRoiImage: UserControlBase
    {
        public UcExportRoiImage()
        {
            InitializeComponent();
        }

        public UcExportRoiImage(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
            chkExportRoiImage.Checked = m_Task.ExportROIImage;
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcExportRoiImage_Title;
            Desc = Properties.Resources.UcExportRoiImage_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            chkExportRoiImage.Checked = m_Task.ExportROIImage;
        }

        public override UserControlBase Next()
        {
            m_Task.ExportROIImage = chkExportRoiImage.Checked;
            // A new next page is built on every call, so that page keeps no state between visits.
            m_NextControl = new UcSelectTaskType(this);
            return m_NextControl;
        }
    }
}
