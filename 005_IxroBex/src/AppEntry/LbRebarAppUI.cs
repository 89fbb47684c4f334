/*
 * Builds one Revit ribbon tab of command buttons and switches the account buttons on that tab
 * between signed-out and signed-in states. A lazily created single instance keeps the Revit ribbon
 * items it creates, so later calls can change their visibility. InitializeAppUI must run first,
 * because every other method reads the button fields it fills. RefreshAccountState stores the user
 * info it gets from the server in m_UserInfo, and CanExport and CheckAppUpdate read that stored
 * value. The two split buttons reach the underlying Autodesk.Windows ribbon controls through
 * reflection, because the Revit API object does not expose the properties that are set on them.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace IxroBex.AppEntry
{
    /// <summary>
    /// Has a private constructor, so the AppUI property is the only way to get an instance, and
    /// every caller shares the same stored buttons and user info.
    /// </summary>
    public class LbRebarAppUI
    {
        /// <summary>
        /// Stays null until AppUI is first read; after that the same object is returned for the
        /// rest of the process.
        /// </summary>
        private static LbRebarAppUI m_LbRebarAppUI = null;
        public static LbRebarAppUI AppUI
        {
            get
            {
                if (null == m_LbRebarAppUI)
                {
                    m_LbRebarAppUI = new LbRebarAppUI();
                }
                return m_LbRebarAppUI;
            }
        }
        /// <summary>
        /// Read once when the type is initialized, so it is the full file path of the loaded
        /// assembly. The account, update and about buttons use this path directly, while the tool
        /// buttons use the rebuilt AssemblyName.
        /// </summary>
        static string m_strExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        /// <summary>
        /// Holds the assembly's folder without a trailing separator once InitializeAppUI has
        /// stripped the file name. It stays "" before that call or when the call returns false.
        /// </summary>
        private string m_strLbimAppPath = "";

        #region---------------界面控件-------------------
        /// <summary>
        /// Null until InitializeAppUI assigns them. In this class only the four account buttons are
        /// changed again later, by RefreshAccountState.
        /// </summary>
        private PushButton m_tunnelBtn = null;
        private SplitButton m_tunnelECPullBtn = null;
        private SplitButton m_tunnelYGPullBtn = null;
        private PushButton m_meshPlaneBtn = null;
        private PushButton m_ProfileBtn = null;
        private PushButton m_ProfileParallelEdgeBtn = null;
        private PushButton m_freeRebarBtn = null;
        private PushButton m_assignEdgeBtnData = null;
        private PushButton m_assignPointBtnData = null;
        private PushButton m_HookRebarBtn = null;
        private PushButton m_assignEdgeHookRebarBtn = null;
        private PushButton m_pileBtn = null;
        private PushButton m_platformBtn = null;
        private PushButton m_ExtensionTrimBtn = null;
        private PushButton m_RebarHelpBtn = null;
        private PushButton m_DrawBaseLineBtn = null;

        private PushButton m_accountOutBtn = null;
        private PushButton m_accountInBtn = null;
        private PushButton m_mylubanBtn = null;
        private PushButton m_changeActBtn = null;
        /// <summary>
        /// Null until the first RefreshAccountState call. CanExport and CheckAppUpdate dereference
        /// it, so that call has to come before them.
        /// </summary>
        private ObraRen.Lb_UserInfo m_UserInfo = null;
        #endregion

        /// <summary>
        /// Empty and private; all the setup work happens in InitializeAppUI, not in construction.
        /// </summary>
        private LbRebarAppUI()
        {
        }

        /// <summary>
        /// Builds the whole tab, so it must be called only once per session. Revit rejects a second
        /// CreateRibbonTab or CreateRibbonPanel with the same names. It returns false only when the
        /// assembly path has no directory separator, and then the tab is created with no panels. Every item
        /// is stored in the singleton so that later calls can change its visibility.
        /// </summary>
        public bool InitializeAppUI(UIControlledApplication rvtAppUI)
        {
            // This tab name is repeated verbatim in every CreateRibbonPanel call below and in the
            // Id comparison in EnableLubanSteelRibbonItems, so renaming it means changing every
            // copy.
            rvtAppUI.CreateRibbonTab("鲁班钢筋(Civil版)");

            string path = m_strExecutingAssemblyPath;
            // Strips the file name at the platform's separator to get the install folder. For example,
            // "C:\x\bin\IxroBex.dll" becomes "C:\x\bin". Icons are then loaded from the
            // sibling folder "C:\x\res". A missing image file makes BitmapImage throw, which
            // aborts the rest of the ribbon setup.
            int lastSeparatorIndex = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            if (lastSeparatorIndex != -1)
                m_strLbimAppPath = path.Remove(lastSeparatorIndex, (path.Length - lastSeparatorIndex));
            else
                return false;
            // Rebuilds the assembly path from the folder with a hard-coded backslash and a fixed
            // file name. For example, "C:\x\bin" becomes "C:\x\bin\IxroBex.dll".
            string AssemblyName = m_strLbimAppPath + "\\IxroBex.dll";

            #region-------------------------隧道-------------------------
            RibbonPanel tunnelPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "隧道");
            // The first argument is the internal item name, which must be unique within its panel,
            // and the second is the visible label. The last argument is the full class name,
            // including the namespace; Revit resolves it when the button is clicked, not here.
            PushButtonData tunnelBtnData = new PushButtonData("tunnelBtnData", "隧道钢筋", AssemblyName,
                                                              "LbRebarAppCmd.LbRebarTunnelCmd");
            tunnelBtnData.ToolTip = "进行隧道布筋";
            string strImage1 = m_strLbimAppPath + @"\..\res\TLRebar.png";
            // The ".." segment stays in the string; an absolute Uri compacts it, so
            // "C:\x\bin\..\res\TLRebar.png" resolves to C:\x\res\TLRebar.png.
            Uri uriImage1 = new Uri(strImage1, UriKind.Absolute);
            tunnelBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            // AddItem returns the base RibbonItem. The cast gives the PushButton that is kept for
            // later property changes.
            m_tunnelBtn = tunnelPanel.AddItem(tunnelBtnData) as PushButton;

            // A split button is created empty. Its SplitButton object exists only after it is
            // added to the panel, which is why the child buttons are attached after AddItem.
            SplitButtonData tunnelECpullBtnData = new SplitButtonData("SpecifyERCHENCurve", "指定二衬线");
            tunnelECpullBtnData.ToolTip = "通过选取实体边线或者模型线来指定二衬";
            m_tunnelECPullBtn = tunnelPanel.AddItem(tunnelECpullBtnData) as SplitButton;

            PushButtonData tunnelBtnData1 = new PushButtonData("tunnelBtnData1", "选择实体边",
                                                               AssemblyName,
                                                               "LbRebarAppCmd.LbRebarTunnelCmd1");
            tunnelBtnData1.ToolTip = "选择实体边";
            strImage1 = m_strLbimAppPath + @"\..\res\TAEC.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            tunnelBtnData1.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            // The first child added becomes the split button's initial current item; the second
            // child below shares the same icon.
            m_tunnelECPullBtn.AddPushButton(tunnelBtnData1);

            PushButtonData tunnelBtnData2 = new PushButtonData("tunnelBtnData2", "选择模型线",
                                                               AssemblyName,
                                                               "LbRebarAppCmd.LbRebarTunnelCmd2");
            tunnelBtnData2.ToolTip = "选择模型线";
            strImage1 = m_strLbimAppPath + @"\..\res\TAEC.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            tunnelBtnData2.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_tunnelECPullBtn.AddPushButton(tunnelBtnData2);

            // Runs after both children exist. Passing false for synchronisation keeps the split
            // button's label fixed to the given text instead of taking the label of whichever
            // child was used last.
            SetRibbonSplitButtonState(m_tunnelECPullBtn, "指定二衬线", false);

            // A second split button built the same way. Its internal name differs from the first
            // one, because names must be unique within the panel.
            SplitButtonData tunnelYGpullBtnData = new SplitButtonData("SpecifyCurveSecond", "指定仰拱线");
            tunnelYGpullBtnData.ToolTip = "通过选取实体边线或者模型线来指定仰拱线";
            m_tunnelYGPullBtn = tunnelPanel.AddItem(tunnelYGpullBtnData) as SplitButton;

            PushButtonData tunnelBtnData3 = new PushButtonData("tunnelBtnData3", "选择实体边",
                                                               AssemblyName,
                                                               "LbRebarAppCmd.LbRebarTunnelCmd3");
            tunnelBtnData3.ToolTip = "选择实体边";
            strImage1 = m_strLbimAppPath + @"\..\res\TAYG.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            tunnelBtnData3.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_tunnelYGPullBtn.AddPushButton(tunnelBtnData3);

            PushButtonData tunnelBtnData4 = new PushButtonData("tunnelBtnData4", "选择模型线",
                                                               AssemblyName,
                                                               "LbRebarAppCmd.LbRebarTunnelCmd4");
            tunnelBtnData4.ToolTip = "选择模型线";
            strImage1 = m_strLbimAppPath + @"\..\res\TAYG.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            tunnelBtnData4.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_tunnelYGPullBtn.AddPushButton(tunnelBtnData4);

            SetRibbonSplitButtonState(m_tunnelYGPullBtn, "指定仰拱线", false);
            #endregion

            #region-------------------------桩基-------------------------
            // A panel with a single button; its construction follows the same pattern as the
            // tunnel button.
            RibbonPanel pilePanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "桩基");
            PushButtonData pileBtnData = new PushButtonData("pileBtnData", "桩配筋", AssemblyName,
                                                            "LbRebarAppCmd.LbRebarPileCmd");
            pileBtnData.ToolTip = "进行桩配筋";
            strImage1 = m_strLbimAppPath + @"\..\res\pile.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            pileBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_pileBtn = pilePanel.AddItem(pileBtnData) as PushButton;
            #endregion

            #region-------------------------承台-------------------------
            RibbonPanel platformPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "承台");
            // The same pattern with no ToolTip set, so the button shows only its label on hover.
            PushButtonData platformBtnData = new PushButtonData("platformBtnData", "承台钢筋", AssemblyName,
                                                                "LbRebarAppCmd.LbRebarPlatformCmd");
            strImage1 = m_strLbimAppPath + @"\..\res\platform.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            platformBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_platformBtn = platformPanel.AddItem(platformBtnData) as PushButton;
            #endregion

            #region-------------------------普通模型配筋-------------------------
            RibbonPanel bgViewMeshPlanePanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "平面布筋");
            // The internal name differs from the class name and the label; only the class-name
            // string decides which command runs.
            PushButtonData bgViewMeshPlaneBtnData = new PushButtonData("meshPlaneBtn", "平面布筋", AssemblyName,
                                                                       "LbRebarAppCmd.LbRebarMeshPlaneCmd");
            bgViewMeshPlaneBtnData.ToolTip = "进行平面布筋";
            strImage1 = m_strLbimAppPath + @"\..\res\Plane.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            bgViewMeshPlaneBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_meshPlaneBtn = bgViewMeshPlanePanel.AddItem(bgViewMeshPlaneBtnData) as PushButton;
            #endregion

            #region-------------------------剖面配筋-------------------------
            RibbonPanel meshProfilePanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "剖面布筋");
            PushButtonData meshProfileBtnData = new PushButtonData("meshProfileBtn", "剖面布筋", AssemblyName,
                                                                   "LbRebarAppCmd.LbRebarProfileCmd");
            meshProfileBtnData.ToolTip = "进行剖面布筋";
            strImage1 = m_strLbimAppPath + @"\..\res\Profile.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            meshProfileBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_ProfileBtn = meshProfilePanel.AddItem(meshProfileBtnData) as PushButton;

            // This second button in the panel reuses Profile.png, so the two buttons look the same
            // apart from their labels.
            PushButtonData meshProfileParallelEdgeBtnData = new PushButtonData("meshProfileParallelEdgeBtn",
                                                                               "指定平行边",
                                                                               AssemblyName,
                                                                               "LbRebarAppCmd.LbRebarProfileParallelEdgeCmd");
            meshProfileParallelEdgeBtnData.ToolTip = "指定模型线的平行边";
            strImage1 = m_strLbimAppPath + @"\..\res\Profile.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            meshProfileParallelEdgeBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_ProfileParallelEdgeBtn = meshProfilePanel.AddItem(meshProfileParallelEdgeBtnData) as PushButton;
            #endregion

            #region-------------------------绘制钢筋-------------------------
            // The three buttons in this panel are added one after another as separate large items,
            // not stacked.
            RibbonPanel freeDrawRebarPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "自由绘筋");
            PushButtonData freeDrawRebarBtnData = new PushButtonData("freeBtnData", "自由绘筋", AssemblyName,
                                                                     "LbRebarAppCmd.LbRebarFreeCmd");
            freeDrawRebarBtnData.ToolTip = "绘制钢筋，可以指定平行边和延伸端点";
            strImage1 = m_strLbimAppPath + @"\..\res\FRebar.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            freeDrawRebarBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_freeRebarBtn = freeDrawRebarPanel.AddItem(freeDrawRebarBtnData) as PushButton;

            // The label "指定平行边" is used again in the next panel. That is allowed because only the
            // internal names must be unique within a panel.
            PushButtonData freeDrawAssignEdgeBtnData = new PushButtonData("AssignEdgeBtnData", "指定平行边",
                                                                          AssemblyName,
                                                                          "LbRebarAppCmd.LbRebarAssignEdgeCmd");
            freeDrawAssignEdgeBtnData.ToolTip = "指定模型线的平行边";
            strImage1 = m_strLbimAppPath + @"\..\res\AERebar.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            freeDrawAssignEdgeBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_assignEdgeBtnData = freeDrawRebarPanel.AddItem(freeDrawAssignEdgeBtnData) as PushButton;

            PushButtonData freeDrawAssignPointBtnData = new PushButtonData("AssignPointBtnData", "指定延伸端点",
                                                                           AssemblyName,
                                                                           "LbRebarAppCmd.LbRebarAssignPointCmd");
            freeDrawAssignPointBtnData.ToolTip = "指定模型线端点的延伸端点";
            strImage1 = m_strLbimAppPath + @"\..\res\FAPRebar.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            freeDrawAssignPointBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_assignPointBtnData = freeDrawRebarPanel.AddItem(freeDrawAssignPointBtnData) as PushButton;
            #endregion

            #region-------------------------拉钩筋-------------------------
            RibbonPanel hookRebarPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "拉钩筋");
            PushButtonData hookRebarBtnData = new PushButtonData("HookRebarBtnData", "拉钩筋", AssemblyName,
                                                                 "LbRebarAppCmd.LbRebarHookCmd");
            hookRebarBtnData.ToolTip = "绘制拉钩筋";
            strImage1 = m_strLbimAppPath + @"\..\res\HRebar.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            hookRebarBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_HookRebarBtn = hookRebarPanel.AddItem(hookRebarBtnData) as PushButton;

            // Shares the AERebar.png icon and label with the edge button in the previous panel but
            // calls a different command class.
            PushButtonData freeDrawAssignHookBtnData = new PushButtonData("AssignEdgeHookRebarBtnData", "指定平行边",
                                                                          AssemblyName,
                                                                          "LbRebarAppCmd.LbRebarAssignEdgeHookCmd");
            freeDrawAssignHookBtnData.ToolTip = "指定模型线的平行边";
            strImage1 = m_strLbimAppPath + @"\..\res\AERebar.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            freeDrawAssignHookBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_assignEdgeHookRebarBtn = hookRebarPanel.AddItem(freeDrawAssignHookBtnData) as PushButton;
            #endregion

            #region-------------------------基线-------------------------
            // A one-button panel following the same create, set image, add sequence.
            RibbonPanel baseLinePanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "绘制基线");
            PushButtonData baseLineBtnData = new PushButtonData("DrawBaseLineBtnData", "绘制基线",
                                                                AssemblyName, "LbRebarAppCmd.LbRebarDrawBaseLineCmd");
            baseLineBtnData.ToolTip = "选择实体平面绘制基线";
            strImage1 = m_strLbimAppPath + @"\..\res\DrawBaseLine.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            baseLineBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_DrawBaseLineBtn = baseLinePanel.AddItem(baseLineBtnData) as PushButton;
            #endregion

            #region-------------------------编辑-------------------------
            // The editing panel holds only the extend-and-trim button.
            RibbonPanel editPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "编辑");
            PushButtonData extensionTrimBtnData = new PushButtonData("ExtensionTrimBtnData", "裁剪延伸",
                                                                     AssemblyName,
                                                                     "LbRebarAppCmd.LbRebarExtensionTrimCmd");
            extensionTrimBtnData.ToolTip = "指定平面延伸与裁剪钢筋";
            strImage1 = m_strLbimAppPath + @"\..\res\ExtensionTrim.png";
            uriImage1 = new Uri(strImage1, UriKind.Absolute);
            extensionTrimBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriImage1);
            m_ExtensionTrimBtn = editPanel.AddItem(extensionTrimBtnData) as PushButton;
            #endregion

            #region-------------------------配置-------------------------
            // The four buttons created here are the ones RefreshAccountState toggles. Their
            // starting visibility (only the signed-out button shown) matches that method's
            // signed-out branch, so the panel looks right before the first refresh.
            RibbonPanel accountPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "账号");

            PushButtonData accountOutButtonData = new PushButtonData("accountOutBtnData",
                                                                     "未登录",
                                                                     m_strExecutingAssemblyPath,
                                                                     "LbRebarAppCmd.LBRebarAccountLogin");
            string strAccountOutImage = m_strLbimAppPath + @"\..\res\NACCT.png";
            Uri uriAccountOutImage = new Uri(strAccountOutImage, UriKind.Absolute);
            accountOutButtonData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriAccountOutImage);
            m_accountOutBtn = accountPanel.AddItem(accountOutButtonData) as PushButton;
            // Starts as the only visible account button; RefreshAccountState hides it once a user
            // is recognised.
            m_accountOutBtn.Visible = true;

            PushButtonData accountInBtnButtonData = new PushButtonData("accountInBtnData",
                                                                       "已登录",
                                                                       m_strExecutingAssemblyPath,
                                                                       "LbRebarAppCmd.LBRebarAccountInfo");
            string strAccountInImage = m_strLbimAppPath + @"\..\res\YACCT.png";
            Uri uriAccountInImage = new Uri(strAccountInImage, UriKind.Absolute);
            accountInBtnButtonData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriAccountInImage);
            m_accountInBtn = accountPanel.AddItem(accountInBtnButtonData) as PushButton;
            // Hidden until RefreshAccountState finds a known user type or a nickname. Its tooltip
            // is then set to the user's display name.
            m_accountInBtn.Visible = false;

            PushButtonData changeActBtnData = new PushButtonData("changeActBtnData",
                                                                 "切换用户", m_strExecutingAssemblyPath,
                                                                 "LbRebarAppCmd.LBRebarChangeAccount");
            string strChangeActImage = m_strLbimAppPath + @"\..\res\Change.png";
            Uri uriChangeActImage = new Uri(strChangeActImage, UriKind.Absolute);
            changeActBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriChangeActImage);
            m_changeActBtn = accountPanel.AddItem(changeActBtnData) as PushButton;
            // Shown and hidden together with the signed-in button and the link button.
            m_changeActBtn.Visible = false;

            PushButtonData mylubanBtnData = new PushButtonData("mylubanBtnData", "我的鲁班", m_strExecutingAssemblyPath,
                                                               "LbRebarAppCmd.LBRebarMyLubanSoft");
            string strMylubanImage = m_strLbimAppPath + @"\..\res\MyLB.png";
            Uri uriMylubanImage = new Uri(strMylubanImage, UriKind.Absolute);
            mylubanBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriMylubanImage);
            m_mylubanBtn = accountPanel.AddItem(mylubanBtnData) as PushButton;
            m_mylubanBtn.Visible = false;
            #endregion

            #region-------------------------配置-------------------------
            // The update and about buttons are not kept in fields, so nothing in this class can
            // change them after they are added.
            RibbonPanel otherPanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "其他");

            PushButtonData updateButtonData = new PushButtonData("updateBtnData", "检查更新", m_strExecutingAssemblyPath,
                                                                 "LbRebarAppCmd.LBRebarCheckUpdate");

            string strUpdateImage = m_strLbimAppPath + @"\..\res\Update.png";
            Uri uriUpdateImage = new Uri(strUpdateImage, UriKind.Absolute);
            updateButtonData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriUpdateImage);
            otherPanel.AddItem(updateButtonData);

            PushButtonData aboutLubanSteelButtonData = new PushButtonData("aboutBtnData", "关于", m_strExecutingAssemblyPath,
                                                                          "LbRebarAppCmd.LBRebarAboutLuban");

            string strAboutLubanImage = m_strLbimAppPath + @"\..\res\LBTS.png";
            Uri uriAboutLubanImage = new Uri(strAboutLubanImage, UriKind.Absolute);
            aboutLubanSteelButtonData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriAboutLubanImage);
            otherPanel.AddItem(aboutLubanSteelButtonData);


            // Unlike its two neighbours, the help button uses AssemblyName and is kept in
            // m_RebarHelpBtn.
            PushButtonData rebarHelpBtnData = new PushButtonData("RebarHelpBtnData", "帮助", AssemblyName,
                                                                 "LbRebarAppCmd.LbRebarHelp");
            rebarHelpBtnData.ToolTip = "帮助";
            string strHelpImage = m_strLbimAppPath + @"\..\res\Help.png";
            Uri uriHelpImage = new Uri(strHelpImage, UriKind.Absolute);
            rebarHelpBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriHelpImage);
            m_RebarHelpBtn = otherPanel.AddItem(rebarHelpBtnData) as PushButton;
            #endregion

            #region-------------------------模式-------------------------
            // Hidden when it is created. Its finish and cancel buttons are therefore not reachable
            // from the ribbon until the panel's Visible flag is set to true.
            RibbonPanel modePanel = rvtAppUI.CreateRibbonPanel("鲁班钢筋(Civil版)", "模式");
            modePanel.Visible = false;

            PushButtonData finishBtnData = new PushButtonData("finishBtnData", "完成", AssemblyName,
                                                              "LbRebarAppCmd.finishCmd");
            string strFinishImage = m_strLbimAppPath + @"\..\res\Ok_32px.png";
            Uri uriFinishImage = new Uri(strFinishImage, UriKind.Absolute);
            finishBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriFinishImage);
            modePanel.AddItem(finishBtnData);

            PushButtonData cancleBtnData = new PushButtonData("cancleBtnData", "取消", AssemblyName,
                                                              "LbRebarAppCmd.cancelCmd");
            string strCancleImage = m_strLbimAppPath + @"\..\res\cancel_32px.png";
            Uri uriCancleImage = new Uri(strCancleImage, UriKind.Absolute);
            cancleBtnData.LargeImage = new System.Windows.Media.Imaging.BitmapImage(uriCancleImage);
            modePanel.AddItem(cancleBtnData);
            #endregion


            // Reached only after every icon file has loaded, because a missing image throws before
            // this point.
            return true;


        }

        /// <summary>
        /// Asks the server from GetInstance() for the current user and stores the result in
        /// m_UserInfo for later calls. It then shows either the signed-out button or the three
        /// signed-in buttons, never both sets. The buttons it touches must already exist, so
        /// InitializeAppUI has to run first.
        /// </summary>
        public void RefreshAccountState()
        {
            m_UserInfo = ObraRen.LubanNetNamedPileServer.GetInstance().GetLBUserInfo();
            // An empty or null nickname counts as not signed in, even if a user name is present.
            bool bLogin = !string.IsNullOrEmpty(m_UserInfo.strNickName);
            // The signed-out branch needs both an unknown user type and no nickname. For example,
            // an unknown type with nickname "a" still takes the signed-in branch.
            if (m_UserInfo.nUserType == ObraRen.LB_USER_TYPE.UNKNOW_USER && !bLogin)
            {
                this.m_accountInBtn.Visible = false;
                this.m_accountInBtn.ToolTip = "";
                this.m_mylubanBtn.Visible = false;
                this.m_changeActBtn.Visible = false;
                this.m_accountOutBtn.Visible = true;
            }
            else
            {
                this.m_accountInBtn.Visible = true;
                // Shows the nickname when there is one and otherwise falls back to the user name.
                // For example, nickname "" with user name "u1" gives the tooltip "u1".
                this.m_accountInBtn.ToolTip = (bLogin) ? m_UserInfo.strNickName : m_UserInfo.strUserName;
                this.m_mylubanBtn.Visible = true;
                this.m_changeActBtn.Visible = true;
                this.m_accountOutBtn.Visible = false;
            }

        }

        /// <summary>
        /// Returns false only when the certificate check fails and the stored user type is unknown;
        /// in every other case it returns true.
        /// </summary>
        public bool CanExport()
        {
            string strVersion = @"1.0.0";
            bool bRet = true;
            // The && stops early, so m_UserInfo is read only when the certificate check fails.
            // That value is the one stored by the previous refresh, not a fresh one.
            if (!ObraRen.LubanNetNamedPileServer.GetInstance().CheckCertFile(strVersion) && m_UserInfo.nUserType == ObraRen.LB_USER_TYPE.UNKNOW_USER)
            {
                bRet = false;
            }
            // Runs after bRet is decided, so the refreshed account state affects the ribbon but
            // not this call's result.
            this.RefreshAccountState();
            return bRet;
        }

        /// <summary>
        /// Shows the account dialog, re-runs the certificate check only when the dialog returns
        /// true, and always refreshes the account buttons afterwards, even when the dialog is
        /// dismissed.
        /// </summary>
        public void AccountPanelLogin()
        {
            if (ObraRen.LubanNetNamedPileServer.GetInstance().ShowChangeAccountDlg())
            {
                ObraRen.LubanNetNamedPileServer.GetInstance().CheckSteelRevitCert(false, true, false);
            }
            this.RefreshAccountState();
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        public void CheckAppUpdate()
        {
            // Uses the same signed-out test as RefreshAccountState, but on the stored m_UserInfo,
            // so it depends on an earlier refresh.
            bool bLogin = !string.IsNullOrEmpty(m_UserInfo.strNickName);
            if (m_UserInfo.nUserType == ObraRen.LB_USER_TYPE.UNKNOW_USER && !bLogin)
            {
                // When the user is signed out, it offers the account dialog and refreshes the
                // buttons, then returns without checking for updates, even if the user has just
                // signed in.
                ObraRen.LubanNetNamedPileServer.GetInstance().ShowChangeAccountDlg();
                this.RefreshAccountState();
                return;
            }

            // Reached only for a recognised user; the update check is passed true.
            ObraRen.LubanNetNamedPileServer.GetInstance().CheckUpdate4App(true);
        }

        /// <summary>
        /// 进入鲁班云
        /// </summary>
        public bool OpenMyLubanLink()
        {
            // Starts as true and is cleared only when the link call below reports failure.
            bool bRet = true;

            // On failure it shows an error dialog and returns false; on success nothing else
            // happens here.
            if (!ObraRen.LubanNetNamedPileServer.GetInstance().OpenHyperLink(1))
            {
                Autodesk.Revit.UI.TaskDialog.Show("ERROR", "NetService Start failed.");
                bRet = false;
            }


            return bRet;
        }

        /// <summary>
        /// 激活鲁班钢筋菜单
        /// </summary>
        /// <param name="bEnbale"></param>
        public void EnableLubanSteelRibbonItems(bool bEnbale)
        {
            // Works on the Autodesk.Windows ribbon instead of the Revit API objects, and finds the
            // tab by comparing its Id with the name passed to CreateRibbonTab. If no tab matches,
            // nothing changes.
            foreach (Autodesk.Windows.RibbonTab ItemTab in Autodesk.Windows.ComponentManager.Ribbon.Tabs)
            {
                if ("鲁班钢筋(Civil版)" == ItemTab.Id)
                {
                    foreach (Autodesk.Windows.RibbonPanel ItemPanel in ItemTab.Panels)
                    {
                       // Applies to every panel of the tab, including the account and hidden mode
                       // panels. It changes only IsEnabled, so hidden panels stay hidden.
                       ItemPanel.IsEnabled = bEnbale;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts any Revit ribbon item but acts only when the underlying control is a
        /// RibbonSplitButton. For any other control the cast gives null and the method returns
        /// without changes.
        /// </summary>
        private void SetRibbonSplitButtonState(Autodesk.Revit.UI.RibbonItem RVTItem, string strText, bool IsSynWithCurItem)
        {
            //定位Revit内部控件
            Autodesk.Windows.RibbonSplitButton splitButton = GetRibbonItemByMethod(RVTItem) as Autodesk.Windows.RibbonSplitButton;
            if (splitButton != null)
            {
                //设置其它属性
                splitButton.Text = strText;//设置显示的文字
                splitButton.ShowText = true;//设置显示文字
                splitButton.ShowImage = true;//设置显示图标
                splitButton.IsSplit = true;//设置为分割模式
                // Large size matches the LargeImage icons set on the children, so the split button
                // lines up with the other large buttons in the panel.
                splitButton.Size = Autodesk.Windows.RibbonItemSize.Large;
                splitButton.IsSynchronizedWithCurrentItem = IsSynWithCurItem;
                splitButton.SynchronizeOption = Autodesk.Windows.RibbonListButton.RibbonListButtonSynchronizeOption.Automatic;//设置基于当前的选择模式为自动

            }
        }

        /// <summary>
        /// Uses reflection to call the non-public instance method getRibbonItem on the item's
        /// runtime type. If that method is absent, GetMethod returns null and the Invoke call
        /// throws. A result of any other type becomes null through the final cast, which
        /// SetRibbonSplitButtonState then skips.
        /// </summary>
        private Autodesk.Windows.RibbonItem GetRibbonItemByMethod(Autodesk.Revit.UI.RibbonItem item)
        {
            //动态调用私有方法获取对应控件
            System.Type rvtType = item.GetType();
            System.Reflection.MethodInfo methodInfo = rvtType.GetMethod("getRibbonItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            object rstNode = methodInfo.Invoke(item, null);
            return rstNode as Autodesk.Windows.RibbonItem;
        }
    }

}
