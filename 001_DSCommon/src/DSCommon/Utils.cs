using System;
using System.Drawing;
using Syvator.DigitalSlide;


namespace DSCommon
{
    public static class Utils
    {
        public static Rectangle CropROI(this Rectangle subRect, Size parentSize)
        {
            Rectangle szResult = subRect;
            if (subRect.X < 0)
            {
                szResult.X = 0;
                szResult.Width = subRect.Width + subRect.X;
            }
            if (subRect.Y < 0)
            {
                szResult.Y = 0;
                szResult.Height = subRect.Height + subRect.Y;
            }
            szResult.Width = szResult.Right > parentSize.Width ? parentSize.Width - szResult.X : szResult.Width;
            szResult.Height = szResult.Bottom > parentSize.Height ? parentSize.Height - szResult.Y : szResult.Height;
            return szResult;
        }



        /// <summary>
        /// 解析字符串，如1159x950，得到一个宽高为1159x950的size
        /// </summary>
        /// <param name="sizeStr"></param>
        /// <returns></returns>
        public static Size ParseSize(string sizeStr)
        {
            Size sz = Size.Empty;
            string[] splited = sizeStr.Split('x');
            sz.Width = int.Parse(splited[0]);
            sz.Height = int.Parse(splited[1]);
            return sz;
        }

        public static Rectangle ParseRegion(string regionStr)
        {
            Rectangle region = Rectangle.Empty;
            if (!string.IsNullOrEmpty(regionStr))
            {
                string newStr = regionStr.Replace('(', ' ');
                newStr = newStr.Replace(')', ' ');
                string[] splited = newStr.Split(',');//"(13568,69192,15196,70263)"
                region.X = int.Parse(splited[0]);
                region.Y = int.Parse(splited[1]);
                region.Width = int.Parse(splited[2]) - region.X;
                region.Height = int.Parse(splited[3]) - region.Y;
            }
            return region;
        }
    }
}
