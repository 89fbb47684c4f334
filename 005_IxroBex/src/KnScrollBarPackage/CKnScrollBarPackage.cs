/*
 * Shows a modeless, always-on-top tool window with centered status text over a marquee progress
 * bar, kept as one lazily created instance. Callers open it with ShowProgressDialog, change the
 * text with SetShowInformation, and end it with CloseProgressDialog. The form and label fields are
 * null whenever no window is open, so text updates before opening or after closing do nothing. If
 * showing fails, the message is logged and the half-built window is closed.
 */
using System;
using System.Windows.Forms;

namespace KnScrollBarPackage
{
    /// <summary>
    /// 非模态的进度提示窗口，显示当前步骤的文字，不阻塞命令的执行
    /// </summary>
    public class CKnScrollBarPackage
    {
        /// <summary>
        /// Single shared instance, created on the first getInstance call and kept for the rest of
        /// the process.
        /// </summary>
        private static CKnScrollBarPackage m_ScrollBarPackage = null;
        private Form m_formProgress = null;
        private Label m_labelInfo = null;

        public static CKnScrollBarPackage getInstance()
        {
            if (null == m_ScrollBarPackage)
            {
                m_ScrollBarPackage = new CKnScrollBarPackage();
            }
            return m_ScrollBarPackage;
        }

        private CKnScrollBarPackage()
        {
        }

        public void ShowProgressDialog(string strTitle)
        {
            try
            {
                // The form is only built when none is open; a second call while it is open just
                // sets the new title and shows it again.
                if (null == m_formProgress)
                {
                    m_formProgress = new Form();
                    m_formProgress.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                    // Without a control box the user cannot close the window, so only
                    // CloseProgressDialog ends it.
                    m_formProgress.ControlBox = false;
                    m_formProgress.ShowInTaskbar = false;
                    m_formProgress.TopMost = true;
                    m_formProgress.StartPosition = FormStartPosition.CenterScreen;
                    m_formProgress.ClientSize = new System.Drawing.Size(360, 80);

                    m_labelInfo = new Label();
                    m_labelInfo.Dock = DockStyle.Fill;
                    m_labelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    ProgressBar progressBar = new ProgressBar();
                    progressBar.Dock = DockStyle.Bottom;
                    progressBar.Style = ProgressBarStyle.Marquee;
                    // Adding the Fill label before the Bottom bar lets WinForms dock the bar
                    // first, so the label fills the space left above it.
                    m_formProgress.Controls.Add(m_labelInfo);
                    m_formProgress.Controls.Add(progressBar);
                }
                m_formProgress.Text = strTitle;
                m_formProgress.Show();
                m_formProgress.Refresh();
            }
            catch (Exception e)
            {
                // 无法显示窗口(如没有桌面)时命令照常执行
                RevitLog.CRevitLog.getInstance.WriteLogFile(e.Message);
                CloseProgressDialog();
            }
        }

        public void SetShowInformation(string strInfo)
        {
            if (null == m_formProgress)
            {
                return;
            }
            m_labelInfo.Text = strInfo;
            // 命令在界面线程上执行，立即重绘才能看到文字
            m_formProgress.Refresh();
        }

        public void CloseProgressDialog()
        {
            if (null == m_formProgress)
            {
                return;
            }
            // The fields are cleared before Dispose, so the instance counts as closed even if
            // disposing fails.
            Form form = m_formProgress;
            m_formProgress = null;
            m_labelInfo = null;
            form.Dispose();
        }
    }
}
