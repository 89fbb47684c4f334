/*
 * Wraps a picked planar-face reference and resolves it into the element, the face and a reference
 * plane that later rebar steps draw on. The two lighter constructors store only the reference and
 * an optional plane name, while the four-argument one takes an existing plane and host.
 * CheckCalcData must run before m_hostele, m_RefFace and m_ReferencePlane are read when a lighter
 * constructor was used.
 */
using Autodesk.Revit.DB;
using CreationUnit;
using RevitMgr;

namespace IxroBex.CommonClasses
{
    /// <summary>
    /// 拾取的构件平面：平面所在的构件、平面本身和在平面上创建的参照平面
    /// </summary>
    public class CReference
    {
        public Reference m_PlanarFaceRef = null;
        public Element m_hostele = null;
        public PlanarFace m_RefFace = null;
        public ReferencePlane m_ReferencePlane = null;
        /// <summary>
        /// 参照平面的名称，为空时用钢筋专用参考面
        /// </summary>
        private string m_sReferenceName = null;

        public CReference(Reference reference)
            : this(reference, null)
        {
        }

        public CReference(Reference reference, string referenceName)
        {
            m_PlanarFaceRef = reference;
            m_sReferenceName = referenceName;
        }

        /// <summary>
        /// 用已有的参照平面和构件，不再计算
        /// </summary>
        public CReference(Reference reference, ReferencePlane refPlane, Element host, string referenceName)
            : this(reference, referenceName)
        {
            m_ReferencePlane = refPlane;
            m_hostele = host;
        }

        /// <summary>
        /// 由拾取的平面求出构件和平面，再在平面上创建参照平面。构件或平面取不到时返回false，此时文档未被修改
        /// </summary>
        public bool CheckCalcData()
        {
            m_hostele = CRevitMgr.GetInstance.GetElement(m_PlanarFaceRef);
            if (null == m_hostele)
            {
                return false;
            }
            // The as-cast yields null for a non-planar face, which ends the check with false.
            m_RefFace = m_hostele.GetGeometryObjectFromReference(m_PlanarFaceRef) as PlanarFace;
            if (null == m_RefFace)
            {
                return false;
            }
            // A null name selects the single-argument overload; any other value is passed through
            // as the plane name.
            if (null == m_sReferenceName)
            {
                m_ReferencePlane = CRevitCreation.LBNewReferencePlane(m_PlanarFaceRef);
            }
            else
            {
                m_ReferencePlane = CRevitCreation.LBNewReferencePlane(m_PlanarFaceRef, m_sReferenceName);
            }
            // 创建失败时事务已回滚，返回的参照平面已无效
            return null != m_ReferencePlane && m_ReferencePlane.IsValidObject;
        }
    }
}
