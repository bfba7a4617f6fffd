/*
 * Adds slides in a BackgroundWorker and shows its progress. Loading the form starts the worker,
 * which expands the source URLs into slide URLs, adds each slide to the given categories or
 * straight to the database, and reports each slide back to the UI thread. Completion or Cancel
 * closes the form. Result.ImportResult becomes Success only if the worker ended with no error and
 * no cancellation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syvator.DigitalSlide;

using DSImporter.Properties;

namespace DSImporter
{
    public partial class AddSlideForm : BaseForm
    {
        #region Member variables

        private string[] m_SlideUrls = null;
        private ImportArgument m_arg = null;

        #endregion // Member variables

        #region Constructor

        public AddSlideForm(ImportArgument arg)
        {
            InitializeComponent();
            m_arg = arg;
        }

        #endregion // Constructor

        #region Event handlers

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // CancelAsync only sets a flag that the worker polls between slides.
            bgwAddSlide.CancelAsync();
            Close();
        }

        // Start to add slides
        private void bgwAddSlide_DoWork(object sender, DoWorkEventArgs e)
        {
            // An empty expansion skips the loop, so the run still ends as a success.
            m_SlideUrls = SlideFinder.GetSubSlides(m_arg.SlideUrls);

            // Progress is reported after each slide as i*100/Length, so with 4 slides the bar
            // shows 0, 25, 50 and 75.
            for (int i = 0; i < m_SlideUrls.Length; i++)
            {
                if (bgwAddSlide.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                string item = m_SlideUrls[i];

                // A non-empty category list takes precedence, and IsOverrideURL is used only when
                // slides go straight to the database.
                if (m_arg.Categories != null && m_arg.Categories.Count > 0)
                    DSCommon.SlideManager.AddSlideToCategories(item, m_arg.Categories);
                else
                    DSCommon.SlideManager.AddSlideToDb(item, m_arg.IsOverrideURL);

                // Report progress of percentage.
                bgwAddSlide.ReportProgress(i * 100 / m_SlideUrls.Length, item);
            }
        }

        // Update progress
        private void bgwAddSlide_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lblImporting.Text = Resources.AddSlideForm_Importing;
            pbAddSlides.Value = e.ProgressPercentage;
            // UserState carries the slide path, and DirectoryInfo.Name gives its last segment for
            // display.
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(e.UserState.ToString());
            lblSlideName.Text = di.Name;
        }

        // Processing completed
        private void bgwAddSlide_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
                Result.ImportResult = ReturnFlags.Success;

            Close();
        }

        private void AddSlideForm_Load(object sender, EventArgs e)
        {
            lblImporting.Text = Resources.AddSlideForm_FindingSlides;
            lblSlideName.Text = string.Empty;
            bgwAddSlide.RunWorkerAsync();
        }

        #endregion // Event handlers
    }
}
