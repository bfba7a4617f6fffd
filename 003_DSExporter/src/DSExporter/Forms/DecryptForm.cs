/*
 * Asks for the password of an encrypted slide. The caller passes a check delegate; OK closes the
 * dialog with DialogResult.OK only when the check accepts the typed text. Otherwise an error is
 * shown and the text is selected for retyping, and Password returns the typed text afterwards.
 */
using System;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 输入加密切片的密码
    /// </summary>
    public partial class DecryptForm : Form
    {
        /// <summary>
        /// Assigned only by the two-argument constructor and called on every OK click.
        /// </summary>
        private Func<string, bool> m_Check;

        public DecryptForm()
        {
            InitializeComponent();
        }

        /// <param name="slideName">切片名</param>
        /// <param name="check">验证密码,正确时为true</param>
        public DecryptForm(string slideName, Func<string, bool> check)
            : this()
        {
            lblSlideName.Text = slideName;
            m_Check = check;
        }

        /// <summary>
        /// 输入的密码
        /// </summary>
        public string Password
        {
            get { return txtPassword.Text; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_Check(txtPassword.Text))
            {
                // On a modal dialog, setting DialogResult closes the form and returns this value
                // from ShowDialog.
                DialogResult = DialogResult.OK;
                return;
            }

            lblError.Text = Properties.Resources.DecryptForm_PasswordError;
            txtPassword.SelectAll();
            txtPassword.Focus();
        }
    }
}
