/*
 * Wizard page for the image quality used in image export: a track bar with a label that mirrors
 * its value. It is prefilled from the task, or with 75 when the stored value lies outside the
 * bar's range. Next saves the value and always continues to the task-type page.
 */
using System;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 选择导出图像画质
    /// </summary>
    public partial class UcSelectImageQuality : UserControlBase
    {
        /// <summary>
        /// 默认画质
        /// </summary>
        private const int DefaultQuality = 75;

        public UcSelectImageQuality()
        {
            InitializeComponent();
        }

        public UcSelectImageQuality(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcSelectImageQuality_Title;
            Desc = Properties.Resources.UcSelectImageQuality_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            int quality = m_Task.ImageQuality;
            // TrackBar.Value throws outside Minimum..Maximum, so an out-of-range stored value,
            // e.g. 0 when Minimum is 1, becomes 75.
            if (quality < tbQuality.Minimum || quality > tbQuality.Maximum)
            {
                quality = DefaultQuality;
            }
            tbQuality.Value = quality;
            // Set here because ValueChanged does not fire when the assigned value equals the
            // current one.
            lblQualityValue.Text = quality.ToString();
        }

        public override UserControlBase Next()
        {
            m_Task.ImageQuality = tbQuality.Value;
            m_NextControl = new UcSelectTaskType(this);
            return m_NextControl;
        }

        private void tbQuality_ValueChanged(object sender, EventArgs e)
        {
            lblQualityValue.Text = tbQuality.Value.ToString();
        }
    }
}
