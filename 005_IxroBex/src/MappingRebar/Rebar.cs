/*
 * Drives the rebar commands in Revit through one shared CRebarExecute instance, which keeps a list
 * of pending parameter objects. Each parameter object carries a handler that CMappingRebarFactory
 * picks by command type. Run checks a certificate and the document, drops stale or finished
 * params, and for new rebar commands and Execute first asks each pending handler to fill its
 * params. Execute and Cancel then run every pending handler under a progress dialog, clear the
 * view data and empty the list. Any other command builds or reuses a param, runs its handler and,
 * on success, adds the param to the list. The small classes at the top only hold positions,
 * normals, spacings and curve lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RevitMgr;
using RevitLog;
using IxroBex.CommonClasses;
using IxroBex.AppEntry;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using KnScrollBarPackage;

// 隧道衬砌钢筋放样
namespace IxroBex.MappingRebar
{
    /// <summary>
    /// Plain holder of a number, a normal that starts as the zero vector, and a list of spacing
    /// values that starts empty.
    /// </summary>
    public class CSpaceData
    {
        public int m_iNo;
        public XYZ m_xyzNormal = XYZ.Zero;
        public IList<double> m_listSpaces = new List<double>();
    }

    /// <summary>
    /// Pairs a position with its normal; the constructor stores both references as given, with no
    /// null checks.
    /// </summary>
    public class CPosNomal
    {
        public XYZ m_xyzPos;
        public XYZ m_xyzNormal;
        public CPosNomal(XYZ xyzPos, XYZ xyzNormal)
        {
            this.m_xyzPos = xyzPos;
            this.m_xyzNormal = xyzNormal;
        }
    }

    /// <summary>
    /// Groups curve data for one binding; the constructor creates the three lists empty, while the
    /// start and end normals stay null until set.
    /// </summary>
    public class CBindingFaceCurve
    {
        public CBinding m_binding;
        public IList<CPosNomal> m_listPosNormals;
        public IList<Curve> m_listAssistCurves;
        public IList<IList<Curve>> m_listlistRebarCurves;
        public XYZ m_StartNormal;
        public XYZ m_EndNormal;
        public CBindingFaceCurve(CBinding binding)
        {
            this.m_binding = binding;
            this.m_listPosNormals = new List<CPosNomal>();
            this.m_listAssistCurves = new List<Curve>();
            this.m_listlistRebarCurves = new List<IList<Curve>>();
        }
    }

    /// <summary>
    /// Single coordinator reached through GetInstance. It owns the pending param list, which
    /// persists between command runs and is emptied only by ClearViewData or pruned by
    /// ClearInvalidParam.
    /// </summary>
    internal class CRebarExecute
    {
        static private CRebarExecute m_RebarInstance = null;
        private IList<FunctionType> m_listFuncs = new List<FunctionType>();

        /// <summary>
        /// Pending params in the order they were added; GetRebarParam treats the last entry as the
        /// current one for edge and extend commands.
        /// </summary>
        public IList<CParam> m_listRebarParams = new List<CParam>();
        public bool Run(FunctionType eFunc, ExternalCommandData commandData)
        {
            // 检测认证文件是否ok .0829
            if (!ObraRen.LubanNetNamedPileServer.GetInstance().CheckSteelRevitCert(false, false, true))
            {
                return false;
            }
            // Initialized before IsDocumentValid, since that check reads the document through the
            // same manager.
            CRevitMgr.GetInstance.Initialize(commandData.Application);

            if (!IsDocumentValid())
            {
                return false;
            }

            // Being a public field, the list may have been replaced with null; an empty list is
            // put back so the loops below can run.
            if (m_listRebarParams == null)
            {
                m_listRebarParams = new List<CParam>();
            }

            // Pruning first means finished or invalid params are never filled, checked or executed
            // again.
            this.ClearInvalidParam();

            // For new rebar commands and Execute, ContinueCommand fills the params still pending;
            // if any fill fails, nothing else runs.
            if (!ContinueCommand(eFunc))
            {
                return false;
            }

            try
            {
                if (FunctionType.enum_Cancel == eFunc || FunctionType.enum_Execute == eFunc)
                {
                    DateTime startTime = DateTime.Now;
                    if (FunctionType.enum_Execute == eFunc)
                    {
                        // Validation pass: each handler checks its param data before any rebar is
                        // created. The first failure returns false before the progress dialog
                        // opens, and the finally block still calls CloseProgressDialog.
                        foreach (var param in m_listRebarParams)
                        {
                            if (param != null && param.m_pMappingRebar != null)
                            {
                                if (!param.m_pMappingRebar.RunMappingRebar(FunctionType.enum_CheckRebarParamData, param))
                                    return false;
                            }
                        }

                    }
                    CKnScrollBarPackage.getInstance().ShowProgressDialog("");
                    CKnScrollBarPackage.getInstance().SetShowInformation("创建钢筋中，请稍候...");
                    bool bAllFinished = true;
                    // Every param is run even after one fails, so bAllFinished is the AND of all
                    // results; only params that succeeded are marked finished.
                    foreach (var param in m_listRebarParams)
                    {
                        if (param != null && param.m_pMappingRebar != null)
                        {
                            bool bResult = param.m_pMappingRebar.RunMappingRebar(eFunc, param);
                            bAllFinished &= bResult;

                            if (bResult)
                            {
                                param.m_CommandState = EParamState.eState_Finish;
                            }
                        }
                    }

                    // Model curves on the section plane are deleted only for Cancel; Execute keeps
                    // them. In both cases ClearViewData empties the param list unless it returns
                    // early or throws.
                    ClearViewData(FunctionType.enum_Cancel == eFunc);
                    CKnScrollBarPackage.getInstance().CloseProgressDialog();
                    TimeSpan span = DateTime.Now - startTime;
                    // TimeSpan.ToString gives hh:mm:ss followed by fractional seconds when
                    // present, so the first eight characters keep just hh:mm:ss, e.g. 00:01:23
                    // from 00:01:23.4567890.
                    string outstr = "创建完成,运行时间" + span.ToString().Substring(0, 8);
                    // A param that failed to execute is not reported as done, and the command fails.
                    if (FunctionType.enum_Execute == eFunc && bAllFinished)
                    {
                        TaskDialog.Show("创建完成", outstr);
                    }

                    LbRebarAppUIMgr.instance.SetRibbonItemStateByFunctionType(eFunc);

                    // Cancel always reports success here; Execute succeeds only if every param
                    // ran.
                    return FunctionType.enum_Execute != eFunc || bAllFinished;
                }
                // Batch commands return above; every other command builds or reuses a param here.
                // For edge and extend commands with an empty list, param2 is null and the
                // dereference lands in the catch, which logs it and fails the command.
                CParam param2 = GetRebarParam(eFunc);
                // If the factory has no handler for eFunc, m_pMappingRebar is null and this call
                // also throws into the catch. A false result only skips registration: the method
                // still reaches the final return true.
                if (param2.m_pMappingRebar.RunMappingRebar(eFunc, param2))
                {
                    // Edge and extend commands reuse the last param, which is already in the list,
                    // so it keeps its state and is not added twice.
                    if (!m_listRebarParams.Contains(param2))
                    {
                        param2.m_CommandState = EParamState.eState_Start;
                        m_listRebarParams.Add(param2);
                    }
                    LbRebarAppUIMgr.instance.SetRibbonItemStateByFunctionType(eFunc);
                }
            }
            catch (Exception e)
            {
                CRevitLog.getInstance.WriteLogFile(e.Message);
                // A logged exception is reported as a failed command, not as success.
                return false;
            }
            finally
            {
                CKnScrollBarPackage.getInstance().CloseProgressDialog();
            }
            return true;
        }

        /// <summary>
        /// Returns true at once when nothing is pending. For new rebar commands and Execute, it
        /// asks each pending handler to fill its param and marks the param filled on success. A
        /// failure sets the result to false, but the loop goes on, so later params are still
        /// filled. Other commands pass without touching the list.
        /// </summary>
        private bool ContinueCommand(FunctionType eFunc)
        {
            if (m_listRebarParams.Count == 0)
            {
                return true;
            }

            bool bOK = true;
            switch (eFunc)
            {
                case FunctionType.enum_Free_Rebar:
                case FunctionType.enum_Hook_Rebar:
                case FunctionType.enum_Profile_Rebar:
                case FunctionType.enum_DrawBaseLine:
                case FunctionType.enum_Execute:
                    for (int i = 0; i < m_listRebarParams.Count; i++)                    
                    {
                        CParam param = m_listRebarParams[i];
                        if (param == null || param.m_pMappingRebar == null)
                        {
                            continue;
                        }
                        // Params already filled are skipped, so repeated commands do not refill
                        // them.
                        if (param.m_CommandState != EParamState.eState_ParamFilled)
                        {
                            if (!param.m_pMappingRebar.RunMappingRebar(FunctionType.enum_FillParam, param))
                            {
                                bOK = false;
                            }
                            else
                            {
                                param.m_CommandState = EParamState.eState_ParamFilled;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return bOK;
        }
        /// <summary>
        /// Resets the ribbon and model panel, clears the shared base curve list and deletes the
        /// cutting instance. It then handles only the first param that is a CRebarParam with a
        /// valid view section, before emptying the list.
        /// </summary>
        public void ClearViewData(bool bClearModelCurves = false, bool bClearSection = false)
        {
            try
            {
                LbRebarAppUIMgr.instance.SetRibbonItemStateByFunctionType(FunctionType.enum_Cancel);
                CRevitMgr.SetModelPanelState(false);
                if (CRebarParam.m_listbaseCurves != null)
                {
                    CRebarParam.m_listbaseCurves.Clear();
                }                
                Document doc = CRevitMgr.GetInstance.GetRvtDoc();
                if (doc == null)
                {
                    // Returning here leaves m_listRebarParams uncleared.
                    return;
                }
                CRevitMgr.GetInstance.DeleteCuttingInstance();


                foreach (var item in m_listRebarParams)
                {
                    CRebarParam param = item as CRebarParam;
                    if (param != null && param.m_viewSection != null && param.m_viewSection.IsViewSectionValid())
                    {
                        // Switches back to the view stored before the section was opened, then
                        // forgets the stored id so it is not restored twice.
                        if (bClearSection)
                        {
                            if ((null != param.m_viewSection.m_oldViewId))
                            {
                                View oldView = CRevitMgr.GetInstance.GetElement(param.m_viewSection.m_oldViewId) as View;
                                if (oldView != null)
                                {
                                    CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = oldView;
                                }
                                param.m_viewSection.m_oldViewId = null;
                            }
                        }

                        // Without curve deletion, the loop stops after the first section param.
                        if (bClearModelCurves == false)
                            break;

                        CRevitMgr.GetInstance.StartTransaction();


                        FilteredElementCollector collector = new FilteredElementCollector(doc);
                        // Every line element in the document is scanned; only model curves whose
                        // sketch plane matches the section's reference plane are deleted.
                        IList<Element> modelList = collector.OfCategory(BuiltInCategory.OST_Lines).ToElements();
                        List<ElementId> delListIds = new List<ElementId>();
                        foreach (var modelItem in modelList)
                        {
                            ModelCurve modelCurve = modelItem as ModelCurve;
                            if (modelCurve != null)
                            {
                                Autodesk.Revit.DB.Plane modelPlane = modelCurve.SketchPlane.GetPlane();
                                Autodesk.Revit.DB.Plane templatePlane = param.m_viewSection.m_refPlane.GetPlane();

                                // The plane vectors are compared as points within 1e-6, so the X
                                // axis, Y axis, origin and normal must all match. A plane whose
                                // normal is reversed therefore does not match.
                                if (Math.Abs(modelPlane.XVec.DistanceTo(templatePlane.XVec)) < 0.000001
                                    && Math.Abs(modelPlane.YVec.DistanceTo(templatePlane.YVec)) < 0.000001
                                    && Math.Abs(modelPlane.Origin.DistanceTo(templatePlane.Origin)) < 0.000001
                                    && Math.Abs(modelPlane.Normal.DistanceTo(templatePlane.Normal)) < 0.000001)

                                {
                                    modelCurve.Pinned = false;
                                    delListIds.Add(modelCurve.Id);
                                }
                            }
                        }

                        CRevitMgr.GetInstance.DelElements(delListIds);
                        CRevitMgr.GetInstance.CommitTransaction();
                        // Only one param's section plane is cleared per call.
                        break;
                    }
                }
                this.m_listRebarParams.Clear();
            }
            catch (Exception e)
            {
                // On any exception, the current transaction is rolled back and the message logged;
                // the param list is then left as it was.
                CRevitMgr.GetInstance.RollBackTransaction();
                CRevitLog.getInstance.WriteLogFile(e.Message);
            }

        }

        /// <summary>
        /// Builds a fresh param of the type matching the command, or returns the last pending param
        /// for edge and extend commands. In every non-null case, the handler for eFunc is set on
        /// it, replacing any earlier handler. Example: enum_Free_Edge after a hook param gives that
        /// hook param the free-rebar handler.
        /// </summary>
        private CParam GetRebarParam(FunctionType eFunc)
        {
            CParam param = null;
            switch (eFunc)
            {
                case FunctionType.enum_Free_Rebar:
                    param = new CRebarFreeParam();
                    break;
                case FunctionType.enum_Profile_Rebar:
                    param = new CRebarProfileParam();
                    break;
                case FunctionType.enum_Hook_Rebar:
                    param = new CRebarHookParam();
                    break;
                case FunctionType.enum_DrawBaseLine:
                    param = new CRebarParam();
                    break;
                case FunctionType.enum_Tunnel_Up_Edge:
                case FunctionType.enum_Tunnel_Up_ModelCurve:
                case FunctionType.enum_Tunnel_Down_Edge:
                case FunctionType.enum_Tunnel_Down_ModelCurve:
                case FunctionType.enum_Profile_ParallelEdge:
                case FunctionType.enum_Free_Edge:
                case FunctionType.enum_Hook_Edge:
                case FunctionType.enum_Free_ExtendEnd:

                    if (m_listRebarParams.Count > 0)
                    {
                        param = m_listRebarParams[m_listRebarParams.Count-1];
                    }
                    break;
                default:
                    // Any other command, including unregistered ones, gets a base CParam, whose
                    // handler may then be null.
                    param = new CParam();
                    break;
            }
            if (param != null)
            {
                param.m_pMappingRebar = CMappingRebarFactory.Instance.GetMappingClass(eFunc);
            }
            // Runs even when param is null; the cast in SyncViewSectionParam then yields null and
            // nothing happens.
            SyncViewSectionParam(param);
            return param;
        }

        /// <summary>
        /// Copies the view section and host from every CRebarParam in the list in turn, so the
        /// values left are those of the last CRebarParam. Example: with the list [A, plain CParam,
        /// C], the new param ends up with C's section and host. An empty list leaves them
        /// untouched.
        /// </summary>
        private void SyncViewSectionParam(CParam pParam)
        {
            CRebarParam param = pParam as CRebarParam;
            if (param != null)
            {
                for (int i = 0; i < m_listRebarParams.Count; i++)
                {
                    CRebarParam paramItem = m_listRebarParams[i] as CRebarParam;
                    if (paramItem != null)
                    {
                        param.m_viewSection = paramItem.m_viewSection;
                        param.m_host = paramItem.m_host;
                    }
                }
            }
        }

        /// <summary>
        /// Removes entries in place, and the index moves only when an entry is kept, so adjacent
        /// removals are not skipped. Example: [ok, null, finished, ok] checks indexes 0, 1, 1, 1
        /// and becomes [ok, ok].
        /// </summary>
        private void ClearInvalidParam()
        {
            if (m_listRebarParams.Count == 0)
            {
                return;
            }
            int i = 0;
            while (i < m_listRebarParams.Count)
            {
                CParam param = m_listRebarParams[i];
                if (param == null || param.m_pMappingRebar == null || EParamState.eState_Finish == param.m_CommandState || !param.IsValidParam())
                {
                    m_listRebarParams.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Shows an error dialog and returns false when there is no active document or it is a
        /// family document.
        /// </summary>
        private bool IsDocumentValid()
        {
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            if (doc == null)
            {
                TaskDialog.Show("Error", "当前获取的工程为空，请重新操作");
                return false;
            }
            if (doc.IsFamilyDocument)
            {
                TaskDialog.Show("Error", "当前的工程为族文件，请打开正确的工程");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Created lazily on first access; later calls return the same instance and its pending
        /// list.
        /// </summary>
        static public CRebarExecute GetInstance
        {
            get
            {
                if (m_RebarInstance == null)
                {
                    m_RebarInstance = new CRebarExecute();
                }
                return m_RebarInstance;
            }
        }

    }

    //Factory
    class CMappingRebarFactory
    {
        /// <summary>
        /// Keys are the integer values of FunctionType, and several commands share one handler
        /// instance. For example, the four tunnel edge and model curve commands and double cables
        /// all map to the tunnel handler.
        /// </summary>
        private static Dictionary<int, IMappingRebar> m_mapRabar = new Dictionary<int, IMappingRebar>();
        /// <summary>
        /// Runs once, on the first Instance access; the table is filled by indexer assignment, so a
        /// key listed twice keeps the last value.
        /// </summary>
        private CMappingRebarFactory()
        {
            m_mapRabar[(int)FunctionType.enum_Tunnel_Up_Edge] = CMappingRebarTunnel.instance;
            m_mapRabar[(int)FunctionType.enum_Tunnel_Up_ModelCurve] = CMappingRebarTunnel.instance;
            m_mapRabar[(int)FunctionType.enum_Tunnel_Down_Edge] = CMappingRebarTunnel.instance;
            m_mapRabar[(int)FunctionType.enum_Tunnel_Down_ModelCurve] = CMappingRebarTunnel.instance;
            m_mapRabar[(int)FunctionType.enum_Drawing_Double_Cables] = CMappingRebarTunnel.instance;
            //pile
            m_mapRabar[(int)FunctionType.enum_Pile_Rebar] = CMappingRebarPile.instance;

            //platform
            m_mapRabar[(int)FunctionType.enum_Platform] = MappingRebarPlatform.instance;

            m_mapRabar[(int)FunctionType.enum_Mesh_Rebar] = CMappingRebarMesh.instance;

            m_mapRabar[(int)FunctionType.enum_Profile_Rebar] = CMappingRebarProfile.instance;
            m_mapRabar[(int)FunctionType.enum_Profile_ParallelEdge] = CMappingRebarProfile.instance;          

            m_mapRabar[(int)FunctionType.enum_Free_Rebar] = CMappingRebarFree.instance;
            m_mapRabar[(int)FunctionType.enum_Free_Edge] = CMappingRebarFree.instance;
            m_mapRabar[(int)FunctionType.enum_Free_ExtendEnd] = CMappingRebarFree.instance;

            m_mapRabar[(int)FunctionType.enum_Hook_Rebar] = CMappingHookRebar.instance;
            m_mapRabar[(int)FunctionType.enum_Hook_Edge] = CMappingHookRebar.instance;

            m_mapRabar[(int)FunctionType.enum_Extend_Trim] = CMappingRebarExtensionTrim.instance;
            m_mapRabar[(int)FunctionType.enum_DrawBaseLine] = CMappingRebarDrawBaseLine.instance;

        }
        static CMappingRebarFactory m_Factory = null;
        static public CMappingRebarFactory Instance
        {
            get
            {
                if (m_Factory == null)
                {
                    m_Factory = new CMappingRebarFactory();
                }
                return m_Factory;
            }
        }
        /// <summary>
        /// Returns null for commands that are not registered, such as Execute and Cancel; those
        /// batch commands use the handler already stored on each param instead.
        /// </summary>
        public IMappingRebar GetMappingClass(FunctionType eFunc)
        {
            IMappingRebar ret;
            if (m_mapRabar.TryGetValue((int)eFunc, out ret))
            {
                return ret;
            }
            return null;
        }
    }

}
