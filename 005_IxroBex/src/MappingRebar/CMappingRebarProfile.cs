using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using IxroBex.CommonClasses;
using IxroBex.ShowDialog;

namespace IxroBex.MappingRebar
{
    public class CMappingRebarProfile : CMappingRebarFree
    {
        /// <summary>
        /// Parameter object from the latest RunMappingRebar call, cast to CRebarProfileParam; it is
        /// replaced on every call, so its host, view section, bindings and model curve ids belong
        /// to the call in progress.
        /// </summary>
        CRebarProfileParam m_profileRebarParam = null;
        /// <summary>
        /// Backing field of the instance property; one object serves every call, which is why the
        /// fields below keep their values between steps.
        /// </summary>
        static private CMappingRebarProfile m_RebarProfile = null;

        #region Dictionary

        //Key:NO,Value:CSpaceData
        private Dictionary<int, CSpaceData> m_dicSpaces = new Dictionary<int, CSpaceData>();
        //绑定边数据
        IList<CBindingFaceCurve> m_listBindingFaceData = new List<CBindingFaceCurve>();
        /// <summary>
        /// Bar curve sets for model curves without a parallel-edge binding, keyed by the curve's
        /// key in m_dicModelCurveIds; each value holds one translated copy of the base curves per
        /// spacing offset, filled by CalcRebarCurveNotLock.
        /// </summary>
        IDictionary<int, IList<IList<Curve>>> m_diclistlistNotBindingRebarCurves = new Dictionary<int, IList<IList<Curve>>>();
        /// <summary>
        /// Final bar curve sets, one inner list per bar; CalcData appends the bound sets first and
        /// the unbound sets second, and every append is matched by exactly one start and one end
        /// normal, which CalcBendRebar relies on by index.
        /// </summary>
        IList<IList<Curve>> m_listlistRebarCurves = new List<IList<Curve>>();
        /// <summary>
        /// Dialog created once with the object; StartProfileRebar shows it, and CalcRebarSpace,
        /// CalcBendRebarProfileStyle, MendProfileRebarExtendOrTrim and CreateRebar read bar type,
        /// layout, bend and reserve values from it afterwards.
        /// </summary>
        CRebarMeshVForm m_ProfileForm = new CRebarMeshVForm();

        #endregion

        #region 入口方法

        /// <summary>
        /// Dispatches one step of the command by eFunc; only the profile step runs InitData before
        /// its work, and each case returns the step's own result so the caller can stop on false.
        /// </summary>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            m_eFunc = eFunc;
            // The check-data case reads m_host from this cast result, so that step needs a
            // CRebarProfileParam rather than another CParam type.
            m_profileRebarParam = pParam as CRebarProfileParam;
            switch (m_eFunc)
            {
                case FunctionType.enum_Profile_Rebar:
                    InitData();
                    return StartProfileRebar();
                case FunctionType.enum_Profile_ParallelEdge:
                    return StartAssignParallelEdge();
                case FunctionType.enum_FillParam:
                    // FillRebarParam gets the raw pParam, since CollectModelCurveCurPlane works on
                    // the CRebarParam base type.
                    return FillRebarParam(pParam);
                case FunctionType.enum_CheckRebarParamData:
                    return CheckData(m_profileRebarParam.m_host);
                case FunctionType.enum_Execute:
                    return FinishRebar();
                case FunctionType.enum_Cancel:
                    return CancelRebar();
                default:
                    break;
            }

            // Function types without a case do nothing and report success.
            return true;
        }

        #endregion

        #region 数据校验

        /// <summary>
        /// 数据校验，后续执行具体的计算过程，需要知道创建哪个方面的钢筋
        /// </summary>
        /// <returns></returns>
        protected bool ExplainParam()
        {
            // The host transform is kept in m_eleTrans; CalcRebarCurveNotLock maps model curves
            // with its inverse and CreateRebar passes it with every curve set, so without it the
            // explanation stops with false.
            m_eleTrans = CommonToolUnit.CommonTools.GetElementTransform(m_profileRebarParam.m_host);//获得当前放置钢筋构件的位置

            if (null == m_eleTrans)
            {
                return false;
            }

            // m_clsReference is rebuilt on each call from the current view section's reference and
            // plane plus the host, so it never points at an earlier section.
            m_clsReference = new CReference(
                m_profileRebarParam.m_viewSection.m_Reference,
                m_profileRebarParam.m_viewSection.m_refPlane,
                m_profileRebarParam.m_host,
                null);

            //布钢筋前的要做一些几何计算，得出钢筋的布置形式
            //首先，要校验数据格式是否满足要求，是否为合法的数据。如果合法，则进行曲线法线的求解
            //其次，检验是否有存在绑定的边，如果存在绑定的边，则要布置钢筋形成一定的角度
            //如果不存在绑定的边，则直接生成钢筋曲线
            //定义数据类，之前已经作数据初始化，
            //求他的实际曲线长度，这个是和其余的钢筋做区别的主要部分，判断是否要格式转换为直线或者是xyz格式

            //进行曲线的法线求解
            if (!CalcBaseLine())
            {
                return false;
            }

            Curve curveBase = null;
            // m_listBaseCurves is read after CalcBaseLine has succeeded; when it is null or empty,
            // curveBase stays null and bindings without a path get none here.
            if (m_listBaseCurves != null && m_listBaseCurves.Count > 0)
            {
                // Several base curves are merged into one path: their tessellated points are
                // joined in order and a spline is fitted through them, so a binding receives a
                // single Curve as its default rebar path.
                if (m_listBaseCurves.Count > 1)
                {
                    IList<XYZ> listLastPoint = new List<XYZ>();

                    foreach (Curve curve in m_listBaseCurves)
                    {
                        IList<XYZ> listXYZ = curve.Tessellate();
                        foreach (XYZ xyz in listXYZ)
                        {
                            if (listLastPoint.Count > 0)
                            {
                                double dbDist = listLastPoint[listLastPoint.Count - 1].DistanceTo(xyz);
                                // A point closer than 0.0001 to the last kept point is dropped;
                                // this removes the point shared where one base curve ends and the
                                // next begins, so the spline gets no coincident neighbours.
                                if (dbDist > 0.0001)
                                {
                                    listLastPoint.Add(xyz);
                                }
                            }
                            else
                            {
                                listLastPoint.Add(xyz);
                            }
                        }
                    }

                    // The spline is open, not periodic, and passes through every kept point; for
                    // base curves A then B sharing an end, the points run along A and then B with
                    // the joint listed once.
                    curveBase = HermiteSpline.Create(listLastPoint, false);
                }
                else
                {
                    curveBase = m_listBaseCurves[0];
                }
            }

            // The parallel-edge list is rebuilt from the parameter's bindings on each call, so
            // bindings removed from the parameter do not linger here.
            m_listBindingParallelEdges.Clear();

            foreach (CBinding binding in m_profileRebarParam.m_listBindings)
            {
                if (null != binding && EBindingType.eBindingParallelEdge == binding.m_eBindingType)
                {
                    // A binding keeps a path already chosen in SelRebarPath; only those without
                    // one fall back to the merged base curve.
                    if (null == binding.m_RebarPath && null != curveBase)
                    {
                        binding.m_RebarPath = curveBase;
                    }

                    m_listBindingParallelEdges.Add(binding);
                }
            }

            // m_dicModelCurveIds is rebuilt from the parameter with keys copied unchanged,
            // skipping any id whose element no longer resolves to a ModelCurve, so a skipped curve
            // leaves a gap in the keys.
            m_dicModelCurveIds.Clear();

            //调整创建完钢筋之后点选模型线导致钢筋消失的问题
            foreach (KeyValuePair<int, ElementId> pair in m_profileRebarParam.m_dicModelCurveIds)
            {
                ElementId id = pair.Value;
                ModelCurve curve = RevitMgr.CRevitMgr.GetInstance.GetElement(id) as ModelCurve;
                if (null != curve)
                {
                    m_dicModelCurveIds.Add(pair.Key, curve.Id);
                }
            }

            return true;
        }

        #endregion

        #region 钢筋功能执行流程

        /// <summary>
        /// 点选执行钢筋相关的数据。该过程一定要在初始化界面的数据
        /// </summary>
        /// <param name="pParam"></param>
        /// <returns></returns>
        protected bool FillRebarParam(CParam pParam)
        {
            return CollectModelCurveCurPlane(pParam);
        }

        /// <summary>
        /// 执行选择平行边的过程
        /// </summary>
        /// <returns></returns>
        protected override bool StartAssignParallelEdge()
        {
            // Each pass pairs one model curve with one face edge and ends when either pick is
            // cancelled or fails; every completed pair goes through SelRebarPath and is then
            // stored in the parameter's binding list.
            try
            {
                //开始绘制边界和绑定边的时候，要提前绘制自定形状的曲线，绘制完之后，要把该曲线风格调整为模型线风格

                GraphicsStyle style = RevitMgr.CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EProfileLineStyle);
                while (true)
                {
                    ModelCurve curve = null;
                    Transform trans = null;
                    //获得保护层模型线
                    if (!UISelections.GetInstance.PickRvtObject<ModelCurve>(out curve, out trans, "选择要指定平行边的模型线") || null == curve)
                    {
                        break;
                    }
                    // The style change is committed in its own short transaction; the geometry
                    // curve read there is handed to the edge pick that follows.
                    RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                    curve.LineStyle = style;
                    Curve curveTrfed = curve.GeometryCurve;
                    RevitMgr.CRevitMgr.GetInstance.CommitTransaction();

                    //获得保护层模型线所在的起始点，边
                    Edge edgeParallel = null;
                    // PickRvtParallelEdge receives the picked curve's geometry, and its out
                    // transform replaces the one returned by the curve pick, so the binding
                    // carries the edge's transform.
                    if (!UISelections.GetInstance.PickRvtParallelEdge(out edgeParallel, out trans, "选择要指定的平行边", curveTrfed))
                    {
                        break;
                    }

                    // The new binding starts with index -1 and carries the section's reference
                    // plane; its rebar path is chosen by SelRebarPath right after.
                    CBinding binding = new CBinding(curve, edgeParallel, trans, EBindingType.eBindingParallelEdge, m_profileRebarParam.m_viewSection.m_refPlane, -1);

                    //获得轮廓边
                    SelRebarPath(binding);

                    // Bindings equal to the new one by CBinding.Equals are taken out before the
                    // new one is appended at the end of the list.
                    for (int index = 0; index < m_profileRebarParam.m_listBindings.Count; index++)
                    {
                        CBinding bd = m_profileRebarParam.m_listBindings[index];
                        if (bd.Equals(binding))
                        {
                            m_profileRebarParam.m_listBindings.Remove(bd);
                        }
                    }
                    m_profileRebarParam.m_listBindings.Add(binding);
                }
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
            }
            finally
            {
                // RollBackTransaction is called on every exit, after a cancel as well as after a
                // logged exception; the method returns true either way, so RunMappingRebar sees no
                // failure from a pick.
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
            }

