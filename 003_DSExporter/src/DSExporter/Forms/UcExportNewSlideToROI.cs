/*
 * Exports every ROI of a target slide, or only the one chosen by TargetImageId, as a new slide in
 * its own subfolder, converted from the original slide. The conversion runs on bgwExportSlide once
 * the control loads. Meanwhile progressTimer ticks every second on the UI thread and combines the
 * ROI counter with DSConverter's progress for the current conversion, so the worker and the timer
 * share m_ExportingIndex and m_TotalCount. When the worker ends, the result is set to success only
 * if nothing failed or was cancelled, and the form closes either way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DSCommon;
using Syvator.DigitalSlide;
using System.IO;

namespace DSExporter.Forms
{
    public partial class UcExportNewSlideToROI : UserControlBase
    {
        private int m_ExportingIndex = 0;
        /// <summary>
        /// Starts at 1 so a timer tick that comes before the worker has counted the ROIs still
        /// divides by a nonzero number.
        /// </summary>
        private int m_TotalCount = 1;
        private string m_ExportingMsg;
        public UcExportNewSlideToROI()
        {
            InitializeComponent();
        }

        public UcExportNewSlideToROI(ExportTask task)
        {
            InitializeComponent();
            m_Task = task;
            m_ExportingMsg = Properties.Resources.UcExportNewSlideToROI_ExportingMsg;
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcExportNewSlideToROI_Title;
            Desc = Properties.Resources.UcExportNewSlideToROI_TitleDesc;
            CanBack = false;
            CanNext = false;
        }

        /// <summary>
        /// CancelAsync only raises a flag, and the loop checks it between ROIs, so a conversion
        /// already running goes on while the form closes.
        /// </summary>
        public override void Cancel()
        {
            if (MsgBox.ShowQuestion(Properties.Resources.CancelMsg))
            {
                bgwExportSlide.CancelAsync();
                CloseForm();
            }
        }

        private void ExportToROIs()
        {
            TargetSlideInfo targetSlide = new TargetSlideInfo(m_Task.Target);

            //Export ROIs
            List<ROI> rois = null;
            // A non-negative TargetImageId picks a single ROI; a null or negative one exports all
            // of them.
            if (m_Task.TargetImageId != null && m_Task.TargetImageId.Value >= 0)
            {
                ROI roi = targetSlide.GetROI(m_Task.TargetImageId.Value);
                rois = new List<ROI>();
                rois.Add(roi);
            }
            else
            {
                rois = targetSlide.GetAllROIs();
            }

            m_TotalCount = rois.Count;
            // With no ROIs the form is closed through Invoke, because this runs on the worker
            // thread; the loop below then has nothing to do.
            if (m_TotalCount == 0)
            {
                Action closeAction = CloseForm;
                Invoke(closeAction);
            }
            foreach (ROI roi in rois)
            {
                if (bgwExportSlide.CancellationPending)
                {
                    break;
                }
                ExportROI(targetSlide, roi);
                m_ExportingIndex++;
            }
        }

        private bool ExportROI(TargetSlideInfo targetSlide, ROI roi)
        {
            string roiFolder = Path.Combine(m_Task.Target, "link" + roi.ID);
            if (!Directory.Exists(roiFolder))
            {
                Directory.CreateDirectory(roiFolder);
            }
            string targetPath = Path.Combine(roiFolder, "1.mds");
            // The corner coordinates become a rectangle that is clipped to the target image, and
            // the clipped corners are written back so the saved ROI matches what is exported.
            Rectangle roiImageRegion = new Rectangle(roi.X1, roi.Y1, roi.X2 - roi.X1, roi.Y2 - roi.Y1);
            Rectangle assembleRegion = roiImageRegion.CropROI(targetSlide.ImageSize);

            roi.X1 = assembleRegion.Left;
            roi.Y1 = assembleRegion.Top;
            roi.X2 = assembleRegion.Right;
            roi.Y2 = assembleRegion.Bottom;
            // Maps target coordinates to original-slide pixels. Example: original objective 40 and
            // target 20 give scale 2, so a ROI at (100,50) of 200x100 becomes AssemblyRegion's
            // origin plus (200,100), size 400x200. The output scale is roi.Lens over the original
            // objective, e.g. 20/40 = 0.5.
            float scale = targetSlide.OriginalScanObjective / targetSlide.ScanObjective;
            Rectangle exportRegion = new Rectangle(targetSlide.AssemblyRegion.X + (int)(assembleRegion.Left * scale)
                                                 , targetSlide.AssemblyRegion.Y + (int)(assembleRegion.Top * scale)
                                                 , (int)(assembleRegion.Width * scale)
                                                 , (int)(assembleRegion.Height * scale));
            bool isSuccess = false;
            if (m_Task.SingleDSInfo.Is3D)
            {
                isSuccess = DSConverter.ConvertRegion3D(targetSlide.OriginalSlideUrl, targetPath, roi.Lens / targetSlide.OriginalScanObjective, exportRegion, 0, -1, 75, m_Task.DecryptPassword);
            }
            else
            {
                isSuccess = DSConverter.ConvertRegion(targetSlide.OriginalSlideUrl, targetPath, roi.Lens / targetSlide.OriginalScanObjective, exportRegion, m_Task.DecryptPassword);
            }
            if (isSuccess)
            {
                m_Task.ExportedFileList.Add(targetPath);
                roi.HasPicture = true;
                // The ROI is saved through a freshly loaded TargetSlideInfo with HasPicture set; a
                // failure records the original slide URL, once for each failing ROI.
                TargetSlideInfo newTargetSlide = new TargetSlideInfo(m_Task.Target);
                newTargetSlide.UpdateROI(roi);
            }
            else
            {
                m_ErrorList.Add(targetSlide.OriginalSlideUrl);
            }

            return isSuccess;
        }
        private void bgwExportSlide_DoWork(object sender, DoWorkEventArgs e)
        {
            ExportToROIs();
            // Setting e.Cancel makes RunWorkerCompleted see Cancelled, which keeps the result from
            // being set to success.
            e.Cancel = bgwExportSlide.CancellationPending;
        }

        private void bgwExportSlide_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled && m_ErrorList.Count == 0)
            {
                ExportResult.Result = ReturnFlags.Success;
            }
            CloseForm();
        }

        private void progressTimer_Tick(object sender, EventArgs e)
        {
            lblExportingName.Text = string.Format(m_ExportingMsg, m_ExportingIndex + 1, m_TotalCount);
            int roiProgress = DSConverter.GetProgress();
            // After the last ROI the index equals the total, so it is held at total-1 to keep the
            // bar at or below 100%. Example: 4 ROIs, index 1 and the current conversion at 50 give
            // (100+50)/4 = 37%.
            int exportedCount = m_ExportingIndex < m_TotalCount ? m_ExportingIndex : m_TotalCount - 1;
            pbTotal.Value = ((exportedCount * 100) + roiProgress) / m_TotalCount;
            lblTotalProgress.Text = pbTotal.Value.ToString() + "%";
        }

        private void UcExportNewSlideToROI_Load(object sender, EventArgs e)
        {
            ShowExportStatus();
            bgwExportSlide.RunWorkerAsync();
        }
    }
}
