/*
 * Converts one source slide, or the region of it set in the task, into a new slide in the
 * destination folder on a background worker, while progressTimer copies DSConverter's progress to
 * the bar each second. On success it writes the info file, saves two thumbnails from the new
 * slide, calls SlideManager.AddSlideToDb and records the output file. On failure it adds the
 * source URL to the error list, which keeps the result from becoming success.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DSCommon;
using Syvator.DigitalSlide;
using System.IO;
using System.ServiceModel;
using DSStore.Transport;

namespace DSExporter.Forms
{
    public partial class UcExportingToNewSlide : UserControlBase
    {
        public UcExportingToNewSlide()
        {
            InitializeComponent();
            lblExportingName.Text = m_Task.SingleDSInfo.SlideName;
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcExportingToNewSlide_Title;
            Desc = Properties.Resources.UcExportingToNewSlide_TitleDesc;
            CanNext = false;
            CanBack = false;
        }

        private void ExportToNewSlide()
        {
            var sourcePath = m_Task.SingleDSInfo.ImageUrl;
            var targetPath = Path.Combine(m_Task.DestPath, "1.mds");
            // An empty export region is passed on as Rectangle.Empty to convert the whole slide;
            // any other region is first clipped to the image size.
            Rectangle ROIposition = Rectangle.Empty;
            if (m_Task.ExportRegion != Rectangle.Empty)
            {
                ROIposition = m_Task.ExportRegion.CropROI(m_Task.SingleDSInfo.ImageSize);
            }

            // Exporting all tiers passes index 0 with count -1; otherwise only the chosen tier is
            // converted, with count 1.
            int tierCount = m_Task.ExportAllTier ? -1 : 1;
            int tierIndex = m_Task.ExportAllTier ? 0 : m_Task.TierIndex;

            bool result = DSConverter.ConvertRegion3D(sourcePath, targetPath, m_Task.ExportScale.Value, ROIposition, tierIndex, tierCount, 75, m_Task.DecryptPassword);
            if (result)
            {
                TargetSlideInfo.CreateInfoINI(m_Task.SingleDSInfo, m_Task.DestPath, ROIposition, m_Task.ExportObjective.Value, m_Task.ExportAllTier);
                ExportThumbnail(m_Task.DestPath);
                SlideManager.AddSlideToDb(m_Task.DestPath);
                m_Task.ExportedFileList.Add(targetPath);
            }
            else
            {
                m_ErrorList.Add(m_Task.SingleDSInfo.ImageUrl);
            }
        }

        /// <summary>
        /// Opens the newly written slide folder and saves the 2048x2048 thumbnail as 3.jpg and the
        /// 256x256 one as 1.jpg. Any exception is caught and ignored, so thumbnails never fail the
        /// export.
        /// </summary>
        private void ExportThumbnail(string targetSlideURL)
        {
            try
            {
                using (IDigitalSlideFile targetSlide = new DigitalSlideFile(targetSlideURL))
                {
                    using (Image thumbnail = targetSlide.CreateThumbnailImage(2048, 2048))
                    {
                        string thumbPath = Path.Combine(m_Task.DestPath, "3.jpg");
                        thumbnail.Save(thumbPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                    using (Image thumbnail = targetSlide.CreateThumbnailImage(256, 256))
                    {
                        string thumbPath = Path.Combine(m_Task.DestPath, "1.jpg");
                        thumbnail.Save(thumbPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Example: a 4096x2048 region with maximum 2048 gives 2048/4096 = 0.5. A region smaller
        /// than the maximum on both sides gives 1, and an empty region stands for the whole image.
        /// </summary>
        private float CalculateThumbnailScale(Rectangle exportRegion, float thumbnailMaxSize)
        {
            if (exportRegion == Rectangle.Empty)
            {
                exportRegion = new Rectangle(new Point(0, 0), m_Task.SingleDSInfo.ImageSize);
            }
            if ((thumbnailMaxSize > exportRegion.Width) && (thumbnailMaxSize > exportRegion.Height))
            {
                return 1;
            }
            if (exportRegion.Width > exportRegion.Height)
            {
                return thumbnailMaxSize / exportRegion.Width;
            }
            else
            {
                return thumbnailMaxSize / exportRegion.Height;
            }
        }

        private void bgwExportSlide_DoWork(object sender, DoWorkEventArgs e)
        {
            ExportToNewSlide();
        }

        private void bgwExportSlide_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Success needs both no exception and an empty error list; otherwise the result is
            // left as it was.
            if (e.Error == null && m_ErrorList.Count == 0)
            {
                ExportResult.Result = ReturnFlags.Success;
            }
            CloseForm();
        }

        private void progressTimer_Tick(object sender, EventArgs e)
        {
            pbTotal.Value = DSConverter.GetProgress();
            lblTotalProgress.Text = pbTotal.Value + "%";
        }

        private void UcExportingToNewSlide_Load(object sender, EventArgs e)
        {
            ShowExportStatus();
            bgwExportSlide.RunWorkerAsync();
        }
    }
}
