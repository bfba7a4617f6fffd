/*
 * Wizard page for the FTP server, port, user name and password, prefilled from the task's earlier
 * FtpInfo or from a new one. Next requires a server name and tries a login synchronously under a
 * wait cursor. Only if that login succeeds does it store the settings in the task, point the
 * export destination at the user temp folder, and move to the exporting page.
 */
using System;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 设置FTP登录参数
    /// </summary>
    public partial class UcSelectFtp : UserControlBase
    {
        public UcSelectFtp()
        {
            InitializeComponent();
        }

        public UcSelectFtp(UserControlBase preCtrl)
            : base(preCtrl)
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            Title = Properties.Resources.UcSelectFtp_Title;
            Desc = Properties.Resources.UcSelectFtp_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            FtpInfo ftp = m_Task.Ftp ?? new FtpInfo();
            txtServer.Text = ftp.Server;
            // Clamping keeps NumericUpDown from throwing ArgumentOutOfRangeException on a stored
            // port outside its range; a port below Minimum becomes Minimum.
            nudPort.Value = Math.Max(nudPort.Minimum, Math.Min(nudPort.Maximum, ftp.Port));
            txtUserName.Text = ftp.UserName;
            txtPassword.Text = ftp.Password;
        }

        public override UserControlBase Next()
        {
            // The settings are built in a new object, so the task keeps its previous FtpInfo if
            // validation or login fails.
            FtpInfo ftp = new FtpInfo();
            ftp.Server = txtServer.Text.Trim();
            ftp.Port = (int)nudPort.Value;
            ftp.UserName = txtUserName.Text.Trim();
            // The password is not trimmed, since leading or trailing spaces may belong to it.
            ftp.Password = txtPassword.Text;
            if (string.IsNullOrEmpty(ftp.Server))
            {
                MsgBox.ShowError(Properties.Resources.UcSelectFtp_MsgFtp);
                return null;
            }

            Cursor = Cursors.WaitCursor;
            bool isLogin = ftp.Login();
            Cursor = Cursors.Default;
            if (!isLogin)
            {
                MsgBox.ShowError(Properties.Resources.UcSelectFtp_LoginFailed);
                return null;
            }

            m_Task.Ftp = ftp;
            // Exports for this route are written to the user temp folder instead of a chosen path.
            m_Task.DestPath = CommonPath.UserTempPath;
            m_NextControl = UcSelectTaskType.CreateExportingControl();
            return m_NextControl;
        }
    }
}
