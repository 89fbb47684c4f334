/*
 * Plain holder with no validation: each property reads and writes its own private field. The style
 * enum sits alongside it in the same namespace.
 */
using Autodesk.Revit.DB.Structure;

namespace IxroBex.ShowDialog.PilePlatform
{
    /// <summary>
    /// 桩主筋样式：Ⅰ式一种规格，Ⅱ式两种规格，Ⅲ式三种规格
    /// </summary>
    public enum EZJStyle
    {
        E_ZJStyleFirst,
        E_ZJStyleSecond,
        E_ZJStyleThird,
    }

    /// <summary>
    /// 拉筋、顶面定位筋、底部定位筋和斜筋的数据，长度为英尺
    /// </summary>
    public class CommonRebarData
    {
        /// <summary>
        /// Null until a caller assigns it; nothing here sets a default.
        /// </summary>
        private RebarBarType m_reberBarType;
        // 分布间距
        private double m_DistriuteSpacing;
        // 搭接长度（钢筋形状的参数A）
        private double m_dSize;

        public RebarBarType reberBarType
        {
            get { return m_reberBarType; }
            set { m_reberBarType = value; }
        }
        public double DistriuteSpacing
        {
            get { return m_DistriuteSpacing; }
            set { m_DistriuteSpacing = value; }
        }
        /// <summary>
        /// Exposes m_dSize, the lap length, under this shorter name.
        /// </summary>
        public double dSize
        {
            get { return m_dSize; }
            set { m_dSize = value; }
        }
    }
}
