/*
 * Lets the user interactively pick elements, edges, faces or views in the active Revit UI
 * document, and returns the picked item together with the transform of the element that owns it.
 * The generic pickers go through PickRvtObjs. That method calls PickRvtReferences, which maps T to
 * a Revit ObjectType and runs PickObject or PickObjects with a CReferenceFilter<T>. PickRvtObjs
 * then turns each Reference into an Element or a geometry object. The edge pickers instead pass
 * CFilterParallelEdge or CFilterIntersectEdge, so that which edges can be picked depends on a
 * given curve. The document and UI document come from the shared CRevitMgr instance, and
 * UISelections itself is one lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using CommonToolUnit;
using RevitMgr;
using IxroBex.MappingRebar;

namespace IxroBex.MappingRebar
{
    class UISelections
    {
        /// <summary>
        /// 内部类，提供一个全局访问方法
        /// </summary>
        private static UISelections m_UISel;

        /// <summary>
        /// The instance is created on the first read and reused afterwards, so every caller shares
        /// one UISelections.
        /// </summary>
        public static UISelections GetInstance
        {
            get
            {
                if (m_UISel == null)
                {
                    m_UISel = new UISelections();
                }
                return m_UISel;
            }
        }
        /// <summary>
        /// 拾取一堆对象，限制约束
        /// </summary>
        /// <typeparam name="T">class type</typeparam>
        /// <param name="listObjs">out params</param>
        /// <param name="sParam">user prompt</param>
        /// <returns>success or not</returns>
        public bool PickRvtObjects<T>(out IList<T> listObjs, out IList<Transform> listtrans, string sParam) where T : class
        {
            // Multiple-pick mode with a null element list, so any element that passes the type
            // test in CReferenceFilter<T> can be picked.
            return PickRvtObjs<T>(true, out listObjs, out listtrans, sParam, null);
        }
        /// <summary>
        /// 拾取一个对象
        /// </summary>
        /// <typeparam name="T">class type</typeparam>
        /// <param name="Obj">out params</param>
        /// <param name="trans">out params</param>
        /// <param name="sParam">user prompt</param>
        /// <returns>success or not</returns>
        public bool PickRvtObject<T>(out T Obj, out Transform trans, string sParam) where T : class
        {
            // Both outs are set first so they are assigned on every return path. Unlike the edge
            // pickers, trans stays null rather than Identity when nothing usable was picked.
            trans = null;
            IList<Transform> listtrans;
            Obj = default(T);

            IList<T> listObjs;
            if (!PickRvtObjs<T>(false, out listObjs, out listtrans, sParam, null))
            {
                return false;
            }

            // PickRvtObjs can return true with an empty list when the picked geometry is not a T,
            // so Obj can be null even when this method returns true.
            if (listObjs != null && listObjs.Count >= 1)
            {
                Obj = listObjs[0];
            }

            if (listtrans != null && listtrans.Count >= 1)
            {
                trans = listtrans[0];
            }
            return true;
        }

        /// <summary>
        /// 拾取一条平行的Edge
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="trans"></param>
        /// <param name="sParam"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public bool PickRvtParallelEdge(out Edge edge, out Transform trans, string sParam, Curve curve)
        {
            edge = null;
            // trans defaults to Identity, so it is non-null even when false is returned.
            trans = Transform.Identity;
            UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
            // PickObject is not inside a try here, so an Esc cancellation or any pick exception
            // reaches the caller instead of producing false.
            Reference refer = uiDoc.Selection.PickObject(ObjectType.Edge, new CFilterParallelEdge(uiDoc.Document, curve), sParam);
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            if (doc == null)
            {
                return false;
            }
            Element element = doc.GetElement(refer);
            if (element == null)
            {
                return false;
            }
            GeometryObject geoObject = element.GetGeometryObjectFromReference(refer);
            edge = geoObject as Edge;
            if (null == edge)
            {
                return false;
            }

            // CFilterParallelEdge applies this same element transform to the edge curve before
            // comparing it, so a caller that applies trans to edge gets the curve that the filter
            // accepted.
            trans = CommonTools.GetElementTransform(element);
            return true;
        }

        /// <summary>
        /// 拾取一条平行且不重叠的Edge
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="trans"></param>
        /// <param name="sParam"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public bool PickRvtIntersectEdge(out Edge edge, out Transform trans, string sParam, Curve curve)
        {
            edge = null;
            trans = Transform.Identity;
            UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
            // Same flow as PickRvtParallelEdge, except that CFilterIntersectEdge decides which
            // edges the user may pick.
            Reference refer = uiDoc.Selection.PickObject(ObjectType.Edge, new CFilterIntersectEdge(uiDoc.Document, curve), sParam);
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            if (doc == null)
            {
                return false;
            }
            Element element = doc.GetElement(refer);
            if (element == null)
            {
                return false;
            }
            GeometryObject geoObject = element.GetGeometryObjectFromReference(refer);
            edge = geoObject as Edge;
            if (null == edge)
            {
                return false;
            }

            trans = CommonTools.GetElementTransform(element);
            return true;
        }

        /// <summary>
        /// 在一个指定的构件集合中拾取一个构件
        /// </summary>
        /// <typeparam name="T">构件类型</typeparam>
        /// <param name="Obj">拾取的构件</param>
        /// <param name="trans">拾取的构件的变换</param>
        /// <param name="sParam">用户提示</param>
        /// <param name="listElements">指定的构件集合</param>
        /// <returns></returns>
        public bool PickRvtObject<T>( out T Obj, out Transform trans, string sParam, IList<Element> listElements ) where T : class
        {
            // Same as the other PickRvtObject overload, but CReferenceFilter<T> only allows
            // elements whose Id appears in listElements.
            trans = null;
            IList<Transform> listtrans;
            Obj = default(T);

            IList<T> listObjs;
            if ( !PickRvtObjs<T>( false, out listObjs, out listtrans, sParam, listElements ) )
            {
                return false;
            }

            if ( listObjs != null && listObjs.Count >= 1 )
            {
                Obj = listObjs[0];
            }

            if ( listtrans != null && listtrans.Count >= 1 )
            {
                trans = listtrans[0];
            }
            return true;
        }

        /// <summary>
        /// Single pick with no element restriction; only the first reference is kept, and false
        /// covers both a failed pick and an empty result.
        /// </summary>
        public bool PickRvtReference<T>(out Reference outRef, string sParam) where T : class
        {
            outRef = null;
            IList<Reference> listRefs;
            if (!PickRvtReferences<T>(false, out listRefs, sParam, null))
            {
                return false;
            }
            if (listRefs == null || listRefs.Count == 0)
            {
                return false;
            }
            outRef = listRefs[0];
            return true;
        }

        /// <summary>
        /// 只能在指定的构件集合中拾取Reference
        /// </summary>
        /// <typeparam name="T">构件的类型</typeparam>
        public bool PickRvtReference<T>(out Reference outRef, string sParam, IList<Element> listelements) where T : class
        {
            // A null listelements means no restriction, exactly as in the overload above.
            outRef = null;
            IList<Reference> listRefs;
            if (!PickRvtReferences<T>(false, out listRefs, sParam, listelements))
            {
                return false;
            }
            if (listRefs == null || listRefs.Count == 0)
            {
                return false;
            }
            outRef = listRefs[0];
            return true;
        }

        /// <summary>
        /// Returns false with listRefs null for an unsupported T or for any exception thrown during
        /// picking, including cancellation.
        /// </summary>
        private bool PickRvtReferences<T>(bool bMultipleObjects, out IList<Reference> listRefs, string sParam, IList<Element> listElements) where T : class
        {
            listRefs = null;
            ObjectType ot;
            // Appends a note to the prompt telling the user that Esc cancels.
            sParam = sParam + "，取消点击ESC";

            // The checks run in order: Edge first, then any Element subtype such as Wall, then
            // exactly PlanarFace or Face. Any other T, for example CylindricalFace or Curve, falls
            // to the final else and the method returns false without prompting.
            if (typeof(T) == typeof(Edge))
            {
                ot = ObjectType.Edge;
            }
            else if (typeof(Element).IsAssignableFrom(typeof(T)))
            {
                ot = ObjectType.Element;
            }
            else if (typeof(T) == typeof(PlanarFace))
            {
                ot = ObjectType.Face;
            }
            else if (typeof(T) == typeof(Face))
            {
                ot = ObjectType.Face;
            }
            else
            {
                return false;
            }

            UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
            try
            {
                // In multiple mode PickObjects returns the whole list; in single mode the one
                // reference is wrapped in a new list, so callers handle one shape either way.
                if (bMultipleObjects)
                {
                    listRefs = uiDoc.Selection.PickObjects(ot, new CReferenceFilter<T>(uiDoc.Document, listElements), sParam);
                }
                else
                {
                    Reference refer = uiDoc.Selection.PickObject(ot, new CReferenceFilter<T>(uiDoc.Document, listElements), sParam);
                    if (refer != null)
                    {
                        listRefs = new List<Reference>();
                        listRefs.Add(refer);
                    }
                }
            }
            catch (System.Exception)
            {
                listRefs = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The two lists are created up front, so they are empty but non-null when the reference
        /// pick fails. Each accepted reference adds to both lists, which keeps listObjs[i] paired
        /// with listtrans[i].
        /// </summary>
        private bool PickRvtObjs<T>(bool bMuti, out IList<T> listObjs, out IList<Transform> listtrans, string sParam, IList<Element> listElements) where T : class
        {
            listtrans = new List<Transform>();
            listObjs = new List<T>();

            UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
            IList<Reference> listReferences;
            if (!PickRvtReferences<T>(bMuti, out listReferences, sParam, listElements))
            {
                return false;
            }

            if (listReferences != null)
            {
                foreach (Reference refer in listReferences)
                {
                    // References with no valid element id are skipped and add nothing to either
                    // list.
                    if (refer != null && refer.ElementId != ElementId.InvalidElementId)
                    {
                        Element element = uiDoc.Document.GetElement(refer);
                        // For Element types the element itself is the result, with no geometry
                        // lookup, and Identity is added so that the two lists stay aligned.
                        if (typeof(Element).IsAssignableFrom(typeof(T)))
                        {
                            listtrans.Add(Transform.Identity);
                            listObjs.Add(element as T);
                            continue;
                        }
                        GeometryObject geoObject = element.GetGeometryObjectFromReference(refer);
                        // Geometry that is not a T is dropped silently, so the returned lists can
                        // be shorter than the number of picked references.
                        T t = geoObject as T;

                        if (t != null)
                        {
                            listObjs.Add(t);
                            Transform elementTrans = CommonTools.GetElementTransform(element);
                            listtrans.Add(elementTrans);
                        }
                    }
                }
                return true;
            }
            // listReferences is null only when a single pick returned no reference; listObjs is
            // then set back to null and the result is false.
            listObjs = null;
            return false;
        }

        public bool PickRvtViewSection(out ViewSection viewSection, string sParam)
        {
            viewSection = null;
            try
            {
                UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
                FilteredElementCollector collector = new FilteredElementCollector(uiDoc.Document);
                // Collects every non-type element in the Views category and passes that list to
                // CViewSectionFilter, which decides what can be picked.
                IList<Element> listViewSections = collector.OfCategory(BuiltInCategory.OST_Views).WhereElementIsNotElementType().ToElements();
                Reference refer = uiDoc.Selection.PickObject(ObjectType.Element, new CViewSectionFilter(uiDoc.Document, listViewSections),
                            sParam);
                // The picked element is then matched back to an entry of listViewSections, as
                // described below.
                Element selectedViewSection = CRevitMgr.GetInstance.GetElement(refer);
                if (selectedViewSection != null)
                {
                    foreach (Element eachViewSection in listViewSections)
                    {
                        // The match is by view name, and the first section view with the same name
                        // is returned.
                        if (eachViewSection.Name == selectedViewSection.Name && eachViewSection is ViewSection)
                        {
                            viewSection = eachViewSection as ViewSection;
                            return true;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Any exception, including a cancelled pick, is logged and the method falls
                // through to return false.
                RevitLog.CRevitLog.getInstance.WriteLogFile(e.Message);
            }
            return false;
        }

        public bool PickRebarHost(out Element eleHost, string sParam)
        {
            eleHost = null;
            try
            {
                UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
                // False is returned when picking throws or is cancelled.
                Reference refer = uiDoc.Selection.PickObject(ObjectType.Element, new CRebarHostFilter(), sParam);
                // True is returned whenever no exception occurs, without checking eleHost for
                // null; CRebarHostFilter decides which elements can be picked.
                eleHost = uiDoc.Document.GetElement(refer);
            }
            catch (System.Exception e)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(e.Message);
                return false;
            }
            return true;
        }

        public bool PickRvtLineEdge(out Edge Obj, out Transform trans, string sParam)
        {
            Obj = null;
            trans = Transform.Identity;
            try
            {
                UIDocument uiDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
                // Only edges accepted by CLineFilter can be picked. As in PickRebarHost, a caught
                // exception returns false with Obj null.
                Reference refer = uiDoc.Selection.PickObject(ObjectType.Edge, new CLineFilter(uiDoc.Document), sParam);
                // A reference whose element cannot be found returns false with trans still
                // Identity.
                Element element = CRevitMgr.GetInstance.GetElement(refer);
                if (element == null)
                {
                    return false;
                }
                GeometryObject geoObject = element.GetGeometryObjectFromReference(refer);
                Obj = geoObject as Edge;
                if (null == Obj)
                {
                    return false;
                }

                // trans is set only after the edge is confirmed, so on every false return it is
                // still Identity.
                trans = CommonTools.GetElementTransform(element);
            }
            catch (System.Exception e)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(e.Message);
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// 用于拾取参照的一个过滤器
    /// </summary>
    /// <typeparam name="T">类类型</typeparam>
    public class CReferenceFilter<T> : ISelectionFilter where T : class
    {
        /// <summary>
        /// m_doc resolves hovered references to elements; m_listElements, when not null, restricts
        /// picking to elements with those Ids.
        /// </summary>
        private Document m_doc;
        private IList<Element> m_listElements;

        public CReferenceFilter( Document doc, IList<Element> listElements )
        {
            m_doc = doc;
            m_listElements = listElements;
        }

        /// <summary>
        /// The membership test compares Ids one by one, so each call scans the whole list. For an
        /// Element T the element must also cast to T; with T = Wall, for example, a floor is
        /// rejected. For geometry T's every element passes here, and the real test is in
        /// AllowReference.
        /// </summary>
        public bool AllowElement( Element element )
        {
            if ( m_listElements != null )
            {
                bool bContain = false;
                foreach ( Element eachElement in m_listElements )
                {
                    if ( eachElement.Id == element.Id )
                    {
                        bContain = true;
                        break;
                    }
                }
                if ( !bContain )
                {
                    return false;
                }
            }

            if ( typeof( Element ).IsAssignableFrom( typeof( T ) ) )
            {
                if ( element != null && element as T != null )
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts a reference only when its geometry object is a T; with T = PlanarFace, for
        /// example, a cylindrical face is rejected.
        /// </summary>
        public bool AllowReference( Reference refer, XYZ point )
        {
            Element element = m_doc.GetElement( refer );
            GeometryObject geo = element.GetGeometryObjectFromReference( refer );
            return geo != null && geo as T != null;
        }
    }

    /// <summary>
    /// 过滤一下平行的Edge
    /// </summary>
    public class CFilterParallelEdge : ISelectionFilter
    {
        /// <summary>
        /// m_curve is the reference curve that candidate edges are compared with; m_doc resolves
        /// the hovered references.
        /// </summary>
        private Document m_doc;
        private Curve m_curve;

        public CFilterParallelEdge( Document doc, Curve curve )
        {
            m_doc = doc;
            m_curve = curve;
        }

        #region 实现 ISelectionFilter 接口方法

        /// <summary>
        /// Every element passes, so the choice is made edge by edge in AllowReference.
        /// </summary>
        public bool AllowElement( Element element )
        {
            return true;
        }

        /// <summary>
        /// A null m_curve rejects every edge. Otherwise an edge is accepted if any of three tests
        /// passes: parallel lines, concentric arcs with parallel planes, or a general curve at
        /// constant distance.
        /// </summary>
        public bool AllowReference( Reference refer, XYZ point )
        {
            if ( null == m_curve )
            {
                return false;
            }
            Curve curveFilter = GetFilterCurve( refer );
            if ( null == curveFilter )
            {
                return false;
            }
            if ( IsParallelLine( curveFilter, m_curve ) || IsParallelArc( curveFilter, m_curve ) || IsParallelCurve(curveFilter, m_curve))
            {
                return true;
            }
            return false;
        }
        #endregion


        #region 内部函数
        /// <summary>
        /// Returns the hovered edge as a curve moved by its element's transform, so it can be
        /// compared with m_curve; it returns null when the reference is not an edge.
        /// </summary>
        private Curve GetFilterCurve( Reference refCurve )
        {
            if ( refCurve == null )
            {
                return null;
            }
            Element eleRebarHost = m_doc.GetElement( refCurve );
            GeometryObject geoObject = eleRebarHost.GetGeometryObjectFromReference( refCurve );
            Edge edgeFilter = geoObject as Edge;
            if ( null == edgeFilter )
            {
                return null;
            }

            Transform trans = CommonTools.GetElementTransform( eleRebarHost );
            return edgeFilter.AsCurve().CreateTransformed( trans );
        }

        private bool IsParallelLine( Curve curve0, Curve curve1 )
        {
            if ( null == curve0 || null == curve1 )
            {
                return false;
            }
            Line line0 = curve0 as Line;
            Line line1 = curve1 as Line;
            if ( null == line0 || null == line1 )
            {
                return false;
            }
            // AngleTo gives an angle between 0 and π, and both ends are accepted within 0.0001
            // rad. For example, directions (1,0,0) and (-1,0,0) give π and count as parallel. The
            // distance between the lines is not tested, so collinear lines also pass.
            double dAngle = line0.Direction.AngleTo( line1.Direction );

            if ( Math.Abs( dAngle ) < 0.0001 || Math.Abs( dAngle - Math.PI ) < 0.0001 )
            {
                return true;
            }

            return false;
        }

        private bool IsParallelArc( Curve curve0, Curve curve1 )
        {
            if ( null == curve0 || null == curve1 )
            {
                return false;
            }
            Arc arc0 = curve0 as Arc;
            Arc arc1 = curve1 as Arc;
           
            if ( null == arc0 || null == arc1 )
            {
                return false;
            }

            // Arcs count as parallel when their centres coincide within 0.000001 and their planes
            // are parallel, whatever their radii. For example, radii 1.0 and 1.5 about one centre
            // are accepted.
            double dCenterDist = arc0.Center.DistanceTo( arc1.Center );
            // Normals pointing opposite ways (angle π) also count as parallel planes.
            double dAngle = arc0.Normal.AngleTo( arc1.Normal );
            if (dCenterDist < 0.000001 && ( Math.Abs( dAngle ) < 0.0001 || Math.Abs( dAngle - Math.PI ) < 0.0001 ))
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// 判断当前曲线是否与过滤的曲线是平行的
        /// </summary>
        /// <param name="curveFilter">过滤曲线</param>
        /// <param name="curve">当前曲线</param>
        /// <returns>是否平行</returns>
        private bool IsParallelCurve(Curve curveFilter, Curve curve)
        {
            // The call site passes m_curve as curve, so points on m_curve are projected onto the
            // hovered edge's curve, and the distance of each projection is kept.
            IList<XYZ> listPs = curve.Tessellate();

            IList<IntersectionResult> listRsult = new List<IntersectionResult>();
            IList<double> listDistance = new List<double>();
            foreach (XYZ eachP in listPs)
            {
                // Project returns the closest point on curveFilter and its distance to eachP.
                IntersectionResult result = curveFilter.Project(eachP);
                listRsult.Add(result);
            }

            //求出所有无重复的投影点
            for (int i = 0; i < listRsult.Count; i++)
            {
                // A projection that lies within 0.000001 of any other projection is dropped
                // together with its match, so neither copy adds a distance. For example, if two
                // points both project onto the same end of curveFilter, both are discarded.
                bool isDoubled = false;
                IntersectionResult eachResult = listRsult[i];
                for (int j = 0; j < listRsult.Count; j++)
                {
                    if (i != j)
                    {
                        IntersectionResult eachResultTemp = listRsult[j]; 
                        if (eachResult.XYZPoint.DistanceTo(eachResultTemp.XYZPoint) < 0.000001)
                        {
                            isDoubled = true;
                            break;
                        }
                    }
                }

                if (!isDoubled)
                {
                    listDistance.Add(eachResult.Distance);
                }
            }

            //--过滤掉交点个数为1的情况
            if (listDistance.Count < 2)
            {
                return false;
            }

            for (int i = 1; i < listDistance.Count; i++)
            {
                // Every distance must be within 0.0001 of the first one. For example, distances
                // 2.0, 2.00005 and 2.0 pass, while 2.0 and 2.5 fail.
                if (Math.Abs(listDistance[i] - listDistance[0]) > 0.0001)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion


    }
}
