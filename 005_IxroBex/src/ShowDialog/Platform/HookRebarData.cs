/*
 * Carries one set of hook-bar settings through plain get/set properties, with no checks or
 * conversion of its own.
 */
using Autodesk.Revit.DB.Structure;

namespace IxroBex.ShowDialog.Platform
{
    /// <summary>
    /// 承台拉筋数据。分布值为 "X向间距/Y向间距"，与弯折长度一样以毫米计，由布筋换算为英尺。
    /// </summary>
    public class HookRebarData
    {
        private RebarBarType m_BarType;
        private double m_dBendLength;
        /// <summary>
        /// Starts empty, not null, so reading the layout of a fresh instance gives an empty string.
        /// </summary>
        private string m_strLayoutValue = string.Empty;

        public RebarBarType BarType
        {
            get { return m_BarType; }
            set { m_BarType = value; }
        }

        public double dBendLength
        {
            get { return m_dBendLength; }
            set { m_dBendLength = value; }
        }

        public string strLayoutValue
        {
            get { return m_strLayoutValue; }
            set { m_strLayoutValue = value; }
        }
    }
}
