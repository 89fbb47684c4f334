/*
 * Declares the pile-cap category and loop-bar style enums and two shapes of one rebar row: a
 * resolved form with bar types and numbers, and a raw form holding each grid cell as text.
 */
using Autodesk.Revit.DB.Structure;

namespace IxroBex.ShowDialog.Platform
{
    /// <summary>
    /// 承台左侧分类列表的项，取值与列表顺序一致：上层、中间层、下层、环向、拉筋
    /// </summary>
    public enum EPaltformCatagory
    {
        ETopRebar = 0,
        EMidRebar = 1,
        EBotRebar = 2,
        ELoopRebar = 3,
        EHookRebar = 4,
    }

    /// <summary>
    /// 环向钢筋的布置样式：样式一连续，样式二搭接
    /// </summary>
    public enum ELoopRebarLayourStyle
    {
        enum_Continued,
        enum_Overlap,
    }

    /// <summary>
    /// 上层或下层钢筋的一排，钢筋类型已取出，长度为英尺
    /// </summary>
    public class platformLevelRebars
    {
        /// <summary>
        /// Fields are public and unset by default: bar types start null and numbers zero until a
        /// caller fills them.
        /// </summary>
        public RebarBarType XBarType;
        public double XSpacing;
        public RebarBarType YBarType;
        public double YSpacing;
        public double Bending;
        public double QiBuDistance;
    }

    /// <summary>
    /// 表格中的一行，各值为单元格文本
    /// </summary>
    public struct stPlatformLevelRebarData
    {
        public string row;
        public string XBarType;
        public string XSpacing;
        public string YBarType;
        public string YSpacing;
        public string Bending;
        public string QiBuDistance;
    }
}
