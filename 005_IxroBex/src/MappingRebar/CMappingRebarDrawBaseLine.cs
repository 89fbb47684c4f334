/*
 * Lets the user sketch a rebar base line in two steps that share one recorded plane. The draw step
 * runs inside one transaction group: it deletes the lines left on the previous run's plane,
 * switches to a 3D view, hides the cutting instances, asks for a planar face, makes that face's
 * plane the view's work plane and posts the Model Line command. The fill step later collects the
 * model lines on that recorded plane. It requires them to form one open chain that meets the
 * section face at exactly one point, then copies them into the static base curve list of
 * CRebarParam. The fill step can only read curves after a draw step in the same session has
 * recorded a plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using CommonToolUnit;
using RevitMgr;
using RevitLog;
using Autodesk.Revit.UI;
using IxroBex.CommonClasses;

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// 操作绘制基线模型线
    /// </summary>
    public class CMappingRebarDrawBaseLine : IMappingRebar
    {
        /// <summary>
        /// Single shared instance, created lazily by the instance getter. m_RefPlane lives on it,
        /// so the plane recorded by the draw step is still there when a later call runs the fill
        /// step.
        /// </summary>
        private static CMappingRebarDrawBaseLine m_clsRebarDrawBaseLine;
        private FunctionType m_eFunc;
        View m_InitView;
        /// <summary>
        /// Plane of the picked face, null until a draw step records it. While it is null,
        /// CollectModelCurveOnRecordedPlane returns false, so the clear step does nothing on the
        /// first run and the fill step cannot read curves.
        /// </summary>
        Plane m_RefPlane;

        /// <summary>
        /// 静态成员只会在第一次实例化时初始化，
        /// 之后在运行过程中都不会再次被初始化
        /// </summary>
        public static CMappingRebarDrawBaseLine instance
        {
            get
            {
                if (m_clsRebarDrawBaseLine == null)
                {
                    m_clsRebarDrawBaseLine = new CMappingRebarDrawBaseLine();
                }
                return m_clsRebarDrawBaseLine;
            }
        }
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            m_eFunc = eFunc;
            bool isSuccess = true;
            switch (m_eFunc)
            {
                case FunctionType.enum_DrawBaseLine:
                    isSuccess = StartBaseCurve();
                    break;
                case FunctionType.enum_FillParam:
                    isSuccess = FillBaseCurves(pParam);
                    break;
                default:
                    CRevitLog.getInstance.WriteLogFile("绘制基线中， 出现了不能解读的命令");
                    break;
            }
            return isSuccess;
        }

        /// <summary>
        /// 获取已绘制的基线
        /// </summary>
        /// <param name="baseCurves"></param>
        /// <returns></returns>
        private bool GetDrawedBaseCurve(out IList<Curve> baseCurves)
        {
            // baseCurves is an empty list, not null, on every false return.
            baseCurves = new List<Curve>();

            IList<ModelCurve> listModelCurves;
            if (!CollectModelCurveOnRecordedPlane(out listModelCurves))
            {
                return false;
            }
            // No model line lies on the recorded plane, for example when the user has not drawn
            // anything yet.
            if (listModelCurves.Count == 0)
            {
                return false;
            }
            IList<Curve> listModelCurve = new List<Curve>();
            foreach (ModelCurve mc in listModelCurves)
            {
                if (mc != null)
                {
                    listModelCurve.Add(mc.GeometryCurve);
                }
            }
            if (listModelCurve.Count == 0)
            {
                return false;
            }
            // A null result, or any count other than one group, is reported as discontinuous lines
            // and rejected.
            IList<IList<Curve>> linkedCurves = CommonTools.GetLinkedCurves(listModelCurve);
            if (linkedCurves == null || linkedCurves.Count != 1)
            {
                TaskDialog.Show("Error", "当前界面上模型线不连续");
                return false;
            }
            else
            {
                try
                {
                    // CurveLoop.Create throws when consecutive curves do not meet end to start;
                    // the catch logs this and returns false. An open chain is required, so a
                    // sketch whose last end returns to its first start is refused.
                    CurveLoop aCurveLoop = CurveLoop.Create(linkedCurves[0]);
                    if (aCurveLoop.IsOpen())
                    {
                        baseCurves = linkedCurves[0];
                        return true;
                    }
                    else
                    {
                        TaskDialog.Show("Error", "当前界面上模型线不能为闭合");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    CRevitLog.getInstance.WriteLogFile(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// 开始启动绘制基线
        /// </summary>
        /// <returns></returns>
        private bool StartBaseCurve()
        {
            // The transactions opened below by the helpers all sit inside this group. Any rollback
            // of the group therefore undoes the line deletion, a newly created 3D view and the
            // hidden elements together.
            CRevitMgr.GetInstance.StartTransactionGroup();
            try
            {
                // m_RefPlane still holds the previous run's plane here, so only the lines drawn
                // for that plane are deleted.
                ClearLastDrawedModleCurve();
                if (!Open3Dview())
                {
                    CRevitMgr.GetInstance.RollBackTransactionGroup();
                    return false;
                }
                // A failure here is logged and rolled back inside the method and does not stop
                // this step.
                HideCuttingInstances();
                Reference refPlanarFace;

                if (!UISelections.GetInstance.PickRvtReference<PlanarFace>(out refPlanarFace, "指定该实体上的一个平面"))
                {
                    CRevitMgr.GetInstance.RollBackTransactionGroup(); 
                    return false;
                }
                String referenceName = CRevitMgr.GetInstance.DrawBaseLineReferenceName;
                CReference refClass = new CReference(refPlanarFace, referenceName);
                if (!refClass.CheckCalcData()) 
                {
                    CRevitMgr.GetInstance.RollBackTransactionGroup();
                    return false;
                }
                // The base curves of the last run are dropped only now, as the group's rollback
                // above brings back its lines but not this list.
                if (CRebarParam.m_listbaseCurves != null)
                {
                    CRebarParam.m_listbaseCurves.Clear();
                }
                // From here on, the clear and collect steps match sketch planes against this new
                // plane.
                m_RefPlane = refClass.m_ReferencePlane.GetPlane();
                // Lines the user then draws get this plane as their sketch plane, which is how the
                // fill step finds them again.
                CRevitMgr.GetInstance.SetCurViewWorkPlane(m_RefPlane);
                CRevitMgr.GetInstance.CommitTransactionGroup(); 
            }
            catch (Exception ex)
            {
                CRevitMgr.GetInstance.RollBackTransactionGroup();
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                return false;
            }
            // Posting the command lets the user sketch on the work plane once this command ends.
            CRevitMgr.GetInstance.GetRvtUIApp().PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.ModelLine));
            return true;
        }

        /// <summary>
        /// 暂时隐藏切割实体
        /// </summary>
        private void HideCuttingInstances()
        {
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            IList<ElementId> eids = CRevitMgr.GetInstance.GetCuttingInstanceIds();
            // HideElements needs an open transaction; this one is nested in the draw step's group.
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // Hides the elements in the active view, which Open3Dview has already switched to
                // a 3D view if it was not one.
                doc.ActiveView.HideElements(eids);
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }

        }

        /// <summary>
        /// 读取绘制的线条，转部配筋处理条件
        /// </summary>
        /// <param name="pParam"></param>
        /// <returns></returns>
        private bool FillBaseCurves(CParam pParam)
        {
            // Created lazily so that the Clear and Add calls below never meet null.
            if (CRebarParam.m_listbaseCurves == null)
            {
                CRebarParam.m_listbaseCurves = new List<Curve>();
            }
            IList<Curve> curves;
            // When reading fails, validation is skipped and the result comes from whatever the
            // list already holds.
            if (GetDrawedBaseCurve(out curves) && curves != null)
            {
                CRebarParam prebarParam = pParam as CRebarParam;
                if (prebarParam == null)
                {
                    return false;
                }
                // Face through the section origin, perpendicular to the section normal and sized
                // from the host. It is null when the host geometry has no bounding box.
                PlanarFace pPlanarFace = CreatePlanarFace(prebarParam.m_host, prebarParam.m_viewSection.m_xyzOrigin, prebarParam.m_viewSection.m_xyzFaceNormal);
                if (null == pPlanarFace)
                {
                    return false;
                }
                int nCount = 0;   //与线相交
                foreach (Curve curve in curves)
                {
                    IntersectionResultArray xyzArray;
                    SetComparisonResult results = pPlanarFace.Intersect(curve, out xyzArray);
                    // Subset adds nothing, Overlap adds its intersection count, and any other
                    // result, such as Disjoint, rejects the whole set at once. Example: line A
                    // crosses the section face once (Overlap, 1) and line B lies in it (Subset,
                    // 0), giving nCount 1, which is accepted. If B did not touch the face at all,
                    // the set would be rejected.
                    switch (results)
                    {
                        case SetComparisonResult.Subset:
                            {
                                break;
                            }
                        case SetComparisonResult.Overlap:
                            {
                                nCount += xyzArray.Size;
                                break;
                            }
                        default:
                            {
                                TaskDialog.Show("Error", "当前界面上模型线数据无效");
                                return false;
                            }
                    }
                }
                // Zero means no line crosses the face; at most, lines lie in it.
                if (nCount == 0)
                {
                    TaskDialog.Show("Error", "当前界面上模型线起始位置不在剖面");
                    return false;
                }
                else if (1 == nCount)
                {
                    // The list is replaced only on exactly one point. On every rejection the
                    // previous contents stay.
                    CRebarParam.m_listbaseCurves.Clear();
                    foreach (Curve currcurve in curves)
                    {
                         CRebarParam.m_listbaseCurves.Add(currcurve);
                    }
                }
                else 
                {
                    TaskDialog.Show("Error", "当前界面上模型线数据无效");
                    return false;
                }
            }
            if (CRebarParam.m_listbaseCurves.Count != 0)
            {
                return true;
            }
            else
            {               
                return false;
            }                    
        }

        /// <summary>
        /// 清理上次绘制的模型线
        /// </summary>
        private void ClearLastDrawedModleCurve()
        {
            IList<ModelCurve> listModelCurves;

            // Returns false when no plane has been recorded yet or there is no document, so
            // nothing is deleted.
            if (!CollectModelCurveOnRecordedPlane(out listModelCurves))
            {
                return;
            }
            try
            {
                // All deletions share one transaction; any exception logs and rolls back every
                // deletion of this call.
                CRevitMgr.GetInstance.StartTransaction();
                foreach (ModelCurve mc in listModelCurves)
                {
                    CRevitMgr.GetInstance.DelElement(mc.Id);
                }
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }
        }

        /// <summary>
        /// 打开三维视图
        /// </summary>
        private bool Open3Dview()
        {
            m_InitView = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView;
            // When the active view is already 3D, no view is looked up or created.
            if (ViewType.ThreeD != m_InitView.ViewType)  //获取当前视图，如果是三维则继续
            {
                View3D v3d = null;
                try
                {
                    // Get3DView may create a view, which needs a transaction. The view is
                    // activated only after this commit.
                    CRevitMgr.GetInstance.StartTransaction();
                    v3d = Get3DView();
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception ex)
                {
                    CRevitLog.getInstance.WriteLogFile(ex.Message);
                    CRevitMgr.GetInstance.RollBackTransaction();
                    return false;
                }
                CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = v3d;  
                CRevitMgr.GetInstance.GetRvtUIDoc().RefreshActiveView();
            }
            return true;
        }

        /// <summary>
        /// 获取当前文档图形
        /// </summary>
        /// <returns></returns>
        private View3D Get3DView()
        {
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            FilteredElementCollector col = new FilteredElementCollector(doc);
            // Templates are excluded because a view template cannot become the active view.
            IEnumerable<Element> elements = col.OfClass(typeof(View3D)).
                Select((Element elem) => { return new { elem = elem, viewElem = elem as View3D }; })
                .Where(d => d.viewElem != null && d.viewElem.IsTemplate == false)
                .Select(d => d.elem);
            List<Element> list3dViews = elements.ToList();
            foreach (Element e in list3dViews)
            {
                View3D v3d = e as View3D;
                if (v3d != null)
                {
                    string name = v3d.ViewName;
                    // Matches the default 3D view name under a Chinese or English UI. The first
                    // match is reused instead of creating a view.
                    if ("{三维}" == name || "{3D}" == name)
                    {
                        return v3d;
                    }
                }
            }
            IList<Element> collector = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).ToElements();
            // The 3D view family type is found by its view family, as its name follows the UI
            // language. Without one, id stays -1 and CreateIsometric throws; the caller catches
            // this and rolls back.
            ElementId id = new ElementId(-1);
            // The loop does not stop at a match, so the last 3D view family type found is used.
            foreach (Element e in collector)
            {
                ViewFamilyType v = e as ViewFamilyType;
                if (ViewFamily.ThreeDimensional == v.ViewFamily)
                {
                    id = e.Id;
                }
            }
            View3D v3Init = View3D.CreateIsometric(doc, id);
            // The eye position is (1,1,-1). The up direction (0,0,1) and the forward direction
            // (0,1,0) are perpendicular, as ViewOrientation3D requires: their dot product is 0.
            ViewOrientation3D viewOrientation = new ViewOrientation3D(new XYZ(1, 1, -1), new XYZ(0, 0, 1), new XYZ(0, 1,0));
            v3Init.SetOrientation(viewOrientation);
            // Stores the orientation just set as the view's saved orientation.
            v3Init.SaveOrientation();
            return v3Init;
        }

        /// <summary>
        /// 收集当前平面上的模型线
        /// </summary>
        /// <param name="listModelCurves"></param>
        /// <returns></returns>
        private bool CollectModelCurveOnRecordedPlane(out IList<ModelCurve> listModelCurves)
        {
            // The list is non-null on every return, including the false ones.
            listModelCurves = new List<ModelCurve>();
            if (null == m_RefPlane)
            {
                return false;
            }
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            if (null == doc)
            {
                return false;
            }
            FilteredElementCollector col = new FilteredElementCollector(doc);
            IList<Element> listModeCurves = col.OfCategory(BuiltInCategory.OST_Lines).ToElements();
            foreach (Element e in listModeCurves)
            {
                ModelCurve curve = e as ModelCurve;
                if (null != curve)
                {
                    Plane plane = curve.SketchPlane.GetPlane();
                    // All four plane components must match within 0.000001. A line on the same
                    // geometric plane fails to match if its sketch plane has another origin point
                    // or a rotated X axis.
                    if (plane.XVec.DistanceTo(m_RefPlane.XVec) < 0.000001
                        && plane.YVec.DistanceTo(m_RefPlane.YVec) < 0.000001
                        && plane.Origin.DistanceTo(m_RefPlane.Origin) < 0.000001
                        && plane.Normal.DistanceTo(m_RefPlane.Normal) < 0.000001)
                    {
                        listModelCurves.Add(curve);
                    }
                }
            }
            // True even when nothing matched; callers check the count themselves.
            return true;
        }
        /// <summary>
        /// 通过闭合曲线创建面
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="originPt"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        private PlanarFace CreatePlanarFace(Autodesk.Revit.DB.Element ele, XYZ originPt, XYZ normal)
        {
            PlanarFace newPlanar = null;
            // Wraps the geometry read and the face creation. On an exception it rolls back and
            // returns null.
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                Options opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;
                GeometryElement geomElement = ele.get_Geometry(opt);
                FamilyInstance famHost = ele as FamilyInstance;
                if (famHost != null)
                {
                    // Family instances use their original geometry, taken before joins, cuts and
                    // similar changes.
                    geomElement = famHost.GetOriginalGeometry(opt);
                }
                BoundingBoxXYZ box = geomElement.GetBoundingBox();
                if (box != null)
                {
                    // The size is the box diagonal. Example: a box from (0,0,0) to (3,4,0) gives
                    // 5, so the face is built with 10, which spans the host from any origin inside
                    // the box.
                    double size = box.Max.DistanceTo(box.Min);
                    newPlanar = CreationUnit.CRevitCreation.LBNewPlanarFaceByMakeLoop(originPt, normal, 2 * size);
                }
                // With no bounding box, the transaction still commits and null is returned.
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }
            return newPlanar;
        }

    }
}
