/*
 * Packs each source slide into a ".dsx" archive on a BackgroundWorker that the constructor starts.
 * For every slide, ROIExporter writes into a per-slide folder under the user temp path. That
 * folder is zipped to the destination and then deleted. A slide that throws is recorded in
 * m_ErrorList and the loop continues. Progress is reported once per slide that finishes. On
 * completion the control either closes the form with success or advances to the FTP or mail step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DSExporter.Biz;
using Syvator.DigitalSlide;

namespace DSExporter.Forms
{
    public class UcExportingROI : UserControlBase
    {
        private SlideZip m_SlideZip;

        private IContainer components;
        private Label lblExporting;
        private ProgressBar pbExporting;
        private BackgroundWorker bgwExportRoi;

        /// <summary>
        /// m_Task is read here and the worker starts before Load, so the task must be filled in
        /// before construction. Batch tasks have ExportROIImage forced off.
        /// </summary>
        public UcExportingROI()
        {
            InitializeComponent();
            if (m_Task.IsBatch)
            {
                m_Task.ExportROIImage = false;
            }
            m_SlideZip = new SlideZip();
            bgwExportRoi.RunWorkerAsync();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();

            CanNext = false;
            CanBack = false;
            CanCancel = true;
            Title = Properties.Resources.UcExportingROI_Title;
            Desc = Properties.Resources.UcExportingROI_TitleDesc;
        }

        /// <summary>
        /// Returns null for any task type other than FTP upload or mail.
        /// </summary>
        public override UserControlBase Next()
        {
            if (m_Task.TaskType == ExportTaskType.UploadToFtp)
            {
                m_NextControl = new UcUploadToFtp();
                return m_NextControl;
            }
            else if (m_Task.TaskType == ExportTaskType.SendByMail)
            {
                m_NextControl = new UcSendByMail();
                return m_NextControl;
            }

            return null;
        }

        /// <summary>
        /// Runs on the worker thread. index is incremented before the try block, so a failed slide
        /// still counts toward the next success's percentage.
        /// </summary>
        private void SaveToDisk()
        {
            int index = 0;

            foreach (string slidePath in m_Task.SourcePathes)
            {
                index++;
                try
                {
                    // The temp folder is named after the last segment of the slide path. An
                    // existing folder with that name is reused.
                    DirectoryInfo di = new DirectoryInfo(slidePath);
                    string slideName = di.Name;
                    string tempSlidePath = Path.Combine(CommonPath.UserTempPath, slideName);
                    if (!Directory.Exists(tempSlidePath))
                    {
                        Directory.CreateDirectory(tempSlidePath);
                    }

                    //获取需要打包到临时文件夹的文件
                    ROIExporter slideExporter = new ROIExporter(slidePath, tempSlidePath);
                    slideExporter.Export();

                    // Batch tasks never export ROI images, so only notes are exported for them.
                    if (m_Task.ExportROIImage && !m_Task.IsBatch)    //目前批量不提供截图
                    {
                        slideExporter.ExportRoiImage();
                    }
                    else
                    {
                        slideExporter.ExportROINotesOnly();
                    }

                    // If DestPath is an existing directory, the archive is named slideName plus
                    // ".dsx" inside it. Otherwise DestPath itself is used as the archive path for
                    // every slide.
                    string zipFilePath = m_Task.DestPath;
                    if (Directory.Exists(m_Task.DestPath))
                    {
                        zipFilePath = Path.Combine(m_Task.DestPath, slideName + ".dsx");
                    }

                    SlideZip.ZipSlide(tempSlidePath, zipFilePath);
                    // Runs only after zipping succeeds. If ZipSlide throws, the temp folder
                    // remains and the slide is recorded as an error.
                    Directory.Delete(tempSlidePath, true);

                    m_Task.ExportedFileList.Add(zipFilePath);

                    // For example, with 3 slides the second one reports 2*100/3 = 66.
                    int percentage = index * 100 / m_Task.SourcePathes.Length;
                    bgwExportRoi.ReportProgress(percentage);
                }
                catch
                {
                    m_ErrorList.Add(slidePath);
                }
            }
        }

        private void bgwExportRoi_DoWork(object sender, DoWorkEventArgs e)
        {
            SaveToDisk();
        }

        private void bgwExportRoi_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbExporting.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// e.Error is set only when something throws outside the per-slide catch. For SaveToDisk
        /// with no such error, the form closes with success; every other case, including a
        /// SaveToDisk worker error, calls PerformNext.
        /// </summary>
        private void bgwExportRoi_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && m_Task.TaskType == ExportTaskType.SaveToDisk)
            {
                ExportResult.Result = ReturnFlags.Success;
                CloseForm();
            }
            else
            {
                PerformNext();
            }
        }

        private void UcExportingROI_Load(object sender, EventArgs e)
        {
            ShowExportStatus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcExportingROI));
            this.lblExporting = new System.Windows.Forms.Label();
            this.pbExporting = new System.Windows.Forms.ProgressBar();
            this.bgwExportRoi = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblExporting
            // 
            resources.ApplyResources(this.lblExporting, "lblExporting");
            this.lblExporting.Name = "lblExporting";
            // 
            // pbExporting
            // 
            resources.ApplyResources(this.pbExporting, "pbExporting");
            this.pbExporting.Name = "pbExporting";
            // 
            // bgwExportRoi
            // 
            this.bgwExportRoi.WorkerReportsProgress = true;
            this.bgwExportRoi.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwExportRoi_DoWork);
            this.bgwExportRoi.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwExportRoi_ProgressChanged);
            this.bgwExportRoi.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwExportRoi_RunWorkerCompleted);
            // 
            // UcExportingROI
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblExporting);
            this.Controls.Add(this.pbExporting);
            this.Name = "UcExportingROI";
            this.Load += new System.EventHandler(this.UcExportingROI_Load);
            this.Controls.SetChildIndex(this.pbExporting, 0);
            this.Controls.SetChildIndex(this.lblExporting, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
