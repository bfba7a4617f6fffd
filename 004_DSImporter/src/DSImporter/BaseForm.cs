using System.Windows.Forms;

namespace DSImporter
{
    /// <summary>
    /// 导入程序窗体的基类：固定大小、居中显示的对话框
    /// </summary>
    public class BaseForm : Form
    {
        /// <summary>
        /// A fixed border and no minimize or maximize boxes keep the dialog at its designed size.
        /// It is also kept off the taskbar.
        /// </summary>
        public BaseForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
        }
    }
}
