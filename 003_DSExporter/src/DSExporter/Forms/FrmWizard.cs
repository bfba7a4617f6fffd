/*
 * Hosts a sequence of wizard pages in one panel. Each page's Next() decides which page follows;
 * the form pushes the current page onto a history stack before showing the new one, and Back pops
 * it. ShowPage swaps the page in the panel and moves the StateChanged subscription, so only the
 * visible page drives the title, the description and the button states. Cancel is passed on to the
 * current page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DSExporter.Forms
{
    /// <summary>
    /// 导出向导
    /// </summary>
    public partial class FrmWizard : Form
    {
        /// <summary>
        /// 来过的页
        /// </summary>
        private Stack<UserControlBase> m_History = new Stack<UserControlBase>();
        private UserControlBase m_CurrentPage;

        public FrmWizard()
        {
            InitializeComponent();
        }

        public FrmWizard(UserControlBase firstPage)
            : this()
        {
            ShowPage(firstPage);
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public UserControlBase CurrentPage
        {
            get { return m_CurrentPage; }
        }

        /// <summary>
        /// 显示下一页
        /// </summary>
        public void PerformNext()
        {
            UserControlBase next = m_CurrentPage.Next();
            // A null result keeps the current page in place; the disposed check skips showing a
            // page if the form was closed while Next ran.
            if (next != null && !IsDisposed)
            {
                m_History.Push(m_CurrentPage);
                ShowPage(next);
            }
        }

        private void ShowPage(UserControlBase page)
        {
            if (m_CurrentPage != null)
            {
                // The old page is unsubscribed before it is removed, so a page waiting in the
                // history stack no longer updates the buttons; it stays alive and is reused on
                // Back.
                m_CurrentPage.StateChanged -= Page_StateChanged;
                pnlPage.Controls.Remove(m_CurrentPage);
            }

            m_CurrentPage = page;
            page.Dock = DockStyle.Fill;
            page.StateChanged += Page_StateChanged;
            pnlPage.Controls.Add(page);
            // Called directly so the labels and buttons reflect the new page at once, without
            // waiting for the page to raise its event.
            Page_StateChanged(page, EventArgs.Empty);
        }

        private void Page_StateChanged(object sender, EventArgs e)
        {
            lblTitle.Text = m_CurrentPage.Title;
            lblDesc.Text = m_CurrentPage.Desc;
            // With an empty history (the first page), Back stays disabled, which keeps Pop from
            // running on an empty stack.
            btnBack.Enabled = m_CurrentPage.CanBack && m_History.Count > 0;
            btnNext.Enabled = m_CurrentPage.CanNext;
            btnCancel.Enabled = m_CurrentPage.CanCancel;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // The page being left is not pushed, so pressing Next on the earlier page asks it for
            // a fresh next page.
            ShowPage(m_History.Pop());
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            PerformNext();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_CurrentPage.Cancel();
        }
    }
}
