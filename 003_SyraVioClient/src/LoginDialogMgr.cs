/*
 * Provides a WinForms control whose window carries the caption LbAccountStatusBar and, once its
 * handle exists, stores the constant LT_ASB_HWND_DATA in its GWL_USERDATA slot.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SyraVioClient
{
    public class LoginDialogMgr : Control
    {
        private const int GWL_USERDATA = -21;
        private const int LT_ASB_HWND_DATA = 12345678;

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public LoginDialogMgr()
        {
            Text = "LbAccountStatusBar";
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs after the base handler so Handle is valid; the tag is written again whenever
            // the handle is recreated.
            SetWindowLong(Handle, GWL_USERDATA, LT_ASB_HWND_DATA);

        }
    }
}
