/*
 * Holds one pile's spiral stirrup settings as a plain property bag: a bar type, a segment style,
 * and heights and spacings for the dense end zones and the middle. No member checks or converts a
 * value, so whoever sets the properties must supply feet and a matching style.
 */
using Autodesk.Revit.DB.Structure;

namespace IxroBex.ShowDialog.PilePlatform
{
    /// <summary>
    /// 螺旋箍筋的分段：一段只有顶部，两段加中部，三段再加底部；Unknown 不布置
    /// </summary>
    public enum EHelixRebarStyle
    {
        /// <summary>
        /// Being the first member, this is value 0, so a new HelixRebarData starts here and places
        /// nothing until a style is set.
        /// </summary>
        EStyle_Unknown,
        /// <summary>
        /// The dialog's segment combo lists one, two and three segments at indices 0 to 2, one
        /// below these values.
        /// </summary>
        EStyle_One,
        EStyle_Two,
        EStyle_Three,
    }

    /// <summary>
    /// 螺旋箍筋数据，高度与间距为英尺
    /// </summary>
    public class HelixRebarData
    {
        private RebarBarType m_rebarBarType;
        private EHelixRebarStyle m_HelixRebarStyle;
        private double m_ToporBotHeight;
        private double m_ToporBotIntervel;
        /// <summary>
        /// Only the two- and three-segment styles use the middle zone.
        /// </summary>
        private double m_MidHeight;
        private double m_MidIntervel;

        public RebarBarType rebarBarType
        {
            get { return m_rebarBarType; }
            set { m_rebarBarType = value; }
        }
        public EHelixRebarStyle HelixRebarStyle
        {
            get { return m_HelixRebarStyle; }
            set { m_HelixRebarStyle = value; }
        }
        // 顶部（底部）加密区高度
        public double ToporBotHeight
        {
            get { return m_ToporBotHeight; }
            set { m_ToporBotHeight = value; }
        }
        // 顶部（底部）加密区间距
        public double ToporBotIntervel
        {
            get { return m_ToporBotIntervel; }
            set { m_ToporBotIntervel = value; }
        }
        // 中部高度
        public double MidHeight
        {
            get { return m_MidHeight; }
            set { m_MidHeight = value; }
        }
        // 中部间距
        public double MidIntervel
        {
            get { return m_MidIntervel; }
            set { m_MidIntervel = value; }
        }
    }
}
