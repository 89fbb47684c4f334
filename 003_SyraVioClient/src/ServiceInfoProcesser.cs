/*
 * Turns one text command from the pipe into a call on a native library or helper object and
 * returns a short text reply. A command is a set of fields joined by '*': the first is a decimal
 * code that GetLBNetMathCatagory maps to ELBNetMath, and the rest are arguments. Most cases reply
 * "1" on success and "0" otherwise. One lazily created instance holds a SyraVioTool built in the
 * constructor. It also holds a CRevitBimAppProxy created by whichever of codes 12, 13 or 14 first
 * needs it, so both live for the rest of the process.
 */
using System;
using System.Runtime.InteropServices;

namespace SyraVioClient
{
    /// <summary>
    /// Command codes sent as the first '*'-separated field; each value matches the decimal string
    /// accepted by GetLBNetMathCatagory, and EUnknown stands for anything else.
    /// </summary>
    enum ELBNetMath
    {
        EStartNetService =0,   //启动网络服务 参数 版本号
        EStartMsgService = 1,     //启动消息服务
        ECloseNetService = 2,   //关闭网络服务 
        ECheckCertFile = 3,        //检查证书文件 参数: 版本号。
        ELogout =4,                //登出账号
        ECheckUpdate4App =5, //检查应用程序的版本更新  参数:是否手动检查
        EShowChangeAccountDlg = 6, //显示账号切换对话框
        EOpenHyperLink = 7,      //打开hyperlink  1:在线升级体验账号授权; 2： 在线续费
        EGetLBUserInfo = 8,         //获得用户的账号信息
        ECheckSteelRevitCert = 9, //检查证书 版本号,bAutoDown,同步模板下模型中关联的clbm链接文件到项目下，修复构件图元用户自定义参数
        ECheckFileUpdateExV2 = 10, //扩展接口 升级部分文件
        ESetLubanNetProcessMainWnd = 11, //设置LubanNetProcess MainWnd
        ECheckAppLicense = 12,  //镜像免登录接口  获得账户类型 UnloadDll LB_ACTIVATE_KEY_LOST LB_NO_ACTIVATE LB_LOGIN_SUCCESS  LB_INVALID_APP LB_INVALID_ACTIVATE_KEY LB_NETWORK_BLOCKED  LB_UAC_BLOCKED LB_LICECSE_INVALID_PC LB_APPINFO_INVALID_MAC_INFO
        EGetLbimFile = 13,          //获得lbim
        ESetLbimFile = 14,          //设置lbim
        EUnknown = 10000	        //未知命令
    }

    /// <summary>
    /// 服务信息的处理类
    /// </summary>
    class ServiceInfoProcesser
    {
        /// <summary>
        /// Created on the first GetInstance call and kept for the rest of the process.
        /// </summary>
        private static ServiceInfoProcesser s_Instance;

        //DLL代理
        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool StartNetService( string szVersion );
        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void StartMsgService();
        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CloseNetService();
        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool CheckCertFile(string szVersion);
        [DllImport("NetProxy4LibTool.dll")]
        private static extern void Logout();

