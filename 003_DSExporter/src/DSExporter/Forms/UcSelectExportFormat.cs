/*
 * First wizard page. On load it opens the source slide or slides, checks passwords where needed
 * and fills the task with slide info and names, and it exits the application if that fails. It
 * then shows only the radio buttons that apply to the task, stacks them and restores the format
 * chosen before. Next turns the checked button into an ExportSlideFormat and builds the page that
 * follows for it, reusing that page while the format stays the same.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DSCommon;
using Syvator.DigitalSlide;

namespace DSExporter.Forms
{
    public partial class UcSelectExportFormat : UserControlBase
    {
        public UcSelectExportFormat()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the task is stored.
        /// </summary>
        public UcSelectExportFormat(ExportTask task)
            : this()
        {
            m_Task = task;
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            CanBack = false;
            CanNext = true;

            Title = Properties.Resources.UcSelectExportFormat_Title;
            Desc = Properties.Resources.UcSelectExportFormat_TitleDesc;
        }

        private void CheckRadioButton()
        {
            // A format not listed here falls back to Zip. The button checked here may be one that
            // DisplayButtons hides, and DisplayButtons checks for that afterwards.
            switch (m_Task.SlideFormat)
            {
                case ExportSlideFormat.ROI:
                    rbExportRoi.Checked = true;
                    break;
                case ExportSlideFormat.SlideToImage:
                    rbExportToImage.Checked = true;
                    break;
                case ExportSlideFormat.SlideToZip:
                    rbExportToZip.Checked = true;
                    break;
                case ExportSlideFormat.NewSlide:
                    rbExportNewSlide.Checked = true;
                    break;
                default:
                    rbExportToZip.Checked = true;
                    break;
            }
        }

        public override UserControlBase Next()
        {
            ExportSlideFormat format = GetExportSlideFormat();
            
            // The existing next page is kept while the format is unchanged, so its settings
            // survive going back and forward; a different format rebuilds it.
            if (format != m_Task.SlideFormat || m_NextControl == null)
            {
                m_Task.SlideFormat = format;
                // ROI leads to the ROI-image page only for a single slide with ShowExportROIImage
                // set; otherwise it goes straight to task type, like Zip.
                if (format == ExportSlideFormat.ROI
                    && !m_Task.IsBatch
                    && m_Task.ShowExportROIImage)
                {
                    m_NextControl = new UcExportRoiImage(this);
                }
                else if (format == ExportSlideFormat.SlideToImage)
                {
                    m_NextControl = new UcSelectImageType(this);
                }
                else if (format == ExportSlideFormat.NewSlide)
                {
                    m_NextControl = new UcSelectObjective(this);
                }
                else
                {
                    m_NextControl = new UcSelectTaskType(this);
                }
            }
            return m_NextControl;
        }

        public override void Cancel()
        {
            CloseForm();
        }

        /// <summary>
        /// Falls through to NewSlide when none of the first three buttons is checked.
        /// </summary>
        private ExportSlideFormat GetExportSlideFormat()
        {
            if (rbExportToZip.Checked)
            {
                return ExportSlideFormat.SlideToZip;
            }
            else if (rbExportToImage.Checked)
            {
                return ExportSlideFormat.SlideToImage;
            }
            else if (rbExportRoi.Checked)
            {
                return ExportSlideFormat.ROI;
            }
            else 
            {
                return ExportSlideFormat.NewSlide;
            }
        }

        private void DisplayButtons()
        {
            // Buttons stack 50 px apart, starting at (60,40), so the third visible one lands at y
            // = 140. Each picture sits 5 px right of its button and 16 px above its top.
            int left = 60;
            int top = 40;
            int height = 50;
            List<RadioButton> rbList = GetShowRadioButtons();
            for (int i = 0; i < rbList.Count; i++)
            {
                RadioButton rb = rbList[i];
                rb.Visible = true;
                rb.Location = new Point(left, top + height * i);
                if (rb.Name == "rbExportToZip")
                {
                    pbDS.Visible = true;
                    pbDS.Location = new Point(rb.Location.X + rb.Size.Width + 5, rb.Location.Y - 16);
                }
                else if (rb.Name == "rbExportRoi")
                {
                    pbDSX.Visible = true;
                    pbDSX.Location = new Point(rb.Location.X + rb.Size.Width + 5, rb.Location.Y - 16);
                }

            }
            CheckRadioButton();

            // CheckRadioButton can check a button that is not in the visible list, for instance
            // Zip when only New Slide is shown, so the first visible one is checked if none of
            // them is. Every branch of GetShowRadioButtons adds at least one button, so rbList[0]
            // exists.
            bool needSetDefaultChecked = true;
            foreach (RadioButton rb in rbList)
            {
                if (rb.Checked)
                {
                    needSetDefaultChecked = false;
                    break;
                }
            }
            if (needSetDefaultChecked)
            {
                rbList[0].Checked = true;
            }

        }

        private List<RadioButton> GetShowRadioButtons()
        {
            List<RadioButton> rbList = new List<RadioButton>();
            // New-slide-only tasks show just that option. Batches offer Zip, Image and, with
            // ShowROI, ROI. A single slide with an export region offers Image and New Slide. A
            // plain single slide offers all four, with ROI only when ShowROI is set.
            if (m_Task.ExportNewSlideOnly)
            {
                rbList.Add(rbExportNewSlide);
                return rbList;
            }
            if (m_Task.IsBatch)
            {
                rbList.Add(rbExportToZip);
                rbList.Add(rbExportToImage);
                if (m_Task.ShowROI)
                {
                    rbList.Add(rbExportRoi);
                }
            }
            else if (m_Task.ExportRegion != Rectangle.Empty)
            {
                rbList.Add(rbExportToImage);
                rbList.Add(rbExportNewSlide);
            }
            else
            {
                rbList.Add(rbExportToZip);
                rbList.Add(rbExportToImage);
                if (m_Task.ShowROI)
                {
                    rbList.Add(rbExportRoi);
                }
                rbList.Add(rbExportNewSlide);
            }
            return rbList;
        }
        private bool OpenSourceSlide()
        {
            if (m_Task.IsBatch)
            {
                List<string> slideUrlList = new List<string>();
                List<string> slideNameList = new List<string>();
                // A password-protected slide stays in the batch only if its check passes: a
                // non-null DSInfo for a network URL, true for a local one. Rejected slides are
                // removed from SourcePathes, and SlideNames is rebuilt in the same order.
                foreach (string slideURL in m_Task.SourcePathes)
                {
                    DSInfo dsInfo = SlideReader.Read(slideURL, m_Task.SourceImageID);
                    if (dsInfo.EncryptType == EncryptType.Password)
                    {
                        if (SlideUrl.IsNetUrl(slideURL))
                        {

                            if (CheckPassword(slideURL, m_Task.SourceImageID, dsInfo.SlideName) == null)
                            {
                                continue;
                            }

                        }
                        else if (!CheckPassword(slideURL))
                        {
                            continue;
                        }
                    }
                    slideNameList.Add(dsInfo.SlideName);
                    slideUrlList.Add(slideURL);
                }

                m_Task.SourcePathes = slideUrlList.ToArray();
                m_Task.SlideNames = slideNameList.ToArray();
                if (m_Task.IsBatch)
                {
                    // A batch returns true here even if every slide was dropped.
                    return true;
                }
            }

            try
            {
                string sourceURL = string.Empty;
                // With no source path, the original slide URL is taken from the target folder.
                // With neither, the empty URL is read, and any exception makes the method return
                // false.
                if (m_Task.SourcePathes.Length > 0)
                {
                    sourceURL = m_Task.SourcePathes[0];
                }
                else if (!string.IsNullOrEmpty(m_Task.Target))
                {
                    TargetSlideInfo target = new TargetSlideInfo(m_Task.Target);
                    sourceURL = target.OriginalSlideUrl;
                }
                m_Task.SingleDSInfo = SlideReader.Read(sourceURL, m_Task.SourceImageID);
                if (m_Task.SingleDSInfo.EncryptType == EncryptType.Password)
                {

                    if (SlideUrl.IsNetUrl(sourceURL))
                    {

                        // For a network URL, the DSInfo returned by the password check replaces
                        // the one read first.
                        DSInfo dsInfo = CheckPassword(sourceURL, m_Task.SourceImageID, m_Task.SingleDSInfo.SlideName);
                        if (dsInfo == null)
                        {
                            return false;
                        }
                        else
                        {
                            m_Task.SingleDSInfo = dsInfo;
                        }
                    }
                    else if (!CheckPassword(sourceURL))
                    {
                        return false;
                    }
                }
                m_Task.SlideNames = new string[] { m_Task.SingleDSInfo.SlideName };
                return (m_Task.SingleDSInfo != null);
            }
            catch
            {
                return false;
            }
        }



        private void UcSelectExportFormat_Load(object sender, EventArgs e)
        {
            bool isSuc = OpenSourceSlide();
            if (!isSuc)
            {
                // A password-protected slide that fails to open exits without the open-failed
                // message; any other failure shows that message first.
                if (m_Task.SingleDSInfo != null && m_Task.SingleDSInfo.EncryptType == EncryptType.Password)
                {
                    Application.Exit();
                    return;
                }
                MsgBox.ShowError(Properties.Resources.Msg_OpenSlideFailed);
                Application.Exit();
                return;
            }
            DisplayButtons();
        }
    }
}
