/*
 * Groups one rebar bar type with three lengths as settable properties, with no checks or computed
 * values.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;


namespace IxroBex.ShowDialog.PilePlatform
{
    public class SingleMainRebarInfo
    {
        private RebarBarType m_rebarBarType;
        private double m_rebarLength;
        private double m_BotLength;
        private double m_BotLevelLength;
        /// <summary>
        /// Holds a Revit RebarBarType reference, which is null until assigned. The three lengths
        /// default to 0 and are stored without unit or sign checks.
        /// </summary>
        public RebarBarType rebarBarType
        {
            get { return m_rebarBarType; }
            set { m_rebarBarType = value; }
        }
        public double RebarLength
        {
            get { return m_rebarLength; }
            set { m_rebarLength = value; }
        }
        public double BotLength
        {
            get { return m_BotLength; }
            set { m_BotLength = value; }
        }
        public double BotLevelLength
        {
            get { return m_BotLevelLength; }
            set { m_BotLevelLength = value; }
        }
        // 构造函数
        public SingleMainRebarInfo() { }
    }
}
