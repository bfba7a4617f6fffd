using System;
using System.Configuration;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 以附件的形式通过邮件发送导出的文件
    /// </summary>
    public partial class UcSendByMail : UserControlBase
    {
        public UcSendByMail()
        {
            InitializeComponent();
        }

        protected override void InitDefaultValue()
        {
            base.InitDefaultValue();
            CanBack = false;
            Title = Properties.Resources.UcSendByMail_Title;
            Desc = Properties.Resources.UcSendByMail_TitleDesc;
        }

        protected override void SetTaskDefaultValue()
        {
            // When SlideNames is null, the subject keeps its current text.
            if (m_Task.SlideNames != null)
            {
                txtSubject.Text = string.Join(", ", m_Task.SlideNames);
            }
            lstAttachments.Items.Clear();
            foreach (string filePath in m_Task.ExportedFileList)
            {
                lstAttachments.Items.Add(Path.GetFileName(filePath));
            }
        }

        /// <summary>
        /// If sending fails, the error is shown and the control stays open so the user can retry.
        /// Only a successful send closes the form.
        /// </summary>
        public override UserControlBase Next()
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                SendMail(txtTo.Text.Trim(), txtSubject.Text, txtBody.Text);
            }
            catch (Exception ex)
            {
                MsgBox.ShowError(ex.Message);
                return null;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // Success depends only on whether files were exported, so a mail sent with no
            // attachments still reports Failed.
            ExportResult.Result = m_Task.ExportedFileList.Count > 0 ? ReturnFlags.Success : ReturnFlags.Failed;
            CloseForm();
            return null;
        }

        /// <summary>
        /// 通过配置文件中的SMTP服务器发送邮件
        /// </summary>
        /// <param name="to">收件人,多个时以逗号分隔</param>
        /// <param name="subject">主题</param>
        /// <param name="body">正文</param>
        private void SendMail(string to, string subject, string body)
        {
            string server = ConfigurationManager.AppSettings["SmtpServer"];
            // A missing or non-numeric SmtpPort setting makes int.Parse throw; Next catches it and
            // shows it as an error.
            int port = int.Parse(ConfigurationManager.AppSettings["SmtpPort"]);
            string from = ConfigurationManager.AppSettings["MailFrom"];

            // Disposing the message also disposes its attachments, which releases the exported
            // files it opened.
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(from);
                // To may hold several addresses separated by commas; an empty or malformed address
                // throws here before anything is sent.
                message.To.Add(to);
                message.Subject = subject;
                message.Body = body;
                foreach (string filePath in m_Task.ExportedFileList)
                {
                    message.Attachments.Add(new Attachment(filePath));
                }

                using (SmtpClient client = new SmtpClient(server, port))
                {
                    client.Send(message);
                }
            }
        }
    }
}
