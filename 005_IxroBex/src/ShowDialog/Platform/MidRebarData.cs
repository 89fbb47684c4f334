/*
 * Holds rebar settings in plain fields behind get/set properties, storing each value exactly as
 * assigned with no validation or derived state.
 */
using IxroBex.CommonClasses;

namespace IxroBex.ShowDialog.Platform
{
    /// <summary>
    /// Every field keeps its default value (zero for the doubles) until a caller assigns it, so
    /// readers must not assume a property has been set.
    /// </summary>
    public class MidRebarData
    {
        private ERebarLayoutType m_RowsLayoutStyle;
        private double m_RowsLayoutValue;
        private double m_BendingLength;
        private double m_QiBuDistance;
        private RebarStandards m_XDirectionStandard;
        private RebarStandards m_YDirectionStandard;

        /// <summary>
        /// RowsLayoutStyle and RowsLayoutValue are stored independently, and nothing here checks
        /// that the value suits the chosen style.
        /// </summary>
        public ERebarLayoutType RowsLayoutStyle
        {
            get { return m_RowsLayoutStyle; }
            set { m_RowsLayoutStyle = value; }
        }
        public double RowsLayoutValue
        {
            get { return m_RowsLayoutValue; }
            set { m_RowsLayoutValue = value; }
        }


        /// <summary>
        ///  弯钩长度 BendingLength
        /// </summary>
        public double BendingLength
        {
            get { return m_BendingLength; }
            set { m_BendingLength = value; }
        }


        /// <summary>
        /// 主筋起步距离
        /// </summary>
        public double QiBuDistance
        {
            get { return m_QiBuDistance; }
            set { m_QiBuDistance = value; }
        }


        /// <summary>
        /// 主筋在X方向上的钢筋标准
        /// </summary>
        public RebarStandards XDirectionStandard
        {
            get { return m_XDirectionStandard; }
            set { m_XDirectionStandard = value; }
        }

        /// <summary>
        /// Stored separately from XDirectionStandard, so setting one never changes the other.
        /// </summary>
        public RebarStandards YDirectionStandard
        {
            get { return m_YDirectionStandard; }
            set { m_YDirectionStandard = value; }
        }
    }
}
