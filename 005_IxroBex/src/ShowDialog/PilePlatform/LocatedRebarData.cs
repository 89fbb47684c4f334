/*
 * Carries the local bar settings as a mutable property bag: one bar type, a distribution string
 * and six lengths A to F. Nothing here parses the string or checks units.
 */
using Autodesk.Revit.DB.Structure;

namespace IxroBex.ShowDialog.PilePlatform
{
    /// <summary>
    /// 局部钢筋数据。分布值为 "间距@点数"，间距以毫米计；参数A~F为英尺。
    /// </summary>
    public class LocatedRebarData
    {
        private RebarBarType m_rebarBarType;
        /// <summary>
        /// Starts empty rather than null. The dialog's value box allows digits with at most one "@"
        /// (for example "150@4"), but it also passes "", "@" or "150@".
        /// </summary>
        private string m_DistributingValue = string.Empty;
        /// <summary>
        /// The six parameters default to 0. The dialog's six boxes for them accept digits only.
        /// </summary>
        private double m_ParameterA;
        private double m_ParameterB;
        private double m_ParameterC;
        private double m_ParameterD;
        private double m_ParameterE;
        private double m_ParameterF;

        public RebarBarType rebarBarType
        {
            get { return m_rebarBarType; }
            set { m_rebarBarType = value; }
        }
        public string DistributingValue
        {
            get { return m_DistributingValue; }
            set { m_DistributingValue = value; }
        }
        public double ParameterA
        {
            get { return m_ParameterA; }
            set { m_ParameterA = value; }
        }
        public double ParameterB
        {
            get { return m_ParameterB; }
            set { m_ParameterB = value; }
        }
        public double ParameterC
        {
            get { return m_ParameterC; }
            set { m_ParameterC = value; }
        }
        public double ParameterD
        {
            get { return m_ParameterD; }
            set { m_ParameterD = value; }
        }
        public double ParameterE
        {
            get { return m_ParameterE; }
            set { m_ParameterE = value; }
        }
        public double ParameterF
        {
            get { return m_ParameterF; }
            set { m_ParameterF = value; }
        }
    }
}
