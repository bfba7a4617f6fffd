/*
 * Static checks that classify file extensions and decide whether a file or a folder is usable
 * slide data. IsValidFile and IsValidSlide both clear the shared static ErrorMessage and set a
 * resource message when a check fails. Read ErrorMessage right after the call, because the next
 * validation overwrites it. The extension helpers strip a leading dot and compare without regard
 * to case, so ".MDS", "mds" and ".Mds" are treated alike.
 */
using System;
using System.IO;
using Syvator.DigitalSlide.Properties;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片格式，如.mds格式，以文件为单位
    /// </summary>
    public class SlideFormat
    {
        /// <summary>
        /// 切片文件附加扩展名
        /// </summary>
        private static string[] m_FileExtensions = new string[] {
			"mds", "mi2", "txt", "bmp", "jpg", "jpeg", "doc", "docx", "ini" //切片有关文件的附加扩展名
		};

        /// <summary>
        /// 非法扩展名
        /// </summary>
        private static string[] m_IllegalExtensions = new string[] {
			"exe"
		};

        /// <summary>
        /// Extensions that mark a main slide data file. They are stored without a dot because the
        /// comparisons trim the dot from the input.
        /// </summary>
        private static string[] m_DigitalFileExtensions = new string[] {
			"mds", "mi2"
		};


        /// <summary>
        /// 获取验证时的错误消息
        /// </summary>
        public static string ErrorMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否是切片主资料文件,如mds、mi2
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool IsMainDataFile(string fileName)
        {
            // GetExtension keeps the dot, so for example "glass.MI2" gives ".MI2", which matches
            // "mi2" after trimming and ignoring case.
            string extension = System.IO.Path.GetExtension(fileName);

            // A name with no extension, such as a bare folder name "glass", is never a main data
            // file.
            if (string.IsNullOrEmpty(extension)) { return false; }

            if (IsDigitalFileExtension(extension))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 是否是切片资料扩展名
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        private static bool IsDigitalFileExtension(string extension)
        {
            foreach (string ext in m_DigitalFileExtensions)
            {
                // The third argument of string.Compare turns on case-insensitive comparison, so
                // "MDS" equals "mds".
                if (string.Compare(ext, extension.TrimStart('.'), true) == 0) { return true; }
            }

            return false;
        }

        /// <summary>
        /// 是否是合法数据文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool IsValidFile(FileInfo file)
        {
            ErrorMessage = string.Empty;

            // The checks run in a fixed order, and only the first failure's message is kept.
            if (!file.Exists)
            {
                ErrorMessage = Resources.ErrorFileNotFound;
                return false;
            }

            // Any file with the Hidden attribute is rejected, even if its extension is allowed.
            if ((file.Attributes & FileAttributes.Hidden) > 0)
            {
                ErrorMessage = Resources.ErrorFileHidden;
                return false;
            }

            // FileInfo.Extension includes the dot, for example ".EXE", which matches "exe" once
            // the dot is trimmed and case is ignored.
            if (IsIllegalExtension(file.Extension))
            {
                ErrorMessage = Resources.ErrorFileNotSupport;
                return false;
            }

            return true;
        }

        /// <summary>
        /// 是否是合法切片
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static bool IsValidSlide(DirectoryInfo dir)
        {
            ErrorMessage = string.Empty;

            // System or hidden folders are rejected without setting ErrorMessage, so it stays
            // empty for this failure.
            if ((dir.Attributes & FileAttributes.System) > 0 ||
                (dir.Attributes & FileAttributes.Hidden) > 0)
            {
                return false;
            }

            // The pattern matches any extension that starts with "m", such as .mds and .mi2, and
            // also unrelated files such as .mp4.
            FileInfo[] dataFiles = dir.GetFiles("*.m??");   //文件
            if (dataFiles == null || dataFiles.Length == 0)
            {
                ErrorMessage = Resources.ErrorSlideFormat;
                return false;
            }

            //虽然找到了.mds、.mi2
            string iniName = System.IO.Path.Combine(dir.FullName, "info.ini");

            // A folder counts as a slide only when it also has info.ini directly inside it. Both
            // this check and the data file check must pass.
            if (!File.Exists(iniName))
            {
                ErrorMessage = Resources.ErrorSlideFormat;
                return false;
            }

            return true;
        }
        /// <summary>
        /// 是否是非法扩展名
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        private static bool IsIllegalExtension(string ext)
        {
            foreach (string extension in m_IllegalExtensions)
            {
                if (string.Compare(extension, ext.TrimStart('.'), true) == 0) { return true; }
            }

            return false;
        }
    }
}
