/*
 * Lays out rebar meshes on a Revit host element in two phases that share state through one
 * long-lived object. A start call, in profile or plane style, first clears the previous run. It
 * then shows a settings dialog, has the user pick a planar face and reference edges, and stores
 * them with the cover distance in m_FaceData. Profile style also adds a reference plane, switches
 * to a section view and cuts the host with a cutting family instance. A later execute call turns
 * the stored geometry into bar curves, trims, extends and hooks them, creates the rebar and
 * restores the view; cancel only restores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using IxroBex.CommonClasses;
using IxroBex.ShowDialog;
using CommonToolUnit;
using CreationUnit;
using View = Autodesk.Revit.DB.View;


namespace IxroBex.MappingRebar
{
    /// <summary>
    /// The fields hold everything between the start call and the execute or cancel call, so both
    /// calls must reach the same object. The instance property provides it, and the next start call
    /// overwrites the fields after Init.
    /// </summary>
    class CMappingRebarMesh : IMappingRebar
    {
        /// <summary>
        /// Creates the shared object on first access and returns the same one afterwards, so
        /// geometry picked during a start call is still available when the execute call arrives.
        /// </summary>
        public static CMappingRebarMesh instance
        {
            get
            {
                if (m_clsRebarMesh == null)
                {
                    m_clsRebarMesh = new CMappingRebarMesh();
                }
                return m_clsRebarMesh;
            }
        }
        XYZ m_xyzFacNormal = XYZ.BasisZ;
        /// <summary>
        /// Carries the picked host, faces, edges, reference curves, through point and computed bar
        /// lists from the start phase into FinishRebar. ClearPlaneStyleData empties its lists
        /// before each calculation.
        /// </summary>
        CFaceData m_FaceData = new CFaceData();
        /// <summary>
        /// Both dialogs are kept as fields because the calculation and creation steps read bar
        /// type, layout, reserve and bend values from them again after they have closed.
        /// </summary>
        CRebarMeshVForm m_FormProfile = new CRebarMeshVForm();
        RebarMeshPlaneForm m_FormPlane = new RebarMeshPlaneForm();
        /// <summary>
        /// Set by CutElement to the id of the cutter instance it placed.
        /// </summary>
        ElementId m_eleCuttingId;
        Reference m_PlanarFaceRef;
        /// <summary>
        /// Created by StartProfile on the picked face and deleted by the next Init. Its normal
        /// decides which face next to the picked edge becomes the rebar face and which way the
        /// cutter extends.
        /// </summary>
        ReferencePlane m_ReferencePlane;
        /// <summary>
        /// m_viewSectionId and m_OldViewId are set only in profile style. LbHideElements hides the
        /// cutter in both views, and ClearData switches back to the old view and resets both ids.
        /// </summary>
        protected ElementId m_viewSectionId;
        protected ElementId m_OldViewId;
        /// <summary>
        /// Cover in feet, used as the offset of bar rows from the face and as the trim length at
        /// unextended bar ends.
        /// </summary>
        double m_dbCorveDistance;
        FunctionType m_eFunc;
        static CMappingRebarMesh m_clsRebarMesh = null;
        /// <summary>
        /// Dispatches one step of the command. The two start cases fix the style in m_FaceData
        /// first, and that style later picks both the edge-selection path and the calculation
        /// FinishRebar runs. The parallel-edge case and unknown values do nothing and report true.
        /// </summary>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            m_eFunc = eFunc;
            bool bReult = true;
            switch (m_eFunc)
            {
                case FunctionType.enum_Profile_Rebar:
                    m_FaceData.m_eMeshRebarStyle = EMeshRebarStyle.EProfileStyle;
                    bReult = StartProfile();
                    break;
                case FunctionType.enum_Rebar_MeshPlane:
                    m_FaceData.m_eMeshRebarStyle = EMeshRebarStyle.EPlaneStyle;
                    bReult = StartPlane();
                    break;
                case FunctionType.enum_Execute:
                    bReult = FinishRebar();
                    break;
                case FunctionType.enum_Cancel:
                    bReult = CancelRebar();
                    break;
                case FunctionType.enum_Profile_ParallelEdge:
                    break;
                default:
                    break;
            }

            return bReult;
        }
        public bool StartProfile()
        {
            // Clears the previous run's log, face data, cutting instance and reference plane
            // before anything new is shown or picked.
            Init();
            if (DialogResult.OK != m_FormProfile.ShowDialog())
            {
                return false;
            }

            if (false == UISelections.GetInstance.PickRvtReference<PlanarFace>(out m_PlanarFaceRef, "指定该实体上的一个平面"))
            {
                return false;
            }

            Autodesk.Revit.DB.Element Ele = RevitMgr.CRevitMgr.GetInstance.GetElement(m_PlanarFaceRef.ElementId);
            m_FaceData.m_host = Ele as FamilyInstance;
            if (false == CommonTools.IsValidRebarHost(Ele))
            {
                TaskDialog.Show("Error", "当前选择的构件不是一个有效的钢筋实体");
                return false;
            }

            // The reference plane lies on the picked face; SelRebarFaceProfileStyle and
            // CutHostElement both rely on its normal.
            m_ReferencePlane = CRevitCreation.LBNewReferencePlane(m_PlanarFaceRef, "钢筋专用参考面");
            if (m_ReferencePlane == null)
            {
                return false;
            }

            View activeView = RevitMgr.CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView;
            View viewSect = CRevitCreation.LBNewViewSection(m_PlanarFaceRef, activeView.ViewDirection);
            if (viewSect == null)
            {
                return false;
            }
            m_viewSectionId = viewSect.Id;
            // After the flip, the plane normal is within 90° of the active view's direction; for
            // example, an angle of 150° becomes 30°. A failed flip is rolled back without a
            // message, and the normal stays as it was.
            if (activeView.ViewDirection.AngleTo(m_ReferencePlane.Normal) > Math.PI / 2)
            {
                RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                try
                {
                    m_ReferencePlane.Flip();
                    RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (System.Exception ex)
                {

                    RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();

                }
            }

            // The common cover of the host is replaced by the cover type assigned to the picked
            // face when the host has rebar host data and that face has a cover type.
            m_dbCorveDistance = CommonTools.GetCommonCoverDistance(m_FaceData.m_host);
            RebarHostData rebarHostData = RebarHostData.GetRebarHostData(m_FaceData.m_host);
            if (null != rebarHostData)
            {
                RebarCoverType rebarCoverType = rebarHostData.GetCoverType(m_PlanarFaceRef);
                if (null != rebarCoverType)
                {
                    m_dbCorveDistance = rebarCoverType.CoverDistance;
                }
            }
            // The old view id is read before the switch so ClearData can return to it. The cut
            // happens after both view ids are known, so LbHideElements can hide the cutter in both
            // views.
            m_OldViewId = RevitMgr.CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView.Id;
            RevitMgr.CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = viewSect;
            RevitMgr.CRevitMgr.GetInstance.SetCurViewWorkPlane(m_ReferencePlane.GetPlane());
            CutHostElement();
            return StartSelRefCurve();
        }
        /// <summary>
        /// Same dialog, face pick, host check and cover lookup as StartProfile, but without a
        /// reference plane, section view or cut. Plane style works directly on the picked face, and
        /// the host is stored only after it passes the check.
        /// </summary>
        public bool StartPlane()
        {
            Init();
            if (DialogResult.OK != m_FormPlane.ShowDialog())
            {
                return false;
            }

            if (false == UISelections.GetInstance.PickRvtReference<PlanarFace>(out m_PlanarFaceRef, "指定该实体上的一个平面"))
            {
                return false;
            }
            Autodesk.Revit.DB.Element Ele = RevitMgr.CRevitMgr.GetInstance.GetElement(m_PlanarFaceRef.ElementId);
           if (false == CommonTools.IsValidRebarHost(Ele))
            {
               TaskDialog.Show("Error","当前选择的构件不是一个有效的钢筋实体");
                return false;
            }
           m_FaceData.m_host = Ele as FamilyInstance;
           m_dbCorveDistance = CommonTools.GetCommonCoverDistance(m_FaceData.m_host);
           RebarHostData rebarHostData = RebarHostData.GetRebarHostData(m_FaceData.m_host);
           if (null != rebarHostData)
           {
               RebarCoverType rebarCoverType = rebarHostData.GetCoverType(m_PlanarFaceRef);
               if (null != rebarCoverType)
               {
                   m_dbCorveDistance = rebarCoverType.CoverDistance;
               }
           }
           return StartSelRefCurve();
         
         }
        private void Init()
        {
            RevitLog.CRevitLog.getInstance.ClearLogFiles();
            m_OldViewId = null;
            m_FaceData.Init();
            RevitMgr.CRevitMgr.GetInstance.DeleteCuttingInstance();

            // The old reference plane is deleted in its own transaction. m_ReferencePlane is
            // cleared only when Delete does not throw, so a failed delete is tried again by the
            // next Init.
            if (m_ReferencePlane != null)
            {
                RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                try
                {
                    RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().Delete(m_ReferencePlane.Id);
                    m_ReferencePlane = null;
                    RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (System.Exception ex)
                {
                    RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                }

            }

        }

        /// <summary>
        /// Collects up to two edges: the first pick is the H reference edge and the second the V
        /// reference edge, with the prompt changing after the first. Cancelling a pick ends the
        /// loop, so a single edge leaves edgeV null, and CalcRefDataPlaneStyle then computes a V
        /// reference across the face. With no edge at all, the method logs and returns false.
        /// </summary>
        public bool StartSelRefCurvePlaneStyle()
        {
            IList<Transform> listTransforms = new List<Transform>();
            IList<Edge> listRefHVEdges = new List<Edge>();
            Edge RebarEdge = null;
            Transform EdgeTrans = null;
            string sInfo = "选择横筋参考边";
            while (listRefHVEdges.Count < 2 && UISelections.GetInstance.PickRvtObject<Edge>(out RebarEdge, out EdgeTrans, sInfo))
            {
                sInfo = "请选择纵筋参考边，若放弃选择，则纵筋默认与横筋垂直";
                listRefHVEdges.Add(RebarEdge);
                listTransforms.Add(EdgeTrans);
            }
            if (listRefHVEdges.Count < 1)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile("选择的钢筋参考边为空");
                return false;
            }
            m_FaceData.m_edgeH = listRefHVEdges[0];
            if (listRefHVEdges.Count == 1)
            {
                m_FaceData.m_edgeV = null;
            }
            else
            {
                m_FaceData.m_edgeV = listRefHVEdges[1];
            }
            // The model panel is turned on only after a successful selection; CancelRebar and
            // FinishRebar turn it off again.
            RevitMgr.CRevitMgr.SetModelPanelState(true);
            return true;
        }


        private bool SelRebarFaceProfileStyle()
        {
            if (m_FaceData.m_host == null)
            {
                return false;
            }
            Reference refSel = null;

            if (false == UISelections.GetInstance.PickRvtReference<Edge>(out refSel, "请选择边"))
            {
                return false;
            }
            GeometryObject geometryObject = m_FaceData.m_host.GetGeometryObjectFromReference(refSel);
            m_FaceData.m_edgeH = geometryObject as Edge;
            if (null == m_FaceData.m_edgeH)
            {
                return false;
            }
            // Face normals pass through the host's element transform before being compared with
            // the reference plane normal. SelThrougthPosSymbol uses the same transform to place
            // its markers and its inverse to bring the picked point back.
            m_FaceData.m_trans = CommonTools.GetElementTransform(m_FaceData.m_host);
            m_FaceData.m_HRefCurve = m_FaceData.m_edgeH.AsCurve();

            // Of the two faces on the picked edge, the planar one whose normal deviates most from
            // perpendicular to the reference plane normal becomes m_FaceVec, and the other becomes
            // m_FaceRebar. dbMaxAngle starts at 90°, a deviation of zero, so any face that is not
            // exactly perpendicular can win. Example: angles of 0° and 90° give deviations of 90°
            // and 0°, so face 0 becomes FaceVec and face 1 FaceRebar. If no face qualifies,
            // neither face field is assigned, and the method still returns true.
            double dbMaxAngle = Math.PI / 2;
            int nSelIndex = -1;
            for (int i = 0; i <= 1; i++)
            {
                Face f = m_FaceData.m_edgeH.GetFace(i);
                PlanarFace planarFace = f as PlanarFace;
                if (null == planarFace)
                {
                    continue;
                }
                XYZ xyzNormal = m_FaceData.m_trans.OfVector(planarFace.FaceNormal);
                double dbAngle = xyzNormal.AngleTo(m_ReferencePlane.Normal);
                if (Math.Abs(Math.PI / 2 - dbAngle) > Math.Abs(Math.PI / 2 - dbMaxAngle))
                {
                    nSelIndex = i;
                    dbMaxAngle = dbAngle;
                }
            }
            if (-1 != nSelIndex)
            {
                m_FaceData.m_FaceVec = m_FaceData.m_edgeH.GetFace(nSelIndex);
                m_FaceData.m_FaceRebar = m_FaceData.m_edgeH.GetFace((nSelIndex + 1) % 2);
            }
            return true;
        }
        /// <summary>
        /// Lets the user choose where the through bar runs. Marker notes go at the start, middle
        /// and end of the H edge in model coordinates, and the centre of the picked marker is
        /// stored as m_xyzSelThroughPt.
        /// </summary>
        private bool SelThrougthPosSymbol()
        {
            Curve curve = m_FaceData.m_edgeH.AsCurve();

            Curve curveTrans = curve.CreateTransformed(m_FaceData.m_trans);

            IList<XYZ> listSelPositions = new List<XYZ>();
            listSelPositions.Add(curveTrans.GetEndPoint(0));
            listSelPositions.Add(curveTrans.Evaluate(0.5, true));
            listSelPositions.Add(curveTrans.GetEndPoint(1));
            // The marker size scales with the edge; for example, a 6 ft edge gives 6 / 3000 =
            // 0.002.
            double dbSymbolSize = m_FaceData.m_HRefCurve.Length / 3000;
            View view = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().ActiveView;
            RevitMgr.CRevitMgr.GetInstance.StartTransactionGroup();
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            IList<Element> listElements = null;
            try
            {
                listElements = new List<Element>();
                foreach (XYZ i in listSelPositions)
                {
                    TextNote textNote = CRevitCreation.LBNewTextNote(view, i, "╳", dbSymbolSize);
                    listElements.Add(textNote);
                }
                // Committing the notes lets them get bounding boxes. A second transaction then
                // moves each note so its box centre sits on its point rather than its insertion
                // corner.
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                for (int i = 0; i < listSelPositions.Count; i++)
                {
                    TextNote textNote = listElements[i] as TextNote;
                    if (null != textNote)
                    {
                        XYZ xyz = listSelPositions[i];
                        BoundingBoxXYZ boundingBoxXYZ = textNote.get_BoundingBox(view);
                        XYZ xyzNoteCenter = (boundingBoxXYZ.Max + boundingBoxXYZ.Min) / 2;
                        Transform transform = Transform.CreateTranslation(xyz - xyzNoteCenter);
                        textNote.Coord = transform.OfPoint(textNote.Coord);

                    }

                }
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                Element ele = null;
                Transform Elementtran = null;
                // The three markers are handed to the pick; cancelling it returns false from
                // inside the try.
                if (false == UISelections.GetInstance.PickRvtObject<Element>(out ele, out Elementtran, "选择贯通筋的位置", listElements))
                {
                    return false;
                }
                TextNote textNoteSel = ele as TextNote;
                BoundingBoxXYZ boundingBoxXYZSel = textNoteSel.get_BoundingBox(view);
                // The marker centre is mapped through the inverse host transform, so
                // m_xyzSelThroughPt is in the same space as m_HRefCurve and the face edges.
                // CalcVRefCurveProfileStyle and CalcVCurvesProfileStyle project it onto those
                // curves.
                m_FaceData.m_xyzSelThroughPt = m_FaceData.m_trans.Inverse.OfPoint((boundingBoxXYZSel.Max + boundingBoxXYZSel.Min) / 2);


            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                return false;
            }
            finally
            {
                // The transaction group is always rolled back, so the markers never stay in the
                // model. A failed pick or an exception inside the try returns false before this
                // runs.
                RevitMgr.CRevitMgr.GetInstance.RollBackTransactionGroup();

            }
            return true;
        }

        /// <summary>
        /// Profile selection is two picks in a fixed order: the edge that fixes the rebar face,
        /// then the through position. The second pick needs m_edgeH, m_trans and m_HRefCurve from
        /// the first.
        /// </summary>
        public bool StartSelRefCurveProfileStyle()
        {
            if (!SelRebarFaceProfileStyle())
            {
                return false;
            }
            if (!SelThrougthPosSymbol())
            {
                return false;
            }
            RevitMgr.CRevitMgr.SetModelPanelState(true);
            return true;
        }

        public bool StartSelRefCurve()
        {
            if (m_FaceData.m_eMeshRebarStyle == EMeshRebarStyle.EPlaneStyle)
            {
                return StartSelRefCurvePlaneStyle();
            }
            else
            {
                return StartSelRefCurveProfileStyle();
            }

        }

        public Curve GetFaceBaseCurve(Face face, Edge edge)
        {
            return null;
        }
        /// <summary>
        /// Returns the curve of a line-based host's location, or null when the face data, the host
        /// or the location curve is missing.
        /// </summary>
        Curve GetHostCurve(CFaceData dataFace)
        {
            if (dataFace == null || dataFace.m_host == null)
            {
                return null;
            }
            LocationCurve locationCurve = dataFace.m_host.Location as LocationCurve;
            if (locationCurve == null)
            {
                return null;
            }
            return locationCurve.Curve;
        }
        /// <summary>
        /// Offsets each reference curve against the face normal before laying bars along it. H rows
        /// are stepped along the V reference moved by cover plus half an H diameter. V bars are
        /// stepped along the H reference moved by cover plus half a V diameter, plus a full H
        /// diameter when H rows exist. Example: cover 0.1 ft, H 0.04 ft, V 0.03 ft give offsets of
        /// 0.12 and 0.155. Both sets are always computed; the result is true only when both
        /// succeed.
        /// </summary>
        bool CalcCurvesPlaneStyle()
        {
            stRebarPtyParam rebarParamH = m_FormPlane.GetRabarParam(RebarMeshPlaneForm.eMeshType.eHRebar);
            stRebarPtyParam rebarParamV = m_FormPlane.GetRabarParam(RebarMeshPlaneForm.eMeshType.eVRebar);
            double dbOffset = rebarParamH.m_rebarBartype.BarDiameter / 2 + m_dbCorveDistance;
            m_FaceData.m_VRefCurve = CommonTools.CreateOffsetCurveByTransform(m_FaceData.m_VRefCurve, dbOffset, -m_FaceData.m_xyzFaceNormal);
            bool bResultH = CalcCurvesPlaneStyle(RebarMeshPlaneForm.eMeshType.eHRebar);
            dbOffset = rebarParamV.m_rebarBartype.BarDiameter / 2 + m_dbCorveDistance;
            if (m_FaceData.m_listlistHCurves.Count != 0)
            {
                dbOffset += rebarParamH.m_rebarBartype.BarDiameter;
            }
            m_FaceData.m_HRefCurve = CommonTools.CreateOffsetCurveByTransform(m_FaceData.m_HRefCurve, dbOffset, -m_FaceData.m_xyzFaceNormal);
            bool bResultV = CalcCurvesPlaneStyle(RebarMeshPlaneForm.eMeshType.eVRebar);
            if (bResultH)
            {
                return bResultV;
            }
            return false;
        }
        /// <summary>
        /// Returns start and end clear distances in feet, always with at least two entries. Only
        /// plane style reads the dialog: a comma list in millimetres, with negatives clamped to 0;
        /// a parse error logs and keeps the values read before it. An empty list becomes [0, 0],
        /// and a single value serves both ends, so "50" gives 50 mm twice. Profile style always
        /// gets [0, 0].
        /// </summary>
        IList<double> GetStartFromDis(RebarMeshPlaneForm.eMeshType etype,double dbRebarD = 0.5)
        {
            IList<double> dbStarts = new List<double>();
            if (m_FaceData.m_eMeshRebarStyle==EMeshRebarStyle.EPlaneStyle)
            {
            string sStarts = m_FormPlane.GetStartFromDis(etype);
            string[] sFromDises = sStarts.Split(',');
            

              
                    
                    try
                    {

                        foreach (string sDisT in sFromDises)
                        {
                            double dbDis = Convert.ToDouble(sDisT) * CCommonFunc.sc_fMMToFeet;
                            if (dbDis < 0)
                            {
                                dbDis = 0;
                            }
                            dbStarts.Add(dbDis);
                        }

                    }
                    catch (System.Exception ex)
                    {
                        RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);

                    }
                
                
            }
            if (dbStarts.Count == 0)
            {
                dbStarts.Add(0);
                dbStarts.Add(0);
            }
            else if (dbStarts.Count == 1)
            {
                dbStarts.Add(dbStarts[0]);
            }
            return dbStarts;
        }
        /// <summary>
        /// Places bars of one direction as copies of the parallel reference curve, stepped along
        /// the other reference curve. H bars copy m_HRefCurve along m_VRefCurve, and V bars swap
        /// the two. The first bar sits half a diameter past the start distance, and the span ends
        /// half a diameter before the end distance.
        /// </summary>
        private bool CalcCurvesPlaneStyle(RebarMeshPlaneForm.eMeshType etype)
        {
            stRebarPtyParam rebarParam = m_FormPlane.GetRabarParam(etype);
            IList<double> dbStarts = GetStartFromDis(etype, rebarParam.m_rebarBartype.BarDiameter);
            if (dbStarts.Count == 0)
            {
                return false;
            }
           
           
            Curve curveNormal = m_FaceData.m_VRefCurve;
            Curve curveParallel = m_FaceData.m_HRefCurve;
            IList<IList<Curve>> listCurvesOrigin = m_FaceData.m_listlistHCurves;
            if (RebarMeshPlaneForm.eMeshType.eVRebar == etype)
            {
             curveNormal = m_FaceData.m_HRefCurve ;
             curveParallel = m_FaceData.m_VRefCurve;
            listCurvesOrigin = m_FaceData.m_listlistVCurves;
            }
            double dbFrom = dbStarts[0] + rebarParam.m_rebarBartype.BarDiameter/2;
            double dbTo = curveNormal.Length - dbStarts[dbStarts.Count-1] -rebarParam.m_rebarBartype.BarDiameter/2;
            XYZ xyzDirection = CommonTools.GetDirection(curveNormal, 0);
            XYZ xyzCurveOrigin = curveNormal.GetEndPoint(0);
            // dbSpace is the running position along curveNormal, and a position at or below 0 or
            // at or beyond its length stops the loop. Example: length 3, dbFrom 0.1, dbTo 2.9 and
            // a direct count of 3 give increments 0, 1.4 and 1.4. That puts bars at 0.1, 1.5 and
            // 2.9, normalized parameters 0.033, 0.5 and 0.967.
            double dbSpace = dbFrom;
            IEnumerable<double> dbSpaceEnumerable = GetSpaceEnumerable(dbFrom,dbTo,rebarParam);
            foreach (double dbValue in dbSpaceEnumerable)
            {
                dbSpace += dbValue;
                if (dbSpace <= 0 || dbSpace >= curveNormal.Length )
                {
                    break;
                }
                double parameterH = dbSpace / curveNormal.Length;
                XYZ xyzPos = curveNormal.Evaluate(parameterH, true);
                // The copy is offset by the straight-line distance from the curve start to this
                // point, toward xyzDirection's side. GetTransform then turns it by the change in
                // curveNormal's direction since its start and moves the copy's start onto the
                // point. For a straight curveNormal, the rotation is the identity.
                double dbDis = CommonTools.FindDistance(xyzPos, xyzCurveOrigin);
                Curve curveOffset = CreateOffsetCurve(curveParallel, dbDis, m_FaceData.m_xyzFaceNormal, xyzDirection);
                Transform transformTran = GetTransform(curveNormal, parameterH, curveOffset.GetEndPoint(0), xyzDirection);
                Curve changeCurve = curveOffset.CreateTransformed(transformTran);
                IList<Curve> curveTran = CommonTools.ChangeToArcOrLine(changeCurve);
                listCurvesOrigin.Add(curveTran);
            }
            return true;
        }
        /// <summary>
        /// Chooses the sign of the offset so the copy moves toward xyzOffsetNormal. The distance is
        /// negated when the curve's start direction crossed with the plane normal points more than
        /// 90° away from it. CommonTools.CreateOffsetCurve then does the offset about the plane
        /// normal.
        /// </summary>
        public Curve CreateOffsetCurve(Curve curve, double dbDis, XYZ xyzCurveNormal, XYZ xyzOffsetNormal)
        {
            XYZ xyzLine = CommonTools.GetDirection(curve, 0);
            XYZ xyzTemp = xyzLine.CrossProduct(xyzCurveNormal);
            double dbAngle = xyzTemp.AngleTo(xyzOffsetNormal);
            if (dbAngle > Math.PI / 2)
            {
                dbDis = dbDis * -1;
            }
            return CommonTools.CreateOffsetCurve(curve, dbDis, xyzCurveNormal);
        }
        /// <summary>
        /// Yields spacing increments rather than positions. The caller adds each value to a running
        /// position that starts at dbStart. The first value is always 0, so the first bar sits
        /// exactly at dbStart. Dialog values are in millimetres and are converted to Revit's
        /// internal feet by CCommonFunc.sc_fMMToFeet.
        /// </summary>
        IEnumerable<double> GetSpaceEnumerable(double dbStart, double dbEnd, stRebarPtyParam rebarParam)
        {
            if (rebarParam.m_eLayoutType == ELayoutType.Direct)
            {
                // Direct layout reads m_sLayoutValue as a bar count, and unparsable text is logged
                // and counts as 0. A count of 1 yields a single zero, and 2 or more spaces the
                // bars at (dbEnd - dbStart) / (count - 1). Any other value below 2, such as 0 or
                // 1.5, yields nothing.
                double dbCount = 0.0;
                try
                {
                    dbCount = Convert.ToDouble(rebarParam.m_sLayoutValue);

                }
                catch (System.Exception ex)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                    dbCount = 0.0;
                }
                if (1 == dbCount)
                {
                    yield return 0;
                }
                else if (dbCount >= 2)
                {
                    yield return 0;
                    double dbSpace = (dbEnd - dbStart) / (dbCount - 1);
                    dbStart = dbStart + dbSpace;
                    // Half a bar diameter of slack keeps the last bar when the running sum lands
                    // just past dbEnd. Example: dbStart 0.1, dbEnd 2.9 and count 3 give a spacing
                    // of 1.4 and yield 0, 1.4, 1.4.
                    while (dbStart < dbEnd + rebarParam.m_rebarBartype.BarDiameter / 2)
                    {
                        yield return dbSpace;
                        dbStart = dbStart + dbSpace;
                    }


                }
            }
            else
            {
                // Spacing layout is a comma list whose entries are a single spacing or
                // count*spacing; for example, "100,3*200" gives 100, 200, 200, 200. Entries with
                // more than one '*' are ignored. A non-numeric entry throws out of the enumeration
                // after the leading zero has already been yielded.
                yield return 0;
                IList<double> listSpaces = new List<double>();
                string[] sSpaces = rebarParam.m_sLayoutValue.Split(',');
                foreach (string sSpace in sSpaces)
                {
                    string[] sNumExt = sSpace.Split('*');
                    if (sNumExt.Count() == 1)
                    {
                        listSpaces.Add(Convert.ToDouble(sNumExt[0]) * CCommonFunc.sc_fMMToFeet);
                    }
                    else if (sNumExt.Count() == 2)
                    {
                        int nCount = Convert.ToInt32(sNumExt[0]);
                        double dbSpace = Convert.ToDouble(sNumExt[1]) * CCommonFunc.sc_fMMToFeet;
                        while (nCount-- > 0)
                        {
                            listSpaces.Add(dbSpace);
                        }

                    }


                }
                // A single spacing above zero repeats until dbEnd is reached, using the same
                // half-diameter tolerance; a single zero spacing gives only the first bar. Several
                // spacings are yielded once each, with no check against dbEnd. The callers then
                // clip positions against the curve length themselves.
                if (listSpaces.Count == 1 && listSpaces[0] > 0)
                {
                    dbStart = dbStart + listSpaces[0];
                    while (dbStart < dbEnd + rebarParam.m_rebarBartype.BarDiameter / 2)
                    {
                        yield return listSpaces[0];
                        dbStart = dbStart + listSpaces[0];

                    }
                }
                else if (listSpaces.Count > 1)
                {
                    foreach (double dbT in listSpaces)
                    {
                        yield return dbT;

                    }

                }
            }
            yield break;

        }
        /// <summary>
        /// 计算横向曲线
        /// </summary>
        bool CalcHCurvesProfileStyle(double dbParam, out IList<Curve> listCurves, out XYZ xyzOrigin)
        {
            listCurves = null;
            // Finds one H row. The point at normalized parameter dbParam on m_VRefCurve is the
            // origin, and the rebar face is passed to CommonTools.Intersect with that origin and a
            // direction built from the reference tangents. The row curves come back in listCurves,
            // and Intersect's result is returned.
            xyzOrigin = m_FaceData.m_VRefCurve.Evaluate(dbParam, true);
            Transform tranRef = m_FaceData.m_VRefCurve.ComputeDerivatives(0, true);
            Transform tran = m_FaceData.m_VRefCurve.ComputeDerivatives(dbParam, true);
            Transform tranH = m_FaceData.m_HRefCurve.ComputeDerivatives(0, true);
            // xyzNormal is perpendicular to both start tangents, so xyzTemp lies in their common
            // plane at right angles to the H tangent. Where the V tangent at dbParam has turned
            // from its start tangent, xyzTemp is turned by the same angle. The 1e-6 guards skip
            // the parallel and opposite cases, where the cross product gives no usable axis.
            XYZ xyzNormal = tranRef.BasisX.CrossProduct(tranH.BasisX);
            XYZ xyzTemp = xyzNormal.CrossProduct(tranH.BasisX);

            double dbAngle = tran.BasisX.AngleTo(tranRef.BasisX);
            if (Math.Abs(dbAngle) > 1e-6 && Math.Abs(dbAngle - Math.PI) > 1e-6)
            {
                XYZ xyzAxis = tran.BasisX.CrossProduct(tranRef.BasisX);
                Transform tranRotate = Transform.CreateRotation(xyzAxis, -dbAngle);
                xyzTemp = tranRotate.OfVector(xyzTemp);
            }

            if (CommonTools.Intersect(m_FaceData.m_FaceRebar, xyzOrigin, xyzTemp, out listCurves))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Finds a parameter near one end of the V reference where a row can be cut. dbExpected is
        /// tried first; if it fails, up to 10 trials start halfway toward dbExValue. A success is
        /// kept, and the step halves back toward dbExpected, unless its row length differs from the
        /// last kept length by more than a quarter; then the step halves outward. A failure jumps
        /// two steps outward. Example: 0.025 and 0.1 start at 0.0625. With no success, that first
        /// midpoint is returned.
        /// </summary>
        double GetProperHCurveParam(double dbExpected, double dbExValue)
        {
            XYZ xyzOrigin = null;
            IList<Curve> listCurves = null;
            if (CalcHCurvesProfileStyle(dbExpected, out listCurves, out xyzOrigin))
            {
                return dbExpected;
            }
            double dbMove = (dbExValue - dbExpected) / 2;
            double dbValue = dbExpected + dbMove;
            double dbResult = dbValue;
            double dbMaxLengthRef = -1;
            int nCount = 10;
            while (nCount > 0)
            {
                nCount--;
                bool bRes = CalcHCurvesProfileStyle(dbValue, out listCurves, out xyzOrigin);
                if (bRes)
                {
                    double dbLength = CommonTools.GetLength(listCurves);
                    if (dbMaxLengthRef > 0 && Math.Abs(dbLength - dbMaxLengthRef) > dbMaxLengthRef / 4)
                    {
                        dbMove = dbMove / 2;
                        dbValue = dbValue + dbMove;
                    }
                    else
                    {
                        dbMaxLengthRef = dbLength;
                        dbResult = dbValue;
                        dbMove = dbMove / 2;
                        dbValue = dbValue - dbMove;
                    }

                }
                else
                {
                    dbValue = dbValue + dbMove * 2;
                }
            }
            return dbResult;

        }
        /// <summary>
        /// Profile计算横向曲线数据
        /// </summary>
        /// <returns></returns>
        private bool CalcHCurvesProfileStyle()
        {
            double parameterH = 0;
            IList<KeyValuePair<XYZ, IList<Curve>>> listOringOrder = new List<KeyValuePair<XYZ, IList<Curve>>>();
         
            stRebarPtyParam rebarParam = m_FormProfile.GetRebarParam();
            double dbRefLen = m_FaceData.m_VRefCurve.Length;
            // Rows are sampled along m_VRefCurve every two bar diameters in normalized parameter;
            // for example, a 1 ft reference with 0.05 ft bars gives a step of 0.1. A reference of
            // 0.0001 ft or less uses 0.1.
            double dbP = 0.1;
            if (dbRefLen > 0.0001)
            {
                dbP = rebarParam.m_rebarBartype.BarDiameter * 2 / dbRefLen;
            }
            while (parameterH < 1.0)
            {
                XYZ xyzOrigin = null;
                IList<Curve> sList = null;
                double dbParam = parameterH;
                // At the two ends, GetProperHCurveParam replaces the parameter with one searched
                // between a quarter step and a full step inward. The end case fires when the
                // accumulated steps land just below 1, as ten steps of 0.1 summing to
                // 0.9999999999999999 do. If the sum reaches 1 exactly, the loop has already
                // stopped and no end row is added.
                if (parameterH <= double.Epsilon)
                {
                    dbParam = GetProperHCurveParam(dbP / 4, dbP);
                }
                if (Math.Abs(1 - parameterH) < 1e-6)
                {
                    dbParam = GetProperHCurveParam(1 - dbP / 4, 1 - dbP);
                }
                if (CalcHCurvesProfileStyle(dbParam, out sList, out xyzOrigin))
                {
                    listOringOrder.Add(new KeyValuePair<XYZ, IList<Curve>>(xyzOrigin, sList));
                }
                parameterH = parameterH + dbP;
            }

            IList<XYZ> listOringXyzPos = new List<XYZ>();
            if (null == m_FaceData.m_listlistHCurves)
            {
                m_FaceData.m_listlistHCurves = new List<IList<Curve>>();
            }
            else
            {
                m_FaceData.m_listlistHCurves.Clear();
            }
            m_FaceData.m_listOriginDises.Clear();
            XYZ xyzLineToCompareDir = null;
            // Rows come back from the intersection in either direction. The first non-empty row is
            // reversed when its start is farther from its origin than its end. Each later row is
            // reversed when its start direction is more than 90° from the previous row's, so all
            // rows run the same way. Empty rows are dropped, and origins are appended in step so
            // both lists stay index-aligned.
            foreach (KeyValuePair<XYZ, IList<Curve>> item in listOringOrder)
            {
                IList<Curve> sList = item.Value;
                if (sList.Count == 0)
                {
                    continue;
                }
                XYZ xyzDir = CommonTools.GetDirection(sList[0], 0);
                if (null == xyzLineToCompareDir)
                {
                    XYZ p1 = sList[0].GetEndPoint(0);
                    XYZ P2 = sList[sList.Count - 1].GetEndPoint(1);
                    if (p1.DistanceTo(item.Key) > P2.DistanceTo(item.Key))
                    {
                        sList = CommonTools.GetReversedCurves(sList);
                        xyzDir = CommonTools.GetDirection(sList[0], 0);
                    }
                    xyzLineToCompareDir = xyzDir;
                    m_FaceData.m_listlistHCurves.Add(sList);
                    listOringXyzPos.Add(item.Key);
                    continue;
                }

                if (xyzDir.AngleTo(xyzLineToCompareDir) > Math.PI / 2)
                {
                    sList = CommonTools.GetReversedCurves(sList);
                    xyzDir = CommonTools.GetDirection(sList[0], 0);
                    m_FaceData.m_listlistHCurves.Add(sList);
                    listOringXyzPos.Add(item.Key);
                }
                else
                {
                    m_FaceData.m_listlistHCurves.Add(sList);
                    listOringXyzPos.Add(item.Key);
                }
                xyzLineToCompareDir = xyzDir;
            }
            // Records for each row the signed straight-line distance from the row's start to its
            // origin on the V reference. It is positive when the origin lies ahead along the row's
            // start direction, negative when behind, and 0 within 0.0001. CalcPerpendicularCurves
            // uses these to keep bars aligned with the reference in every row.
            for (int i = 0; i < listOringXyzPos.Count && i < m_FaceData.m_listlistHCurves.Count; i++)
            {
                Curve curveRef = m_FaceData.m_listlistHCurves[i][0];
                if (null == curveRef)
                {
                    continue;
                }
                XYZ xyzOrgVertical = curveRef.GetEndPoint(0);
                XYZ xyzDirVertical = CommonTools.GetDirection(curveRef, 0);
                XYZ xyzTemp = listOringXyzPos[i];
                double dbDistance = xyzTemp.DistanceTo(xyzOrgVertical);
                if (dbDistance < 0.0001)
                {
                    m_FaceData.m_listOriginDises.Add(0);
                }
                else
                {
                    if ((xyzTemp - xyzOrgVertical).AngleTo(xyzDirVertical)>Math.PI /2)
                    {
                        dbDistance = -dbDistance;
                    }
                    m_FaceData.m_listOriginDises.Add(dbDistance);
                }
              
            }
            
            return true;
        }

        /// <summary>
        /// Calls ClearData to return to the earlier view and DeleteCuttingInstance, computes no
        /// bars, and turns the model panel off.
        /// </summary>
        private bool CancelRebar()
        {
            ClearData(); RevitMgr.CRevitMgr.SetModelPanelState(false);
            return true;
        }
        /// <summary>
        /// Runs the calculation and creation for the style chosen at start. An exception in either
        /// is logged and skips ClearData, so the view is not switched back on that path. The panel
        /// is turned off and true is returned in every case.
        /// </summary>
        public bool FinishRebar()
        {
            try
            {
              
                if (m_FaceData.m_eMeshRebarStyle==EMeshRebarStyle.EProfileStyle)
                {
                    CalcDataProfileStyle();
                    CreateRebarProfileStyle();
                }
                else
                {
                    CalcDataPlaneStyle();
                    CreateRebarPlaneStyle();
                }
               
                
                ClearData();
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
            }
            RevitMgr.CRevitMgr.SetModelPanelState(false);
            return true;

        }
        /// <summary>
        /// Switches back to the view that was active before StartProfile, if it still exists. Plane
        /// style never records one, so only DeleteCuttingInstance runs.
        /// </summary>
        private void ClearData()
        {
            if (null != m_OldViewId)
            {
                View ofView = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().GetElement(m_OldViewId) as View;
                if (null != ofView)
                {
                    RevitMgr.CRevitMgr.GetInstance.GetRvtUIDoc().ActiveView = ofView;
                }
                m_OldViewId = null;
                m_viewSectionId = null;

            }
            RevitMgr.CRevitMgr.GetInstance.DeleteCuttingInstance();
        }
        /// <summary>
        /// Only the V curve lists become rebar in profile style; the H rows are used to derive
        /// them. Bars are created in one transaction with the rebar face's normal, or null when
        /// that face is not planar, and constrained to cover in a second. If creation throws, the
        /// list is cleared so the second transaction constrains nothing.
        /// </summary>
        public bool CreateRebarProfileStyle()
        {
            IList<stRebarInfo> listRebarInfos = new List<stRebarInfo>();
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {

                XYZ xyzFaceNormal = null;
                PlanarFace planarFaceRebar = m_FaceData.m_FaceRebar as PlanarFace;
                if (null != planarFaceRebar)
                {
                    xyzFaceNormal = planarFaceRebar.FaceNormal;
                }
                stRebarPtyParam rebarParam = m_FormProfile.GetRebarParam();
                foreach (IList<Curve> curves in m_FaceData.m_listlistVCurves)
                {
                    IList<stRebarInfo> rebarInfos = CRevitCreation.LBCreateFromCurve(m_FaceData.m_host, rebarParam.m_rebarBartype, curves, m_FaceData.m_trans, xyzFaceNormal);
                    foreach (stRebarInfo item in rebarInfos)
                    {
                        listRebarInfos.Add(item);
                    }
                }
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();



            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                listRebarInfos.Clear();
            }
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                CommonTools.ModifyRebarConstraint(listRebarInfos, m_FaceData.m_FaceRebar, 0, RebarConstraintType.ToCover);
               
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
            }

            return true;

        }
        /// <summary>
        /// Creates V bars, then H bars, in one transaction, shows them and puts all their ids in a
        /// single group. A second transaction constrains both sets to the rebar face's cover.
        /// </summary>
        public bool CreateRebarPlaneStyle()
        {
            IList<stRebarInfo> listRebarInfosH = new List<stRebarInfo>();
            IList<stRebarInfo> listRebarInfosV = new List<stRebarInfo>();
            stRebarPtyParam rebarParamH = m_FormPlane.GetRabarParam(RebarMeshPlaneForm.eMeshType.eHRebar);
            stRebarPtyParam rebarParamV = m_FormPlane.GetRabarParam(RebarMeshPlaneForm.eMeshType.eVRebar);
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                foreach (IList<Curve> curves in m_FaceData.m_listlistVCurves)
                {
                    IList<stRebarInfo> rebarInfos = CRevitCreation.LBCreateFromCurve(m_FaceData.m_host, rebarParamV.m_rebarBartype, curves, m_FaceData.m_trans);
                    foreach (stRebarInfo item in rebarInfos)
                    {
                        listRebarInfosV.Add(item);
                    }
                }
                foreach (IList<Curve> curves in m_FaceData.m_listlistHCurves)
                {

                    IList<stRebarInfo> rebarInfos = CRevitCreation.LBCreateFromCurve(m_FaceData.m_host, rebarParamH.m_rebarBartype, curves, m_FaceData.m_trans);
                    foreach (stRebarInfo item in rebarInfos)
                    {
                        listRebarInfosH.Add(item);
                    }
                }
                IList<Rebar> listRebars = new List<Rebar>();
                foreach (stRebarInfo rebarInfo in listRebarInfosH)
                {
                    listRebars.Add(rebarInfo.m_rebar);
                }
                foreach (stRebarInfo rebarInfo in listRebarInfosV)
                {
                    listRebars.Add(rebarInfo.m_rebar);
                }
                 RevitMgr.CRevitMgr.GetInstance.ShowRebar(listRebars);
                 IList<ElementId> listIds = new List<ElementId>();
                 foreach (stRebarInfo rebarInfo in listRebarInfosH)
                 {
                     listIds.Add(rebarInfo.m_rebar.Id);
                 }
                 foreach (stRebarInfo rebarInfo in listRebarInfosV)
                 {
                     listIds.Add(rebarInfo.m_rebar.Id);
                 }
                 CRevitCreation.LBNewGroup(listIds);
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
            }
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
              

                CommonTools.ModifyRebarConstraint(listRebarInfosH, m_FaceData.m_FaceRebar, 0, RebarConstraintType.ToCover);
              
                // V bars are constrained one H bar diameter further from the cover, so they clear
                // the H layer. They sit at the cover itself when no H bars were created.
                double dbMove = rebarParamH.m_rebarBartype.BarDiameter;
                if (listRebarInfosH.Count == 0)
                {
                    dbMove = 0;
                }
                CommonTools.ModifyRebarConstraint(listRebarInfosV, m_FaceData.m_FaceRebar, dbMove, RebarConstraintType.ToCover);
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
            }
            return true;
        }
        /// <summary>
        /// Order matters. The V reference needs the faces, H edge and through point from the start
        /// phase, and the H rows need the V reference. The cover offset moves the rows before V
        /// bars are derived from them. Reserve lengths or trimming come before the end normals, so
        /// hooks attach at the final bar ends. Step results are not checked.
        /// </summary>
        public bool CalcDataProfileStyle()
        {
            ClearPlaneStyleData();
            CalcVRefCurveProfileStyle();
            CalcHCurvesProfileStyle();
            CalcHCurvesOffsetCoverProfileStyle();
            CalcVCurvesProfileStyle();
            MendProfileRebarExtendOrTrim();
            IList<XYZ> listStartNormal = new List<XYZ>();
            IList<XYZ> listEndNormal = new List<XYZ>();
            CalcFaceNormalForBendRebar(listStartNormal, listEndNormal);
            CalcBendRebarProfileStyle(listStartNormal, listEndNormal);
            return true;
        }

        /// <summary>
        /// Fills two lists index-aligned with m_listlistVCurves with the rebar face normal where
        /// each bar's start and end project onto the face. An empty bar or a failed projection adds
        /// null, which the hook step then skips.
        /// </summary>
        void CalcFaceNormalForBendRebar(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        {
            foreach (IList<Curve> curves in m_FaceData.m_listlistVCurves)
            {
                if (curves.Count == 0)
                {
                    listStartNormal.Add(null);
                    listEndNormal.Add(null);
                    continue;
                }
                XYZ xyzStart = curves[0].GetEndPoint(0);
                XYZ xyzEnd = curves[curves.Count - 1].GetEndPoint(1);
                IntersectionResult ires = m_FaceData.m_FaceRebar.Project(xyzStart);
                if (null != ires)
                {
                    listStartNormal.Add(CommonTools.GetNormal(m_FaceData.m_FaceRebar, ires.UVPoint, 0.5, 0.5));
                }
                else
                {
                    listStartNormal.Add(null);
                }
                ires = m_FaceData.m_FaceRebar.Project(xyzEnd);
                if (null != ires)
                {
                    listEndNormal.Add(CommonTools.GetNormal(m_FaceData.m_FaceRebar, ires.UVPoint, 0.5, 0.5));
                }
                else
                {
                    listEndNormal.Add(null);
                }

            }
        }
        /// <summary>
        /// Moves every H row against the rebar face normal by cover plus half a bar diameter; for
        /// example, 0.1 ft cover and 0.04 ft bars give 0.12 ft. The normal is taken where the row's
        /// midpoint projects onto the face, and if that throws, it is logged and the normal at UV
        /// (0.5, 0.5) is used. Rows without a midpoint are left out, and the old list is replaced.
        /// </summary>
        private void CalcHCurvesOffsetCoverProfileStyle()
        {
            IList<IList<Curve>> listlistCurves = new List<IList<Curve>>();
            double dbCover = m_dbCorveDistance;
            stRebarPtyParam rebarParam = m_FormProfile.GetRebarParam();
            if (null != rebarParam.m_rebarBartype)
            {
                dbCover += rebarParam.m_rebarBartype.BarDiameter / 2;
            }
            XYZ xyzExpectedNormal = null;
            XYZ xyzdirTemp = null;
            XYZ xyzPoint = null;
            IntersectionResult ires;
            IList<Curve> listdistCurves;
            foreach (IList<Curve> curves in m_FaceData.m_listlistHCurves)
            {
                xyzdirTemp = CommonTools.GetDirection(curves, 0, true);
                xyzPoint = CommonTools.Evaluate(curves, 0.5, true);
                if (null == xyzPoint)
                {
                    continue;
                }
                ires = m_FaceData.m_FaceRebar.Project(xyzPoint);
                xyzExpectedNormal = null;
                try
                {
                    xyzExpectedNormal = CommonTools.GetNormal(m_FaceData.m_FaceRebar, ires.UVPoint, 0.5, 0.5);
                }
                catch (System.Exception ex)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                    xyzExpectedNormal = CommonTools.GetNormal(m_FaceData.m_FaceRebar, new UV(0.5, 0.5), 0.5, 0.5);
                }
                xyzdirTemp.CrossProduct(xyzExpectedNormal);
                listdistCurves = new List<Curve>();
                for (int i = 0; i < curves.Count; i++)
                {
                    Curve curveComp = CommonTools.CreateOffsetCurveByTransform(curves[i], dbCover, -xyzExpectedNormal);
                    listdistCurves.Add(curveComp.Clone());
                }
                listlistCurves.Add(listdistCurves);
            }
            m_FaceData.m_listlistHCurves = listlistCurves;
        }

        /// <summary>
        /// Clears the lists, builds and aligns both reference curves, lays both bar sets, applies
        /// reserve lengths or cover trimming, then adds hooks. The steps' return values are not
        /// checked.
        /// </summary>
        public bool CalcDataPlaneStyle()
        {
            ClearPlaneStyleData();
            CalcRefDataPlaneStyle();
            CalcCurvesPlaneStyle();
            MendPlaneRebarExtendOrTrim();
            CalcBendRebarPlaneStyle();
            return true;
        }
        /// <summary>
        /// Only V bars get reserve lengths in profile style, matching CreateRebarProfileStyle,
        /// which creates bars from the V lists alone.
        /// </summary>
        void MendProfileRebarExtendOrTrim()
        {
            string sExtend = m_FormProfile.GetReserveLength();
            ExtendOrTrimRebar(m_FaceData.m_listlistVCurves, sExtend, m_dbCorveDistance);
        }

        void MendPlaneRebarExtendOrTrim()
        {
            string sExtendLenH = m_FormPlane.GetReserveLength(RebarMeshPlaneForm.eMeshType.eHRebar);
            string sExtendLenV = m_FormPlane.GetReserveLength(RebarMeshPlaneForm.eMeshType.eVRebar);
            ExtendOrTrimRebar(m_FaceData.m_listlistHCurves, sExtendLenH, m_dbCorveDistance);
            ExtendOrTrimRebar(m_FaceData.m_listlistVCurves, sExtendLenV, m_dbCorveDistance);
        }

        void ExtendOrTrimRebar(IList<IList<Curve>> listlistCurves, string sExtend, double dbCover)
        {
            string[] sLens = sExtend.Split(',');
            double dbStart = 0;
            double dbEnd = 0;
            if (sLens.Count() == 1)
            {
                dbStart = Convert.ToDouble(sLens[0]) * CCommonFunc.sc_fMMToFeet;
                dbEnd = dbStart;

            }
            else if (sLens.Count() >= 2)
            {
                dbStart = Convert.ToDouble(sLens[0]) * CCommonFunc.sc_fMMToFeet;
                dbEnd = Convert.ToDouble(sLens[1]) * CCommonFunc.sc_fMMToFeet;
            }
            if (Math.Abs(dbStart) > 1e-6 || Math.Abs(dbEnd) > 1e-6)
            {
                CalcRebarExtend(listlistCurves, dbStart, dbEnd);
            }

            IList<IList<Curve>> listlistCurvestrims = new List<IList<Curve>>();
            foreach (IList<Curve> curves in listlistCurves)
            {
                // TrimByParam is passed lengths from the curve start: trimming the start keeps
                // dbCover to the full length, and trimming the end keeps 0 to the length minus
                // cover.
                IList<Curve> listcuTemps = null;
                if (Math.Abs(dbStart) < 1e-6)
                {
                    double dbLen = CommonTools.GetLength(curves);
                    listcuTemps = CommonTools.TrimByParam(curves, dbCover, dbLen);
                }
                if (null == listcuTemps)
                {
                    listcuTemps = curves;
                }
                if (Math.Abs(dbEnd) < 1e-6)
                {
                   double dbLen = CommonTools.GetLength(listcuTemps);
                   listcuTemps = CommonTools.TrimByParam(listcuTemps, 0, dbLen - dbCover);
                }
                listlistCurvestrims.Add(listcuTemps);
            }
            listlistCurves.Clear();
            foreach (IList<Curve> cus in listlistCurvestrims)
            {
                listlistCurves.Add(cus);
            }
        }
        /// <summary>
        /// Writes both end points of every H curve through CommonTools.TestWriteLine, tagged with
        /// sParam.
        /// </summary>
        public void testHPos(string sParam)
        {
            foreach (IList<Curve> curves in m_FaceData.m_listlistHCurves)
            {
                foreach (Curve cu in curves)
                {
                    CommonTools.TestWriteLine(cu.GetEndPoint(0), sParam);
                    CommonTools.TestWriteLine(cu.GetEndPoint(1), sParam);

                }
            }
        }
        public bool CalcSubtractCoverPlaneStyle()
        {
            CalcSubtractCover(RebarMeshPlaneForm.eMeshType.eHRebar);
            CalcSubtractCover(RebarMeshPlaneForm.eMeshType.eVRebar);
            return true;
        }
        /// <summary>
        /// Keeps the part of each bar from the cover to its length minus the cover; for example, a
        /// 3 ft bar with 0.1 ft cover keeps 0.1 to 2.9. The list object is refilled rather than
        /// replaced, so m_FaceData still refers to it.
        /// </summary>
        public bool CalcSubtractCover(RebarMeshPlaneForm.eMeshType etype)
        {
            IList<IList<Curve>> listlistCurves = null;
            if (etype == RebarMeshPlaneForm.eMeshType.eHRebar)
            {
                listlistCurves = m_FaceData.m_listlistHCurves;
            }
            else
            {
                listlistCurves = m_FaceData.m_listlistVCurves;
            }
            IList<Curve> listcurveDone = null;
            IList<IList<Curve>> listcurveDoneLists = new List<IList<Curve>>();
            double dbLen;
            foreach (IList<Curve> curves in listlistCurves)
            {
                dbLen = CommonTools.GetLength(curves);
                listcurveDone = CommonTools.TrimByParam(curves, m_dbCorveDistance, dbLen - m_dbCorveDistance);
                listcurveDoneLists.Add(listcurveDone);
            }
            listlistCurves.Clear();
            foreach (IList<Curve> curves in listcurveDoneLists)
            {
                listlistCurves.Add(curves);
            }
            return true;
        }
        /// <summary>
        /// Empties the H, V and origin-distance lists; both CalcDataProfileStyle and
        /// CalcDataPlaneStyle begin with it.
        /// </summary>
        public bool ClearPlaneStyleData()
        {
            m_FaceData.m_listlistHCurves.Clear();
            m_FaceData.m_listlistVCurves.Clear();
            m_FaceData.m_listOriginDises.Clear();
            return true;
        }
        /// <summary>
        /// Hooks both bar sets with their own dialog values and the rebar face's normal. A dialog
        /// angle in degrees becomes the turn π − angle. The leg must be at least (bend diameter / 2
        /// + bar diameter) / tan(turn / 2) + 0.0853018372703406 ft. A requested leg at or below a
        /// fifth of that gets no hook; anything longer is raised to the minimum. Example: 90°, bend
        /// diameter 0.2 ft and bar 0.05 ft give a minimum near 0.235, so 0.1 becomes 0.235 and 0.03
        /// gets no hook.
        /// </summary>
        public bool CalcBendRebarPlaneStyle()
        {
            PlanarFace planarFace = m_FaceData.m_FaceRebar as PlanarFace;
            if (null == planarFace)
            {
                return false;
            }
            XYZ xyzNormal = planarFace.FaceNormal;
            stRebarPtyParam rebarParam = m_FormPlane.GetRabarParam(RebarMeshPlaneForm.eMeshType.eHRebar);
            double dbLen = m_FormPlane.GetBendLength(RebarMeshPlaneForm.eMeshType.eHRebar) * CCommonFunc.sc_fMMToFeet;
            double dbAngle = m_FormPlane.GetBendAngle(RebarMeshPlaneForm.eMeshType.eHRebar) / 180 * Math.PI;
            dbAngle = Math.PI - dbAngle;
            double dbBendDiameter = rebarParam.m_rebarBartype.StandardBendDiameter;
            double dbTan = Math.Tan(dbAngle / 2);
            // A turn near 0, from a dialog angle near 180°, has a tangent too small to divide by,
            // so this set gets no hook.
            if (Math.Abs(dbTan) > Math.Tan(1e-6))
            {
                double dbMinLength = (dbBendDiameter / 2 + rebarParam.m_rebarBartype.BarDiameter) / dbTan + 0.0853018372703406;
                if (dbLen > dbMinLength / 5)
                {
                    dbLen = Math.Max(dbLen, dbMinLength);
                    CalcBendRebar(m_FaceData.m_listlistHCurves, xyzNormal, dbAngle, dbLen);
                }

            }
            rebarParam = m_FormPlane.GetRabarParam(RebarMeshPlaneForm.eMeshType.eVRebar);
            dbLen = m_FormPlane.GetBendLength(RebarMeshPlaneForm.eMeshType.eVRebar) * CCommonFunc.sc_fMMToFeet;
            dbAngle = m_FormPlane.GetBendAngle(RebarMeshPlaneForm.eMeshType.eVRebar) / 180 * Math.PI;
            dbAngle = Math.PI - dbAngle;
            dbBendDiameter = rebarParam.m_rebarBartype.StandardBendDiameter;
            dbTan = Math.Tan(dbAngle / 2);
            if (Math.Abs(dbTan) > Math.Tan(1e-6))
            {
                double dbMinLength = (dbBendDiameter / 2 + rebarParam.m_rebarBartype.BarDiameter) / dbTan + 0.0853018372703406;
                if (dbLen > dbMinLength / 5)
                {
                    dbLen = Math.Max(dbLen, dbMinLength);
                    CalcBendRebar(m_FaceData.m_listlistVCurves, xyzNormal, dbAngle, dbLen);
                }

            }
            return true;
        }
        /// <summary>
        /// Applies the same length rule to the V bars only, but a leg that is too short returns
        /// false. Each bar uses the face normals found at its own ends.
        /// </summary>
        public bool CalcBendRebarProfileStyle(IList<XYZ> listStartNormal, IList<XYZ> listEndNormal)
        {
            stRebarPtyParam rebarParam = m_FormProfile.GetRebarParam();
            double dbLen = m_FormProfile.GetBendLength() * CCommonFunc.sc_fMMToFeet;
            double dbAngle = m_FormProfile.GetBendAngle()/180*Math.PI;
            dbAngle = Math.PI-dbAngle;
            double dbBendDiameter = rebarParam.m_rebarBartype.StandardBendDiameter;
            double dbTan =Math.Tan(dbAngle/2);
            if (Math.Abs(dbTan)>Math.Tan(1e-6))
            {
                double dbMinLength = (dbBendDiameter / 2 + rebarParam.m_rebarBartype.BarDiameter)/dbTan + 0.0853018372703406;
                if (dbLen < dbMinLength / 5)
                {
                    return false;
                }
                dbLen = Math.Max(dbLen, dbMinLength);
                CalcBendRebar(m_FaceData.m_listlistVCurves, listStartNormal, listEndNormal, dbAngle, dbLen);  
            }
            return true;
        }

        /// <summary>
        /// Uses one face normal at both ends of every bar. A leg below 0.0001 returns at the first
        /// non-empty bar, before any bar is hooked.
        /// </summary>
        public bool CalcBendRebar(IList<IList<Curve>> listlistcurves, XYZ xyzFaceNormal, double dbAngle, double dbLength)
        {
            foreach (IList<Curve> curves in listlistcurves)
            {
                if (curves.Count == 0)
                {
                    continue;
                }
                if (Math.Abs(dbLength) < 0.0001)
                {
                    return true;
                }
                CalcBendRebar(curves, xyzFaceNormal, xyzFaceNormal, dbAngle, dbLength);
            }

            return true;
        }
        /// <summary>
        /// Walks the bars and both normal lists together by index, up to the shortest of the three.
        /// A bar missing a normal at either end keeps its ends unchanged.
        /// </summary>
        public bool CalcBendRebar(IList<IList<Curve>> listlistcurves,IList<XYZ> listStartNormal,IList<XYZ> listEndNormal, double dbAngle, double dbLength)
        {
            for (int i = 0; i < listlistcurves.Count && i < listStartNormal.Count && i < listEndNormal.Count; i++)
            {
                IList<Curve> curves = listlistcurves[i];
                if (curves.Count == 0)
                {
                    continue;
                }
                XYZ xyzStart = listStartNormal[i];
                XYZ xyzEnd = listEndNormal[i];
                if (null == xyzStart || null == xyzEnd)
                {
                    continue;
                }
                if (Math.Abs(dbLength) < 0.0001)
                {
                    return true;
                }
                CalcBendRebar(curves, xyzStart, xyzEnd, dbAngle, dbLength);
            }
            return true;
        }
        /// <summary>
        /// Adds a straight leg of dbLength at each end, inserted before the first curve and
        /// appended after the last, each starting at the bar's end point. With a face normal n
        /// perpendicular to the bar direction d, the start leg points along d·cos(a) − n·sin(a) and
        /// the end leg along −d·cos(a) − n·sin(a). A 90° turn therefore sends both legs along −n,
        /// against the face normal.
        /// </summary>
        private bool CalcBendRebar(IList<Curve> listcurves, XYZ xyzStartFaceNormal, XYZ xyzEndFaceNormal, double dbAngle, double dbLength)
        {
            if (listcurves.Count == 0)
            {
                return false;
            }
            if (Math.Abs(dbLength) < 0.0001)
            {
                return true;
            }
            XYZ xyzDirectionStart = CommonTools.GetDirection(listcurves[0], 0);
            XYZ xyzDirectionEnd = CommonTools.GetDirection(listcurves[listcurves.Count - 1], 1);
            XYZ xyzPosStart = listcurves[0].GetEndPoint(0);
            XYZ xyzPosEnd = listcurves[listcurves.Count - 1].GetEndPoint(1);
            XYZ xyzRotAxisStar = xyzStartFaceNormal.CrossProduct(xyzDirectionStart);
            XYZ xyzRotAxisEnd = xyzEndFaceNormal.CrossProduct(xyzDirectionEnd);
            Transform tranItemStart = Transform.CreateRotation(xyzRotAxisStar, dbAngle);
            Transform tranItemEnd = Transform.CreateRotation(xyzRotAxisEnd, -dbAngle);
            XYZ xyzNewDirectionStart = tranItemStart.OfVector(xyzDirectionStart);
            XYZ xyzNewDirectionEnd = tranItemEnd.OfVector(-xyzDirectionEnd);
            Curve curveStart = CommonTools.CreateLine(xyzPosStart, xyzNewDirectionStart, dbLength);
            Curve curveEnd = CommonTools.CreateLine(xyzPosEnd, xyzNewDirectionEnd, dbLength);
            listcurves.Insert(0, curveStart);
            listcurves.Add(curveEnd);


            return true;
        }
        /// <summary>
        /// Extends V bars only: one value serves both ends, two give start and end. Unlike
        /// ExtendOrTrimRebar, nothing is trimmed, and zero values still go through CalcRebarExtend.
        /// </summary>
        public void CalcRebarExtendProfileStyle()
        {
            string sExtend = m_FormProfile.GetReserveLength();
            string[] sLens = sExtend.Split(',');
            double dbStart = 0;
            double dbEnd = 0;
            if (sLens.Count() == 1)
            {
                dbStart = Convert.ToDouble(sLens[0]) * CCommonFunc.sc_fMMToFeet;
                CalcRebarExtend(m_FaceData.m_listlistVCurves, dbStart, dbStart);

            }
            else if (sLens.Count() >= 2)
            {
                dbStart = Convert.ToDouble(sLens[0]) * CCommonFunc.sc_fMMToFeet;
                dbEnd = Convert.ToDouble(sLens[1]) * CCommonFunc.sc_fMMToFeet;
                CalcRebarExtend(m_FaceData.m_listlistVCurves, dbStart, dbEnd);
            }
        }
        /// <summary>
        /// Applies the same one-or-two-value rule to the H list and the V list, each read from its
        /// own dialog field.
        /// </summary>
        public void CalcRebarExtendPlaneStyle()
        {
            string sExtendLenH = m_FormPlane.GetReserveLength(RebarMeshPlaneForm.eMeshType.eHRebar);
            string sExtendLenV = m_FormPlane.GetReserveLength(RebarMeshPlaneForm.eMeshType.eVRebar);
            string[] sLens = sExtendLenH.Split(',');
            string[] sLens2 = sExtendLenV.Split(',');
            double dbStart = 0;
            double dbEnd = 0;
            if (sLens.Count() == 1)
            {
                dbStart = Convert.ToDouble(sLens[0]) * CCommonFunc.sc_fMMToFeet;
                CalcRebarExtend(m_FaceData.m_listlistHCurves, dbStart, dbStart);

            }
            else if (sLens.Count() >= 2)
            {
                dbStart = Convert.ToDouble(sLens[0]) * CCommonFunc.sc_fMMToFeet;
                dbEnd = Convert.ToDouble(sLens[1]) * CCommonFunc.sc_fMMToFeet;
                CalcRebarExtend(m_FaceData.m_listlistHCurves, dbStart, dbEnd);
            }
            if (sLens2.Count() == 1)
            {
                dbStart = Convert.ToDouble(sLens2[0]) * CCommonFunc.sc_fMMToFeet;
                CalcRebarExtend(m_FaceData.m_listlistVCurves, dbStart, dbStart);

            }
            else if (sLens2.Count() >= 2)
            {
                dbStart = Convert.ToDouble(sLens2[0]) * CCommonFunc.sc_fMMToFeet;
                dbEnd = Convert.ToDouble(sLens2[1]) * CCommonFunc.sc_fMMToFeet;
                CalcRebarExtend(m_FaceData.m_listlistVCurves, dbStart, dbEnd);
            }
        }
        /// <summary>
        /// Replaces each bar with CommonTools.ExtendCurves' result while keeping the outer list
        /// object, so m_FaceData sees the new bars.
        /// </summary>
        private bool CalcRebarExtend(IList<IList<Curve>> listlistcurves, double dbStartExtend, double dbEndExtend)
        {
            IList<IList<Curve>> listlistRebarExted = new List<IList<Curve>>();
            foreach (IList<Curve> curves in listlistcurves)
            {
                IList<Curve> sLists = CommonTools.ExtendCurves(curves, dbStartExtend, dbEndExtend);
                listlistRebarExted.Add(sLists);
            }
            listlistcurves.Clear();
            foreach (IList<Curve> curves in listlistRebarExted)
            {
                listlistcurves.Add(curves);
            }
            return true;
        }

        /// <summary>
        /// 计算　垂直于面的曲线;
        /// </summary>
        /// <returns></returns>
        public bool CalcVRefCurveProfileStyle()
        {
            if (null==m_FaceData||null == m_FaceData.m_host)
            {
                return false;
            }
            // GetNearestEdges must return exactly two edges from the rebar face's loops. The one
            // the through point lies on, within 0.0001, becomes the V reference; otherwise the
            // curve midway between them is used. The end markers sit at the ends of the H edge, so
            // an end pick takes an edge through that end; the middle marker gives the mid curve.
            IList<Edge> listEdges = CommonTools.GetNearestEdges(m_FaceData.m_FaceRebar.EdgeLoops, m_FaceData.m_FaceVec, m_FaceData.m_edgeH);
            if (listEdges.Count != 2)
            {
                return false;
            }
            Curve curveRef = null;
            foreach (Edge e in listEdges)
            {
                Curve curveTemp = e.AsCurve();

                IntersectionResult ires = curveTemp.Project(m_FaceData.m_xyzSelThroughPt);
                if (Math.Abs(ires.Distance) < 0.0001)
                {
                    curveRef = curveTemp;
                    break;
                }
            }
            if (null == curveRef)
            {
                curveRef = CommonTools.GetMidCurve(listEdges[0].AsCurve(), listEdges[1].AsCurve());
            }
            m_FaceData.m_VRefCurve = curveRef;
            XYZ xyzVPos = m_FaceData.m_VRefCurve.GetEndPoint(0);
            XYZ xyzVPos1 = m_FaceData.m_VRefCurve.GetEndPoint(1);
            IntersectionResult iresRef = m_FaceData.m_HRefCurve.Project(xyzVPos);
            IntersectionResult iresRef1 = m_FaceData.m_HRefCurve.Project(xyzVPos1);

            // The V reference is reversed when its end lies closer to the H reference than its
            // start, so sampling from parameter 0 begins at the H edge.
            if (iresRef.Distance > iresRef1.Distance)
            {
                m_FaceData.m_VRefCurve = m_FaceData.m_VRefCurve.CreateReversed();

            }
            return true;

        }
        public bool CalcRefDataPlaneStyle()
        {
            if (m_FaceData.m_host == null)
            {
                return false;
            }
            // Resolves the picked face against the host and keeps its normal and the host
            // transform. A non-planar face stops plane style at this point.
            m_FaceData.m_FaceRebar = m_FaceData.m_host.GetGeometryObjectFromReference(m_PlanarFaceRef) as Face;
            PlanarFace planarFaceRebar = m_FaceData.m_FaceRebar as PlanarFace;
            if (null == planarFaceRebar)
            {
                return false;
            }
            m_FaceData.m_xyzFaceNormal = planarFaceRebar.FaceNormal;
            m_FaceData.m_trans = CommonTools.GetElementTransform(m_FaceData.m_host);
            // Without a picked V edge, CommonTools.Intersect receives the H edge's midpoint and
            // its direction there, and its first curve becomes the V reference. An empty result is
            // logged and fails the step.
            if (null == m_FaceData.m_edgeV)
            {
                IList<Curve> listVerticalCurves = null;
                m_FaceData.m_HRefCurve = m_FaceData.m_edgeH.AsCurve();
                XYZ xyzDir = CommonTools.GetDirection(m_FaceData.m_HRefCurve, 0.5);
                XYZ xyzOrg = m_FaceData.m_HRefCurve.Evaluate(0.5, true);
                CommonTools.Intersect(m_FaceData.m_FaceRebar, xyzOrg, xyzDir, out listVerticalCurves);
                if (listVerticalCurves.Count == 0)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile("计算的垂直线为空");
                    return false;
                }
                m_FaceData.m_VRefCurve = listVerticalCurves[0];

            }
            else
            {
                m_FaceData.m_HRefCurve = m_FaceData.m_edgeH.AsCurve();
                m_FaceData.m_VRefCurve = m_FaceData.m_edgeV.AsCurve();
            }
            // Each reference is reversed when its far end is nearer the other curve, so both start
            // at their shared corner. The V reference is then translated so its start meets the H
            // start. A computed V reference passes through the H midpoint instead, so GetTransform
            // moves it to the H start and turns it by the change in H direction between the two
            // points.
            XYZ xyzVPos = m_FaceData.m_VRefCurve.GetEndPoint(0);
            XYZ xyzVPos1 = m_FaceData.m_VRefCurve.GetEndPoint(1);
            IntersectionResult iresRef = m_FaceData.m_HRefCurve.Project(xyzVPos);
            IntersectionResult iresRef1 = m_FaceData.m_HRefCurve.Project(xyzVPos1);

            if (iresRef.Distance > iresRef1.Distance)
            {
                m_FaceData.m_VRefCurve = m_FaceData.m_VRefCurve.CreateReversed();

            }
            XYZ xyzHpos = m_FaceData.m_HRefCurve.GetEndPoint(0);
            XYZ xyzHpos1 = m_FaceData.m_HRefCurve.GetEndPoint(1);
            iresRef = m_FaceData.m_VRefCurve.Project(xyzHpos);
            iresRef1 = m_FaceData.m_VRefCurve.Project(xyzHpos1);
            if (iresRef.Distance > iresRef1.Distance)
            {
                m_FaceData.m_HRefCurve = m_FaceData.m_HRefCurve.CreateReversed();
            }
            xyzVPos = m_FaceData.m_VRefCurve.GetEndPoint(0);
            xyzHpos = m_FaceData.m_HRefCurve.GetEndPoint(0);
            Transform tran = Transform.CreateTranslation(xyzHpos - xyzVPos);
            if (null == m_FaceData.m_edgeV)//计算出来的垂直线;参考点需要移动到线的中心;
            {
                XYZ xyz = m_FaceData.m_HRefCurve.Evaluate(0.5, true);
                XYZ xyzTemp = CommonTools.GetDirection(m_FaceData.m_HRefCurve, 0.5);
                tran = GetTransform(m_FaceData.m_HRefCurve,0,xyz,xyzTemp);
            }

            m_FaceData.m_VRefCurve = m_FaceData.m_VRefCurve.CreateTransformed(tran);
            return true;
        }


        /// <summary>
        /// 计算在指定的确认的影响下的垂直曲线
        /// </summary>
        /// <returns></returns>
        public bool CalcVCurvesProfileStyle()
        {
         
            if (m_FaceData.m_listlistHCurves.Count == 0)
            {
                return false;
            }
            // The V bars run across the H rows. The spacing pattern spans half a diameter to the H
            // reference length minus half a diameter, within the start and end distances, which
            // are [0, 0] in profile style. It is collected into a list because
            // CalcPerpendicularCurves indexes it. Empty results are dropped before appending to
            // m_listlistVCurves.
            stRebarPtyParam rebarParam = m_FormProfile.GetRebarParam();
            IntersectionResult iresHcuve = m_FaceData.m_HRefCurve.Project(m_FaceData.m_xyzSelThroughPt);
            double dbTemp = m_FaceData.m_HRefCurve.GetEndParameter(0);
            double dbTemp1 = m_FaceData.m_HRefCurve.GetEndParameter(1);
            double dbParamBegin = (iresHcuve.Parameter - dbTemp) / (dbTemp1 - dbTemp);
            IList<double> dbStarts = GetStartFromDis(RebarMeshPlaneForm.eMeshType.eHRebar, rebarParam.m_rebarBartype.BarDiameter);
            double dbFrom = rebarParam.m_rebarBartype.BarDiameter / 2+dbStarts[0];
            double dbTo = m_FaceData.m_HRefCurve.Length - dbStarts[1] -rebarParam.m_rebarBartype.BarDiameter/2;
            IList<double> listSpaces = new List<double>();

            IEnumerable<double> dbSpaceEnumerable = GetSpaceEnumerable(dbFrom, dbTo, rebarParam);

            IEnumerator<double> ietor = dbSpaceEnumerable.GetEnumerator();
            while (ietor.MoveNext())
            {
                listSpaces.Add(ietor.Current);
            }
            double dbOffsetCover = rebarParam.m_rebarBartype.BarDiameter / 2;
            IList<IList<Curve>> doCalcCurves = null;
            CalcPerpendicularCurves(m_FaceData.m_listlistHCurves, m_FaceData.m_listOriginDises, dbOffsetCover, listSpaces, dbStarts[0], dbStarts[1], out doCalcCurves);

            foreach (IList<Curve> curves in doCalcCurves)
            {
                if (curves.Count == 0)
                {
                    continue;
                }
                m_FaceData.m_listlistVCurves.Add(curves);

            }
            return true;
        }

        /// <summary>
        /// 计算垂直曲线
        /// </summary>
        /// <param name="dbOffset"> curves离原点的偏移</param>
        public void CalcPerpendicularCurves(IList<IList<Curve>> listlistCurves, IList<double> listOriginDises, double dbOffset, IList<double> listdbSpaces, double dbStartFrom, double dbEndFrom, out IList<IList<Curve>> outlistlistCurves)
        {
            // Builds bars across the rows by taking the n-th point of every row. Subtracting the
            // first row's origin distance keeps each row's first point at the same distance from
            // that row's origin as in the first row. Example: origin distances 0.2 and 0.5,
            // dbOffset 0.02 and spacings [0, 0.5] on 1 ft rows give points 0.02 and 0.52 in row 0,
            // and 0.32 and 0.82 in row 1.
            if (listOriginDises.Count > 0)
            {

                dbOffset -= listOriginDises[0];
            }
            int nMaxCount = 0;
            IList<IList<XYZ>> listlistXyz = new List<IList<XYZ>>();
            IList<IList<XYZ>> listlistXyzTran = new List<IList<XYZ>>();
            XYZ xyz = null;

            for (int i = 0; i < listlistCurves.Count && i < listOriginDises.Count; i++)
            {
                IList<Curve> curves = listlistCurves[i];
                double dbOriginDis = listOriginDises[i];
                if (curves.Count == 0)
                {
                    continue;
                }
                IList<XYZ> listCreateXYZ = new List<XYZ>();
                double dbLength = CommonTools.GetLength(curves);
                double dbStart = dbOriginDis - dbStartFrom + dbOffset;
                int nIndex = 0;
                // Points before dbStartFrom are stored as null placeholders so the column index
                // still advances. The walk stops past the row length minus dbEndFrom, so shorter
                // rows contribute fewer columns.
                while (dbStart <= dbLength - dbEndFrom )
                {
                     xyz = null;
                     if (dbStart >= -0.0001+dbStartFrom)
                    {
                        xyz = CommonTools.Evaluate(curves, dbStart, false);
                    }


                    listCreateXYZ.Add(xyz);
                    if (listdbSpaces.Count <= 1)
                    {
                        break;
                    }
                    // Index nIndex+1 is used because entry 0 of the spacing list is the leading
                    // zero increment from GetSpaceEnumerable. After the list runs out, its last
                    // spacing repeats. An empty list, or one holding only the leading zero, yields
                    // one point per row.
                    if (nIndex < listdbSpaces.Count - 1)
                    {
                        dbStart = dbStart + Math.Abs(listdbSpaces[nIndex + 1]);


                    }
                    else
                    {

                        dbStart = dbStart + Math.Abs(listdbSpaces[listdbSpaces.Count - 1]);

                    }
                    nIndex++;
                }
                listlistXyz.Add(listCreateXYZ);
                nMaxCount = Math.Max(nMaxCount, listCreateXYZ.Count);
            }
            // Transposes rows into columns: column i gathers point i of every row, skipping absent
            // or null ones, and drops columns with no point. CommonTools.ChangeToArcOrLine then
            // turns each column into curves.
            for (int i = 0; i < nMaxCount; i++)
            {
                IList<XYZ> listxyzs = new List<XYZ>();
                foreach (IList<XYZ> listRowXyz in listlistXyz)
                {
                    XYZ xyztemp = null;
                    if (i < listRowXyz.Count)
                    {
                        xyztemp = listRowXyz[i];
                    }
                    if (null != xyztemp)
                    {
                        listxyzs.Add(xyztemp);
                    }




                }
                if (listxyzs.Count == 0)
                {
                    continue;
                }
                listlistXyzTran.Add(listxyzs);
            }
            outlistlistCurves = new List<IList<Curve>>();
            foreach (IList<XYZ> listColumnXyz in listlistXyzTran)
            {
                IList<Curve> curves = CommonTools.ChangeToArcOrLine(listColumnXyz);
                if (null != curves && curves.Count > 0)
                {
                    outlistlistCurves.Add(curves);
                }

            }
        }

        /// <summary>
        /// The cutter starts at the reference plane's bubble end and runs along its normal, which
        /// StartProfile turned to within 90° of the previous view's direction.
        /// </summary>
        protected bool CutHostElement()
        {
            FamilyInstance familyInstance = m_FaceData.m_host;
            if (familyInstance == null)
            {
                return false;
            }

            XYZ xyzNormal = m_ReferencePlane.Normal;
            XYZ xyzPos = m_ReferencePlane.BubbleEnd;

            return CutElement(familyInstance, xyzNormal, xyzPos);
        }

        protected bool CutElement(FamilyInstance host, XYZ xyzNormal, XYZ xyzPos)
        {
            Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (doc == null)
            {
                return false;
            }

            // The first non-type level in the document serves only to place the cutter; a document
            // without levels fails here.
            ElementCategoryFilter curCatFilter = new ElementCategoryFilter(BuiltInCategory.OST_Levels);
            FilteredElementCollector curLevelEles = new FilteredElementCollector(doc);
            IList<Element> listLevels = curLevelEles.WherePasses(curCatFilter).WhereElementIsNotElementType().ToElements().ToList();
            if (listLevels.Count == 0)
            {
                return false;
            }

            Level level = listLevels[0] as Level;
            if (null == level)
            {
                return false;
            }
            Options geomOptions = new Options();
            geomOptions.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement geomElement= host.get_Geometry(geomOptions);
            BoundingBoxXYZ bbox =geomElement.GetBoundingBox() ;
            // The cutter's line length, L and W are twice the host's bounding-box diagonal, and
            // the placement line is offset sideways by a twentieth of that. For example, a 10 ft
            // diagonal gives 20 ft and 1 ft.
            double dbSize = bbox.Max.DistanceTo(bbox.Min) * 2;
            XYZ transV = xyzNormal.Normalize().Multiply(dbSize);
            Transform transform = Transform.CreateTranslation(transV);
            XYZ pos2 = transform.OfPoint(xyzPos);

            FamilySymbol cuttingSymbol = RevitMgr.CRevitMgr.GetInstance.GetCuttingSymbol();
            if (cuttingSymbol == null)
            {
                TaskDialog.Show("Error", "缺少剪切族");
                return false;
            }
            FamilyInstance cutterInstance = null;
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                Line line = Line.CreateBound(xyzPos, pos2);
                XYZ xyzTemp = CommonTools.GetCurveNormal(line);
                Curve curveOffset = line.CreateOffset(dbSize / 20, xyzTemp);
                cutterInstance = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().Create.NewFamilyInstance(curveOffset, cuttingSymbol, level, StructuralType.NonStructural);
                Parameter pa = cutterInstance.get_Parameter(BuiltInParameter.ELEM_PARTITION_PARAM);
                if ((pa != null) && (false == pa.IsReadOnly))
                {
                    pa.Set(1);
                }
                Parameter pb = cutterInstance.LookupParameter("L");
                if ((pb != null) && (false == pb.IsReadOnly))
                {
                    pb.Set(dbSize);
                }
                Parameter pc = cutterInstance.LookupParameter("W");
                if ((pc != null) && (false == pc.IsReadOnly))
                {
                    pc.Set(dbSize);
                }


                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                cutterInstance = null;
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
            }

            // When the cutter could not be placed, the method still returns true. When the pair
            // cannot be cut, the reason is logged and false is returned before the cutter is
            // hidden. m_eleCuttingId is set whenever a cutter exists.
            if (cutterInstance != null)
            {
                m_eleCuttingId = cutterInstance.Id;
                try
                {
                    CutFailureReason cutFailureReason;
                    bool canCutElement = SolidSolidCutUtils.CanElementCutElement(cutterInstance, host, out cutFailureReason);
                    if ( false == canCutElement )
                    {
                        String errMessage = "不能剪切的原因" + cutFailureReason.ToString();
                        RevitLog.CRevitLog.getInstance.WriteLogFile(errMessage);
                        return false;
                    }
                    RevitMgr.CRevitMgr.GetInstance.StartTransaction();
                    SolidSolidCutUtils.AddCutBetweenSolids(doc, host, cutterInstance);
                    RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
                }
                catch (System.Exception ex)
                {
                    RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                    RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
                }

                LbHideElements(cutterInstance.Id);
            }
            return true;
        }
        /// <summary>
        /// Hides the element in the section view and in the old view, each only when its id is set
        /// and still resolves to a view. Both changes share one transaction.
        /// </summary>
        protected void LbHideElements(ElementId eleId)
        {
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                List<ElementId> lsEleIds = new List<ElementId>();
                lsEleIds.Add(eleId);
                if (null != m_viewSectionId)
                {
                    View viewSection = RevitMgr.CRevitMgr.GetInstance.GetElement(m_viewSectionId) as View;
                    if (null != viewSection)
                    {
                        viewSection.HideElements(lsEleIds);
                    }
                }
                if (null != m_OldViewId)
                {
                    View ofView = RevitMgr.CRevitMgr.GetInstance.GetElement(m_OldViewId) as View;
                    if (null != ofView)
                    {
                        ofView.HideElements(lsEleIds);
                    }
                }
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception ex)
            {
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                RevitLog.CRevitLog.getInstance.WriteLogFile(ex.Message);
            }

        }
      
        /// <summary>
        /// Takes the curve's direction and point at dbParam and builds the transform that carries
        /// xyzOriginPos there while turning xyzOriginNormal onto that direction.
        /// </summary>
        public Autodesk.Revit.DB.Transform GetTransform(Autodesk.Revit.DB.Curve curve,double dbParam,XYZ xyzOriginPos,XYZ xyzOriginNormal)
        {
            XYZ xyzVectionCur = CommonToolUnit.CommonTools.GetDirection(curve, dbParam);
           XYZ xyzCurPos = curve.Evaluate(dbParam, true);
           return GetTransform(xyzVectionCur, xyzCurPos, xyzOriginPos,xyzOriginNormal);
           
        }

        /// <summary>
        /// Rotates about xyzOriginPos by the angle from xyzOriginNormal to VectionDirection, around
        /// their cross product, then translates by xyzCurPos − xyzOriginPos; the product applies
        /// the rotation first. Parallel directions need no rotation. Opposite ones negate the X and
        /// Y basis, a half turn about Z through the coordinate origin. Example: equal directions
        /// give a pure translation, so xyzOriginPos lands on xyzCurPos.
        /// </summary>
        public Autodesk.Revit.DB.Transform GetTransform(Autodesk.Revit.DB.XYZ VectionDirection,Autodesk.Revit.DB.XYZ xyzCurPos , Autodesk.Revit.DB.XYZ xyzOriginPos,Autodesk.Revit.DB.XYZ xyzOriginNormal)
        {
            XYZ xyzAxis = xyzOriginNormal.CrossProduct(VectionDirection);
            double dbAngle = VectionDirection.AngleTo(xyzOriginNormal);
            Transform tranRotate = Transform.Identity;
            if (xyzAxis.DistanceTo(XYZ.Zero) >= 0.0001)
            {
                tranRotate = Transform.CreateRotationAtPoint(xyzAxis, dbAngle, xyzOriginPos);
            }
            else
            {
                if (dbAngle > 0.0001)
                {
                    XYZ xyzBaiseX = tranRotate.get_Basis(0);
                    XYZ xyzBaiseY = tranRotate.get_Basis(1);
                    tranRotate.set_Basis(0, -xyzBaiseX);
                    tranRotate.set_Basis(1, -xyzBaiseY);
                }
            }
            Transform trancu = Transform.CreateTranslation(xyzCurPos - xyzOriginPos);
            tranRotate = trancu.Multiply(tranRotate);
            return tranRotate;
        }
    }
}
