/*
 * Base for the wizard's pages: each page holds a title, a description and Back/Next/Cancel flags,
 * and every setter raises StateChanged so the host can refresh its header and buttons. All pages
 * share one static ExportTask. Pages fill their controls from it in SetTaskDefaultValue when they
 * load, and the password helpers write an accepted password back into it. Pages form a chain: each
 * keeps the page before it from its constructor and returns the page after it from Next.
 * CloseForm, PerformNext and ShowExportStatus reach the host form through FindForm.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DSCommon;
using Syvator.DigitalSlide;

namespace DSExporter.Forms
{
    /// <summary>
    /// 向导页基类
    /// </summary>
    public class UserControlBase : UserControl
    {
        #region 字段
        /// <summary>
        /// 所有向导页共享的导出任务
        /// </summary>
        protected static ExportTask m_Task;

        /// <summary>
        /// 下一页
        /// </summary>
        protected UserControlBase m_NextControl;

        /// <summary>
        /// 上一页
        /// </summary>
        protected UserControlBase m_PreviousControl;

        /// <summary>
        /// 导出失败的切片
        /// </summary>
        protected List<string> m_ErrorList = new List<string>();

        /// <summary>
        /// Backing fields for the public properties; as private fields they are written only
        /// through the property setters, so each change raises StateChanged.
        /// </summary>
        private string m_Title;
        private string m_Desc;
        private bool m_CanBack;
        private bool m_CanNext;
        private bool m_CanCancel;
        #endregion

        /// <summary>
        /// 标题、说明或按钮状态改变
        /// </summary>
        public event EventHandler StateChanged;

        /// <summary>
        /// Calls the virtual InitDefaultValue from the constructor, so a derived override runs
        /// before the derived constructor body and before any control handle exists; an override
        /// must not rely on fields that the derived constructor sets.
        /// </summary>
        public UserControlBase()
        {
            InitDefaultValue();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so defaults are set before the back link
        /// is stored; previous may be null on the first page.
        /// </summary>
        public UserControlBase(UserControlBase previous)
            : this()
        {
            m_PreviousControl = previous;
        }

        #region 属性
        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value; OnStateChanged(); }
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; OnStateChanged(); }
        }

        /// <summary>
        /// 能否上一步
        /// </summary>
        public bool CanBack
        {
            get { return m_CanBack; }
            set { m_CanBack = value; OnStateChanged(); }
        }

        /// <summary>
        /// 能否下一步
        /// </summary>
        public bool CanNext
        {
            get { return m_CanNext; }
            set { m_CanNext = value; OnStateChanged(); }
        }

        /// <summary>
        /// 能否取消
        /// </summary>
        public bool CanCancel
        {
            get { return m_CanCancel; }
            set { m_CanCancel = value; OnStateChanged(); }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public UserControlBase PreviousControl
        {
            get { return m_PreviousControl; }
        }
        #endregion

        #region 虚方法
        /// <summary>
        /// 初始化标题和按钮状态(在构造时调用,此时控件尚未创建)
        /// </summary>
        protected virtual void InitDefaultValue()
        {
            // Goes through the setters, so StateChanged fires here too, but no handler can be
            // attached yet during construction.
            CanBack = true;
            CanNext = true;
            CanCancel = true;
        }

        /// <summary>
        /// 用任务的值初始化控件(在加载时调用)
        /// </summary>
        protected virtual void SetTaskDefaultValue()
        {
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public virtual UserControlBase Next()
        {
            // Returns whatever a derived page stored in m_NextControl, which is null by default.
            return m_NextControl;
        }

        /// <summary>
        /// 取消
        /// </summary>
        public virtual void Cancel()
        {
            // The wizard closes only when the user confirms the question; otherwise the page stays
            // as it is.
            if (MsgBox.ShowQuestion(Properties.Resources.CancelMsg))
            {
                CloseForm();
            }
        }
        #endregion

        #region 方法
        protected override void OnLoad(EventArgs e)
        {
            // Fills the controls from the shared task before base.OnLoad raises Load, so Load
            // handlers already see the task values.
            SetTaskDefaultValue();
            base.OnLoad(e);
        }

        /// <summary>
        /// 报告导出失败的切片并关闭向导
        /// </summary>
        protected void CloseForm()
        {
            // Shows one message with the ExportError text followed by every failed slide, one per
            // line, before closing.
            if (m_ErrorList.Count > 0)
            {
                MsgBox.ShowError(Properties.Resources.ExportError + Environment.NewLine + string.Join(Environment.NewLine, m_ErrorList.ToArray()));
            }

            Form form = FindForm();
            // FindForm is null when the page sits on no form, and a disposed form can't be closed,
            // so either case just skips the close.
            if (form != null && !form.IsDisposed)
            {
                form.Close();
            }
        }

        /// <summary>
        /// 执行下一步
        /// </summary>
        protected void PerformNext()
        {
            // Acts only when hosted in FrmWizard; on any other form, or on none, the call does
            // nothing.
            FrmWizard wizard = FindForm() as FrmWizard;
            if (wizard != null)
            {
                wizard.PerformNext();
            }
        }

        /// <summary>
        /// 不显示导出状态时隐藏向导
        /// </summary>
        protected void ShowExportStatus()
        {
            Form form = FindForm();
            // Hides the form rather than closing it when the task asks not to show status, so the
            // page keeps running; m_Task must already be set.
            if (form != null && !m_Task.ShowExportStatus)
            {
                form.Hide();
            }
        }

        /// <summary>
        /// 验证本地切片的密码,直到密码正确或取消
        /// </summary>
        /// <param name="url">切片路径</param>
        /// <returns>密码正确时为true</returns>
        protected bool CheckPassword(string url)
        {
            // Each attempt opens the local slide anew and disposes it after trying the password.
            Func<string, bool> check = delegate(string password)
            {
                using (IDigitalSlideFile slide = new DigitalSlideFile(url))
                {
                    return slide.Decrypt(password);
                }
            };
            // The password prompt is labelled with the slide name parsed from the path.
            return AskPassword(SlideNameParser.GetSlideNames(url).SlideName, check);
        }

        /// <summary>
        /// 验证网络切片的密码,直到密码正确或取消
        /// </summary>
        /// <returns>切片信息,取消时为null</returns>
        protected DSInfo CheckPassword(string url, int imageId, string slideName)
        {
            // info is captured by the delegate, so after a true result from AskPassword it holds
            // the read that passed the check.
            DSInfo info = null;
            Func<string, bool> check = delegate(string password)
            {
                info = SlideReader.Read(url, imageId, password);
                //没有密码时切片服务只给出加密的占位信息
                return info != null && info.EncryptType != EncryptType.Password;
            };
            // Returns null when the user cancels.
            return AskPassword(slideName, check) ? info : null;
        }

        /// <summary>
        /// Shared by both CheckPassword overloads. It tries the password already stored in the task
        /// first, then shows DecryptForm with the same check delegate; the result is false only
        /// when the dialog doesn't end with OK.
        /// </summary>
        private bool AskPassword(string slideName, Func<string, bool> check)
        {
            //先试命令行给出的密码
            if (!string.IsNullOrEmpty(m_Task.DecryptPassword) && check(m_Task.DecryptPassword))
            {
                return true;
            }

            using (DecryptForm form = new DecryptForm(slideName, check))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                // Stores the accepted password in the shared task, so later slides try it first
                // without showing the dialog.
                m_Task.DecryptPassword = form.Password;
                return true;
            }
        }

        private void OnStateChanged()
        {
            // The null check covers pages with no handler attached, as during construction.
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
