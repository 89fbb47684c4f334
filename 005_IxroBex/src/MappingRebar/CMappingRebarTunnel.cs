/*
 * Runs tunnel reinforcement in Revit as a sequence of separate calls. The user picks host solids
 * and a planar face, traces lining curves in a temporary section view, and the code then computes
 * and creates longitudinal, ring and tie rebar. RunMappingRebar dispatches each call by
 * FunctionType, and Start must come first because it fills the host list, face reference,
 * reference plane and section that later steps read. The check step fills the shared m_TunnelData
 * in a fixed chain of stages, Execute turns that data into Rebar elements inside one outer
 * transaction, and ClearElements restores the old view, deletes temporary elements and resets the
 * fields between runs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using IxroBex.CommonClasses;
using CommonToolUnit;
using CreationUnit;
using RevitLog;
using RevitMgr;
using IxroBex.ShowDialog.Tunnel;


namespace IxroBex.MappingRebar
{
    /// <summary>
    /// 该类是给隧道配筋提供功能的类，该类以单例模式运行
    /// </summary>
    public class CMappingRebarTunnel : IMappingRebar
    {
        /// <summary>
        /// 隧道配筋对话框的对象
        /// </summary>
        private TunnelReinforcementForm m_FormTunnel = new TunnelReinforcementForm();

        /// <summary>
        /// 用户选择的上行模型线的ElementId数组，可能包括边
        /// </summary>
        private IList<ElementId> m_arrUpModelCurveIds = new List<ElementId>();
        /// <summary>
        /// Ids of the curves gathered for the second profile set, filled by the enum_Tunnel_Down_*
        /// steps with the E_LINESTYLE_YG style; TransModelCurves later reads it through
        /// CalcCyclicRefCurves.
        /// </summary>
        private IList<ElementId> m_arrDownModelCurveIds = new List<ElementId>();

        /// <summary>
        /// 模型线类型
        /// </summary>
        public enum eModelCurveSytle
        {
            /// <summary>
            /// 二衬
            /// </summary>
            E_LINESTYLE_EC,
            /// <summary>
            /// 仰拱
            /// </summary>
            E_LINESTYLE_YG,
            /// <summary>
            /// 异常模型线
            /// </summary>
            E_LINESTYLE_YC
        };

        /// <summary>
        /// 已经创建的钢筋的个数
        /// </summary>
        private int m_iCommitedRebarCount = 0;
        /// <summary>
        /// Running total of rebar created by all creation methods. The difference from
        /// m_iCommitedRebarCount is passed to CommitTransaction, and whenever that call returns
        /// true the committed count catches up. ClearElements does not reset either counter, so
        /// both keep growing across runs of the singleton.
        /// </summary>
        private int m_iCreatedRebarCount = 0;
        /// <summary>
        /// 隧道的剖面
        /// </summary>
        private ViewSection m_section;

        /// <summary>
        /// 切换视图前的视图
        /// </summary>
        private View m_OldView = null;

        /// <summary>
        /// 主体构件
        /// </summary>
        private IList<Element> m_listHostElements;

        /// <summary>
        /// 基准面参考
        /// </summary>
        private Reference m_PlanarFaceRef;

        /// <summary>
        /// 钢筋领域专用参考面
        /// </summary>
        private ReferencePlane m_ReferencePlane;

        /// <summary>
        /// 二衬模型线的类型
        /// </summary>
        private ElementId m_graStyleECId;

        /// <summary>
        /// 仰拱模型线的类型
        /// </summary>
        private ElementId m_graStyleYGId;

        /// <summary>
        /// 异常模型线的类型
        /// </summary>
        private ElementId m_graStyleYCId;

        /// <summary>
        /// 某次调用时的操作类型
        /// </summary>
        private FunctionType m_eFunc;

        /// <summary>
        /// 隧道配筋数据
        /// </summary>
        private CTunnelData m_TunnelData = new CTunnelData();

        /// <summary>
        /// 隧道配筋的单例对象
        /// </summary>
        private static CMappingRebarTunnel m_clsRebarTunnel = null;

        /// <summary>
        /// 调用入口函数
        /// </summary>
        /// <param name="eFunc">功能函数类型</param>
        /// <param name="pParam">参数</param>
        /// <returns>如果正确创建返回true，否则返回false</returns>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            // The function type is kept in a field before dispatch. Any value not matched below,
            // and enum_Cancel after its cleanup, falls through to return true.
            m_eFunc = eFunc;
            // 开始函隧道钢筋
            if (FunctionType.enum_Start == m_eFunc)
            {
                // Start returns false when the user cancels a dialog or pick or picks an invalid
                // host; the later steps assume it succeeded, because they use the hosts, face
                // reference and reference plane it stores.
                return StartTunnelRebar();
            }
            else if (FunctionType.enum_Tunnel_Up_Edge == m_eFunc)
            {
                // Edge mode: each picked edge becomes a new model curve drawn on the reference
                // plane, styled E_LINESTYLE_EC and added to the up list. These collection steps
                // always report success, even when nothing was picked.
                AddModelCurveIds(m_arrUpModelCurveIds, true, eModelCurveSytle.E_LINESTYLE_EC);
                return true;
            }
            else if (FunctionType.enum_Tunnel_Up_ModelCurve == m_eFunc)
            {
                // Curve mode: existing model curves are picked, restyled and added to the same up
                // list.
                AddModelCurveIds(m_arrUpModelCurveIds, false, eModelCurveSytle.E_LINESTYLE_EC);
                return true;
            }
            else if (FunctionType.enum_Tunnel_Down_Edge == m_eFunc)
            {
                // Same as the up edge step, but the new curves get the E_LINESTYLE_YG style and go
                // to the down list.
                AddModelCurveIds(m_arrDownModelCurveIds, true, eModelCurveSytle.E_LINESTYLE_YG);
                return true;
            }
            else if (FunctionType.enum_Tunnel_Down_ModelCurve == m_eFunc)
            {
                // Picked existing curves are restyled E_LINESTYLE_YG and added to the down list.
                AddModelCurveIds(m_arrDownModelCurveIds, false, eModelCurveSytle.E_LINESTYLE_YG);
                return true;
            }
            else if (FunctionType.enum_CheckRebarParamData == m_eFunc)
            {
                // The check result is the result of the whole computation chain, so a true here
                // also means m_TunnelData is ready for Execute.
                return CheckParamData();
            }
            else if (FunctionType.enum_Execute == m_eFunc)
            {
                // Execute builds rebar from the data left by the last successful check step and
                // then clears everything.
                return FinishRebar();
            }
            else if (FunctionType.enum_Cancel == m_eFunc)
            {
                // Cancel deletes the temporary section, reference planes and model curves and
                // switches back to the earlier view.
                ClearElements();
                CRevitMgr.SetModelPanelState(false);
            }
            return true;
        }

        /// <summary>
        /// 检查参数是否正确
        /// </summary>
        /// <returns>如果正确则返回true，否则返回false</returns>
        private bool CheckParamData()
        {
            // Checking and computing are one step: the check passes only if every stage of
            // CalcRebarData succeeds, and as a side effect the computed geometry stays in
            // m_TunnelData for FinishRebar.
            return CalcRebarData();
        }

        /// <summary>
        /// 开始隧道配筋
        /// </summary>
        /// <returns>如果开始成功返回true，否则返回false</returns>
        private bool StartTunnelRebar()
        {
            IList<Transform> listTransform = null;

            // Leftover state from an earlier run is removed before the dialog opens, so each start
            // begins with empty curve lists and a fresh form.
            ClearElements();

            // 弹出匹配钢筋参数对话框
            if (System.Windows.Forms.DialogResult.OK != m_FormTunnel.ShowDialog())
            {
                // Cancelling the parameter dialog ends the start step before any selection is
                // made.
                return false;
            }

            // 选择隧道主体
            if (!UISelections.GetInstance.PickRvtObjects<Element>(out m_listHostElements, out listTransform, "请选择隧道实体"))
            {
                // A cancelled host pick ends the start step; the transforms returned with the
                // hosts are not used here.
                return false;
            }

            // 判断选择的隧道实体的合法性
            if (null == m_listHostElements || 0 == m_listHostElements.Count)
            {
                TaskDialog.Show("Revit", "没有选择有效的钢筋主体");
                return false;
            }


            // 选择隧道剖面
            if (!UISelections.GetInstance.PickRvtReference<PlanarFace>(out m_PlanarFaceRef, "指定该实体上的一个平面(不能是弧面)", m_listHostElements))
            {
                // The face pick is limited to the chosen hosts; the stored reference is reused by
                // CalcLocalCoordinate to build the local frame.
                return false;
            }

            // The element owning the picked face must be a valid rebar host and must have a
            // LocationCurve, because the local frame and the base curves are both built from
            // location curves.
            Element pEle = CRevitMgr.GetInstance.GetElement(m_PlanarFaceRef);
            if (null == pEle)
            {
                return false;
            }

            if (!CommonTools.IsValidRebarHost(pEle))
            {
                TaskDialog.Show("Error", "当前选择的构件不是一个有效的钢筋实体");
                return false;
            }

            LocationCurve pLocCurve = pEle.Location as LocationCurve;
            if (null == pLocCurve)
            {
                TaskDialog.Show("Error", "当前构件不是线状构件");
                return false;
            }

            //选择完以后创建参考面板
            //钢筋领域专用参考面
            m_ReferencePlane = CRevitCreation.LBNewReferencePlane(m_PlanarFaceRef, "钢筋专用参考面");
            // The reference plane is created through the picked face; it is the work plane of the
            // section view and the sketch plane for model curves made from edges.
            if (null == m_ReferencePlane)
            {
                return false;
            }

            // The section is cut at the picked face and oriented with the direction of the view
            // that is active before the switch.
            View activeView = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView;

            //创建隧道切面
            m_section = CRevitCreation.LBNewViewSection(m_PlanarFaceRef, activeView.ViewDirection);
            if (null == m_section)
            {
                return false;
            }

            // The current view is remembered so ClearElements can switch back to it and then
            // delete the section.
            m_OldView = CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView;
            CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = m_section;

            // The section view's work plane is set to the plane of the reference plane created
            // above.
            CRevitMgr.GetInstance.SetCurViewWorkPlane(m_ReferencePlane.GetPlane());

            // The model panel is enabled here and disabled again by ClearElements, FinishRebar and
            // Cancel.
            CRevitMgr.SetModelPanelState(true);

            return true;
        }

        /// <summary>
        /// 完成隧道配筋
        /// </summary>
        /// <returns>如果创建成功返回true，否则返回false</returns>
        private bool FinishRebar()
        {
            DateTime time1 = System.DateTime.Now;
            // Rebar is created from the data computed by the check step; the count it returns is
            // ignored and FinishRebar always reports true.
            CreateTunnelRebar();
            //清除所有内容
            ClearElements();
            CRevitMgr.SetModelPanelState(false);
            DateTime time2 = System.DateTime.Now;
            TimeSpan span = time2 - time1;
            // The elapsed time is cut to its first eight characters, e.g. a span printed as
            // 00:00:12.3456789 becomes 00:00:12.
            string strTime = "创建完成,运行时间" + span.ToString().Substring(0, 8);
            return true;
        }

        /// <summary>
        /// 计算基线的曲线信息
        /// </summary>
        /// <returns>如果计算成功返回true，否则返回false</returns>
        public bool CalcRebarHostCurves()
        {
            // Both lists are rebuilt from scratch, so repeating the check does not add duplicate
            // base curves or frames.
            m_TunnelData.m_listRefBaseCurves.Clear();
            m_TunnelData.m_listlistLongitudinalTrans.Clear();

            // Location curves of every FamilyInstance host are gathered into one list, after
            // ChangeToArcOrLine splits each into pieces; hosts of other types are skipped.
            IList<Curve> listCurves = new List<Curve>();
            foreach (Element pEle in m_listHostElements)
            {
                FamilyInstance pInst = pEle as FamilyInstance;
                if (null == pInst)
                {
                    continue;
                }

                Transform tran = pInst.GetTransform();
                LocationCurve pLocCurve = pEle.Location as LocationCurve;
                if (null != pLocCurve)
                {
                    IList<Curve> listTempCurves = CommonToolUnit.CommonTools.ChangeToArcOrLine(pLocCurve.Curve);
                    foreach(Curve curve in listTempCurves)
                    {
                        listCurves.Add(curve);
                    }
                }
            }

            // The first curve is the one with an endpoint nearest to m_trans.Origin, which
            // CalcLocalCoordinate must already have set. Start points are tested before end points
            // with strict comparisons, so on a tie the curve is kept unreversed; if the nearest
            // point is an end point, the curve is reversed so the chain runs away from the origin.
            double dbStartDis;
            double dbEndDis;
            // 将曲线按照离局部开始位置的远近进行重排
            Curve firstCurve = null;
            bool bReversed = false;
            double dbMinDis = double.MaxValue;
            foreach (Curve curve in listCurves)
            {
                dbStartDis = CommonToolUnit.CommonTools.FindDistance(m_TunnelData.m_trans.Origin, curve.GetEndPoint(0));
                dbEndDis = CommonToolUnit.CommonTools.FindDistance(m_TunnelData.m_trans.Origin, curve.GetEndPoint(1));
                if (dbStartDis < dbMinDis)
                {
                    dbMinDis = dbStartDis;
                    firstCurve = curve;
                    bReversed = false;
                }
                if (dbEndDis < dbMinDis)
                {
                    dbMinDis = dbEndDis;
                    firstCurve = curve;
                    bReversed = true;
                }
            }

            if (null == firstCurve)
            {
                // No usable location curve among the hosts fails the check.
                return false;
            }

            // The chosen curve is moved to the front so GetLinkedCurves starts its first chain
            // with it.
            listCurves.Remove(firstCurve);
            if (bReversed)
            {
                firstCurve = firstCurve.CreateReversed();
            }
            listCurves.Insert(0, firstCurve);

            IList<IList<Curve>> listlistCurves = CommonToolUnit.CommonTools.GetLinkedCurves(listCurves);
            if (null == listlistCurves || 0 == listlistCurves.Count)
            {
                // Finding no linked chain still counts as success, leaving the base curve and
                // frame lists empty; later steps then lay no rings and give the longitudinal bars
                // no segments.
                return true;
            }

            // Only the first linked chain is used as the tunnel baseline; any further chains are
            // ignored.
            IList<Curve> listTempBaseCurves = listlistCurves[0];// 简化分析，暂时让用户选一条回路
            for (int i = 0; i < listTempBaseCurves.Count; i++)
            {
                Curve curve = listTempBaseCurves[i];
                m_TunnelData.m_listRefBaseCurves.Add(curve);

                // Each base curve gets its own frame list: start and end frames for a line, plus a
                // midpoint frame for an arc. GetBaseLines later maps a longitudinal point through
                // these frames to rebuild a line or a three-point arc.
                List<Transform> listTran = new List<Transform>();
                //对于首尾的，添加保护层偏移
                double dbParamBegin = 0;
                // The cover is applied only at the two ends of the whole chain: on the first curve
                // the start parameter moves in by cover/length, e.g. cover 0.1 on a curve of
                // length 10 gives 0.01; on the last curve the end parameter becomes 1 -
                // cover/length.
                if (0 == i)
                {
                    dbParamBegin = m_TunnelData.m_dbCoverDistance / curve.Length;
                }
                listTran.Add(GetTransform(curve, dbParamBegin, m_TunnelData.m_xyzNormal));

                double dbParamEnd = 1.0;
                if (listTempBaseCurves.Count - 1 == i)
                {
                    dbParamEnd = dbParamEnd - m_TunnelData.m_dbCoverDistance / curve.Length;
                }
                listTran.Add(GetTransform(curve, dbParamEnd, m_TunnelData.m_xyzNormal));
                // The arc's midpoint frame comes third, matching the end0, end1, point-on-arc
                // order that Arc.Create receives in GetBaseLines.
                if (null != (curve as Arc))
                {
                    listTran.Add(GetTransform(curve, 0.5, m_TunnelData.m_xyzNormal));
                }

                m_TunnelData.m_listlistLongitudinalTrans.Add(listTran);
            }

            return true;
        }

        /// <summary>
        /// 清除所有的选择过程中的临时元素
        /// </summary>
        public void ClearElements()
        {
            // 回到原来视图
            if (null != m_OldView && m_OldView.IsValidObject)
            {
                // The old view is reactivated first because the section is deleted below only when
                // it is not the active view. m_OldView is cleared here only when its element can
                // still be found.
                Element pEle = CRevitMgr.GetInstance.GetElement(m_OldView.Id);
                if (null != pEle)
                {
                    View oldView = pEle as View;
                    if (null != oldView)
                    {
                        CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = oldView;
                    }
                    m_OldView = null;
                }
            }

            // All deletions share one transaction; any exception is logged and the transaction
            // rolled back, but the fields below are reset anyway.
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                //清除上行模型线
                CRevitMgr.GetInstance.DelElements(m_arrUpModelCurveIds);
                //清除下行模型线
                CRevitMgr.GetInstance.DelElements(m_arrDownModelCurveIds);
                //清除剖面
                if (null != m_section &&
                    CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView != m_section)
                {
                    // While the section is still the active view it is not deleted.
                    CRevitMgr.GetInstance.DelElement(m_section.Id);
                }
                //清除参考平面
                ElementClassFilter filter = new ElementClassFilter(typeof(ReferencePlane));
                // Every reference plane in the document whose name equals either of the manager's
                // two reference names is deleted, not just the one created by this run.
                var col = new FilteredElementCollector(CRevitMgr.GetInstance.GetRvtDoc());
                IList<Element> listelements = col.WherePasses(filter).ToElements();
                foreach (Element pEle in listelements)
                {
                    ReferencePlane pPlane = pEle as ReferencePlane;
                    if (null != pPlane)
                    {
                        if (pPlane.Name == CRevitMgr.GetInstance.RebarReferenceName ||
                            pPlane.Name == CRevitMgr.GetInstance.LocalReferenceName)
                        {
                            CRevitMgr.GetInstance.DelElement(pPlane.Id);
                        }
                    }
                }

                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }

            // The state is reset whether or not the deletions were committed.
            m_arrUpModelCurveIds.Clear();
            m_arrDownModelCurveIds.Clear();
            m_section = null;
            m_OldView = null;
            m_ReferencePlane = null;
            m_listHostElements = null;
            m_PlanarFaceRef = null;
            m_TunnelData.Init();
            if (null != m_FormTunnel)
            {
                // The dialog is disposed and replaced, so the next Start shows a new form
                // instance.
                m_FormTunnel.Dispose();
                m_FormTunnel = new TunnelReinforcementForm();
            }
            CRevitMgr.SetModelPanelState(false);
        }

        /// <summary>
        /// 计算保护层
        /// </summary>
        /// <returns>如果计算成功返回true，否则返回false</returns>
        public bool CalcCoverDistance()
        {
            // The cover is taken from the first host whose common cover distance is not zero; if
            // every host reports zero the cover is 0. The method always returns true.
            double dbOutSideCover = 0;
            foreach (Element pEle in m_listHostElements)
            {
                double dbCoverDistance = CommonTools.GetCommonCoverDistance(pEle);
                if (Math.Abs(dbCoverDistance) >= double.Epsilon)
                {
                    dbOutSideCover = dbCoverDistance;
                    break;
                }
            }
            m_TunnelData.m_dbCoverDistance = dbOutSideCover;
            return true;
        }

        /// <summary>
        /// 计算全部钢筋数据
        /// </summary>
        /// <returns>如果创建成功返回true，否则返回false</returns>
        public bool CalcRebarData()
        {
            // Init resets the shared data first. The stages must run in this order because each
            // reads earlier results: the local frame is needed by the base curves and by
            // TransModelCurves, the ring transforms need the base curves, and the longitudinal
            // points and tie lines need the ring profiles.
            m_TunnelData.Init();
            // 计算保护层
            if (!CalcCoverDistance())
            {
                return false;
            }

            // 计算局部坐标
            if (!CalcLocalCoordinate())
            {
                return false;
            }

            // 计算所有基线
            if (!CalcRebarHostCurves())
            {
                return false;
            }

            // 计算环筋参考背景曲线
            if (!CalcCyclicRefCurves())
            {
                return false;
            }

            // 计算环筋转换矩阵
            CalcCyclicTransforms();

            // 计算纵筋定位点
            if (!CalcLongitudinalPositions())
            {
                return false;
            }

            // 计算箍筋原始位置直线
            if (!CalcHookOriginLines())
            {
                return false;
            }

            // AddOtherRebar runs last, so the joining lines it appends to a ring profile affect
            // only ring creation, not the longitudinal points or tie lines computed above.
            AddOtherRebar();
            return true;
        }

        /// <summary>
        /// 增加在需要计算之外的钢筋
        /// </summary>
        public void AddOtherRebar()
        {
            // Only with node type eNode_TypeSecond: two straight lines join the WCECZXZJ and
            // NCECZXZJ profiles, one between their start points and one between their end points,
            // and both are appended to the WCECZXZJ profile so its rings close into one outline.
            // The dictionary indexer needs both keys present.
            if (ENodeType.eNode_TypeSecond == m_FormTunnel.GetNodeType())
            {
                // 由于节点类型为强制连接，需要创建为与节点水平的连接
                CCurveInfo pNCcur = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_WCECZXZJ];
                CCurveInfo pNLcur = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_NCECZXZJ];
                if (null != pNCcur && null != pNLcur &&
                    null != pNCcur.m_listCurves && null != pNLcur.m_listCurves &&
                    pNCcur.m_listCurves.Count >= 1 && pNLcur.m_listCurves.Count >= 1)
                {
                    // line1 runs from the start of the NCECZXZJ profile to the start of the
                    // WCECZXZJ profile, and line2 from the end of the WCECZXZJ profile to the end
                    // of the NCECZXZJ profile.
                    XYZ xyzPt1 = pNCcur.m_listCurves[0].GetEndPoint(0);
                    XYZ xyzPt2 = pNLcur.m_listCurves[0].GetEndPoint(0);
                    Line line1 = Line.CreateBound(xyzPt2, xyzPt1);

                    xyzPt1 = pNCcur.m_listCurves[pNCcur.m_listCurves.Count - 1].GetEndPoint(1);
                    xyzPt2 = pNLcur.m_listCurves[pNLcur.m_listCurves.Count - 1].GetEndPoint(1);
                    Line line2 = Line.CreateBound(xyzPt1, xyzPt2);
                    pNCcur.m_listCurves.Add(line1);
                    pNCcur.m_listCurves.Add(line2);
                }
            }
        }

        /// <summary>
        /// 获取箍筋的原始位置直线集合
        /// </summary>
        /// <param name="etype1">外侧钢筋类型</param>
        /// <param name="etype2">内侧钢筋类型</param>
        /// <returns>返回箍筋直线集合</returns>
        public IList<Curve> GetHookLines(ERebarCategory etype1, ERebarCategory etype2)
        {
            // The point lists come from CalcLongitudinalPositions and the reference curves from
            // the offset profiles written just before in CalcHookOriginLines, so both must exist
            // for the two categories.
            IList<XYZ> listFirstPos = m_TunnelData.m_dicLongitudinalData[etype1].m_listPts;
            IList<XYZ> listSecondPos = m_TunnelData.m_dicLongitudinalData[etype2].m_listPts;

            IList<Curve> listfirstCur = m_TunnelData.m_dicHookRefData[etype1].m_listCurves;
            IList<Curve> listsecondCur = m_TunnelData.m_dicHookRefData[etype2].m_listCurves;

            stRebarPtyParam stFirstPara = m_FormTunnel.GetRebarUIParaByCategory(etype1);
            stRebarPtyParam stSecondPara = m_FormTunnel.GetRebarUIParaByCategory(etype2);

            // The larger of the two bar diameters is the offset applied to each pair line before
            // projection, passed with a negative sign.
            double dbMax = Math.Max(stFirstPara.m_rebarBartype.BarDiameter, stSecondPara.m_rebarBartype.BarDiameter);

            IList<Curve> listRet = new List<Curve>();
            int i = 0;
            int j = 0;
            int cntFirst = listFirstPos.Count;
            int cntSecond = listSecondPos.Count;

            int k = i;
            int l = j;
            // Points of the two lists are paired in order and pairing stops when either list runs
            // out, so at most min(count1, count2) tie lines are produced.
            for (; i < cntFirst && j < cntSecond; ++i, ++j)
            {
                // With unequal counts the longer list gets a look-ahead: k or l points one past
                // the current index on the longer side, while the shorter side stays put.
                if (cntFirst != cntSecond)
                {
                    if (cntFirst > cntSecond)
                    {
                        k = i + 1;
                        l = j;
                    }
                    else
                    {
                        k = i;
                        l = j + 1;
                    }
                    // The pair slides forward on the longer list as long as the next point there
                    // is at least as close to the current partner. Example with three first points
                    // and two second points: if f1 is nearer s0 than f0 is, i moves to 1; if f2 is
                    // not nearer, the loop stops and f1 pairs with s0.
                    while (k < cntFirst && l < cntSecond)
                    {
                        double dbDistance1 = CommonTools.FindDistance(listFirstPos[i], listSecondPos[j]);
                        double dbDistance2 = CommonTools.FindDistance(listFirstPos[k], listSecondPos[l]);
                        if (dbDistance1 < dbDistance2)
                        {
                            break;
                        }
                        i = k;
                        j = l;
                        if (cntFirst > cntSecond)
                        {
                            k++;
                        }
                        else
                        {
                            l++;
                        }
                    }
                }
                Curve curve = null;
                // A pair whose projections fail adds no line, so the result can have fewer lines
                // than pairs.
                if (CalcProjectPt(listFirstPos[i], listSecondPos[j], listfirstCur, listsecondCur, -dbMax, out curve))
                {
                    listRet.Add(curve);
                }
            }
            return listRet;
        }

        /// <summary>
        /// 计算某点沿某方向上的面上的投影点
        /// </summary>
        /// <param name="xyzFirst">空间上第一个点</param>
        /// <param name="xyzSecond">空间上第二个点</param>
        /// <param name="listFirst">在线的建模方向上关于纵筋所依附曲线</param>
        /// <param name="listSecond">在线的建模方向上关于纵筋导向曲线</param>
        /// <param name="dbOffset">偏移</param>
        /// <param name="curve">输出点</param>
        /// <returns>投影点是否存在 </returns>
        private bool CalcProjectPt(XYZ xyzFirst, XYZ xyzSecond, IList<Curve> listFirst, IList<Curve> listSecond, double dbOffset, out Curve curve)
        {
            curve = null;
            // The pair line is offset sideways by dbOffset along m_xyzNormal, and its shifted
            // endpoints become the points from which intersections are searched.
            Line xyzLine = Line.CreateBound(xyzFirst, xyzSecond);
            // 先采用偏移的方式（因为Offset是沿着曲线本方向规划）可以沿着弧的切线方向
            Curve curveOffset = xyzLine.CreateOffset(dbOffset, m_TunnelData.m_xyzNormal);
            xyzFirst = curveOffset.GetEndPoint(0);
            xyzSecond = curveOffset.GetEndPoint(1);

            // 用两个方向进行投影计算
            XYZ xyzInterFirst1 = null;
            XYZ xyzInterFirst2 = null;
            Line line = Line.CreateUnbound(xyzFirst, xyzFirst - xyzSecond);

            // From the shifted first point, lines are cast in the two opposite directions and
            // intersected with listFirst; the result with the smaller distance is kept. A null
            // point means nothing was hit and the projection fails.
            double dbDistance = CalcProjectPt(line, listFirst, out xyzInterFirst1);
            Line line2 = Line.CreateUnbound(xyzFirst, xyzSecond - xyzFirst);
            double dbDistance2 = CalcProjectPt(line2, listFirst, out xyzInterFirst2);
            if (dbDistance > dbDistance2)
            {
                xyzInterFirst1 = xyzInterFirst2;
            }
            if (null == xyzInterFirst1)
            {
                return false;
            }

            XYZ xyzInterSecond1 = null;
            XYZ xyzInterSecond2 = null;

            // The same search from the shifted second point against listSecond gives the other end
            // of the tie line.
            line = Line.CreateUnbound(xyzSecond, xyzSecond - xyzFirst);
            dbDistance = CalcProjectPt(line, listSecond, out xyzInterSecond1);

            line2 = Line.CreateUnbound(xyzSecond, xyzFirst - xyzSecond);
            dbDistance2 = CalcProjectPt(line2, listSecond, out xyzInterSecond2);

            if (dbDistance > dbDistance2)
            {
                xyzInterSecond1 = xyzInterSecond2;
            }
            if (null == xyzInterSecond1)
            {
                return false;
            }

            // The tie line runs between the two hit points, one on each reference profile.
            curve = Line.CreateBound(xyzInterFirst1, xyzInterSecond1);

            return true;
        }

        /// <summary>
        /// 计算某点所关联四条线之间的投影关系
        /// </summary>
        /// <param name="l">投影方向</param>
        /// <param name="listCurves">投影曲线集合</param>
        /// <param name="xyzPt">投影点</param>
        /// <returns>投影的距离</returns>
        private double CalcProjectPt(Line l, IList<Curve> listCurves, out XYZ xyzPt)
        {
            // Every curve is intersected with the line and the hit nearest the line origin wins;
            // with no hit the method returns double.MaxValue and a null point, so callers test the
            // point or compare distances.
            double dbRetDistance = double.MaxValue;
            xyzPt = null;

            IntersectionResultArray results = null;
            foreach (Curve curve in listCurves)
            {
                var setRes = curve.Intersect(l, out results);
                // Curve.Intersect reports crossing curves as SetComparisonResult.Overlap and fills
                // the results array; other outcomes add no candidates.
                if (SetComparisonResult.Overlap == setRes)
                {
                    foreach (IntersectionResult res in results)
                    {
                        double dbDis = CommonTools.FindDistance(l.Origin, res.XYZPoint);
                        if (dbRetDistance > dbDis)
                        {
                            xyzPt = res.XYZPoint;
                            dbRetDistance = dbDis;
                        }
                    }
                }
            }

            return dbRetDistance;
        }

        /// <summary>
        /// 计算箍筋原始位置直线
        /// </summary>
        /// <returns>如果计算成功返回true，否则返回false</returns>
        public bool CalcHookOriginLines()
        {
            // Cleared first so repeated checks do not append to old tie lines.
            m_TunnelData.m_listHookCurves.Clear();
            // 将环筋背景曲线向外偏移一个箍筋钢筋半径
            stRebarPtyParam stCyclicPara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_HXZJ);
            stRebarPtyParam stTiePara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_LGJ);

            // The ring bar diameter is read here through the REBAR_BAR_DIAMETER parameter and
            // below through BarDiameter. The shift is half their sum along local X, e.g. ring 0.08
            // and tie 0.04 give 0.06.
            Parameter pPara = stCyclicPara.m_rebarBartype.get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER);
            Transform trans = Transform.CreateTranslation(new XYZ((pPara.AsDouble() + stTiePara.m_rebarBartype.BarDiameter) / 2, 0, 0));

            foreach (KeyValuePair<ERebarCategory, CCurveInfo> pair in m_TunnelData.m_dicCyclicData)
            {
                // The hook reference curves are the ring profiles pushed out by half a ring bar
                // diameter plus a full tie bar diameter. Profiles that are not marked
                // outer are offset the other way.
                double dbOffset = stCyclicPara.m_rebarBartype.BarDiameter / 2 + stTiePara.m_rebarBartype.BarDiameter;
                if (!pair.Value.m_bIsOut)
                {
                    dbOffset *= -1;
                }
                // The offset profile is written into the list held by m_dicHookRefData under the
                // same key, so that dictionary must hold an entry for every key of
                // m_dicCyclicData. For example, ring 0.08 and tie 0.04 give an offset of 0.08,
                // negated for profiles not marked outer.
                CommonTools.GetOffsetPoly(pair.Value.m_listCurves, dbOffset, m_TunnelData.m_xyzNormal, m_TunnelData.m_dicHookRefData[pair.Key].m_listCurves);
            }

            // Tie lines are built once between the WCECZXZJ and NCECZXZJ point sets and once
            // between the WCYGZXZJ and NCYGZXZJ sets, then merged into one list.
            IList<Curve> listCurves = GetHookLines(ERebarCategory.eCategory_WCECZXZJ, ERebarCategory.eCategory_NCECZXZJ);
            IList<Curve> listTempCurves = GetHookLines(ERebarCategory.eCategory_WCYGZXZJ, ERebarCategory.eCategory_NCYGZXZJ);
            foreach (Curve curve in listTempCurves)
            {
                listCurves.Add(curve);
            }
            // 将箍筋沿着X轴方向上平移一个钢筋半径
            foreach (Curve curve in listCurves)
            {
                // Tie lines are shifted along local X by half the sum of the ring and tie bar
                // diameters, so they sit beside the ring bars.
                m_TunnelData.m_listHookCurves.Add(curve.CreateTransformed(trans));
            }
            return true;
        }

        /// <summary>
        /// 计算环筋的转换矩阵
        /// </summary>
        public void CalcCyclicTransforms()
        {
            m_TunnelData.m_listCyclicTransforms.Clear();

            stRebarPtyParam stCyclicPara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_HXZJ);
            stRebarPtyParam stCyclicLayoutPara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_HXZJ);
            // The layout value is a spacing, or with eLayout_TopNumSpace a count that is turned
            // into a spacing: a total length of 120 with a count of 12 gives 10.
            double dVectionDistance = stCyclicLayoutPara.m_dLayoutValue;
            double dbTotalLength = CommonTools.GetLength(m_TunnelData.m_listRefBaseCurves, true);
            if (ERebarLayoutType.eLayout_TopNumSpace == stCyclicLayoutPara.m_eLayoutType)
            {
                dVectionDistance = dbTotalLength / dVectionDistance;
            }
            // The end margin is cover plus half the ring bar diameter, divided by sc_fMMToFeet to
            // match the units of the loop parameter.
            double dbOffset = m_TunnelData.m_dbCoverDistance + stCyclicPara.m_rebarBartype.BarDiameter / 2;

            double dbEndLength = dbOffset / CCommonFunc.sc_fMMToFeet;
            // Example: total 100, end margin 5 and spacing 10 give parameters 5, 15, … 85; 95
            // fails the strict test against 100 - 5, so nine rings are laid.
            double dbParameter = dbEndLength;
            // Rings are placed from dbEndLength up to, but excluding, the total length minus
            // dbEndLength. A zero step would never advance this loop, so it lays no ring.
            while(0 < dVectionDistance && dbParameter < dbTotalLength - dbEndLength)
            {
                Transform tran = GetTransform(m_TunnelData.m_listRefBaseCurves, dbParameter, false, dbEndLength);
                // A null frame, returned when the parameter falls past the curves or on a curve
                // shorter than twice the margin, lays no ring at that position.
                if (null != tran)
                {
                    m_TunnelData.m_listCyclicTransforms.Add(tran);
                }
                dbParameter += dVectionDistance;
            }
        }

        /// <summary>
        /// 计算环筋参考背景曲线
        /// </summary>
        /// <returns>如果计算成功返回true，否则返回false</returns>
        public bool CalcCyclicRefCurves()
        {
            // The four ring profiles are cleared and refilled; the dictionary must already hold
            // all four keys, because its indexer throws for a missing key.
            CCurveInfo curveInfoWCEC = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_WCECZXZJ];
            CCurveInfo curveInfoNCEC = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_NCECZXZJ];

            CCurveInfo curveInfoWCYG = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_WCYGZXZJ];
            CCurveInfo curveInfoNCYG = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_NCYGZXZJ];

            curveInfoWCEC.m_listCurves.Clear();
            curveInfoNCEC.m_listCurves.Clear();

            curveInfoNCYG.m_listCurves.Clear();
            curveInfoWCYG.m_listCurves.Clear();

            // TransModelCurves splits each picked set into an outer and an inner chain in the
            // local frame. For the second set the outputs are taken in swapped order: its outer
            // chain becomes listYGinnerCurves and its inner chain listYGholeCurves.
            IList<Curve> listECholeCurves = null;
            IList<Curve> listECinnerCurves = null;
            IList<Curve> listYGholeCurves = null;
            IList<Curve> listYGinnerCurves = null;

            // 将模型线转换为局部坐标系下的曲线
            if (!TransModelCurves(m_arrUpModelCurveIds, out listECholeCurves, out listECinnerCurves))
            {
                // Failure of the up set conversion, including the user choosing to fix bad curves,
                // fails the whole check.
                return false;
            }

            if (!TransModelCurves(m_arrDownModelCurveIds, out listYGinnerCurves, out listYGholeCurves))
            {
                return false;
            }

            // The check fails only when both sets are incomplete; if just one set has both chains,
            // the other set's profiles stay empty and later steps lay no bars from them.
            if ((0 == listECholeCurves.Count || 0 == listECinnerCurves.Count) &&
                (0 == listYGholeCurves.Count || 0 == listYGinnerCurves.Count))
            {
                TaskDialog.Show("Revit", "二衬和仰拱模型线都不全");
                return false;
            }

            // All four profiles use the eCategory_HXZJ bar diameter. listECholeCurves and
            // listYGinnerCurves move by -(cover + d/2) and the other two by +(cover + d/2); with
            // cover 0.1 and d 0.08 that is 0.14.
            stRebarPtyParam stECPara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_HXZJ);
            CommonTools.GetOffsetPoly(listECholeCurves, -m_TunnelData.m_dbCoverDistance - stECPara.m_rebarBartype.BarDiameter / 2, m_TunnelData.m_xyzNormal, curveInfoWCEC.m_listCurves);
            CommonTools.GetOffsetPoly(listECinnerCurves, m_TunnelData.m_dbCoverDistance + stECPara.m_rebarBartype.BarDiameter / 2, m_TunnelData.m_xyzNormal, curveInfoNCEC.m_listCurves);

            CommonTools.GetOffsetPoly(listYGholeCurves, m_TunnelData.m_dbCoverDistance + stECPara.m_rebarBartype.BarDiameter / 2, m_TunnelData.m_xyzNormal, curveInfoNCYG.m_listCurves);
            CommonTools.GetOffsetPoly(listYGinnerCurves, -m_TunnelData.m_dbCoverDistance - stECPara.m_rebarBartype.BarDiameter / 2, m_TunnelData.m_xyzNormal, curveInfoWCYG.m_listCurves);

            return true;
        }

        /// <summary>
        /// 函数用于获取曲线法向
        /// </summary>
        /// <param name="listCurves">曲线集合</param>
        /// <returns>返回曲线法向</returns>
        public XYZ getNormal(IList<Curve> listCurves)
        {
            // An empty list yields BasisX. Otherwise the first arc's normal is returned, or, with
            // no arc, the chord vector of the first curve, which is not normalized and has the
            // chord's length.
            if (0 == listCurves.Count)
            {
                return XYZ.BasisX;
            }
            foreach (Curve curve in listCurves)
            {
                Arc arc = curve as Arc;
                if (null != arc)
                {
                    return arc.Normal;
                }
            }
            return listCurves[0].GetEndPoint(1) - listCurves[0].GetEndPoint(0);
        }

        /// <summary>
        /// 向内部获取纵筋之间的距离，一定为正
        /// </summary>
        /// <param name="etype1">外侧钢筋类型</param>
        /// <param name="etype2">内侧钢筋类型</param>
        /// <returns>返回纵筋最终中心线和定位线之间的距离</returns>
        public double GetRebarOffset(ERebarCategory etype1, ERebarCategory etype2)
        {
            stRebarPtyParam stFirstPara = m_FormTunnel.GetRebarUIParaByCategory(etype1);
            stRebarPtyParam stSecondPara = m_FormTunnel.GetRebarUIParaByCategory(etype2);
            // Half the sum of the two diameters, the centre spacing of two bars that touch: 0.08
            // and 0.04 give 0.06.
            return (stFirstPara.m_rebarBartype.BarDiameter + stSecondPara.m_rebarBartype.BarDiameter) / 2;
        }

        /// <summary>
        /// 计算纵筋的位置
        /// </summary>
        /// <returns>如果纵筋的位置计算成功返回true，否则返回false</returns>
        public bool CalcLongitudinalPositions()
        {
            // Points are laid directly only for the two outer keys, WCECZXZJ and WCYGZXZJ; the
            // inner point sets are derived from them below.
            foreach (KeyValuePair<ERebarCategory, CCurveInfo> pair in m_TunnelData.m_dicCyclicData)
            {
                if (ERebarCategory.eCategory_WCECZXZJ != pair.Key && ERebarCategory.eCategory_WCYGZXZJ != pair.Key)
                {
                    continue;
                }
                // 首先计算出来受到箍筋影响之后的原始位置
                stRebarPtyParam stFirstPara = m_FormTunnel.GetRebarUIParaByCategory(pair.Key);
                // The bar centre line is moved off the ring profile by half the sum of this bar's
                // and the ring bar's diameters, negated for profiles marked outer.
                double dbHookRebarOffset = GetRebarOffset(pair.Key, ERebarCategory.eCategory_HXZJ);
                if (pair.Value.m_bIsOut)
                {
                    dbHookRebarOffset *= -1;
                }
                // The end extension depends on the node type; with eNode_TypeFirst it is 0 and the
                // half-spacing shift inside GetLongitudinalDivededPts takes over.
                double dbEndLengh = GetEndLength(pair.Key);

                IList<Curve> listTempCurves = new List<Curve>();
                // 计算受到箍筋影响之后的曲线列表
                CommonTools.GetOffsetPoly(pair.Value.m_listCurves, dbHookRebarOffset, m_TunnelData.m_xyzNormal, listTempCurves);
                CPtInfo pInfo = m_TunnelData.m_dicLongitudinalData[pair.Key];
                // The offset argument is 0 because the offset is already applied to
                // listTempCurves.
                pInfo.m_listPts = GetLongitudinalDivededPts(listTempCurves, stFirstPara.m_dLayoutValue, stFirstPara.m_eLayoutType, 0, dbEndLengh);
            }

            // Inner points for NCECZXZJ are derived from the outer points: each outer point is
            // projected onto the outer ring profile, and the line from that projection through the
            // point is intersected with the inner profile shifted by its own bar offset.
            IList<Curve> listCurveNCEC = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_NCECZXZJ].m_listCurves;

            double dbNCECOffset = GetRebarOffset(ERebarCategory.eCategory_NCECZXZJ, ERebarCategory.eCategory_HXZJ);
            IList<Curve> listDeviateNCEC = new List<Curve>();
            // 计算偏移之后的钢筋所在曲线
            CommonTools.GetOffsetPoly(listCurveNCEC, dbNCECOffset, m_TunnelData.m_xyzNormal, listDeviateNCEC);

            IList<Curve> listCurveWCEC = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_WCECZXZJ].m_listCurves;
            CPtInfo pInfoWCEC = m_TunnelData.m_dicLongitudinalData[ERebarCategory.eCategory_WCECZXZJ];
            CPtInfo pInfoNCEC = m_TunnelData.m_dicLongitudinalData[ERebarCategory.eCategory_NCECZXZJ];
            // A missing list is created; an existing one is appended to, not cleared.
            if (null == pInfoNCEC.m_listPts)
            {
                pInfoNCEC.m_listPts = new List<XYZ>();
            }
            foreach (XYZ xyzTemp in pInfoWCEC.m_listPts)
            {
                // 将钢筋投影到上行曲线上
                XYZ xyzProject = CommonTools.Project(listCurveWCEC, xyzTemp);
                Line line = Line.CreateUnbound(xyzProject, xyzTemp - xyzProject);
                XYZ xyzInter = null;
                CalcProjectPt(line, listDeviateNCEC, out xyzInter);
                // An outer point whose line misses the inner profile gets no inner partner, so the
                // two lists can differ in length; GetHookLines copes with that.
                if (null != xyzInter)
                {
                    // xyzProject is reused for the nearest point on the shifted inner profile.
                    xyzProject = CommonTools.Project(listDeviateNCEC, xyzTemp);
                    // With eNode_TypeFirst the nearest point is always used.
                    if (ENodeType.eNode_TypeFirst == m_FormTunnel.GetNodeType())
                    {
                        pInfoNCEC.m_listPts.Add(xyzProject);
                    }
                    else
                    {
                        // Otherwise the intersection is kept unless it is more than twice as far
                        // as the nearest point: nearest 0.2 and intersection 0.5 give 0.5 > 0.4,
                        // so the nearest point is stored.
                        if (CommonTools.FindDistance(xyzTemp, xyzInter) > CommonTools.FindDistance(xyzTemp, xyzProject) * 2)
                        {
                            pInfoNCEC.m_listPts.Add(xyzProject);
                        }
                        else
                        {
                            pInfoNCEC.m_listPts.Add(xyzInter);
                        }
                    }
                }
            }

            #region 计算内侧仰拱主钢筋的定位点

            // The same derivation for the WCYGZXZJ and NCYGZXZJ profiles, reusing the local
            // variables.
            listCurveNCEC = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_NCYGZXZJ].m_listCurves;
            dbNCECOffset = GetRebarOffset(ERebarCategory.eCategory_NCYGZXZJ, ERebarCategory.eCategory_HXZJ);
            listDeviateNCEC = new List<Curve>();
            CommonTools.GetOffsetPoly(listCurveNCEC, dbNCECOffset, m_TunnelData.m_xyzNormal, listDeviateNCEC);

            listCurveWCEC = m_TunnelData.m_dicCyclicData[ERebarCategory.eCategory_WCYGZXZJ].m_listCurves;
            pInfoWCEC = m_TunnelData.m_dicLongitudinalData[ERebarCategory.eCategory_WCYGZXZJ];
            pInfoNCEC = m_TunnelData.m_dicLongitudinalData[ERebarCategory.eCategory_NCYGZXZJ];
            if (null == pInfoNCEC.m_listPts)
            {
                pInfoNCEC.m_listPts = new List<XYZ>();
            }
            foreach (XYZ xyzTemp in pInfoWCEC.m_listPts)
            {
                // 将钢筋投影到上行曲线上
                XYZ xyzProject = CommonTools.Project(listCurveWCEC, xyzTemp);
                Line line = Line.CreateUnbound(xyzProject, xyzTemp - xyzProject);
                XYZ xyzInter = null;
                CalcProjectPt(line, listDeviateNCEC, out xyzInter);
                if (null != xyzInter)
                {
                    // Here the intersection is used only as an existence test; the stored point is
                    // always the nearest point on the shifted profile.
                    xyzInter = CommonTools.Project(listDeviateNCEC, xyzTemp);
                    if (null != xyzInter)
                    {
                        pInfoNCEC.m_listPts.Add(xyzInter);
                    }
                }
            }

            #endregion 计算内侧仰拱主钢筋的定位点
            return true;
        }

        /// <summary>
        /// 将模型线转换为局部坐标系下的曲线
        /// </summary>
        /// <param name="listModelCurveIds">输入模型线的集合</param>
        /// <param name="listOut">输出外侧曲线集合</param>
        /// <param name="listIn">输出内侧曲线集合</param>
        /// <returns>如果转换为正确返回true，否则返回false</returns>
        public bool TransModelCurves(IList<ElementId> listModelCurveIds, out IList<Curve> listOut, out IList<Curve> listIn)
        {
            // Both outputs are always non-null. No ids, no readable curves, or fewer than two
            // linked chains all return true with empty lists, which CalcCyclicRefCurves then
            // treats as an incomplete set.
            listOut = new List<Curve>();
            listIn = new List<Curve>();

            if (0 == listModelCurveIds.Count)
            {
                return true;
            }
            // Ids that no longer resolve to a ModelCurve, for example deleted curves, are skipped.
            ModelCurveArray curves = new ModelCurveArray();
            foreach (ElementId eleId in listModelCurveIds)
            {
                Element pEle = CRevitMgr.GetInstance.GetElement(eleId);
                if (null != pEle)
                {
                    ModelCurve pModelCurve = pEle as ModelCurve;
                    if (null != pModelCurve)
                    {
                        curves.Append(pModelCurve);
                    }
                }
            }

            IList<Curve> listRealCurves = CommonTools.GetCurvesFromModelCurves(curves);
            if (null == listRealCurves)
            {
                return true;
            }

            IList<Curve> listCurves = new List<Curve>();
            // Curves are moved into the local tunnel frame with the inverse of m_trans, so
            // CalcLocalCoordinate must already have run.
            Transform trans = m_TunnelData.m_trans.Inverse;
            foreach (Curve curve in listRealCurves)
            {
                listCurves.Add(curve.CreateTransformed(trans));
            }

            IList<IList<Curve>> listlistCurve = CommonTools.GetLinkedCurves(listCurves);
            if (listlistCurve.Count < 2)
            {
                return true;
            }

            IList<IList<Curve>> listInCurves = new List<IList<Curve>>();

            // 首先将曲线按照长度排序
            double dbTemp;
            // The two longest chains are moved to the front. A new maximum is inserted at index 0
            // and the old maximum becomes the second value; a length between them is inserted at
            // index 1; others are appended. Lengths 5, 9, 7 give [5], then [9, 5], then [9, 7, 5].
            double dbMax = 0;
            double dbMin = 0;
            foreach (IList<Curve> listTemp in listlistCurve)
            {
                dbTemp = CommonTools.GetLength(listTemp, false);

                if (dbMax < dbTemp)
                {
                    dbMin = dbMax;
                    dbMax = dbTemp;
                    listInCurves.Insert(0, listTemp);
                }
                else if (dbMin < dbTemp)
                {
                    dbMin = dbTemp;
                    listInCurves.Insert(1, listTemp);
                }
                else
                {
                    listInCurves.Add(listTemp);
                }
            }

            // Chains after the first two are treated as overlapping or disconnected; the user may
            // stop here, which fails the conversion.
            if (!CheckModelCurvesLinked(listModelCurveIds, trans, listInCurves))
            {
                return false;
            }

            // 然后计算第一个集合和第二个集合合并之后的方向是否对头
            if (0 != listInCurves[0].Count && 0 != listInCurves[1].Count)
            {
                // If the first chain's start lies nearer the second chain's end than its start,
                // the second chain is reversed so both run the same way. Start-to-start 10 and
                // start-to-end 0.5 cause a reversal.
                double dbDistanceStart = CommonTools.FindDistance(listInCurves[0][0].GetEndPoint(0), listInCurves[1][0].GetEndPoint(0));
                double dbDistanceEnd = CommonTools.FindDistance(listInCurves[0][0].GetEndPoint(0), listInCurves[1][listInCurves[1].Count - 1].GetEndPoint(1));
                if (dbDistanceStart > dbDistanceEnd)
                {
                    listInCurves[1] = CommonTools.GetReversedCurves(listInCurves[1]);
                }
            }

            // 转换直线、圆弧线
            IList<IList<Curve>> listTempCurves = new List<IList<Curve>>();
            // Every chain, including any extra ones kept after the prompt, is flattened into lines
            // and arcs before GetOutINCurves splits the result into outer and inner sets.
            foreach (IList<Curve> pTemp in listInCurves)
            {
                IList<Curve> listTemp = new List<Curve>();
                foreach (Curve curve in pTemp)
                {
                    IList<Curve> listTempCurve = TransformToLineArcForRefCurves(curve);
                    foreach (Curve curveTemp in listTempCurve)
                    {
                        listTemp.Add(curveTemp);
                    }
                }
                listTempCurves.Add(listTemp);
            }

            // 获取内外侧集合
            return CommonTools.GetOutINCurves(listTempCurves, out listOut, out listIn);
        }

        /// <summary>
        /// 转换不规则曲线到直线、圆弧线
        /// </summary>
        /// <param name="curve">输入曲线</param> 
        /// <returns>输出曲线集合</returns>
        private IList<Curve> TransformToLineArcForRefCurves(Curve curve)
        {
            IList<Curve> retlist = new List<Curve>();
            // Lines and arcs are flattened onto the local plane x = 0 by dropping the X
            // coordinate; an arc is rebuilt through its flattened start, end and midpoint.
            if (null != curve as Line)
            {
                // 将方向投影到YOZ平面上
                XYZ xyzStart = curve.GetEndPoint(0);
                XYZ xyzEnd = curve.GetEndPoint(1);
                Line lineTo = Line.CreateBound(new XYZ(0, xyzStart.Y, xyzStart.Z), new XYZ(0, xyzEnd.Y, xyzEnd.Z));

                retlist.Add(lineTo);
            }
            else if (null != curve as Arc)
            {
                // 将方向投影到YOZ平面上
                XYZ xyzStart = curve.GetEndPoint(0);
                XYZ xyzMid = curve.Evaluate(0.5, true);
                XYZ xyzEnd = curve.GetEndPoint(1);
                Arc arc = Arc.Create(new XYZ(0, xyzStart.Y, xyzStart.Z), new XYZ(0, xyzEnd.Y, xyzEnd.Z), new XYZ(0, xyzMid.Y, xyzMid.Z));

                retlist.Add(arc);
            }
            else
            {
                // Other curves are tessellated and turned into lines. A segment closes at the
                // point where a chunk turns by at least π/60, three degrees, from the segment's
                // first chunk; the new segment starts there with that chunk's direction. Fewer
                // than two points yields null.
                IList<XYZ> listPts = curve.Tessellate();
                if (listPts.Count < 2)
                {
                    return null;
                }
                XYZ xyzLastVec = listPts[1] - listPts[0];
                XYZ xyzPt = listPts[0];
                for (int i = 1; i < listPts.Count - 1; i++)
                {
                    XYZ xyzVec = listPts[i + 1] - listPts[i];
                    double dbAngle = xyzLastVec.AngleTo(xyzVec);
                    if (dbAngle >= Math.PI / 60)
                    {
                        retlist.Add(Line.CreateBound(new XYZ(0, xyzPt.Y, xyzPt.Z), new XYZ(0, listPts[i].Y, listPts[i].Z)));
                        xyzLastVec = xyzVec;
                        xyzPt = listPts[i];
                    }
                }
                // The last open segment always runs to the final tessellation point.
                retlist.Add(Line.CreateBound(new XYZ(0, xyzPt.Y, xyzPt.Z), new XYZ(0, listPts[listPts.Count - 1].Y, listPts[listPts.Count - 1].Z)));
            }
            return retlist;
        }

        /// <summary>
        /// 检查模型线的连续性
        /// </summary>
        /// <param name="listModelCurveIds">模型线集合</param>
        /// <param name="trans">转换矩阵</param>
        /// <param name="listlistCurves">曲线集合</param>
        /// <returns>如果模型线没有重合和不连续的线返回true，否则返回false</returns>
        public bool CheckModelCurvesLinked(IList<ElementId> listModelCurveIds,Transform trans,IList<IList<Curve>> listlistCurves)
        {
            // With two or fewer chains nothing is reported and the check passes without a prompt.
            if (listlistCurves.Count <= 2)
            {
                return true;
            }
            IList<ModelCurve> modelCurves = new List<ModelCurve>();
            // For each curve in the third and later chains, every picked model curve whose
            // endpoints match it in either direction is collected. The transform is the inverse
            // passed by TransModelCurves, so the comparison happens in the local frame.
            for (int i = 2; i < listlistCurves.Count; i++)
            {
                IList<Curve> listCurves = listlistCurves[i];
                foreach (Curve curve in listCurves)
                {
                    XYZ pt1 = curve.GetEndPoint(0);
                    XYZ pt2 = curve.GetEndPoint(1);
                    foreach (ElementId eleid in listModelCurveIds)
                    {
                        Element pEle = CRevitMgr.GetInstance.GetElement(eleid);
                        if (null != pEle)
                        {
                            ModelCurve pModelCurve = pEle as ModelCurve;
                            if (null != pModelCurve)
                            {
                                Curve temp = pModelCurve.GeometryCurve.CreateTransformed(trans);
                                XYZ testpt1 = temp.GetEndPoint(0);
                                XYZ testpt2 = temp.GetEndPoint(1);
                                if ((testpt1.IsAlmostEqualTo(pt1) && testpt2.IsAlmostEqualTo(pt2)) || 
                                    (testpt1.IsAlmostEqualTo(pt2) && testpt2.IsAlmostEqualTo(pt1)))
                                {
                                    modelCurves.Add(pModelCurve);
                                }
                            }
                        }
                    }
                }
            }

            // The style is fetched before the manager's transaction starts, because
            // CreateGraphicsStyle may open a separate Transaction of its own.
            GraphicsStyle gstyle = GetGraphicsStyle(eModelCurveSytle.E_LINESTYLE_YC);
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                if (null != gstyle)
                {
                    foreach (ModelCurve curve in modelCurves)
                    {
                        curve.LineStyle = gstyle;
                    }
                }
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch(Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }

            // The matching curves keep their new style whatever the answer. Only the second
            // command link returns true and lets rebar be built from the filtered curves; the
            // first link or closing the dialog returns false so the user can adjust the curves.
            TaskDialog dlg = new TaskDialog("提示");
            dlg.MainContent = "模型线中有重叠或不连续的模型线，是否手动调整？";
            dlg.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "是");
            dlg.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "否，过滤重叠或不连续的模型线生成钢筋");
            TaskDialogResult result = dlg.Show();
            if(TaskDialogResult.CommandLink2 == result)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// 获取一个曲线集合的代表半径
        /// </summary>
        /// <param name="listCurves">曲线集合</param>
        /// <returns>返回代表半径</returns>
        public double GetGeneralRadius(IList<Curve> listCurves)
        {
            // An empty list gives 0 and a single curve gives its arc radius or, for a non-arc, its
            // length.
            double dbRadius = 0;
            if (0 == listCurves.Count)
            {
                return dbRadius;
            }
            if (1 == listCurves.Count)
            {
                Arc arc = listCurves[0] as Arc;
                if (null != arc)
                {
                    return arc.Radius;
                }
                return listCurves[0].Length;
            }
            // With several curves, an arc is passed through the first endpoint, the last endpoint
            // and the first collected endpoint that matches neither. If Arc.Create throws, for
            // example for collinear points, the next point is not tried and 0 is returned.
            IList<XYZ> listPts = new List<XYZ>();
            foreach (Curve curve in listCurves)
            {
                listPts.Add(curve.GetEndPoint(0));
                listPts.Add(curve.GetEndPoint(1));
            }
            int cnt = listPts.Count;
            try
            {
                for (int i = 1; i < cnt - 1; i++)
                {
                    int mid = 0 == i ? cnt / 2 : i;
                    XYZ xyzTemp = listPts[mid];
                    if (xyzTemp.IsAlmostEqualTo(listPts[0]) || xyzTemp.IsAlmostEqualTo(listPts[cnt - 1]))
                    {
                        continue;
                    }
                    Arc arcTemp = Arc.Create(listPts[0], listPts[cnt - 1], xyzTemp);
                    return arcTemp.Radius;
                }
            }
            catch(Exception)
            {
            }
            return dbRadius;
        }

        /// <summary>
        /// 添加模型线到要进行钢筋转化的模型线集合。
        /// </summary>
        /// <param name="listModelCurveIds">要添加的模型线Id集合</param>
        /// <param name="bIsAddEdge">是否为选择边的方式选择的</param>
        /// <param name="eStyle">模型线的子类别类型</param>
        public void AddModelCurveIds(IList<ElementId> listModelCurveIds, bool bIsAddEdge, eModelCurveSytle eStyle)
        {
            IList<ModelCurve> listCurves = new List<ModelCurve>();
            // The style is fetched before any transaction is opened; with a null style, edge-made
            // curves keep their default style.
            GraphicsStyle pStyle = GetGraphicsStyle(eStyle);
            if (bIsAddEdge)
            {
                Edge pEdge = null;
                Transform trans = null;

                Document pDoc = CRevitMgr.GetInstance.GetRvtDoc();
                try
                {
                    CRevitMgr.GetInstance.StartTransaction();
                    // One sketch plane on the reference plane from Start serves every edge picked
                    // in this call and is committed in its own transaction.
                    SketchPlane pSketch = SketchPlane.Create(pDoc, m_ReferencePlane.GetReference());
                    CRevitMgr.GetInstance.CommitTransaction();

                    // Picking repeats until the pick returns false, or an edge, transform or curve
                    // comes back null.
                    while (UISelections.GetInstance.PickRvtObject<Edge>(out pEdge, out trans, "请选择边"))
                    {
                        if (null == pEdge || null == trans)
                        {
                            break;
                        }

                        // The edge curve is moved by the transform returned with the pick before
                        // the model curve is created.
                        Curve curve = pEdge.AsCurve().CreateTransformed(trans);
                        if (null == curve)
                        {
                            break;
                        }
                        // Each curve is committed on its own, so curves made before a failure
                        // stay; an exception is logged, rolls back the open transaction and ends
                        // the loop.
                        CRevitMgr.GetInstance.StartTransaction();
                        ModelCurve pModelCurve = CRevitMgr.GetInstance.GetRvtDoc().Create.NewModelCurve(curve, pSketch);
                        listCurves.Add(pModelCurve);
                        if (null != pStyle)
                        {
                            pModelCurve.LineStyle = pStyle;
                        }
                        CRevitMgr.GetInstance.CommitTransaction();
                    }
                }
                catch (Exception ex)
                {
                    CRevitLog.getInstance.WriteLogFile(ex.Message);
                    CRevitMgr.GetInstance.RollBackTransaction();
                }
            }
            else
            {
                ModelCurve modelCurve = null;
                Transform trans = null;
                // Picked curves are restyled one at a time in their own transactions; a failed
                // restyle is logged and rolled back, but the curve is still added to the list.
                while (UISelections.GetInstance.PickRvtObject<ModelCurve>(out modelCurve, out trans, "请选择增加的模型线"))
                {
                    if (null != modelCurve)
                    {
                        listCurves.Add(modelCurve);
                        CRevitMgr.GetInstance.StartTransaction();
                        try
                        {
                            modelCurve.LineStyle = pStyle;
                            CRevitMgr.GetInstance.CommitTransaction();
                        }
                        catch (Exception ex)
                        {
                            CRevitLog.getInstance.WriteLogFile(ex.Message);
                            CRevitMgr.GetInstance.RollBackTransaction();
                        }
                    }
                }
            }
            if (null != listCurves)
            {
                foreach (ModelCurve curve in listCurves)
                {
                    // The Contains check keeps the id list free of duplicates when the same curve
                    // is picked twice.
                    if (!listModelCurveIds.Contains(curve.Id))
                    {
                        listModelCurveIds.Add(curve.Id);
                    }
                }
            }
        }

        /// <summary>
        /// 计算隧道配筋的局部坐标
        /// </summary>
        /// <returns>如果局部坐标计算成功返回true，否则返回false</returns>
        public bool CalcLocalCoordinate()
        {
            if (null == m_PlanarFaceRef)
            {
                return false;
            }
            // The face origin is moved into model coordinates with the element transform, so
            // distances to the location curve are compared in one space.
            Element pEle = CRevitMgr.GetInstance.GetRvtDoc().GetElement(m_PlanarFaceRef);
            GeometryObject pGeoObjTemp = pEle.GetGeometryObjectFromReference(m_PlanarFaceRef);
            PlanarFace face = pGeoObjTemp as PlanarFace;
            FamilyInstance pInst = pEle as FamilyInstance;
            if (null == pInst)
            {
                return false;
            }
            Transform localTrans = CommonTools.GetElementTransform(pEle);
            XYZ xyzOrigin = localTrans.OfPoint(face.Origin);
            LocationCurve pLocCur = pInst.Location as LocationCurve;
            if (null == pLocCur)
            {
                return false;
            }
            Curve curve = pLocCur.Curve;
            XYZ xyzFirstPt = curve.GetEndPoint(0);
            XYZ xyzSecondPt = curve.GetEndPoint(1);
            // 判断一下曲线的法向是否反向
            if (xyzOrigin.DistanceTo(curve.GetEndPoint(0)) > xyzOrigin.DistanceTo(curve.GetEndPoint(1)))
            {
                // The location curve is reversed when the face origin is nearer its end, so the
                // baseline starts at the picked face.
                curve = curve.CreateReversed();
            }
            XYZ xyzDirection = CommonTools.GetDirection(curve, 0);
            // Of -FaceNormal and FaceNormal, the one within 90 degrees of the baseline direction
            // is kept; an angle of 180 degrees to -FaceNormal switches to FaceNormal.
            XYZ xyzNormal = localTrans.OfVector(-face.FaceNormal);
            if (xyzDirection.AngleTo(xyzNormal) > Math.PI / 2)
            {
                xyzNormal = localTrans.OfVector(face.FaceNormal);
            }

            CRevitLog.getInstance.WriteLogFile("基线方向" + xyzDirection.ToString());
            CRevitLog.getInstance.WriteLogFile("参考面方向" + xyzNormal.ToString());
            CRevitLog.getInstance.WriteLogFile("基线的起点位置" + curve.GetEndPoint(0).ToString());
            // m_trans rotates m_TunnelData.m_xyzNormal onto the chosen face normal and moves it to
            // the baseline start. Its origin orders the base curves, and its inverse carries model
            // curves into the local frame.
            m_TunnelData.m_trans = GetTransform(xyzNormal, curve.GetEndPoint(0), m_TunnelData.m_xyzNormal);
            CRevitLog.getInstance.WriteLogFile("局部坐标系" + m_TunnelData.m_trans.BasisX.ToString());
            CRevitLog.getInstance.WriteLogFile("局部坐标系" + m_TunnelData.m_trans.BasisY.ToString());
            CRevitLog.getInstance.WriteLogFile("局部坐标系" + m_TunnelData.m_trans.BasisZ.ToString());
            CRevitLog.getInstance.WriteLogFile("局部坐标系" + m_TunnelData.m_trans.Origin.ToString());
            return true;
        }

        /// <summary>
        /// 创建环筋
        /// </summary>
        /// <returns>所有的环筋的个数</returns>
        public int CreateTunnelCyclicRebar()
        {
            int iRet = 0;
            // Every ring profile is created with the eCategory_HXZJ bar type.
            stRebarPtyParam stECPara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_HXZJ);

            // For each ring frame and each profile, the local profile curves are carried into
            // model space, so the count is at most frames times profiles times the bars returned
            // per call.
            foreach (Transform tran in m_TunnelData.m_listCyclicTransforms)
            {
                foreach (KeyValuePair<ERebarCategory, CCurveInfo> pair in m_TunnelData.m_dicCyclicData)
                {
                    IList<Curve> listCurves = new List<Curve>();
                    foreach(Curve pCurve in pair.Value.m_listCurves)
                    {
                        listCurves.Add(pCurve.CreateTransformed(tran));
                    }
                    // Every rebar is hosted on the first picked host element.
                    IList<stRebarInfo> listInfo = CRevitCreation.LBCreateFromCurve(m_listHostElements[0], stECPara.m_rebarBartype, listCurves, null);
                    iRet += listInfo.Count;
                    m_iCreatedRebarCount += listInfo.Count;

                    IList<Rebar> listRebar = new List<Rebar>();
                    foreach(stRebarInfo info in listInfo)
                    {
                        listRebar.Add(info.m_rebar);
                    }
                    CRevitMgr.GetInstance.ShowRebar(listRebar,true,true);

                    // The number of not yet committed bars is passed on, and the committed counter
                    // catches up only when CommitTransaction reports true.
                    if (CRevitMgr.GetInstance.CommitTransaction(m_iCreatedRebarCount - m_iCommitedRebarCount))
                    {
                        m_iCommitedRebarCount = m_iCreatedRebarCount;
                    }
                }
            }
            return iRet;
        }

        /// <summary>
        /// 创建纵筋
        /// </summary>
        /// <returns>所有的纵筋的个数</returns>
        public int CreateTunnelBaselineRebar()
        {
            int iRet = 0;
            IList<IList<Transform>> listlistTrans = m_TunnelData.m_listlistLongitudinalTrans;
            foreach (KeyValuePair<ERebarCategory, CPtInfo> pair in m_TunnelData.m_dicLongitudinalData)
            {
                stRebarPtyParam stECPara = m_FormTunnel.GetRebarUIParaByCategory(pair.Key);
                // Each longitudinal category uses the bar type chosen for it in the dialog, and
                // all of them share the same base-curve frames.
                iRet += CreateTunnelBaselineRebar(pair.Value.m_listPts, listlistTrans, stECPara.m_rebarBartype);
            }
            return iRet;
        }

        /// <summary>
        /// 创建隧道配筋的纵筋
        /// </summary>
        /// <param name="listPos">隧道配筋的纵筋的定位点</param>
        /// <param name="listlistTrans">转换矩阵</param>
        /// <param name="bartype">钢筋类型</param>
        /// <returns>纵筋的个数</returns>
        public int CreateTunnelBaselineRebar(IList<XYZ> listPos, IList<IList<Transform>> listlistTrans, RebarBarType bartype)
        {
            IList<IList<Curve>> listlistCurve = new List<IList<Curve>>();
            foreach(XYZ xyzBase in listPos)
            {
                // Each point yields one polyline that follows the whole base chain, so each point
                // produces one bar path.
                listlistCurve.Add(GetBaseLines(xyzBase,listlistTrans));
            }
            int iRet = 0;

            foreach(IList<Curve> listCurves in listlistCurve)
            {
                // Each path is created on the first host, displayed, and counted toward the
                // running commit tally the same way as the rings.
                IList<stRebarInfo> listInfos = CRevitCreation.LBCreateFromCurve(m_listHostElements[0], bartype, listCurves, null);
                m_iCreatedRebarCount += listInfos.Count;
                iRet += listInfos.Count;
                IList<Rebar> listRebars = new List<Rebar>();
                foreach(stRebarInfo info in listInfos)
                {
                    listRebars.Add(info.m_rebar);
                }
                CRevitMgr.GetInstance.ShowRebar(listRebars, true, true);
                if (CRevitMgr.GetInstance.CommitTransaction(m_iCreatedRebarCount - m_iCommitedRebarCount))
                {
                    m_iCommitedRebarCount = m_iCreatedRebarCount;
                }
            }
            return iRet;
        }
        
        /// <summary>
        /// 获取纵筋上某个点所模拟的钢筋的矩阵
        /// </summary>
        /// <param name="xyzBase">隧道配筋的纵筋上的点</param>
        /// <param name="listlistTrans">转换矩阵</param>
        /// <returns>某个点所模拟的钢筋的矩阵</returns>
        public IList<Curve> GetBaseLines(XYZ xyzBase, IList<IList<Transform>> listlistTrans)
        {
            IList<Curve> listCurves = new List<Curve>();
            foreach (IList<Transform> listTransform1 in listlistTrans)
            {
                // Two frames map the point to a line between its images; three frames map it to an
                // arc through start, end and midpoint images, in the order CalcRebarHostCurves
                // built them. Lists of any other size add nothing.
                if (2 == listTransform1.Count)
                {
                    Line pLine = Line.CreateBound(listTransform1[0].OfPoint(xyzBase), listTransform1[1].OfPoint(xyzBase));
                    if (null != pLine)
                    {
                        listCurves.Add(pLine);
                    }
                }
                else if (3 == listTransform1.Count)
                {
                    Arc pArc = Arc.Create(listTransform1[0].OfPoint(xyzBase), listTransform1[1].OfPoint(xyzBase), listTransform1[2].OfPoint(xyzBase));
                    if (null != pArc)
                    {
                        listCurves.Add(pArc);
                    }
                }
            }
            return listCurves;
        }

        /// <summary>
        /// 创建隧道配筋的箍筋
        /// </summary>
        /// <returns>隧道配筋的箍筋的个数</returns>
        public int CreateTunnelHookRebar()
        {
            int iRet = 0;
            stRebarPtyParam stTiePara = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_LGJ);
            IList<IList<Curve>> listListCurves = new List<IList<Curve>>();
            IList<IList<XYZ>> listListVectors = new List<IList<XYZ>>();

            // Every tie line is copied to each ring position, giving one tie per line per ring.
            foreach (Transform tran in m_TunnelData.m_listCyclicTransforms)
            {
                IList<Curve> listCurves = new List<Curve>();
                IList<XYZ> listVectors = new List<XYZ>();
                foreach (Curve curve in m_TunnelData.m_listHookCurves)
                {
                    listCurves.Add(curve.CreateTransformed(tran));
                    // The hook direction is m_xyzNormal rotated a quarter turn about the tie
                    // line's direction in the local frame, then turned into model space by the
                    // same ring frame as the line.
                    XYZ xyzVector = CommonTools.FindDirection(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    Transform trans = Transform.CreateRotation(xyzVector, Math.PI / 2);
                    XYZ xyzTemp = trans.OfVector(m_TunnelData.m_xyzNormal);
                    xyzTemp = tran.OfVector(xyzTemp);
                    listVectors.Add(xyzTemp);
                }
                listListCurves.Add(listCurves);
                listListVectors.Add(listVectors);
            }
            // One hook type, built from an angle of π and the value 2, is shared by every tie.
            RebarHookType hookType = CRevitCreation.LBCreateRabarHookType(Math.PI,2);
            for (int i = 0; i < listListCurves.Count; i++)
            {
                for (int j = 0; j < listListCurves[i].Count; j++)
                {
                    Curve curve = listListCurves[i][j];
                    XYZ xyz = listListVectors[i][j];
                    // The tie bar type from the dialog is used, and the tie is hosted on the first
                    // picked host.
                    IList<Rebar> listRebars = CRevitCreation.LBCreateHookFromCurve(m_listHostElements[0], stTiePara.m_rebarBartype, curve, xyz, hookType);
                    iRet += listRebars.Count;
                    m_iCreatedRebarCount += listRebars.Count;
                    CRevitMgr.GetInstance.ShowRebar(listRebars, true, true);
                    if (CRevitMgr.GetInstance.CommitTransaction(m_iCreatedRebarCount - m_iCommitedRebarCount))
                    {
                        m_iCommitedRebarCount = m_iCreatedRebarCount;
                    }
                }
            }
            return iRet;
        }

        /// <summary>
        /// 创建隧道钢筋
        /// </summary>
        /// <returns>所有钢筋的个数</returns>
        public int CreateTunnelRebar()
        {
            // Longitudinal bars are created first, then rings, then ties, all inside one outer
            // transaction. An exception is logged and rolled back, and the method then returns 0
            // because the sum is stored only after all three succeed.
            int iSum = 0;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                int i = 0;
                // 生成纵筋
                i += CreateTunnelBaselineRebar();
                // 生成环筋
                i += CreateTunnelCyclicRebar();
                // 生成箍筋
                i += CreateTunnelHookRebar();
                iSum = i;
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }
            return iSum;
        }

        /// <summary>
        /// 根据配筋的节点形状获取延伸长度
        /// </summary>
        /// <param name="eType">置入点的种类</param>
        /// <returns>延伸长度</returns>
        private double GetEndLength(ERebarCategory eType)
        {
            // With eNode_TypeFirst the extension is always 0. Otherwise the two YG categories take
            // values A and B from the dialog, and the two EC categories take their bar diameter
            // divided by sc_fMMToFeet, so the caller's multiplication by the same factor brings it
            // back.
            double dbRet = 0;
            if (ENodeType.eNode_TypeFirst == m_FormTunnel.GetNodeType())
            {
                return dbRet;
            }
            if (eType == ERebarCategory.eCategory_WCYGZXZJ)
            {
                dbRet = m_FormTunnel.GetParamaterA();
            }
            else if (eType == ERebarCategory.eCategory_NCYGZXZJ)
            {
                dbRet = m_FormTunnel.GetParamaterB();
            }
            else if (ERebarCategory.eCategory_WCECZXZJ == eType)
            {
                stRebarPtyParam stTemp = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_WCECZXZJ);
                dbRet = stTemp.m_rebarBartype.BarDiameter / CCommonFunc.sc_fMMToFeet;
            }
            else if (eType == ERebarCategory.eCategory_NCECZXZJ)
            {
                stRebarPtyParam stTemp = m_FormTunnel.GetRebarUIParaByCategory(ERebarCategory.eCategory_NCECZXZJ);
                dbRet = stTemp.m_rebarBartype.BarDiameter / CCommonFunc.sc_fMMToFeet;
            }
            return dbRet;
        }

        /// <summary>
        /// 以某个曲线的参数点为平移位置构造成一个平移矩阵
        /// </summary>
        /// <param name="listCurves">曲线</param>
        /// <param name="parameter">参数</param>
        /// <param name="normalized">该参数是否已经被归一化</param>
        /// <returns>一个转换矩阵</returns>
        public Transform GetTransform(IList<Curve> listCurves, double parameter, bool normalized, double dbCover)
        {
            double dbParameter = parameter;
            // The total length is measured with the flag false, the same measure used for the
            // curve walk below.
            double dbTotalLength = CommonTools.GetLength(listCurves, false);

            if (normalized)
            {
                dbParameter = dbTotalLength * parameter;
            }
            else
            {
                // An unnormalized parameter arrives in the caller's units and is scaled by
                // CCommonFunc.sc_fMMToFeet to match curve lengths. CalcCyclicTransforms divides by the
                // same factor before calling, so the two conversions cancel.
                dbParameter = dbParameter * CCommonFunc.sc_fMMToFeet;
            }
            dbCover *= CCommonFunc.sc_fMMToFeet;
            Curve curveFind = null;
            double dbLength = 0;
            // The parameter is walked along the chain, subtracting each curve's length until it
            // falls on a curve: lengths 10 and 20 with a parameter of 25 leave 15 on the second
            // curve.
            foreach (Curve curve in listCurves)
            {
                dbLength = curve.Length;
                if (dbParameter > dbLength)
                {
                    dbParameter -= dbLength;
                }
                else
                {
                    curveFind = curve;
                    break;
                }
            }
            // A curve shorter than twice the cover gives null; dbLength here is the last curve
            // examined, even when no curve was found.
            if (dbCover > dbLength - dbCover)
            {
                return null;
            }
            // The cover is kept at both ends of the chosen curve by clamping: length 20, cover 1
            // and a local parameter of 19.5 give 19.
            if (dbParameter < dbCover)
            {
                dbParameter = dbCover;
            }
            else if (dbParameter > dbLength - dbCover)
            {
                dbParameter = dbLength - dbCover;
            }
            if (null == curveFind)
            {
                return null;
            }
            // The distance is normalized to the curve's length because the single-curve overload
            // evaluates with normalized parameters.
            dbParameter /= curveFind.Length;
            return GetTransform(curveFind, dbParameter, m_TunnelData.m_xyzNormal);
        }

        /// <summary>
        /// 以某个曲线的参数点为平移位置，构造成一个平移矩阵
        /// </summary>
        /// <param name="curve">曲线</param>
        /// <param name="dbParam">参数</param>
        /// <param name="xyzBaseDirection">基准法向</param>
        /// <returns>相应的转换矩阵</returns>
        public Transform GetTransform(Curve curve, double dbParam, XYZ xyzBaseDirection)
        {
            // The frame's direction comes from the curve at the parameter and its position from
            // Evaluate with a normalized parameter.
            XYZ xyzVectionDirection = CommonTools.GetDirection(curve, dbParam);
            XYZ xyzPos = curve.Evaluate(dbParam, true);
            return GetTransform(xyzVectionDirection, xyzPos, xyzBaseDirection);
        }

        /// <summary>
        /// 以某个曲线的参数点为平移位置，构造成一个平移矩阵
        /// </summary>
        /// <param name="VectionDirection">变换方法</param>
        /// <param name="xyzPos">变换位置</param>
        /// <param name="xyzBaseDirection">变换基准方向</param>
        /// <returns>相应的转换矩阵</returns>
        public Transform GetTransform(XYZ VectionDirection, XYZ xyzPos, XYZ xyzBaseDirection)
        {
            // The rotation turns xyzBaseDirection onto the target direction about their cross
            // product by the angle between them.
            XYZ xyzRotationCross = xyzBaseDirection.CrossProduct(VectionDirection);
            double dbRotationAngle = VectionDirection.AngleTo(xyzBaseDirection);
            Transform trans1 = Transform.Identity;
            // 获取以k轴为轴，dbRotationAngle为角度的旋转矩阵
            if (xyzRotationCross.DistanceTo(XYZ.Zero) >= 0.0001)
            {
                trans1 = Transform.CreateRotation(xyzRotationCross, dbRotationAngle);
            }
            else
            {
                // For parallel directions the identity is kept; for opposite directions the X and
                // Y bases are negated, a half turn about Z.
                if (dbRotationAngle > 0.0001)
                {
                    XYZ xyzi = trans1.get_Basis(0);
                    XYZ xyzj = trans1.get_Basis(1);
                    trans1.set_Basis(0, -xyzi);
                    trans1.set_Basis(1, -xyzj);
                }
            }

            Transform trans2 = Transform.CreateTranslation(xyzPos);
            // The product applies the rotation first and the translation second, so a local point
            // p maps to R·p + xyzPos.
            trans1 = trans2.Multiply(trans1);
            return trans1;
        }

        /// <summary>
        /// 获取一个想要设置的钢筋类型
        /// </summary>
        /// <returns>返回该钢筋类型</returns>
        public RebarBarType GetRebarBarType()
        {
            Document pDoc = CRevitMgr.GetInstance.GetRvtDoc();
            FilteredElementCollector fltCol = new FilteredElementCollector(pDoc);
            ICollection<ElementId> listIds = fltCol.OfClass(typeof(RebarBarType)).ToElementIds();
            RebarBarType bartype = null;
            // The first RebarBarType the collector returns is taken, or null when the document has
            // none.
            foreach (ElementId eleid in listIds)
            {
                Element pEle = pDoc.GetElement(eleid);
                bartype = pEle as RebarBarType;
                break;
            }
            return bartype;
        }

        /// <summary>
        /// 根据模型线类型来获取钢筋的类型
        /// </summary>
        /// <param name="eStyle">模型线类型</param>
        /// <returns>对应的模型线的钢筋类型</returns>
        public GraphicsStyle GetGraphicsStyle(eModelCurveSytle eStyle)
        {
            GraphicsStyle pStyleRes = null;

            // Each style is a subcategory of Lines found or created by its name, with red, blue or
            // (255, 242, 0) as its color when newly created. An enum value outside the three cases
            // returns null.
            switch (eStyle)
            {
                case eModelCurveSytle.E_LINESTYLE_EC:
                    {
                        //创建红色的识别钢筋
                        Color color = new Color(255, 0, 0);
                        string str = "二衬";
                        pStyleRes = CreateGraphicsStyle(color, str, m_graStyleECId);
                        break;
                    }
                case eModelCurveSytle.E_LINESTYLE_YG:
                    { //创建蓝色的识别钢筋
                        Color color = new Color(0, 0, 255);
                        string str = "仰拱";
                        pStyleRes = CreateGraphicsStyle(color, str, m_graStyleYGId);
                        break;
                    }
                case eModelCurveSytle.E_LINESTYLE_YC:
                    {
                        Color color = new Color(255, 242, 0);
                        string str = "异常模型线";
                        pStyleRes = CreateGraphicsStyle(color, str, m_graStyleYCId);
                        break;
                    }
            }

            return pStyleRes;
        }

        /// <summary>
        /// 根据配筋的节点形状获取纵筋的定位点
        /// </summary>
        /// <param name="listcurves">配筋线</param>
        /// <param name="dLayoutValue">布置数值</param>
        /// <param name="eType">布置方式</param>
        /// <param name="dbOffset">受箍筋影响后的偏移距离</param>
        /// <param name="dbEndLength">延伸长度</param>
        /// <returns>纵筋的定位点</returns>
        public IList<XYZ> GetLongitudinalDivededPts(IList<Curve> listcurves, double dLayoutValue, ERebarLayoutType eType, double dbOffset, double dbEndLength)
        {

            // The end extension arrives in the units GetEndLength produces and is scaled by
            // sc_fMMToFeet into curve-length units.
            dbEndLength *= CCommonFunc.sc_fMMToFeet;
            double dbSpace = 0;
            IList<XYZ> listPts = new List<XYZ>();
            double dbLength = CommonTools.GetLength(listcurves, false);
            if (ERebarLayoutType.eLayout_TopNumSpace == eType)
            {
                // A count of zero would divide by zero below, so no points are laid: the empty
                // list is stored as the point list.
                if (Math.Abs(dLayoutValue) < 10 * double.Epsilon)
                {
                    return listPts;
                }
                // With eNode_TypeSecond, bars are placed out to both edges, so the spacing divides
                // the length by count - 1.
                if (ENodeType.eNode_TypeSecond == m_FormTunnel.GetNodeType())
                {
                    // 由于节点类型为强制闭合，钢筋要在边缘排，所以需要根节点数目减去已知的一个个数
                    dLayoutValue -= 1;
                }
                // Usable length is the chain length minus the end extension and the offset at both
                // ends, divided by the count.
                dbSpace = (dbLength - 2 * dbEndLength - 2 * dbOffset) / dLayoutValue;
            }
            else
            {
                // In spacing mode the value is a distance scaled by sc_fMMToFeet.
                dbSpace = dLayoutValue * CCommonFunc.sc_fMMToFeet;
            }
            // With eNode_TypeFirst the bars are centred in their bays: length 10, count 5, no
            // offset and no extension give spacing 2, a start of 1 and points at 1, 3, 5, 7, 9.
            if (ENodeType.eNode_TypeFirst == m_FormTunnel.GetNodeType())
            {
                // 如果节点类型为不强制闭合的方式，纵筋处于中心线位置，应单侧移动间距一半
                dbEndLength += dbSpace / 2;
            }
            // Both running distances start after the offset and the end extension.
            double dbTemp1 = dbOffset + dbEndLength;
            double dbTemp2 = dbTemp1;
            foreach (Curve curve in listcurves)
            {
                double dbCurveLength = curve.Length;
                // dbTemp1 is the distance along the current curve and dbTemp2 the distance along
                // the whole chain. After each curve, dbTemp1 drops by that curve's length so the
                // spacing carries across curve joints. A spacing that is not positive would never
                // end this loop, so it lays no point.
                while (0 < dbSpace && dbCurveLength > dbTemp1)
                {
                    // Points beyond the chain length minus the end extension are dropped. The
                    // extra 1 mm of slack keeps a last bar that lands exactly on the
                    // limit despite rounding.
                    if (dbTemp2 <= dbLength - dbEndLength + CCommonFunc.sc_fMMToFeet)
                    {
                        // The along-curve distance is normalized to the current curve before it is
                        // evaluated.
                        XYZ xyzPt = curve.Evaluate(dbTemp1 / dbCurveLength, true);
                        listPts.Add(xyzPt);
                    }
                    dbTemp2 += dbSpace;
                    dbTemp1 += dbSpace;
                }
                dbTemp1 -= dbCurveLength;
            }
            return listPts;
        }

        /// <summary>
        /// 创建钢筋的类型
        /// </summary>
        /// <param name="color">钢筋类型的颜色</param>
        /// <param name="name">钢筋类型的名字</param>
        /// <param name="eleId">钢筋类型的Id</param>
        /// <returns>返回对应钢筋类型</returns>
        private GraphicsStyle CreateGraphicsStyle(Color color, string name, ElementId eleId)
        {
            GraphicsStyle gsret = null;
            // A stored id that still resolves to a GraphicsStyle is returned directly without
            // opening a transaction.
            if (null != eleId)
            {
                Element pEle = CRevitMgr.GetInstance.GetRvtDoc().GetElement(eleId);
                gsret = pEle as GraphicsStyle;
                if (null != pEle && null != gsret)
                {
                    return gsret;
                }
            }
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            Transaction t = new Transaction(doc, "ExComm");
            try
            {
                t.Start();
                // An existing subcategory of Lines with the same name is reused, so repeated calls
                // do not create duplicates; only a new subcategory gets the color and projection
                // line weight 6.
                Category cat = doc.Settings.Categories[BuiltInCategory.OST_Lines];
                Category catNew = null;
                foreach (Category sub in cat.SubCategories)
                {
                    if (sub.Name == name)
                    {
                        catNew = sub;
                        break;
                    }
                }
                if (null == catNew)
                {
                    catNew = doc.Settings.Categories.NewSubcategory(cat, name);
                    catNew.LineColor = color;
                    catNew.SetLineWeight(6, GraphicsStyleType.Projection);
                }
                // The projection style of the subcategory is returned. If any step throws, the
                // error is logged and null is returned, or a style already read before the
                // failure.
                gsret = catNew.GetGraphicsStyle(GraphicsStyleType.Projection);
                eleId = gsret.Id;
                t.Commit();
            }
            catch(Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
            }
            return gsret;
        }

        /// <summary>
        /// 取得隧道配筋的单例对象
        /// </summary>
        public static CMappingRebarTunnel instance
        {
            // The instance is created on first access and reused, so its fields carry state
            // between the separate RunMappingRebar calls of one tunnel command.
            get
            {
                if (null == m_clsRebarTunnel)
                {
                    m_clsRebarTunnel = new CMappingRebarTunnel();
                }
                return m_clsRebarTunnel;
            }
        }
    }
}
