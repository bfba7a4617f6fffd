/*
 * Builds the list of folders and files inside one slide folder so that they can be packed. The
 * constructor checks that the folder exists and reads the Guid from its info.ini through SlideINI.
 * It then walks the whole folder tree, recording each folder and file with its path inside the
 * package and adding up the file sizes. GetROIs reads from the same SlideINI instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片文件夹，列出切片包含的文件夹和文件，用于打包
    /// </summary>
    public class Slide
    {
        /// <summary>
        /// 切片配置文件
        /// </summary>
        private SlideINI m_SlideIni;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="slidePath">切片文件夹路径</param>
        public Slide(string slidePath)
        {
            DirectoryInfo dir = new DirectoryInfo(slidePath);
            // A missing folder throws before any property is set, so no half-filled Slide is ever
            // returned.
            if (!dir.Exists)
            {
                throw new SlideNotFoundException();
            }
            LocalPath = dir.FullName;
            Name = dir.Name;
            m_SlideIni = new SlideINI(Path.Combine(LocalPath, "info.ini"));
            Guid = m_SlideIni.GetGuid();
            // Both lists must exist before AddDir runs, because AddDir only appends to them.
            SlideDirs = new List<SlideDir>();
            SlideFiles = new List<SlideFile>();
            // The root's path inside the package is its own name, and children add "/" plus their
            // name. For example, folder S1 gives "S1", its file a.jpg gives "S1/a.jpg", and its
            // subfolder link0 gives "S1/link0", with "/" on every platform.
            AddDir(dir, Name);
        }

        /// <summary>
        /// 切片Guid
        /// </summary>
        public string Guid { get; private set; }

        /// <summary>
        /// 切片名（文件夹名）
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 切片文件夹完整路径
        /// </summary>
        public string LocalPath { get; private set; }

        /// <summary>
        /// 所有文件的总长度
        /// </summary>
        public long SlideLength { get; private set; }

        /// <summary>
        /// 切片文件夹及其子文件夹
        /// </summary>
        public List<SlideDir> SlideDirs { get; private set; }

        /// <summary>
        /// 切片中的所有文件
        /// </summary>
        public List<SlideFile> SlideFiles { get; private set; }

        /// <summary>
        /// 获取兴趣区列表
        /// </summary>
        /// <returns></returns>
        public List<ROI> GetROIs()
        {
            // Reads from the info.ini loaded in the constructor and adds no caching of its own.
            return m_SlideIni.GetROIs();
        }

        /// <summary>
        /// 递归加入文件夹和文件
        /// </summary>
        /// <param name="dir">文件夹</param>
        /// <param name="relativePath">包内相对路径</param>
        private void AddDir(DirectoryInfo dir, string relativePath)
        {
            // Each folder is added before its files and subfolders, so SlideDirs lists every
            // parent ahead of its children.
            SlideDirs.Add(new SlideDir() { Name = dir.Name, FullPath = dir.FullName, LastWriteTime = dir.LastWriteTime, RelativePath = relativePath });
            foreach (FileInfo file in dir.GetFiles())
            {
                SlideFiles.Add(new SlideFile() { Name = file.Name, FullPath = file.FullName, LastWriteTime = file.LastWriteTime, Length = file.Length, RelativePath = relativePath + "/" + file.Name });
                // The total starts at 0 and is never reset, so it sums every file found anywhere
                // in the recursion.
                SlideLength += file.Length;
            }
            foreach (DirectoryInfo subDir in dir.GetDirectories())
            {
                AddDir(subDir, relativePath + "/" + subDir.Name);
            }
        }
    }
}
