/*
 * Wraps MessageBox.Show with a fixed "DSExporter" caption for error, information and yes/no
 * prompts; ShowQuestion returns true only for Yes.
 */
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 消息框
    /// </summary>
    public static class MsgBox
    {
        private const string Caption = "DSExporter";

        /// <summary>
        /// 显示错误
        /// </summary>
        public static void ShowError(string text)
        {
            MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        public static void ShowInfo(string text)
        {
            MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 询问,选是时为true
        /// </summary>
        public static bool ShowQuestion(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
