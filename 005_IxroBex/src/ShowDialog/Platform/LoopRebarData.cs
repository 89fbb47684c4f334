/*
 * Holds loop rebar settings as plain get/set properties over private fields: an overlap length and
 * a RebarStandards value for each of the X and Y directions, plus a layout style, with no
 * validation or derived values.
 */
namespace IxroBex.ShowDialog.Platform
{
    public class LoopRebarData
    {
        /// <summary>
        /// Overlap lengths are kept as text and start as "0"; the setters store any string,
        /// including null or non-numeric text, unchanged.
        /// </summary>
        private string m_OverLapLengthX = "0";
        private string m_OverLapLengthY = "0";
        /// <summary>
        /// Neither standard nor the layout style has an initializer, so each starts at its type's
        /// default value until set.
        /// </summary>
        private IxroBex.CommonClasses.RebarStandards m_XVecStandard;
        private IxroBex.CommonClasses.RebarStandards m_YVecStandard;
        private ELoopRebarLayourStyle m_LayoutStyle;

        public ELoopRebarLayourStyle LayoutStyle
        {
            get
            {
                return m_LayoutStyle;
            }
            set
            {
                m_LayoutStyle = value;
            }
        }

        public string OverLapLengthX
        {
            get
            {
                return m_OverLapLengthX;
            }
            set
            {
                m_OverLapLengthX = value;
            }
        }

        public string OverLapLengthY
        {
            get
            {
                return m_OverLapLengthY;
            }
            set
            {
                m_OverLapLengthY = value;
            }
        }

        public IxroBex.CommonClasses.RebarStandards XVecStandard
        {
            get
            {
                return m_XVecStandard;
            }
            set
            {
                m_XVecStandard = value;
            }
        }

        public IxroBex.CommonClasses.RebarStandards YVecStandard
        {
            get
            {
                return m_YVecStandard;
            }
            set
            {
                m_YVecStandard = value;
            }
        }
    }
}
