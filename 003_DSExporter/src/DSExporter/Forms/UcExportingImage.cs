/*
 * Exports every source slide to an image or slide file on a BackgroundWorker. Each entry is
 * handled as either a local path or a network URL. A one-second UI timer polls DSConverter for the
 * current file's progress and derives overall progress from two fields the worker writes:
 * m_exportingIndex and m_ExportingSlideName. Loading the control starts the worker, and Cancel
 * stops both DSConverter and the worker. A slide that fails or throws is added to m_ErrorList and
 * the loop moves on. On completion the control closes the form, or for FTP and mail tasks advances
 * to the next wizard step.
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
    public class UcExportingImage : UserControlBase
    {
        /// <summary>
        /// Outcome of one slide. ExportSlides adds the path to m_ErrorList only for Failed.
        /// </summary>
        private enum ExportingResult
        {
            Success,
            Failed,
            Cancelled
        }
        /// <summary>
        /// Loop counter in ExportSlides, written on the worker thread and read by
        /// progressTimer_Tick on the UI thread. After a full loop it equals SourcePathes.Length,
        /// which the timer clamps.
        /// </summary>
        private int m_exportingIndex;
        /// <summary>
        /// Name shown in lblCurrentFileName. It is set just before each conversion starts.
        /// </summary>
        private string m_ExportingSlideName;

        private IContainer components;
        private Label label1;
        private Label label2;
        private Label lblCurrentFileName;
        private Label lblCurrentFileProgress;
        private ProgressBar pbCurrentFile;
        private Label lblTotalProgressPercentage;
        private ProgressBar pbTotalProgress;
        private BackgroundWorker bgwExportImage;
        private Timer progressTimer;

        public UcExportingImage()
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();

            // Back and Next stay off during export. Leaving this step is driven by
            // bgwExportImage_RunWorkerCompleted.
            CanNext = false;
            CanBack = false;
            Title = Properties.Resources.UcExportingImage_Title;
            Desc = Properties.Resources.UcExportingImage_TitleDesc;
        }

        /// <summary>
        /// Picks the step after export from the task type. For any other type it disposes this
        /// control and returns null.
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
            else
            {
                Dispose();
                return null;
            }
        }

        /// <summary>
        /// DSConverter.Cancel is aimed at the conversion in progress. CancelAsync only sets
        /// CancellationPending, which ExportSlides checks before starting each slide.
        /// </summary>
        public override void Cancel()
        {
            DSConverter.Cancel();
            bgwExportImage.CancelAsync();
        }

        /// <summary>
        /// Runs on the worker thread. Network entries take their name from SlideNames at the same
        /// index, so SlideNames must be at least as long as SourcePathes for those entries.
        /// </summary>
        private void ExportSlides()
        {
            int count = m_Task.SourcePathes.Length;
            for (m_exportingIndex = 0; m_exportingIndex < count; m_exportingIndex++)
            {
                // Checked only between slides, so stopping mid-slide depends on
                // DSConverter.Cancel.
                if (bgwExportImage.CancellationPending)
                {
                    break;
                }
                string slidePath = m_Task.SourcePathes[m_exportingIndex];
                try
                {
                    ExportingResult exportRet;

                    if (!DSCommon.SlideUrl.IsNetUrl(slidePath))
                    {
                        exportRet = ExportLocalSlide(slidePath);
                    }
                    else
                    {
                        exportRet = ExportNetSlide(slidePath, m_Task.SlideNames[m_exportingIndex]);
                    }

                    if (exportRet == ExportingResult.Failed)
                    {
                        m_ErrorList.Add(slidePath);
                    }
                }
                catch
                {
                    m_ErrorList.Add(slidePath);
                }
            }
        }

        /// <summary>
        /// Maps the task's format to an output extension. For example, SlideToImage with TIFF gives
        /// "tif" and NewSlide gives "mds"; any other combination keeps "jpg".
        /// </summary>
        private string GetFileExtension()
        {
            string fileExtension = "jpg";
            if (m_Task.SlideFormat == ExportSlideFormat.SlideToImage)
            {
                if (m_Task.ImageFormat == ImageFormat.Jpeg)
                {
                    fileExtension = "jpg";
                }
                else if (m_Task.ImageFormat == ImageFormat.Jpeg2000)
                {
                    fileExtension = "jp2";
                }
                else if (m_Task.ImageFormat == ImageFormat.SVS)
                {
                    fileExtension = "svs";
                }
                else if (m_Task.ImageFormat == ImageFormat.TIFF)
                {
                    fileExtension = "tif";
                }
            }
            else if (m_Task.SlideFormat == ExportSlideFormat.NewSlide)
            {
                fileExtension = "mds";
            }

            return fileExtension;
        }

        /// <summary>
        /// The destination name comes from the slide name parsed out of the local path and is
        /// placed under m_Task.DestPath.
        /// </summary>
        private ExportingResult ExportLocalSlide(string slideUrl)
        {
            string fileExtension = GetFileExtension();

            //获取存储于磁盘上的文件名
            SlideNameInfo slideNameInfo = SlideNameParser.GetSlideNames(slideUrl);
            string destFilePath = CommonPath.GetDestFileName(m_Task.DestPath, slideNameInfo.SlideName, fileExtension);
            m_ExportingSlideName = slideNameInfo.SlideName;

            string srcFileName = slideNameInfo.DataFileName;
            // A non-negative SourceImageID switches the source to a linked image. With ID 2 and a
            // backslash separator, the file is SlideDirName joined with "link2\1" followed by
            // DataFileExtension.
            if (m_Task.SourceImageID >= 0)
            {
                srcFileName = Path.Combine(slideNameInfo.SlideDirName, string.Format("link{0}{1}1{2}", m_Task.SourceImageID, Path.DirectorySeparatorChar, slideNameInfo.DataFileExtension));
            }

            return ExportSlide(srcFileName, destFilePath, m_Task.ExportRegion, m_Task.ExportScale);
        }

        /// <summary>
        /// Unlike local slides, the name comes from the caller's SlideNames entry rather than from
        /// parsing the URL.
        /// </summary>
        private ExportingResult ExportNetSlide(string slideUrl, string slideName)
        {
            int slideId;
            UrlParser.TryParse(slideUrl, out slideId);

            string fileExtension = GetFileExtension();
            string destFilePath = CommonPath.GetDestFileName(m_Task.DestPath, slideName, fileExtension);
            m_ExportingSlideName = slideName;

            string srcFileName = slideUrl;
            if (m_Task.SourceImageID >= 0)
            {
                // With SourceImageID 3 this appends "&ImageId=3" to the URL.
                srcFileName = slideUrl + "&ImageId=" + m_Task.SourceImageID;
            }

            return ExportSlide(srcFileName, destFilePath, m_Task.ExportRegion, m_Task.ExportScale);
        }

        /// <summary>
        /// By default exports one tier, m_Task.TierIndex. A non-batch task with ExportAllTier
        /// starts at tier 0 and passes a tier count of -1 instead.
        /// </summary>
        private ExportingResult ExportSlide(string srcFileName, string destFileName, Rectangle region, float? scale)
        {
            bool convertRet = false;
            int tierIndex = m_Task.TierIndex;
            int tierCount = 1;
            if (!m_Task.IsBatch && m_Task.ExportAllTier)
            {
                tierIndex = 0;
                tierCount = -1;
            }

            // A scale value selects a region export using ExportRegion. Without one, Convert3D is
            // called and the region argument is not used.
            if (scale != null)
            {
                convertRet = DSConverter.ConvertRegion3D(srcFileName, destFileName, scale.Value, region, tierIndex, tierCount, m_Task.ImageQuality, m_Task.DecryptPassword);
            }
            else
            {
                convertRet = DSConverter.Convert3D(srcFileName, destFileName, tierIndex, tierCount, m_Task.ImageQuality, m_Task.DecryptPassword);
            }

            // Only outputs DSConverter reports as converted are added to ExportedFileList.
            if (convertRet)
            {
                m_Task.ExportedFileList.Add(destFileName);
            }

            if (!convertRet)
            {
                return ExportingResult.Failed;
            }
            return ExportingResult.Success;
        }

        protected void bgwExportImage_DoWork(object sender, DoWorkEventArgs e)
        {
            ExportSlides();
            // Carries the cancel request into the completion event, so e.Cancelled is true even
            // when the loop has ended by breaking.
            e.Cancel = bgwExportImage.CancellationPending;
        }

        protected virtual void bgwExportImage_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. For SaveToDisk, the result is set to Success only
        /// when no slide failed; otherwise ExportResult is left as it was.
        /// </summary>
        protected virtual void bgwExportImage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                CloseForm();
            }
            else if (m_Task.TaskType == ExportTaskType.SaveToDisk)
            {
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

        /// <summary>
        /// Fires every 1000 ms from construction, because the timer starts enabled. For example,
        /// with 4 slides, index 2 and the current file at 50%, total is (200+50)/4 = 62.
        /// </summary>
        private void progressTimer_Tick(object sender, EventArgs e)
        {
            int progress = DSConverter.GetProgress();
            pbCurrentFile.Value = progress;
            lblCurrentFileProgress.Text = pbCurrentFile.Value + "%";
            lblCurrentFileName.Text = m_ExportingSlideName;

            // After the loop ends the index equals the count, so it is clamped to the last slide.
            // With 4 slides at 100%, total stays at (300+100)/4 = 100.
            int index = m_exportingIndex < m_Task.SourcePathes.Length ? m_exportingIndex : m_Task.SourcePathes.Length - 1;
            pbTotalProgress.Value = (index * 100 + pbCurrentFile.Value) / m_Task.SourcePathes.Length;
            lblTotalProgressPercentage.Text = pbTotalProgress.Value + "%";
        }

        private void UcExportingImage_Load(object sender, EventArgs e)
        {
            ShowExportStatus();
            // Export starts as soon as the control loads.
            bgwExportImage.RunWorkerAsync();
        }

        protected override void Dispose(bool disposing)
        {
            // progressTimer is created with this container, so disposing components also disposes
            // the timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The worker is set up to support cancellation and progress, and the
        /// polling timer starts enabled at a 1000 ms interval.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcExportingImage));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblCurrentFileName = new System.Windows.Forms.Label();
            this.lblCurrentFileProgress = new System.Windows.Forms.Label();
            this.pbCurrentFile = new System.Windows.Forms.ProgressBar();
            this.lblTotalProgressPercentage = new System.Windows.Forms.Label();
            this.pbTotalProgress = new System.Windows.Forms.ProgressBar();
            this.bgwExportImage = new System.ComponentModel.BackgroundWorker();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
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
            // bgwExportImage
            // 
            this.bgwExportImage.WorkerReportsProgress = true;
            this.bgwExportImage.WorkerSupportsCancellation = true;
            this.bgwExportImage.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwExportImage_DoWork);
            this.bgwExportImage.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwExportImage_RunWorkerCompleted);
            this.bgwExportImage.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwExportImage_ProgressChanged);
            // 
            // progressTimer
            // 
            this.progressTimer.Enabled = true;
            this.progressTimer.Interval = 1000;
            this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
            // 
            // UcExportingImage
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblCurrentFileName);
            this.Controls.Add(this.lblCurrentFileProgress);
            this.Controls.Add(this.pbCurrentFile);
            this.Controls.Add(this.lblTotalProgressPercentage);
            this.Controls.Add(this.pbTotalProgress);
            this.Font = null;
            this.Name = "UcExportingImage";
            this.Load += new System.EventHandler(this.UcExportingImage_Load);
            this.Controls.SetChildIndex(this.pbTotalProgress, 0);
            this.Controls.SetChildIndex(this.lblTotalProgressPercentage, 0);
            this.Controls.SetChildIndex(this.pbCurrentFile, 0);
            this.Controls.SetChildIndex(this.lblCurrentFileProgress, 0);
            this.Controls.SetChildIndex(this.lblCurrentFileName, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
