/*
 * Final wizard page that uploads each file in the task's exported file list to the task's FTP
 * server, on a BackgroundWorker started when the page loads. Back and Next are disabled. Cancel
 * requests cancellation, which the per-file progress callback passes to the upload by returning
 * false. On completion the result is Success only if the run was not cancelled, no file failed and
 * the list was non-empty; the form is then closed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 上传导出的文件到FTP
    /// </summary>
    public partial class UcUploadToFtp : UserControlBase
    {
        /// <summary>
        /// The loop variable lives in a field because the worker thread writes it and the UI thread
        /// reads it in ProgressChanged.
        /// </summary>
        private int m_UploadingIndex;

        public UcUploadToFtp()
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            CanNext = false;
            CanBack = false;
            Title = Properties.Resources.UcUploadToFtp_Title;
            Desc = Properties.Resources.UcUploadToFtp_TitleDesc;
        }

        public override void Cancel()
        {
            bgwUpload.CancelAsync();
        }

        private void UploadFiles(BackgroundWorker worker, DoWorkEventArgs e)
        {
            int count = m_Task.ExportedFileList.Count;
            for (m_UploadingIndex = 0; m_UploadingIndex < count; m_UploadingIndex++)
            {
                string filePath = m_Task.ExportedFileList[m_UploadingIndex];
                try
                {
                    // The callback returns false once cancellation is pending; a false result from
                    // Upload is treated as a cancel and skips the remaining files.
                    bool isUploaded = m_Task.Ftp.Upload(filePath, delegate(int percentage)
                    {
                        // Overall percent is (index × 100 + file percent) / count, e.g. the 2nd of
                        // 4 files at 50% gives (100 + 50) / 4 = 37; the file percent travels in
                        // UserState.
                        worker.ReportProgress((m_UploadingIndex * 100 + percentage) / count, percentage);
                        return !worker.CancellationPending;
                    });
                    if (!isUploaded)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                catch
                {
                    // A failing file is recorded and the loop goes on with the next one.
                    m_ErrorList.Add(filePath);
                }
            }
        }

        private void bgwUpload_DoWork(object sender, DoWorkEventArgs e)
        {
            UploadFiles((BackgroundWorker)sender, e);
        }

        private void bgwUpload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress events arrive asynchronously, and after the loop the index equals count, so
            // it is clamped, e.g. index 3 of 3 files becomes 2.
            int index = Math.Min(m_UploadingIndex, m_Task.ExportedFileList.Count - 1);
            lblCurrentFileName.Text = Path.GetFileName(m_Task.ExportedFileList[index]);
            pbCurrentFile.Value = (int)e.UserState;
            lblCurrentFileProgress.Text = pbCurrentFile.Value + "%";
            pbTotalProgress.Value = e.ProgressPercentage;
            lblTotalProgressPercentage.Text = e.ProgressPercentage + "%";
        }

        private void bgwUpload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An empty list counts as a failure even when nothing went wrong.
            if (!e.Cancelled && m_ErrorList.Count == 0 && m_Task.ExportedFileList.Count > 0)
            {
                ExportResult.Result = ReturnFlags.Success;
            }
            else
            {
                ExportResult.Result = ReturnFlags.Failed;
            }
            CloseForm();
        }

        private void UcUploadToFtp_Load(object sender, EventArgs e)
        {
            // The export status is shown before the upload starts.
            ShowExportStatus();
            bgwUpload.RunWorkerAsync();
        }
    }
}
