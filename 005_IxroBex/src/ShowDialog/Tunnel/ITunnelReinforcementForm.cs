/*
 * Defines the tunnel rebar categories and the loop-bar node choice. It also defines the interface
 * a tunnel reinforcement dialog exposes, so layout code can ask it for per-category parameters,
 * the node type and two numeric parameters.
 */
using IxroBex.CommonClasses;

namespace IxroBex.ShowDialog.Tunnel
{
    /// <summary>
    /// 隧道钢筋的类别。拼音名与 eCategory_* 名是同一类别的两个名字，取值相同：
    /// 界面按拼音名存放，布筋按 eCategory_* 名读取。
    /// </summary>
    public enum ERebarCategory
    {
        eCategory_WCECZXZJ,                                     // 外侧二衬纵向主筋
        eCategory_NCECZXZJ,                                     // 内侧二衬纵向主筋
        eCategory_WCYGZXZJ,                                     // 外侧仰拱纵向主筋
        eCategory_NCYGZXZJ,                                     // 内侧仰拱纵向主筋
        eCategory_HXZJ,                                         // 环向主筋
        eCategory_LGJ,                                          // 拉钩筋
        /// <summary>
        /// These aliases reuse the values 0 to 5, so Enum.ToString on such a value may return
        /// either name; compare categories by value, not by name.
        /// </summary>
        WaiCeErChenZongXiang = eCategory_WCECZXZJ,
        NeiCeErChenZongXiang = eCategory_NCECZXZJ,
        WaiCeYangGongZongXiang = eCategory_WCYGZXZJ,
        NeiCeYangGongZongXiang = eCategory_NCYGZXZJ,
        HuanXiangZhuJin = eCategory_HXZJ,
        LaGou = eCategory_LGJ,
    }

    /// <summary>
    /// 环向主筋节点，节点一为默认值
    /// </summary>
    public enum ENodeType
    {
        eNode_TypeFirst,
        eNode_TypeSecond,
    }

    /// <summary>
    /// 隧道配筋界面交给布筋的参数
    /// </summary>
    public interface ITunnelReinforcementForm
    {
        stRebarPtyParam GetRebarUIParaByCategory(ERebarCategory eCategory);
        ENodeType GetNodeType();
        double GetParamaterA();
        double GetParamaterB();
    }
}
