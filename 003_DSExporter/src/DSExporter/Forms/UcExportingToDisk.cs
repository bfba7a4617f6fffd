/*
 * Zips each existing slide directory to the destination one at a time with SlideZip's asynchronous
 * API. Each zip's completion event starts the next. Load first filters the source paths, then
 * starts the first zip. Each ZipCompleted records the output or the failing path and calls
 * ExportNextSlide. After the last slide, ExportNextSlide closes the form for SaveToDisk or
 * advances to the next step otherwise. A cancelled zip stops the chain immediately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syvator.DigitalSlide;

namespace DSExporter.Forms
{
    public class UcExportingToDisk : UserControlBase
    {
        private SlideZip m_SlideZip;
        /// <summary>
        /// Number of zips started so far. While a zip runs, the slide being zipped is at
        /// m_ExportingIndex - 1.
        /// </summary>
        private int m_ExportingIndex;

        private IContainer components;
        private Label lblSlideNum;
        private Label label1;
        private Label label2;
        private Label lblCurrentFileName;
        private Label lblCurrentFileProgress;
        private ProgressBar pbCurrentFile;
        private Label lblTotalProgressPercentage;
        private ProgressBar pbTotalProgress;
        private Label label3;

        public UcExportingToDisk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handlers are attached before the first zip starts. SourcePathes is replaced by the
        /// filtered array so that indexes and counts refer only to existing directories. Empty or
        /// null paths are dropped without being recorded. If nothing remains, ExportNextSlide
        /// finishes at once.
        /// </summary>
        private void InitExport()
        {
            m_SlideZip = new SlideZip();
            m_SlideZip.ZipCompleted += m_SlideZip_ZipCompleted;
            m_SlideZip.ZipProgressChanged += m_SlideZip_ZipProgressChanged;

            List<string> filteredSlidePath = new List<string>();
            //过滤掉不存在的切片
            foreach (string slidePath in m_Task.SourcePathes)
            {
                if (Directory.Exists(slidePath))
                {
                    filteredSlidePath.Add(slidePath);
                }
                else if (!string.IsNullOrEmpty(slidePath))
                {
                    m_ErrorList.Add(slidePath);
                }
            }

            m_Task.SourcePathes = filteredSlidePath.ToArray();

            ExportNextSlide();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();

            CanNext = false;
            CanBack = false;
            Title = Properties.Resources.UcExportingToDisk_Title;
            Desc = Properties.Resources.UcExportingToDisk_TitleDesc;
        }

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
        /// Starts at most one zip per call and returns without waiting, because ZipSlideAsync is
        /// asynchronous. The archive is named from the slide's Guid. After the first of 3 slides
        /// starts, lblSlideNum reads "1/3".
        /// </summary>
        private void ExportNextSlide()
        {
            if (m_ExportingIndex < m_Task.SourcePathes.Length)
            {
                string slidePath = m_Task.SourcePathes[m_ExportingIndex];
                Slide slide = new Slide(slidePath);
                m_SlideZip.ZipSlideAsync(slide, m_Task.DestPath, slide.Guid);
                m_ExportingIndex++;
                lblSlideNum.Text = m_ExportingIndex + "/" + m_Task.SourcePathes.Length;
            }
            else
            {
                if (m_Task.TaskType == ExportTaskType.SaveToDisk)
                {
                    // An earlier zip error has already set the result to Failed and added to
                    // m_ErrorList, so Success is set only when every slide succeeded.
                    if (m_ErrorList.Count == 0)
                    {
                        ExportResult.Result = ReturnFlags.Success;
                    }
                    CloseForm();
                }
                else
                {
                    PerformNext();
                }
            }
        }

        /// <summary>
        /// Mirrors the event's per-file and overall percentages on the labels and progress bars.
        /// </summary>
        private void m_SlideZip_ZipProgressChanged(object sender, ZipProgressChangedEventArgs e)
        {
            lblCurrentFileName.Text = e.CurrentFileName;
            pbCurrentFile.Value = e.ProgressPercentageOfCurrentFile;
            lblCurrentFileProgress.Text = e.ProgressPercentageOfCurrentFile + "%";

            pbTotalProgress.Value = e.ProgressPercentage;
            lblTotalProgressPercentage.Text = e.ProgressPercentage + "%";
        }

        /// <summary>
        /// On cancellation the result becomes Failed and the form closes without starting the
        /// remaining slides. On error, the slide at index - 1 is recorded and the chain continues.
        /// </summary>
        private void m_SlideZip_ZipCompleted(object sender, ZipAsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                ExportResult.Result = ReturnFlags.Failed;
                CloseForm();
                return;
            }

            if (e.Error != null)
            {
                ExportResult.Result = ReturnFlags.Failed;
                if (m_ExportingIndex > 0 && m_ExportingIndex <= m_Task.SourcePathes.Length)
                {
                    m_ErrorList.Add(m_Task.SourcePathes[m_ExportingIndex - 1]);
                }
            }
            else
            {
                m_Task.ExportedFileList.Add(e.ZipSlidePath);
            }
            ExportNextSlide();
        }

        private void UcExportingToDisk_Load(object sender, EventArgs e)
        {
            ShowExportStatus();
            // Status is shown first, then filtering and the first zip begin.
            InitExport();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcExportingToDisk));
            this.lblSlideNum = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrentFileName = new System.Windows.Forms.Label();
            this.lblCurrentFileProgress = new System.Windows.Forms.Label();
            this.pbCurrentFile = new System.Windows.Forms.ProgressBar();
            this.lblTotalProgressPercentage = new System.Windows.Forms.Label();
            this.pbTotalProgress = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSlideNum
            // 
            this.lblSlideNum.AccessibleDescription = null;
            this.lblSlideNum.AccessibleName = null;
            resources.ApplyResources(this.lblSlideNum, "lblSlideNum");
            this.lblSlideNum.Name = "lblSlideNum";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblCurrentFileName
            // 
            this.lblCurrentFileName.AccessibleDescription = null;
            this.lblCurrentFileName.AccessibleName = null;
            resources.ApplyResources(this.lblCurrentFileName, "lblCurrentFileName");
            this.lblCurrentFileName.Name = "lblCurrentFileName";
            // 
            // lblCurrentFileProgress
            // 
            this.lblCurrentFileProgress.AccessibleDescription = null;
            this.lblCurrentFileProgress.AccessibleName = null;
            resources.ApplyResources(this.lblCurrentFileProgress, "lblCurrentFileProgress");
            this.lblCurrentFileProgress.Name = "lblCurrentFileProgress";
            // 
            // pbCurrentFile
            // 
            this.pbCurrentFile.AccessibleDescription = null;
            this.pbCurrentFile.AccessibleName = null;
            resources.ApplyResources(this.pbCurrentFile, "pbCurrentFile");
            this.pbCurrentFile.BackgroundImage = null;
            this.pbCurrentFile.Font = null;
            this.pbCurrentFile.Name = "pbCurrentFile";
            // 
            // lblTotalProgressPercentage
            // 
            this.lblTotalProgressPercentage.AccessibleDescription = null;
            this.lblTotalProgressPercentage.AccessibleName = null;
            resources.ApplyResources(this.lblTotalProgressPercentage, "lblTotalProgressPercentage");
            this.lblTotalProgressPercentage.Name = "lblTotalProgressPercentage";
            // 
            // pbTotalProgress
            // 
            this.pbTotalProgress.AccessibleDescription = null;
            this.pbTotalProgress.AccessibleName = null;
            resources.ApplyResources(this.pbTotalProgress, "pbTotalProgress");
            this.pbTotalProgress.BackgroundImage = null;
            this.pbTotalProgress.Font = null;
            this.pbTotalProgress.Name = "pbTotalProgress";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // UcExportingToDisk
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblSlideNum);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblCurrentFileName);
            this.Controls.Add(this.lblCurrentFileProgress);
            this.Controls.Add(this.pbCurrentFile);
            this.Controls.Add(this.lblTotalProgressPercentage);
            this.Controls.Add(this.pbTotalProgress);
            this.Font = null;
            this.Name = "UcExportingToDisk";
            this.Load += new System.EventHandler(this.UcExportingToDisk_Load);
            this.Controls.SetChildIndex(this.pbTotalProgress, 0);
            this.Controls.SetChildIndex(this.lblTotalProgressPercentage, 0);
            this.Controls.SetChildIndex(this.pbCurrentFile, 0);
            this.Controls.SetChildIndex(this.lblCurrentFileProgress, 0);
            this.Controls.SetChildIndex(this.lblCurrentFileName, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.lblSlideNum, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
