/*
 * Lays out reinforcing bars in a Revit host element along model lines that the user draws on a
 * section plane. RunMappingRebar is the only entry point and dispatches on FunctionType. The setup
 * call shows the form, obtains a host and a section view (cut by a beam-family cutter), and posts
 * the Model Line command. Later calls collect the drawn lines, bind lines to parallel or end
 * edges, and validate the host. Execute then runs InitData, CalcData (base line, bar stations,
 * per-bar curves, extension, joining) and CreateRebar in one transaction. State passes between
 * calls through this singleton's fields and the CRebarFreeParam supplied on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms.VisualStyles;
using Autodesk.Revit.DB.Structure;

using IxroBex.CommonClasses;
using IxroBex.ShowDialog;

using RevitMgr;
using CommonToolUnit;
using CreationUnit;

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// 自由线钢筋布置
    /// </summary>
    public class CMappingRebarFree : IMappingRebar
    {
        
        /// <summary>
        /// 自由线钢筋布置界面
        /// </summary>
        private RebarFreeForm m_FreeForm = new RebarFreeForm();

        /// <summary>
        /// 自由线的钢筋布置参数
        /// </summary>
        private CRebarFreeParam m_freeRebarParam;

        /// <summary>
        /// Host element transform, filled by ExplainParam. Its inverse maps the host location curve
        /// and the drawn model lines into host coordinates, and CreateRebar passes it on when the
        /// bars are built. InitData and ClearViewData reset it to null.
        /// </summary>
        public Transform m_eleTrans = null;

        /// <summary>
        /// 钢筋布置的方法
        /// </summary>
        public FunctionType m_eFunc;

        /// <summary>
        /// 外轮廓线
        /// </summary>
        protected CReference m_clsReference;

        /// <summary>
        /// 模型线的线样式Id
        /// </summary>
        protected ElementId m_ModelCurveGraphicsStyleId = null;

        /// <summary>
        /// 自由线钢筋布置类的唯一实例
        /// </summary>
        private static CMappingRebarFree m_RebarFree;

        /// <summary>
        /// 钢筋曲线的集合
        /// </summary>
        protected IList<CRebarCurve> m_listRebarCurves = new List<CRebarCurve>();

        /// <summary>
        /// 当前界面中绘制的模型线是否是开口的
        /// </summary>
        protected bool m_bModelCurvesOpen = true;

        /// <summary>
        /// 当前界面中绘制的所有的模型线
        /// </summary>
        protected IDictionary<int, ElementId> m_dicModelCurveIds = new Dictionary<int, ElementId>();

        /// <summary>
        /// 当前界面中用户锁定的平行边
        /// </summary>
        protected IList<CBinding> m_listBindingParallelEdges = new List<CBinding>();

        /// <summary>
        /// 当前界面中用户锁定的延伸边
        /// </summary>
        protected IList<CBinding> m_listBindingExtendEdges = new List<CBinding>();        

        /// <summary>
        /// 钢筋主体和第一条模型线形成的基线
        /// </summary>
        protected IList<Curve> m_listBaseCurves;

        /// <summary>
        /// 是否需要添加弯勾
        /// </summary>
        protected bool m_bHookAdded = false;     


        /// <summary>
        /// 剪切实体
        /// </summary>
        protected ElementId m_eleCuttingId = null;

        /// <summary>
        /// 剖面
        /// </summary>
        protected ElementId m_viewSectionId = null;

        /// <summary>
        /// 请选择一个切入的钢筋主体时原来的活动视图
        /// </summary>
        protected ElementId m_OldViewId = null;
        /// <summary>
        /// Display style that the new section view had before it was forced to Wireframe. It is
        /// read after the active view has switched, so it belongs to the section and not to the
        /// previous view. It becomes Undefined when that transaction fails.
        /// </summary>
        protected DisplayStyle m_oldStyleOnCurView;

        /// <summary>
        /// 获取自由线钢筋布置类的实例
        /// </summary>
        public static CMappingRebarFree instance
        {
            get
            {
                // The instance is created on first access and then reused, so fields filled by one
                // RunMappingRebar call are still there for the next one, for example the
                // open/closed and hook flags set while collecting lines.
                if (m_RebarFree == null)
                {
                    m_RebarFree = new CMappingRebarFree();
                }

                return m_RebarFree;
            }
        }


        /// <summary>
        /// 自由线的钢筋布置的功能实现
        /// </summary>
        /// <param name="eFunc"></param>
        /// <param name="pParam"></param>
        /// <returns></returns>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            // The function type is stored before dispatch. Each branch below reads the shared
            // fields that earlier calls left behind.
            m_eFunc = eFunc;
            
            // The `as` cast yields null when pParam is not a CRebarFreeParam. The Free_Rebar,
            // CheckRebarParamData and edge-binding paths dereference m_freeRebarParam, so those
            // calls need this exact type.
            m_freeRebarParam = pParam as CRebarFreeParam;
            // Only the setup path runs InitData here; the edge, fill and check paths keep whatever
            // state is already present.
            if (FunctionType.enum_Free_Rebar == m_eFunc)
            {
                InitData();
                return StartFreeRebar();
            }
            else if (FunctionType.enum_Free_Edge == m_eFunc)
            {
                return StartAssignParallelEdge();
            }
            else if (FunctionType.enum_Free_ExtendEnd == m_eFunc)
            {
                return StartAssignExtendEdge();
            }
            else if (m_eFunc == FunctionType.enum_FillParam)
            {
                // FillParam passes the raw parameter, which CollectModelCurveCurPlane reads as a
                // CRebarParam with default line styling switched on.
                return FillRebarParam(pParam);
            }
            else if (m_eFunc == FunctionType.enum_CheckRebarParamData)
            {
                return CheckData(m_freeRebarParam.m_host);
            }
            else if (FunctionType.enum_Execute == m_eFunc)
            {
                return FinishRebar();
            }
            else if (FunctionType.enum_Cancel == m_eFunc)
            {
                return CancelRebar();
            }
            // Function types not handled above do nothing and report success.
            return true;
        }

        /// <summary>
        /// 请求收集参数
        /// </summary>
        /// <param name="rebarParam"></param>
        /// <returns></returns>
        protected bool FillRebarParam(CParam pParam)
        {
            // Collecting the lines also restyles the matched ones, because bLineStyle keeps its
            // default of true here. The line chain and the open/closed state are recorded as a
            // side effect.
            return CollectModelCurveCurPlane(pParam);
        }

        #region 开始布置自由线钢筋
        /// <summary>
        /// 开始布置自由线钢筋
        /// </summary>
        /// <returns>开始布置自由线钢筋是否成功</returns>
        public bool StartFreeRebar()
        {
            // New drawings start as open. CollectModelCurveCurPlane decides later whether the
            // drawn chain actually closes.
            m_bModelCurvesOpen = true;
            // Cancelling the form aborts before any view change or document edit is made.
            if (System.Windows.Forms.DialogResult.OK != m_FreeForm.ShowDialog())
            {
                return false;
            }
            // Setup needs an active view to continue.
            View vCur = CRevitMgr.GetInstance.GetRvtDoc().ActiveView;
            if (null == vCur)
            {
                return false;
            }
            // When the stored section parameter is already valid, this returns at once. Otherwise
            // it may create a section, switch the active view and cut the host, filling
            // m_viewSection and m_host.
            if (!SetViewSection(ref m_freeRebarParam.m_viewSection, ref m_freeRebarParam.m_host))
            {
                return false;
            }
            // The bar type and the layout text come from the form. The layout text is parsed later
            // as a bar spacing in millimetres in CalcRebarBasePosAndNormal.
            stRebarPtyParam rebarParam = m_FreeForm.GetRebarParam();
            m_freeRebarParam.m_rebarType = rebarParam.m_rebarBartype;
            m_freeRebarParam.m_sLayoutValue = rebarParam.m_sLayoutValue;

            // The Model Line command is posted so the user can draw directly on the section's work
            // plane. A posted command runs only after the current API call returns, which is why
            // setup ends here and the line collection happens in a later call.
            CRevitMgr.GetInstance.GetRvtUIApp().PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.ModelLine));
            CRevitMgr.SetModelPanelState(true);
            return true;
        }
        #endregion

        /// <summary>
        /// 请求“钢筋主体”,并创建一个剖面，将该剖面设为当前视图，并请求在当前视图中放置剪切实体
        /// </summary>
        /// <param name="pViewParam"></param>
        /// <returns></returns>
        protected bool SetViewSectionByFace(ref CViewSectionParam pViewParam, ref Element host)
        {
            #region 请硕视图平面
            // A missing parameter object is created. An existing one that is already valid
            // short-circuits, so repeated setup calls reuse the same section.
            if (null == pViewParam)
            {
                pViewParam = new CViewSectionParam();
            }
            if (pViewParam.IsViewSectionValid())
            {
                return true;
            }
            // The user picks a planar face; its reference is stored in the parameter and becomes
            // the basis of the section.
            if (!UISelections.GetInstance.PickRvtReference<PlanarFace>(out pViewParam.m_Reference, "指定该实体上的一个平面"))
            {
                return false;
            }
            // CReference derives the host element, the picked face and a reference plane from the
            // reference. If CheckCalcData fails, setup stops before any view is created.
            m_clsReference = new CReference(pViewParam.m_Reference);
            if (!m_clsReference.CheckCalcData())
            {
                return false;
            }
            pViewParam.m_refPlane = m_clsReference.m_ReferencePlane;
            // The face normal and origin are mapped through the host element's transform before
            // they are stored, and the host is handed back through the ref argument.
            Transform trans = CommonTools.GetElementTransform(m_clsReference.m_hostele);
            pViewParam.m_xyzFaceNormal = trans.OfVector(m_clsReference.m_RefFace.FaceNormal);
            pViewParam.m_xyzOrigin = trans.OfPoint(m_clsReference.m_RefFace.Origin);
            host = m_clsReference.m_hostele;

            View vCur = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView;
            // If the reference plane normal is more than 90° from the view direction, the plane is
            // flipped in its own transaction so it points the same way. If the transaction fails
            // it is rolled back and the plane stays as it was.
            if (vCur.ViewDirection.AngleTo(pViewParam.m_refPlane.Normal) > Math.PI / 2)
            {
                CRevitMgr.GetInstance.StartTransaction();
                {
                    try
                    {
                        pViewParam.m_refPlane.Flip();
                        CRevitMgr.GetInstance.CommitTransaction();
                    }
                    catch (Exception)
                    {
                        CRevitMgr.GetInstance.RollBackTransaction();
                    }
                }
            }
            #endregion

            //创建剖面
            ViewSection viewSection = CreationUnit.CRevitCreation.LBNewViewSection(pViewParam.m_Reference, vCur.ViewDirection);
            // The section is created from the picked face reference and the current view
            // direction. A null section aborts before the active view changes.
            if (null == viewSection)
            {
                return false;
            }
            // The previous view id is kept so LbHideElements can hide the cutter in that view as
            // well as in the section.
            pViewParam.m_oldViewId = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.Id;
            CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = viewSection;
            pViewParam.m_viewSection = viewSection;

            //设置视图的DislayStyle
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    // The captured style is the new section's style, because ActiveView was
                    // switched just above. Wireframe then lets the drawn lines be seen through the
                    // host.
                    m_oldStyleOnCurView = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.DisplayStyle;
                    CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.DisplayStyle = DisplayStyle.Wireframe;
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception exc)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                    m_oldStyleOnCurView = DisplayStyle.Undefined;
                    CRevitMgr.GetInstance.RollBackTransaction();
                }
            }

            //设置当前视图的WorkPlane
            CRevitMgr.GetInstance.SetCurViewWorkPlane(pViewParam.m_refPlane.GetPlane());

            //在当前视图上添加剪切
            CutHostElement(pViewParam);
            // CutHostElement's result is not checked here, so a host that is not a FamilyInstance
            // gets no cutter and setup still reports success.
            return true;
        }


        /// <summary>
        /// 拾取剖面，将其作为当前视图，并请求在视图中放置剪切实体
        /// </summary>
        /// <param name="pViewParam"></param>
        /// <returns></returns>
        protected bool SetViewSectionBySectionView(ref CViewSectionParam pViewParam, ref Element host)
        {
            #region 请求剖面视图
            // Same reuse rule as the face path: an existing valid section parameter ends the
            // request immediately.
            if (null == pViewParam)
            {
                pViewParam = new CViewSectionParam();
            }
            if (pViewParam.IsViewSectionValid())
            {
                return true;
            }

            // 请求“钢筋主体”
            if (!UISelections.GetInstance.PickRebarHost(out host, "请选择一个钢筋主体"))
            {
                // When the host pick is cancelled, nothing has been created yet.
                return false;
            }

            //请求一个剖面视图
            ViewSection vsSection = null;
            // The user picks an existing section, and LBNewViewSection builds a new section from
            // it, which this code then works with.
            if (!UISelections.GetInstance.PickRvtViewSection(out vsSection, "请选择一个剖面") || null == vsSection)
            {
                return false;
            }
            ViewSection viewSection = CRevitCreation.LBNewViewSection(vsSection);
            if (null == viewSection)
            {
                return false;
            }
            pViewParam.m_viewSection = viewSection;

            // The crop box centre is computed in crop-box coordinates and mapped to model space by
            // the crop box transform. For example, Min (−2,−1,0) and Max (2,1,4) give a centre of
            // (0,0,2). Basis 2 is the crop box Z axis, the view's depth direction.
            XYZ xyzMaxPos = viewSection.CropBox.Max;
            XYZ xyzMinPos = viewSection.CropBox.Min;
            XYZ xyzInCenter = new XYZ((xyzMaxPos.X + xyzMinPos.X) / 2, (xyzMaxPos.Y + xyzMinPos.Y) / 2, (xyzMaxPos.Z + xyzMinPos.Z) / 2);
            XYZ xyzCutPos = viewSection.CropBox.Transform.OfPoint(xyzInCenter);
            XYZ dirNormal = viewSection.CropBox.Transform.get_Basis(2);

            // ComputeReferences must be on, or the face.Reference stored further down would not be
            // available.
            Options option = CRevitMgr.GetInstance.GetRvtApp().Create.NewGeometryOptions();
            option.ComputeReferences = true;
            GeometryElement ge = host.get_Geometry(option);
            BoundingBoxXYZ bbox = ge.GetBoundingBox();
            XYZ xyzHostCenter = new XYZ((bbox.Min.X + bbox.Max.X) / 2, (bbox.Min.Y + bbox.Max.Y) / 2, (bbox.Min.Z + bbox.Max.Z) / 2);
            // The host centre is projected onto an unbounded line through the cut point along the
            // view normal, and the cut point is shifted by the perpendicular offset. For example,
            // cut point (0,0,5), normal Z and host centre (3,4,1) project to (0,0,1). The offset
            // is (3,4,0), so the cut point becomes (3,4,5): same depth, lined up with the host.
            Curve curLine = Line.CreateUnbound(xyzCutPos, dirNormal);
            IntersectionResult ir_proj = curLine.Project(xyzHostCenter);
            if (null != ir_proj)
            {
                XYZ ofSet = xyzHostCenter - ir_proj.XYZPoint;
                xyzCutPos = new XYZ(xyzCutPos.X + ofSet.X, xyzCutPos.Y + ofSet.Y, xyzCutPos.Z + ofSet.Z);
            }
            // The cutter is placed first and the geometry is read again afterwards, so the faces
            // produced by the cut are included in the search below.
            CutElement(host, dirNormal, xyzCutPos, pViewParam);

            ge = host.get_Geometry(option);
            // This search finds the host planar face that is parallel to the view normal and
            // closest to the cut point. Its reference becomes the section reference.
            double disMin = Double.MaxValue;
            foreach (GeometryObject obj in ge)
            {
                Solid sol = obj as Solid;
                if (null != sol)
                {
                    foreach (Face face in sol.Faces)
                    {
                        PlanarFace planarFace = face as PlanarFace;
                        if (null != planarFace)
                        {
                            // Faces are kept when their normal is within 1e-6 rad of dirNormal or
                            // within 2e-6 rad of its opposite; all other faces are skipped.
                            double dbAngle = planarFace.FaceNormal.AngleTo(dirNormal);
                            //只处理与dirNormal平行的面
                            if (dbAngle > 0.000001 && dbAngle < Math.PI - 0.000002)
                            {
                                continue;
                            }
                            // Face.Project returns null when the point's projection lies outside
                            // the face boundary. In that case a larger face is built at the face
                            // point for parameters (0.5, 0.5), sized by the face bounding-box
                            // diagonal, so the distance to the face's plane is still measured.
                            IntersectionResult ir = planarFace.Project(xyzCutPos);
                            if (null == ir)
                            {
                                BoundingBoxXYZ bboxxyz = CommonTools.GetGetBoundingBoxXYZ(planarFace);
                                double width = bboxxyz.Max.DistanceTo(bboxxyz.Min);
                                XYZ pos = planarFace.Evaluate(new UV(0.5, 0.5));
                                PlanarFace newplanarFace = CreationUnit.CRevitCreation.LBNewPlanarFaceByMakeLoop(pos, planarFace.FaceNormal, width);
                                ir = newplanarFace.Project(xyzCutPos);
                            }
                            // The nearest face wins, and its Reference is stored as the section
                            // reference.
                            if (null != ir && ir.Distance < disMin)
                            {
                                disMin = ir.Distance;
                                pViewParam.m_Reference = face.Reference;
                            }
                        }
                    }
                }
            }
            // Distances are in Revit's internal feet, so 0.01 is roughly 3 mm. A larger minimum
            // means no suitable face lies on the cut, and the user is told to choose a section
            // that passes through the host.
            if (disMin > 0.01)
            {
                TaskDialog.Show("Error", "请选在在实体上的剖面");
                return false;
            }

            #endregion

            // From here on the steps match the face path: build the CReference, store its plane,
            // and map the face origin and normal through the host transform.
            m_clsReference = new CReference(pViewParam.m_Reference);
            if (!m_clsReference.CheckCalcData())
            {
                return false;
            }
            pViewParam.m_refPlane = m_clsReference.m_ReferencePlane;


            Transform trans = CommonTools.GetElementTransform(m_clsReference.m_hostele);
            pViewParam.m_xyzOrigin = trans.OfPoint(m_clsReference.m_RefFace.Origin);
            pViewParam.m_xyzFaceNormal = trans.OfVector(m_clsReference.m_RefFace.FaceNormal);

            // The old view id is stored before the switch so the cutter can be hidden there too.
            pViewParam.m_oldViewId = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.Id;
            CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = viewSection;
            // If the face normal points more than 90° away from the section's depth direction, the
            // reference plane is flipped so both agree. A failed flip is rolled back.
            if (pViewParam.m_xyzFaceNormal.AngleTo(dirNormal) > Math.PI / 2)
            {
                CRevitMgr.GetInstance.StartTransaction();
                {
                    try
                    {
                        pViewParam.m_refPlane.Flip();
                        CRevitMgr.GetInstance.CommitTransaction();
                    }
                    catch (Exception)
                    {
                        CRevitMgr.GetInstance.RollBackTransaction();
                    }
                }
            }

            //设置视图的DislayStyle
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    // Same display-style handling as the face path: the section's style is saved,
                    // then set to Wireframe. On failure the saved style is Undefined.
                    m_oldStyleOnCurView = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.DisplayStyle;
                    CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.DisplayStyle = DisplayStyle.Wireframe;
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception exc)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                    m_oldStyleOnCurView = DisplayStyle.Undefined;
                    CRevitMgr.GetInstance.RollBackTransaction();
                }
            }


            //设置当前视图的WorkPlane
            CRevitMgr.GetInstance.SetCurViewWorkPlane(pViewParam.m_refPlane.GetPlane());
            
            return true;
        }

        /// <summary>
        /// 请求视图平面或者剖面，并得到当前视图中的剪切实体的位置
        /// </summary>
        /// <param name="pViewParam"></param>
        /// <returns></returns>
        protected bool SetViewSection(ref CViewSectionParam pViewParam, ref Element host)
        {
            // A 3D view asks the user for a face; any other view type asks for an existing
            // section.
            View vCur = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView;
            if (ViewType.ThreeD == vCur.ViewType) //指定一个平面
            {
                return SetViewSectionByFace(ref pViewParam, ref host);
            }
            else
            {
                return SetViewSectionBySectionView(ref pViewParam, ref host);
            }
        }



        
        #region 设置视图的相关函数

        /// <summary>
        /// 将钢筋主体切割
        /// </summary>
        /// <param name="strucCol"></param>
        protected bool CutHostElement(CViewSectionParam pViewParam)
        {
            // Only FamilyInstance hosts are cut here. The cutter starts at the reference plane's
            // BubbleEnd and runs along the plane normal.
            FamilyInstance fi = m_clsReference.m_hostele as FamilyInstance;
            if (null == fi)
            {
                return false;
            }
            XYZ xyzNormal = m_clsReference.m_ReferencePlane.Normal;
            XYZ xyzPos = m_clsReference.m_ReferencePlane.BubbleEnd;
            return CutElement(fi, xyzNormal, xyzPos, pViewParam);
        }


        /// <summary>
        /// 切割实体
        /// </summary>
        /// <param name="host"></param>
        /// <param name="BubbleEnd"></param>
        protected bool CutElement(Element host, XYZ xyzNormal, XYZ xyzPos, CViewSectionParam pViewParam)
        {
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            if (null == doc)
            {
                return false;
            }
            // The first non-type Level that the collector returns is used as the reference level
            // for the cutter beam. A document without levels ends the method with false.
            ElementCategoryFilter Filter = new ElementCategoryFilter(BuiltInCategory.OST_Levels);
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            IList<Element> listLevel = collector.WherePasses(Filter).WhereElementIsNotElementType().ToElements().ToList<Element>();
            if (listLevel.Count == 0)
            {
                return false;
            }
            Level level = listLevel[0] as Level;
            if (null == level)
            {
                return false;
            }

            ///根据几何边界值测算长度
            Options option = new Options();
            // The length comes from the Fine-detail bounding box: twice its diagonal. For example,
            // a diagonal of 5 ft gives 10 ft, so a cutter starting anywhere on the host reaches
            // past it.
            option.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement gelement = host.get_Geometry(option);
            BoundingBoxXYZ bboxxyz = gelement.GetBoundingBox();
            double dbLength = bboxxyz.Max.DistanceTo(bboxxyz.Min) * 2;
            // The second end point is the start point moved that length along the normalized
            // normal.
            XYZ dirMove = xyzNormal.Normalize().Multiply(dbLength);
            Transform translateTransform = Transform.CreateTranslation(dirMove);
            XYZ xyzPos2 = translateTransform.OfPoint(xyzPos);

            //剪切
            FamilySymbol cuttingSymbol = CRevitMgr.GetInstance.GetCuttingSymbol();
            // Without the cutting family symbol no cutter can be placed, and the user is told so.
            if (null == cuttingSymbol)
            {
                TaskDialog.Show("Error", "缺少剪切族");
                return false;
            }
            FamilyInstance fiEle = null;
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    // The beam line runs along the normal and is offset sideways by one twentieth
                    // of the length along GetCurveNormal's direction (10 ft gives 0.5 ft). The
                    // cutter is then placed as a structural beam on that offset curve.
                    Line line = Line.CreateBound(xyzPos, xyzPos2);
                    XYZ dirNormal = CommonTools.GetCurveNormal(line);
                    Curve curve = line.CreateOffset(dbLength / 20, dirNormal);
                    fiEle = CRevitMgr.GetInstance.GetRvtDoc().Create.NewFamilyInstance(curve, cuttingSymbol, level, StructuralType.Beam);
                    // Z justification is set to 1, and the "L" and "W" parameters are set to the
                    // full length when they exist and are writable. Parameters that are missing or
                    // read-only are skipped without error.
                    Parameter pty = fiEle.get_Parameter(BuiltInParameter.Z_JUSTIFICATION);
                    if (null != pty)
                    {
                        if (!pty.IsReadOnly)
                        {
                            pty.Set(1);
                        }
                    }
                    Parameter ptyLength = fiEle.LookupParameter("L");
                    if (null != ptyLength)
                    {
                        if (!ptyLength.IsReadOnly)
                        {
                            ptyLength.Set(dbLength);
                        }
                    }
                    Parameter ptyWidth = fiEle.LookupParameter("W");
                    if (null != ptyWidth)
                    {
                        if (!ptyWidth.IsReadOnly)
                        {
                            ptyWidth.Set(dbLength);
                        }
                    }
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception exc)
                {
                    // When creation fails, fiEle is cleared, so no cut, hide or stored id follows.
                    // The method still returns true.
                    fiEle = null;
                    CRevitMgr.GetInstance.RollBackTransaction();
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                }
            }

            if (null != fiEle)
            {
                // The cutter id is stored so ClearViewData can delete it later.
                m_eleCuttingId = fiEle.Id;
                try
                {
                    bool bCanCut = true;
                    CutFailureReason reason;
                    // A cut that already exists in the opposite order is handled by switching the
                    // join order and then cutting. Every other failure reason is logged and the
                    // cut is skipped.
                    if (!SolidSolidCutUtils.CanElementCutElement(fiEle, host, out reason))
                    {
                        if (CutFailureReason.CutExistsInOppositeOrder == reason)
                        {
                            CRevitMgr.GetInstance.StartTransaction();
                            JoinGeometryUtils.SwitchJoinOrder(doc, host, fiEle);
                            CRevitMgr.GetInstance.CommitTransaction();
                        }
                        else
                        {
                            bCanCut = false;
                            string strErr = "不能剪切的原因" + reason.ToString();
                            RevitLog.CRevitLog.getInstance.WriteLogFile(strErr);
                        }
                    }
                    if (bCanCut)
                    {
                        CRevitMgr.GetInstance.StartTransaction();

                        // The host is the element being cut and the cutter is the cutting element;
                        // the last argument asks for split faces.
                        SolidSolidCutUtils.AddCutBetweenSolids(doc, host, fiEle, true);
                        CRevitMgr.GetInstance.CommitTransaction();
                    }
                }
                catch (Exception exc)
                {
                    // An exception from any of the cut transactions rolls back the open one and is
                    // logged.
                    CRevitMgr.GetInstance.RollBackTransaction();
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                }
                // The cutter is hidden whether or not the cut succeeded.
                LbHideElements(fiEle.Id, pViewParam);
            }
            return true;
        }

        /// <summary>
        /// 隐藏视图上的指定的Element
        /// </summary>
        /// <param name="eleId"></param>
        protected void LbHideElements(ElementId eleId, CViewSectionParam pViewParam)
        {
            // One transaction hides the element in the section and in the previously active view.
            // Either view is skipped when it is missing.
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    IList<ElementId> listEleIds = new List<ElementId>();
                    listEleIds.Add(eleId);
                    if (null != pViewParam.m_viewSection)
                    {
                        pViewParam.m_viewSection.HideElements(listEleIds);
                    }
                    if (null != pViewParam.m_oldViewId)
                    {
                        View vSrc = CRevitMgr.GetInstance.GetElement(pViewParam.m_oldViewId) as View;
                        if (null != vSrc)
                        {
                            vSrc.HideElements(listEleIds);
                        }
                    }
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception exc)
                {
                    CRevitMgr.GetInstance.RollBackTransaction();
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                }
            }
        }

        #endregion



        /// <summary>
        /// 手动锁定平行边的调用函数
        /// </summary>
        /// <returns></returns>
        protected virtual bool StartAssignParallelEdge()
        {
            // Every edit in this method runs inside a transaction group that the finally block
            // rolls back. The bindings stored in m_freeRebarParam.m_listBindings are kept in
            // memory, not in the document.
            CRevitMgr.GetInstance.StartTransactionGroup();
            try
            {
                GraphicsStyle gs = CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EFreeLineStyle);
                // The loop repeats until either pick is cancelled, so the user can bind several
                // lines in one session.
                while (true)
                {
                    ModelCurve mc = null;
                    Edge curEdge = null;
                    Transform trans = null;
                    if (!UISelections.GetInstance.PickRvtObject<ModelCurve>(out mc, out trans, "选择要指定平行边的模型线") || null == mc)
                    {
                        break;
                    }
                    CRevitMgr.GetInstance.StartTransaction();
                    {
                        // The picked line is restyled inside a transaction so the user can see
                        // which line is being bound. Its geometry is read before the commit.
                        mc.LineStyle = gs;
                    }
                    Curve cur = mc.GeometryCurve;
                    CRevitMgr.GetInstance.CommitTransaction();

                    // The edge pick uses the line's curve, and the transform of the picked object
                    // goes into the binding.
                    if (!UISelections.GetInstance.PickRvtParallelEdge(out curEdge, out trans, "选择要指定的平行边", cur))
                    {
                        break;
                    }
                    //调整模型线的方向
                    CBinding binding = new CBinding(mc, curEdge, trans, EBindingType.eBindingParallelEdge, m_freeRebarParam.m_viewSection.m_refPlane);
                    // Any stored binding that Equals the new one is removed before the new one is
                    // added.
                    for (int i = 0; i < m_freeRebarParam.m_listBindings.Count; i++)
                    {
                        CBinding b = m_freeRebarParam.m_listBindings[i];
                        if (b.Equals(binding))
                        {
                            m_freeRebarParam.m_listBindings.Remove(b);
                        }
                    }
                    m_freeRebarParam.m_listBindings.Add(binding);
                }
            }
            catch (Exception exc)
            {
                // Exceptions are only logged; the method returns true whatever happened.
                RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
            }
            finally
            {
                CRevitMgr.GetInstance.RollBackTransaction();
                CRevitMgr.GetInstance.RollBackTransactionGroup();
            }
            return true;
        }

        /// <summary>
        /// 手动锁定延伸边的调用函数
        /// </summary>
        /// <returns></returns>
        protected bool StartAssignExtendEdge()
        {
            CRevitMgr.GetInstance.StartTransactionGroup();
            try
            {
                // The lines are collected again without restyling (false), which refreshes the
                // chain indices and the open/closed flag before end edges are bound.
                if (!CollectModelCurveCurPlane(m_freeRebarParam, false))
                {
                    return false;
                }
                // A closed chain has no free ends, so end edges cannot be assigned.
                if (!m_bModelCurvesOpen)
                {
                    TaskDialog.Show("Revit", "当前绘制的是闭合线，不能指定延伸端点");
                    return false;
                }

                IList<Element> listEles = new List<Element>();
                ElementId modelCurveBegin = null;
                ElementId modelCurveEnd = null;
                // The lowest and highest chain keys give the first and last drawn lines. For keys
                // 0..3 these are key 0 and key 3. A single line yields the same element twice.
                int iStart = Int32.MaxValue;
                int iEnd = Int32.MinValue;

                //找到开始和结束的模型线
                foreach (KeyValuePair<int, ElementId> kvp in m_freeRebarParam.m_dicModelCurveIds)
                {
                    if (iEnd < kvp.Key)
                    {
                        iEnd = kvp.Key;
                        modelCurveEnd = kvp.Value;
                    }
                    if (iStart > kvp.Key)
                    {
                        iStart = kvp.Key;
                        modelCurveBegin = kvp.Value;
                    }
                }
                if (null != modelCurveBegin)
                {
                    Element ele = CRevitMgr.GetInstance.GetElement(modelCurveBegin);
                    if (null != ele)
                    {
                        listEles.Add(ele);
                    }
                }
                if (null != modelCurveEnd)
                {
                    Element ele = CRevitMgr.GetInstance.GetElement(modelCurveEnd);
                    if (null != ele)
                    {
                        listEles.Add(ele);
                    }
                }
                GraphicsStyle gs = CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EFreeLineStyle);
                while (true)
                {
                    ModelCurve mc = null;
                    Edge curEdge = null;
                    Transform trans = null;
                    // Picking is limited to the first and last lines found above, because only the
                    // chain's ends can be extended.
                    if (!UISelections.GetInstance.PickRvtObject<ModelCurve>(out mc, out trans, "选择要指定终点的模型线", listEles) || null == mc)
                    {
                        break;
                    }
                    CRevitMgr.GetInstance.StartTransaction();
                    {
                        mc.LineStyle = gs;
                    }
                    Curve cur = mc.GeometryCurve;
                    CRevitMgr.GetInstance.CommitTransaction();

                    // The end edge is picked against the line's curve. The binding records the
                    // line, the edge, the pick transform and the section plane.
                    if (!UISelections.GetInstance.PickRvtIntersectEdge(out curEdge, out trans, "选择要指定终止边", cur))
                    {
                        break;
                    }
                    //调整模型线的方向
                    CBinding binding = new CBinding(mc, curEdge, trans, EBindingType.eBindingExtendEnd, m_freeRebarParam.m_viewSection.m_refPlane);
                    // The first stored binding equal to the new one is replaced, and the loop
                    // stops there.
                    for (int i = 0; i < m_freeRebarParam.m_listBindings.Count; i++)
                    {
                        CBinding b = m_freeRebarParam.m_listBindings[i];
                        if (b.Equals(binding))
                        {
                            m_freeRebarParam.m_listBindings.Remove(b);
                            break;
                        }
                    }
                    m_freeRebarParam.m_listBindings.Add(binding);
                }
            }
            catch (Exception exc)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
            }
            finally
            {
                // This also runs after the early false returns above, so the group is rolled back
                // on every exit.
                CRevitMgr.GetInstance.RollBackTransaction();
                CRevitMgr.GetInstance.RollBackTransactionGroup();
            }
            return true;
        }



        /// <summary>
        /// 自由线钢筋布置的通用框架函数
        /// </summary>
        /// <returns>自由线钢筋布置是否成功</returns>
        protected bool FinishRebar()
        {
            //初始化
            InitData();
            //数据计算
            if (!CalcData())
            {
                // If the calculation fails, FinishRebar returns before any bar is created in the
                // document.
                return false;
            }
            //生成钢筋
            if (!CreateRebar())
            {
                // Bar creation rolls back its own transaction on failure, so nothing is left
                // behind in the document.
                return false;
            }
            //清除数据
            ClearDataEnd();
            return true;
        }

        /// <summary>
        /// 自由线钢筋数据回收
        /// </summary>
        protected void ClearDataEnd()
        {
            
        }


        #region CalcData

        /// <summary>
        /// 计算数据
        /// </summary>
        /// <returns></returns>
        protected virtual bool CalcData()
        {
            //解析参数
            if (!ExplainParam())
            {
                // ExplainParam must run first: it sets the host transform, splits the bindings and
                // rebuilds the line ids and the reference that every later step reads.
                return false;
            }
            // The base line has to exist before bar stations can be placed along it.
            if (!CalcBaseLine())
            {
                return false;
            }
            // Bound lines take their chain index here, so their cut curves land in the right
            // dictionary slots.
            AdjustLockedModelCurveOrder();
            // This fills m_listRebarCurves with one entry per bar, each holding a centre point and
            // a plane normal.
            CalcRebarBasePosAndNormal();
            //计算模型线(固定)
            CalcRebarAssistCurveViaCut();
            //自由线
            CalcRebarCurveNotLock();

            //将钢筋的模型线从字典改为List
            for (int i = 0; i < m_listRebarCurves.Count; i++)
            {
                CRebarCurve curRebar = m_listRebarCurves[i];
                if (null == curRebar.m_listCurves)
                {
                    curRebar.m_listCurves = new List<Curve>();
                }
                curRebar.m_listCurves.Clear();
                if (null != curRebar.m_dicCurves)
                {
                    // The per-bar dictionary is copied into a list in key order 0..Count−1. Bound
                    // and unbound lines share one index space, so the list follows the drawn
                    // chain. Only keys inside that range are copied: keys {0,1,3} give a count of
                    // 3, so only entries 0 and 1 go into the list.
                    int iCount = curRebar.m_dicCurves.Count;
                    for (int j = 0; j < iCount; j++)
                    {
                        Curve curve = null;
                        if (curRebar.m_dicCurves.TryGetValue(j, out curve))
                        {
                            curRebar.m_listCurves.Add(curve);
                        }
                    }
                }
                
            }
            //钢筋延长
            ExtendRebarCurve();
            //钢筋
            ConnectRebarCurve(m_bModelCurvesOpen);
            
            // The result of ExtendRebarCurve is not checked, so having no end bindings is a normal
            // case.
            return true;
        }



        /// <summary>
        /// 解析参数
        /// </summary>
        /// <returns></returns>
        protected bool ExplainParam()
        {
            // Without a host transform no curve can be moved into host coordinates, so parsing
            // stops.
            m_eleTrans = CommonTools.GetElementTransform(m_freeRebarParam.m_host);
            if (null == m_eleTrans)
            {
                return false;
            }
            //用户自己锁定的边
            m_listBindingParallelEdges.Clear();
            // The stored bindings are split by type: parallel-edge bindings fix a line's shape,
            // and extend-end bindings move the chain ends.
            foreach (CBinding item in m_freeRebarParam.m_listBindings)
            {
                if (EBindingType.eBindingParallelEdge == item.m_eBindingType)
                {
                    m_listBindingParallelEdges.Add(item);
                }
            }
            m_listBindingExtendEdges.Clear();
            foreach (CBinding item in m_freeRebarParam.m_listBindings)
            {
                if (EBindingType.eBindingExtendEnd == item.m_eBindingType)
                {
                    m_listBindingExtendEdges.Add(item);
                }
            }

            // Only ids that still resolve to a ModelCurve are copied, and each keeps its
            // chain-index key. Lines deleted after collection are dropped.
            m_dicModelCurveIds.Clear();
            //当前活动视图上的模型线
            foreach (KeyValuePair<int, ElementId> kvp in m_freeRebarParam.m_dicModelCurveIds)
            {
                ElementId modelCurveId = kvp.Value;
                ModelCurve item = CRevitMgr.GetInstance.GetElement(modelCurveId) as ModelCurve;
                if (null == item)
                {
                    continue;
                }
                m_dicModelCurveIds.Add(kvp.Key, item.Id);
            }

            //Reference
            m_clsReference = new CReference(m_freeRebarParam.m_viewSection.m_Reference, m_freeRebarParam.m_viewSection.m_refPlane, m_freeRebarParam.m_host, null);
            // m_clsReference was rebuilt just above from the stored section reference, plane and
            // host, so the calculation uses the parameter's data rather than whatever setup left
            // behind.
            return true;
        }


        /// <summary>
        /// 计算钢筋的位置和钢筋的法线
        /// </summary>
        /// <returns></returns>
        protected virtual bool CalcRebarBasePosAndNormal()
        {
            // The list is rebuilt from scratch on each calculation.
            m_listRebarCurves.Clear();
            #region 计算第一个钢筋所在的位置
            // Without a base line there is nowhere to place bars.
            if (null == m_listBaseCurves || m_listBaseCurves.Count == 0)
            {
                return false;
            }
            // The default spacing is twice the bar diameter. It is replaced by the layout text
            // converted from millimetres to feet; a value that fails to parse is logged and the
            // default stays.
            double dbRebarSpacing = m_freeRebarParam.m_rebarType.BarDiameter * 2;
            try
            {
                dbRebarSpacing = Convert.ToDouble(m_freeRebarParam.m_sLayoutValue);
                //从mm变成feet
                dbRebarSpacing *= CCommonFunc.sc_fMMToFeet;
            }
            catch (Exception exc)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
            }

            // The first bar sits one cover plus half a bar diameter from the start of the base
            // line. Positions are expressed as fractions of the base line length.
            double dbCover = CommonTools.GetCoverDistance(m_clsReference.m_hostele, m_clsReference.m_PlanarFaceRef);
            double dbFirstdis = dbCover + m_freeRebarParam.m_rebarType.BarDiameter / 2;
            double dbLength = CommonTools.GetLength(m_listBaseCurves, false);
            double dbCoverDivide = dbCover / dbLength;
            int iMaxNum = 10000;
            for (int i = 0; i < iMaxNum; i++)
            {
                // Bars are placed while the fraction plus the cover fraction stays below 1.
                // Example: length 10, cover 0.1, first 0.12 and spacing 0.5 give i=19 at 9.62/10 =
                // 0.962, and 0.962 + 0.01 is below 1, so that bar is kept. At i=20 the fraction is
                // 1.012, which stops the loop with 20 bars. iMaxNum caps the count at 10000.
                double dbDivide = (dbFirstdis + i * dbRebarSpacing)/ dbLength;
                if (dbDivide <= -Double.Epsilon || dbDivide - 1 + dbCoverDivide >= Double.Epsilon)
                {
                    break;
                }
                // The rotation that turns the base line's start direction into its direction at
                // this station is applied to the reversed section-plane normal. On a curved base
                // line each bar plane therefore turns with the line; on a straight line the cross
                // product is near zero and the identity is used.
                XYZ xyzDir = CommonTools.GetDirection(m_listBaseCurves[0], 0);
                if (null == xyzDir)
                {
                    break;
                }
                XYZ xyzRebarNormal = CommonTools.GetDirection(m_listBaseCurves, dbDivide);
                if (null == xyzRebarNormal)
                {
                    break;
                }

                XYZ xyzCross = xyzDir.CrossProduct(xyzRebarNormal);
                double dbAngle = xyzDir.AngleTo(xyzRebarNormal);
                Transform transformRotate = Transform.Identity;
                if (xyzCross.DistanceTo(XYZ.Zero) >= 0.0001)
                {
                    transformRotate = Transform.CreateRotation(xyzCross, dbAngle);
                }

                xyzRebarNormal = transformRotate.OfVector(-m_clsReference.m_ReferencePlane.GetPlane().Normal);

                // The bar's centre is the base line point at the same fraction. Centre and normal
                // define the plane in which the bar's curves are built.
                XYZ xyzCenter = CommonTools.Evaluate(m_listBaseCurves, dbDivide);
                if (null == xyzCenter)
                {
                    break;
                }
                CRebarCurve rebarCurve = new CRebarCurve(xyzCenter, xyzRebarNormal);
                m_listRebarCurves.Add(rebarCurve);
            }
            #endregion
            return true;
        }
        /// <summary>
        /// 请求模型线,并判断线和线之间是否是串起来的
        /// 并得到该组模型线最大的Normal和中心点
        /// </summary>
        /// <returns></returns>
        protected virtual bool CollectModelCurveCurPlane(CParam pParam, bool bLineStyle = true)
        {
            // The parameter is read as a CRebarParam, because its section plane is needed below.
            CRebarParam rebarParam = pParam as CRebarParam;
            if (null == pParam)
            {
                return false;
            }
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            if (null == doc)
            {
                return false;
            }
            // Every element in the Lines category is scanned. A model line is kept only when its
            // sketch plane matches the section reference plane in origin, X, Y and normal, each
            // within 1e-6. Lines on a parallel plane with another origin are excluded.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            IList<Element> listOriCurves = collector.OfCategory(BuiltInCategory.OST_Lines).ToElements();
            IList<ModelCurve> listModelCurves = new List<ModelCurve>();
            foreach (Element ele in listOriCurves)
            {
                ModelCurve mc = ele as ModelCurve;
                if (null != mc)
                {
                    Plane pl1 = mc.SketchPlane.GetPlane();
                    Plane pl2 = rebarParam.m_viewSection.m_refPlane.GetPlane();
                    if (pl1.XVec.DistanceTo(pl2.XVec) < 0.000001 &&
                        pl1.YVec.DistanceTo(pl2.YVec) < 0.000001 &&
                        pl1.Normal.DistanceTo(pl2.Normal) < 0.000001 &&
                        pl1.Origin.DistanceTo(pl2.Origin) < 0.000001)
                    {
                        listModelCurves.Add(mc);
                    }
                }
            }
            if (listModelCurves.Count == 0)
            {
                TaskDialog.Show("Error", "当前界面上没有模型线，请添加模型线");
                return false;
            }

            //先剔除线形不符的模型线
            for (int i = 0; i < listModelCurves.Count; )
            {
                ModelCurve mc = listModelCurves[i];
                GraphicsStyle gs = mc.LineStyle as GraphicsStyle;
                if (null != gs && null != gs.GraphicsStyleCategory)
                {
                    int? nLineWeight = gs.GraphicsStyleCategory.GetLineWeight(GraphicsStyleType.Projection);
                    if (nLineWeight > 3 && null != nLineWeight)
                    {
                        ++i;
                        continue;
                    }
                }
                listModelCurves.RemoveAt(i);
            }
            if (listModelCurves.Count == 0)
            {
                TaskDialog.Show("Error", "当前界面上没有模型线，请添加模型线");
                return false;
            }
            #region 模型线的有效性检验
            //将模型线全部锁定
            IList<Curve> listCurves = new List<Curve>();
            // The geometry curves are gathered so they can be grouped into connected chains.
            foreach (ModelCurve item in listModelCurves)
            {
                if (null != item)
                {
                    listCurves.Add(item.GeometryCurve);
                }
            }

            // GetLinkedCurves groups the curves into connected chains, and only the first chain is
            // used later. More than one chain triggers the prompt in CheckModelCurvesLinked.
            IList<IList<Curve>> listlistCurves = CommonTools.GetLinkedCurves(listCurves);
            if (null == listlistCurves || listlistCurves.Count == 0)
            {
                return false;
            }
            //判断模型线是否是串起来的
            if (!CheckModelCurvesLinked(listlistCurves, listModelCurves))
            {
                return false;
            }

            #endregion
            #region 获取模型线的闭合信息
            IList<Curve> theOneList = listlistCurves[0];
            // The chain is closed when its first start point and last end point coincide within
            // 1e-6. Only closed chains are tested for the four-right-angle shape that allows
            // hooks.
            XYZ xyzBegin = theOneList[0].GetEndPoint(0);
            XYZ xyzEnd = theOneList[theOneList.Count - 1].GetEndPoint(1);

            if (xyzBegin.DistanceTo(xyzEnd) > 0.000001)
            {
                m_bModelCurvesOpen = true;
                m_bHookAdded = false;
            }
            else
            {
                m_bModelCurvesOpen = false;
                m_bHookAdded = CanHookAdded(theOneList);
            }

            #endregion

            IList<Curve> listFirstCurves = null;
            if (listlistCurves.Count > 0)
            {
                listFirstCurves = listlistCurves[0];
            }

            // The collected lines are pinned.
            CommonTools.SetModelCurvePinned(listModelCurves, true);

            GraphicsStyle gsCurLine = CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EFreeLineStyle);

            // In one transaction the id map is rebuilt: key j is the position in the first chain
            // and the value is the matching model line. Lines from other chains get no key, so
            // they are filtered out of the rebar. Restyling happens only when bLineStyle is true.
            CRevitMgr.GetInstance.StartTransaction();
            {
                rebarParam.m_dicModelCurveIds.Clear();
                if (null != listFirstCurves)
                {
                    for (int j = 0; j < listFirstCurves.Count; j++)
                    {
                        int iIndex = GetModelCurveByCurve(listFirstCurves[j], listModelCurves);
                        if (iIndex >= 0 && iIndex < listModelCurves.Count)
                        {
                            if (bLineStyle)
                            {
                                listModelCurves[iIndex].LineStyle = gsCurLine;
                            }
                            rebarParam.m_dicModelCurveIds.Add(j, listModelCurves[iIndex].Id);
                        }
                    }
                }
            }
            CRevitMgr.GetInstance.CommitTransaction();

            return true;
        }


        /// <summary>
        /// 计算手动锁定的平行边四条模型线的位置
        /// </summary>
        /// <returns></returns>
        protected bool CalcRebarCurveNotLock()
        {
            #region 现转换为以钢筋主体为参考的
            // Unbound lines are carried from the section plane to each bar plane. The base line
            // start is the pivot, and the reversed plane normal is the source direction that
            // CalcRebarBasePosAndNormal also rotated.
            XYZ xyzOriginPoint = CommonTools.Evaluate(m_listBaseCurves, 0);
            //source direction
            XYZ srcDir = -m_clsReference.m_ReferencePlane.GetPlane().Normal;
            //modelCurves
            IDictionary<int, ModelCurve> dicModelCurves = new Dictionary<int, ModelCurve>();
            // Lines with a parallel-edge binding are skipped because CalcRebarAssistCurveViaCut
            // has already produced their curves. The remaining keys therefore never collide with
            // the bound keys.
            foreach (KeyValuePair<int, ElementId> kvp in m_dicModelCurveIds)
            {
                bool bFind = false;

                foreach (CBinding binding in m_listBindingParallelEdges)
                {
                    if (kvp.Value == binding.m_ModelCurveId)
                    {
                        bFind = true;
                        break;
                    }
                }
                if (bFind)
                {
                    continue;
                }
                Element ele = CRevitMgr.GetInstance.GetElement(kvp.Value);
                ModelCurve mcur = ele as ModelCurve;
                if (null != mcur)
                {
                    dicModelCurves.Add(kvp.Key, mcur);
                }

            }

            for (int i = 0; i < m_listRebarCurves.Count; i++)
            {
                CRebarCurve rebarCurve = m_listRebarCurves[i];
                // The source direction is rotated onto the bar normal about their cross product,
                // pivoting at the base line start. When they are parallel but opposite (angle
                // above 1e-4), X and Y of the identity basis are negated, which is a half-turn
                // about Z.
                XYZ xyzRotate = srcDir.CrossProduct(rebarCurve.m_xyzCurPlaneNormal);
                double dbAngle = rebarCurve.m_xyzCurPlaneNormal.AngleTo(srcDir);

                Transform trans = Transform.Identity;
                if (xyzRotate.DistanceTo(XYZ.Zero) >= 0.0001)
                {
                    trans = Transform.CreateRotationAtPoint(xyzRotate, dbAngle, xyzOriginPoint);
                }
                else if (dbAngle > 0.0001)
                {
                    XYZ xyzBasis0 = trans.get_Basis(0);
                    XYZ xyzBasis1 = trans.get_Basis(1);
                    trans.set_Basis(0, -xyzBasis0);
                    trans.set_Basis(1, -xyzBasis1);
                }

                // The rotation is followed by a move from the pivot to the bar centre. For
                // example, a straight base line with the bar 2 ft along it has an identity
                // rotation and a 2 ft translation, so each line is copied 2 ft along the base.
                Transform transMove = Transform.CreateTranslation(rebarCurve.m_xyzCurPlanePos - xyzOriginPoint);
                trans = transMove.Multiply(trans);

                foreach (KeyValuePair<int, ModelCurve> kvp in dicModelCurves)
                {
                    Curve curve = kvp.Value.GeometryCurve;
                    // Model lines are stored in model coordinates, so they are first brought into
                    // host coordinates and then placed on this bar's plane.
                    curve = curve.CreateTransformed(m_eleTrans.Inverse);

                    curve = curve.CreateTransformed(trans);
                    if (null == rebarCurve.m_dicCurves)
                    {
                        rebarCurve.m_dicCurves = new Dictionary<int, Curve>();
                    }
                    rebarCurve.m_dicCurves.Add(kvp.Key, curve);
                }
            }
            #endregion
            return true;
        }
        #endregion

        /// <summary>
        /// 检查钢筋主体是和否选择有效，如果选择无效，弹出
        /// </summary>
        /// <returns></returns>
        protected bool CheckData(Element ele)
        {
            // A host with a location curve supplies its own base line. Otherwise a user-drawn base
            // line in the static CRebarParam.m_listbaseCurves is required, and without one the
            // user is asked to draw it.
            if (null == ele)
            {
                return false;
            }
            LocationCurve lc = ele.Location as LocationCurve;
            if (null != lc)
            {
                return true;
            }
            if ((null != CRebarParam.m_listbaseCurves) && (CRebarParam.m_listbaseCurves.Count != 0))
            {
                return true;
            }
            TaskDialog.Show("Error", "当前构件不是线状构件，请绘制基线");
            return false;
        }

        /// <summary>
        /// 得到基线
        /// </summary>
        /// <returns></returns>
        protected bool CalcBaseLine()
        {
            // The member list is reused and cleared, so base lines from a previous run are not
            // kept.
            if (null == m_listBaseCurves)
            {
                m_listBaseCurves = new List<Curve>();
            }
            m_listBaseCurves.Clear();
            IList<Curve> listBaseCurves = new List<Curve>();

            // User-drawn base curves take precedence over the host's location curve. They are
            // linked into chains and only the first chain is used.
            if (null != CRebarParam.m_listbaseCurves && CRebarParam.m_listbaseCurves.Count > 0)
            {
                foreach (Curve item in CRebarParam.m_listbaseCurves)
                {
                    listBaseCurves.Add(item);
                }
                IList<IList<Curve>> listLinkedCurves = CommonTools.GetLinkedCurves(listBaseCurves);
                foreach (Curve item in listLinkedCurves[0])
                {
                    m_listBaseCurves.Add(item);
                }
            }
            else
            {
                // Without user curves, the host's location curve is brought into host coordinates
                // and used as the only base curve.
                if (null == m_clsReference.m_hostele || null == m_clsReference.m_ReferencePlane)
                {
                    return false;
                }
                Element ele = m_clsReference.m_hostele;
                if (null == ele)
                {
                    return false;
                }
                LocationCurve lc = ele.Location as LocationCurve;
                if (null == lc)
                {
                    TaskDialog.Show("Error", "当前构件不是线状构件，请绘制基线");
                    return false;
                }
                Curve cur = lc.Curve.CreateTransformed(m_eleTrans.Inverse);
                m_listBaseCurves.Add(cur);
            }
            #region
            double dbLengthUntilIntersect = -1;
            {
                double dbBaseCurveLength = 0;
                if (null == m_listBaseCurves || m_listBaseCurves.Count == 0)
                {
                    return false;
                }

                // The section plane origin is shifted within the plane to line up with the base
                // line start. A square face is built there, ten times the sum of that offset and
                // the base length (for example, offset 1 and length 9 give 100). It is large
                // enough for the base line to cross it.
                XYZ xyzModelPos = m_clsReference.m_ReferencePlane.GetPlane().Origin;
                double dbLengthModel = 0.0;

                //寻找一个离钢筋主体比较近的参考点
                XYZ xyzPoint = m_listBaseCurves[0].GetEndPoint(0);
                Line lineModel = Line.CreateUnbound(m_clsReference.m_ReferencePlane.GetPlane().Origin, m_clsReference.m_ReferencePlane.GetPlane().Normal);
                IntersectionResult ir = lineModel.Project(xyzPoint);

                if (null != ir && null != ir.XYZPoint)
                {
                    XYZ ofSet = xyzPoint - ir.XYZPoint;
                    xyzModelPos = new XYZ(xyzModelPos.X + ofSet.X, xyzModelPos.Y + ofSet.Y, xyzModelPos.Z + ofSet.Z);
                    dbLengthModel += xyzModelPos.DistanceTo(xyzPoint);
                }

                dbLengthModel += CommonTools.GetLength(m_listBaseCurves, false);
                dbLengthModel *= 10;
                PlanarFace newFace = CreationUnit.CRevitCreation.LBNewPlanarFace(xyzModelPos, m_clsReference.m_ReferencePlane.GetPlane().Normal, dbLengthModel);

                //寻找相交点
                foreach (Curve curve in m_listBaseCurves)
                {
                    IntersectionResultArray ira = null;
                    // Walking the curves in order, the first crossing gives the arc length to the
                    // section: the previous lengths plus this curve's parameter fraction times its
                    // length. For example, curves of 4 and 6 with a crossing at 25% of the second
                    // give 4 + 1.5 = 5.5.
                    SetComparisonResult scr = newFace.Intersect(curve, out ira);
                    if (SetComparisonResult.Disjoint != scr && null != ira && ira.Size > 0)
                    {
                        IntersectionResult result = ira[0];
                        double startParam = curve.GetEndParameter(0);
                        double endParam = curve.GetEndParameter(1);
                        dbLengthUntilIntersect = dbBaseCurveLength + (result.Parameter - startParam) / (endParam - startParam) * curve.Length;
                        break;
                    }
                    dbBaseCurveLength += curve.Length;
                }
                #region 寻找无交点距离最短的参考点
                // When the base line never crosses the face, the closest point is used instead. It
                // is projected onto each curve, and the nearest projection supplies the arc length
                // by the same formula.
                if (dbLengthUntilIntersect < 0)
                {
                    XYZ closedPos = CommonTools.GetClosedPoint(m_listBaseCurves, newFace);
                    if (null != closedPos)
                    {
                        dbBaseCurveLength = 0;
                        IntersectionResult irMin = null;
                        foreach (Curve curve in m_listBaseCurves)
                        {
                            IntersectionResult ir2 = curve.Project(closedPos);
                            if (null == irMin || (null != ir2 && ir2.Distance < irMin.Distance))
                            {
                                irMin = ir2;
                                double startParam = curve.GetEndParameter(0);
                                double endParam = curve.GetEndParameter(1);
                                dbLengthUntilIntersect = dbBaseCurveLength + (ir2.Parameter - startParam) / (endParam - startParam) * curve.Length;
                            }
                            dbBaseCurveLength += curve.Length;
                        }
                    }
                }
                #endregion

                double dbLength = CommonTools.GetLength(m_listBaseCurves, false);
                // The fraction is clamped to [0,1] only for reading the direction. The trims below
                // use the raw arc length.
                double dbDivideSrc = dbLengthUntilIntersect / dbLength;
                if (dbDivideSrc > 1)
                {
                    dbDivideSrc = 1;
                }
                else if (dbDivideSrc < 0)
                {
                    dbDivideSrc = 0;
                }
                XYZ xyzDir = CommonTools.GetDirection(m_listBaseCurves, dbDivideSrc);
                IList<Curve> listFinalBaseCurve = null;
                // The base line is cut at the section and the kept part always starts at the
                // section and runs against the plane normal. If the normal opposes the line
                // direction, the part after the crossing is kept; otherwise the part before it is
                // kept and reversed. This matches the reversed normal used for the bar planes.
                if (m_clsReference.m_ReferencePlane.Normal.AngleTo(xyzDir) > Math.PI / 2)
                {
                    listFinalBaseCurve = CommonTools.TrimByParam(m_listBaseCurves, dbLengthUntilIntersect, dbLength);
                    if (null == listFinalBaseCurve)
                    {
                        return false;
                    }
                }
                else
                {
                    listFinalBaseCurve = CommonTools.TrimByParam(m_listBaseCurves, 0, dbLengthUntilIntersect);
                    if (null == listFinalBaseCurve)
                    {
                        return false;
                    }
                    listFinalBaseCurve = CommonTools.GetReversedCurves(listFinalBaseCurve);
                }
                m_listBaseCurves = listFinalBaseCurve;
            }
            #endregion
            return true;
        }


        /// <summary>
        /// 调整锁定模型线的顺序
        /// </summary>
        /// <param name="modelcurve"></param>
        protected void AdjustLockedModelCurveOrder()
        {
            // Without parallel bindings there is nothing to renumber.
            if (null == m_listBindingParallelEdges || m_listBindingParallelEdges.Count == 0)
            {
                return;
            }
            // Each binding takes the chain index of its model line, which becomes its key in the
            // per-bar curve dictionaries. A binding whose line is no longer in the map keeps its
            // previous number.
            for (int i = 0; i < m_listBindingParallelEdges.Count; i++)
            {
                CBinding binding = m_listBindingParallelEdges[i];
                foreach (KeyValuePair<int, ElementId> kvp in m_dicModelCurveIds)
                {
                    if (kvp.Value == binding.m_ModelCurveId)
                    {
                        binding.m_iNo = kvp.Key;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 模型线的有效性判断
        /// </summary>
        /// <param name="listlistCurves"></param>
        /// <param name="listModelCurves"></param>
        protected bool CheckModelCurvesLinked(IList<IList<Curve>> listlistCurves, IList<ModelCurve> listModelCurves)
        {
            //为空时的判断
            if (null == listlistCurves)
            {
                // A null chain list fails the check.
                return false;
            }
            //只有一个构件的判断，完全没有问题
            if (listlistCurves.Count < 2)
            {
                // A single chain needs no confirmation.
                return true;
            }
            IList<Curve> listCurves = new List<Curve>();
            // Curves from every chain after the first are the ones that will be filtered out. They
            // are highlighted so the user can see them before answering.
            for (int i = 1; i < listlistCurves.Count; i++)
            {
                IList<Curve> lstCurves = listlistCurves[i];
                foreach (Curve curve in lstCurves)
                {
                    listCurves.Add(curve);
                }
            }
            highlightModelCurve(listCurves, listModelCurves);
            TaskDialog task = new TaskDialog("提示");
            task.MainContent = "模型线中有重叠或不连续的模型线，是否手动调整？";
            task.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "是");
            task.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "否，过滤重叠或不连续的模型线生成钢筋");
            TaskDialogResult taskresult = task.Show();
            // Only the second command link, filter and continue, returns true. The first link or
            // closing the dialog returns false so the user can fix the lines.
            if ((int)TaskDialogCommandLinkId.CommandLink2 != (int)taskresult)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// 高亮显示选项中的线
        /// </summary>
        /// <param name="listCurves"></param>
        /// <param name="listModelCurves"></param>
        protected void highlightModelCurve(IList<Curve> listCurves, IList<ModelCurve> listModelCurves)
        {
            // Each curve is matched back to its model line by geometry. Curves with no match are
            // not highlighted.
            IList<ModelCurve> listModelCurveErr = new List<ModelCurve>();
            foreach (Curve curve in listCurves)
            {
                int iIndex = GetModelCurveByCurve(curve, listModelCurves);
                if (iIndex >= 0 && iIndex < listModelCurves.Count)
                {
                    listModelCurveErr.Add(listModelCurves[iIndex]);
                }
            }

            // The highlight uses the same free-line style that collection applies to valid lines.
            GraphicsStyle gsErr = CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EFreeLineStyle);
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    if (null != gsErr)
                    {
                        foreach (ModelCurve item in listModelCurveErr)
                        {
                            item.LineStyle = gsErr;
                        }
                    }
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception exc)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                    CRevitMgr.GetInstance.RollBackTransaction();
                }
            }
        }


        /// <summary>
        /// 得到Curve对应的ModelCurve的Index
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="listModelCurves"></param>
        /// <returns></returns>
        protected int GetModelCurveByCurve(Curve curve, IList<ModelCurve> listModelCurves)
        {
            // The first model line that matches is returned. A match is either an Equal
            // intersection with the reversed input curve, or an Overlap between curves of the same
            // type with at least three intersection results. Null entries are skipped, and −1
            // means no match.
            for (int i = 0; i < listModelCurves.Count; i++)
            {
                ModelCurve curModelCurve = listModelCurves[i];
                if (null == curModelCurve)
                {
                    continue;
                }
                Curve curveReverse = curve.CreateReversed();
                IntersectionResultArray ira = null;
                SetComparisonResult scr = curveReverse.Intersect(curModelCurve.GeometryCurve, out ira);
                if (SetComparisonResult.Equal == scr)
                {
                    return i;
                }
                if (curveReverse.GetType() == curModelCurve.GeometryCurve.GetType() && SetComparisonResult.Overlap == scr
                    && ira.Size >= 3)
                {
                    return i;
                }
            }
            return -1;
        }




        /// <summary>
        /// 用模型投影后的线求出钢筋以后的线
        /// </summary>
        /// <returns></returns>
        protected bool CalcRebarAssistCurveViaCut()
        {
            // Without parallel bindings the bar dictionaries stay empty here and are filled only
            // by CalcRebarCurveNotLock.
            if (null == m_listBindingParallelEdges || m_listBindingParallelEdges.Count == 0)
            {
                return true;
            }
            Options option = new Options();
            option.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement gelement = m_clsReference.m_hostele.get_Geometry(option);
            BoundingBoxXYZ bboxxyz = gelement.GetBoundingBox();
            // Each bar's plane is a square face three times the host's bounding-box diagonal,
            // large enough to cut through the bound host faces.
            double dbLength = bboxxyz.Max.DistanceTo(bboxxyz.Min) * 3;
            for (int i = 0; i < m_listRebarCurves.Count; i++)
            {
                CRebarCurve rebarCurve = m_listRebarCurves[i];
                XYZ normal = rebarCurve.m_xyzCurPlaneNormal;
                XYZ center = rebarCurve.m_xyzCurPlanePos;
                if (null == normal || null == center)
                {
                    // A bar without a normal or centre stops processing of that bar and of all the
                    // bars after it.
                    break;
                }
                PlanarFace pf = CreationUnit.CRevitCreation.LBNewPlanarFace(center, normal, dbLength);
                bool bOk = true;
                IDictionary<int, Curve> dicRebarCurve = new Dictionary<int, Curve>();
                foreach (CBinding binding in m_listBindingParallelEdges)
                {
                    Curve curve = CalcCutCurve(pf, binding);
                    if (null == curve)
                    {
                        bOk = false;
                        break;
                    }
                    // Each bound line's cut curve is stored under the binding's chain index set by
                    // AdjustLockedModelCurveOrder.
                    dicRebarCurve.Add(binding.m_iNo, curve);
                }
                // If any binding fails for a bar, its dictionary is emptied. Such bars are removed
                // below, so a bar is never built with only some of its bound lines.
                if (null != rebarCurve.m_dicCurves)
                {
                    rebarCurve.m_dicCurves.Clear();
                }
                if (bOk)
                {
                    rebarCurve.m_dicCurves = dicRebarCurve;
                }
            }

            // Removal runs backwards so the indices still to be visited do not shift.
            for (int i = m_listRebarCurves.Count - 1; i >= 0; i--)
            {
                if (null == m_listRebarCurves[i].m_dicCurves
                    || m_listRebarCurves[i].m_dicCurves.Count == 0)
                {
                    m_listRebarCurves.RemoveAt(i);
                }
            }
            return true;
        }


        /// <summary>
        /// 通过偏移求得钢筋曲线
        /// </summary>
        /// <returns></returns>
        protected bool CalcRebarCurveViaOffset()
        {
            return true;
        }



        /// <summary>
        /// 将分离的弧线连接
        /// </summary>
        /// <param name="m_rebarCurves"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        protected bool ConnectRebarCurve(bool bOpen = true)
        {
            // Each bar's ordered curve list is replaced by the joined result. The open/closed flag
            // comes from the drawn chain.
            for (int i = 0; i < m_listRebarCurves.Count; i++)
            {
                CRebarCurve rebarCurve = m_listRebarCurves[i];
                if (bOpen)
                {
                    rebarCurve.m_listCurves = LinkedOpenCurves(rebarCurve.m_listCurves);
                }
                else
                {
                    rebarCurve.m_listCurves = LinkedCloseCurves(rebarCurve.m_listCurves);
                }
            }

            return true;
        }



        /// <summary>
        /// 将未闭合的多条线串联起来
        /// </summary>
        /// <param name="listCurves"></param>
        /// <returns></returns>
        protected IList<Curve> LinkedOpenCurves(IList<Curve> listCurves)
        {
            IList<Curve> listOutCurves = new List<Curve>();


            #region 判断共线并合并
            // Neighbouring curves of the same type are merged when the next one lies on the
            // unbounded line through the current one (Superset). The pair is replaced by the
            // longest line through their four end points. For example, (0,0)-(2,0) and (2,0)-(5,0)
            // become (0,0)-(5,0).
            for (int i = 0; i < listCurves.Count - 1; i++)
            {
                Curve srcCurve = listCurves[i];
                Curve nextCurve = listCurves[i + 1];
                if (srcCurve.GetType() != nextCurve.GetType())
                {
                    continue;
                }

                Line line = Line.CreateUnbound(srcCurve.GetEndPoint(0), CommonTools.GetDirection(srcCurve, 0));
                IntersectionResultArray ira = null;
                SetComparisonResult scr = line.Intersect(nextCurve, out ira);
                if (SetComparisonResult.Superset == scr)
                {
                    //曲线合并
                    IList<XYZ> listPos = new List<XYZ>();
                    listPos.Add(srcCurve.GetEndPoint(0));
                    listPos.Add(srcCurve.GetEndPoint(1));
                    listPos.Add(nextCurve.GetEndPoint(0));
                    listPos.Add(nextCurve.GetEndPoint(1));

                    //替换
                    listCurves.Insert(i, CommonTools.GetMaxLengthLine(listPos));
                    listCurves.RemoveAt(i + 2);
                    listCurves.RemoveAt(i + 1);
                }
            }
            #endregion

            // A single curve needs no joining.
            if (listCurves.Count == 1)
            {
                listOutCurves.Add(listCurves[0]);
                return listOutCurves;
            }

            // curveStore holds the adjusted version of curve i. The first Extend trims or extends
            // it toward curve i+1 and yields any bridging pieces. The second adjusts curve i+1
            // toward the original curve i and becomes the store for the next pair. Output order
            // is: bridge pieces, adjusted current, the next curve's bridge pieces, and finally the
            // last store.
            Curve curveStore = null;
            for (int i = 0; i < listCurves.Count - 1; i++)
            {
                if (null == curveStore)
                {
                    curveStore = listCurves[i];
                }
                Curve curHalfExtendSrc = null;
                IList<Curve> tempListCurve = Extend(curveStore, listCurves[i + 1], out curHalfExtendSrc);
                foreach (Curve cr in tempListCurve)
                {
                    listOutCurves.Add(cr);
                }
                listOutCurves.Add(curHalfExtendSrc);

                tempListCurve = Extend(listCurves[i + 1], listCurves[i], out curHalfExtendSrc);
                foreach (Curve cr in tempListCurve)
                {
                    listOutCurves.Add(cr);
                }
                curveStore = curHalfExtendSrc;
            }
            if (null != curveStore)
            {
                listOutCurves.Add(curveStore);
            }
            return listOutCurves;
        }



        /// <summary>
        /// 将未关闭的多条线(为构成闭合曲线将其中的单条曲线连接起来)
        /// </summary>
        /// <param name="listCurves"></param>
        /// <returns></returns>
        protected IList<Curve> LinkedCloseCurves(IList<Curve> listCurves)
        {
            IList<Curve> listOutCurves = new List<Curve>();


            // A single curve is returned unchanged.
            if (listCurves.Count == 1)
            {
                listOutCurves.Add(listCurves[0]);
                return listOutCurves;
            }
            for (int i = 0; i < listCurves.Count - 1; i++)
            {
                Curve srcCurve = listCurves[i];
                // In a closed shape only a line that is followed by a collinear curve is merged,
                // into the longest line through their four end points.
                if (null == srcCurve as Line)
                {
                    continue;
                }
                Line line = Line.CreateUnbound(srcCurve.GetEndPoint(0), CommonTools.GetDirection(srcCurve, 0));
                IntersectionResultArray ira = null;
                SetComparisonResult scr = line.Intersect(listCurves[i + 1], out ira);
                if (SetComparisonResult.Superset == scr)
                {
                    // The merge is done in place, and the next curve is removed.
                    listCurves[i] = CommonTools.GetMaxLengthLine(new List<XYZ> { srcCurve.GetEndPoint(0), srcCurve.GetEndPoint(1), listCurves[i + 1].GetEndPoint(0), listCurves[i + 1].GetEndPoint(1) });
                    listCurves.RemoveAt(i + 1);
                }
            }

            // The size is taken after merging; modular indices wrap the last curve back to the
            // first.
            int iSize = listCurves.Count;

            // curve0Src holds the adjusted current curve. curve1Src holds the first curve's
            // adjusted form from the first iteration. It is not output then, but is used as the
            // last curve's partner so the loop closes cleanly.
            Curve curve0Src = null;
            Curve curve1Src = null;
            for (int i = 0; i < listCurves.Count; i++)
            {
                if (null == curve0Src)
                {
                    curve0Src = listCurves[i % iSize];
                }
                Curve curveSrc = curve0Src;

                Curve curHalfExtendSrc = null;
                // With three curves, i = 2 extends curve 2 toward curve (2+1) % 3 = 0, which
                // closes the shape.
                IList<Curve> tempListCurve = Extend(curveSrc, listCurves[(i + 1) % iSize], out curHalfExtendSrc);
                foreach (Curve cr in tempListCurve)
                {
                    listOutCurves.Add(cr);
                }
                if (null == curve1Src)
                {
                    curve1Src = curHalfExtendSrc;
                }
                else
                {
                    listOutCurves.Add(curHalfExtendSrc);
                }

                // On the last iteration the next curve is the held-back adjusted first curve
                // rather than the raw one.
                if (i == listCurves.Count - 1 && null != curve1Src)
                {
                    curveSrc = curve1Src;
                }
                else
                {
                    curveSrc = listCurves[(i + 1) % iSize];
                }
                tempListCurve = Extend(curveSrc, listCurves[i % iSize], out curHalfExtendSrc);
                foreach (Curve cr in tempListCurve)
                {
                    listOutCurves.Add(cr);
                }
                curve0Src = curHalfExtendSrc;

                // The final adjusted curve is appended after the loop's last step.
                if (i == listCurves.Count - 1)
                {
                    listOutCurves.Add(curHalfExtendSrc);
                }
            }
            return listOutCurves;
        }

        /// <summary>
        /// 延长(每次只能延长一个端点)
        /// </summary>
        /// <param name="curveSrc"></param>
        /// <param name="curve"></param>
        /// <output parameter name="curEnd"></output>
        /// <returns></returns>
        protected IList<Curve> Extend(Curve curveExtend, Curve curve, out Curve outcurveSrc)
        {
            // By default the curve is returned unchanged and no bridging pieces are produced.
            outcurveSrc = curveExtend;
            IList<Curve> listOutCurves = new List<Curve>();
            //如果两个曲线相连，不延伸
            XYZ xyzExtBegin = curveExtend.GetEndPoint(0);
            XYZ xyzExtEnd = curveExtend.GetEndPoint(1);
            XYZ xyzRefBegin = curve.GetEndPoint(0);
            XYZ xyzRefEnd = curve.GetEndPoint(1);
            // Curves that already touch at any pair of end points (within 1e-6) are left as they
            // are.
            if (xyzExtBegin.DistanceTo(xyzRefBegin) < 0.000001
                || xyzExtBegin.DistanceTo(xyzRefEnd) < 0.000001
                || xyzExtEnd.DistanceTo(xyzRefBegin) < 0.000001
                || xyzExtEnd.DistanceTo(xyzRefEnd) < 0.000001)
            {
                return listOutCurves;
            }
            // The target set is the reference curve plus unbounded lines running outward from both
            // of its ends: backwards from the start and forwards from the end.
            IList<Curve> listSurTemp = new List<Curve>();
            listSurTemp.Add(curve);
            listSurTemp.Add(Line.CreateUnbound(curve.GetEndPoint(0), -CommonTools.GetDirection(curve, 0)));
            listSurTemp.Add(Line.CreateUnbound(curve.GetEndPoint(1), CommonTools.GetDirection(curve, 1)));

            IntersectionResultArray ira = null;
            SetComparisonResult scr = SetComparisonResult.Disjoint;
            // The first overlap found ends the search: directly on the bounded reference curve, or
            // on an extension line when the hit lies ahead of that line's origin. A hit behind the
            // origin is reset to Disjoint and the search goes on.
            foreach (Curve cur in listSurTemp)
            {
                Line line = cur as Line;
                scr = cur.Intersect(curveExtend, out ira);
                if (SetComparisonResult.Overlap == scr && null != ira && ira.Size != 0)
                {
                    if (null == line || line.IsBound)
                    {
                        break;
                    }
                    IntersectionResult iniSect = ira[0];
                    // A hit on an extension line counts only when it lies ahead of that line's
                    // origin; one behind it is no crossing.
                    if ((iniSect.XYZPoint - line.Origin).AngleTo(line.Direction) < (Math.PI / 2))
                    {
                        break;
                    }
                    scr = SetComparisonResult.Disjoint;
                }
            }

            // When the curve itself crosses the target, it is trimmed at the crossing and the end
            // nearer the crossing is cut away. For example, for a length-10 line with the hit 8
            // from the start and 2 from the end, 0..8 is kept. A failed trim keeps the original
            // curve.
            if (SetComparisonResult.Overlap == scr && null != ira && ira.Size > 0)
            {
                IntersectionResult ir = ira[0];
                double dbDis0 = curveExtend.GetEndPoint(0).DistanceTo(ir.XYZPoint);
                double dbDis1 = curveExtend.GetEndPoint(1).DistanceTo(ir.XYZPoint);

                if (dbDis0 > dbDis1)
                {
                    outcurveSrc = CommonTools.TrimByParam(curveExtend, 0, curveExtend.Length - dbDis1);
                }
                else
                {
                    outcurveSrc = CommonTools.TrimByParam(curveExtend, dbDis0, curveExtend.Length);
                }
                if (null == outcurveSrc)
                {
                    outcurveSrc = curveExtend;
                }
                return listOutCurves;
            }

            // Otherwise the curve is grown from its own ends: unbounded lines run outward from
            // each end point toward the target set.
            IList<Line> listSur = new List<Line>();

            XYZ extEnd0 = curveExtend.GetEndPoint(0);
            XYZ extEnd1 = curveExtend.GetEndPoint(1);
            listSur.Add(Line.CreateUnbound(extEnd0, -CommonTools.GetDirection(curveExtend, 0)));
            listSur.Add(Line.CreateUnbound(extEnd1, CommonTools.GetDirection(curveExtend, 1)));

            bool bFind = false;
            for (int i = 0; i < listSur.Count; i++)
            {
                Line line0 = listSur[i];

                for (int j = 0; j < listSurTemp.Count; j++)
                {
                    Curve curve1 = listSurTemp[j];

                    Line line1 = curve1 as Line;
                    scr = line0.Intersect(curve1, out ira);

                    if (SetComparisonResult.Overlap != scr || null == ira || ira.Size == 0)
                    {
                        continue;
                    }
                    IntersectionResult ir = ira[0];
                    // A hit must lie ahead of this extension's origin, and ahead of the target's
                    // origin when the target is itself an extension line.
                    if (null == ir || null == ir.XYZPoint || (ir.XYZPoint - line0.Origin).AngleTo(line0.Direction) >= Math.PI / 2)
                    {
                        continue;
                    }

                    /// 判断相交线是否合理
                    if (null != line1 && !line1.IsBound)
                    {
                        if ((ir.XYZPoint - line1.Origin).AngleTo(line1.Direction) > Math.PI / 2)
                        {
                            continue;
                        }
                    }

                    // A hit within 1e-4 plus Revit's short-curve tolerance is too close for a
                    // separate segment. Instead the curve's end is moved onto it: lines are
                    // rebuilt, and arcs are rebuilt through the kept end, the hit and their
                    // normalized midpoint.
                    if (line0.Origin.DistanceTo(ir.XYZPoint) < 0.0001 + CRevitMgr.GetInstance.GetRvtApp().ShortCurveTolerance)
                    {
                        if (null != curveExtend as Line)
                        {
                            // The end point farther from the hit stays, and the nearer end is
                            // replaced by the hit.
                            if (extEnd0.DistanceTo(ir.XYZPoint) > extEnd1.DistanceTo(ir.XYZPoint))
                            {
                                outcurveSrc = Line.CreateBound(extEnd0, ir.XYZPoint);
                            }
                            else
                            {
                                outcurveSrc = Line.CreateBound(ir.XYZPoint, extEnd1);
                            }
                            bFind = true;
                        }
                        else if (null != curveExtend as Arc)
                        {
                            XYZ xyzExtCurveMid = curveExtend.Evaluate(0.5, true);
                            if (extEnd0.DistanceTo(ir.XYZPoint) > extEnd1.DistanceTo(ir.XYZPoint))
                            {
                                outcurveSrc = Arc.Create(extEnd0, ir.XYZPoint, xyzExtCurveMid);
                            }
                            else
                            {
                                outcurveSrc = Arc.Create(extEnd1, ir.XYZPoint, xyzExtCurveMid);
                            }
                            bFind = true;
                        }
                        else
                        {
                            RevitLog.CRevitLog.getInstance.WriteLogFile("非 Line 非 Arc 延长舍弃");
                        }
                    }
                    else
                    {
                        // A farther hit adds a bridging line from the curve's end to the hit, and
                        // the curve itself stays unchanged.
                        listOutCurves.Add(Line.CreateBound(line0.Origin, ir.XYZPoint));
                        bFind = true;
                    }

                    // Only the first valid hit is used.
                    if (bFind)
                    {
                        break;
                    }
                }
                if (bFind)
                {
                    break;
                }
            }
            return listOutCurves;
        }


        /// <summary>
        /// 钢筋延伸长度
        /// </summary>
        protected bool ExtendRebarCurve()
        {
            // Without end bindings nothing is extended.
            if (m_listBindingExtendEdges.Count == 0)
            {
                return false;
            }

            ElementId eleModelCurveStart = null;
            ElementId eleModelCurveEnd = null;

            // The lowest and highest chain keys identify the first and last drawn lines, as in
            // StartAssignExtendEdge.
            int iStart = Int32.MaxValue;
            int iEnd = Int32.MinValue;

            //找到开始和结束的模型线
            foreach (KeyValuePair<int, ElementId> kvp in m_dicModelCurveIds)
            {
                if (iEnd < kvp.Key)
                {
                    iEnd = kvp.Key;
                    eleModelCurveEnd = kvp.Value;
                }
                if (iStart > kvp.Key)
                {
                    iStart = kvp.Key;
                    eleModelCurveStart = kvp.Value;
                }
            }

            foreach (CBinding stBinding in m_listBindingExtendEdges)
            {
                // A binding on the first line replaces the first curve of every bar with the
                // extended pieces. Inserting from the back at position 0 keeps their order.
                if (stBinding.m_ModelCurveId == eleModelCurveStart)
                {
                    /// 第’0‘钢筋的前端延长
                    for (int i = 0; i < m_listRebarCurves.Count; i++)
                    {
                        CRebarCurve curRebar = m_listRebarCurves[i];
                        IList<Curve> curListCurve = curRebar.m_listCurves;
                        if (null == curListCurve || curListCurve.Count == 0)
                        {
                            continue;
                        }
                        IList<Curve> curCurves = ExtendRebarCurve(curListCurve[0], stBinding);
                        curListCurve.RemoveAt(0);
                        for (int j = curCurves.Count - 1; j >= 0; j--)
                        {
                            curListCurve.Insert(0, curCurves[j]);
                        }
                    }
                }
                //结束线与开始线不同时，钢筋的末端延长
                if (eleModelCurveStart != eleModelCurveEnd && stBinding.m_ModelCurveId == eleModelCurveEnd)
                {
                    for (int i = 0; i < m_listRebarCurves.Count; i++)
                    {
                        CRebarCurve curRebar = m_listRebarCurves[i];
                        if (null == curRebar.m_listCurves || curRebar.m_listCurves.Count == 0)
                        {
                            continue;
                        }
                        IList<Curve> curListCurve = curRebar.m_listCurves;
                        IList<Curve> curCurves = ExtendRebarCurve(curListCurve[curListCurve.Count - 1], stBinding);
                        curListCurve.RemoveAt(curListCurve.Count - 1);
                        foreach (Curve cur in curCurves)
                        {
                            curListCurve.Add(cur);
                        }
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// 延长钢筋曲线
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="binding"></param>
        /// <returns></returns>
        protected IList<Curve> ExtendRebarCurve(Curve curve, CBinding stbinding)
        {
            IList<Curve> listOutCurves = new List<Curve>();
            // Without a bound face there is nothing to extend to, so an empty list is returned.
            if (null == stbinding.m_bindingFace)
            {
                return listOutCurves;
            }

            Face faceRef = stbinding.m_bindingFace;

            IntersectionResultArray ira = null;

            IntersectionResult ir = null;
            // If the curve crosses the face, it is trimmed to run from the crossing to its far
            // end. For length 10 and a hit at 30%, Pos = 10 and Neg = 3, so 3..10 is kept. A hit
            // at 80% gives Pos = 0 and Neg = 8; the values are swapped by sum and difference, so
            // 0..8 is kept.
            SetComparisonResult scr = faceRef.Intersect(curve, out ira);

            if (SetComparisonResult.Disjoint != scr && null != ira && ira.Size != 0)
            {
                ir = ira[0];
                double dbBegin = curve.GetEndParameter(0);
                double dbEnd = curve.GetEndParameter(1);
                double dbPosParam = ir.Parameter - dbBegin < dbEnd - ir.Parameter ? curve.Length : 0;
                double dbNegParam = (ir.Parameter - dbBegin) / (dbEnd - dbBegin) * curve.Length;
                if (dbPosParam < dbNegParam)
                {
                    dbPosParam += dbNegParam;
                    dbNegParam = dbPosParam - dbNegParam;
                    dbPosParam = dbPosParam - dbNegParam;
                }

                Curve tempCurve = CommonTools.TrimByParam(curve, dbNegParam, dbPosParam);
                if (null != tempCurve)
                {
                    listOutCurves.Add(tempCurve);
                }
            }
            else
            {
                // Otherwise both ends are projected outward to the face, using the same
                // ahead-of-origin and short-reach rules as Extend.
                XYZ xyzBegin = curve.GetEndPoint(0);
                XYZ xyzEnd = curve.GetEndPoint(1);
                XYZ xyzDir0 = -CommonTools.GetDirection(curve, 0);
                XYZ xyzDir1 = CommonTools.GetDirection(curve, 1);
                IList<Line> listLines = new List<Line>();
                listLines.Add(Line.CreateUnbound(xyzBegin, xyzDir0));
                listLines.Add(Line.CreateUnbound(xyzEnd, xyzDir1));

                foreach (Line line in listLines)
                {
                    scr = faceRef.Intersect(line, out ira);

                    if (SetComparisonResult.Disjoint != scr && null != ira && ira.Size != 0)
                    {
                        ir = ira[0];
                        if (null == ir || null == ir.XYZPoint || (ir.XYZPoint - line.Origin).AngleTo(line.Direction) >= Math.PI / 2)
                        {
                            continue;
                        }
                        if (line.Origin.DistanceTo(ir.XYZPoint) < 0.0001 + CRevitMgr.GetInstance.GetRvtApp().ShortCurveTolerance)
                        {
                            if (null != curve as Line)
                            {
                                if (xyzBegin.DistanceTo(ir.XYZPoint) > xyzEnd.DistanceTo(ir.XYZPoint))
                                {
                                    curve = Line.CreateBound(xyzBegin, ir.XYZPoint);
                                }
                                else
                                {
                                    curve = Line.CreateBound(ir.XYZPoint, xyzEnd);
                                }
                            }
                            else if (null != curve as Arc)
                            {
                                XYZ xyzMid = curve.Evaluate(0.5, true);
                                if (xyzBegin.DistanceTo(ir.XYZPoint) > xyzEnd.DistanceTo(ir.XYZPoint))
                                {
                                    curve = Arc.Create(xyzBegin, ir.XYZPoint, xyzMid);
                                }
                                else
                                {
                                    curve = Arc.Create(xyzEnd, ir.XYZPoint, xyzMid);
                                }
                            }
                            else
                            {
                                RevitLog.CRevitLog.getInstance.WriteLogFile("非 Line 非 Arc 延长舍弃");
                            }
                            break;
                        }
                        listOutCurves.Add(Line.CreateBound(line.Origin, ir.XYZPoint));
                        break;
                    }
                }
                // The curve, its end moved on a very short reach, follows any extension piece, and
                // the chain is joined below.
                listOutCurves.Add(curve);
            }


            // The pieces are linked and trimmed by the binding distance at the face end. If the
            // chain starts at the hit, m_dbDisBinding is cut from the start; otherwise it is cut
            // from the end. For a chain of 12 with a distance of 0.1 this keeps 0.1..12 or
            // 0..11.9. With no hit, the list is returned untrimmed.
            IList<IList<Curve>> listLinkedCurves = CommonTools.GetLinkedCurves(listOutCurves);
            if (listLinkedCurves.Count == 0 ||
                listLinkedCurves[0].Count == 0 ||
                null == ir)
            {
                return listOutCurves;
            }
            double dbLength = CommonTools.GetLength(listLinkedCurves[0], false);
            XYZ xyzBeginPos = listLinkedCurves[0][0].GetEndPoint(0);
            if (xyzBeginPos.DistanceTo(ir.XYZPoint) < 0.0001)
            {
                return CommonTools.TrimByParam(listLinkedCurves[0], stbinding.m_dbDisBinding, dbLength);
            }
            return CommonTools.TrimByParam(listLinkedCurves[0], 0, dbLength - stbinding.m_dbDisBinding);
        }


        /// <summary>
        /// 使用CReateRebar来布置自由线钢筋
        /// </summary>
        /// <returns></returns>
        protected virtual bool CreateRebar()
        {
            // Two hook flags are passed to LBCreateFromCurve: the closed-rectangle result and its
            // inverse.
            bool bHookOn = !m_bHookAdded;
            IList<stRebarInfo> listStRebarInfos = new List<stRebarInfo>();
            // All bars go into one transaction. The bars are shown, their ids are grouped, and an
            // exception rolls back every bar so no partial set stays in the model.
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    foreach (CRebarCurve rebarCurve in m_listRebarCurves)
                    {
                        IList<Curve> tempCurves = rebarCurve.m_listCurves;
                        // Bars whose curve list ended up empty are skipped.
                        if (null == tempCurves || tempCurves.Count == 0)
                        {
                            continue;
                        }

                        IList<stRebarInfo> listStRebarTemp = CreationUnit.CRevitCreation.LBCreateFromCurve(m_clsReference.m_hostele, m_freeRebarParam.m_rebarType, tempCurves, m_eleTrans, rebarCurve.m_xyzCurPlaneNormal, m_bHookAdded, bHookOn);
                        foreach (stRebarInfo stItem in listStRebarTemp)
                        {
                            listStRebarInfos.Add(stItem);
                        }
                    }

                    IList<Rebar> listRebars = new List<Rebar>();

                    foreach (stRebarInfo stItem in listStRebarInfos)
                    {
                        listRebars.Add(stItem.m_rebar);
                    }
                    CRevitMgr.GetInstance.ShowRebar(listRebars, true, true);
                    IList<ElementId> listEleIds = new List<ElementId>();
                    foreach (stRebarInfo stItem in listStRebarInfos)
                    {
                        listEleIds.Add(stItem.m_rebar.Id);
                    }
                    CreationUnit.CRevitCreation.LBNewGroup(listEleIds);
                    CRevitMgr.GetInstance.CommitTransaction();
                }

                catch (Exception exc)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                    CRevitMgr.GetInstance.RollBackTransaction();
                    listStRebarInfos.Clear();
                    return false;
                }
            }

            return true;
        }


        /// <summary>
        /// 取消钢筋布置
        /// </summary>
        /// <returns></returns>
        protected bool CancelRebar()
        {
            return true;
        }


        /// <summary>
        /// 初始化数据
        /// </summary>
        protected void InitData()
        {
            // Only per-calculation state is reset. The flags and base line set while collecting
            // lines, the parameter object and the cutter id survive, so FinishRebar can still use
            // them after this call.
            m_eleTrans = null;
            m_OldViewId = null;
            m_viewSectionId = null;
            m_clsReference = null;
            if (null != m_listBindingParallelEdges)
            {
                m_listBindingParallelEdges.Clear();
            }
            if (null != m_listBindingExtendEdges)
            {
                m_listBindingExtendEdges.Clear();
            }
            if (null != m_listRebarCurves)
            {
                m_listRebarCurves.Clear();
            }
            if (null != m_dicModelCurveIds)
            {
                m_dicModelCurveIds.Clear();
            }
        }

        /// <summary>
        /// 清除视图对象及数据
        /// </summary>
        protected void ClearViewData()
        {
            // The model panel state is turned off and the previous view, when known, is made
            // active again.
            m_eleTrans = null;
            CRevitMgr.SetModelPanelState(false);
            if (null != m_OldViewId)
            {
                View currentView = CRevitMgr.GetInstance.GetElement(m_OldViewId) as View;
                if (null != currentView)
                {
                    CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = currentView;
                }
                m_OldViewId = null;
                m_viewSectionId = null;
            }
            // After the manager's cutting-instance deletion, the stored cutter is deleted if it
            // still exists. The drawn model lines recorded in the map are then deleted in a second
            // transaction.
            CRevitMgr.GetInstance.DeleteCuttingInstance();
            CRevitMgr.GetInstance.StartTransaction();
            {
                try
                {
                    if (null != m_eleCuttingId)
                    {
                        Element ele = CRevitMgr.GetInstance.GetElement(m_eleCuttingId);
                        if (null != ele)
                        {
                            CRevitMgr.GetInstance.DelElement(m_eleCuttingId);
                        }
                        m_eleCuttingId = null;
                    }
                    CRevitMgr.GetInstance.CommitTransaction();

                    CRevitMgr.GetInstance.StartTransaction();
                    if (null != m_dicModelCurveIds && m_dicModelCurveIds.Count != 0)
                    {
                        IList<ElementId> lstIds = new List<ElementId>();
                        foreach (KeyValuePair<int, ElementId> kvp in m_dicModelCurveIds)
                        {
                            lstIds.Add(kvp.Value);
                        }
                        CRevitMgr.GetInstance.DelElements(lstIds);
                        m_dicModelCurveIds.Clear();
                    }
                    CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (Exception exc)
                {
                    // A failure in either transaction rolls back and is logged.
                    CRevitMgr.GetInstance.RollBackTransaction();
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exc.Message);
                }
            }
        }


        /// <summary>
        /// 测试函数，打印构件的Guid
        /// </summary>
        protected void TestPrintfElementGuid()
        {
            // For each listed category, this logs every non-type element's UniqueId and name with
            // a running "(n/total)" count, then reports completion in a dialog.
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();

            IList<BuiltInCategory> listBuiltInCategories = new List<BuiltInCategory>();

            listBuiltInCategories.Add(BuiltInCategory.OST_Grids);
            listBuiltInCategories.Add(BuiltInCategory.OST_StructuralColumns);
            listBuiltInCategories.Add(BuiltInCategory.OST_Columns);
            listBuiltInCategories.Add(BuiltInCategory.OST_StructuralFraming);
            listBuiltInCategories.Add(BuiltInCategory.OST_Floors);
            listBuiltInCategories.Add(BuiltInCategory.OST_Walls);
            listBuiltInCategories.Add(BuiltInCategory.OST_StackedWalls);
            listBuiltInCategories.Add(BuiltInCategory.OST_StructuralFoundation);
            listBuiltInCategories.Add(BuiltInCategory.OST_Roofs);
            listBuiltInCategories.Add(BuiltInCategory.OST_StairsRailing);
            listBuiltInCategories.Add(BuiltInCategory.OST_CurtaSystem);
            listBuiltInCategories.Add(BuiltInCategory.OST_CurtainWallMullions);
            listBuiltInCategories.Add(BuiltInCategory.OST_CurtainWallPanels);
            listBuiltInCategories.Add(BuiltInCategory.OST_Stairs);
            listBuiltInCategories.Add(BuiltInCategory.OST_Ceilings);
            listBuiltInCategories.Add(BuiltInCategory.OST_Ramps);
            listBuiltInCategories.Add(BuiltInCategory.OST_StairsRuns);
            listBuiltInCategories.Add(BuiltInCategory.OST_StairsLandings);
            listBuiltInCategories.Add(BuiltInCategory.OST_StairsSupports);
            listBuiltInCategories.Add(BuiltInCategory.OST_RailingTopRail);
            listBuiltInCategories.Add(BuiltInCategory.OST_Furniture);
            listBuiltInCategories.Add(BuiltInCategory.OST_SpecialityEquipment);
            listBuiltInCategories.Add(BuiltInCategory.OST_Site);
            listBuiltInCategories.Add(BuiltInCategory.OST_Entourage);
            listBuiltInCategories.Add(BuiltInCategory.OST_Mass);
            listBuiltInCategories.Add(BuiltInCategory.OST_GenericModel);

            listBuiltInCategories.Add(BuiltInCategory.OST_DuctCurves);
            listBuiltInCategories.Add(BuiltInCategory.OST_FlexDuctCurves);
            listBuiltInCategories.Add(BuiltInCategory.OST_PipeCurves);
            listBuiltInCategories.Add(BuiltInCategory.OST_FlexPipeCurves);
            listBuiltInCategories.Add(BuiltInCategory.OST_CableTray);
            listBuiltInCategories.Add(BuiltInCategory.OST_Conduit);
            listBuiltInCategories.Add(BuiltInCategory.OST_Wire);
            listBuiltInCategories.Add(BuiltInCategory.OST_DuctAccessory);
            listBuiltInCategories.Add(BuiltInCategory.OST_PipeAccessory);
            listBuiltInCategories.Add(BuiltInCategory.OST_DuctTerminal);
            listBuiltInCategories.Add(BuiltInCategory.OST_Sprinklers);
            listBuiltInCategories.Add(BuiltInCategory.OST_PlumbingFixtures);
            listBuiltInCategories.Add(BuiltInCategory.OST_LightingFixtures);
            listBuiltInCategories.Add(BuiltInCategory.OST_MechanicalEquipment);
            listBuiltInCategories.Add(BuiltInCategory.OST_ElectricalEquipment);
            listBuiltInCategories.Add(BuiltInCategory.OST_ElectricalFixtures);
            listBuiltInCategories.Add(BuiltInCategory.OST_CommunicationDevices);
            listBuiltInCategories.Add(BuiltInCategory.OST_DataDevices);
            listBuiltInCategories.Add(BuiltInCategory.OST_FireAlarmDevices);
            listBuiltInCategories.Add(BuiltInCategory.OST_LightingDevices);
            listBuiltInCategories.Add(BuiltInCategory.OST_NurseCallDevices);
            listBuiltInCategories.Add(BuiltInCategory.OST_SecurityDevices);
            listBuiltInCategories.Add(BuiltInCategory.OST_TelephoneDevices);


            foreach (Autodesk.Revit.DB.BuiltInCategory item in listBuiltInCategories)
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);

                ElementCategoryFilter categoryFilter = new ElementCategoryFilter(item);

                IList<Element> listElements = collector.WherePasses(categoryFilter).WhereElementIsNotElementType().ToElements();
                int iElementCount = listElements.Count;
                int iCount = 0;
                foreach (Element ele in listElements)
                {
                    iCount++;
                    string sLine = ele.UniqueId + "  " + ele.Name;
                    sLine += "  (" + iCount.ToString() + "/" + iElementCount.ToString() + ")";
                    RevitLog.CRevitLog.getInstance.WriteLogFile(sLine);
                }
            }
            TaskDialog.Show("Revit", "导出guid完成");
        }

        /// <summary>
        /// Produces a bound line's curve in one bar plane. The bound face is intersected with that
        /// plane, the curve is chosen at the bound edge's index, and it is offset inward by the
        /// binding distance.
        /// </summary>
        protected Curve CalcCutCurve(PlanarFace pf, CBinding binding)
        {
            Curve curve = null;
            // A face, an edge list and an edge are all required; if any is missing the result is
            // null.
            if (null == binding.m_bindingFace || null == binding.m_listbindingEdge || null == binding.m_bindingEdge)
            {
                return curve;
            }
            IList<Curve> listCurves = null;
            if (!CommonTools.Intersect(binding.m_bindingFace, pf, out listCurves))
            {
                return curve;
            }

            IList<IList<Curve>> listlistCurves = CommonTools.GetLinkedCurves(listCurves);
            if (listlistCurves.Count < 1 || listlistCurves[0].Count < 1)
            {
                return curve;
            }
            // The curve is taken from the first intersection chain at the same index the bound
            // edge has in m_listbindingEdge. An index past the chain's end gives null.
            int iIndex = binding.m_listbindingEdge.IndexOf(binding.m_bindingEdge);
            if (iIndex < 0)
            {
                return curve;
            }
            if (iIndex < listlistCurves[0].Count)
            {
                curve = listlistCurves[0][iIndex];
            }
            if (null == curve)
            {
                return curve;
            }
            // The face normal at the curve midpoint is reversed unless m_bPositiveNormalWithFace
            // is set. It is then rotated by π/2 minus its angle to the plane normal, so it lies in
            // the bar plane. For example, a normal at 80° to the plane normal turns 10° to exactly
            // 90°.
            IntersectionResult apointRef = binding.m_bindingFace.Project(curve.Evaluate(0.5, true));
            if (null != apointRef && null != apointRef.UVPoint)
            {
                XYZ xyzNormal = binding.m_bindingFace.ComputeNormal(apointRef.UVPoint);
                if (!binding.m_bPositiveNormalWithFace)
                {
                    xyzNormal = -xyzNormal;
                }
                double dbAngle = xyzNormal.AngleTo(pf.FaceNormal);
                dbAngle = Math.PI / 2 - dbAngle;
                if (Math.Abs(dbAngle) > 0.000001)
                {
                    XYZ xyzCross = pf.FaceNormal.CrossProduct(xyzNormal);
                    Transform tf = Transform.CreateRotation(xyzCross, dbAngle);
                    xyzNormal = tf.OfVector(xyzNormal);
                }
                // The offset direction is the in-plane normal crossed with the curve direction,
                // and the distance is the binding distance.
                curve = CreateOffsetCurve(curve, binding.m_dbDisBinding, xyzNormal);
            }
            // The result goes through the binding's bindingRightAndLeftDisForCurve with the bar
            // plane normal.
            return binding.bindingRightAndLeftDisForCurve(curve, pf.FaceNormal);
        }

        /// <summary>
        /// Allows hooks only for a closed chain of exactly four lines in which every neighbouring
        /// pair, including last to first, is at 90° within 0.01 rad, as in a rectangle. Any arc or
        /// other angle returns false.
        /// </summary>
        private bool CanHookAdded(IList<Curve> listcurves)
        {
            if (null == listcurves)
            {
                return false;
            }
            if (listcurves.Count != 4)
            {
                return false;
            }
            Line lastLine = listcurves[0] as Line;
            int iSize = listcurves.Count;
            for (int i = 0; i < listcurves.Count; i++)
            {
                int iIndex = i + 1;
                Line curLine = listcurves[iIndex % iSize] as Line;
                if (null == lastLine || null == curLine)
                {
                    return false;
                }
                double dbCur = lastLine.Direction.AngleTo(curLine.Direction);
                if (Math.Abs(dbCur - Math.PI / 2) > 0.01)
                {
                    return false;
                }
                lastLine = curLine;
            }
            return true;
        }

        /// <summary>
        /// 让曲线偏移一定的距离
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="dbDis"></param>
        /// <param name="xyzOffsetNormal"></param>
        /// <returns></returns>
        public Curve CreateOffsetCurve(Curve curve, double dbDis, XYZ xyzOffsetNormal)
        {
            // The offset direction is the given normal crossed with the curve's start direction,
            // so the offset stays in the plane that contains that normal and the curve.
            XYZ xyzCurDir = CommonTools.GetDirection(curve, 0);
            XYZ xyzOffsetDir = xyzOffsetNormal.CrossProduct(xyzCurDir);
            return CommonTools.CreateOffsetCurve(curve, dbDis, xyzOffsetDir);
        }

        public IList<Edge> GetQueuedEdges(IList<Edge> listedges)
        {
            return new List<Edge>();
        }
    }
}
