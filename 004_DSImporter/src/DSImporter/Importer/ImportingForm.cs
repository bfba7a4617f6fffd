/*
 * Unzips a slide archive while showing per-file and total progress. The constructor starts the
 * asynchronous unzip at once, subscribing to the SlideZip progress and completion events. The
 * progress handler copies the file name and percentages into the labels and bars. Completion
 * records Success only when there is no error and no cancellation, and every exit path, including
 * Cancel and closing the form, ends the whole application through Application.Exit.
 */
using System;
using System.Windows.Forms;
using Syvator.DigitalSlide;

namespace DSImporter
{
    public partial class ImportingForm : BaseForm
    {
        #region Member variables

        private string m_SrcPath;
        private string m_DestPath;
        private SlideZip m_SlideZip;

        #endregion // Member variables

        #region Constructor
        public ImportingForm(string srcPath, string destPath)
        {
            InitializeComponent();

            m_SrcPath = srcPath;
            m_DestPath = destPath;

            StartToUnZip(srcPath, destPath);
        }
        #endregion // Constructor

        #region Methods

        private void StartToUnZip(string srcPath, string destPath)
        {
            m_SlideZip = new SlideZip();
            m_SlideZip.UnZipCompleted += new EventHandler<ZipAsyncCompletedEventArgs>(m_SlideZip_UnZipCompleted);
            m_SlideZip.UnZipProgressChanged += new EventHandler<ZipProgressChangedEventArgs>(m_SlideZip_UnZipProgressChanged);

            m_SlideZip.UnZipSlideAsync(srcPath, destPath, srcPath);
        }

        #endregion // Methods

        #region Event handlers

        private void m_SlideZip_UnZipProgressChanged(object sender, ZipProgressChangedEventArgs e)
        {
            lblCurrentFileName.Text = e.CurrentFileName;

            // ProgressBar.Value throws if the percentage falls outside the bar's Minimum to
            // Maximum range, which is 0 to 100 by default.
            pbCurrentFile.Value = e.ProgressPercentageOfCurrentFile;
            lblCurrentFileProgress.Text = e.ProgressPercentageOfCurrentFile + "%";

            pbTotalProgress.Value = e.ProgressPercentage;
            lblTotalProgressPercentage.Text = e.ProgressPercentage + "%";
        }

        private void m_SlideZip_UnZipCompleted(object sender, ZipAsyncCompletedEventArgs e)
        {
            if (e.Error != null)
                Result.ImportResult = ReturnFlags.Failed;
            else if (e.Cancelled)
                Result.ImportResult = ReturnFlags.Failed;
            else
                Result.ImportResult = ReturnFlags.Success;

            Application.Exit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Set explicitly, although Failed is also Result's default.
            Result.ImportResult = ReturnFlags.Failed;
            Application.Exit();
        }

        private void ImportingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window any other way leaves the result at its current value, which is
            // Failed unless completion already set Success.
            Application.Exit();
        }

        #endregion // Event handlers
    }
}
