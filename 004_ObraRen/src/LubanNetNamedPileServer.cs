/*
 * Drives a helper process through a named pipe. The single instance, built on the first
 * GetInstance call, creates a pipe under a fresh GUID name. It then launches a client executable
 * from this assembly's folder, passing that name as its argument, and blocks until the client
 * connects. Each public command method writes one line holding a command number and optional
 * '*'-separated arguments, then reads back one reply line through ExecutePileInServer. A reply of
 * "1" means success; a few methods parse richer replies. m_bCreatedSuccess gates every command: if
 * setup failed or RemoveNamedPipeInServer has run, commands return false, null or eUnLoadDll, or
 * simply return, without touching the pipe.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Reflection;
using Newtonsoft.Json;

namespace ObraRen
{
    /// <summary>
    /// Three-way result of CheckAppLicense; eUnLoadDll also covers pipe setup failure and any reply
    /// other than "0" or "2".
    /// </summary>
    public enum eCheckState
    {
        eUnCheck = 0,
        eUnLoadDll = 1,
        eCheck = 2
    }
    public class LubanNetNamedPileServer
    {
        /// <summary>
        /// Created lazily by GetInstance and never cleared, so after RemoveNamedPipeInServer a
        /// later GetInstance returns the same unusable instance rather than building a new pipe.
        /// </summary>
        private static LubanNetNamedPileServer s_Instance = null;
        //管道名称
        private string m_strPileName;
        //进程1的管道
        private NamedPipeServerStream m_PipeServer = null;
        //进程1的管道写数据
        private StreamWriter m_StreamWriter = null;
        //进程1的管道读数据
        private StreamReader m_StreamReader = null;

        //客户端进程。
        private System.Diagnostics.Process m_ClientProcess = null;

        // 标记是否创建成功
        bool m_bCreatedSuccess ;
        /// <summary>
        /// 获取单一实例
        /// </summary>
        /// <returns></returns>
        public static LubanNetNamedPileServer GetInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new LubanNetNamedPileServer();
            }
            return s_Instance;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        private LubanNetNamedPileServer()
        {
            // The whole pipe setup runs inside the constructor, so the first GetInstance call
            // blocks until the client process connects or setup fails.
            CreateNamedPipeInServer();
        }
        #region LubanNet的客户端管道服务方法(与CAD交互的接口,与客户端交互的接口)
        /// <summary>
        /// 启动联网模块
        /// </summary>
        public bool StartNetService(string szVersion)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;
            string szInput = string.Empty;
            // For example, szVersion "5.0" sends "0*5.0"; only an exact reply "1" counts as
            // success.
            string szOutput = "0*" + szVersion;
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 启动消息服务模块(调用后马上返回)
        /// </summary>
        public void StartMsgService()
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return;
            string szOutput = "1";
            // The reply is still read and discarded so it does not stay in the pipe and get taken
            // as the answer to the next command.
            ExecutePileInServer(szOutput);
        }


        /// <summary>
        /// 关闭联网模块
        /// </summary>
        public bool CloseNetService()
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;
            string szInput = string.Empty;
            string szOutput = "2";
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool CheckCertFile(string szVersion)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;

            string szInput = string.Empty;
            string szOutput = "3*" + szVersion;
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 注销
        /// </summary>
        public void Logout()
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return;
            string szOutput = "4";
            ExecutePileInServer(szOutput);
        }

        /// <summary>
        /// 检查更新(通过管道让客户端调用联网库的CheckUpdate)
        /// </summary>
        public void CheckUpdate4App(bool bCheckByManual)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return;
            string szCheckByManual = bCheckByManual ? "1" : "0";
            // A manual check sends "5*1", an automatic one "5*0".
            string szOutput = "5" + "*" + szCheckByManual;
            ExecutePileInServer(szOutput);

        }
        public bool ShowChangeAccountDlg()
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;
            string szInput = string.Empty;
            string szOutput = "6";
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 打开超链接
        /// </summary>
        /// <param name="nLinkType"></param>
        /// <returns></returns>
        public bool OpenHyperLink(int nLinkType)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;
            string szLbType = nLinkType.ToString();
            string szInput = string.Empty;
            // For example, nLinkType 3 sends "7*3".
            string szOutput = "7" + "*" + szLbType;
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 获取注册用户用户信息
        /// </summary>
        /// <returns></returns>
        public Lb_UserInfo GetLBUserInfo()
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return null;
            string szInput = string.Empty;
            string szOutput = "8";
            szInput = ExecutePileInServer(szOutput);
            // The reply line must be a JSON object whose keys match Lb_UserInfo's public fields;
            // text that is not valid JSON makes DeserializeObject throw, and nothing here catches
            // it.
            return JsonConvert.DeserializeObject<Lb_UserInfo>(szInput);
        }

        public bool CheckSteelRevitCert(bool bOnlyCheckLocalCert, bool bForceCheck, bool bShowPayDialog)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;

            string szInput = string.Empty;
            // The three flags are appended as 0/1 in parameter order, so (true, false, true) gives
            // "9*1*0*1".
            string szOutput = "9*";
            string szTmp = bOnlyCheckLocalCert == true ? "1" : "0";
            szOutput += szTmp;
            szTmp = bForceCheck == true ? "1" : "0";
            szOutput += ("*" + szTmp);
            szTmp = bShowPayDialog == true ? "1" : "0";
            szOutput += ("*" + szTmp);

            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public bool CheckFileUpdateExV2(string strVersion, string strNetModuleDir)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;

            string szInput = string.Empty;
            // For example, ("2.1", "D:\net") gives "10*2.1*D:\net"; both arguments go in as they
            // are, between '*' separators.
            string szOutput = "10*";
            szOutput += strVersion;
            szOutput += ("*" + strNetModuleDir);

            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public bool SetLubanNetProcessMainWnd(string strWndPtr)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;

            string szInput = string.Empty;
            string szOutput = "11*";
            // The window handle travels as the caller's text, unchanged.
            szOutput += strWndPtr;
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public eCheckState CheckAppLicense()
        {
            //调用远端命令
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return eCheckState.eUnLoadDll;
            
            string szInput = string.Empty;
            string szOutput = "12";
            szInput = ExecutePileInServer(szOutput);
            // Reply "2" maps to eCheck and "0" to eUnCheck; "1", "null" or anything else maps to
            // eUnLoadDll.
            if (szInput =="2")
            {
                return eCheckState.eCheck;
            }
            else if (szInput == "0")
            {
                return eCheckState.eUnCheck;
            }
            else
            {
                return eCheckState.eUnLoadDll;
            }
        }

        public bool GetLbimFile(ref string sPath)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;
            string szInput = string.Empty;
            string szOutput = "13*";
            // sPath is both the argument sent and, on success, where the client's returned path is
            // written back.
            szOutput += sPath;
            szInput = ExecutePileInServer(szOutput);
            // Expects "1*<path>": "1*C:\p\a.lbim" splits into two parts and replaces sPath. A
            // returned path containing '*' splits into more parts and is reported as failure, with
            // sPath unchanged.
            string[] strArray = szInput.Split('*');
            // 检验lbim文件是否存在
            if (2 == strArray.Length && "1" == strArray[0])
            {
                sPath = strArray[1];
                return true;
            }
            return false;
        }

        public bool SetLbimFile(string sPath)
        {
            if (!m_bCreatedSuccess)////假如启动命名管道失败
                return false;
            string szInput = string.Empty;
            string szOutput = "14*";
            szOutput += sPath;
            szInput = ExecutePileInServer(szOutput);
            if ("1" != szInput)
            {
                return false;
            }
            return true;

        }
        #endregion
        #region 私有方法
        #region  创建管道
        /// <summary>
        /// 创建管道(服务端模式)
        /// </summary>
        private void CreateNamedPipeInServer()
        {
            // Cleared first so every early return below leaves the instance marked unusable; the
            // GUID pipe name is fresh for each instance and is handed to the client on its command
            // line.
            m_bCreatedSuccess = false;// 标记是否创建成功
            //实现进程1和进程2的命名管道通信
            m_strPileName = System.Guid.NewGuid().ToString();
            #region 进程1的管道

            //创建管道PIPE_ACCESS_DUPLEX:管道支持双向数据传输，服务端和客户端都可以读写数据
            m_PipeServer = new NamedPipeServerStream(m_strPileName, PipeDirection.InOut, 1);

            if (m_PipeServer != null)
            {
                try
                {
                    // The client must be launched before WaitForConnection, which blocks until
                    // some client connects to this name; the instance limit of 1 admits only that
                    // one client.
                    if (!StartNamedPileClient())//假如启动命名管道客户失败
                        return;
                    //等待客户端的连接
                    m_PipeServer.WaitForConnection();
                    //等客户端连接成功才打开读写的流
                    m_PipeServer.ReadMode = System.IO.Pipes.PipeTransmissionMode.Byte;

                    //检查服务端是否已经连接成功
                    if (!m_PipeServer.IsConnected)
                        return;//假如连接失败
                    //创建读写流
                    this.m_StreamReader = new StreamReader(m_PipeServer);
                    // Reader and writer share the one duplex pipe, so commands and replies must
                    // strictly alternate, which ExecutePileInServer keeps.
                    this.m_StreamWriter = new StreamWriter(m_PipeServer);
                }
                catch (IOException)
                {
                    // An IOException during connection kills the launched client so it is not left
                    // running without a server; the flag stays false.
                    StopNamedPileClient();
                    return;
                }


            }

            #endregion
            // Reached after the client started, connected and the streams were created; the early
            // return on IsConnected and the catch both skip it.
            m_bCreatedSuccess = true;// 标记是否创建成功
        }
        /// <summary>
        /// 移除管道
        /// </summary>
        public void RemoveNamedPipeInServer()
        {
            // Cleared first so command methods stop using the pipe while it is being closed.
            m_bCreatedSuccess = false;// 标记是否创建成功
            #region 进程1的管道
            if (m_PipeServer != null)
            {
                m_PipeServer.Close();//关闭管道
                m_PipeServer = null;
            }
            #endregion

            // The client process is killed after the server end is closed.
            this.StopNamedPileClient();//移除客户端
        }
        #endregion

        #region 开始命名管道客户程序
        /// <summary>
        /// 开始命名管道客户程序
        /// </summary>
        /// <returns>是否开始成功</returns>
        bool StartNamedPileClient()
        {
            // 获取客户端程序的路径
            string ClientPath = Assembly.GetExecutingAssembly().Location;
            // Cuts the assembly's file name at the platform's separator to leave its folder.
            int nPos = ClientPath.LastIndexOf(Path.DirectorySeparatorChar);
            // Cuts off the file name, so "C:\a\b\x.dll" becomes "C:\a\b"; the separator is added
            // back when the executable name is appended.
            if (nPos != -1)
                ClientPath = ClientPath.Remove(nPos, ClientPath.Length - nPos);
            try
            {
                // 启动命名管道客户程序
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = ClientPath + Path.DirectorySeparatorChar + "SyraVioClientForSteel.exe";
                startInfo.Verb = "runas"; //以管理员权限启动
                // The GUID pipe name is the only argument, which is how the client knows which
                // pipe to open.
                startInfo.Arguments = m_strPileName;

                startInfo.WindowStyle = ProcessWindowStyle.Minimized;
                m_ClientProcess = System.Diagnostics.Process.Start(startInfo);
            }
            catch (Exception)
            {
                // Any exception from building the start info or from Process.Start, such as a
                // missing executable, is reported as false, and the caller then leaves setup
                // unfinished.
                return false;// 启动失败
            }
            return true;// 启动成功
        }
        #endregion
        #region 终止命名管道客户程序
        /// <summary>
        /// 终止命名管道客户程序
        /// </summary>
        void StopNamedPileClient()
        {
            if (m_ClientProcess != null)
            {
                // Kill ends the process without waiting for it; dropping the reference makes a
                // second call do nothing.
                m_ClientProcess.Kill();
                m_ClientProcess = null;
            }
        }
        #endregion

        #region 服务端管道通信  读/写
        /// <summary>
        /// 服务端管道的读
        /// </summary>
        private string NamedPipeReadInServer()
        {
            // Blocks until the client writes a full line; returns null if the pipe closes before
            // one arrives.
            return this.m_StreamReader.ReadLine();
        }

        /// <summary>
        /// 服务端管道的写
        /// </summary>
        private void NamedPipeWriteInServer(string strInput)
        {
            // WriteLine adds the line terminator the client reads up to; without the Flush the
            // line could stay in StreamWriter's buffer, and the following ReadLine would wait for
            // a reply to a command the client never received.
            this.m_StreamWriter.WriteLine(strInput);
            //强制将命令传递到输出流
            this.m_StreamWriter.Flush();
        }

        /// <summary>
        /// 使用命名管道执行相关命令（服务端模式）
        /// </summary>
        /// <param name="strOutput">写入管道的字符串命令</param>
        /// <returns>从管道读出的字符串命令结果</returns>
        private string ExecutePileInServer(string strOutput)
        {
            // Every command method routes through here, so each write is paired with exactly one
            // read and replies cannot drift out of step with requests.
            try
            {
                NamedPipeWriteInServer(strOutput);
                return NamedPipeReadInServer() ?? "null";
            }
            catch (Exception)
            {
                // A closed pipe (no reply line) and any write or read failure become the text "null",
                // which every "1" check treats as failure; GetLBUserInfo then deserializes it to a null object.
                return "null";
            }
        }
        #endregion
        #endregion
    }

}
