/*
 * Keeps a copy of the signed-in account details and returns them as JSON. On construction it finds
 * this process's top-level window by enumerating windows and registers it with the native library.
 * It then parents a LoginDialogMgr control under that window and replaces the control's window
 * procedure with HideWndProc. One custom message carries UTF-16 text of "key=value" pairs joined
 * by "&&", which StrToLbUserInfo parses into the Lb_UserInfo fields; the other is passed to the
 * native OnAccBarCustomMsg. GetLBUserInfo serialises the current fields and hides the main window
 * on its first call.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using Newtonsoft.Json;

namespace SyraVioClient
{
    public enum LB_USER_TYPE
    {
        UNKNOW_USER = 0,
        PERSON_USER = 1, //个人
        CORP_USER = 2    //企业
    }

    /// <summary>
    /// Plain field holder serialised by JsonConvert; the JSON property names are these field names.
    /// </summary>
    public class Lb_UserInfo
    {
        public string strNickName;
        public string strUserName;
        public LB_USER_TYPE nUserType;
        public uint nServiceCount; //服务个数
        public bool bOnlineService; //在线服务(true:是，false:否)
        public string strVipServiceDetail; //vip服务详情
        public string strCorpServiceDetail; //企业服务详情
    }

    /// <summary>
    /// 获得用户账号信息类
    /// </summary>
    class SyraVioTool
    {
        public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);
        public delegate IntPtr WNDPROC(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam);

        private const int GWL_WNDPROC = -4;
        private const int WM_USER = 0x400;

        /// <summary>
        /// WM_USER is 0x400, so this is 0x400 + 0x182C = 0x1C2C (7212), and UM_CUSTOM_MESSAGE is
        /// 0x1C2D.
        /// </summary>
        private const int UM_LBUSERINFO_CHANGED = WM_USER + 0x182C; //用户账号信息改变
        private const int UM_CUSTOM_MESSAGE = WM_USER + 0x182D; //自定义消息通知插件

        /// <summary>
        /// 用户账号信息
        /// </summary>
        private Lb_UserInfo m_UserInfo;

        
        //用于接收自定义消息的窗口
        private WNDPROC m_pNewProc;                 //进程函数
        /// <summary>
        /// The control's previous window procedure, read before the swap; HideWndProc passes every
        /// message to it first.
        /// </summary>
        private IntPtr m_funOldProc;                //原进程函数
        private IntPtr m_handleHideWnd;        //窗口句柄
        /// <summary>
        /// Top-level window of this process found by GetCurrentWindowHandle, or zero if none was
        /// found.
        /// </summary>
        private IntPtr m_handleCur;                 //当前进程的鲁班网安全港进程

        //存放进程信息的字典
        private Hashtable processWnd;

        //登录对话框的管理类
        LoginDialogMgr m_LoginDialogMgr;

        [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
        static extern IntPtr ChangeWindowdProc(IntPtr hWnd, int nIndex, WNDPROC dwNewLong);

        [DllImport("user32.dll", CharSet =CharSet.Auto)]
        static extern IntPtr GetWindowLong( IntPtr hWnd, int nIndex); 

        // 64位进程中窗口过程是64位指针, 须用 GetWindowLongPtr/SetWindowLongPtr
        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr", CharSet = CharSet.Auto)]
        static extern IntPtr ChangeWindowdProcPtr(IntPtr hWnd, int nIndex, WNDPROC dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetWindowLongPtr(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport( "user32.dll")]
        static extern IntPtr CallWindowProc(
        IntPtr lpPrevWndFunc,
        IntPtr hWnd,
        int msg,
        IntPtr wparam,
        IntPtr lparam
        );

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent( IntPtr hWndChild, IntPtr hWndNewParent );

        [DllImport("user32.dll")]
        private static extern IntPtr CreateWindow( string lpClassName, string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam );

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd,ref uint lpdwProcessId);

        [DllImport("user32.dll")]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        public static extern void SetLastError( uint dwErrCode );

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int OnAccBarCustomMsg(IntPtr wparam, IntPtr lparam);

        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateHideWndForRevit(IntPtr hWnd);

        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void MP_SetLubanNetProcessMainWnd(IntPtr hWnd);
 
        /// <summary>
        /// Fields are split on "&amp;&amp;" and each field on "=", as in
        /// "UserName=a&amp;&amp;ServiceCount=3".
        /// </summary>
        private string[] FIELD_SPE_CODE = new string[] { "&&" }; //字符串字段分隔符
        private string[] KEY_VALUE_CODE = new string[] { "=" }; //字符串键值分隔符

        //用户账号属性的字符串键
        private const string NICK_NAME_KEY = "NickName";
        private const string USER_NAME_KEY = "UserName";
        private const string USER_TYPE_KEY = "UserType";
        private const string UNKNOW_USER_STR = "UnKnowUser";
        private const string PERSON_USER_STR = "PersonUser";
        private const string CORP_USER_STR = "CorpUser";
        private const string SERVER_COUNT_KEY = "ServiceCount";
        private const string ONLINE_SERVICE_KEY = "OnlineService";
        private const string VIP_SD_KEY = "VipServiceDetail";
        private const string CORP_SD_KEY = "CorpServiceDetai";
        private const string TRUE_STR = "true";
        private const string FALSE_STR = "false";

        //是否显示窗口
        private bool m_bShowWind = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SyraVioTool()
        {
            // Must run first, because the native registration and SetParent below both use
            // m_handleCur.
            m_handleCur = GetCurrentWindowHandle(); //获得当前进程的主窗口
            SetMainWndProc(); //通知进程DLL来设置MainWnd
            m_LoginDialogMgr = new LoginDialogMgr();
            // Reading Handle creates the control's window if needed, which runs
            // LoginDialogMgr.OnHandleCreated and writes its user-data tag.
            m_handleHideWnd = m_LoginDialogMgr.Handle;
          
            // Makes the control's window a child of the process's main window.
            SetParent(m_handleHideWnd, m_handleCur); //用户账号信息窗口嵌入到主窗口中

            //安装窗口处理函数
            m_pNewProc = new WNDPROC(HideWndProc);
            // IntPtr.Size is 8 in a 64-bit process, where the window procedure slot is
            // pointer-sized and must be read and written through the Ptr entry points; a 32-bit
            // process uses the plain ones. Holding the delegate in m_pNewProc keeps the garbage
            // collector from freeing it while the window still calls it.
            if (IntPtr.Size == 8)
            {
                m_funOldProc = GetWindowLongPtr(m_handleHideWnd, GWL_WNDPROC);
                ChangeWindowdProcPtr(m_handleHideWnd, GWL_WNDPROC, m_pNewProc);
            }
            else
            {
                m_funOldProc = GetWindowLong(m_handleHideWnd, GWL_WNDPROC);
                ChangeWindowdProc(m_handleHideWnd, GWL_WNDPROC, m_pNewProc);
            }

            //初始化用户账号信息
            m_UserInfo = new Lb_UserInfo();
            m_UserInfo.strNickName = "";
            m_UserInfo.strUserName = "";
            m_UserInfo.nUserType = LB_USER_TYPE.UNKNOW_USER;
            m_UserInfo.nServiceCount = 0;
            m_UserInfo.bOnlineService = false;
            m_UserInfo.strVipServiceDetail = "";
            m_UserInfo.strCorpServiceDetail = "";
        }

        /// <summary>
        /// 获得用户账号信息
        /// </summary>
        /// <returns></returns>
        public string GetLBUserInfo()
        {

            //隐藏包含用户账号信息的窗口
            if (true == m_bShowWind)
            {
                // SW_HIDE hides the main window that the account window was parented into; the
                // flag limits this to the first request.
                ShowWindow(m_handleCur, 0); //隐藏嵌入用户信息的窗口
                m_bShowWind = false;
            }

            // The enum is written as its number, e.g. "nUserType":2 for a corporate user.
            return JsonConvert.SerializeObject( m_UserInfo );
        }

        /// <summary>
        /// 设置主窗口进程到插件进程
        /// </summary>
        public void SetMainWndProc()
        {
            MP_SetLubanNetProcessMainWnd(m_handleCur);
        }

        /// <summary>
        /// 隐藏窗口的消息处理函数
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="msg"></param>
        /// <param name="wparam"></param>
        /// <param name="lparam"></param>
        /// <returns></returns>
        protected IntPtr HideWndProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            // The previous procedure handles every message first, so the control keeps its normal
            // behaviour; the custom messages are handled afterwards, and the old procedure's
            // result is returned.
            IntPtr result = CallWindowProc(m_funOldProc, hWnd, msg, wparam, lparam);

            switch(msg)
            {
                case UM_LBUSERINFO_CHANGED: //登录账号改变
                    OnUserInfoChanged(wparam, lparam);
                    break;

                case UM_CUSTOM_MESSAGE: //自定义消息
                    OnAccBarCustomMsg(wparam, lparam);
                    break;
            }

            return result;
        }

        /// <summary>
        /// 账号信息改变
        /// </summary>
        /// <param name="wparam"></param>
        /// <param name="lparam"></param>
        protected void OnUserInfoChanged(IntPtr wparam, IntPtr lparam)
        {

            //校验参数
            if (wparam == IntPtr.Zero || lparam == IntPtr.Zero)
            {
                return;
            }

            //校验字节数
            long lcount = lparam.ToInt64();
            // lparam carries a byte count; the cast keeps the low 32 bits, and a non-positive
            // result stops here.
            int nCount = (int)lcount;
            if (nCount <= 0)
            {
                return;
            }

            //初始化用户信息
            m_UserInfo.strNickName = "";
            // Fields are cleared before parsing, so a key missing from the new message falls back
            // to its default instead of keeping the old value.
            m_UserInfo.strUserName = "";
            m_UserInfo.nUserType = LB_USER_TYPE.UNKNOW_USER;
            m_UserInfo.nServiceCount = 0;
            m_UserInfo.bOnlineService = false;
            m_UserInfo.strVipServiceDetail = "";
            m_UserInfo.strCorpServiceDetail = "";

            // Each char is two bytes, so 10 bytes give 5 chars; an odd count drops the last byte,
            // e.g. 11 also gives 5.
            char[] szInput = new char[nCount / sizeof(char)]; // lparam 是字节数, 每个字符两字节
            // wparam is read as a pointer to the UTF-16 text and must point to at least that many
            // bytes.
            Marshal.Copy( wparam, szInput, 0, szInput.Length);
            string strMsg = new string(szInput);
            StrToLbUserInfo(strMsg);
        }

        /// <summary>
        /// 将字符串转为LB账号信息
        /// </summary>
        /// <param name="strMsg"></param>
        /// <returns></returns>
        protected void StrToLbUserInfo(string strMsg)
        {
            if (null == strMsg)
            {
                return;
            }

            Hashtable hashMsg = new Hashtable();
            //暂存账号字符串中的各个对键值对
            string[] arrInfoField = strMsg.Split(FIELD_SPE_CODE, StringSplitOptions.None);
            foreach(string strField  in arrInfoField)//遍历键值对，放入hash
            {
                // StringSplitOptions.None keeps empty pieces, so "a=b=c" gives three parts and is
                // skipped, while "NickName=" gives an empty value that is kept.
                string[] arrKeyValue = strField.Split(KEY_VALUE_CODE, StringSplitOptions.None);
                if( 2 == arrKeyValue.Length )
                {
                    // Hashtable.Add throws ArgumentException on a repeated key, so a message that
                    // names the same key twice stops parsing with an exception.
                    hashMsg.Add(arrKeyValue[0], arrKeyValue[1]);
                }
            }

            // With no valid pair, the fields stay at the defaults set by OnUserInfoChanged.
            if (hashMsg.Count <= 0)
            {
                return;
            }

            //赋值用户账户
            {
                // The Hashtable indexer gives null for a missing key, so each field is set only
                // when its key was present.
                string strValue = ((string)hashMsg[NICK_NAME_KEY]);
                if(null != strValue)
                {
                    m_UserInfo.strNickName = strValue;
                }

                strValue = ((string)hashMsg[USER_NAME_KEY]);
                if(null != strValue)
                {
                    m_UserInfo.strUserName = strValue;
                }

                strValue = ((string)hashMsg[USER_TYPE_KEY]);
                if(null != strValue)
                {
                    // This comparison is case-sensitive: any value other than PersonUser or
                    // CorpUser, including UnKnowUser, gives UNKNOW_USER.
                    if(0 == strValue.CompareTo(PERSON_USER_STR))
                    {
                        m_UserInfo.nUserType = LB_USER_TYPE.PERSON_USER;
                    }
                    else if(0 == strValue.CompareTo(CORP_USER_STR))
                    {
                        m_UserInfo.nUserType = LB_USER_TYPE.CORP_USER;
                    }
                    else
                    {
                        m_UserInfo.nUserType = LB_USER_TYPE.UNKNOW_USER;
                    }
                }

                strValue = ((string)hashMsg[SERVER_COUNT_KEY]);
                if(null != strValue)
                {
                    // UInt32.Parse throws on text that is not a non-negative integer, such as "-1"
                    // or "3a".
                    m_UserInfo.nServiceCount = UInt32.Parse(strValue);
                }

                strValue = ((string)hashMsg[ONLINE_SERVICE_KEY]);
                if( null != strValue )
                {
                    // The comparison ignores case, so "TRUE" or "True" give true and any other
                    // text gives false.
                    m_UserInfo.bOnlineService = 0 == string.Compare(strValue, TRUE_STR, true);
                }

                strValue = ((string)hashMsg[VIP_SD_KEY]);
                if(null != strValue)
                {
                    m_UserInfo.strVipServiceDetail = strValue;
                }

                strValue = ((string)hashMsg[CORP_SD_KEY]);
                if(null != strValue)
                {
                    m_UserInfo.strCorpServiceDetail =strValue;
                }

            }

        }

        /// <summary>
        /// 获得当前进程的主窗口
        /// </summary>
        /// <returns></returns>
        private IntPtr GetCurrentWindowHandle()
        {
            processWnd = new Hashtable();
            IntPtr hCurrentHandle = IntPtr.Zero;
            uint dwPid = (uint)System.Diagnostics.Process.GetCurrentProcess().Id; //当前程序所在的进程ID

            Object objValue = processWnd[dwPid]; //获得current process

            if (null != objValue)
            {
                hCurrentHandle = (IntPtr)processWnd[dwPid];
                if (hCurrentHandle != IntPtr.Zero &&
                    IsWindow(hCurrentHandle))
                {
                    return hCurrentHandle;
                }

                hCurrentHandle = IntPtr.Zero;
            }

            // The process id goes to the callback as lParam; EnumWindowsProc stores the first
            // top-level window of this process and stops the enumeration.
            bool bResult = SyraVioTool.EnumWindows(new WNDENUMPROC(EnumWindowsProc), dwPid);
            // Stopping early makes EnumWindows return false, and the callback first set the last
            // error to 0. So false with error 0 means a window was found; a full pass with no
            // match returns true and leaves the handle zero.
            if (false == bResult && 0 == Marshal.GetLastWin32Error() )
            {
                objValue = processWnd[dwPid];
                if (null != objValue)
                {
                    hCurrentHandle = (IntPtr)objValue;
                }
            }

            return hCurrentHandle;
        }

        /// <summary>
        /// 枚举窗口回调函数
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        private bool EnumWindowsProc(IntPtr hwnd, uint lParam)
        {
            uint dwpid = 0;

            // Only windows without a parent are compared with the process id.
            if (SyraVioTool.GetParent(hwnd) == IntPtr.Zero)
            {
                //如果是进程的顶级窗口,获取窗口所在进程的process id
                GetWindowThreadProcessId(hwnd, ref dwpid);
                if (dwpid == lParam)
                {
                    //将process id和顶级窗口的句柄放到哈希表进行相应
                    processWnd[dwpid] = hwnd;
                    // Clears the last error so GetCurrentWindowHandle can tell this deliberate
                    // stop from a failure.
                    SetLastError(0);
                    // Returning false stops EnumWindows at the first match; returning true moves
                    // on to the next window.
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

        }
    }
}
