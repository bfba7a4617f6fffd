/*
 * Writes region-of-interest data for one slide into an export folder. The constructor opens the
 * slide once and caches its GUID and ROI list. Export then writes info.xml and ROI.xml and copies
 * the slide-level Notes file. ExportRoiImage copies each ROI's whole folder, while
 * ExportROINotesOnly copies only each ROI's Notes file. Both treat the slide path as a directory
 * holding one subfolder per ROI, named by LinkId. The destination folder must already exist,
 * because the XML files are saved straight into it.
 */
using System;
using System.Collections.Generic;
using Syvator.DigitalSlide;
using System.Xml;
using System.IO;

namespace DSExporter.Biz
{
	/// <summary>
	/// ROI导出器 
	/// </summary>
	public class ROIExporter
	{
		private string SlideGuid
		{
			get;
            set;
		}

		private string m_SlidePath;
		private List<ROI> RoiList
		{
			get;
            set;
		}

		private string m_destDir;

		/// <summary>
		/// The slide is read here and not later, so ROIs added to the slide after construction are
		/// not exported.
		/// </summary>
		public ROIExporter(string slidePath,string destDir)
		{
			m_SlidePath = slidePath;
			m_destDir = destDir;
			Slide slide = new Slide(m_SlidePath);
            SlideGuid = slide.Guid;
            RoiList = slide.GetROIs();
		}

		public void Export()
		{            
			// info.xml and ROI.xml are overwritten on each call.
			SaveInfo(this.SlideGuid);
            SaveROI(RoiList);
            string notesFilePath = System.IO.Path.Combine(m_SlidePath, "Notes");
            if (File.Exists(notesFilePath))
            {
                string destNotesPath = Path.Combine(m_destDir, "Notes");
                // This copy does not overwrite, so calling Export twice into the same folder
                // throws once Notes is present there. The per-ROI copy in ExportROINotesOnly does
                // overwrite.
                System.IO.File.Copy(notesFilePath, destNotesPath);
            }
		}

        /// <summary>
        /// 导出兴趣区图片
        /// </summary>
        public void ExportRoiImage()
        {
            foreach (ROI roi in RoiList)
            {
                string roiDir =  System.IO.Path.Combine(m_SlidePath, roi.LinkId);
                // ROIs without a folder of their own are skipped silently.
                if (Directory.Exists(roiDir))
                {
                    string destROIDir = Path.Combine(this.m_destDir, roi.LinkId);
                    Biz.DirectoryCopy.Copy(roiDir, destROIDir, true);
                }
            }

        }

        /// <summary>
        /// 导出兴趣区备注
        /// </summary>
        public void ExportROINotesOnly()
        {
            foreach (ROI roi in RoiList)
            {
                string roiDir = System.IO.Path.Combine(m_SlidePath, roi.LinkId);
                if (Directory.Exists(roiDir))
                {
                    string roiNotesPath = Path.Combine(roiDir, "Notes");
                    if (File.Exists(roiNotesPath))
                    {
                        string destROIDir = Path.Combine(this.m_destDir, roi.LinkId);
                        // The per-ROI target folder is created here because File.Copy does not
                        // create directories.
                        if (!Directory.Exists(destROIDir))
                        {
                            Directory.CreateDirectory(destROIDir);
                        }

                        string destNotesPath = Path.Combine(destROIDir, "Notes");
                        File.Copy(roiNotesPath, destNotesPath, true);
                    }

                }
            }
        }
		private string SaveInfo(string guid)
		{
			XmlDocument doc = new XmlDocument();
			// Produces a root element SyvatorDigitalSlide with Version="1.0" and a single
			// BasicInfo child carrying the GUID attribute.
			XmlElement rootElement = doc.CreateElement("SyvatorDigitalSlide");
			XmlAttribute version = doc.CreateAttribute("Version");
			version.Value = "1.0";
			rootElement.Attributes.Append(version);
			doc.AppendChild(rootElement);


			XmlElement basicElement = doc.CreateElement("BasicInfo");
			XmlAttribute guidAttribute = doc.CreateAttribute("GUID");
			guidAttribute.Value = guid;
			basicElement.Attributes.Append(guidAttribute);
			rootElement.AppendChild(basicElement);

			string destFilePath = Path.Combine(m_destDir, "info.xml");
			doc.Save(destFilePath);
			return destFilePath;

		}

		private string SaveROI(IList<ROI> roiList)
		{
			string destFilePath = Path.Combine(m_destDir, "ROI.xml");
			XmlDocument doc = new XmlDocument();

			XmlElement rootElement = doc.CreateElement("ROI_Info");
			doc.AppendChild(rootElement);

			// An empty ROI list still writes ROI.xml with an empty ROI_Info root.
			foreach (Syvator.DigitalSlide.ROI roi in roiList)
			{
				XmlElement roiElement = CreateRoiNode(roi, doc);
				rootElement.AppendChild(roiElement);
			}

			doc.Save(destFilePath);
			return destFilePath;
		}

		private XmlElement CreateRoiNode(Syvator.DigitalSlide.ROI roi, XmlDocument doc)
		{
			XmlElement roiElement = doc.CreateElement("ROI");

			XmlAttribute id = doc.CreateAttribute("ID");
			id.Value = roi.ID.ToString();
			roiElement.Attributes.Append(id);

			XmlAttribute x = doc.CreateAttribute("X");
			x.Value = roi.X1.ToString();
			roiElement.Attributes.Append(x);

			XmlAttribute y = doc.CreateAttribute("Y");
			y.Value = roi.Y1.ToString();
			roiElement.Attributes.Append(y);

			XmlAttribute width = doc.CreateAttribute("Width");
			// Corners are turned into position and size, so X1=100, Y1=50, X2=300, Y2=150 is
			// written as X=100, Y=50, Width=200, Height=100.
			width.Value = (roi.X2 - roi.X1).ToString();
			roiElement.Attributes.Append(width);

			XmlAttribute height = doc.CreateAttribute("Height");
			height.Value = (roi.Y2 - roi.Y1).ToString();
			roiElement.Attributes.Append(height);

			XmlAttribute hasImage = doc.CreateAttribute("HasImage");
			hasImage.Value = roi.HasPicture ? "1" : "0";
			roiElement.Attributes.Append(hasImage);

			XmlAttribute scanObjective = doc.CreateAttribute("ScanObjective");
			// The ROI's Lens value is stored under the attribute name ScanObjective.
			scanObjective.Value = roi.Lens.ToString();
			roiElement.Attributes.Append(scanObjective);

			return roiElement;
		}
	}
}
