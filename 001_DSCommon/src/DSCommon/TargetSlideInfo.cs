/*
 * Loads the metadata of an exported slide from its info.ini through SlideINI and exposes it as
 * read-only properties; CreateInfoINI writes such a file when an export is made. The constructor
 * resolves the path and opens the file, then InitProperties sets each property once, and the
 * private setters keep them fixed after that. CreateInfoINI writes keys that InitProperties and
 * GetAssemblyRegion read back, such as OriginalSlideGUID and the AssemblyInfo start and end
 * positions. ROI reads and writes go straight through to the held SlideINI instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Syvator.DigitalSlide;

namespace DSCommon
{
    public class TargetSlideInfo
    {
        #region Private Field

        /// <summary>
        /// Held for the object's lifetime, so ROI calls made after construction work on the same
        /// file.
        /// </summary>
        private SlideINI m_SlideINI;

        #endregion

        #region Public Property

        /// <summary>
        /// 导出切片相对的原始图像地址
        /// </summary>
        public string OriginalSlideUrl { get; private set; }

        /// <summary>
        /// 导出切片的原始图像的扫描倍率
        /// </summary>
        public float OriginalScanObjective { get; private set; }

        /// <summary>
        /// 导出切片来至于的原始GUID
        /// </summary>
        public string OriginalGuid { get; private set; }

        /// <summary>
        /// 导出创建的时间，用时间戳表示
        /// </summary>
        public int CreateTime { get; private set; }

        /// <summary>
        /// 导出图像的大小
        /// </summary>
        public Size ImageSize { get; private set; }

        /// <summary>
        /// 导出图像在原始DS中的拼接区域
        /// </summary>
        public Rectangle AssemblyRegion { get; private set; }       //MIF坐标系

        /// <summary>
        /// 导出图像在原始DS中的扫描区域
        /// </summary>
        public RectangleF ScanRegion { get; private set; }          //MIC坐标系

        /// <summary>
        /// 导出图像扫描的倍率
        /// </summary>
        public float ScanObjective { get; private set; }

        /// <summary>
        /// 导出图像的比例尺
        /// </summary>
        public float Scale { get; private set; }

        #endregion

        #region Public Method

        public TargetSlideInfo(string slideUrl)
        {
            // slideUrl may name the ini file itself or the folder that holds info.ini. Anything
            // else, including a missing path, throws ArgumentException before SlideINI is created.
            string iniPath = null;
            if (File.Exists(slideUrl))
            {
                iniPath = slideUrl;
            }
            else if (Directory.Exists(slideUrl))
            {
                iniPath = Path.Combine(slideUrl, "info.ini");
            }
            else
            {
                throw new ArgumentException("Ini path error.");
            }
            m_SlideINI = new SlideINI(iniPath);
            InitProperties();
        }

        #endregion

        #region Private Method

        private void InitProperties()
        {
            // Numeric keys read through ReadFloat and ReadInt become -1 when missing or
            // unparsable, rather than throwing.
            OriginalGuid = m_SlideINI.Read("info", "OriginalSlideGUID");
            OriginalScanObjective = ReadFloat("info", "OriginalSlideScanObjective");
            OriginalSlideUrl = GetOriginalSlideURL();
            CreateTime = ReadInt("info", "createTime");
            ImageSize = GetSlideSize();
            AssemblyRegion = GetAssemblyRegion();
            ScanRegion = m_SlideINI.GetScanRegion();
            ScanObjective = m_SlideINI.GetScanObjective();
            Scale = (float)m_SlideINI.GetScale();
        }

        private string GetOriginalSlideURL()
        {
            string url = m_SlideINI.Read("info", "OriginalSlideURL");
            if (!string.IsNullOrEmpty(url))
            {
                // Each pair of backslashes becomes one, so D:\\data\\s1 becomes D:\data\s1. A null
                // or empty value is returned unchanged.
                url = url.Replace(@"\\", @"\");
            }
            return url;
        }

        private Size GetSlideSize()
        {
            return new Size(m_SlideINI.GetWidth(), m_SlideINI.GetHeight());
        }

        private Rectangle GetAssemblyRegion()
        {
            // The file stores end positions, so size is derived: xStartPos 100 and xEndPos 400
            // give X 100 and Width 300.
            string section = "AssemblyInfo";
            Rectangle assemblyRect = Rectangle.Empty;
            // A missing or non-numeric key makes int.Parse throw. The catch then returns
            // Rectangle.Empty and discards any fields already set.
            try
            {
                assemblyRect.X = int.Parse(m_SlideINI.Read(section, "xStartPos"));
                assemblyRect.Y = int.Parse(m_SlideINI.Read(section, "yStartPos"));
                assemblyRect.Width = int.Parse(m_SlideINI.Read(section, "xEndPos")) - assemblyRect.X;
                assemblyRect.Height = int.Parse(m_SlideINI.Read(section, "yEndPos")) - assemblyRect.Y;
                return assemblyRect;
            }
            catch { return Rectangle.Empty; }
        }

        private float GetScanObjective()
        {
            return m_SlideINI.GetScanObjective();
        }

        private float ReadFloat(string section, string key)
        {
            // -1 marks a missing or bad value. It must be restored after a failed TryParse,
            // because TryParse sets the out value to 0.
            float value = -1.0f;
            string text = m_SlideINI.Read(section, key);
            if (!string.IsNullOrEmpty(text))
            {
                if (!float.TryParse(text, out value))
                    value = -1.0f;
            }
            return value;
        }

        private int ReadInt(string section, string key)
        {
            // Uses the same -1 convention as ReadFloat.
            int value = -1;
            string text = m_SlideINI.Read(section, key);
            if (!string.IsNullOrEmpty(text))
            {
                if (!int.TryParse(text, out value))
                    value = -1;
            }
            return value;
        }

        #endregion

        #region Public Static Method

        /// <summary>
        /// Converts an export region in source-image pixels into ScanRegion coordinates by scaling
        /// with srcDS.Scale and offsetting by the ScanRegion origin, truncating to int. With
        /// ScanRegion.X 1000, Scale 0.5 and export X 200, X becomes 1100, and a Width of 300
        /// becomes 150.
        /// </summary>
        private static Rectangle CalculateScanRegion(DSInfo srcDS, Rectangle exportRegion)
        {
            Rectangle resultRect = new Rectangle();
            resultRect.X = (int)(srcDS.ScanRegion.X + (exportRegion.X * srcDS.Scale));            //MIC坐标系，正向与图像一致
            resultRect.Y = (int)(srcDS.ScanRegion.Y + (exportRegion.Y * srcDS.Scale));
            resultRect.Width = (int)(exportRegion.Width * srcDS.Scale);
            resultRect.Height = (int)(exportRegion.Height * srcDS.Scale);
            return resultRect;
        }

        public ROI GetROI(int linkId)
        {
            // The section name is "link" plus the id, so linkId 3 reads section link3.
            return this.m_SlideINI.ReadROI("link" + linkId, linkId);
        }

        public void UpdateROI(ROI newRoi)
        {
            this.m_SlideINI.WriteROI(newRoi);
        }

        public List<ROI> GetAllROIs()
        {
            return this.m_SlideINI.GetROIs();
        }

        /// <summary>
        /// Creates or reuses targetDir\info.ini and fills it. targetDir must already exist, because
        /// creating a file in a missing folder throws DirectoryNotFoundException.
        /// </summary>
        public static void CreateInfoINI(DSInfo srcDs, string targetDir, Rectangle exportRegion, int exportObjective, bool is3D)
        {
            string iniPath = Path.Combine(targetDir, "info.ini");
            FileInfo iniFileInfo = new FileInfo(iniPath);
            if (!iniFileInfo.Exists)
            {
                // The stream is closed at once, so no open handle is left on the file when
                // SlideINI writes to it.
                FileStream stream = iniFileInfo.Create();
                stream.Close();
            }

            // Only an all-zero rectangle equals Empty. It is replaced by the whole source image,
            // so the rest of the method always works on a real region.
            if (Rectangle.Empty == exportRegion)
            {
                exportRegion.X = 0;
                exportRegion.Y = 0;
                exportRegion.Width = srcDs.ImageSize.Width;
                exportRegion.Height = srcDs.ImageSize.Height;
            }

            SlideINI iniFile = new SlideINI(iniFileInfo.FullName);
            iniFile.Write("info", "createTimeText", DateTime.Now.ToString("yyyy-M-d H:m:s"));
            iniFile.Write("info", "fileExtension", "jpg");
            iniFile.Write("info", "OriginalSlideURL", srcDs.ImageUrl);
            // A fresh GUID is written on every call, so rerunning on the same folder gives the
            // export a new identity.
            iniFile.Write("info", "GUID", System.Guid.NewGuid().ToString());
            iniFile.Write("info", "OriginalSlideGUID", srcDs.Guid);
            iniFile.Write("info", "OriginalSlideScanObjective", srcDs.ScanObjective.ToString());

            iniFile.Write("info", "scanlens", exportObjective.ToString());
            iniFile.Write("info", "password", "0");
            // Rescales the source scale to the export objective: Scale 0.25 at objective 40,
            // exported at 20, gives 0.25 × 40 / 20 = 0.5.
            iniFile.Write("info", "scale", (srcDs.Scale * srcDs.ScanObjective / exportObjective).ToString());//图像比例尺

            iniFile.Write("info", "mifwidth", exportRegion.Width.ToString());
            iniFile.Write("info", "mifheight", exportRegion.Height.ToString());
            // Tier keys are written only for 3D exports.
            if (is3D)
            {
                iniFile.Write("info", "TierCount", srcDs.TierCount.ToString());
                iniFile.Write("info", "TierSpacing", srcDs.TierSpacing.ToString());
            }

            Rectangle scanRegion = CalculateScanRegion(srcDs, exportRegion);
            iniFile.Write("info", "scanRegion_Left", scanRegion.Left.ToString());
            iniFile.Write("info", "scanRegion_Top", scanRegion.Top.ToString());
            iniFile.Write("info", "scanRegion_Right", scanRegion.Right.ToString());
            iniFile.Write("info", "scanRegion_Bottom", scanRegion.Bottom.ToString());
            // Start and end positions are stored here; GetAssemblyRegion turns them back into the
            // same rectangle.
            iniFile.Write("AssemblyInfo", "xStartPos", exportRegion.Left.ToString());
            iniFile.Write("AssemblyInfo", "yStartPos", exportRegion.Top.ToString());
            iniFile.Write("AssemblyInfo", "xEndPos", exportRegion.Right.ToString());
            iniFile.Write("AssemblyInfo", "yEndPos", exportRegion.Bottom.ToString());
        }

        #endregion

    }
}
