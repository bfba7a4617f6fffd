/*
 * Wizard page for exporting a single slide into a new slide at a chosen objective. It lists the
 * objectives allowed by the scan objective and proposes the source name plus "_new" as the new
 * name. The proposed folder comes from the last export path, or else the source slide's parent
 * folder. All-tier export is offered for 3D slides. Next validates the name and folder, creates
 * the new slide's directory, and records the objective, tier flag and paths in the task before
 * moving to the new-slide exporting page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DSCommon;

namespace DSExporter.Forms
{
    /// <summary>
    /// 设置新切片的放大倍数、名称与文件夹
    /// </summary>
    public partial class UcSelectObjective : UserControlBase
    {
        /// <summary>
        /// 可选的放大倍数
        /// </summary>
        private static readonly int[] Objectives = new int[] { 1, 2, 4, 5, 10, 20, 40, 60, 100 };

        public UcSelectObjective()
        {
            InitializeComponent();
        }

        public UcSelectObjective(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcSelectObjective_Title;
            Desc = Properties.Resources.UcSelectObjective_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            // This page needs SingleDSInfo to be set; the objective list and the tier option both
            // read it.
            DSInfo dsInfo = m_Task.SingleDSInfo;
            cbObjective.Items.Clear();
            foreach (int objective in GetObjectives(dsInfo.ScanObjective))
            {
                cbObjective.Items.Add(objective);
            }
            int index = -1;
            if (m_Task.ExportObjective != null)
            {
                index = cbObjective.Items.IndexOf(m_Task.ExportObjective.Value);
            }
            // A previous objective is reselected if it is still listed; otherwise the last entry,
            // the scan objective, is chosen, e.g. scan 40 with a previous 60 selects 40.
            cbObjective.SelectedIndex = index >= 0 ? index : cbObjective.Items.Count - 1;

            txtSlideName.Text = dsInfo.SlideName + "_new";
            txtFolder.Text = GetDefaultFolder();

            chkAllTier.Visible = dsInfo.Is3D;
            chkAllTier.Checked = m_Task.ExportAllTier;
        }

        /// <summary>
        /// 不大于扫描倍数的可选倍数,扫描倍数本身也可选
        /// </summary>
        /// <param name="scanObjective">扫描倍数</param>
        /// <returns>从小到大的倍数</returns>
        public static int[] GetObjectives(float scanObjective)
        {
            // Rounded and at least 1: 19.6 gives 20, and 0.5 rounds to even 0 and so becomes 1.
            int maxObjective = Math.Max(1, (int)Math.Round(scanObjective));
            List<int> objectives = new List<int>();
            foreach (int objective in Objectives)
            {
                // Strictly less than, so the scan objective is not added twice; scan 40 gives
                // {1,2,4,5,10,20,40} and scan 25 gives {1,2,4,5,10,20,25}.
                if (objective < maxObjective)
                {
                    objectives.Add(objective);
                }
            }
            objectives.Add(maxObjective);
            return objectives.ToArray();
        }

        /// <summary>
        /// 检查新切片的文件夹与名称
        /// </summary>
        /// <param name="folder">保存新切片的文件夹</param>
        /// <param name="slideName">新切片名称</param>
        /// <returns>错误信息,可用时为null</returns>
        public static string CheckNewSlide(string folder, string slideName)
        {
            // The name becomes a directory name, so it must be non-empty and free of invalid
            // file-name characters.
            if (string.IsNullOrEmpty(slideName) || slideName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return Properties.Resources.UcSelectObjective_EnterSlideName;
            }
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return Properties.Resources.UcSelectExportPath_MsgSelectFoler;
            }
            string slidePath = Path.Combine(folder, slideName);
            // A file with that name or a non-empty directory is refused; an existing empty
            // directory is accepted and reused.
            if (File.Exists(slidePath)
                || (Directory.Exists(slidePath) && Directory.GetFileSystemEntries(slidePath).Length > 0))
            {
                return Properties.Resources.UcSelectObjective_SlideExists;
            }
            return null;
        }

        public override UserControlBase Next()
        {
            string folder = txtFolder.Text.Trim();
            string slideName = txtSlideName.Text.Trim();
            string error = CheckNewSlide(folder, slideName);
            if (error != null)
            {
                MsgBox.ShowError(error);
                return null;
            }

            string slidePath = Path.Combine(folder, slideName);
            // The directory is created before the export page runs; CreateDirectory does nothing
            // if it already exists.
            Directory.CreateDirectory(slidePath);
            // The cast works because the combo items were added as boxed ints.
            m_Task.ExportObjective = (int)cbObjective.SelectedItem;
            m_Task.ExportAllTier = m_Task.SingleDSInfo.Is3D && chkAllTier.Checked;
            m_Task.DestPath = slidePath;
            // The parent folder, not the slide directory, is remembered, so GetDefaultFolder
            // proposes it next time.
            m_Task.LastExportPath = folder;
            m_NextControl = new UcExportingToNewSlide();
            return m_NextControl;
        }

        private string GetDefaultFolder()
        {
            string folder = m_Task.LastExportPath;
            // A remembered path that is not an existing directory is treated as a file, and its
            // folder is used.
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                folder = Path.GetDirectoryName(folder);
            }
            // Falls back to the first source's parent folder only for local paths. TrimEnd drops a
            // trailing separator so "D:\slides\S001\" gives "D:\slides"; the result can still be
            // null or empty.
            if ((string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                && m_Task.SourcePathes.Length > 0 && !SlideUrl.IsNetUrl(m_Task.SourcePathes[0]))
            {
                folder = Path.GetDirectoryName(Path.GetFullPath(m_Task.SourcePathes[0]).TrimEnd(Path.DirectorySeparatorChar));
            }
            return folder;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Properties.Resources.UcSelectExportPath_MsgSelectFoler;
                dialog.SelectedPath = txtFolder.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFolder.Text = dialog.SelectedPath;
                }
            }
        }
    }
}
