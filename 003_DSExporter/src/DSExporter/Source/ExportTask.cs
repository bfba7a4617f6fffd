/*
 * Holds one export job's settings and persists the reusable part of them. Serialize writes the
 * task to ExportTask.xml under CommonPath.UserAppData, and Deserialize reads it back. Properties
 * marked XmlIgnore, along with get-only ones such as IsBatch, are never saved and must be set
 * again for each run. HasNetSlide, GetNetUrls and IsDirectExportSlideToROI all read SourcePathes,
 * so that property must be set before they are used.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using DSCommon;

namespace DSExporter
{
	/// <summary>
	/// 导出任务
	/// </summary>
	[Serializable()]
	public class ExportTask
	{         
        #region 属性
        [XmlIgnore]
        public string[] SourcePathes
        {
            set;
            get;
        }
        [XmlIgnore]
        public string[] SlideNames
        {
            set;
            get;
        }                

		/// <summary>
		/// -1 is the starting value, the same value ArgumentParser.GetSourceImageId gives when the
		/// option is absent.
		/// </summary>
		private int m_SourceImageID = -1;
		[XmlIgnore]
		public int SourceImageID
		{
			get { return m_SourceImageID; }
			set { m_SourceImageID = value; }
		}

		[XmlIgnore]
		public int TierIndex
		{
			set;
			get;
		}

		[XmlIgnore]
		public string Target
		{
			set;
			get;
		}

		/// <summary>
		/// 要导出的目标图片编号
		/// </summary>
		[XmlIgnore]
		public int? TargetImageId
		{
			set;
			get;
		}

        public ExportSlideFormat SlideFormat
        {
            set;
            get;
        }

        /// <summary>
        /// 是否导出兴趣区图片
        /// </summary>
        [XmlIgnore]
        public bool ExportROIImage
        {
            set;
            get;
        }

        [XmlIgnore]
        public bool ShowExportROIImage
        {
            set;
            get;
        }

        public ImageFormat ImageFormat
        {
            set;
            get;
        }

        public int ImageQuality
        {
            set;
            get;
        }

        /// <summary>
        /// 获取或设置要导出的类型
        /// </summary>
        public ExportTaskType TaskType
        {
            set;
            get;
        }


        /// <summary>
        /// 是否导出兴趣区内容
        /// </summary>
        public bool ShowROI
        {
            set;
            get;
        }

        /// <summary>
        /// 导出所有的层级
        /// </summary>
        public bool ExportAllTier
        {
            get;
            set;
        }

		/// <summary>
		/// 是否是批处理操作
		/// </summary>
		public bool IsBatch
		{
			get
			{
				if (this.SourcePathes == null)
                {
					return false;
                }

				// A single source path counts as a non-batch job; two or more make it a batch.
				if (this.SourcePathes.Length < 2)
				{
					return false;
				} 

				return true;
			}
		}

        /// <summary>
        /// 导出路径
        /// </summary>
        public string DestPath
        {
            set;
            get;
        }

		/// <summary>
		/// 导出后打开路径
		/// </summary>
		public string LastExportPath
		{
            get;
            set;
		}

        /// <summary>
        /// FTP信息
        /// </summary>
        public FtpInfo Ftp
        {
            get;
            set;
        }

        /// <summary>
        /// 是否有网络幻灯片
        /// </summary>
        public bool HasNetSlide
        {
            get
            {
                Dictionary<int, string> netUrls = GetNetUrls();
                if (netUrls.Count > 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// 解密后的密码
        /// </summary>
        [XmlIgnore]
        public string DecryptPassword
        {
            get;
            set;
        }

		/// <summary>
		/// 导出区域
		/// </summary>
		[XmlIgnore]
		public Rectangle ExportRegion
		{
			get;
			set;
		}

		/// <summary>
		/// 倍率
		/// </summary>
		[XmlIgnore]
		public int? ExportObjective
		{
			get;
			set;
		}

		[XmlIgnore]
		public float? ExportScale
		{
			// The scale is the requested objective divided by the slide's scan objective, so 40
			// over 20 gives 2. The result is 1 unless both SingleDSInfo and ExportObjective are
			// set.
			get
			{
				if (this.SingleDSInfo != null)
				{
					if (this.ExportObjective != null)
					{
						return ExportObjective.Value / this.SingleDSInfo.ScanObjective;
					}
				}

                return 1f;
			}
		}

		/// <summary>
		/// 是否只导出新幻灯片
		/// </summary>
		[XmlIgnore]
		public bool ExportNewSlideOnly
		{
			get;
			set;
		}

		/// <summary>
		/// 显示导出状态
		/// </summary>
		public bool ShowExportStatus
		{
			get;
			set;
		}

		/// <summary>
		/// 导出标签
		/// </summary>
		public bool ExportLabel
		{
			get;
			set;
		}

		/// <summary>
		/// 导出宏视图
		/// </summary>
		public bool ExportMacro
		{
			get;
			set;
		}

		[XmlIgnore]
		public List<string> ExportedFileList
		{
			// This returns the task's own list, not a copy, so entries callers add are kept on the
			// task.
			get { return m_fileList; }
		}

        public void Serialize()
        {
            string path = Path.Combine(CommonPath.UserAppData, "ExportTask.xml");
            XmlSerializer serializer = new XmlSerializer(this.GetType(), "http://dsexporter.example/");

            // Any earlier ExportTask.xml at this path is replaced.
            using (XmlTextWriter writer = new XmlTextWriter(path, null))
            {
                serializer.Serialize(writer, this);
                writer.Close();
            }
        }

        public static ExportTask Deserialize()
        {
            ExportTask result = null;
            string path = Path.Combine(CommonPath.UserAppData, "ExportTask.xml");
            if (File.Exists(path))
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(ExportTask), "http://dsexporter.example/");
                    using (FileStream fs = File.OpenRead(path))
                    {
                        result = xs.Deserialize(fs) as ExportTask;
                    }
                }
                catch
                {
                    // An unreadable or corrupt file falls back to a fresh task. Its bool settings
                    // such as ShowExportStatus are then false, not the true that ArgumentParser
                    // gives for absent switches.
                    result = new ExportTask();
                }                
            }

            if (result == null)
            {
                result = new ExportTask();
            }

            return result;
        }

        public Dictionary<int, string> GetNetUrls()
        {
            Dictionary<int, string> netSlideUrls = new Dictionary<int, string>();
            for (int i = 0; i < this.SourcePathes.Length; i++)
            {
                string url = this.SourcePathes[i];
                if(url.StartsWith("http",StringComparison.InvariantCultureIgnoreCase))
                {
                    netSlideUrls.Add(i, url);    
                }                

            }

            return netSlideUrls;
        }

		/// <summary>
		/// 幻灯片信息
		/// </summary>
		[XmlIgnore]
		public DSInfo SingleDSInfo
		{
			get;
			set;
		}

        /// <summary>
        /// 是直接导出到指定路径 
        /// </summary>
        public bool IsDirectExportSlideToROI
        {
            get
            {
                // True only when a Target is given and SourcePathes is an empty array. A null
                // SourcePathes throws here.
                if (!string.IsNullOrEmpty(this.Target)
                    && this.SourcePathes.Length == 0)
                {
                    return true;
                }
                return false;
            }
        }
		#endregion

		#region 私有内容
		/// <summary>
		/// 已经导出的文件列表
		/// </summary>
		private List<string> m_fileList = new List<string>();
		#endregion
    }
}
