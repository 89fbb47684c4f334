/*
 * Same shape as CCurveInfo but holds XYZ points; CTunnelData keeps one per category in
 * m_dicLongitudinalData.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace IxroBex.MappingRebar
{
    public class CPtInfo
    {
        public CPtInfo(bool bIsOut)
        {
            m_bIsOut = bIsOut;
        }
        public IList<XYZ> m_listPts = new List<XYZ>();
        public bool m_bIsOut = true;

        public void Clear()
        {
            m_listPts.Clear();
            // Resets the flag to true regardless of the constructor argument.
            m_bIsOut = true;
        }

    }
}