            return true;
        }

        /// <summary>
        /// 调整钢筋，根据给定的数据，考虑长度调整的过程，因为考虑反弯，所以
        /// 要进行逆向处理，将工程中输入的反弯长度转化为距离端部的长度
        /// 就是钢筋放置的起始长度
        /// </summary>
        /// <param name="listlistCurves"></param>
        /// <param name="sExtend"></param>
        /// <param name="dbCover"></param>
        private void ExtendOrTrimRebar(IList<IList<Curve>> listlistCurves, string sExtend, double dbCover)
        {
            //拿到延伸量
            string[] strings = sExtend.Split(new char[1] { ',' });
            double dbTrim = 0.0;
            double dbExtend = 0.0;
            if (strings.Count() == 1)
            {
                dbTrim = System.Convert.ToDouble(strings[0]) * CCommonFunc.sc_fMMToFeet;
                dbExtend = dbTrim;
            }
            else if (strings.Count() >= 2)
            {
                dbTrim = System.Convert.ToDouble(strings[0]) * CCommonFunc.sc_fMMToFeet;
                dbExtend = System.Convert.ToDouble(strings[1]) * CCommonFunc.sc_fMMToFeet;
            }

            // Extension runs only when at least one end has a non-zero amount; with both at zero
            // the sets go straight to the cover trimming below.
            if (System.Math.Abs(dbTrim) > 0.000001 || System.Math.Abs(dbExtend) > 0.000001)
            {
                CalcRebarExtend(listlistCurves, dbTrim, dbExtend);
            }

            IList<IList<Curve>> listExtended = new List<IList<Curve>>();
            foreach (IList<Curve> curves in listlistCurves)
            {
                IList<Curve> listTrim = null;
                // An end whose amount is zero is cut back by the cover instead: at the start the
                // range from dbCover to the full length is kept.
                if (System.Math.Abs(dbTrim) < 0.000001)
                {
                    double dbLength = CommonToolUnit.CommonTools.GetLength(curves);
                    listTrim = CommonToolUnit.CommonTools.TrimByParam(curves, dbCover, dbLength);
                }

                // When TrimByParam returns null the untrimmed set is used.
                if (null == listTrim)
                {
                    listTrim = curves;
                }

                // At the end side the range 0 to length minus dbCover is kept; example: a 2.0 ft
                // set with cover 0.1 and both amounts zero becomes 1.8 ft, running from 0.1 to 1.9
                // along the original.
                if (System.Math.Abs(dbExtend) < 0.000001)
                {
                    double dbLength = CommonToolUnit.CommonTools.GetLength(listTrim);
                    listTrim = CommonToolUnit.CommonTools.TrimByParam(listTrim, 0.0, dbLength - dbCover);
                }

                listExtended.Add(listTrim);
            }

            // The input list is refilled in place, one entry per original set in the same order,
            // so lists indexed alongside it stay aligned.
            listlistCurves.Clear();

            foreach (IList<Curve> curves in listExtended)
            {
                listlistCurves.Add(curves);
            }
        }

        /// <summary>
        /// 进行钢筋的延伸或者是缩短
        /// </summary>
        /// <param name="listlistcurves"></param>
        /// <param name="dbStartExtend"></param>
        /// <param name="dbEndExtend"></param>
        /// <returns></returns>
        private bool CalcRebarExtend(IList<IList<Curve>> listlistcurves, double dbStartExtend, double dbEndExtend)
        {
            // Each set goes to ExtendCurves with the same start and end amounts, and the results
            // replace the input list's contents in place with count and order unchanged.
            IList<IList<Curve>> listNewlistCurves = new List<IList<Curve>>();
            foreach (IList<Curve> curves in listlistcurves)
            {
                IList<Curve> listCurves = CommonToolUnit.CommonTools.ExtendCurves(curves, dbStartExtend, dbEndExtend);
                listNewlistCurves.Add(listCurves);
            }

            listlistcurves.Clear();
            foreach (IList<Curve> cur in listNewlistCurves)
            {
                listlistcurves.Add(cur);
            }

            return true;
        }

        /// <summary>
        /// 选择需要的放置钢筋的边
        /// </summary>
        private void SelRebarPath(CBinding binding)
        {
            // Nothing is done unless the binding has an edge, a face and a transform; the path
            // then stays unset, and ExplainParam later gives it the merged base curve.
            Edge edgeBinding = binding.m_bindingEdge;
            Face faceBinding = binding.m_bindingFace;
            Transform trans = binding.m_trans;
            if (null == edgeBinding || null == faceBinding || null == trans)
            {
                return;
            }
            // The edge is moved into model coordinates with the binding's transform so the markers
            // appear where the edge is seen; the candidates are its start, its normalized midpoint
            // and its end.
            Curve curveBinding = edgeBinding.AsCurve().CreateTransformed(trans);
            IList<XYZ> listPt = new List<XYZ>();
            listPt.Add(curveBinding.GetEndPoint(0));
            listPt.Add(curveBinding.Evaluate(0.5, true));
            listPt.Add(curveBinding.GetEndPoint(1));

            // The last argument of LBNewTextNote is the edge length divided by 3000, for example
            // 0.01 for a 30 ft edge, so the markers scale with the edge.
            double dbLength = curveBinding.Length / 3000.0;
            Autodesk.Revit.DB.View view = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().ActiveView;

            // Everything below runs inside one transaction group that is rolled back in finally,
            // on every path including the early returns.
            RevitMgr.CRevitMgr.GetInstance.StartTransactionGroup();
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();

            try
            {
                IList<Element> listNote = new List<Element>();
                foreach (XYZ xyz in listPt)
                {
                    // One "╳" text note is placed at each candidate point in the active view, in
                    // the same order as listPt.
                    TextNote note = CreationUnit.CRevitCreation.LBNewTextNote(view, xyz, "╳", dbLength);
                    listNote.Add(note);
                }

                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();

                // A second transaction moves each note so that its bounding-box centre, not its
                // insertion coordinate, sits on its point; the box is read after the first commit,
                // when the notes exist in the document.
                RevitMgr.CRevitMgr.GetInstance.StartTransaction();

                for (int index = 0; index < listPt.Count; index++)
                {
                    TextNote note = listNote[index] as TextNote;
                    if (null != note)
                    {
                        XYZ xyz = listPt[index];
                        BoundingBoxXYZ box = note.get_BoundingBox(view);
                        XYZ xyzMid = (box.Max + box.Min) / 2;
                        Transform trantemp = Transform.CreateTranslation(xyz - xyzMid);
                        note.Coord = trantemp.OfPoint(note.Coord);
                    }
                }

                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();

                Element ele = null;
                Transform trans1 = null;
                // The pick is limited to the three notes; a cancel returns at once and leaves the
                // binding's path unchanged.
                if (!UISelections.GetInstance.PickRvtObject<Element>(out ele, out trans1, "选择贯通筋的位置", listNote))
                {

                    return;
                }

                TextNote note1 = ele as TextNote;

                BoundingBoxXYZ pBox = note1.get_BoundingBox(view);
                XYZ pXyz = (pBox.Max + pBox.Min) / 2;
                // The picked marker's centre is mapped with the inverse transform back into the
                // face's own coordinates before the edge lookup.
                XYZ newPtXyz = trans.Inverse.OfPoint(pXyz);

                if (null != faceBinding)
                {
                    IList<Edge> listNearestEdge = CommonToolUnit.CommonTools.GetNearestEdges(faceBinding.EdgeLoops, newPtXyz);

                    // Exactly two nearest edges are required; any other count leaves the path
                    // unchanged.
                    if (listNearestEdge.Count != 2)
                    {
                        return;
                    }
                    Curve resultCurve = null;
                    
                    //看是不是在线上
                    foreach (Edge edge1 in listNearestEdge)
                    {
                        Curve curve = edge1.AsCurve();
                        IntersectionResult result1 = curve.Project(newPtXyz);
                        // The first of the two edges passing within 0.0001 of the point becomes
                        // the path; if neither does, GetMidCurve builds a curve between the two
                        // edges.
                        if (Math.Abs(result1.Distance) < 0.0001)
                        {
                            resultCurve = curve;
                            break;
                        }
                    }

                    if (null == resultCurve)
                    {
                        resultCurve = CommonToolUnit.CommonTools.GetMidCurve(listNearestEdge[0].AsCurve(), listNearestEdge[1].AsCurve());
                    }

                    binding.m_RebarPath = resultCurve;

                    XYZ ptstart = binding.m_RebarPath.GetEndPoint(0);
                    XYZ ptEnd = binding.m_RebarPath.GetEndPoint(1);

                    Curve curveEdge = edgeBinding.AsCurve();
                    IntersectionResult result2 = curveEdge.Project(ptstart);
                    IntersectionResult result3 = curveEdge.Project(ptEnd);

                    // The path is reversed so it starts at the end nearer the bound edge; both are
                    // in the host's own coordinates.
                    if (result2.Distance > result3.Distance)
                    {
                        binding.m_RebarPath = binding.m_RebarPath.CreateReversed();
                    }
                }
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
            }
            finally
            {
                RevitMgr.CRevitMgr.GetInstance.RollBackTransactionGroup();
            }
        }

        /// <summary>
        /// 执行钢筋创建。为了兼容这块代码编写的有点搓
        /// </summary>
        /// <returns></returns>
        private bool StartProfileRebar()
        {
            // The form is created with the field; this recreates it only if it has been set to
            // null.
            if (null == m_ProfileForm)
            {
                m_ProfileForm = new CRebarMeshVForm();
            }

            // Any result other than OK ends the step with false before anything is read or posted.
            if (DialogResult.OK != m_ProfileForm.ShowDialog())
            {
                return false;
            }

            Autodesk.Revit.DB.View view = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().ActiveView;
            if (null == view)
            {
                return false;
            }

            // SetViewSection fills the parameter's view section and host by reference; if it fails
            // the step stops with false.
            if (!SetViewSection(ref m_profileRebarParam.m_viewSection, ref m_profileRebarParam.m_host))
            {
                return false;
            }

            // Bend angle, bend length and reserve length are copied as the form returns them; the
            // computation steps read the same values again from m_ProfileForm.
            m_profileRebarParam.m_dbBendAngle = m_ProfileForm.GetBendAngle();
            m_profileRebarParam.m_dbBendLength = m_ProfileForm.GetBendLength();
            m_profileRebarParam.m_sReserveLength = m_ProfileForm.GetReserveLength();

            stRebarPtyParam rebarPara = m_ProfileForm.GetRebarParam();
            m_profileRebarParam.m_rebarType = rebarPara.m_rebarBartype;
            m_profileRebarParam.m_eLayoutType = rebarPara.m_eLayoutType;
            m_profileRebarParam.m_sLayoutValue = rebarPara.m_sLayoutValue;

            //这块的命令兼容2016版本
            RevitMgr.CRevitMgr.GetInstance.GetRvtUIApp().PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.ModelLine));
            RevitMgr.CRevitMgr.SetModelPanelState(true);
            return true;
        }

        #endregion

        #region 计算布筋数据

        /// <summary>
        /// 计算数据
        /// </summary>
        /// <returns></returns>
        protected override bool CalcData()
        {
            //清除之前已经有的数据
            m_diclistlistNotBindingRebarCurves.Clear();
            // Results of a previous run are cleared first; m_dicSpaces, m_listBindingFaceData and
            // the parallel-edge list are cleared inside their own steps below.
            m_listRebarCurves.Clear();
            m_listlistRebarCurves.Clear();

            //计算数据的格式是否正确
            ExplainParam();

            //根据模型线计算出间距值
            CalcRebarSpace();

            //锁定的模型线顺序排列
            AdjustLockedModelCurveOrder();

            //初始化绑定数据
            InitBindingData();

            //计算钢筋的法线和基点位置
            CalcRebarBasePosAndNormal();

            //一、通过绑定边的条件计算所有的钢筋位置
            //两种情况考虑，Y字形钢筋和剖面形状钢筋的情况，形状的形式不同，所有要考虑两种情况

            //求解切割的平面的法线，从原始的法线求解切割平面的法线
            //计算三角形钢筋的长度与角度
            CalcRebarAssistCurveViaCut();

            //考虑Y字钢筋的实施过程
            CalcVCurvesProfileStyle();

            //二、计算齐边钢筋的过程，根据距离值求解齐边钢筋的过程
            CalcRebarCurveNotLock(m_profileRebarParam);

            //三、对钢筋数据就行拓展过程
            //钢筋形状的计算与拓展

            //拿到钢筋的平面法线和边缘的切线方向
            IList<XYZ> listStartNormal = new List<XYZ>();
            // The two normal lists grow together with m_listlistRebarCurves: each of the next two
            // calls appends one start normal, one end normal and one curve set per bar, nulls
            // included, so all three share indexes.
            IList<XYZ> listEndNormal = new List<XYZ>();

            // Bound bars are appended before unbound ones, and that order fixes what index k means
            // in all three lists.
            CalcBindingFaceNormalForBendRebar(listStartNormal, listEndNormal);//钢筋形状弯曲处可以忽略法线的变化
            CalcNotBindingFaceNormalForBendRebar(listStartNormal, listEndNormal);//计算非绑定钢筋的形状变化的过程

            //根据钢筋形状计算钢筋的形状变化的过程
            MendProfileRebarExtendOrTrim();
            // Hooks are added after trimming and extension, so they start at the adjusted ends,
            // while the normals used for them were computed from the ends before adjustment.
            CalcBendRebarProfileStyle(listStartNormal, listEndNormal);
            
            return true;
        }

        /// <summary>
        /// 根据绑定的边和选定外部模型线的方向、距离的数据，求解钢筋的间距
        /// </summary>
        private void CalcRebarSpace()
        {
            // m_dicSpaces is cleared first, so any early return below leaves no spacing data and
            // the later steps place no bars.
            m_dicSpaces.Clear();
            IList<Curve> listCurve = new List<Curve>();
            //拿到模型线的值
            int iNo = System.Int32.MaxValue;
            ModelCurve modelCurveFirst = null;
            foreach (KeyValuePair<int, ElementId> pair in m_dicModelCurveIds)
            {
                if (null == pair.Value)
                {
                    continue;
                }
                Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
                Element ele = doc.GetElement(pair.Value);
                if (null == ele)
                {
                    continue;
                }

                ModelCurve modelCurve = ele as ModelCurve;
                if (null == modelCurve)
                {
                    continue;
                }
                // The smallest key wins, so modelCurveFirst ends as the lowest-keyed entry that
                // still resolves to a ModelCurve.
                if (iNo > pair.Key)
                {
                    iNo = pair.Key;
                    modelCurveFirst = modelCurve;
                }
                listCurve.Add(modelCurve.GeometryCurve);
            }

            IList<IList<Curve>> listlistcurves = CommonToolUnit.CommonTools.GetLinkedCurves(listCurve);
            // GetLinkedCurves must give a single chain that uses every stored curve; a gap, a
            // branch or a missing element fails these tests and shows the error dialog instead of
            // computing spacing.
            if (null == listlistcurves || 1 != listlistcurves.Count || null == listlistcurves[0][0] || listlistcurves[0].Count != m_dicModelCurveIds.Count)
            {
                TaskDialog.Show("Error", "剖面布筋，数据没有连接，请点击确定，已继续");
                return;
            }
            bool bIsPositive = false;
            Curve curveT = listlistcurves[0][0];
            IntersectionResultArray resultArray = null;
            // The chain is taken as is when its first curve is geometrically equal to the
            // lowest-keyed model curve, or when both have the same type and overlap with at least
            // three intersection results; otherwise the result of GetReversedCurves is used.
            SetComparisonResult compareResult = curveT.Intersect(modelCurveFirst.GeometryCurve, out resultArray);
            if (SetComparisonResult.Equal == compareResult)
            {
                bIsPositive = true;
            }
            else if (curveT.GetType() == modelCurveFirst.GeometryCurve.GetType()
                && SetComparisonResult.Overlap == compareResult)//这种情况下要区分两种情形，伪平行和完全平行
            {
                if (null != resultArray && resultArray.Size >= 3)
                {
                    bIsPositive = true;
                }
            }

            IList<Curve> curveslist = null;
            if (!bIsPositive)
            {
                curveslist = CommonToolUnit.CommonTools.GetReversedCurves(listlistcurves[0]);
            }
            else
            {
                curveslist = listlistcurves[0];
            }

            // dbLength is the total length of the oriented chain, the span the spacing list is
            // computed for.
            double dbLength = CommonToolUnit.CommonTools.GetLength(curveslist);
            stRebarPtyParam profile = m_ProfileForm.GetRebarParam();

            // The reserve is one bar diameter per chain segment, the room taken by the half
            // diameter kept clear at both ends of every segment in the loop below.
            IList<double> listSpaces = GetSpaceList(dbLength, profile, profile.m_rebarBartype.BarDiameter*curveslist.Count);
            // listSpaces[0] is always 0 when the list is non-empty, so the first bar lands at the
            // start offset. Index 1 is the next increment to consume. An empty list (a count below
            // 1) places no bars.
            if (0 == listSpaces.Count)
            {
                return;
            }
            // index points at the next increment to consume, and dbSpace is the running position,
            // carried from one segment into the next.
            int index = 1;
            double dbSpace = listSpaces[0];
            bool bCompleted = false;
            for (int iCurveNo = 0; iCurveNo < curveslist.Count; iCurveNo++)
            {
                Curve curvet = curveslist[iCurveNo];
                CSpaceData data = new CSpaceData();
                data.m_iNo = iCurveNo;
                // m_xyzNormal keeps the segment's direction at its start; later steps compare it
                // with each model curve or assist curve to decide whether offsets are read
                // forwards or backwards.
                data.m_xyzNormal = CommonToolUnit.CommonTools.GetDirection(curvet, 0.0);

                double dbLength2 = curvet.Length;
                dbSpace = dbSpace < 0.0 ? 0.0 : dbSpace;

                //每段轮廓线的起点根据钢筋的直径进行确定
                dbSpace += profile.m_rebarBartype.BarDiameter/2.0;
                // Offsets are measured from the segment's start and advanced by the next increment
                // until one reaches the segment's length; the overshoot of that last increment is
                // carried to the next segment.
                while (dbSpace < dbLength2)
                {
                    data.m_listSpaces.Add(dbSpace);
                    if (index >= listSpaces.Count)
                    {
                        // Once every increment is used, the remaining segments get no entry in
                        // m_dicSpaces and therefore no bars.
                        bCompleted = true;
                        break;
                    }
                    dbSpace += listSpaces[index];
                    index++;
                }

                // The carry is the overshoot plus half a diameter, and with the half diameter
                // added at the next start each corner adds one diameter; example: segments of 1.0
                // ft, diameter 0.04, increment 0.3 give 0.02, 0.32, 0.62, 0.92 on the first, a
                // carry of 0.24, then 0.26, 0.56, 0.86 on the second, so bars either side of the
                // corner are 0.34 apart along the chain.
                dbSpace += profile.m_rebarBartype.BarDiameter / 2.0;
                dbSpace -= dbLength2;

                // Segment numbers come from the loop counter and are unique, so each segment is
                // stored once.
                if (!m_dicSpaces.ContainsKey(data.m_iNo))
                {
                    m_dicSpaces.Add(data.m_iNo, data);
                }

                if (bCompleted)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// 根据绑定边求解有弯曲段的钢筋法线
        /// </summary>
        /// <param name="listStartNormal"></param>
        /// <param name="listEndNormal"></param>
        private void CalcBindingFaceNormalForBendRebar(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        {
            //得到当前每一个钢筋的数据
            int num = m_dicModelCurveIds.Count;
            // Keys 0 to count minus 1 are visited in order, and for each only the first binding
            // data with that m_iNo is used; binding data whose m_iNo lies outside that range
            // contributes nothing.
            for (int index = 0; index < num; index ++)
            {
                foreach (CBindingFaceCurve bindingData in m_listBindingFaceData)
                {
                    if (bindingData.m_binding.m_iNo == index)
                    {
                        foreach (IList<Curve> curves in bindingData.m_listlistRebarCurves)
                        {
                            // Null or empty sets are skipped entirely, adding neither a curve set
                            // nor normals, which keeps the three lists aligned.
                            if (null == curves || 0 == curves.Count)
                            {
                                continue;
                            }
                            XYZ ptStart = curves[0].GetEndPoint(0);
                            XYZ ptEnd = curves[curves.Count - 1].GetEndPoint(1);

                            // The bar ends are first snapped onto the bound edge so the face
                            // projection starts from a point on the face boundary; if the edge
                            // projection fails the raw end point is used.
                            IntersectionResult result1 = bindingData.m_binding.m_bindingEdge.AsCurve().Project(ptStart);
                            if (null != result1)
                            {
                                ptStart = result1.XYZPoint;
                            }

                            IntersectionResult result2 = bindingData.m_binding.m_bindingEdge.AsCurve().Project(ptEnd);
                            if (null != result2)
                            {
                                ptEnd = result2.XYZPoint;
                            }

                            // The face normal at the projected point becomes the start normal; a
                            // failed face projection stores null, and CalcBendRebar then gives
                            // this bar no hooks.
                            IntersectionResult result11 = bindingData.m_binding.m_bindingFace.Project(ptStart);
                            if (null != result11)
                            {
                                listStartNormal.Add(CommonToolUnit.CommonTools.GetNormal(bindingData.m_binding.m_bindingFace, result11.UVPoint));
                            }
                            else
                            {
                                listStartNormal.Add(null);
                            }

                            IntersectionResult result22 = bindingData.m_binding.m_bindingFace.Project(ptEnd);
                            if (null != result22)
                            {
                                listEndNormal.Add(CommonToolUnit.CommonTools.GetNormal(bindingData.m_binding.m_bindingFace, result22.UVPoint));
                            }
                            else
                            {
                                listEndNormal.Add(null);
                            }

                            // The set is appended after its two normals, at the same index as
                            // them.
                            m_listlistRebarCurves.Add(curves);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 根据绑定边求解没有弯曲段的钢筋法线
        /// 线的法线和自身的设计有关系，和别的没有关系
        /// 反弯钩也是和自身的法线有确定的关系
        /// bending角度只是放置Extend,Trim的转角
        /// </summary>
        /// <param name="listStartNormal"></param>
        /// <param name="listEndNormal"></param>
        private void CalcNotBindingFaceNormalForBendRebar(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        {
            Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            int num = m_dicModelCurveIds.Count;
            for (int index = 0; index < num; index++)
            {
                // Keys are looked up as positions 0 to count minus 1, so keys outside that range
                // are not visited.
                ElementId id = null;
                if (m_dicModelCurveIds.TryGetValue(index, out id))
                {
                    ModelCurve curve = doc.GetElement(id) as ModelCurve;
                    if (null != curve)
                    {
                        Curve curveMain = curve.GeometryCurve;
                        // A model curve drawn against the chain is turned to run with it, so the
                        // legs of its bars bend to the same side as those of the other curves.
                        CSpaceData data = null;
                        if (m_dicSpaces.TryGetValue(index, out data) && CommonToolUnit.CommonTools.GetDirection(curveMain, 0.0).AngleTo(data.m_xyzNormal) > System.Math.PI / 2)
                        {
                            curveMain = curveMain.CreateReversed();
                        }
                        IList<IList<Curve>> listlistcurvesnotbindingface = null;
                        // Only curves with sets from CalcRebarCurveNotLock contribute; bound
                        // curves have no entry in that dictionary.
                        if (m_diclistlistNotBindingRebarCurves.TryGetValue(index, out listlistcurvesnotbindingface))
                        {
                            foreach (IList<Curve> curves in listlistcurvesnotbindingface)
                            {
                                if (null == curves || 0 == curves.Count)
                                {
                                    continue;
                                }
                                XYZ ptStart = curves[0].GetEndPoint(0);
                                XYZ ptEnd = curves[curves.Count - 1].GetEndPoint(1);
                                // The start tangent is taken at the first curve's start and the
                                // end tangent at the last curve's end, the two points where hooks
                                // will be attached.
                                XYZ dirStart = CommonToolUnit.CommonTools.GetDirection(curves[0], 0.0);
                                XYZ dirEnd = CommonToolUnit.CommonTools.GetDirection(curves[curves.Count - 1], 1.0);
                                IntersectionResult result1 = curveMain.Project(ptStart);
                                if (null != result1)
                                {
                                    // The main curve's direction at the projected point is turned
                                    // 90 degrees about the bar's tangent t; when direction d is
                                    // perpendicular to t the result is t cross d, and
                                    // CalcBendRebar crosses it with t again, giving d itself, so
                                    // the hook turns about the main curve's direction.
                                    XYZ normal1 = CommonToolUnit.CommonTools.GetDirection(curveMain, result1.XYZPoint);
                                    Transform tran1 = Transform.CreateRotation(dirStart, System.Math.PI / 2);
                                    listStartNormal.Add(tran1.OfVector(normal1));
                                }
                                else
                                {
                                    // A failed projection stores null, which later skips hooks for
                                    // this bar.
                                    listStartNormal.Add(null);
                                }

                                IntersectionResult result2 = curveMain.Project(ptEnd);
                                if (null != result2)
                                {
                                    XYZ normal2 = CommonToolUnit.CommonTools.GetDirection(curveMain, result2.XYZPoint);
                                    Transform tran2 = Transform.CreateRotation(dirEnd, System.Math.PI / 2);
                                    listEndNormal.Add(tran2.OfVector(normal2));
                                    
                                }
                                else
                                {
                                    listEndNormal.Add(null);
                                }

                                m_listlistRebarCurves.Add(curves);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 合并绑定边和非绑定边的钢筋弯曲数据
        /// </summary>
        /// <param name="listStartNormal"></param>
        /// <param name="listEndNormal"></param>
        protected void MergeBindingAndNotBinding(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        {
            //得到当前每一个钢筋的数据
            int num = m_dicModelCurveIds.Count;
            // For each key the unbound sets are used if the key has any; otherwise every binding
            // data with that m_iNo adds all its sets, empty ones included. No normals are appended
            // here.
            for (int index = 0; index < num; index ++)
            {
                IList<IList<Curve>> listlistcurvesnotbindingface = null;
                if (m_diclistlistNotBindingRebarCurves.TryGetValue(index, out listlistcurvesnotbindingface))
                {
                    foreach (IList<Curve> curves in listlistcurvesnotbindingface)
                    {
                        if (null == curves || 0 == curves.Count)
                        {
                            continue;
                        }
                        m_listlistRebarCurves.Add(curves);
                    }
                }
                else
                {
                    foreach (CBindingFaceCurve bindingData in m_listBindingFaceData)
                    {
                        if (bindingData.m_binding.m_iNo == index)
                        {
                            foreach (IList<Curve> curves in bindingData.m_listlistRebarCurves)
                            {
                                m_listlistRebarCurves.Add(curves);
                            }
                        }
                    }
                }
            }
        }

        protected void ClearOverLapRebar()
        {
        }

        /// <summary>
        /// 通过弯曲形式钢筋来求解轮廓形状
        /// </summary>
        /// <param name="listStartNormal"></param>
        /// <param name="listEndNormal"></param>
        public bool CalcBendRebarProfileStyle(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        {
            stRebarPtyParam pRebarParam = m_ProfileForm.GetRebarParam();

            // The bend length from the form is in millimetres and is converted to feet.
            double dbDis = m_ProfileForm.GetBendLength() * CCommonFunc.sc_fMMToFeet;
            double dbBendAngle = m_ProfileForm.GetBendAngle();
            // The form angle in degrees becomes radians and then its supplement: a form value of
            // 90 gives a rotation of 90 degrees, a value of 135 gives 45 degrees.
            dbBendAngle = dbBendAngle / 180.0 * System.Math.PI;
            dbBendAngle = System.Math.PI - dbBendAngle;

            //弯曲直径 + 钢筋自身直径 二分之一
            //这样保护钢筋到保护层的距离就能够精确的符合设计规范，反弯钩的值不变，自身的反弯钩长度值久不变
            double dbBendRadi = pRebarParam.m_rebarBartype.StandardBendDiameter;
            // Tangent of half the rotation; at a form value of 180 the rotation is zero, the test
            // below fails and no hooks are added while true is still returned.
            double dbTAngle = System.Math.Tan(dbBendAngle/2.0);

            if (System.Math.Abs(dbTAngle) > System.Math.Tan(0.000001))
            {
                // dbMinValue is the smallest hook length allowed: half the standard bend diameter
                // plus the bar diameter, divided by the half-angle tangent, plus a fixed constant;
                // example: bend diameter 0.2, bar 0.04 and 90 degrees give (0.1 + 0.04) / 1 +
                // 0.0853, about 0.2253.
                double dbMinValue = (dbBendRadi / 2.0 + pRebarParam.m_rebarBartype.BarDiameter) / dbTAngle + 0.0853018372703406;
                // A requested length below a fifth of the minimum, about 0.045 in that example,
                // cancels all hooks with false; between that and the minimum it is raised, so 0.1
                // becomes 0.2253 while 0.3 is kept.
                if (dbDis < dbMinValue/5)
                {
                    return false;
                }
                dbDis = System.Math.Max(dbDis, dbMinValue);
                CalcBendRebar(m_listlistRebarCurves, listStartNormal, listEndNormal, dbBendAngle, dbDis);
            }

            return true;
        }

        /// <summary>
        /// 矫正调整的数值，调整端部钢筋的延长和缩短
        /// </summary>
        private void MendProfileRebarExtendOrTrim()
        {
            // The reserve length text goes to the two-argument ExtendOrTrimRebar, which takes no
            // cover, so an end with a zero amount keeps its full length.
            string sExtend = m_ProfileForm.GetReserveLength();
            ExtendOrTrimRebar(m_listlistRebarCurves, sExtend);
        }

        /// <summary>
        /// 调整钢筋，根据给定的数据
        /// </summary>
        /// <param name="listlistCurves"></param>
        /// <param name="sExtend"></param>
        private void ExtendOrTrimRebar(IList<IList<Curve>> listlistCurves, string sExtend)
        {
            //拿到延伸量
            string[] strings = sExtend.Split(new char[1] { ',' });
            double dbTrim = 0.0;
            double dbExtend = 0.0;
            if (strings.Count() == 1)
            {
                dbTrim = System.Convert.ToDouble(strings[0]) * CCommonFunc.sc_fMMToFeet;
                dbExtend = dbTrim;
            }
            else if (strings.Count() >= 2)
            {
                dbTrim = System.Convert.ToDouble(strings[0]) * CCommonFunc.sc_fMMToFeet;
                dbExtend = System.Convert.ToDouble(strings[1]) * CCommonFunc.sc_fMMToFeet;
            }

            // ExtendCurves runs only when at least one end has a non-zero amount.
            if (System.Math.Abs(dbTrim) > 0.000001 || System.Math.Abs(dbExtend) > 0.000001)
            {
                CalcRebarExtend(listlistCurves, dbTrim, dbExtend);
            }

            IList<IList<Curve>> listExtended = new List<IList<Curve>>();
            foreach (IList<Curve> curves in listlistCurves)
            {
                IList<Curve> listTrim = null;
                // With a zero amount the set is passed through TrimByParam over its whole range, 0
                // to the full length, rather than cut back; a null result keeps the original set.
                if (System.Math.Abs(dbTrim) < 0.000001)
                {
                    double dbLength = CommonToolUnit.CommonTools.GetLength(curves);
                    listTrim = CommonToolUnit.CommonTools.TrimByParam(curves, 0.0, dbLength);
                }

                if (null == listTrim)
                {
                    listTrim = curves;
                }

                if (System.Math.Abs(dbExtend) < 0.000001)
                {
                    double dbLength = CommonToolUnit.CommonTools.GetLength(listTrim);
                    listTrim = CommonToolUnit.CommonTools.TrimByParam(listTrim, 0.0, dbLength);
                }

                listExtended.Add(listTrim);
            }

            // The list is refilled in place with one set per original in the same order, keeping
            // it aligned with the normal lists.
            listlistCurves.Clear();

            foreach (IList<Curve> curves in listExtended)
            {
                listlistCurves.Add(curves);
            }
        }

        /// <summary>
        /// 求解钢筋的法线
        /// </summary>
        /// <param name="listStartNormal"></param>
        /// <param name="listEndNormal"></param>
        private void CalcFaceNormalForBendRebar(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        { 
            
        }

        /// <summary>
        /// 一、计算非绑定的钢筋间距
        /// </summary>
        /// <param name="pRebarParam"></param>
        /// <returns></returns>
        protected bool CalcRebarCurveNotLock(CRebarParam pRebarParam)
        {
            // Base curves are required, since every bar built here is a translated copy of them.
            if (null == m_listBaseCurves || 0 == m_listBaseCurves.Count)
            {
                return false;
            }
            // ptInit is the point at the start of the base curve chain; each copy is moved by the
            // vector from it to a point on a model curve.
            XYZ ptInit = CommonToolUnit.CommonTools.Evaluate(m_listBaseCurves, 0.0, true);
            IDictionary<int, ModelCurve> dicModelcurve = new Dictionary<int, ModelCurve>();
            foreach (KeyValuePair<int, ElementId> pair in m_dicModelCurveIds)
            {
                bool bBinding = false;
                // A model curve counts as bound when a parallel-edge binding holds its id; bound
                // curves get their bars from CalcVCurvesProfileStyle instead.
                foreach (CBinding binding in m_listBindingParallelEdges)
                {
                    if (pair.Value == binding.m_ModelCurveId)
                    {
                        bBinding = true;
                        break;
                    }
                }

                if (!bBinding)
                {
                    Element ele = RevitMgr.CRevitMgr.GetInstance.GetElement(pair.Value);
                    ModelCurve curve = ele as ModelCurve;
                    if (null != curve)
                    {
                        dicModelcurve.Add(pair.Key, curve);
                    }
                }
            }

            if (0 == dicModelcurve.Count)
            {
                // With every curve bound there is nothing to place here, reported as false.
                return false;
            }

            //获得所有的边
            foreach (KeyValuePair<int, ModelCurve> pair in dicModelcurve)
            {
                CSpaceData data = null;
                // Curves without spacing data, such as those after the increments ran out in
                // CalcRebarSpace, get no bars.
                if (m_dicSpaces.TryGetValue(pair.Key, out data))
                {
                    Curve curve = pair.Value.GeometryCurve;

                    // The curve is mapped by the inverse host transform from ExplainParam before
                    // points are taken on it, while the direction test below uses the
                    // untransformed geometry, the same frame as m_xyzNormal.
                    curve = curve.CreateTransformed(m_eleTrans.Inverse);

                    IList<double> listdbSpaces = new List<double>();

                    XYZ dirTmp = CommonToolUnit.CommonTools.GetDirection(pair.Value.GeometryCurve, 0.0);
                    // The stored offsets run along the chained direction of the profile, in model
                    // coordinates. If this model curve runs the opposite way (more than 90° from the
                    // stored direction), the offsets are read in reverse order and measured back
                    // from its end, which is where the chain enters it.
                    if ((dirTmp).AngleTo(data.m_xyzNormal) > System.Math.PI/2)
                    {
                        for (int detaNo = data.m_listSpaces.Count - 1; detaNo >= 0; detaNo--)
                        {
                            // Example: on a curve of length 2.0 with stored offsets 0.02 and 0.32,
                            // the bars land at 1.68 and 1.98 from this curve's start.
                            listdbSpaces.Add(curve.Length - data.m_listSpaces[detaNo]);
                        }
                    }
                    else
                    {
                        for (int no = 0; no < data.m_listSpaces.Count; no++)
                        {
                            listdbSpaces.Add(data.m_listSpaces[no]);
                        }
                    }

                    int iNo = 0;
                    double length = curve.Length;
                    IList<IList<Curve>> listlistCurves = new List<IList<Curve>>();

                    for (int index = 0; index < listdbSpaces.Count; index++)
                    {
                        double dbValue = listdbSpaces[index];
                        // Both orders give increasing offsets, so once one passes the curve's end
                        // nothing after it could fit.
                        if (dbValue > length)
                        {
                            break;
                        }
                        IList<Curve> listCurves = new List<Curve>();

                        XYZ ptPoint = curve.Evaluate(dbValue / length, true);

                        // Each bar is the whole base curve chain translated so that ptInit lands
                        // on the sampled point; shape and orientation of the base curves are kept.
                        Transform translation = Transform.CreateTranslation(ptPoint - ptInit);
                        foreach (Curve curvet in m_listBaseCurves)
                        {
                            Curve curvetmp = curvet.CreateTransformed(translation);
                            listCurves.Add(curvetmp);
                        }
                       
                        listlistCurves.Add(listCurves);
                        
                        iNo++;
                        // At most 10001 copies are made for one model curve.
                        if (iNo > 10000)
                        {
                            break;
                        }
                    }

                    // A key already present keeps its earlier sets, and a curve with no copies
                    // stores nothing and gets no bars.
                    if (listlistCurves.Count > 0 && !m_diclistlistNotBindingRebarCurves.ContainsKey(pair.Key))
                    {
                        m_diclistlistNotBindingRebarCurves.Add(pair.Key, listlistCurves);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 求解钢筋的中间过渡的轮廓线，注意钢筋轮廓切割面求解钢筋轮廓线的过渡
        /// 在树状钢筋中和弯曲钢筋中考虑
        /// </summary>
        /// <returns></returns>
        protected bool CalcRebarAssistCurveViaCut()
        {
            // No binding data means nothing to cut, which counts as success.
            if (null == m_listBindingFaceData || 0 == m_listBindingFaceData.Count)
            {
                return true;
            }
           
            Autodesk.Revit.DB.Options options = new Autodesk.Revit.DB.Options();
            options.DetailLevel = ViewDetailLevel.Fine;
            // dbDis, three times the diagonal of the host's fine-detail geometry box, is the size
            // passed for every temporary cutting face.
            GeometryElement geo = m_profileRebarParam.m_host.get_Geometry(options);
            BoundingBoxXYZ box = geo.GetBoundingBox();
            double dbDis = box.Max.DistanceTo(box.Min) * 3;

            for (int iListNo = 0; iListNo < m_listBindingFaceData.Count; iListNo++)
            {
                CBindingFaceCurve bindingData = m_listBindingFaceData[iListNo];
                if (null == bindingData || null == bindingData.m_binding)
                {
                    continue;
                }

                // The index advances only when a position yields an assist curve, so RemoveAt
                // never skips an entry.
                for (int bindingNo = 0; bindingNo < bindingData.m_listPosNormals.Count;)
                {
                    CPosNomal tmpData = bindingData.m_listPosNormals[bindingNo];
                    if (null == tmpData)
                    {
                        bindingData.m_listPosNormals.RemoveAt(bindingNo);
                        continue;
                    }

                    // Each sampled position and normal from CalcRebarBasePosAndNormal defines a
                    // temporary planar face that CalcCutCurve cuts against the binding.
                    PlanarFace TemporaryFace = CreationUnit.CRevitCreation.LBNewPlanarFaceByMakeLoop(tmpData.m_xyzPos, tmpData.m_xyzNormal, dbDis);

                    Curve curveRebarAssist = CalcCutCurve(TemporaryFace, bindingData.m_binding);
                    if (null == curveRebarAssist)
                    {
                        // The first position without a cut curve removes itself and every later
                        // position, so m_listPosNormals ends as long as m_listAssistCurves and the
                        // two stay index-aligned for CalcRebarCurves.
                        while (bindingNo < bindingData.m_listPosNormals.Count)
                        {
                            bindingData.m_listPosNormals.RemoveAt(bindingNo);
                        }
                        break;
                    }

                    bindingData.m_listAssistCurves.Add(curveRebarAssist);
                    bindingNo++;
                }

                // The cut curves are then turned to run in a common direction.
                PutAwayAssistCurves(bindingData.m_listAssistCurves);
            }
            // Binding data with no assist curve is removed, walking backwards so removal does not
            // shift unvisited entries; later steps see only bindings whose cuts succeeded.
            int iDataNo = m_listBindingFaceData.Count - 1;
            for (; iDataNo >=0 ; iDataNo --)
            {
                if (null == m_listBindingFaceData[iDataNo].m_listAssistCurves || 0 == m_listBindingFaceData[iDataNo].m_listAssistCurves.Count)
                {
                    m_listBindingFaceData.RemoveAt(iDataNo);
                }
            }
            
            return true;
        }

        /// <summary>
        /// 将轮廓线条理化，不要杂乱无章
        /// </summary>
        /// <param name="listCurves"></param>
        public void PutAwayAssistCurves(IList<Curve> listCurves)
        {
            // Each curve is compared with the one before it, after that one's own possible flip,
            // and reversed when its start direction is more than 90 degrees away; starting
            // directions +X, -X, +X end as +X, +X, +X.
            XYZ dirTmp = null;
            IList<Curve> listNewCurves = new List<Curve>();
            foreach(Curve curve in listCurves)
            {
                XYZ dirCurrent = CommonToolUnit.CommonTools.GetDirection(curve, 0.0);
                if (null == dirTmp)
                {
                    dirTmp = dirCurrent;
                    listNewCurves.Add(curve);
                }
                else
                {
                    //两个向量之间的夹角
                    if (dirCurrent.AngleTo(dirTmp) > System.Math.PI/2)
                    {
                        Curve curvenew = curve.CreateReversed();
                        listNewCurves.Add(curvenew);
                        dirTmp = CommonToolUnit.CommonTools.GetDirection(curvenew, 0.0);
                    }
                    else
                    {
                        listNewCurves.Add(curve);
                        dirTmp = CommonToolUnit.CommonTools.GetDirection(curve, 0.0);
                    }
                }
            }

            // The list is refilled in place, so the caller's list object holds the reoriented
            // curves.
            listCurves.Clear();
            foreach (Curve curve in listNewCurves)
            {
                listCurves.Add(curve);
            }
        }

        /// <summary>
        /// 根据绑定的边和SpaceData的数据将绑定数据处理成需要的格式
        /// </summary>
        /// <returns></returns>
        private void InitBindingData()
        {
            // One CBindingFaceCurve is made per parallel-edge binding gathered by ExplainParam;
            // the following steps add positions, cut curves and bar sets to it.
            m_listBindingFaceData.Clear();

            //绑定边得到好之后，开始求解参考边，后续的操作和切割面相同
            foreach (CBinding binding in m_listBindingParallelEdges)
            {
                CBindingFaceCurve data = new CBindingFaceCurve(binding);
                if (null != data)
                {
                    m_listBindingFaceData.Add(data);
                }
            }
        }

        /// <summary>
        /// 根绝生存的轮廓线和方向求解弯曲钢筋，自动弯曲钢筋
        /// </summary>
        /// <param name="listlistcurves"></param>
        /// <param name="xyzFaceNormal"></param>
        /// <param name="dbAngle"></param>
        /// <param name="dbLength"></param>
        /// <returns></returns>
        public bool CalcBendRebar(
            IList<IList<Curve>> listlistcurves,
            XYZ xyzFaceNormal,
            double dbAngle,
            double dbLength)
        {
            // Every set gets the same face normal at both ends; a near-zero hook length returns
            // true at the first non-empty set and adds no hooks.
            foreach (IList<Curve> curves in listlistcurves)
            {
                if (0 == curves.Count)
                {
                    continue;
                }
                if (System.Math.Abs(dbLength) < 0.0001)
                {
                    return true;
                }
                CalcBendRebar(curves, xyzFaceNormal, xyzFaceNormal, dbAngle, dbLength);
            }

            return true;
        }

        /// <summary>
        /// 根绝生存的轮廓线和方向求解弯曲钢筋，自动弯曲钢筋
        /// </summary>
        /// <param name="listlistcurves"></param>
        /// <param name="listStartNormal"></param>
        /// <param name="listEndNormal"></param>
        /// <param name="dbAngle"></param>
        /// <param name="dbLength"></param>
        /// <returns></returns>
        public bool CalcBendRebar(
            IList<IList<Curve>> listlistcurves,
            IList<XYZ> listStartNormal,
            IList<XYZ> listEndNormal,
            double dbAngle,
            double dbLength)
        {
            // Sets and normals are matched by index; the loop stops at the end of the shorter
            // normal list, and a set with a null normal at either end gets no hooks.
            for (int index = 0; index < listlistcurves.Count; index++)
            {
                if (index >= listStartNormal.Count || index >= listEndNormal.Count)
                {
                    break;
                }

                IList<Curve> listcurves = listlistcurves[index];

                if (0 == listcurves.Count)
                {
                    continue;
                }

                XYZ xyzFaceNormalStart = listStartNormal[index];
                XYZ xyzFaceNormalEnd = listEndNormal[index];
                if (null == xyzFaceNormalStart || null == xyzFaceNormalEnd)//这块的判空处理要更加严格一些
                {
                    continue;
                }

                if (System.Math.Abs(dbLength) < 0.0001)
                {
                    return true;
                }

                CalcBendRebar(listcurves, xyzFaceNormalStart,xyzFaceNormalEnd, dbAngle, dbLength);
            }

            return true;
        }

        /// <summary>
        /// 传入方向等等要求，计算出来详细的形式
        /// </summary>
        /// <param name="listcurves"></param>
        /// <param name="xyzStartFaceNormal"></param>
        /// <param name="xyzEndFaceNormal"></param>
        /// <param name="dbAngle"></param>
        /// <param name="dbLength"></param>
        /// <returns></returns>
        private bool CalcBendRebar(
            IList<Curve> listcurves, 
            XYZ xyzStartFaceNormal,
            XYZ xyzEndFaceNormal,
            double dbAngle,
            double dbLength)
        {
            if (0 == listcurves.Count)
            {
                return false;
            }

            if (System.Math.Abs(dbLength) < 0.0001)
            {
                return true;
            }

            // 当前钢筋的弯曲根据当前轮廓曲线的切线方向、钢筋中心线平面法线，以及钢筋宽度方向
            // 起始点方向：第一根曲线的起点 - 第一根曲线的获得方向
            // 终点方向：最后一根曲线的终点 - 最后一根曲线的终点方向
            XYZ xyzStartDir = CommonToolUnit.CommonTools.GetDirection(listcurves[0], 0.0);
            XYZ xyzEndDir = CommonToolUnit.CommonTools.GetDirection(listcurves[listcurves.Count-1], 1.0);

            XYZ ptStart = listcurves[0].GetEndPoint(0);
            XYZ ptEnd = listcurves[listcurves.Count - 1].GetEndPoint(1);

            // The rotation axis at each end is the face normal crossed with the bar tangent,
            // perpendicular to both.
            XYZ xyzStartBendLoc = xyzStartFaceNormal.CrossProduct(xyzStartDir);
            XYZ xyzEndBendLoc = xyzEndFaceNormal.CrossProduct(xyzEndDir);

            Transform tran1 = Transform.CreateRotation(xyzStartBendLoc, dbAngle);
            // The end uses the reversed tangent and the opposite angle so both hooks turn to the
            // same side: with unit normal n perpendicular to tangent t on a straight bar and a 90
            // degree angle, the start hook points along minus n and so does the end hook.
            Transform tran2 = Transform.CreateRotation(xyzEndBendLoc, -dbAngle);

            XYZ startDir = tran1.OfVector(xyzStartDir);
            XYZ endDir = tran2.OfVector(-xyzEndDir);

            // 钢筋弯曲形式，起始点到终点向量构造横线
            // 保护层左保护层变为钢筋的弯曲端

            //构造开始点，按开始点、弯曲方向和弯曲长度构造一条线
            Curve curveStartBend = CommonToolUnit.CommonTools.CreateLine(ptStart, startDir, dbLength);

            //最后一个点，按终点、弯曲方向和弯曲长度构造一条线
            Curve curveEndBend = CommonToolUnit.CommonTools.CreateLine(ptEnd, endDir, dbLength);

            //添加单曲线组
            listcurves.Insert(0, curveStartBend);
            // The hook lines are inserted before the first curve and after the last of this set,
            // in place, so the set runs hook, profile, hook while the number of sets in the outer
            // list stays the same.
            listcurves.Add(curveEndBend);

            return true;
        }

        /// <summary>
        /// 进行垂直平面的布局形状，基于曲线进行过渡强扭的过程
        /// </summary>
        /// <returns></returns>
        private bool CalcVCurvesProfileStyle()
        {
            // For each binding with a rebar path and spacing data under its m_iNo, offsets are
            // laid on the first assist curve and CalcRebarCurves builds one bar per offset across
            // all the cut curves.
            for (int index = 0; index < m_listBindingFaceData.Count; index++)
            {
                CBindingFaceCurve bindingData = m_listBindingFaceData[index];
                if (null == bindingData || null == bindingData.m_binding || null == bindingData.m_binding.m_RebarPath)
                {
                    continue;
                }
                CSpaceData data = null;
                if (m_dicSpaces.TryGetValue(bindingData.m_binding.m_iNo, out data))
                {
                    IList<IList<Curve>> listlistcurves = null;
                    IList<double> listSpaces = new List<double>();
                    // Only the first assist curve's direction decides the order; with no assist
                    // curves the offset list stays empty and this binding yields no bars.
                    if (bindingData.m_listAssistCurves.Count > 0)
                    {
                        Curve curve = bindingData.m_listAssistCurves[0];

                        //添加间距,这块需要区分间距的方向性：逆向时从曲线终点量起
                        XYZ dirTmp = CommonToolUnit.CommonTools.GetDirection(curve, 0.0);
                        if ((dirTmp).AngleTo(data.m_xyzNormal) > System.Math.PI / 2)
                        {
                            for (int detaNo = data.m_listSpaces.Count - 1; detaNo >= 0; detaNo--)
                            {
                                // Reversed offsets are measured back from the first assist curve's
                                // end, the same rule CalcRebarCurveNotLock applies to model
                                // curves.
                                listSpaces.Add(curve.Length - data.m_listSpaces[detaNo]);
                            }
                        }
                        else
                        {
                            for (int no = 0; no < data.m_listSpaces.Count; no++)
                            {
                                listSpaces.Add(data.m_listSpaces[no]);
                            }
                        }
                    }
                    CalcRebarCurves(bindingData, listSpaces, out listlistcurves);
                    foreach (IList<Curve> curvetmps in listlistcurves)
                    {
                        if (0 == curvetmps.Count)
                        {
                            continue;
                        }
                        // Non-empty sets go into the binding's own list;
                        // CalcBindingFaceNormalForBendRebar later moves them into
                        // m_listlistRebarCurves with their normals.
                        bindingData.m_listlistRebarCurves.Add(curvetmps);
                    }
                }
            }

            //到目前为止，已经得到轮廓线的强硬处理，有了轮廓线，就可以执行钢筋特有的属性的算法过程
            return true;
        }

        /// <summary>
        /// 拿到提前的间距的数据
        /// </summary>
        /// <param name="dbLength"></param>
        /// <param name="rebarParam"></param>
        /// <returns></returns>
        private IList<double> GetSpaceList(double dbLength, stRebarPtyParam rebarParam, double dbReserve)//保留长度为标准弯钩长度加反弯长度加端部钢筋长度 
        {
            // The reserve is taken off first, so equal increments span only the length left after
            // it.
            dbLength -= dbReserve;
            IList<double> listdbReturn = new List<double>();
            //恒定模式
            if (CSpanCountType.enum_Const == rebarParam.m_eLayoutType)
            {
                //恒定数量
                double fNum = 0;
                try
                {
                    // A parse failure is logged and counts as zero, which returns an empty list in
                    // constant mode.
                    fNum = System.Convert.ToDouble(rebarParam.m_sLayoutValue);
                }
                catch (System.Exception ex)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                    fNum = 0;
                }

                // A count of 1 gives a single zero increment. A count below 1, or text that does
                // not parse, leaves the list empty, and CalcRebarSpace then places no bars.
                if (1 == fNum)
                {
                    listdbReturn.Add(0.0);
                }
                else if (fNum >= 2)
                {
                    // Example for constant mode: length 10.2, reserve 0.2 and a count of 5 give 0
                    // followed by four increments of 2.5.
                    listdbReturn.Add(0.0);
                    double value = dbLength / (fNum - 1);
                    for (int count = 0; count < (fNum-1); count++)
                    {
                        listdbReturn.Add(value);
                    }
                }
            }
            else//分段模式，比如说7*300，7*400
            {
                // Segmented mode always starts with the zero increment, even when no spacing
                // parses.
                listdbReturn.Add(0.0);

                IList<double> listdbTmp = new List<double>();
                string[] strings = rebarParam.m_sLayoutValue.Split(new char[1] { ',' });//如果不为恒定状态那么一下进行查找操作
                foreach(string str in strings)
                {
                    //7*300
                    string[] layStrings = str.Split(new char[1]{'*'});
                    // Each comma part is a spacing in millimetres or count*spacing, so "3*200,150"
                    // gives three 200 mm increments and one of 150 mm, converted to feet; parts
                    // with more than one '*' are ignored, and text that does not parse throws from
                    // Convert, which nothing here catches.
                    if (layStrings.Count() == 1)
                    {
                        listdbTmp.Add(System.Convert.ToDouble(layStrings[0]) * CCommonFunc.sc_fMMToFeet);
                    }
                    else if (layStrings.Count() == 2)
                    {
                        int iNum = System.Convert.ToInt32(layStrings[0]);
                        double dbSpan = System.Convert.ToDouble(layStrings[1]) * CCommonFunc.sc_fMMToFeet;
                        // A count of zero or less adds nothing for that part.
                        while (iNum-- > 0)
                        {
                            listdbTmp.Add(dbSpan);
                        }
                    }
                }

                // A single spacing value repeats until the running sum reaches the length, so the
                // total may overshoot by up to one spacing; a spacing of zero or less is not
                // repeated. Several values are used exactly as given, with no length check.
                if (1 == listdbTmp.Count)
                {
                    double dblTemp = 0;
                    while (dblTemp < dbLength && listdbTmp[0] > 0)
                    {
                        listdbReturn.Add(listdbTmp[0]);
                        dblTemp += listdbTmp[0];
                    }
                }
                else if (listdbTmp.Count > 1)
                {
                    foreach (double length in listdbTmp)
                    {
                        listdbReturn.Add(length);
                    }
                }
            }

            return listdbReturn;
        }

        /// <summary>
        /// 获得枚举间距序列数据
        /// </summary>
        /// <param name="dbStart"></param>
        /// <param name="dbEnd"></param>
        /// <param name="rebarParam"></param>
        /// <returns></returns>
        private IEnumerable<double> GetSpaceEnumerable(
            double dbStart,
            double dbEnd,
            stRebarPtyParam rebarParam)//在每种不同的选择状态下DesginSpace不应该如此计算
        {
            // Being an iterator, nothing here runs, not even the parsing, until the caller
            // enumerates it, and the span covered is dbEnd minus dbStart rather than a given
            // length.
            if (CSpanCountType.enum_Const == rebarParam.m_eLayoutType)
            {
                double fNum = 0;
                try
                {
                    fNum = System.Convert.ToDouble(rebarParam.m_sLayoutValue);
                }
                catch (System.Exception ex)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                    fNum = 0;
                }

                if (1 == fNum)
                {
                    yield return 0;
                }
                else if (fNum >= 2)
                {
                    yield return 0;
                    // Example: start 0, end 1 and count 3 give a step of 0.5 and yield 0, 0.5 and
                    // 0.5; the half-diameter tolerance on dbEnd lets the last step count when
                    // rounding leaves the position slightly above dbEnd.
                    double dbstep = (dbEnd - dbStart) / (fNum-1);
                    dbStart += dbstep;
                    while (dbStart < dbEnd + rebarParam.m_rebarBartype.BarDiameter / 2.0)
                    {
                        yield return dbstep;
                        dbStart += dbstep;
                    }
                }
            }
            else
            {
                // Segmented mode parses the layout text the same way as GetSpaceList.
                yield return 0;
                IList<double> listdbTmp = new List<double>();
                string[] strings = rebarParam.m_sLayoutValue.Split(new char[1] { ',' });//如果不为恒定状态那么一下进行查找操作
                foreach (string str in strings)
                {
                    //7*300
                    string[] layStrings = str.Split(new char[1] { '*' });
                    if (layStrings.Count() == 1)
                    {
                        listdbTmp.Add(System.Convert.ToDouble(layStrings[0]) * CCommonFunc.sc_fMMToFeet);
                    }
                    else if (layStrings.Count() == 2)
                    {
                        int iNum = System.Convert.ToInt32(layStrings[0]);
                        double dbLength = System.Convert.ToDouble(layStrings[1]) * CCommonFunc.sc_fMMToFeet;
                        while (iNum-- > 0)
                        {
                            listdbTmp.Add(dbLength);
                        }
                    }
                }

                if (1 == listdbTmp.Count)
                {
                    // A single spacing repeats while the position, counted from dbStart, stays
                    // below dbEnd plus half a bar diameter.
                    dbStart += listdbTmp[0];
                    while (dbStart < dbEnd + rebarParam.m_rebarBartype.BarDiameter / 2.0 && listdbTmp[0] > 0)
                    {
                        yield return listdbTmp[0];
                        dbStart += listdbTmp[0];
                    }
                }
                else if (listdbTmp.Count > 1)
                {
                    foreach (double length in listdbTmp)
                    {
                        yield return length;
                    }
                }
            }
        }

        /// <summary>
        /// 根据提供的轮廓线和钢筋间距创建钢筋轮廓线的过程
        /// </summary>
        /// <param name="bindingData"></param>
        /// <param name="listdbSpaces"></param>
        /// <param name="outlistlistCurves"></param>
        /// <returns></returns>
        public void CalcRebarCurves(
            CBindingFaceCurve bindingData,
            IList<double> listdbSpaces,
            out IList<IList<Curve>> outlistlistCurves)
        {
            //处理轮廓线上的钢筋位置
            int maxCount = 0;
            // maxCount ends as the largest number of points on any section, which equals the
            // number of offsets.
            IList<IList<XYZ>> listlistPts = new List<IList<XYZ>>();

            IList<IList<XYZ>> listlistFinishedPoints = new List<IList<XYZ>>();
            IList<double> listparams = new List<double>();
            //绑定边、弯曲点向量水平垂直方向分别求出距离
            for (int index = 0; index < bindingData.m_listAssistCurves.Count; index++)
            {
                // For each cut curve, listparams records the signed distance from the curve's
                // start to the sampled path position projected onto the curve, negative when the
                // position lies before the start.
                Curve curve = bindingData.m_listAssistCurves[index];
                CPosNomal posNormal = bindingData.m_listPosNormals[index];
                if (null == posNormal || null == curve)
                {
                    // Missing entries get Double.MinValue, which cannot win the maximum below, and
                    // are skipped in the second pass.
                    listparams.Add(System.Double.MinValue);
                    continue;
                }
                XYZ ptStart = curve.GetEndPoint(0);
                XYZ dirTmp = CommonToolUnit.CommonTools.GetDirection(curve, 0.0);
                double dbStart = curve.GetEndParameter(0);
                double dbEnd = curve.GetEndParameter(1);
                // The curve is made unbound so a position beyond its ends still projects, then
                // bound again with its original end parameters so the stored assist curve keeps
                // its extent.
                curve.MakeUnbound();
                XYZ ptMid = posNormal.m_xyzPos;
                IntersectionResult result1 = curve.Project(ptMid);
                if (null != result1 && null != result1.XYZPoint)
                {
                    ptMid = result1.XYZPoint;
                }
                curve.MakeBound(dbStart, dbEnd);

                //保证二者为方向一致是根据内部数据
                double dbTemp = ptMid.DistanceTo(ptStart);

                if ((ptMid - ptStart).AngleTo(dirTmp) > System.Math.PI / 2)
                {
                    dbTemp = -dbTemp;
                }
                listparams.Add(dbTemp);
            }

            // dbMax is the largest of these distances over all sections.
            double dbMax = System.Double.MinValue;//采用贯通筋
            foreach (double dbTmp in listparams)
            {
                if (dbTmp > dbMax)
                {
                    dbMax = dbTmp;
                }
            }

            for (int index = 0; index < bindingData.m_listAssistCurves.Count && index < bindingData.m_listPosNormals.Count && index < listparams.Count; index++)
            {
                Curve curve = bindingData.m_listAssistCurves[index];
                CPosNomal posNormal = bindingData.m_listPosNormals[index];
                if (null == posNormal || null == curve)
                {
                    continue;
                }
                double dbCurDis = listparams[index];
                IList<XYZ> listPt1 = new List<XYZ>();

                //求解绑定边的长度
                double length = curve.Length;
                // Offsets on each section are shifted by its distance minus dbMax, so one offset
                // sits at the same place relative to the path on every section; example: path at
                // 0.2 on A and 0.5 on B put offset 0.4 at 0.1 on A and 0.4 on B, both 0.1 short of
                // the path point.
                double dbNewDis = dbCurDis - dbMax;
                //列表中的数值记录钢筋实体的距离
                //方式1：求解长度
                //方式2：等分长度

                //端部是要加标准保护层的，计算起始点和计算末端点再加入标准保护层的过程

                foreach (double space in listdbSpaces)
                {
                    double dbdis1 = dbNewDis + space;//考虑每个钢筋的标准距离
                    XYZ ptTmp = null;
                    // Positions outside the curve store null as a placeholder, so point k on every
                    // section still belongs to offset k.
                    if (dbdis1 >= 0 && dbdis1 <= length)
                    {
                        ptTmp = curve.Evaluate(dbdis1 / length, true);
                    }
                    listPt1.Add(ptTmp);
                }

                listlistPts.Add(listPt1);
                maxCount = System.Math.Max(maxCount, listPt1.Count);
            }

            //将所有的点打包在一起构成点的数据
            for (int indexPt = 0; indexPt < maxCount; indexPt++)
            {
                IList<XYZ> listpts = new List<XYZ>();
                foreach (IList<XYZ> listpt in listlistPts)
                {
                    XYZ pt = null;
                    if (indexPt < listpt.Count)
                    {
                        pt = listpt[indexPt];
                    }
                    if (null != pt)
                    {
                        if (indexPt >= listpt.Count)
                        {
                            break;
                        }
                        listpts.Add(pt);
                    }
                }

                if (0 == listpts.Count)
                {
                    continue;
                }

                listlistFinishedPoints.Add(listpts);
            }

            //将点数据！构造成为拟合的曲线
            outlistlistCurves = new List<IList<Curve>>();
            foreach (IList<XYZ> listpts in listlistFinishedPoints)
            {
                // ChangeToArcOrLine fits each bar's point chain; null or empty results are not
                // kept, so the output may hold fewer sets than there were offsets.
                IList<Curve> curvest = CommonToolUnit.CommonTools.ChangeToArcOrLine(listpts);
                if (null != curvest && curvest.Count > 0)
                {
                    outlistlistCurves.Add(curvest);
                }
            }
        }
        
        /// <summary>
        /// 计算用户轮廓线的钢筋排布的过程
        /// </summary>
        /// <returns></returns>
        private bool CalcProfileRebar()
        {
            return true;
        }

        /// <summary>
        /// 获得能够创建轮廓线曲线的数据
        /// </summary>
        /// <returns></returns>
        protected bool CollectModelCurveCurPlane(CParam pParam)
        {
            // The parameter is read as a CRebarParam: its view section's reference plane and its
            // bindings are used, and its model curve dictionary is rewritten.
            CRebarParam pRebarParam = pParam as CRebarParam;
            if (null == pParam)
            {
                return false;
            }
            Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (null == doc)
            {
                return false;
            }

            //先根据剖面的原点点，获得该原点所在的线
            FilteredElementCollector collector = new FilteredElementCollector(doc);

            // All elements of the Lines category are scanned, and only model curves whose sketch
            // plane matches the section's plane in origin, both axes and normal within 0.000001
            // are kept.
            IList<Element> listEles = collector.OfCategory(BuiltInCategory.OST_Lines).ToElements();

            IList<ModelCurve> listModeCurves = new List<ModelCurve>();
            foreach (Element element in listEles)
            {
                ModelCurve curve = element as ModelCurve;
                if (null == curve)
                {
                    continue;
                }
                Plane planeModelCurve = curve.SketchPlane.GetPlane();
                Plane planeSection = pRebarParam.m_viewSection.m_refPlane.GetPlane();

                if (planeModelCurve.XVec.DistanceTo(planeSection.XVec) < 0.000001
                    && planeModelCurve.YVec.DistanceTo(planeSection.YVec) < 0.000001
                    && planeModelCurve.Origin.DistanceTo(planeSection.Origin) < 0.000001
                    && planeModelCurve.Normal.DistanceTo(planeSection.Normal) < 0.000001)
                {
                    listModeCurves.Add(curve);
                }
            }

            // Of those, only curves whose style category has a projection line weight above 3
            // stay; index advances only when a curve stays, since RemoveAt shifts the rest down.
            for (int index = 0; index < listModeCurves.Count; )
            {
                ModelCurve curve = listModeCurves[index];
                GraphicsStyle style = curve.LineStyle as GraphicsStyle;
                if (null != style && null != style.GraphicsStyleCategory)
                {
                    if (style.GraphicsStyleCategory.GetLineWeight(GraphicsStyleType.Projection) > 3)//线宽过滤器模型线
                    {
                        index++;
                        continue;
                    }
                }
                listModeCurves.RemoveAt(index);
            }

            //不能用任何模型线创建轮廓线!
            //如果是锁定的模型线，也是要拿出来的
            foreach (CBinding binding in pRebarParam.m_listBindings)
            {
                // Curves held by bindings are added even when the plane or weight filters dropped
                // them, each at most once.
                ModelCurve curve = RevitMgr.CRevitMgr.GetInstance.GetElement(binding.m_ModelCurveId) as ModelCurve;
                if (null != curve && !listModeCurves.Contains(curve))
                {
                    listModeCurves.Add(curve);
                }
            }

            // With no usable curve the user is told to add model lines and the step fails.
            if (0 == listModeCurves.Count)
            {
                TaskDialog.Show("Error", "当前界面上没有模型线，请添加模型线");
                return false;
            }
            IList<Curve> curves = new List<Curve>();
            foreach (ModelCurve curve in listModeCurves)
            {
                if (null == curve)
                {
                    continue;
                }
                curves.Add(curve.GeometryCurve);
            }

            //如果链接情况不满足要求则返回false
            IList<IList<Curve>> listCurves = CommonToolUnit.CommonTools.GetLinkedCurves(curves);
            // An empty chain result stops here, and CheckModelCurvesLinked then decides whether
            // the chaining is acceptable.
            if (null == listCurves || 0 == listCurves.Count || 0 == listCurves[0].Count)
            {
                return false;
            }

            //判断是否只有一个线列表！
            if (!CheckModelCurvesLinked(listCurves, listModeCurves))
            {
                return false;
            }

            pRebarParam.m_dicModelCurveIds.Clear();

            if (listCurves.Count > 0)
            {
                // Keys are positions in the first chain; GetModelCurveByCurve finds the model
                // curve for each chained curve, and a position it cannot match stays unused.
                IList<Curve> listCurveslist = listCurves[0];
                //根据顺序将模型线字典数据填充完整
                for (int index = 0; index < listCurveslist.Count; index++)
                {
                    int modelCurveIndex = GetModelCurveByCurve(listCurveslist[index], listModeCurves);
                    if (modelCurveIndex >= 0 && modelCurveIndex < listModeCurves.Count)
                    {
                        pRebarParam.m_dicModelCurveIds.Add(index, listModeCurves[modelCurveIndex].Id);
                    }
                }
            }

            //调整当前模型线的线型特征,临时性过程
            CommonToolUnit.CommonTools.SetModelCurvePinned(listModeCurves, true);

            // Inside one transaction the dictionary is rebuilt the same way and every matched
            // curve gets the profile line style, the style StartAssignParallelEdge also gives
            // picked curves.
            GraphicsStyle style1 = RevitMgr.CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EProfileLineStyle);
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            pRebarParam.m_dicModelCurveIds.Clear();

            //根据顺序将模型线字典数据填充完整
            if (listCurves.Count > 0)
            {
                IList<Curve> listCurveslist = listCurves[0];
                for (int index = 0; index < listCurveslist.Count; index++)
                {
                    int modelCurveIndex = GetModelCurveByCurve(listCurveslist[index], listModeCurves);
                    if (modelCurveIndex >= 0 && modelCurveIndex < listModeCurves.Count)
                    {
                        listModeCurves[modelCurveIndex].LineStyle = style1;
                        pRebarParam.m_dicModelCurveIds.Add(index, listModeCurves[modelCurveIndex].Id);
                    }
                }
            }
            RevitMgr.CRevitMgr.GetInstance.CommitTransaction();

            return true;
        }

        #endregion

	    #region 索取属性

        /// <summary>
        /// Created on first access and kept in a static field, so every step of the command acts on
        /// the same object and fields.
        /// </summary>
        public static CMappingRebarProfile instance
	    {
		    get 
		    { 
                if (null == m_RebarProfile)
                {
                    m_RebarProfile = new CMappingRebarProfile();
                }
                return m_RebarProfile; 
		    }
	    }
	    #endregion

        /// <summary>
        /// 钢筋轮廓形状的几何法线求解的过程，
        /// 这个过程是第一步，拿到已经确定的基线、法线等数据
        /// </summary>
        /// <returns></returns>
        protected override bool CalcRebarBasePosAndNormal()
        {
            // m_listRebarCurves is cleared here as well as in CalcData.
            m_listRebarCurves.Clear();

            if (null == m_listBaseCurves || 0 == m_listBaseCurves.Count)
            {
                return false;
            }

            //钢筋长度需要是弯曲长度的二到三倍
            double dbelta = m_profileRebarParam.m_rebarType.BarDiameter * 2;//距离设置为2D
            // The reversed section plane normal is the cut normal at the start of the path.
            XYZ planeNormal = -m_profileRebarParam.m_viewSection.m_refPlane.GetPlane().Normal;

            foreach (CBindingFaceCurve data in m_listBindingFaceData)
            {
                if (null == data || null == data.m_binding || null == data.m_binding.m_RebarPath)
                {
                    continue;
                }
                Curve curveBase = data.m_binding.m_RebarPath;
                XYZ rebarBaseStartDir = CommonToolUnit.CommonTools.GetDirection(curveBase, 0);
                // A path without a start direction ends the whole step with false, keeping
                // positions already added for earlier bindings.
                if (null == rebarBaseStartDir)
                {
                    return false;
                }

                //点是从第一个点到最后一个点的过程，如果为最后一个点则退出，使用足够多的点保证钢筋的平行，杜绝过短的钢筋布置
                int num = 10000;

                //结合实际曲线计算差量！同计算方向一致！
                //每个钢筋的间隔均是一致的
                for (int index = 0; index < num; index ++)
                {
                    //用来定位并计算方向的过程就是钢筋中心位置的间距的比例
                    double dbvalue = index * dbelta / curveBase.Length;
                    // This stops at the far end of the path, just short of parameter 1.
                    if (dbvalue < 0 || dbvalue > 1 - double.Epsilon)
                    {
                        break;
                    }
                    XYZ rebarBaseEndDir = CommonToolUnit.CommonTools.GetDirection(curveBase, dbvalue);
                    if (null == rebarBaseEndDir)
                    {
                        break;
                    }
                    
                    // The rotation taking the start tangent onto the current tangent is applied to
                    // the start normal, so the cut plane turns with the path; parallel or opposite
                    // tangents have a near-zero cross product and get no rotation.
                    XYZ normal = rebarBaseStartDir.CrossProduct(rebarBaseEndDir);
                    double angle = rebarBaseStartDir.AngleTo(rebarBaseEndDir);
                    Transform tran = Transform.Identity;
                    if (normal.DistanceTo(XYZ.Zero) >= 0.0001)
                    {
                        tran = Transform.CreateRotation(normal, angle);
                    }
                    rebarBaseEndDir = tran.OfVector(planeNormal);

                    //两个方向的夹角是之间的实施过程，实施方法是获得曲线上每个点的法线的过程
                    XYZ newPt = curveBase.Evaluate(dbvalue, true);
                    if (null == newPt)
                    {
                        break;
                    }
                    // Each sample stores its point and turned normal for
                    // CalcRebarAssistCurveViaCut, in path order.
                    data.m_listPosNormals.Add(new CPosNomal(newPt, rebarBaseEndDir));
                }
            }

            return true;
        }

        #region 创建钢筋

        /// <summary>
        /// 逐层创建钢筋，通过分类的形式完成辅助曲线的创建
        /// 数据来源的根据是创建钢筋的关键
        /// </summary>
        /// <returns></returns>
        protected override bool CreateRebar()
        {
            IList<stRebarInfo> listRebarInfo = new List<stRebarInfo>();
            // All bars are created and grouped in one transaction. Any failure rolls it all back
            // and returns false.
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                stRebarPtyParam profileData = m_ProfileForm.GetRebarParam();
                foreach (IList<Curve> listcurves in m_listlistRebarCurves)
                {
                    // Each curve set, hooks included, goes to LBCreateFromCurve with the host, the
                    // bar type from the form and the host transform from ExplainParam; one set may
                    // yield several rebar infos.
                    IList<stRebarInfo> list = CreationUnit.CRevitCreation.LBCreateFromCurve(m_profileRebarParam.m_host, profileData.m_rebarBartype, listcurves, m_eleTrans, null, false, true);
                    foreach (stRebarInfo info in list)
                    {
                        listRebarInfo.Add(info);
                    }
                }

                IList<Rebar> listRebar = new List<Rebar>();
                foreach (stRebarInfo info in listRebarInfo)
                {
                    listRebar.Add(info.m_rebar);
                }

                // The created rebars are passed to ShowRebar before they are grouped.
                RevitMgr.CRevitMgr.GetInstance.ShowRebar(listRebar, true, true);

                IList<ElementId> listRebarIds = new List<ElementId>();
                foreach (stRebarInfo info in listRebarInfo)
                {
                    listRebarIds.Add(info.m_rebar.Id);
                }

                // Every created rebar goes into one group, inside the same transaction as its
                // creation.
                CreationUnit.CRevitCreation.LBNewGroup(listRebarIds);

                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                // After a failure the collected infos are dropped and false is returned.
                listRebarInfo.Clear();
                return false;
            }
            return true;
        }

        #endregion
    }
}
