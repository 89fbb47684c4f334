/*
 * Connects the add-in to Revit startup and shutdown. Startup subscribes to view activation, builds
 * the ribbon through LbRebarAppUI, refreshes the account buttons and enables the rebar ribbon
 * items according to CanExport. Shutdown unsubscribes and removes the named pipe held by the
 * networking singleton. Each view activation clears the pending rebar view data in CRebarExecute,
 * but only when CRevitMgr reports that the active document changed.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using IxroBex.MappingRebar;
using RevitMgr;

namespace IxroBex.AppEntry
{
    /// <summary>
    /// 插件入口，IxroBex.addin 中登记的应用程序类
    /// </summary>
    public class LbRebarApp : IExternalApplication
    {
        /// <summary>
        /// 创建插件页签并刷新账号按钮；未通过证书检查且未登录时，页签上的面板不可用
        /// </summary>
        public Result OnStartup(UIControlledApplication application)
        {
            application.ViewActivated += OnViewActivated;
            // The view handler is attached before UI setup, so it stays subscribed even when setup
            // fails; OnShutdown is what removes it.
            if (!LbRebarAppUI.AppUI.InitializeAppUI(application))
            {
                return Result.Failed;
            }
            LbRebarAppUI.AppUI.RefreshAccountState();
            LbRebarAppUI.AppUI.EnableLubanSteelRibbonItems(LbRebarAppUI.AppUI.CanExport());
            return Result.Succeeded;
        }

        /// <summary>
        /// 结束联网客户端
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            application.ViewActivated -= OnViewActivated;
            ObraRen.LubanNetNamedPileServer.GetInstance().RemoveNamedPipeInServer();
            return Result.Succeeded;
        }

        /// <summary>
        /// 切换到其他工程时，待完成的钢筋属于原工程，清除它们及界面状态
        /// </summary>
        private void OnViewActivated(object sender, ViewActivatedEventArgs e)
        {
            // Switching views inside the same document keeps the pending rebar; only a document
            // switch discards it.
            if (CRevitMgr.GetInstance.IsActiveDocumentChange())
            {
                CRebarExecute.GetInstance.ClearViewData();
            }
        }
    }
}
