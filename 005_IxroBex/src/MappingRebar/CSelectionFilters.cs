/*
 * Selection filters for Revit picks, each limiting what the user can select. CViewSectionFilter
 * and CRebarHostFilter judge whole elements and let every reference through. CLineFilter and
 * CFilterIntersectEdge let every element through and judge the edge the reference points to. Each
 * filter keeps what its constructor receives, since Revit calls it repeatedly while the pick is
 * running.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using CommonToolUnit;

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// 过滤剖面：只能拾取与某个剖面视图同名的对象，即剖面符号
    /// </summary>
    public class CViewSectionFilter : ISelectionFilter
    {
        private IList<Element> m_listViewSections;

        public CViewSectionFilter( Document doc, IList<Element> listViewSections )
        {
            // The caller's list is kept by reference, so later changes to it also change what can
            // be picked.
            m_listViewSections = listViewSections;
        }

        public bool AllowElement( Element element )
        {
            if ( null == element || null == m_listViewSections )
            {
                return false;
            }
            // An element passes when any ViewSection in the list has the same Name; other element
            // kinds in the list are ignored.
            foreach ( Element eachView in m_listViewSections )
            {
                if ( eachView is ViewSection && eachView.Name == element.Name )
                {
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference( Reference refer, XYZ point )
        {
            return true;
        }
    }

    /// <summary>
    /// 过滤钢筋主体：只能拾取可以放置钢筋的构件
    /// </summary>
    public class CRebarHostFilter : ISelectionFilter
    {
        public bool AllowElement( Element element )
        {
            return null != element && CommonTools.IsValidRebarHost( element );
        }

        public bool AllowReference( Reference refer, XYZ point )
        {
            return true;
        }
    }

    /// <summary>
    /// 过滤直线边
    /// </summary>
    public class CLineFilter : ISelectionFilter
    {
        private Document m_doc;

        public CLineFilter( Document doc )
        {
            m_doc = doc;
        }

        public bool AllowElement( Element element )
        {
            return true;
        }

        public bool AllowReference( Reference refer, XYZ point )
        {
            // Only edges whose curve is a straight Line pass; faces, arcs and references whose
            // element cannot be resolved are rejected.
            Element element = m_doc.GetElement( refer );
            Edge edge = null == element ? null : element.GetGeometryObjectFromReference( refer ) as Edge;
            return null != edge && edge.AsCurve() is Line;
        }
    }

    /// <summary>
    /// 过滤终止边：模型线两端沿切向延长后能与之相交的边
    /// </summary>
    public class CFilterIntersectEdge : ISelectionFilter
    {
        private Document m_doc;
        private Curve m_curve;

        public CFilterIntersectEdge( Document doc, Curve curve )
        {
            m_doc = doc;
            m_curve = curve;
        }

        public bool AllowElement( Element element )
        {
            return true;
        }

        public bool AllowReference( Reference refer, XYZ point )
        {
            if ( null == m_curve )
            {
                return false;
            }
            Element element = m_doc.GetElement( refer );
            Edge edge = null == element ? null : element.GetGeometryObjectFromReference( refer ) as Edge;
            if ( null == edge )
            {
                return false;
            }
            // 边移到模型坐标下再与模型线比较
            Curve curveFilter = edge.AsCurve().CreateTransformed( CommonTools.GetElementTransform( element ) );
            for ( int i = 0; i < 2; i++ )
            {
                // With normalized parameters, i = 0 is the start and i = 1 is the end; BasisX of
                // the derivatives is the tangent there.
                XYZ xyzDir = m_curve.ComputeDerivatives( i, true ).BasisX.Normalize();
                Line line = Line.CreateUnbound( m_curve.GetEndPoint( i ), xyzDir );
                IntersectionResultArray ira;
                // 共线、平行都不算相交
                if ( SetComparisonResult.Overlap == curveFilter.Intersect( line, out ira ) )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
