/*
 * Holds working data for placing mesh rebar on a Revit face: a plane with its curves, and per-face
 * state such as the normal, transforms, horizontal and vertical reference edges and curves, and
 * the host instance. CFaceData is reused between faces through Init.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Structure;
using System.Collections;

namespace IxroBex.MappingRebar
{
    public class CRebarCurve
    {
        public XYZ m_xyzCurPlanePos = null;
        public XYZ m_xyzCurPlaneNormal = null;
        public IDictionary<int, Curve> m_dicCurves = null;
        public IList<Curve> m_listCurves = null;

        /// <summary>
        /// Sets only the plane, so both curve collections stay null until a caller assigns them.
        /// </summary>
        public CRebarCurve(XYZ xyzPos, XYZ xyzNormal)
        {
            m_xyzCurPlaneNormal = xyzNormal;
            m_xyzCurPlanePos = xyzPos;
        }
    }

    class CFaceData
    {
        public EMeshRebarStyle m_eMeshRebarStyle;
        public XYZ m_xyzFaceNormal = null;
        public XYZ m_xyzSelThroughPt = null;
        public Transform m_trans = null;
        public Edge m_edgeH = null;
        public Curve m_HRefCurve = null;
        public IList<Transform> m_listTrans = new List<Transform>();

        public IList<IList<Curve>> m_listlistHCurves = new List<IList<Curve>>();
        public IList<double> m_listOriginDises = new List<double>();
        public Edge m_edgeV = null;
        public Curve m_VRefCurve = null;

        public IList<IList<Curve>> m_listlistVCurves = new List<IList<Curve>>();
        public FamilyInstance m_host = null;

        public Face m_FaceRebar = null;

        public Face m_FaceVec = null;

        /// <summary>
        /// Resets the object for another face: references become null and lists are emptied in
        /// place rather than replaced, so anyone holding one of these lists sees it emptied.
        /// m_eMeshRebarStyle is left unchanged.
        /// </summary>
        public void Init()
        {
            m_xyzFaceNormal = null;
            m_xyzSelThroughPt = null;
            m_trans = null;
            m_edgeH = null;
            m_HRefCurve = null;
            m_edgeV = null;
            m_VRefCurve = null;
            m_host = null;
            m_FaceRebar = null;
            m_FaceVec = null;

            // A list field that a caller set to null stays null.
            if (m_listTrans != null)
            {
                m_listTrans.Clear();
            }

            if( m_listlistHCurves != null )
            {
                m_listlistHCurves.Clear();
            }

            if( m_listOriginDises != null )
            {
                m_listOriginDises.Clear();
            }

            if( m_listlistVCurves != null )
            {
                m_listlistVCurves.Clear();
            }
        }
    }
}
