/*
 * Wizard page for the save-to-disk route: it takes an output file path for a single slide, or a
 * folder for a batch. It prefills the box from the task's last export path and validates the entry
 * on Next. Before going on, it asks whether to replace any target that already exists. It then
 * stores the path in the task and moves to the exporting page chosen by slide format. The static
 * helpers derive the file extension and the per-slide file names, and both the browse dialog and
 * the existence check reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 选择输出路径:单张切片为文件名,批量为文件夹
    /// </summary>
    public partial class UcSelectExportPath : UserControlBase
    {
        public UcSelectExportPath()
        {
            InitializeComponent();
        }

        public UcSelectExportPath(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcSelectExportPath_Title;
            Desc = Properties.Resources.UcSelectExportPath_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            // LastExportPath may hold a file (single export) or a folder (batch); e.g.
            // "D:\out\a.jpg", which is not a directory, is reduced to "D:\out".
            string lastPath = m_Task.LastExportPath;
            string folder = null;
            if (!string.IsNullOrEmpty(lastPath))
            {
                folder = Directory.Exists(lastPath) ? lastPath : Path.GetDirectoryName(lastPath);
            }
            // If the remembered folder no longer exists, the box is left empty and the user must
            // type or browse.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                txtPath.Text = string.Empty;
            }
            else if (m_Task.IsBatch)
            {
                txtPath.Text = folder;
            }
            else
            {
                // For a single slide, the folder is joined with the first default file name, e.g.
                // "D:\out" and "S001.jpg" give "D:\out\S001.jpg".
                txtPath.Text = Path.Combine(folder, GetExportFileNames(m_Task)[0]);
            }
        }

        public override UserControlBase Next()
        {
            string path = txtPath.Text.Trim();
            string error = CheckExportPath(path, m_Task.IsBatch);
            if (error != null)
            {
                MsgBox.ShowError(error);
                return null;
            }

            // Declining the replace prompt returns null, which keeps the wizard on this page.
            if (ExistsExportFile(path) && !MsgBox.ShowQuestion(Properties.Resources.Message_Replace))
            {
                return null;
            }

            m_Task.DestPath = path;
            // The path is remembered so the next run of the wizard starts from the same place.
            m_Task.LastExportPath = path;
            m_NextControl = UcSelectTaskType.CreateExportingControl();
            return m_NextControl;
        }

        /// <summary>
        /// 检查输出路径
        /// </summary>
        /// <param name="path">输出路径</param>
        /// <param name="isFolder">批量时为文件夹,否则为文件名</param>
        /// <returns>错误信息,路径可用时为null</returns>
        public static string CheckExportPath(string path, bool isFolder)
        {
            // For a batch, only the folder's existence is checked; the file names inside it come
            // from GetExportFileNames.
            if (isFolder)
            {
                if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                {
                    return Properties.Resources.UcSelectExportPath_MsgSelectFoler;
                }
                return null;
            }

            if (string.IsNullOrEmpty(path))
            {
                return Properties.Resources.UcSelectExportPath_MsgSelectPath;
            }
            // The invalid-character check comes first, and || stops there, because the later Path
            // calls throw ArgumentException on such characters. The checks also reject a path
            // ending in a separator (empty file name), an existing directory, and a parent folder
            // that does not exist. GetFullPath resolves a relative path against the current
            // directory.
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0
                || Path.GetFileName(path).Length == 0
                || Path.GetFileName(path).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
                || Directory.Exists(path)
                || !Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
            {
                return Properties.Resources.UcSelectExportPath_MsgFileNameError;
            }
            return null;
        }

        /// <summary>
        /// 导出文件的扩展名
        /// </summary>
        /// <param name="task">导出任务</param>
        /// <returns>不含点的扩展名</returns>
        public static string GetFileExtension(ExportTask task)
        {
            // ROI export always gives "dsx" and every other non-image format gives "ds". Only
            // SlideToImage looks at the image format, where Jpeg and any unlisted value give
            // "jpg".
            if (task.SlideFormat == ExportSlideFormat.ROI)
            {
                return "dsx";
            }
            if (task.SlideFormat != ExportSlideFormat.SlideToImage)
            {
                return "ds";
            }
            switch (task.ImageFormat)
            {
                case ImageFormat.Jpeg2000:
                    return "jp2";
                case ImageFormat.SVS:
                    return "svs";
                case ImageFormat.TIFF:
                    return "tif";
                default:
                    return "jpg";
            }
        }

        /// <summary>
        /// 导出到文件夹时各切片的文件名
        /// </summary>
        /// <param name="task">导出任务</param>
        /// <returns>含扩展名的文件名</returns>
        public static string[] GetExportFileNames(ExportTask task)
        {
            string extension = GetFileExtension(task);
            List<string> fileNames = new List<string>();
            for (int i = 0; i < task.SourcePathes.Length; i++)
            {
                string name;
                // Slide names are used only for image export, and only while the index is within
                // SlideNames. Other entries use the last segment of the source path, e.g.
                // "D:\slides\S001" gives "S001".
                if (task.SlideFormat == ExportSlideFormat.SlideToImage && task.SlideNames != null && i < task.SlideNames.Length)
                {
                    name = task.SlideNames[i];
                }
                else
                {
                    name = new DirectoryInfo(task.SourcePathes[i]).Name;
                }
                fileNames.Add(name + "." + extension);
            }
            return fileNames.ToArray();
        }

        private bool ExistsExportFile(string path)
        {
            // For a single slide the path is the file itself; for a batch, the first existing
            // target file is enough to trigger the single replace prompt.
            if (!m_Task.IsBatch)
            {
                return File.Exists(path);
            }
            foreach (string fileName in GetExportFileNames(m_Task))
            {
                if (File.Exists(Path.Combine(path, fileName)))
                {
                    return true;
                }
            }
            return false;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (m_Task.IsBatch)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    dialog.Description = Properties.Resources.UcSelectExportPath_MsgSelectFoler;
                    dialog.SelectedPath = txtPath.Text;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        txtPath.Text = dialog.SelectedPath;
                    }
                }
            }
            else
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    string extension = GetFileExtension(m_Task);
                    dialog.Title = Properties.Resources.UcSelectExportPath_MsgSelectPath;
                    dialog.DefaultExt = extension;
                    // The filter "*.jp2|*.jp2" (for example) lists only files with the chosen
                    // extension.
                    dialog.Filter = "*." + extension + "|*." + extension;
                    // The dialog's own overwrite prompt is off because Next asks once for all
                    // targets.
                    dialog.OverwritePrompt = false;
                    dialog.FileName = string.IsNullOrEmpty(txtPath.Text) ? GetExportFileNames(m_Task)[0] : txtPath.Text;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        txtPath.Text = dialog.FileName;
                    }
                }
            }
        }
    }
}
