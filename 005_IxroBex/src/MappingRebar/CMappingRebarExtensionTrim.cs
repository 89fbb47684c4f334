/*
 * Extends or trims the straight or arc part of selected rebars to a user-picked boundary, then
 * replaces each processed rebar with new rebars built from the adjusted centerlines.
 * RunMappingRebar drives the flow: it reads an offset and a boundary type from a dialog, picks
 * either a face or a view reference plane together with the rebars, and walks every bar position
 * of every rebar. For each position the centerline is split around its longest curve, and that
 * curve is intersected with the boundary and rebounded. The curves before and after it are then
 * passed through CommonTools.CreateCurvesViaTransform using the vector by which each end moved.
 * Results build up in m_preCreateRebarInfos, which must be created or emptied by
 * ClearExistedRebarInfos before processing; CreatingNewRebars then uses it in one transaction that
 * deletes each original and creates one rebar per stored curve set.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using CommonToolUnit;
using CreationUnit;
using IxroBex.CommonClasses;
using IxroBex.ShowDialog.ExtendTrim;
using RevitLog;
using RevitMgr;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// Single shared implementation of IMappingRebar; because the instance lives on between runs,
    /// each run overwrites the function type, offset and boundary type and empties the pending
    /// dictionary before filling it again.
    /// </summary>
    public class CMappingRebarExtensionTrim : IMappingRebar
    {
        /// <summary>
        /// Created lazily by the instance getter and reused afterwards.
        /// </summary>
        private static CMappingRebarExtensionTrim m_clsRebarExtensionTrim;
        /// <summary>
        /// Function type of the latest call; only enum_ExtensionTrim leads to any picking or model
        /// change.
        /// </summary>
        private FunctionType m_eFunc;
        /// <summary>
        /// Keyed by the original rebar; each value holds that rebar's bar type, hooks, host, normal
        /// and hook orientations, plus one curve list for each bar position that produced a result.
        /// Filled by ProcessingOriginalRebar and read by CreatingNewRebars.
        /// </summary>
        private Dictionary<Rebar, stCreateRebarInfo> m_preCreateRebarInfos;
        /// <summary>
        /// Offset from the boundary, taken from the dialog's dToFaceLength. Non-arc curves use it
        /// directly as a curve-parameter distance. The arc handler divides it by the radius to get
        /// radians.
        /// </summary>
        private double m_dDistance;
        /// <summary>
        /// eOneRebarFace picks an element face as the boundary; any other value picks a view
        /// reference plane and builds a large planar face from it.
        /// </summary>
        private EReferenceFaceType m_RefFaceType;
        /// <summary>
        /// 保证单个实例对象
        /// </summary>
        public static CMappingRebarExtensionTrim instance
        {
            get
            {
                // Only the first access creates the object, so fields set by earlier runs are
                // still present on later ones.
                if (null == m_clsRebarExtensionTrim)
                {
                    m_clsRebarExtensionTrim = new CMappingRebarExtensionTrim();
                }
                return m_clsRebarExtensionTrim;
            }
        }

        /// <summary>
        /// 对外接口
        /// </summary>
        /// <param name="eFunc">指定调用功能</param>
        /// <param name="pParam">待用参数,轨迹主要需要辅助线参数</param>
        /// <returns>处理是否失败</returns>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            // Stored before the check so the instance always records the most recent request.
            m_eFunc = eFunc;
            // 截断or延伸
            if (FunctionType.enum_ExtensionTrim != m_eFunc)
            {
                // Any other function type reports success without showing the dialog or changing
                // the model.
                return true;
            }

            // 获取用户UI参数
            if (!GetUIParam())
            {
                // Any dialog result other than OK stops the run before anything is picked or
                // deleted.
                return false;
            }

            // 拾取基准面
            Face refFace = null;
            // Filled by whichever picking path PickRefFace chooses; used later with its inverse to
            // bring curves into the face's coordinate system.
            Transform faceTrans = null;
            // Rebars chosen by the user; every one of them is processed against the same boundary.
            IList<Rebar> seRebars = null;
            if(!PickRefFace(ref refFace, ref faceTrans, ref seRebars))
            {
                // A missing boundary or rebar selection ends the run with no model change.
                return false;
            }

            // 清空之前数据
            ClearExistedRebarInfos();

            // 处理一系列钢筋
            foreach (Rebar rebar in seRebars)
            {
                // 处理
                ProcessingOriginalRebar(rebar, refFace, faceTrans);
            }
            // 重新生成钢筋
            if (!CreatingNewRebars())
            {
                // Reached when CreatingNewRebars caught an exception, rolled back its transaction
                // and logged the message.
                return false;
            }
            // Also reached when no bar position produced curves, because CreatingNewRebars then
            // loops over an empty dictionary and commits nothing.
            return true;
        }

        /// <summary>
        /// Sends the pick to the face or reference-plane path according to m_RefFaceType and turns
        /// each path's failure signal into a false result.
        /// </summary>
        private bool PickRefFace(ref Face refFace, ref Transform faceTrans, ref IList<Rebar> seRebars)
        {
            if (EReferenceFaceType.eOneRebarFace == m_RefFaceType)
            {
                // 拾取基准面
                PickObjectReferenceFace(out refFace, out faceTrans, out seRebars);
                // PickObjectReferenceFace returns nothing, so failure is detected through null
                // outputs; an empty but non-null rebar list still passes this check.
                if (null == refFace || null == faceTrans || null == seRebars)
                {
                    return false;
                }
                
            }else if (!PickViewReferencePlane(out refFace, out faceTrans, out seRebars))
            {
                return false;
            }
            // Success means a boundary face, its transform and a rebar list are all set.
            return true;
        }
        /// <summary>
        /// UI界面读取参数
        /// </summary>
        /// <returns></returns>
        private bool GetUIParam()
        {
            // Modal dialog; the offset and boundary type are read only after it closes.
            ExtendTrimForm clsForm = new ExtendTrimForm();
            // 使用用OK关闭就是已经取值,现在只接受ok
            if (DialogResult.OK != clsForm.ShowDialog())
            {
                // Leaves m_dDistance and m_RefFaceType at their values from the previous run.
                return false;
            }

            // Read only after an OK result, so the form holds the values the user confirmed.
            ExtendTrimData clsExtendData = clsForm.GetExtendTrimData();
            // Stored for use by both the straight-curve and arc handlers.
            m_dDistance = clsExtendData.dToFaceLength;
            // Decides the picking path taken in PickRefFace.
            m_RefFaceType = clsExtendData.EFaceType;

            return true;
        }

        /// <summary>
        /// 选取作为参照面的Face,以拾取的钢筋为基准所在的面
        /// </summary>
        /// <param name="refFace"> 基准面</param>
        /// <param name="trans"> 基准面的转换</param>
        /// <param name="SelectedRebars"> 选取的钢筋</param>
        private void PickObjectReferenceFace(out Face refFace, out Transform trans, out IList<Rebar> SelectedRebars)
        {
            // 初始化
            refFace = null;
            // Out parameters are reset first so each early exit leaves nulls for the caller to
            // check.
            trans = null;
            // Stays null until PickRebars runs at the end of this method.
            SelectedRebars = null;

            // 拾取作为基础参考的Face
            CRevitMgr.GetInstance.StartTransaction();
            // The pick runs inside a transaction; any exception from it is caught below, so a
            // failed face pick does not stop the rebar pick that follows.
            try
            {
                // Returns the picked face and the transform that maps from its coordinate system
                // into the model.
                UISelections.GetInstance.PickRvtObject<Face>(out refFace, out trans, "请选择面作为延伸边界");
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                // The exception message is logged and the transaction rolled back; the rebar pick
                // still follows, and PickRefFace checks the null outputs afterwards.
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }
            // 拾取 钢筋
            SelectedRebars = PickRebars();
        }

        /// <summary>
        /// 选取视图参照平面  创建对应Face
        /// </summary>
        /// <param name="refFace"> 基准面</param>
        /// <param name="trans"> 基准面的转换</param>
        /// <param name="selectedRebars"> 选取的钢筋</param>
        private bool PickViewReferencePlane(out Face refFace, out Transform trans, out IList<Rebar> selectedRebars)
        {
            // 初始化
            trans = null;
            // All outputs start as null so every early false return leaves them unset.
            refFace = null;
            selectedRebars = null;
            // Picked plane; only its geometry is used to build the boundary face below.
            ReferencePlane pReferencePlane = null;
            // 拾取参照面
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // Picks the reference plane and its transform, which becomes faceTrans for curve
                // processing.
                UISelections.GetInstance.PickRvtObject<ReferencePlane>(out pReferencePlane, out trans, "请选择参考平面作为延伸边界");
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }

            // Fails before the rebar pick when the plane pick threw or returned nothing.
            if (null == pReferencePlane || null == trans)
            {
                return false;
            }

            // 拾取钢筋
            selectedRebars = PickRebars();
            // At least one rebar is needed because the first rebar's centerline places the
            // generated face.
            if(null == selectedRebars || selectedRebars.Count < 1)
            {
                return false;
            }

            // 3维起点
            IList<Curve> originalCurves = selectedRebars[0].GetCenterlineCurves(false, true, true);
            // A rebar without centerline curves cannot place the face.
            if (null == originalCurves || originalCurves.Count < 1)
            {
                return false;
            }
            // Start of the first centerline curve of the first rebar, taken with hooks and bend
            // radii suppressed (the two true flags) and no self-intersection adjustment.
            XYZ pt1View = originalCurves[0].GetEndPoint(0);

            // 参考平面 投影点
            Line line = Line.CreateUnbound(pReferencePlane.GetPlane().Origin, pReferencePlane.GetPlane().Normal);
            // vec runs from the point to its projection on the line through the plane origin along
            // the normal, so it is perpendicular to the normal and origin + vec stays in the
            // reference plane. Example: origin (0,0,0), normal (0,0,1), point (3,4,5) gives
            // projection (0,0,5), vec (-3,-4,0) and face centre (-3,-4,0).
            IntersectionResult clsResult = line.Project(pt1View);
            XYZ vec = clsResult.XYZPoint - pt1View;

            // 生成对应Face
            refFace = CRevitCreation.LBNewPlanarFaceByMakeLoop(pReferencePlane.GetPlane().Origin + vec, pReferencePlane.GetPlane().Normal, 1000000);
            // Fails when CRevitCreation could not build the planar face.
            if(null == refFace)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the user for the rebars to process; returns null when the pick throws.
        /// </summary>
        private IList<Rebar> PickRebars()
        {
            // Stays null if the pick throws, which callers treat as no selection.
            IList<Rebar> selectedRebars = null;
            // The rebars' transforms are received but not used by this method.
            IList<Transform> trans;
            // 拾取 钢筋
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // Multi-select pick of Rebar elements, wrapped in its own transaction.
                UISelections.GetInstance.PickRvtObjects<Rebar>(out selectedRebars, out trans, "请选择需要延伸裁剪的钢筋");
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                // Logs the message and rolls back, leaving selectedRebars null.
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }

            return selectedRebars;
        }
        /// <summary>
        /// 处理一根钢筋。
        /// 包括侦测起点弧，延伸打断，生成全新钢筋曲线并命名
        /// 并且区分弧齿钢筋，是否分离式钢筋，是否闭合式钢筋
        /// </summary>
        /// <param name="rebar"> 单个钢筋 </param>
        /// <param name="refFace"> 参考面 </param>
        /// <param name="faceTrans"> 参考面的坐标 </param>
        private void ProcessingOriginalRebar(Rebar rebar, Face refFace, Transform faceTrans)
        {
            // 获取钢筋的曲线
            IList<Curve> curves = rebar.GetCenterlineCurves(false, true, true);
            // Rebars whose centerline closes on itself (stirrup-like loops) are skipped and never
            // added to the dictionary, so they are left untouched.
            if (IsCurvesClosed(curves))
            {
                // 如果是闭合式钢筋，那么不参与该过程
                return;
            }

            // One template per rebar, shared by all its bar positions; each position that succeeds
            // adds one curve list to it.
            stCreateRebarInfo createRebarInfo = GetExistedRebarData(rebar);

            // 依次处理钢筋的曲线
            int iNumberOfBarPositions = rebar.NumberOfBarPositions;
            // Each position of a rebar set is handled on its own and may become a separate new
            // rebar.
            for (int i = 0; i < iNumberOfBarPositions; i++)
            {
                // Holds the merged start, middle and end curves when a handler succeeds.
                List<Curve> outresult = null;
                // 获取起止曲线 和 分界曲线
                List<Curve> startCurves = null;
                // Curves after the longest one; they move with the end point if it changes.
                List<Curve> endCurves = null;

                // 钢筋分布坐标
                Transform t = rebar.GetBarPositionTransform(i);

                // 将变换之后的曲线，参照体坐标系内也进行变换
                // 分离式钢筋貌似只会变换和旋转，还需要例证之前的猜测
                IList<Curve> curvesInBarPosCoor = TransformedCurves(curves, t);
                // Curves are moved to this bar position, then into the boundary face's coordinate
                // system with the inverse transform, so the intersection with refFace below is
                // done in face coordinates; the results are mapped back with faceTrans before
                // being stored.
                IList<Curve> curvesInFaceCoor = TransformedCurves(curvesInBarPosCoor, faceTrans.Inverse);
                // Splits the centerline into the curves before the longest one, the longest one
                // and the curves after it.
                Curve maxLenCurve = HandleRebarCenterLineCurves(curvesInFaceCoor, out startCurves, out endCurves);


                // 截取Face，并生成曲线
                Curve regeneratedCurve = null;
                IntersectionResultArray resultArray;
                // Intersects the bounded longest curve with the face to choose between keeping it
                // whole and cutting it.
                SetComparisonResult iRes = refFace.Intersect(maxLenCurve, out resultArray);
                // No hit: the curve is kept whole and the handlers below extend it toward the
                // face.
                if (SetComparisonResult.Disjoint == iRes)
                {
                    // Kept as is; HandleDisjointRebar or HandleDisJointArcRebar makes it unbounded
                    // to reach the face.
                    regeneratedCurve = maxLenCurve;
                }
                else if (SetComparisonResult.Overlap == iRes)
                {
                    // 寻找钢筋中线Curves的打断点，生成新结果
                    double dStartParam, dEndParam;
                    // Chooses the longest span between the curve's ends and the hit points.
                    TrimIntersectCurve(maxLenCurve, resultArray, out dStartParam, out dEndParam);
                    // Bounds the curve to that span and passes the neighbouring curves through
                    // CreateCurvesViaTransform using the moved end points. Any intersection result
                    // other than Disjoint or Overlap leaves regeneratedCurve null, and this
                    // position is skipped.
                    regeneratedCurve = RegenerateTrimmedRebarCurve(ref startCurves, ref endCurves, maxLenCurve, dStartParam, dEndParam);
                }

                // 处理非空曲线部分
                if (null != regeneratedCurve)
                {
                    // 判断arc是否和其他重合，如果相交区分特殊处理, arc段是弧齿钢筋的特点
                    if (regeneratedCurve as Arc != null)
                    {
                        // Arcs take a separate path because their ends are set in radians and hits
                        // may need to wrap around a full turn.
                        Arc arc = regeneratedCurve as Arc;
                        // On success the curves are mapped back from face coordinates to model
                        // coordinates and stored as one new bar.
                        if (HandleDisJointArcRebar(refFace, startCurves, endCurves, arc, out outresult))
                        {
                            // faceTrans undoes the earlier inverse transform.
                            IList<Curve> tranOutresult = TransformedCurves(outresult, faceTrans);
                            // Positions whose handler returned false add nothing.
                            createRebarInfo.listCurves.Add(tranOutresult);
                        }
                    }
                    else if (HandleDisjointRebar(refFace, startCurves, endCurves, regeneratedCurve, out outresult))
                    {
                        // Same mapping back to model coordinates as for the arc case.
                        IList<Curve> tranOutresult = TransformedCurves(outresult, faceTrans);
                        // Appended in bar-position order, so the curve lists follow the original
                        // positions.
                        createRebarInfo.listCurves.Add(tranOutresult);
                    }
                }
            }

            // 当钢筋需要等待创建，放入字典
            if (createRebarInfo.listCurves.Count > 0)
            {
                // Only rebars with at least one result are queued; CreatingNewRebars deletes only
                // queued rebars, so the others stay unchanged.
                m_preCreateRebarInfos.Add(rebar, createRebarInfo);
            }
        }

        /// <summary>
        /// 处理中线和参照面不相交又不包含的情况
        /// </summary>
        /// <param name="refFace"> 参考面 </param>
        /// <param name="startCurves"> 中线起点处的curves </param>
        /// <param name="endCurves"> 终点处的curves </param>
        /// <param name="MaxLenCurve"> 钢筋中线的curve </param>
        /// <param name="modifiedCurves"> 修改后的中线 </param>
        /// <returns></returns>
        private bool HandleDisjointRebar(Face refFace, 
            List<Curve> startCurves, List<Curve> endCurves, 
            Curve MaxLenCurve, out List<Curve> modifiedCurves)
        {
            // Always assigned so the caller gets a list even on failure.
            modifiedCurves = new List<Curve>();
            Curve trimCurve = null;
            // An unbound copy lets the face be found beyond the curve's current ends.
            Curve unboundCurve = MaxLenCurve.Clone();
            unboundCurve.MakeUnbound();
            // Original bounds, used to sort hits into start-side and end-side groups.
            double dStartParam = MaxLenCurve.GetEndParameter(0);
            double dEndParam = MaxLenCurve.GetEndParameter(1);

            // 判断钢筋曲线是否和Face相交  
            IntersectionResultArray resultArray;
            // Hits are found on the unbound curve, so a face lying beyond either end is reached.
            SetComparisonResult res = refFace.Intersect(unboundCurve, out resultArray);
            if (SetComparisonResult.Overlap == res)
            {
                // 如果相交 寻找一条Curve
                double dTmpStartParam = double.MinValue;
                double dTmpEndParam = double.MaxValue;
                foreach (IntersectionResult regeneratedResult in resultArray)
                {
                    XYZ xRegeneratedInterPoint = regeneratedResult.XYZPoint;
                    // Each hit point is projected back onto the unbound curve to get its
                    // parameter.
                    IntersectionResult clsRegeneratedResult = unboundCurve.Project(xRegeneratedInterPoint);
                    double dRegeneratedParam = clsRegeneratedResult.Parameter;
                    // Hits at or before the start (within 1e-06) form the start-side group; the
                    // nearest, i.e. largest, one is kept. Hits strictly inside the current span
                    // are ignored.
                    if (dRegeneratedParam - dStartParam <= 1e-06)
                    {
                        dTmpStartParam = dRegeneratedParam > dTmpStartParam ? dRegeneratedParam : dTmpStartParam;
                    }
                    else if (dEndParam - dRegeneratedParam <= 1e-06)
                    {
                        dTmpEndParam = dRegeneratedParam < dTmpEndParam ? dRegeneratedParam : dTmpEndParam;
                    }
                }

                // 修正新生成曲线的起止参数
                if (dTmpStartParam - double.MinValue > double.Epsilon)
                {
                    // Example: line parameters 0 to 10, start-side hit at -5, distance 2: the
                    // start becomes -3, so the bar grows to 2 short of the face.
                    dStartParam = dTmpStartParam + m_dDistance;
                    // The vector from the old start point to the new one is what the curves before
                    // the longest one are passed with.
                    XYZ moveVec = unboundCurve.Evaluate(dStartParam, false) - MaxLenCurve.GetEndPoint(0);
                    double dLen = moveVec.GetLength();
                    IList<Curve> Curves = CommonTools.CreateCurvesViaTransform(startCurves, dLen, moveVec);
                    startCurves = Curves as List<Curve>;
                }

                // Same for the end side. Example: end 10, hit at 15, distance 2: the end becomes
                // 13.
                if (double.MaxValue - dTmpEndParam > double.Epsilon)
                {
                    // Subtracting moves the end back from the face toward the start.
                    dEndParam = dTmpEndParam - m_dDistance;
                    XYZ moveVec = unboundCurve.Evaluate(dEndParam, false) - MaxLenCurve.GetEndPoint(1);
                    double dLen = moveVec.GetLength();
                    IList<Curve> Curves = CommonTools.CreateCurvesViaTransform(endCurves, dLen, moveVec);
                    endCurves = Curves as List<Curve>;
                }
                // An offset larger than the span reverses the bounds. Example: span 0 to 3 with
                // hits at both ends and distance 2 gives start 2 and end 1, so this position is
                // rejected.
                if (dEndParam < dStartParam)
                {
                    return false;
                }
                // 重新生成曲线
                unboundCurve.MakeBound(dStartParam, dEndParam);
                // The unbound copy is now bounded to the new range and becomes the middle curve.
                trimCurve = unboundCurve;
            }
            if (null == trimCurve)
            {
                return false;
            }

            // 合并
            modifiedCurves.AddRange(startCurves);
            modifiedCurves.Add(trimCurve);
            modifiedCurves.AddRange(endCurves);

            return true;
        }

        /// <summary>
        /// 处理弧齿钢筋中线和参照面不相交却不包含的情况
        /// </summary>
        /// <param name="refFace"> 参考面 </param>
        /// <param name="startCurves"> 中线起点处的curves </param>
        /// <param name="endCurves"> 终点处的curves </param>
        /// <param name="MaxLenCurve"> 钢筋中线的Arc的curve </param>
        /// <param name="modifiedCurves"> 修改后的中线 </param>
        /// <returns></returns>
        private bool HandleDisJointArcRebar(Face refFace, 
            List<Curve> startCurves, List<Curve> endCurves, 
            Arc MaxLenCurve, out List<Curve> modifiedCurves)
        {
            // Always assigned so the caller gets a list even on failure.
            modifiedCurves = new List<Curve>();
            if (null == MaxLenCurve)
            {
                return false;
            }

            Curve trimCurve = null;
            // Made unbound so the full circle can be intersected with the face.
            Curve unboundCurve = MaxLenCurve.Clone();
            unboundCurve.MakeUnbound();
            // Kept so the final range check and the end moves compare against the arc's original
            // bounds.
            double dOriginalStartParam = MaxLenCurve.GetEndParameter(0);
            double dOriginalEndParam = MaxLenCurve.GetEndParameter(1);
            double dStartParam = dOriginalStartParam;
            double dEndParam = dOriginalEndParam;


            // 寻找一条Curve
            // 判断钢筋曲线是否和Face相交  
            IntersectionResultArray resultArray;
            // Hits on the full circle are found even when they lie outside the arc's span.
            SetComparisonResult res = refFace.Intersect(unboundCurve, out resultArray);
            if (SetComparisonResult.Overlap == res)
            {
                // 偏移弧度
                double offParam = (m_dDistance / MaxLenCurve.Radius);

                // 相交的弧度
                IList<double> rawCurveParam = new List<double>();
                foreach (IntersectionResult regeneratedResult in resultArray)
                {
                    rawCurveParam.Add(regeneratedResult.Parameter);
                }
                // 升序一下
                rawCurveParam = rawCurveParam.OrderBy(d => d).ToList();

                int iRawCurveParamCount = rawCurveParam.Count;
                if (1 == iRawCurveParamCount)
                {
                    // 如果只有一个交点
                    double c = rawCurveParam[0];
                    // With a single hit, cS measures it against the start after going back one
                    // full turn (2π) in parameter, so a hit before the end (at a trimmed start) is
                    // taken one turn on first; whichever end the hit lies nearer becomes the
                    // one moved, and the offset in radians is added at the start or subtracted at
                    // the end.
                    if (c < dEndParam - 1e-06)
                    {
                        c += 2 * Math.PI;
                    }
                    double cS = c - 2 * Math.PI - dStartParam;
                    double cE = c - dEndParam;
                    // Example: arc 0 to π/2 with a hit at 3π/2: cS is -π/2 and cE is π, so the
                    // start moves to -π/2 plus the offset. With a hit at 3π/4 instead, cS is -5π/4
                    // and cE is π/4, so the end becomes 3π/4 minus the offset.
                    if (Math.Abs(cS) < cE)
                    {
                        dStartParam += cS + offParam;
                    }
                    else
                    {
                        dEndParam = c - offParam;
                    }
                }
                else
                {
                    // 如果有多个交点
                    double c = rawCurveParam[0];
                    // If even the smallest hit parameter lies at or past the arc's end (within
                    // 1e-06), all hits are on the far side of the arc's circle: the lowest one
                    // bounds the end and the highest, taken back one turn, bounds the start.
                    if (c > dEndParam - 1e-06)
                    {
                        // The lowest hit past the end bounds the end from the start side of that
                        // gap.
                        dEndParam = c - offParam;
                        c = rawCurveParam[iRawCurveParamCount - 1];
                        double cS = c - 2 * Math.PI - dStartParam;
                        // The highest hit, taken back one full turn, sets the new start before the
                        // original one.
                        dStartParam += cS + offParam;
                    }
                    else
                    {
                        // Hits inside the arc: the lowest bounds the start and the highest bounds
                        // the end. Example: hits at 0.2 and 1.2 with offset 0.1 give the range 0.3
                        // to 1.1.
                        dStartParam = c + offParam;
                        c = rawCurveParam[iRawCurveParamCount - 1];
                        dEndParam = c - offParam;
                    }
                }
                // 修改Arc起止点
                unboundCurve.MakeBound(dStartParam, dEndParam);
                // Bounded in place, so the same unbound copy becomes the new middle curve.
                trimCurve = unboundCurve;
            }

            if (null == trimCurve)
            {
                return false;
            }

            // A new range that lies entirely outside the original one is rejected.
            if (dStartParam > dOriginalEndParam || dEndParam < dOriginalStartParam)
            {
                return false;
            }

            // 如果截断后的参数和原本参数有差异，根据差异的间隔平移对应的曲线
            if (Math.Abs(dStartParam - dOriginalStartParam) > double.Epsilon)
            {
                // 获取移动向量，并平移直线
                XYZ aEnd = unboundCurve.Evaluate(dStartParam, false);
                // Vector from the original start point to the new start point; the curves before
                // the arc are passed through CreateCurvesViaTransform with it.
                XYZ moveVec = aEnd - MaxLenCurve.GetEndPoint(0);
                double dLen = moveVec.GetLength();
                IList<Curve> curves = CommonTools.CreateCurvesViaTransform(startCurves, dLen, moveVec);
                startCurves = curves as List<Curve>;
            }

            if (Math.Abs(dEndParam - dOriginalEndParam) > double.Epsilon)
            {
                // New end point, evaluated on the rebounded arc.
                XYZ aEnd = unboundCurve.Evaluate(dEndParam, false);
                XYZ moveVec = aEnd - MaxLenCurve.GetEndPoint(1);
                double dLen = moveVec.GetLength();
                IList<Curve> curves = CommonTools.CreateCurvesViaTransform(endCurves, dLen, moveVec);
                endCurves = curves as List<Curve>;
            }

            // 合并
            modifiedCurves.AddRange(startCurves);
            // unboundCurve was bounded above, so this adds the trimmed or extended arc.
            modifiedCurves.Add(unboundCurve);
            modifiedCurves.AddRange(endCurves);
            return true;
        }

        /// <summary>
        /// 处理打断点不同面导致曲线生成不同长度
        /// 以及需要对分界点处的curves进行移动的问题
        /// </summary>
        /// <param name="startCurves"> 起始曲线 </param>
        /// <param name="endCurves"> 终止曲线 </param>
        /// <param name="MaxLenCurve"> 最大的曲线 </param>
        /// <param name="dStartParam"> 起始的参数 </param>
        /// <param name="dEndParam"> 终止的参数 </param>
        /// <returns></returns>
        private Curve RegenerateTrimmedRebarCurve(ref List<Curve> startCurves, 
            ref List<Curve> endCurves, Curve MaxLenCurve,
            double dStartParam, double dEndParam)
        {
            // The clone keeps the source curve unchanged, so its original end points can still be
            // used to measure how far each end moved.
            Curve trimmedCurve = MaxLenCurve.Clone();
            // Parameters come from TrimIntersectCurve and lie within the original bounds.
            trimmedCurve.MakeBound(dStartParam, dEndParam);

            // 将分界点处的Curves平移生成新的Curves列表
            XYZ moveVec = MaxLenCurve.Evaluate(dStartParam, false) - MaxLenCurve.GetEndPoint(0);
            // Zero when the start did not move, as when the longest span already begins at the
            // curve's start.
            double dLen = moveVec.GetLength();
            // The start-side curves are replaced through the ref parameter so the caller sees the
            // moved set.
            IList<Curve> finalStartCurves = CommonTools.CreateCurvesViaTransform(startCurves, dLen, moveVec);

            // 替换
            startCurves = finalStartCurves as List<Curve>;

            // 将分界点处的Curves平移生成新的Curves列表
            moveVec = MaxLenCurve.Evaluate(dEndParam, false) - MaxLenCurve.GetEndPoint(1);
            // Movement of the end, found the same way as for the start.
            dLen = moveVec.GetLength();
            IList<Curve> finalEndCurves = CommonTools.CreateCurvesViaTransform(endCurves, dLen, moveVec);

            // 替换
            endCurves = finalEndCurves as List<Curve>;
            // The caller still runs this trimmed curve through HandleDisjointRebar, which moves
            // each end that touches the face by m_dDistance.
            return trimmedCurve;
        }

        /// <summary>
        /// 寻找钢筋中线Curves的打断点开始参数 和 终止参数
        /// </summary>
        /// <param name="MaxLenCurve"> 需要打断的曲线 </param>
        /// <param name="resultArray"> 需要打断的线和Face的交线列表 </param>
        /// <param name="dStartParam"> 打断点中最靠近起点的参数 </param>
        /// <param name="dEndParam"> 打断点中最靠近终点的参数 </param>
        private void TrimIntersectCurve(Curve MaxLenCurve, IntersectionResultArray resultArray, out double dStartParam, out double dEndParam)
        {
            // 初始化
            dStartParam = MaxLenCurve.GetEndParameter(0);
            // Both end parameters go into the list so the spans before the first hit and after the
            // last one are also candidates.
            dEndParam = MaxLenCurve.GetEndParameter(1);

            // 收集打断点
            IList<double> rawCurveParams = new List<double>();
            rawCurveParams.Add(dStartParam);
            rawCurveParams.Add(dEndParam);
            foreach (IntersectionResult result in resultArray)
            {
                rawCurveParams.Add(result.Parameter);
            }

            // 升序钢筋的打断点
            rawCurveParams = rawCurveParams.OrderBy(d => d).ToList();
            dStartParam = rawCurveParams[0];
            // The first gap is the starting candidate; the strict comparison below keeps the
            // earliest gap when lengths tie.
            dEndParam = rawCurveParams[1];

            // 寻找最长的线段
            double dMaxInterval = dEndParam - dStartParam;
            int iCount = rawCurveParams.Count;
            for (int i = 2; i < iCount; i++)
            {
                double dInterval = rawCurveParams[i] - rawCurveParams[i - 1];
                if (dMaxInterval < dInterval)
                {
                    dStartParam = rawCurveParams[i - 1];
                    dEndParam = rawCurveParams[i];
                    dMaxInterval = dInterval;
                }
            }
        }

        private bool CreatingNewRebars()
        {
            // 重新生成钢筋
            CRevitMgr.GetInstance.StartTransaction();
            // Deletions and creations share one transaction, so an exception rolls the whole batch
            // back.
            try
            {
                Rebar originalRebar = null;
                Document doc = null;
                IList<Rebar> rebars = new List<Rebar>();
                // Each queued original is handled in turn: delete it, then create one rebar per
                // stored curve list.
                foreach (KeyValuePair<Rebar, stCreateRebarInfo> pair in m_preCreateRebarInfos)
                {
                    originalRebar = pair.Key;
                    stCreateRebarInfo pCreataRebarInfo = pair.Value;

                    doc = originalRebar.Document;
                    // The original is deleted before its replacements are created; its type, hooks
                    // and host were already read into the template.
                    doc.Delete(originalRebar.Id);

                    foreach (IList<Curve> paCurves in pCreataRebarInfo.listCurves)
                    {
                        // Each curve list becomes one standalone rebar with the original's type,
                        // hooks, host, normal and hook orientations; the two flags reuse an
                        // existing shape where possible and do not create a new one.
                        Rebar newRebar = Rebar.CreateFromCurves(doc, RebarStyle.Standard, 
                            pCreataRebarInfo.barType,
                            pCreataRebarInfo.startHook, pCreataRebarInfo.endHook,
                            pCreataRebarInfo.host, pCreataRebarInfo.norm, paCurves, 
                            pCreataRebarInfo.startHookOrient, pCreataRebarInfo.endHookOrient, 
                            true, false);
                        // rebars builds up across all originals, so each ShowRebar call below
                        // passes every rebar created so far.
                        rebars.Add(newRebar);
                    }

                    // 将新钢筋设为可见
                    CRevitMgr.GetInstance.ShowRebar(rebars, true, true);
                }
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                // Rolls back and logs, and false makes RunMappingRebar report failure.
                CRevitMgr.GetInstance.RollBackTransaction();
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                return false;
            }
            return true;
        }

        private IList<Curve> TransformedCurves(IList<Curve> curves, Transform trans)
        {
            // A null input list gives a null result rather than an empty one.
            IList<Curve> tranCurves = null;
            if (null != curves)
            {
                tranCurves = new List<Curve>();
                // 变换体外坐标系
                foreach (Curve curve in curves)
                {
                    // CreateTransformed returns a new curve, so the input curves are left as they
                    // are.
                    tranCurves.Add(curve.CreateTransformed(trans));
                }
            }
            return tranCurves;
        }

        /// <summary>
        /// 判断钢筋中线是否是闭合式
        /// </summary>
        /// <param name="curves"> 钢筋中线 </param>
        /// <returns> 是否闭合 </returns>
        private bool IsCurvesClosed(IList<Curve> curves)
        {
            if (null != curves)
            {
                // 获取线的数量, 至少需要两条曲线才构成钢筋,如果只有一条曲线，避免0和c-1成为同一条曲线
                int iCount = curves.Count;
                // A single curve is never treated as closed, so its first and last curve are not
                // the same.
                if (iCount < 2)
                {
                    return false;
                }

                // 如果只有两条曲线，一条曲线有可能组成圆形，圆形在首末点重复不闭合，还有可能组成椭圆
                if (2 == iCount)
                {
                    // 直线钢筋只有两条曲线，曲线不重复，直线无需处理
                    if (curves[0] is Line || curves[1] is Line)
                    {
                        // A pair with a straight line is treated as open without comparing end
                        // points.
                        return false;
                    }
                }

                // 获取收尾曲线
                XYZ sPt = GetEndPoint(eEndPointType.eunm_StartPoint, curves[0]);
                // The start of the first curve is compared with the end of the last curve.
                XYZ ePt = GetEndPoint(eEndPointType.enum_EndPoint, curves[iCount - 1]);

                // 不带Arc钢筋的闭合判断，根据首尾的坐标确定
                if (null != sPt && null != ePt)
                {
                    // Matching end points within Revit's default tolerance mark the centerline as
                    // closed.
                    if (sPt.IsAlmostEqualTo(ePt))
                    {
                        return true;
                    }

                    // 根据曲线是否相交闭合，可解决只有两条曲线组成椭圆的钢筋判断
                    if (IsCurvesIntersected(curves[0], curves[iCount - 1]))
                    {
                        // First and last curves that meet in any way also count as closed, which
                        // covers two-curve loops whose end points do not coincide.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 判定曲线是否相交
        /// </summary>
        /// <param name="firstCurve"></param>
        /// <param name="secondCurve"></param>
        /// <returns></returns>
        private bool IsCurvesIntersected(Curve firstCurve, Curve secondCurve)
        {
            IntersectionResultArray resultArray;
            // Any result other than Disjoint, such as an overlap or a shared point, counts as
            // intersecting.
            SetComparisonResult result = firstCurve.Intersect(secondCurve, out resultArray);

            // 代表钢筋首尾两端有公共部分，那么不做考虑，本功能用来处理分割式钢筋，而不是闭合式钢筋
            if (SetComparisonResult.Disjoint != result)
            {
                return true;
            }

            return false;
        }

        private Curve HandleRebarCenterLineCurves(IList<Curve> curves,
            out List<Curve> startCurves, out List<Curve> endCurves)
        {
            // 找出最长曲线
            Curve maxLenCurve = null;
            startCurves = new List<Curve>();
            endCurves = new List<Curve>();

            // 一轮遍历，实现找到最长Curve 和 收集分界点以前和以后的曲线
            double dMaxLen = 0.0;
            // Index of the longest curve; the curves are split into start and end groups around
            // it.
            int iMaxLenIndex = 0;
            // First pass finds the longest curve; the second pass sorts the others around it.
            for (int curveIndex = 0; curveIndex < curves.Count; curveIndex++)
            {
                Curve curve = curves[curveIndex];
                // Strict comparison keeps the first curve when lengths tie; if every length is
                // zero, maxLenCurve stays null.
                if (curve.Length > dMaxLen)
                {
                    dMaxLen = curve.Length;
                    maxLenCurve = curve;
                    iMaxLenIndex = curveIndex;
                }
            }

            // 区分出，中线的起始Curve集 和 终止Curve集
            for (int curveIndex = 0; curveIndex < curves.Count; curveIndex++)
            {
                Curve curve = curves[curveIndex];
                // Example: lengths 2, 8, 8, 3 give index 1, the start group holds curve 0 and the
                // end group holds curves 2 and 3.
                if (curveIndex < iMaxLenIndex)
                {
                    startCurves.Add(curve);
                }
                else if (curveIndex > iMaxLenIndex)
                {
                    endCurves.Add(curve);
                }
            }
            return maxLenCurve;
        }

        /// <summary>
        /// 获取Curve的起点或终点,如果是Arc获取的是真正的端点，而不是从估算的方式，可以避免精度问题
        /// </summary>
        /// <param name="ePtType"> 起始点类型 </param>
        /// <param name="curve"> 钢筋中线曲线 </param>
        /// <returns> 起点或者 终点 </returns>
        private XYZ GetEndPoint(eEndPointType ePtType, Curve curve)
        {
            if (null != curve)
            {
                XYZ rstPt;

                // Tessellation is used here only to find the last point of non-arc curves and to
                // reject curves that yield fewer than two points.
                IList<XYZ> tessPts = curve.Tessellate();
                int tessPtsCount = tessPts.Count;
                if (tessPtsCount < 2)
                {
                    // Such curves give no end point, and IsCurvesClosed then treats the centerline
                    // as open.
                    return null;
                }

                Arc arc = curve as Arc;
                if (null != arc)
                {
                    if (eEndPointType.enum_EndPoint == ePtType)
                    {
                        // For arcs the exact end point is read instead of a tessellated one.
                        rstPt = arc.GetEndPoint(1);
                    }
                    else
                    {
                        rstPt = arc.GetEndPoint(0);
                    }
                }
                else
                {
                    if (eEndPointType.enum_EndPoint == ePtType)
                    {
                        // For non-arc curves the end is the last tessellated point and the start
                        // is the exact first end point.
                        rstPt = tessPts[tessPtsCount - 1];
                    }
                    else
                    {
                        rstPt = curve.GetEndPoint(0);
                    }
                }

                return rstPt;
            }
            return null;
        }

        private stCreateRebarInfo GetExistedRebarData(Rebar rebar)
        {
            // 获取原本钢筋的信息
            stCreateRebarInfo createRebarInfo = new stCreateRebarInfo();
            // Each lookup uses the rebar's own document; an element of another type becomes null
            // through the as casts.
            createRebarInfo.barType = rebar.Document.GetElement(rebar.GetTypeId()) as RebarBarType;
            createRebarInfo.startHook = rebar.Document.GetElement(rebar.GetHookTypeId(0)) as RebarHookType;
            createRebarInfo.endHook = rebar.Document.GetElement(rebar.GetHookTypeId(1)) as RebarHookType;
            createRebarInfo.host = rebar.Document.GetElement(rebar.GetHostId());
            // The normal is copied so the new rebars lie in the same plane orientation as the
            // original.
            createRebarInfo.norm = rebar.Normal;
            createRebarInfo.startHookOrient = rebar.GetHookOrientation(0);
            createRebarInfo.endHookOrient = rebar.GetHookOrientation(1);
            // Starts empty; ProcessingOriginalRebar adds one list per successful bar position.
            createRebarInfo.listCurves = new List<IList<Curve>>();

            return createRebarInfo;
        }

        private void ClearExistedRebarInfos()
        {
            // Created lazily on the first run.
            if (null == m_preCreateRebarInfos)
            {
                m_preCreateRebarInfos = new Dictionary<Rebar, stCreateRebarInfo>();
            }
            // Cleared before each run so rebars from an earlier run are not deleted or created
            // again.
            m_preCreateRebarInfos.Clear();
        }
    }
}
