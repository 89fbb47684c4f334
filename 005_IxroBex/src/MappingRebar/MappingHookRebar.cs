/*
 * Turns outlines drawn as model lines on a section plane into tie (hook) rebars inside a host
 * element. RunMappingRebar picks a step by function type and stores the passed parameter as the
 * shared CRebarHookParam that every later step reads. The hook step fills that parameter from the
 * dialog and then starts the Model Line command. The fill step chains, closes, pins and restyles
 * the drawn lines. CalcData then places sections along a base line, cuts each section's outline
 * into tie segments, and CreateRebar builds hook rebars from them.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;


using IxroBex.CommonClasses;
using RevitMgr;
using IxroBex.ShowDialog.HookRebar;
using CreationUnit;
using CommonToolUnit;
using RevitLog;
#endregion

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// Value pair holding the start and end point of one line segment.
    /// </summary>
    internal struct stLineEndPoint
    {
        public XYZ StartPt;
        public XYZ EndPt;

        public stLineEndPoint(XYZ startPt, XYZ endPt)
        {
            StartPt = startPt;
            EndPt = endPt;
        }
    }

    /// <summary>
    /// Groups the settings for one plane of bars: bar type, spacing, bend length and platform rebar
    /// type.
    /// </summary>
    internal struct stPlaneRebarData
    {
        public RebarBarType m_BarType;              //钢筋类型
        public double m_dSpacing;                   //间距
        public double m_dBendLength;               //弯曲长度
        public EPlatformRebarType m_ERebarType;     //转换平台类型

        public stPlaneRebarData(RebarBarType type, double dSpace, double dbendLen, EPlatformRebarType eRebarType)
        {
            m_BarType   = type;
            m_dSpacing  = dSpace;
            m_dBendLength = dbendLen;
            m_ERebarType = eRebarType;
        }
    }

    /// <summary>
    /// Reached through the static instance property, so the dialog and the stored parameter object
    /// persist from one RunMappingRebar call to the next.
    /// </summary>
    public class CMappingHookRebar :  CMappingRebarFree
    {
        /// <summary>
        /// Created with the object and reused; StartHookRebar builds a new one only if this field
        /// has become null.
        /// </summary>
        HookRebarForm             m_HookForm = new HookRebarForm();

        private CRebarHookParam m_hookRebarParam = null;
        /// <summary>
        /// Backing field for the lazily created instance.
        /// </summary>
        private static CMappingHookRebar m_RebarHook = null;

        /// <summary>
        /// Every call overwrites m_eFunc and m_hookRebarParam, using an as-cast of pParam, so each
        /// step works on whatever parameter object the latest call passed. Function types that are
        /// not listed fall through and return true without doing anything.
        /// </summary>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            m_eFunc = eFunc;
            m_hookRebarParam = pParam as CRebarHookParam;
            switch (m_eFunc)
            {
                case FunctionType.enum_Hook_Rebar:
                    // InitData runs only for the hook step, before the dialog opens.
                    InitData();
                    return StartHookRebar();

                case FunctionType.enum_Hook_Edge:
                    return StartAssignParallelEdge();

                case FunctionType.enum_FillParam:
                    return FillRebarParam(pParam);

                case FunctionType.enum_CheckRebarParamData:
                    // Validation is run against the host stored in the current hook parameter.
                    return CheckData(m_hookRebarParam.m_host);
                
                case FunctionType.enum_Execute:
                    return FinishRebar();

                case FunctionType.enum_Cancel:
                    return CancelRebar();

                default:
                    break;
            }

            return true;
        }

        /// <summary>
        /// 启动拉钩筋界面
        /// </summary>
        /// <returns></returns>
        private bool StartHookRebar()
        {                      
            if (m_HookForm == null)
            {
                m_HookForm = new HookRebarForm();
            }

            // Without an active view the command stops before any transaction group is opened.
            Autodesk.Revit.DB.View activeView = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().ActiveView;
            if (activeView == null)
            {
                return false;
            }

            // The group wraps the section view setup and every edge pick, so any failure or a
            // cancelled dialog rolls all of them back together.
            RevitMgr.CRevitMgr.GetInstance.StartTransactionGroup();
            if (!SetViewSection(ref m_hookRebarParam.m_viewSection, ref m_hookRebarParam.m_host))
            {
                RevitMgr.CRevitMgr.GetInstance.RollBackTransactionGroup();
                return false;
            }

            // The dialog is shown again after each edge pick. If the pick yields no edge or no
            // transform, nothing is passed to the form and the dialog simply reopens. The loop
            // ends once the form's edge-select flag is no longer set.
            do 
            {
                if (DialogResult.OK != m_HookForm.ShowDialog())
                {
                    RevitMgr.CRevitMgr.GetInstance.RollBackTransactionGroup();
                    return false;
                }

                if (m_HookForm.m_bSelEdgeFlag)
                {
                    Edge referenceEdge = null;
                    Autodesk.Revit.DB.Transform referenceTrans = null;
                    UISelections.GetInstance.PickRvtLineEdge(out referenceEdge, out referenceTrans, "选择拉钩筋方向的参考边");
                    if (null != referenceEdge && null != referenceTrans)
                    {
                        // The picked edge is in its element's own coordinates; applying the pick
                        // transform brings it into model coordinates before the form uses it.
                        Curve referenceCurve = referenceEdge.AsCurve().CreateTransformed(referenceTrans);
                        m_HookForm.SetSelectEdge(referenceCurve);
                    }
                    
                }
            } while (m_HookForm.m_bSelEdgeFlag);

            // Committing here keeps the section view that SetViewSection prepared.
            RevitMgr.CRevitMgr.GetInstance.CommitTransactionGroup();

            // CalcHookRebar and CalcRebarBasePosAndNormal later read these values: angles in
            // degrees, and the layout string as two spacings separated by '/'.
            m_hookRebarParam.m_dbHookAngle = m_HookForm.GetHookAngle();
            m_hookRebarParam.m_dbGenerateDirection = m_HookForm.GetGenerateDirection();
            m_hookRebarParam.m_eLayoutType = m_HookForm.GetHookLayType();
            m_hookRebarParam.m_sLayoutValue = m_HookForm.GetRebarLayoutParam();
            m_hookRebarParam.m_rebarType = m_HookForm.GetRebarBarType();

            // Posting the Model Line command lets the user draw the tie outline after this method
            // returns.
            RevitMgr.CRevitMgr.GetInstance.GetRvtUIApp().PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.ModelLine));

            RevitMgr.CRevitMgr.SetModelPanelState(true);
            return true;
        }

        /// <summary>
        /// Repeatedly asks for a model line and then an edge parallel to it, and records each pair
        /// as a parallel-edge binding on the section's reference plane. The loop ends when either
        /// pick fails or returns no model line.
        /// </summary>
        protected virtual bool StartAssignParallelEdge()
        {
			 RevitMgr.CRevitMgr.GetInstance.StartTransactionGroup();
            try
            {
                GraphicsStyle hookStyle = RevitMgr.CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EHookLineStyle);
                while (true)
                {
                    ModelCurve modelCurve = null;
                    Edge referenceEdge = null;
                    Autodesk.Revit.DB.Transform referenceTrans = null;
                    if( UISelections.GetInstance.PickRvtObject<ModelCurve>(out modelCurve, out referenceTrans, "选择要指定平行边的模型线"))
                    {
                        if (null != modelCurve)
                        {
                            
                            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                            // The chosen line is given the hook line style in its own short
                            // transaction before the edge pick starts.
                            modelCurve.LineStyle = hookStyle;
                            Autodesk.Revit.DB.Curve curve = modelCurve.GeometryCurve;
                            
                            RevitMgr.CRevitMgr.GetInstance.CommitTransaction();

                            if(!UISelections.GetInstance.PickRvtParallelEdge(out referenceEdge, out referenceTrans, "选择要指定的平行边", curve))
                            {
                                break;
                            }
                            CBinding bind = new CBinding(modelCurve, referenceEdge, referenceTrans, EBindingType.eBindingParallelEdge, m_hookRebarParam.m_viewSection.m_refPlane, -1);
                            // Bindings equal to the new one are removed before it is appended.
                            for (int i = 0; i < m_hookRebarParam.m_listBindings.Count; i++ )
                            {
                                CBinding tempBind = m_hookRebarParam.m_listBindings[i];
                                if (tempBind.Equals(bind))
                                {
                                    m_hookRebarParam.m_listBindings.Remove(tempBind);
                                }
                            }
                            m_hookRebarParam.m_listBindings.Add(bind);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
            }
			finally
            {
                // Both rollbacks run on every exit path, including after an exception. The
                // bindings list is a plain list held in the parameter object and keeps its
                // entries, and the method reports true either way.
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                RevitMgr.CRevitMgr.GetInstance.RollBackTransactionGroup();
            }
            return true;
        }

        /// <summary>
        /// The order matters. ExplainParam sets the element transform, bindings and reference that
        /// the later steps read. The base line must exist before sections can be placed along it.
        /// The two curve passes then fill each section's dictionary of outline curves, which is
        /// copied into a list, extended, connected, and finally replaced by tie segments in
        /// CalcHookRebar.
        /// </summary>
        protected override bool CalcData()
        {
            ExplainParam();
            AdjustLockedModelCurveOrder();

            if (!CalcBaseLine())
            {
                return false;
            }
            CalcRebarBasePosAndNormal();
            CalcRebarAssistCurveViaCut();
            CalcRebarCurveNotLock();
            
            foreach (CRebarCurve curRebar in m_listRebarCurves)
            {
                if (curRebar.m_listCurves == null)
                {
                    curRebar.m_listCurves = new List<Curve>();
                }
                curRebar.m_listCurves.Clear();
                if (curRebar.m_dicCurves != null)
                {
                    int nCount = curRebar.m_dicCurves.Count;
                    // The dictionary is read by integer key from 0 up to its count so that the
                    // list follows chain order; keys 0, 1 and 2 give those three curves in that
                    // order.
                    for (int i = 0; i < nCount; i++)
                    {
                        Curve curCurve = null;
                        if (curRebar.m_dicCurves.TryGetValue(i, out curCurve))
                        {
                            curRebar.m_listCurves.Add(curCurve);
                        }
                    }
                }

            }

            // 延长
            ExtendRebarCurve();

            ConnectRebarCurve(false);
            return CalcHookRebar();

        }

        /// <summary>
        /// Returns false before refreshing anything if the host has no element transform.
        /// </summary>
        protected bool ExplainParam()
        {
            m_eleTrans = CommonTools.GetElementTransform(m_hookRebarParam.m_host);
            if (null == m_eleTrans)
            {
                return false;
            }

            // The bindings are split by type into parallel-edge and extend-end lists, and both
            // lists are rebuilt from scratch on each call.
            m_listBindingParallelEdges.Clear();
            foreach (CBinding mapBinding in m_hookRebarParam.m_listBindings)
            {
                if (mapBinding.m_eBindingType == EBindingType.eBindingParallelEdge)
                {
                    m_listBindingParallelEdges.Add(mapBinding);
                }
            }

            m_listBindingExtendEdges.Clear();
            foreach (CBinding bindExtend in m_hookRebarParam.m_listBindings)
            {
                if (EBindingType.eBindingExtendEnd == bindExtend.m_eBindingType)
                {
                    m_listBindingExtendEdges.Add(bindExtend);
                }
            }

            // Chain-index to line-id entries are copied only while the id still resolves to a
            // ModelCurve, so lines deleted since the fill step drop out.
            m_dicModelCurveIds.Clear();

            // 拉钩使用的模型线存最正确的
            foreach(var pair in m_hookRebarParam.m_dicModelCurveIds)
            {
                ElementId refEleId = pair.Value;
                ModelCurve modelCurve = RevitMgr.CRevitMgr.GetInstance.GetElement(refEleId) as ModelCurve;
                if (null != modelCurve)
                {
                    m_dicModelCurveIds.Add(pair.Key,modelCurve.Id );
                }
               
            }

            // The section's reference, its plane and the host are bundled together; later steps
            // read cover data and the plane normal from this bundle.
            m_clsReference = new CReference(m_hookRebarParam.m_viewSection.m_Reference, m_hookRebarParam.m_viewSection.m_refPlane, m_hookRebarParam.m_host, null);
            return true;
        }

        private bool CalcHookRebar()
        {
            double generateDirection = m_hookRebarParam.m_dbGenerateDirection;
            // Converts the dialog's direction in degrees into the angle used to rotate the
            // section. For example, 0° gives π/2 and 90° gives 0.
            generateDirection = Math.PI/2 - generateDirection/180*Math.PI;

            string sLayout = m_hookRebarParam.m_sLayoutValue;
            // The layout value is "tie spacing/section spacing". Index 0 is used here, and index 1
            // is used in CalcRebarBasePosAndNormal.
            string[] layoutSpaces = sLayout.Split('/');
            if (layoutSpaces.Count() < 2)
            {
                return false;
            }
            double dbHookSpan = 0;
            try
            {
                // A value that cannot be parsed becomes 0, which then fails the diameter check
                // below, so the method returns false.
                dbHookSpan = System.Convert.ToDouble(layoutSpaces[0]);
            }
            catch (Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                dbHookSpan = 0;
            }
            RebarBarType rebarType =  m_hookRebarParam.m_rebarType;
            if (null == rebarType)
            {
                return false;
            }

            

            // The spacing is in millimetres, so the bar diameter, held in feet, is divided by the
            // mm-to-feet factor before the two are compared; a spacing smaller than one bar
            // diameter is rejected. After that the spacing is converted to feet.
            if (dbHookSpan < rebarType.BarDiameter/CCommonFunc.sc_fMMToFeet)
            {
                return false;
            }
            dbHookSpan *= CCommonFunc.sc_fMMToFeet;

            EHookLayType layType = m_hookRebarParam.m_eLayoutType;

            int nCurveCount = m_listRebarCurves.Count;
            for (int i = 0; i < nCurveCount; i++)
            {
                CRebarCurve curRebar = m_listRebarCurves[i];
                // Maps the section plane onto the plane X = section position X, with the chosen
                // generating direction lying along +Y.
                Transform   hookCurveTransform = GetHookCurveTransformonYZ(generateDirection, curRebar);

                
                CurveLoop curveLoop = new CurveLoop();
                IList<IList<Curve>> iListCurveLoop = null;
                try
                {
                    // Only the first linked chain becomes the loop; extra chains are logged but
                    // ignored. A throw here logs the error and moves on to the next section.
                    iListCurveLoop = CommonTools.GetLinkedCurves(curRebar.m_listCurves);
                    
                    if (null == iListCurveLoop || iListCurveLoop.Count == 0)
                    {
                        continue;
                    }

                    if( iListCurveLoop.Count > 1)
                    {
                        RevitLog.CRevitLog.getInstance.WriteLogFile("钢筋连接之后不闭合");
                        
                    }

                    foreach (Curve item in iListCurveLoop[0])
                    {
                        curveLoop.Append(item);
                    }

                }
                catch (System.Exception ex)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message );
                    continue;
                }

                // Once the loop is transformed, a Y/Z bounding box taken from tessellated points
                // gives the extent of the outline across and along the tie direction.
                curveLoop.Transform(hookCurveTransform);
                double minCurveYPoint = double.MaxValue;
                {
                    double maxCurveYPoint = double.MinValue;
                    double minCurveZPoint = double.MaxValue;
                    double maxCurveZPoint = double.MinValue;
                    foreach (Curve curCurve in curveLoop)
                    {
                        IList<XYZ> tempPoints = curCurve.Tessellate();
                        foreach (XYZ pt in tempPoints)
                        {
                            if (minCurveYPoint > pt.Y)
                            {
                                minCurveYPoint = pt.Y;
                            }

                            if (maxCurveYPoint < pt.Y)
                            {
                                maxCurveYPoint = pt.Y;
                            }

                            if (minCurveZPoint > pt.Z)
                            {
                                minCurveZPoint = pt.Z;
                            }

                            if (maxCurveZPoint < pt.Z)
                            {
                                maxCurveZPoint = pt.Z;
                            }
                        }
                    }
                    // X comes from the section position because, after the transform, the whole
                    // loop lies in the plane at that X.
                    XYZ center = new XYZ(curRebar.m_xyzCurPlanePos.X, minCurveYPoint, (minCurveZPoint + maxCurveZPoint) / 2);

                    PlanarFace tempPlanarFace = CRevitCreation.LBNewPlanarFace(curveLoop);
                    // The outline curves are dropped even when no face is made, so they are never
                    // laid as ties.
                    curRebar.m_listCurves.Clear();
                    if (null != tempPlanarFace)
                    {
                        // The first tie sits half a bar diameter above the lowest Y. In the cross
                        // layout, odd-numbered sections start half a spacing higher, which
                        // staggers ties between neighbouring sections.
                        double offset = rebarType.BarDiameter / 2;
                        double dCurYPoint = minCurveYPoint + offset;
                        if (layType == EHookLayType.eLayType_Cross && i % 2 == 1)
                            dCurYPoint += dbHookSpan / 2;
                        // The +Y tie direction is mapped back to element coordinates, so the
                        // resulting curves can be compared with it after their own inverse
                        // transform.
                        XYZ hookDirBeforeTransform = hookCurveTransform.Inverse.OfVector(XYZ.BasisY); 
                        // Stepping stops once Y passes maxY minus the standard bend diameter. For
                        // example, with minY 0, maxY 1, spacing 0.3, diameter 0.02 and bend 0.1,
                        // the steps are 0.01, 0.31 and 0.61; the next, 0.91, exceeds 0.9, so three
                        // cuts are made.
                        while (dCurYPoint <= (maxCurveYPoint - rebarType.StandardBendDiameter))
                        {
                            XYZ retPt = new XYZ(center.X, dCurYPoint, center.Z);
                            IList<Curve> interCurves = null;
                            // Each step cuts the planar face at the current Y and gets back zero
                            // or more curves, which become tie segments.
                            if (CommonTools.Intersect(tempPlanarFace, retPt, XYZ.BasisY, out interCurves))
                            {
                                foreach (var interCurve in interCurves)
                                {
                                    //当前模型线
                                    Curve curveItem = interCurve.CreateTransformed(hookCurveTransform.Inverse);
                                    XYZ   curveDir = CommonTools.GetDirection(curveItem,0);
                                    // If the curve's side direction, its direction crossed with
                                    // the section normal, points more than 90° away from the tie
                                    // direction, the curve is reversed so that every tie in the
                                    // section has the same orientation.
                                    XYZ   sideDir = curveDir.CrossProduct(curRebar.m_xyzCurPlaneNormal);
                                    if(sideDir.AngleTo(hookDirBeforeTransform) > Math.PI/2)
                                    {
                                        curveItem = curveItem.CreateReversed();
                                    }


                                    curRebar.m_listCurves.Add(curveItem);

                                }
                            }
                            dCurYPoint += dbHookSpan;
                        }
                    }
                    
                }
                
            }
            return true;

        }

        protected bool FillRebarParam(CParam pParam)
        {
            // Forwards the parameter unchanged to CollectModelCurveCurPlane.
            return CollectModelCurveCurPlane(pParam);
        }

        /// <summary>
        /// The first rotation turns the section about its negative normal by the given angle,
        /// around the section position. The second rotation brings that negative normal onto +X. If
        /// the two already point opposite ways, a half turn about Z is used, because their cross
        /// product would be zero. If they already match, no second rotation is applied.
        /// </summary>
        private Transform GetHookCurveTransformonYZ(double dbAngle, CRebarCurve rebarCurve)
        {
            XYZ dir = -rebarCurve.m_xyzCurPlaneNormal;
            Transform transGenera = Transform.CreateRotationAtPoint(dir, dbAngle, rebarCurve.m_xyzCurPlanePos);

            dbAngle = dir.AngleTo(XYZ.BasisX);
            if ( Math.Abs( dbAngle - Math.PI) < 1e-6)
            {
                Transform transRotate = Transform.CreateRotationAtPoint(XYZ.BasisZ, Math.PI, rebarCurve.m_xyzCurPlanePos);
                // Multiply composes the two transforms so that transGenera is applied first and
                // transRotate second.
                transGenera = transRotate.Multiply(transGenera);
            }
            else if (Math.Abs(dbAngle) > 1e-6)
            {
                XYZ axis = dir.CrossProduct(XYZ.BasisX);
                Transform transRotate = Transform.CreateRotationAtPoint(axis, dbAngle, rebarCurve.m_xyzCurPlanePos);
                transGenera = transRotate.Multiply(transGenera);
            }

            return transGenera;
        }

        /// <summary>
        /// Fills the chain-index to line-id map for the current section. The drawn lines must be
        /// linked, and an open chain is either handed back to the user or closed automatically. The
        /// chained lines are pinned and restyled as hook lines.
        /// </summary>
        protected bool CollectModelCurveCurPlane(CParam pParam)
        {
            CRebarParam param = pParam as CRebarParam;
            if (pParam == null)
            {
                return false;
            }
            Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (null == doc) return false;

            FilteredElementCollector filterModelCurve = new FilteredElementCollector(doc);
            // All elements in the Lines category are scanned. Only model curves whose sketch plane
            // matches the section's reference plane are kept, with X axis, Y axis, origin and
            // normal each equal within 1e-6; a plane in the same position but with a different
            // origin or axes is left out.
            IList< Element > modelCurves = filterModelCurve.OfCategory(BuiltInCategory.OST_Lines).ToElements();
            IList<ModelCurve> curModelCurves = new List<ModelCurve>();
            foreach (var modelCurve in modelCurves)
            {
                ModelCurve curModelCurve = modelCurve as ModelCurve;
                if (null != curModelCurve)
                {
                    Plane curPlane = curModelCurve.SketchPlane.GetPlane();
                    Plane viewPlane = m_hookRebarParam.m_viewSection.m_refPlane.GetPlane();
                    if (curPlane.XVec.DistanceTo(viewPlane.XVec) < 1e-6 &&
                        curPlane.YVec.DistanceTo(viewPlane.YVec) < 1e-6 &&
                        curPlane.Origin.DistanceTo(viewPlane.Origin) < 1e-6 &&
                        curPlane.Normal.DistanceTo(viewPlane.Normal) < 1e-6)
                    {
                        curModelCurves.Add(curModelCurve);
                    }
                }
            }
            if (curModelCurves.Count == 0)
            {
                TaskDialog.Show("Error", "当前界面上没有模型线，请添加模型线");
                return false;
            }

            // 检查图层是否符合钢筋定义的
            for(int i = 0 ; i <curModelCurves.Count ; )
            {
                ModelCurve tempCurve = curModelCurves[i];
                GraphicsStyle tempStyle = tempCurve.LineStyle as GraphicsStyle;
                if( null != tempStyle &&  null !=tempStyle.GraphicsStyleCategory 
                    && !(tempStyle.GraphicsStyleCategory.GetLineWeight( GraphicsStyleType.Projection) > 3))
                {
                    i++;
                    continue;
                }

                curModelCurves.RemoveAt(i);
            }

            if (curModelCurves.Count == 0)
            {
                TaskDialog.Show("Error", "当前界面上没有模型线，请添加模型线");
                return false;
            }

            IList<Curve> curves = new List<Curve>();
            foreach (var modelCurve in curModelCurves)
            {
                if (null != modelCurve)
                    curves.Add(modelCurve.GeometryCurve);
            }

            // An empty first chain means no usable outline, and the method returns false.
            IList<IList<Curve>> linkedCurves = CommonTools.GetLinkedCurves(curves);
            if (null == linkedCurves || linkedCurves.Count == 0 || linkedCurves[0].Count == 0)
                return false;

            // The highlight below gives lines the free line style, which the weight check above
            // drops; the lines the user is left to mend get their own style back.
            IList<Element> listLineStyles = curModelCurves.Select(mc => mc.LineStyle).ToList();
            void RestoreLineStyles()
            {
                RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                for (int i = 0; i < curModelCurves.Count; i++)
                    curModelCurves[i].LineStyle = listLineStyles[i];
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            // Only failures after this point need the original styles back, since the highlight
            // happens past this check.
            if (!CheckModelCurvesLinked(linkedCurves, curModelCurves))
            {
                RestoreLineStyles();
                return false;
            }
            IList<Curve> linkedCurves0 = linkedCurves[0];
            // The chain is treated as open when the start of its first curve and the end of its
            // last curve are more than 1e-6 apart.
            XYZ pxStart = linkedCurves0[0].GetEndPoint(0);
            XYZ pxEnd =  linkedCurves0[linkedCurves0.Count - 1].GetEndPoint(1);
            bool bClosed = true;
            if (pxStart.DistanceTo(pxEnd) > 1e-6)
            {
                IList<Curve> curList = new List<Curve>();
                curList.Add(linkedCurves0[0]);
                curList.Add(linkedCurves0[linkedCurves0.Count - 1]);
                highlightModelCurve(curList, curModelCurves);
                TaskDialog hookDialog = new TaskDialog("提示");
                hookDialog.MainContent ="模型线没有闭合，是否手动调整？";
                hookDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "是");
                hookDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "否，自动闭合模型线");
                TaskDialogResult HookDialogResult = hookDialog.Show();
                // Any choice other than the auto-close link, including closing the dialog,
                // restores the styles and stops, so the user can adjust the lines by hand.
                if (TaskDialogResult.CommandLink2 != HookDialogResult)
                {
                    RestoreLineStyles();
                    return false;
                }

                bClosed = false;
                
            }

            // The first pass maps each chain position to the index of its matching model line, as
            // found by GetModelCurveByCurve.
            param.m_dicModelCurveIds.Clear();
            if(linkedCurves.Count > 0)
            {
                IList<Curve> curLinkedCurves0 = linkedCurves[0];
                for (int i = 0; i < curLinkedCurves0.Count; ++i)
                {
                    int refIndex = GetModelCurveByCurve(curLinkedCurves0[ i],curModelCurves);
                    if (refIndex >= 0 && refIndex <  curModelCurves.Count)
                    {
                        param.m_dicModelCurveIds.Add(i,curModelCurves[refIndex].Id);
                    }
                }
                
            }
            
            if (false == bClosed)
            {
				RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                try
                {
                     // The closing line runs from the chain's end back to its start, on the first
                     // line's sketch plane. If creating it fails, the error is logged, the
                     // transaction is rolled back, and the chain stays open.
                     Line line = Line.CreateBound(pxEnd, pxStart);
                     ModelCurve curModelCurve = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().Create.NewModelCurve(line, curModelCurves[0].SketchPlane);
                     // It joins the chain, so the pass below files it as the last outline line.
                     linkedCurves0.Add(line);
                     curModelCurves.Add(curModelCurve);
                     RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                }
                catch(System.Exception ex)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message );
                    RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                }
            }

            // All kept lines are pinned, including the closing line if one was added.
            CommonTools.SetModelCurvePinned(curModelCurves, true);

            GraphicsStyle hookStyle = RevitMgr.CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EHookLineStyle);
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            // The map is rebuilt inside the restyle transaction, so it also covers the closing
            // line and contains only the lines that were actually given the hook style.
            param.m_dicModelCurveIds.Clear();
            if (linkedCurves.Count > 0)
            {
                IList<Curve> hookLinkedCurves0 = linkedCurves[0];
                for (int i = 0; i < hookLinkedCurves0.Count; ++i)
                {
                    int hookIndex = GetModelCurveByCurve(hookLinkedCurves0[i], curModelCurves);
                    if (hookIndex >= 0 && hookIndex < curModelCurves.Count)
                    {
                        curModelCurves[hookIndex].LineStyle = hookStyle;
                        param.m_dicModelCurveIds.Add(i, curModelCurves[hookIndex].Id);
                    }
                }
            }
            RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            return true;
        }

        /// <summary>
        /// Creates one section for each station along the base line. Each section holds a point and
        /// a plane normal, and the list is cleared first, so a failed call leaves it empty.
        /// </summary>
        protected override bool CalcRebarBasePosAndNormal()
        {
            m_listRebarCurves.Clear();

            if (null == m_listBaseCurves || m_listBaseCurves.Count == 0)
            {
                return false;
            }

            string sSpan = m_hookRebarParam.m_sLayoutValue;
            string[] rebarSpan = sSpan.Split('/');
            if (rebarSpan.Count() < 2)
            {
                return false;
            }

            double dbHookSpan = 0;
            try
            {
                // Index 1 of the layout value is the spacing between sections; a parse failure
                // gives 0, which the diameter check below rejects.
                dbHookSpan = System.Convert.ToDouble(rebarSpan[1]);
            }
            catch (Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                dbHookSpan = 0;
            }
            RebarBarType rebarType = m_hookRebarParam.m_rebarType;
            if (null == rebarType)
            {
                return false;
            }

            if (dbHookSpan < rebarType.BarDiameter / CCommonFunc.sc_fMMToFeet)
            {
                return false;
            }
            dbHookSpan *= CCommonFunc.sc_fMMToFeet;
            
            // The cross layout halves the section spacing. This pairs with the half-spacing offset
            // of odd sections in CalcHookRebar.
            if (EHookLayType.eLayType_Cross ==  m_hookRebarParam.m_eLayoutType)
            {
                dbHookSpan /= 2;
            }

            double dbCover = CommonTools.GetCoverDistance(m_clsReference.m_hostele, m_clsReference.m_PlanarFaceRef);
            double firstDis = dbCover + rebarType.BarDiameter / 2;
            
            XYZ firstTangent = CommonTools.GetDirection(m_listBaseCurves, 0, true);
            if (null == firstTangent)
            {
                return false;
            }

            double dbLen = CommonTools.GetLength(m_listBaseCurves, false);
            const int nMaxSections = 10000;
            for (int i = 0; i < nMaxSections; i++)
            {
                // Stations start at cover plus half a bar diameter and step by the spacing, each
                // expressed as a fraction of the base line length. For example, cover 0.1,
                // diameter 0.04, spacing 0.5 and length 1.2 give distances 0.12, 0.62 and 1.12, or
                // fractions 0.1, 0.517 and 0.933; 1.62 gives a fraction above 1, so placement
                // stops. There are at most 10000 sections.
                double curveLengthPer = (firstDis + i * dbHookSpan) / dbLen;
                if (curveLengthPer <= -double.Epsilon || (curveLengthPer - 1) >= double.Epsilon)
                {
                    break;
                }
                XYZ tangent = CommonTools.GetDirection(m_listBaseCurves, curveLengthPer, true);
                if (null == tangent)
                {
                    break;
                }
                // The rotation that turns the first tangent into the tangent at this station is
                // applied to the reference plane's negative normal, so section normals follow
                // bends in the base line. On a straight stretch the axis is near zero and the
                // identity transform is used.
                XYZ axis = firstTangent.CrossProduct(tangent);
                double angle = firstTangent.AngleTo(tangent);
                Autodesk.Revit.DB.Transform transRotate = Autodesk.Revit.DB.Transform.Identity;
                if (axis.DistanceTo(XYZ.Zero) >= 0.0001)
                {
                    transRotate = Autodesk.Revit.DB.Transform.CreateRotation(axis, angle);
                }
                tangent = transRotate.OfVector(-m_clsReference.m_ReferencePlane.GetPlane().Normal);
                XYZ pnt = CommonTools.Evaluate(m_listBaseCurves, curveLengthPer, true);
                if (null == pnt)
                {
                    break;
                }
                CRebarCurve curRebar = new CRebarCurve(pnt, tangent);
                m_listRebarCurves.Add(curRebar);

            }
            return true;
        }

        /// <summary>
        /// 生成钢筋
        /// </summary>
        /// <returns></returns>
        protected override bool CreateRebar()
        {
            int nCountCur = 0;
            IList<Rebar> resultRebars = new List<Rebar>();
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // The hook angle is converted from degrees to radians before the hook type is
                // created.
                double dbHookAngle = m_hookRebarParam.m_dbHookAngle;

                dbHookAngle = dbHookAngle / 180 * Math.PI;
                RebarHookType rebarHookType = CRevitCreation.LBCreateRabarHookType(dbHookAngle, 2 );
                if (null != m_hookRebarParam.m_rebarType && null != rebarHookType)
                {
                    // Segments whose length is at or below the standard bend diameter plus two bar
                    // diameters plus a fixed constant are skipped.
                    double dMinLen = m_hookRebarParam.m_rebarType.StandardBendDiameter + m_hookRebarParam.m_rebarType.BarDiameter * 2 + 0.0853018372703406;

                    foreach (var rebarCurve in m_listRebarCurves)
                    {
                        if (null == rebarCurve.m_listCurves || rebarCurve.m_listCurves.Count == 0)
                        {
                            continue;
                        }

                        // Section curves and normals are kept in element coordinates and are mapped
                        // to model space for creation.
                        XYZ hostNormal = m_eleTrans.OfVector(rebarCurve.m_xyzCurPlaneNormal);
                        
                        

                        foreach (var curve in rebarCurve.m_listCurves)
                        {
                            if (curve.Length <= dMinLen)
                            {
                                continue;
                            }

                            // Each segment and its section normal are mapped into model space
                            // before the hook bars are created along that segment.
                            IList<Rebar> hookRebars = CRevitCreation.LBCreateHookFromCurve(m_clsReference.m_hostele, m_hookRebarParam.m_rebarType, curve.CreateTransformed(m_eleTrans), hostNormal, rebarHookType);
                            foreach (var rebar in hookRebars)
                            {
                                resultRebars.Add(rebar);
                            }

                        }
                        
                        // After each section, CommitTransaction is passed the number of bars added
                        // since its last successful return, and the running count advances only
                        // when it returns true.
                        if (RevitMgr.CRevitMgr.GetInstance.CommitTransaction(resultRebars.Count - nCountCur))
                        {
                            nCountCur = resultRebars.Count;
                        }
                    }


                }
                // All created bars are shown, then grouped, and the transaction is committed. Any
                // exception rolls back, clears the result list and returns false.
                RevitMgr.CRevitMgr.GetInstance.ShowRebar(resultRebars, true, true);
                IList<ElementId> rebarIds = new List<ElementId> ();
                foreach (var resultRebar in resultRebars)
                {
                    rebarIds.Add(resultRebar.Id);
                }
                CRevitCreation.LBNewGroup(rebarIds);
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                
            }
            catch (Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                resultRebars.Clear();
                return false;
            }


            return true;
        }       

        /// <summary>
        /// The first access creates the single shared object, and later accesses return that same
        /// object.
        /// </summary>
        public static CMappingHookRebar instance
        {
            get
            {
                if (null == m_RebarHook)
                {
                    m_RebarHook = new CMappingHookRebar();
                }
                return m_RebarHook;
            }
        }
    }
}
