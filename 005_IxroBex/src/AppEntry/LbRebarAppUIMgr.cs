/*
 * Keeps a lazily created singleton that enables and disables the rebar ribbon panels after each
 * command. SetRibbonItemStateByFunctionType asks GetEnabledPanels which panels may stay usable,
 * then walks the fixed rebar panel list. A panel outside that set is disabled and recorded, and a
 * panel allowed again is re-enabled only if this class recorded it. A null set therefore restores
 * exactly the panels this class turned off.
 */
using System.Collections.Generic;
using IxroBex.MappingRebar;
using RevitMgr;

namespace IxroBex.AppEntry
{
    /// <summary>
    /// 按刚执行的命令设置插件页签上布筋面板的可用状态。有待完成的钢筋时只保留能接着这批钢筋
    /// 操作的面板，完成、取消及一次完成的命令之后恢复初始状态
    /// </summary>
    public class LbRebarAppUIMgr
    {
        private static LbRebarAppUIMgr m_LbRebarAppUIMgr = null;

        /// <summary>
        /// 布筋命令所在的面板，账号、其他和模式面板不受影响
        /// </summary>
        private static readonly string[] s_arrRebarPanels = { "隧道", "桩基", "承台", "平面布筋", "剖面布筋", "自由绘筋", "拉钩筋", "绘制基线", "编辑" };

        /// <summary>
        /// 在同一剖面上绘制模型线的钢筋，可以在同一批中接着布置
        /// </summary>
        private static readonly string[] s_arrSectionPanels = { "剖面布筋", "自由绘筋", "拉钩筋", "绘制基线" };

        /// <summary>
        /// 本类禁用的面板，恢复时只启用这些
        /// </summary>
        private IList<string> m_listDisabledPanels = new List<string>();

        public static LbRebarAppUIMgr instance
        {
            get
            {
                if (null == m_LbRebarAppUIMgr)
                {
                    m_LbRebarAppUIMgr = new LbRebarAppUIMgr();
                }
                return m_LbRebarAppUIMgr;
            }
        }

        private LbRebarAppUIMgr()
        {
        }

        public void SetRibbonItemStateByFunctionType(FunctionType eFunc)
        {
            IList<string> listEnabled = GetEnabledPanels(eFunc);
            foreach (string strPanel in s_arrRebarPanels)
            {
                Autodesk.Windows.RibbonPanel panel = CRevitMgr.GetLubanSteelRibbonPanel(strPanel);
                if (null == panel)
                {
                    // A panel missing from the ribbon is skipped and never recorded, so it is
                    // never restored later.
                    continue;
                }
                if (null == listEnabled || listEnabled.Contains(strPanel))
                {
                    // Remove returns true only for a panel this class disabled, so a panel
                    // switched off by other code stays off.
                    if (m_listDisabledPanels.Remove(strPanel))
                    {
                        panel.IsEnabled = true;
                    }
                }
                else if (panel.IsEnabled)
                {
                    panel.IsEnabled = false;
                    m_listDisabledPanels.Add(strPanel);
                }
            }
        }

        /// <summary>
        /// 命令之后可用的面板，null表示恢复初始状态。隧道的后续命令作用于最后一个参数；平面布筋
        /// 只有一个待完成参数，完成或取消前不能再开始；剖面上的几种钢筋共用剖面并在下一个命令前
        /// 收集参数(CRebarExecute)
        /// </summary>
        private static IList<string> GetEnabledPanels(FunctionType eFunc)
        {
            switch (eFunc)
            {
                case FunctionType.enum_Drawing_Double_Cables:
                case FunctionType.enum_Tunnel_Up_Edge:
                case FunctionType.enum_Tunnel_Up_ModelCurve:
                case FunctionType.enum_Tunnel_Down_Edge:
                case FunctionType.enum_Tunnel_Down_ModelCurve:
                    return new string[] { "隧道" };
                case FunctionType.enum_Mesh_Rebar:
                    // An empty array, unlike null, disables every present, enabled rebar panel,
                    // 平面布筋 included. For example, after enum_Mesh_Rebar all nine go off, and a
                    // later enum_Execute returns null and re-enables the recorded ones.
                    return new string[0];
                case FunctionType.enum_Profile_Rebar:
                case FunctionType.enum_Profile_ParallelEdge:
                case FunctionType.enum_Free_Rebar:
                case FunctionType.enum_Free_Edge:
                case FunctionType.enum_Free_ExtendEnd:
                case FunctionType.enum_Hook_Rebar:
                case FunctionType.enum_Hook_Edge:
                case FunctionType.enum_DrawBaseLine:
                    return s_arrSectionPanels;
                default:
                    return null;
            }
        }
    }
}