         [DllImport("FileUpdate.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
         public static extern bool CheckFileUpdateExV2(string strVersion, string strNetModuleDir);

        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void SetLubanNetProcessMainWnd(IntPtr hWnd);

        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void CheckUpdate4App(bool bCheckByManual);
        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool ShowChangeAccountDlg();

        [DllImport("NetProxy4LibTool.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool OpenHyperLink(int nLinkType); //打开hyperlink

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow (IntPtr hWnd, bool fAltTab);
 
        /// <summary>
        /// Built in the constructor, so creating the singleton also runs SyraVioTool's window
        /// setup.
        /// </summary>
        SyraVioTool m_LBNetPorxyTool;

        //LBNetService
        LBNetService.CRevitBimAppProxy m_RevitBimAppProxy;


        /// <summary>
        /// 获取服务信息的实例
        /// </summary>
        /// <returns></returns>
        public static ServiceInfoProcesser GetInstance()
        {
            if (null == s_Instance)
            {
                s_Instance = new ServiceInfoProcesser();
            }
            return s_Instance;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        private ServiceInfoProcesser()
        {
           // The pipe client calls GetInstance before reading any command, so this window lookup,
           // subclassing and native main-window registration happen before the first request is
           // handled.
           m_LBNetPorxyTool = new SyraVioTool();
        }

        /// <summary>
        /// 执行网络指令
        /// </summary>
        /// <param name="strCmd"></param>
        /// <returns></returns>
        public string ExeculteLBNetMath(string strCmd)
        {
            // Cases that assign nothing, such as EStartMsgService, ELogout and ECheckUpdate4App,
            // reply with this empty string.
            string strResult = string.Empty;

            // Example: "9*1*0*1" splits into four fields, code 9 and three flags; a string with no
            // '*' still yields one field, so arrCmd[0] always exists.
            string[] arrCmd = strCmd.Split('*');
            // Brings the process's main window to the front before every command, whatever its
            // code.
            SwitchToThisWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
           
             ELBNetMath nCatagory = GetLBNetMathCatagory(arrCmd[0]);
             switch (nCatagory)
             {
                 case ELBNetMath.EStartNetService: //开启网络
                     strResult = "0";
                     // The version argument is required: "0*<version>" calls StartNetService,
                     // while a bare "0" or extra fields reply "0" without calling it.
                     if (2 == arrCmd.Length)
                     {
                         if (StartNetService(arrCmd[1]))
                         {
                             strResult = "1";
                         }
                     }
                     break;

                 case ELBNetMath.EStartMsgService: //开始消息服务
                     StartMsgService();
                     break;

                 case ELBNetMath.ECloseNetService: //关闭网络
                     strResult = "0";
                     if (CloseNetService())
                     {
                         strResult = "1";
                     }
                     break;

                 case ELBNetMath.ECheckCertFile: //检查证书文件
                     strResult = "0";
                     // The && short-circuits, so CheckCertFile is not called when the version
                     // field is missing or extra fields follow.
                     if ( 2 == arrCmd.Length && CheckCertFile(arrCmd[1]) )
                     {
                         strResult = "1";
                     }break;

                 case ELBNetMath.ELogout: //登出账号
                    Logout();
                    break;

                 case ELBNetMath.ECheckUpdate4App: //检查应用程序
                     // A manual check is the default when no argument is given; with one argument
                     // only "1" means manual, so "5*0" and "5*x" both give an automatic check.
                     bool bCheckByManual = true; //是否通过手动检查
                     if (2 == arrCmd.Length)
                     {
                         bCheckByManual = "1" == arrCmd[1];
                     }
                     CheckUpdate4App(bCheckByManual);
                     break;
                 
                 case ELBNetMath.EShowChangeAccountDlg: //显示账户切换对话框
                     strResult = "0";
                     if (ShowChangeAccountDlg())
                     {
                         strResult = "1";
                     }
                     break;

                 case ELBNetMath.EOpenHyperLink: //打开Hyperlink
                     // Link type 1 is used when no argument follows the code.
                     int nLinkType = 1; //显示登陆界面
                     if (2 == arrCmd.Length)
                     {
                         // Convert.ToInt32 throws on non-numeric text such as "7*a"; the exception
                         // leaves this method, is caught by the pipe client and ends its loop.
                         nLinkType = Convert.ToInt32(arrCmd[1]);
                     }
                     strResult = "0";
                     if (OpenHyperLink(nLinkType))
                     {
                         strResult = "1";
                     }
                     break;

                 case ELBNetMath.EGetLBUserInfo:
                     // Returns the cached account info as JSON; the first such request also hides
                     // the process's main window.
                     strResult = m_LBNetPorxyTool.GetLBUserInfo();
                     break;

                 case ELBNetMath.ECheckSteelRevitCert :
                     //更多功能参数
                     bool bAutoDown = false;
                     bool bSyncModelPath = false;
                     bool bModifyElemProp = true;
                     // Flags are read only when all three are present; any other count keeps the
                     // defaults false, false, true. Example: "9*1*1*0" sets auto-download and path
                     // sync and clears element-property changes.
                     if (4 == arrCmd.Length)
                     {
                         bAutoDown = ( "1" == arrCmd[1]) ? true:false;
                         bSyncModelPath = ("1" == arrCmd[2]) ? true : false;
                         bModifyElemProp = ("1" == arrCmd[3]) ? true : false;

                     }

                     LBNetService.CLBNetServiceForSteelRevit service = LBNetService.CLBNetServiceForSteelRevit.Instance();
                    strResult = "0";
                     if(service.CheckSteelRevitCert(bAutoDown, bSyncModelPath, bModifyElemProp))
                     {
                         strResult = "1";
                     }
                     break;

                 case ELBNetMath.ECheckFileUpdateExV2: //检查文件升级 参数: 版本号 文件升级目录
                      strResult = "0";
                      // Needs exactly two arguments, a version and a directory, as in
                      // "10*<version>*<dir>"; otherwise the native call is skipped and "0" is
                      // returned.
                      if( 3 == arrCmd.Length && CheckFileUpdateExV2( arrCmd[1], arrCmd[2] ))
	                  {
		                   strResult = "1";
	                  }
                     break;

                 case ELBNetMath.ESetLubanNetProcessMainWnd : //本地进程设置MainWnd
                     // Replies "0" without any native call; main-window registration already
                     // happened when SyraVioTool was constructed.
                     strResult = "0";
                     break;

                 case ELBNetMath.ECheckAppLicense : //镜像免登录接口  获得账户类型 UnloadDll LB_ACTIVATE_KEY_LOST LB_NO_ACTIVATE LB_LOGIN_SUCCESS  LB_INVALID_APP LB_INVALID_ACTIVATE_KEY LB_NETWORK_BLOCKED  LB_UAC_BLOCKED LB_LICECSE_INVALID_PC LB_APPINFO_INVALID_MAC_INFO
                     // This value is replaced below unless an exception leaves the case first.
                     strResult = "UnLoadDll";
                     // The proxy is shared by codes 12, 13 and 14, so whichever of them arrives
                     // first creates it.
                     if(null == m_RevitBimAppProxy )
			         {
				         m_RevitBimAppProxy = new LBNetService.CRevitBimAppProxy();
			         }
                     LBNetService.eCheckState nCheckState = m_RevitBimAppProxy.CheckAppLicense();
			         // The reply is the numeric value of the eCheckState result, not its name.
			         strResult = ((int)nCheckState).ToString();
                     break;

                 case ELBNetMath.EGetLbimFile: //get lim file
                     strResult = "0";
                     // Exactly one argument, a path, is required; other counts reply "0" without
                     // creating the proxy.
                     if( 2 == arrCmd.Length )
                     {
                         if( null == m_RevitBimAppProxy) 
			             {
				            m_RevitBimAppProxy = new LBNetService.CRevitBimAppProxy();
			             }
			 
			            string strtrLimPath = arrCmd[1];//获取绝对路径
			            // GetLbimFile may change the path through ref; on success the reply is
			            // "1*" followed by the resulting path.
			            if( m_RevitBimAppProxy.GetLbimFile(ref strtrLimPath) )
			             {
				            strResult = "1*" + strtrLimPath;
			             }
                     }
                     break;

                 case ELBNetMath.ESetLbimFile: //set lbim
                     // Unlike code 13, the proxy is created here even when the argument count is
                     // wrong and the call is skipped.
                     if( null == m_RevitBimAppProxy) 
			         {
				        m_RevitBimAppProxy = new LBNetService.CRevitBimAppProxy();
			         }

                     strResult = "0";

			         if(2 == arrCmd.Length && m_RevitBimAppProxy.SetLbimFile(arrCmd[1]))
			         {
				        strResult = "1";
			         }
                     break;

                default :
                    // Unknown codes reply null instead of "0", which the pipe client sends as an
                    // empty line.
                    strResult = null;
                    break;
             }
            return strResult;
        }

 

        /// <summary>
        /// 将字符串转为ELBNetMath的枚举类型
        /// </summary>
        /// <param name="strCmd"></param>
        /// <returns></returns>
        private ELBNetMath GetLBNetMathCatagory(string strCmd)
        {
            // Matching is exact ordinal string equality: " 3", "03" and "3 " all map to EUnknown.
            if("0" == strCmd )
            {
                return ELBNetMath.EStartNetService;
            }
            else if( "1" == strCmd )
            {
                return ELBNetMath.EStartMsgService;
            }
            else if( "2" == strCmd )
            {
                return ELBNetMath.ECloseNetService;
            }
            else if( "3" == strCmd )
            {
                return ELBNetMath.ECheckCertFile;
            }
            else if( "4" == strCmd )
            {
                return ELBNetMath.ELogout;
            }
            else if ("5" == strCmd)
            {
                return ELBNetMath.ECheckUpdate4App;
            }
            else if ("6" == strCmd)
            {
                return ELBNetMath.EShowChangeAccountDlg;
            }
            else if("7" == strCmd)
            {
                return ELBNetMath.EOpenHyperLink;
            }
            else if( "8" == strCmd )
            {
                return ELBNetMath.EGetLBUserInfo;
            }
            else if( "9" == strCmd )
            {
                return ELBNetMath.ECheckSteelRevitCert;
            }
            else if( "10" == strCmd )
            {
                return ELBNetMath.ECheckFileUpdateExV2;
            }
            else if( "11" == strCmd)
            {
                return ELBNetMath.ESetLubanNetProcessMainWnd;
            }
            else if( "12" == strCmd )
            {
                return ELBNetMath.ECheckAppLicense;
            }
            else if( "13" == strCmd )
            {
                return ELBNetMath.EGetLbimFile;
            }
            else if( "14" == strCmd )
            {
                return ELBNetMath.ESetLbimFile;
            }
            else
            {
                return ELBNetMath.EUnknown;
            }
        }
    }
}
