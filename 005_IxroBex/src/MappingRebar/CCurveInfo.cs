/*
 * Pairs a Revit curve list with an m_bIsOut flag; CTunnelData keeps one per rebar category.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace IxroBex.MappingRebar
{
    public class CCurveInfo
    {
        public CCurveInfo(bool bIsOut)
        {
            m_bIsOut = bIsOut;
        }
        public IList<Curve> m_listCurves = new List<Curve>();
        public bool m_bIsOut = true;

        public void Clear()
        {
            m_listCurves.Clear();
            // Resets the flag to true, not to the value passed to the constructor.
            m_bIsOut = true;
        }

    }
}
