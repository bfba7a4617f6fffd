using System.IO;

namespace Syvator.DigitalSlide
{
    public class SlideNameParser
    {
        /// <summary>
        /// 获得切片名信息
        /// </summary>
        /// <param name="filePath">切片路径 glass.mds或glass或glass.mi2</param>
        /// <returns></returns>
        public static SlideNameInfo GetSlideNames(string filePath)
        {
            SlideNameInfo result = new SlideNameInfo();

            //如果glass.mds
            if (File.Exists(filePath))
            {
                // For example, "D:\\a\\glass.mds" takes this branch.
                FileInfo fileInfo = new FileInfo(filePath);
                //dir
                result.DataFileName = filePath;
                // SlideDirName is the folder that contains the file, for example "D:\\a".
                result.SlideDirName = fileInfo.DirectoryName;

                //slideName
                result.SlideName = Path.GetFileNameWithoutExtension(fileInfo.Name);

                // The metadata folder name keeps the full file name with its extension, for
                // example "glass.mds.dsmeta", so "glass.mds" and "glass.mi2" in the same folder
                // get separate folders.
                string slideDir = Path.Combine(fileInfo.DirectoryName, fileInfo.Name + ".dsmeta");
                if (!Directory.Exists(slideDir))
                {
                    // Calling this parser can therefore create a folder on disk, and it fails if
                    // that folder cannot be created.
                    Directory.CreateDirectory(slideDir);
                }

                result.SlideDataDir = slideDir;
                result.InfoIniName = Path.Combine(slideDir, "info.ini");
                result.NotesName = Path.Combine(slideDir, "Notes");
                result.ImageAdjustment = Path.Combine(slideDir, "ImageAdjustment.xml");
                result.CaseDirName = Path.Combine(slideDir, "case");
                // FileInfo.Extension includes the leading dot, for example ".mds", and the folder
                // branch stores it the same way.
                result.DataFileExtension = fileInfo.Extension;
                // Only this branch sets IsOneFile, so for a slide folder it keeps its default of
                // false.
                result.IsOneFile = true;
            }
            //如果需要切片目录
            else if (Directory.Exists(filePath))
            {
                DirectoryInfo slideDir = new DirectoryInfo(filePath);
                result.SlideDirName = slideDir.FullName;
                // In a slide folder the data folder is the slide folder itself, so both properties
                // hold the same path.
                result.SlideDataDir = slideDir.FullName;
                result.SlideName = slideDir.Name;

                //找到切片数据文件
                FileInfo[] dataFiles = slideDir.GetFiles("*.m??");   //文件

                // .ndpi files are searched only when no file matches "*.m??".
                if (dataFiles == null || dataFiles.Length == 0)
                {
                    dataFiles = slideDir.GetFiles("*.ndpi");   //文件
                }

                if (dataFiles != null && dataFiles.Length > 0)
                {                  
                     // When several files match, the first element returned by GetFiles is used.
                     result.DataFileName = dataFiles[0].FullName;
                     result.DataFileExtension = dataFiles[0].Extension;
                     // These paths are set only after a data file is found. Otherwise the method
                     // throws before returning.
                     result.InfoIniName = Path.Combine(slideDir.FullName, "info.ini");
                     result.NotesName = Path.Combine(slideDir.FullName, "Notes");
                     result.ImageAdjustment = Path.Combine(slideDir.FullName, "ImageAdjustment.xml");
                     result.CaseDirName = Path.Combine(slideDir.FullName, "case");
                }
                else
                {
                    throw new SlidePathException(filePath + " No mds or mi2 or ndpi file");
                }
            }
            else
            {
                // Paths that are neither an existing file nor an existing folder end here.
                throw new SlidePathException(filePath + " not exists");
            }

            return result;
        }
    }

    /// <summary>
    /// 切片文件名信息
    /// </summary>
    public class SlideNameInfo
    {
        /// <summary>
        /// 切片名
        /// </summary>
        public string SlideName { get; set; }

        /// <summary>
        /// 数据文件名
        /// 
        /// mds格式包括目录名
        /// </summary>
        public string DataFileName { get; set; }


        /// <summary>
        /// 数据文件扩展名
        /// 切片目录不包括点
        /// </summary>
        public string DataFileExtension { get; set; }

        /// <summary>
        /// 单个文件格式,目前只有mds一个文件格式
        /// </summary>
        public bool IsOneFile { get; set; }

        /// <summary>
        /// 切片文件路径名
        /// mds格式时也是包括文件名; 目录格式则不包括文件名(没文件名)
        /// 
        /// 使路径统一，保存以后增强特性简化算法
        /// </summary>
        public string SlideDirName { get; set; }

        /// <summary>
        /// 切片数据主目录
        /// 
        /// *.mds格式是*.mds.dsmeta
        /// 目录格式中是除去Image的其它目录如case、Notes等
        /// </summary>
        public string SlideDataDir { get; set; }

        /// <summary>
        /// case目录
        /// </summary>
        public string CaseDirName { get; set; }

        /// <summary>
        /// 配置文件名
        /// </summary>
        public string InfoIniName { get; set; }

        /// <summary>
        /// 笔记文件夹名
        /// </summary>
        public string NotesName { get; set; }

        /// <summary>
        /// 用户手动的调整数据文件
        /// </summary>
        public string ImageAdjustment { get; set; }
    }
}
