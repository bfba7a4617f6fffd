/*
 * Typed access to a slide's info.ini through one INIFile object. Most values live in the "info"
 * section and are parsed with TryParse, and each getter has its own fallback for values that are
 * missing or not numeric. GetGuid and GetScanObjective can write to the file while reading.
 * Regions of interest are stored one per section named "link" plus a number, and the count in
 * "link/linknum" controls how far GetROIs reads. DeleteROIs, UpdateROIs and UpdateROICount are
 * separate calls, so callers must keep linknum in step with the sections they write.
 */
using System;
using System.Collections.Generic;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片配置文件
    /// </summary>
    public class SlideINI
    {
        /// <summary>
        /// 配置文件
        /// </summary>
        INIFile m_INIFile;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="fileName">配置文件路径</param>
        public SlideINI(string fileName)
        {
            // Every read and write in this class goes through this one INIFile, which is bound to
            // the path given here.
            m_INIFile = new INIFile(fileName);
        }

        /// <summary>
        /// 读取指定配置
        /// </summary>
        /// <param name="section">节段名</param>
        /// <param name="key">键名</param>
        /// <returns>配置值</returns>
        public string Read(string section, string key)
        {
            return m_INIFile.ReadValue(section, key);
        }

        /// <summary>
        /// 写入配置
        /// </summary>
        /// <param name="section">节段名</param>
        /// <param name="key">键名</param>
        /// <param name="value">配置值</param>
        public void Write(string section, string key, string value)
        {
            m_INIFile.WriteValue(section, key, value);
        }

        /// <summary>
        /// 获取切片的guid
        /// </summary>
        /// <returns></returns>
        public string GetGuid()
        {
            // Reading works as read-or-create. When the key is empty, a new GUID is generated and
            // stored, so later calls return the same value.
            string guid = m_INIFile.ReadValue("info", "Guid");
            if (string.IsNullOrEmpty(guid))
            {
                guid = Guid.NewGuid().ToString();
                m_INIFile.WriteValue("info", "Guid", guid);
            }

            return guid;
        }

        /// <summary>
        /// 获取切片宽度
        /// </summary>
        /// <returns></returns>
        public int GetWidth()
        {
            string widthValue = m_INIFile.ReadValue("info", "mifwidth");

            int width = 0;
            // On failure TryParse sets width to 0, so a missing or non-numeric value gives 0.
            int.TryParse(widthValue, out width);
            return width;
        }

        /// <summary>
        /// 设置宽度
        /// </summary>
        /// <param name="width"></param>
        public void SetWidth(int width)
        {
            m_INIFile.WriteValue("info", "mifwidth", width.ToString());
        }

        /// <summary>
        /// 获取切片高度
        /// </summary>
        /// <returns></returns>
        public int GetHeight()
        {
            string heightValue = m_INIFile.ReadValue("info", "mifheight");

            int height = 0;
            int.TryParse(heightValue, out height);
            return height;
        }

        /// <summary>
        /// 设置高度
        /// </summary>
        /// <param name="height"></param>
        public void SetHeight(int height)
        {
            m_INIFile.WriteValue("info", "mifheight", height.ToString());
        }


        /// <summary>
        /// 获取切片创建时间
        /// </summary>
        /// <returns></returns>
        public long GetCreateTime()
        {
            string value = m_INIFile.ReadValue("info", "createTime");

            long createTime = 0L;
            // A missing or non-numeric creation time gives 0.
            long.TryParse(value, out createTime);
            return createTime;
        }

        public string GetCreateTimeText()
        {
            string value = m_INIFile.ReadValue("info", "createTimeText");

            // An empty value is turned into null, so callers test for one "absent" case only.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// 获取图像像素与实际长度比
        /// </summary>
        /// <returns></returns>
        public double GetScale()
        {
            string scaleValue = m_INIFile.ReadValue("info", "scale");

            double scale = 1.0;
            // On failure TryParse overwrites scale with 0, so the else branch is what supplies the
            // 1.0 default. A value of "0" parses and returns 0. Parsing uses the current culture.
            if (double.TryParse(scaleValue, out scale))
            {
                return scale;
            }
            else
            {
                return 1.0;
            }
        }


        /// <summary>
        /// 获取扫瞄的物镜倍数
        /// </summary>
        /// <returns></returns>
        public float GetScanObjective()
        {
            string value = m_INIFile.ReadValue("info", "scanlens");

            // An empty value gives 40 without writing anything to the file.
            if (string.IsNullOrEmpty(value))
            {
                return 40.0f;//应该已经变成标准格式了
            }

            float ret = 0.0f;
            float.TryParse(value, out ret);
            // A value that fails to parse, or parses as zero, such as "abc", is replaced in the
            // file by 40 and 40 is returned. Negative values are returned unchanged.
            if (ret == 0.0f)
            {
                //值有问题，设置为40
                SetScanObjective(40.0f);
                ret = 40.0f;
            }

            return ret;
        }

        /// <summary>
        /// 获取Tier的层数
        /// </summary>
        /// <returns></returns>
        public int GetTierCount()
        {
            string tierCountValue = m_INIFile.ReadValue("info", "tierCount");

            int tierCount = 1;
            // A missing value gives 1 through the else branch, because TryParse sets tierCount to
            // 0 on failure. An explicit "0" is returned as 0.
            if (int.TryParse(tierCountValue, out tierCount))
            {
                return tierCount;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// 获取扫瞄Tier的间隔
        /// </summary>
        /// <returns></returns>
        public double GetTierSpace()
        {
            string tierSpacingValue = m_INIFile.ReadValue("info", "tierSpacing");

            double tierSpacing = 0;
            // A missing or non-numeric spacing gives 0.
            if (double.TryParse(tierSpacingValue, out tierSpacing))
            {
                return tierSpacing;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 设置扫瞄物镜倍数
        /// </summary>
        /// <param name="objective"></param>
        public void SetScanObjective(float objective)
        {
            m_INIFile.WriteValue("info", "scanlens", objective.ToString());
        }


        /// <summary>
        /// 获取扫瞄范围
        /// </summary>
        /// <returns>参考坐标下的区域坐标</returns>
        public System.Drawing.RectangleF GetScanRegion()
        {
            System.Drawing.RectangleF scanRegion = System.Drawing.RectangleF.Empty;

            try
            {
                // Each edge falls back to 0 on its own. Width and height are differences of edges,
                // for example left 10 and right 110 give width 100. If right is less than left,
                // the width is negative.
                string  val = m_INIFile.ReadValue("info", "scanRegion_Top");
                float top = 0.0f;
                float.TryParse(val, out top);
                val = m_INIFile.ReadValue("info", "scanRegion_Left");
                float left = 0.0f;
                float.TryParse(val, out left);
                val = m_INIFile.ReadValue("info", "scanRegion_Right");
                float right = 0.0f;
                float.TryParse(val, out right);
                val = m_INIFile.ReadValue("info", "scanRegion_Bottom");
                float bottom = 0.0f;
                float.TryParse(val, out bottom);
                scanRegion = new System.Drawing.RectangleF(left, top, right - left, bottom - top);

                return scanRegion;
            }
            catch
            {
                // Only an exception thrown by ReadValue can get here, because TryParse does not
                // throw on bad text.
                return System.Drawing.RectangleF.Empty;
            }
        }

        public long GetFolderSize()
        {
            try
            {
                long size = 0;
                // The size is read from the separate "folderSize" section, not from "info". It
                // gives 0 when the value is missing or not numeric.
                string str = m_INIFile.ReadValue("folderSize", "size");
                long.TryParse(str, out size);
                return size;
            }
            catch
            {
                return 0;
            }
        }


        /// <summary>
        /// 获取扫瞄机构说明信息
        /// </summary>
        /// <returns></returns>
        public string GetScanMachineInfo()
        {
            return m_INIFile.ReadValue("info", "scanMachineInfo");
        }

        /// <summary>
        /// 获取条码
        /// </summary>
        /// <returns></returns>
        public string GetBarcode()
        {
            return m_INIFile.ReadValue("info", "barcode");
        }

        /// <summary>
        /// 获取兴趣区列表
        /// </summary>
        /// <returns></returns>
        public List<ROI>  GetROIs()
        {
            List<ROI> roiList = new List<ROI>();

            //link=宏观
            //link0=细节
            //link1=细节

            //linknum=一共兴趣区的数目

            int roiCount = 0;
            // linknum is the number of ROIs to collect and is also the condition that ends the
            // scan.
            int.TryParse(m_INIFile.ReadValue("link", "linknum"), out roiCount);
            
            int maxID = 0;
            int.TryParse(m_INIFile.ReadValue("info","maxID"),out maxID);
            if (maxID == 0)
            {
                // With no usable maxID, the upper bound of the scan is guessed as twice the count.
                // For example, linknum 3 scans link0 through link6.
                maxID = roiCount * 2;
            }

            int registedROICount = 0;
            // The bound is inclusive, so the section "link" + maxID is read too. The section named
            // plain "link" is never read by this loop.
            for (int i = 0; i <= maxID; i++)
            {
                string linkName = "link" + i.ToString();

                string x1valueString = m_INIFile.ReadValue(linkName, "x1");

                // A section counts as an ROI only when its x1 key is non-empty, so gaps in the
                // numbering are skipped.
                if (!string.IsNullOrEmpty(x1valueString))
                {
                    ROI roiDetail = ReadROI(linkName, i);

                    roiList.Add(roiDetail);

                    ++registedROICount;
                }

                // This check runs after every section. When linknum is 0 or missing and link0 has
                // no x1, the loop stops after link0 with an empty list.
                if (registedROICount == roiCount)//这里是为了防止 ini不完整，导致下面的配置当成 兴趣区 读取而产生多余兴趣区
                {
                   break;
                }
            }

            return roiList;
        }


        /// <summary>
        /// 删除指定的兴趣区
        /// </summary>
        /// <param name="roiList"></param>
        
        public void DeleteROIs(IList<ROI> roiList)
        {
            // Only the section name in LinkId is passed, with null key and value. linknum is not
            // changed here, so UpdateROICount must be called as well, or GetROIs will keep looking
            // for the old count.
            foreach (ROI roi in roiList)
            {
                m_INIFile.WriteValue(roi.LinkId, null, null);
            }        
        }

        public void UpdateROICount(int roiCount)
        {
            // GetROIs stops once it has found this many ROI sections.
            m_INIFile.WriteValue("link", "linknum", roiCount.ToString());  
        }

        /// <summary>
        /// 更新兴趣区，存在则更新，不存在则创建
        /// </summary>
        /// <param name="roiList"></param>
        public void UpdateROIs(IList<ROI> roiList)
        {
            foreach (ROI roi in roiList)
            {
                // Each ROI is written under its LinkId section. GetROIs finds it later only if
                // LinkId is "link" plus a number no greater than the maxID or linknum * 2 bound.
                WriteROI(roi);
            }
        }

        public ROI ReadROI(string linkName, int linkId)
        {
            int x1 = 0;
            // Every numeric key falls back to 0 when missing or not numeric.
            int.TryParse(m_INIFile.ReadValue(linkName, "x1"), out x1);

            int y1 = 0;
            int.TryParse(m_INIFile.ReadValue(linkName, "y1"), out y1);

            int x2 = 0;
            int.TryParse(m_INIFile.ReadValue(linkName, "x2"), out x2);

            int y2 = 0;
            int.TryParse(m_INIFile.ReadValue(linkName, "y2"), out y2);

            // Lens is parsed as a float but stored as an int in the result, so "2.5" becomes 2.
            float lens = 0.0f;
            float.TryParse(m_INIFile.ReadValue(linkName, "lens"), out lens);

            int width = 0;
            int.TryParse(m_INIFile.ReadValue(linkName, "ImageWidth"), out width);

            int height = 0;
            int.TryParse(m_INIFile.ReadValue(linkName, "ImageHeight"), out height);

            uint rows = 0;
            uint.TryParse(m_INIFile.ReadValue(linkName, "Rows"), out rows);

            uint cols = 0;
            uint.TryParse(m_INIFile.ReadValue(linkName, "Cols"), out cols);

            bool hasPicture = false;
            // The value is upper-cased before comparing, so "yes", "Yes" and "YES" all count as
            // true, and anything else is false.
            hasPicture = m_INIFile.ReadValue(linkName, "picture").ToUpper() == "YES";

            return new ROI()
            {
                LinkId = linkName,
                ID = linkId,
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                Lens = (int)lens,
                ImageWidth = width,
                ImageHeight = height,
                Rows = rows,
                Cols = cols,
                HasPicture = hasPicture
            };
        }

        public void WriteROI(ROI roi)
        {
            // The key names and the "Yes"/"No" picture flag match what ReadROI parses. Lens is
            // written as the integer held in the ROI.
            m_INIFile.WriteValue(roi.LinkId, "x1",roi.X1.ToString());

            m_INIFile.WriteValue(roi.LinkId, "y1", roi.Y1.ToString());

            m_INIFile.WriteValue(roi.LinkId, "x2", roi.X2.ToString());

            m_INIFile.WriteValue(roi.LinkId, "y2", roi.Y2.ToString());


            m_INIFile.WriteValue(roi.LinkId, "lens", roi.Lens.ToString());

            m_INIFile.WriteValue(roi.LinkId, "ImageWidth", roi.ImageWidth.ToString());

            m_INIFile.WriteValue(roi.LinkId, "ImageHeight", roi.ImageHeight.ToString());

            m_INIFile.WriteValue(roi.LinkId, "Rows", roi.Rows.ToString());

            m_INIFile.WriteValue(roi.LinkId, "Cols", roi.Cols.ToString());

            m_INIFile.WriteValue(roi.LinkId, "picture", roi.HasPicture ?"Yes":"No");
        }
    }
}
