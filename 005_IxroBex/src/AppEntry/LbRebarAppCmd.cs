/*
 * Defines the external command classes behind the ribbon buttons. Each rebar button is a thin
 * subclass of CRebarCommand whose constructor only fixes a FunctionType. Execute passes that value
 * and the command data to the CRebarExecute singleton and turns its bool into Succeeded or Failed,
 * so a new rebar button needs only a subclass and an enum value. The account, update, about and
 * help commands implement IExternalCommand directly. They delegate to LbRebarAppUI, read the user
 * info from the networking singleton, or build a TaskDialog from the assembly name or the live
 * ribbon. Every concrete command is marked with manual transaction mode, so any transaction is
 * opened by the code it calls.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using IxroBex.AppEntry;
using IxroBex.MappingRebar;

// 插件页签上各按钮的命令（LbRebarAppUI 按类名登记）
namespace LbRebarAppCmd
{
    /// <summary>
    /// 布筋按钮：按功能类型执行布筋命令
    /// </summary>
    public abstract class CRebarCommand : IExternalCommand
    {
        /// <summary>
        /// The function this button stands for; it is set once by the subclass constructor and
        /// passed unchanged on every click.
        /// </summary>
        private readonly FunctionType m_eFunc;

        protected CRebarCommand(FunctionType eFunc)
        {
            m_eFunc = eFunc;
        }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The outcome comes only from the bool that CRebarExecute.Run returns; message and
            // elements are left untouched, so a failure carries no text back to Revit.
            return CRebarExecute.GetInstance.Run(m_eFunc, commandData) ? Result.Succeeded : Result.Failed;
        }
    }

    #region-------------------------隧道-------------------------
    [Transaction(TransactionMode.Manual)]
    public class LbRebarTunnelCmd : CRebarCommand
    {
        /// <summary>
        /// The five tunnel buttons differ only in FunctionType; LbRebarAppUIMgr.GetEnabledPanels
        /// puts all five in one case, so after any of them only the tunnel panel stays enabled.
        /// </summary>
        public LbRebarTunnelCmd() : base(FunctionType.enum_Drawing_Double_Cables) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarTunnelCmd1 : CRebarCommand
    {
        public LbRebarTunnelCmd1() : base(FunctionType.enum_Tunnel_Up_Edge) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarTunnelCmd2 : CRebarCommand
    {
        public LbRebarTunnelCmd2() : base(FunctionType.enum_Tunnel_Up_ModelCurve) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarTunnelCmd3 : CRebarCommand
    {
        public LbRebarTunnelCmd3() : base(FunctionType.enum_Tunnel_Down_Edge) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarTunnelCmd4 : CRebarCommand
    {
        public LbRebarTunnelCmd4() : base(FunctionType.enum_Tunnel_Down_ModelCurve) { }
    }
    #endregion

    #region-------------------------桩基、承台、平面布筋-------------------------
    [Transaction(TransactionMode.Manual)]
    public class LbRebarPileCmd : CRebarCommand
    {
        /// <summary>
        /// Of the pile, platform and plane-mesh functions, only enum_Mesh_Rebar has its own case in
        /// GetEnabledPanels (an empty list); pile and platform fall to the default and restore the
        /// initial ribbon state.
        /// </summary>
        public LbRebarPileCmd() : base(FunctionType.enum_Pile_Rebar) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarPlatformCmd : CRebarCommand
    {
        public LbRebarPlatformCmd() : base(FunctionType.enum_Platform) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarMeshPlaneCmd : CRebarCommand
    {
        public LbRebarMeshPlaneCmd() : base(FunctionType.enum_Mesh_Rebar) { }
    }
    #endregion

    #region-------------------------剖面布筋、自由绘筋、拉钩筋、基线-------------------------
    [Transaction(TransactionMode.Manual)]
    public class LbRebarProfileCmd : CRebarCommand
    {
        /// <summary>
        /// These eight section-based functions share one panel set in GetEnabledPanels, so their
        /// pending parameters can be continued in one batch before finish or cancel.
        /// </summary>
        public LbRebarProfileCmd() : base(FunctionType.enum_Profile_Rebar) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarProfileParallelEdgeCmd : CRebarCommand
    {
        public LbRebarProfileParallelEdgeCmd() : base(FunctionType.enum_Profile_ParallelEdge) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarFreeCmd : CRebarCommand
    {
        public LbRebarFreeCmd() : base(FunctionType.enum_Free_Rebar) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarAssignEdgeCmd : CRebarCommand
    {
        public LbRebarAssignEdgeCmd() : base(FunctionType.enum_Free_Edge) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarAssignPointCmd : CRebarCommand
    {
        public LbRebarAssignPointCmd() : base(FunctionType.enum_Free_ExtendEnd) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarHookCmd : CRebarCommand
    {
        public LbRebarHookCmd() : base(FunctionType.enum_Hook_Rebar) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarAssignEdgeHookCmd : CRebarCommand
    {
        public LbRebarAssignEdgeHookCmd() : base(FunctionType.enum_Hook_Edge) { }
    }

    [Transaction(TransactionMode.Manual)]
    public class LbRebarDrawBaseLineCmd : CRebarCommand
    {
        public LbRebarDrawBaseLineCmd() : base(FunctionType.enum_DrawBaseLine) { }
    }
    #endregion

    #region-------------------------编辑、模式-------------------------
    [Transaction(TransactionMode.Manual)]
    public class LbRebarExtensionTrimCmd : CRebarCommand
    {
        /// <summary>
        /// enum_Extend_Trim has no case in GetEnabledPanels, so after it every rebar panel that the
        /// manager disabled is turned back on.
        /// </summary>
        public LbRebarExtensionTrimCmd() : base(FunctionType.enum_Extend_Trim) { }
    }

    /// <summary>
    /// 完成：校验并创建所有待完成的钢筋
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class finishCmd : CRebarCommand
    {
        /// <summary>
        /// enum_Execute reaches the default branch of GetEnabledPanels, which returns null and
        /// returns the ribbon to its initial state after a batch.
        /// </summary>
        public finishCmd() : base(FunctionType.enum_Execute) { }
    }

    /// <summary>
    /// 取消：放弃待完成的钢筋并删除辅助线
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class cancelCmd : CRebarCommand
    {
        /// <summary>
        /// Like finish, enum_Cancel hits the default branch, so cancelling also re-enables the
        /// recorded panels.
        /// </summary>
        public cancelCmd() : base(FunctionType.enum_Cancel) { }
    }
    #endregion

    #region-------------------------账号-------------------------
    [Transaction(TransactionMode.Manual)]
    public class LBRebarAccountLogin : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Always reports Succeeded, whether or not the user actually completes the login.
            LbRebarAppUI.AppUI.AccountPanelLogin();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 已登录：显示当前账号
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class LBRebarAccountInfo : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // A null user info counts as not logged in and returns Failed without showing a
            // dialog.
            ObraRen.Lb_UserInfo userInfo = ObraRen.LubanNetNamedPileServer.GetInstance().GetLBUserInfo();
            if (null == userInfo)
            {
                return Result.Failed;
            }
            // The nickname goes on the first line and the user name on the second.
            TaskDialog.Show("已登录", userInfo.strNickName + "\n" + userInfo.strUserName);
            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class LBRebarChangeAccount : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Same body as LBRebarAccountLogin; changing account runs the same panel login flow.
            LbRebarAppUI.AppUI.AccountPanelLogin();
            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class LBRebarMyLubanSoft : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Unlike the other account commands, this one returns Failed when the link-opening
            // call returns false.
            return LbRebarAppUI.AppUI.OpenMyLubanLink() ? Result.Succeeded : Result.Failed;
        }
    }
    #endregion

    #region-------------------------其他-------------------------
    [Transaction(TransactionMode.Manual)]
    public class LBRebarCheckUpdate : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            LbRebarAppUI.AppUI.CheckAppUpdate();
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 关于：插件的名称和版本
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class LBRebarAboutLuban : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Name and version come from the executing assembly's own metadata, so the dialog
            // follows the build's assembly version without code edits.
            System.Reflection.AssemblyName name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            TaskDialog.Show("关于", name.Name + " " + name.Version);
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// 帮助：列出页签上各面板的按钮
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class LbRebarHelp : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            List<string> listLines = new List<string>();
            // Uses Autodesk.Windows.ComponentManager, whose tabs expose panels, visibility and
            // item text at run time.
            foreach (Autodesk.Windows.RibbonTab ItemTab in Autodesk.Windows.ComponentManager.Ribbon.Tabs)
            {
                // The tab is matched by Id against a fixed title; if no tab has that Id the loop
                // adds nothing.
                if ("鲁班钢筋(Civil版)" == ItemTab.Id)
                {
                    foreach (Autodesk.Windows.RibbonPanel ItemPanel in ItemTab.Panels)
                    {
                        // Hidden panels are skipped, but visible panels that are disabled, such as
                        // rebar panels turned off by LbRebarAppUIMgr, are still listed.
                        if (ItemPanel.IsVisible)
                        {
                            List<string> listTexts = new List<string>();
                            foreach (Autodesk.Windows.RibbonItem item in ItemPanel.Source.Items)
                            {
                                listTexts.Add(item.Text);
                            }
                            // Writes one line per panel; for example, panel 编辑 with items A and B
                            // becomes 编辑：A、B.
                            listLines.Add(ItemPanel.Source.Name + "：" + string.Join("、", listTexts));
                        }
                    }
                }
            }
            // When no tab matches or no panel is visible, the dialog still opens with empty
            // content.
            TaskDialog.Show("帮助", string.Join("\n", listLines));
            return Result.Succeeded;
        }
    }
    #endregion
}
