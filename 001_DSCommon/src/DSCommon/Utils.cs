/*
 * Rectangle and Size helpers: clipping a rectangle to a parent size, and parsing size and region
 * strings.
 */
using System;
using System.Drawing;
using Syvator.DigitalSlide;


namespace DSCommon
{
    public static class Utils
    {
        /// <summary>
        /// Clips subRect to the area from 0 to parentSize. For (-10,5,50,20) in 30x30, X becomes 0
        /// and Width 40; then Right 40 exceeds 30, so Width becomes 30, giving (0,5,30,20).
        /// </summary>
        public static Rectangle CropROI(this Rectangle subRect, Size parentSize)
        {
            Rectangle result = subRect;
            if (subRect.X < 0)
            {
                result.X = 0;
                result.Width = subRect.Width + subRect.X;
            }
            if (subRect.Y < 0)
            {
                result.Y = 0;
                result.Height = subRect.Height + subRect.Y;
            }
            result.Width = result.Right > parentSize.Width ? parentSize.Width - result.X : result.Width;
            result.Height = result.Bottom > parentSize.Height ? parentSize.Height - result.Y : result.Height;
            return result;
        }



        /// <summary>
        /// 解析字符串，如1159x950，得到一个宽高为1159x950的size
        /// </summary>
        /// <param name="sizeStr"></param>
        /// <returns></returns>
        public static Size ParseSize(string sizeStr)
        {
            Size sz = Size.Empty;
            // Splits on lowercase x only. Input without it throws IndexOutOfRangeException at
            // parts[1], and a null sizeStr throws as well.
            string[] parts = sizeStr.Split('x');
            sz.Width = int.Parse(parts[0]);
            sz.Height = int.Parse(parts[1]);
            return sz;
        }

        public static Rectangle ParseRegion(string regionStr)
        {
            Rectangle region = Rectangle.Empty;
            if (!string.IsNullOrEmpty(regionStr))
            {
                // Parentheses become spaces, which int.Parse accepts around the digits. The sample
                // yields X 13568, Y 69192, Width 1628 and Height 1071.
                string newStr = regionStr.Replace('(', ' ');
                newStr = newStr.Replace(')', ' ');
                string[] parts = newStr.Split(',');//"(13568,69192,15196,70263)"
                region.X = int.Parse(parts[0]);
                region.Y = int.Parse(parts[1]);
                region.Width = int.Parse(parts[2]) - region.X;
                region.Height = int.Parse(parts[3]) - region.Y;
            }
            return region;
        }
    }
}
