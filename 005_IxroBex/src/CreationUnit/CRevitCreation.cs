/*
 * Provides static helpers that create Revit document content: a reference plane on a picked face,
 * section views copied from a section or built on a face, model curves, rebars from curve chains
 * with or without hooks, hook types, text notes, temporary planar faces, a tetrahedral DirectShape
 * and element groups. Every method gets its document from the CRevitMgr singleton. The plane,
 * section, model-curve, tessellated-face and DirectShape methods wrap their changes in CRevitMgr's
 * StartTransaction, then CommitTransaction or RollBackTransaction. The rebar, hook-type, text-note
 * and group methods start no transaction of their own, so their callers must already have one
 * open. Rebar creation first groups curves with GetCurvesSuitRebar, then tries one bar per group,
 * falls back to one bar per curve, and logs each failure through CRevitLog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using IxroBex.CommonClasses;

namespace CreationUnit
{
    /// <summary>
    /// All working members are static. The only instance is the one handed out by GetInstance, and
    /// it holds no state of its own.
    /// </summary>
    class CRevitCreation
    {
        /// <summary>
        /// Half-depth of the crop box for face-based sections, which spans -0.1 to +0.1 in local Z.
        /// When a section is copied, it is the depth kept on the Min side of the source box's
        /// Max.Z.
        /// </summary>
        public const double ViewSectionDefThickness = 0.1;
        /// <summary>
        /// Backing field for GetInstance. It stays null until the property is first read.
        /// </summary>
        static private CRevitCreation m_clsCreation = null;

        /// <summary>
        /// Creates a reference plane that lies on the picked planar face and is named sRefName. Any
        /// existing reference planes with that name are deleted first. On failure the error is
        /// logged, the transaction is rolled back and null is returned.
        /// </summary>
        public static ReferencePlane LBNewReferencePlane(Reference PlanarFaceRef, string sRefName = "钢筋专用参考面")
        {
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            Element elementRef = activeDoc.GetElement(PlanarFaceRef);
            // The reference is resolved to its geometry object on the element, which is then cast
            // to PlanarFace. The transform from GetElementTransform is applied to the face center
            // and to all three face vectors, so the plane is built in one consistent space.
            GeometryObject geomObj = elementRef.GetGeometryObjectFromReference(PlanarFaceRef);
            PlanarFace planarFace = geomObj as PlanarFace;
            Autodesk.Revit.DB.Transform planarTrans = CommonToolUnit.CommonTools.GetElementTransform(elementRef);

            // The center point is derived from the face's first edge loop only. Inner loops, such
            // as holes, are not considered.
            var center = CommonToolUnit.CommonTools.FindMiddlePointOnPlane(planarFace.EdgeLoops[0]);
            var CenterPoint = planarTrans.OfPoint(center);
            var XYZx = planarTrans.OfVector(planarFace.XVector);
            var XYZy = planarTrans.OfVector(planarFace.YVector);
            var XYZz = planarTrans.OfVector(planarFace.FaceNormal);

            var rfClass = new ElementClassFilter(typeof(ReferencePlane));
            var collector = new FilteredElementCollector(activeDoc);
            // Every ReferencePlane in the document is collected before the transaction opens. Only
            // those whose Name equals sRefName are deleted inside it.
            IList<Element> listRefPlane = collector.WherePasses(rfClass).ToElements();
            ReferencePlane rfCreated = null;
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // Deleting same-named planes first means repeated calls leave a single plane
                // carrying sRefName. Planes with any other name are left untouched.
                foreach (Element element in listRefPlane)
                {
                    var refPlane = element as ReferencePlane;
                    if (null != refPlane && refPlane.Name == sRefName)
                    {
                        activeDoc.Delete(refPlane.Id);
                    }
                }

                // NewReferencePlane takes a bubble end, a free end and a cut vector. The line from
                // CenterPoint+XYZx to CenterPoint runs along the face's X direction, and the cut
                // vector is the face's Y direction. The resulting plane therefore passes through
                // the face center and spans the face's own plane.
                rfCreated = activeDoc.Create.NewReferencePlane(CenterPoint + XYZx, CenterPoint, XYZy, activeDoc.ActiveView);
                rfCreated.Name = sRefName;
                // The code does not rely on the direction of the normal it gets back. It compares
                // that normal with the transformed face normal and flips the plane when they are
                // more than 90° apart. Example: face normal (0,0,1) and created normal (0,0,-1)
                // give an angle of π, which is greater than π/2, so Flip runs.
                double angle = rfCreated.Normal.AngleTo(XYZz);
                if (angle > Math.PI * 0.5)
                {
                    rfCreated.Flip();
                }
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception exception1)
            {
                // Errors here go to the log file only. The section methods show a TaskDialog
                // instead.
                RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                // The rollback removes the plane, so no plane is returned.
                rfCreated = null;
            }
            return rfCreated;
        }
        /// <summary>
        /// Creates a thin copy of an existing section. The copy reuses the source crop box's
        /// transform and Max corner, and its depth is cut down to ViewSectionDefThickness. A null
        /// source returns null before any transaction starts.
        /// </summary>
        public static ViewSection LBNewViewSection(ViewSection viewsection)
        {
            if (viewsection == null)
            {
                return null;
            }

            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            // The id stays -1 when no ViewFamilyType of the Section family is found, and it is
            // passed to CreateSection as it stands.
            ElementId viewfamilytypeid = new ElementId(-1);
            IList<Element> listViewType = new FilteredElementCollector(activeDoc).OfClass(typeof(ViewFamilyType)).ToElements();
            // The first Section-family type in collector order is used. Any other section types
            // are ignored.
            foreach (Element element in listViewType)
            {
                ViewFamilyType viewfamilytype = element as ViewFamilyType;
                if (viewfamilytype != null && viewfamilytype.ViewFamily == ViewFamily.Section)
                {
                    viewfamilytypeid = element.Id;
                    break;
                }
            }

            ViewSection viewsectionCreated = null;
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                #region

                // Max and Min are in the crop box's local coordinates. That is why the new box
                // below reuses the same Transform.
                XYZ xyzMax = viewsection.CropBox.Max;
                XYZ xyzMin = viewsection.CropBox.Min;
                // Min.Z is moved to lie exactly ViewSectionDefThickness from Max.Z, on the side
                // where Min was. Example: Max.Z = 0 and Min.Z = -5 give (-5 - 0) / 5 * 0.1 + 0 =
                // -0.1, so the copy is 0.1 deep.
                xyzMin = new XYZ(xyzMin.X, xyzMin.Y, (xyzMin.Z - xyzMax.Z) / Math.Abs(xyzMax.Z - xyzMin.Z) * CRevitCreation.ViewSectionDefThickness + xyzMax.Z);
                Transform cropBoxTransform = viewsection.CropBox.Transform;
                BoundingBoxXYZ boundingBoxXYZ = new BoundingBoxXYZ();
                boundingBoxXYZ.Enabled = true;
                boundingBoxXYZ.Transform = cropBoxTransform;
                boundingBoxXYZ.Max = xyzMax;
                boundingBoxXYZ.Min = xyzMin;

                // CreateSection runs inside the transaction opened above.
                viewsectionCreated = ViewSection.CreateSection(activeDoc, viewfamilytypeid, boundingBoxXYZ);
                if (viewsectionCreated == null)
                {
                    return null;
                }
                // When the new view's direction is more than 90° from the source's, the section is
                // rebuilt. The Max, Min and Transform of the just-created view's own crop box are
                // copied into a fresh box, that view is deleted through DelElement, and a second
                // section is created from the copy. This check is made only once.
                if (viewsectionCreated.ViewDirection.AngleTo(viewsection.ViewDirection) > Math.PI*0.5)
                {
                    cropBoxTransform = viewsectionCreated.CropBox.Transform;
                    boundingBoxXYZ = new BoundingBoxXYZ();
                    boundingBoxXYZ.Enabled = true;
                    boundingBoxXYZ.Max = viewsectionCreated.CropBox.Max;
                    boundingBoxXYZ.Min = viewsectionCreated.CropBox.Min;
                    boundingBoxXYZ.Transform = cropBoxTransform;
                    RevitMgr.CRevitMgr.GetInstance.DelElement(viewsectionCreated.Id);
                    viewsectionCreated = ViewSection.CreateSection(activeDoc, viewfamilytypeid, boundingBoxXYZ);
                    if (viewsectionCreated == null)
                    {
                        return null;
                    }
                }
                // The far clipping mode and offset are set on the final view, after any rebuild,
                // so that the deleted first view does not take them with it.
                viewsectionCreated.get_Parameter(BuiltInParameter.VIEWER_BOUND_FAR_CLIPPING).Set(2);
                // The far offset is fixed at 0.2, whatever the depth of the source section.
                viewsectionCreated.get_Parameter(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR).Set(0.2);

                #endregion
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception exception1)
            {
                // Errors here are shown to the user in a dialog rather than written to the log.
                TaskDialog.Show("Revit", exception1.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                // The rollback removes the section, so no section is returned.
                viewsectionCreated = null;
            }
            return viewsectionCreated;
        }
        /// <summary>
        /// Builds a section on a picked planar face. The view is centered on the face, its crop box
        /// is a square whose half-width is the diagonal of the element's geometry bounding box, and
        /// its depth is ±ViewSectionDefThickness. xyzRefNormal sets the direction the final view
        /// should face; it defaults to the transformed face normal.
        /// </summary>
        public static ViewSection LBNewViewSection(Reference ViewSecRef, XYZ xyzRefNormal = null)
        {
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            Element elementRef = activeDoc.GetElement(ViewSecRef);
            FamilyInstance familyInstance = elementRef as FamilyInstance;
            GeometryObject geomObj = elementRef.GetGeometryObjectFromReference(ViewSecRef);
            PlanarFace planarFace = geomObj as PlanarFace;
            Autodesk.Revit.DB.Options opGeom = new Autodesk.Revit.DB.Options();
            opGeom.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement geomElement = elementRef.get_Geometry(opGeom);
            // For family instances the bounding box comes from GetOriginalGeometry rather than
            // get_Geometry, both read at Fine detail.
            if (familyInstance != null)
            {
                geomElement = familyInstance.GetOriginalGeometry(opGeom);
            }
            BoundingBoxXYZ geomBox = geomElement.GetBoundingBox();
            // The diagonal of the geometry box is used as half the crop width. Example: a box 3 by
            // 4 by 0 gives 5, so the crop runs from -5 to 5 in local X and Y.
            double dbScaleRadius = geomBox.Max.DistanceTo(geomBox.Min);
            Transform planarTrans = CommonToolUnit.CommonTools.GetElementTransform(elementRef);

            // A face without edge loops returns null before any transaction starts.
            if (planarFace.EdgeLoops.Size == 0)
                return null;
            XYZ center = CommonToolUnit.CommonTools.FindMiddlePointOnPlane(planarFace.EdgeLoops[0]);
            XYZ ptCenter = planarTrans.OfPoint(center);
            XYZ XYZx = planarTrans.OfVector(planarFace.XVector);
            // XYZy is perpendicular to both the face normal and the face's Y vector. It becomes
            // the section's BasisY.
            XYZ XYZy = (planarTrans.OfVector(planarFace.FaceNormal.CrossProduct(planarFace.YVector)));
            XYZ XYZz = (planarTrans.OfVector(planarFace.FaceNormal));

            // The box is centered on its local origin. Its identity transform is replaced by
            // TsTransform at the end of the orientation step.
            BoundingBoxXYZ boundingBoxXYZ = new BoundingBoxXYZ();
            boundingBoxXYZ.Enabled = true;
            XYZ xyzMax = new XYZ(dbScaleRadius, dbScaleRadius, CRevitCreation.ViewSectionDefThickness);
            XYZ xyzMin = new XYZ(-dbScaleRadius, -dbScaleRadius, -CRevitCreation.ViewSectionDefThickness);
            boundingBoxXYZ.Max = xyzMax;
            boundingBoxXYZ.Min = xyzMin;
            boundingBoxXYZ.Transform = Transform.Identity;
            Transform TsTransform = Transform.Identity;
            // The frame is built as follows: BasisZ is the reversed, normalized face normal;
            // BasisY is XYZy normalized; BasisX is XYZy × (-XYZz), which completes the frame. The
            // origin is the face center.
            TsTransform.set_Basis(0, XYZy.CrossProduct(-XYZz).Normalize());
            TsTransform.set_Basis(1, XYZy.Normalize());
            TsTransform.set_Basis(2, -(XYZz.Normalize()));
            TsTransform.Origin = ptCenter;
            XYZ originView = TsTransform.BasisZ;
            // The rotation step runs only when BasisZ is not parallel to global Z, within 1e-6 rad
            // either way. When it is parallel, the cross product with Z would be the zero vector
            // and could not serve as a rotation axis.
            double angle = originView.AngleTo(XYZ.BasisZ);
            if (Math.Abs(angle) > 0.000001 && Math.Abs(angle - Math.PI) > 0.000001)
            {//Rotate to z
                // Rotating BasisZ by 90° about BasisZ × Z gives global Z projected onto the view
                // plane. Example: BasisZ = (1,0,0) gives axis (0,-1,0), and the rotation maps
                // (1,0,0) to (0,0,1).
                XYZ jiao = originView.CrossProduct(XYZ.BasisZ);
                Transform R1 = Transform.CreateRotation(jiao, Math.PI * 0.5);
                XYZ tempX = R1.OfVector(originView);
                // AngleTo is unsigned, in the range 0..π. The frame is rotated about BasisZ by
                // that angle. The rotated BasisY then becomes BasisX, and the negated rotated
                // BasisX becomes BasisY. BasisZ and the origin are kept.
                angle = TsTransform.BasisY.AngleTo(tempX);
                if (Math.Abs(angle) > 0.000001)
                {
                    R1 = Transform.CreateRotation(originView, angle);
                    Transform Ttemp = R1.Multiply(TsTransform);
                    TsTransform.set_Basis(0, Ttemp.BasisY);
                    TsTransform.set_Basis(1, -(Ttemp.BasisX));
                }
            }
            boundingBoxXYZ.Transform = TsTransform;
            #region
            // Uses the same first-Section-type lookup as the other overload, with the same -1
            // result when none is found.
            ElementId viewfamilytypeid = new ElementId(-1);
            IList<Element> listViewType = new FilteredElementCollector(activeDoc).OfClass(typeof(ViewFamilyType)).ToElements();
            foreach (Element element in listViewType)
            {
                ViewFamilyType viewfamilytype = element as ViewFamilyType;
                if (viewfamilytype != null && viewfamilytype.ViewFamily == ViewFamily.Section)
                {
                    viewfamilytypeid = element.Id;
                    break;
                }
            }

            ViewSection viewsectionCreated = null;
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                #region

                viewsectionCreated = ViewSection.CreateSection(activeDoc, viewfamilytypeid, boundingBoxXYZ);
                if (viewsectionCreated == null)
                {
                    return null;
                }
                if (xyzRefNormal == null)
                    xyzRefNormal = XYZz;
                // Uses the same single rebuild as the other overload: the created view's crop box
                // is copied, the view is deleted and a new one is created. Here the null check
                // after it covers both branches.
                if (viewsectionCreated.ViewDirection.AngleTo(xyzRefNormal) > Math.PI * 0.5)
                {
                    Transform cropBoxTransform = viewsectionCreated.CropBox.Transform;
                    boundingBoxXYZ = new BoundingBoxXYZ();
                    boundingBoxXYZ.Enabled = true;
                    XYZ cropMax = viewsectionCreated.CropBox.Max;
                    XYZ cropMin = viewsectionCreated.CropBox.Min;
                    boundingBoxXYZ.Transform = cropBoxTransform;
                    boundingBoxXYZ.Max = cropMax;
                    boundingBoxXYZ.Min = cropMin;
                    RevitMgr.CRevitMgr.GetInstance.DelElement(viewsectionCreated.Id);
                    viewsectionCreated = ViewSection.CreateSection(activeDoc, viewfamilytypeid, boundingBoxXYZ);
                }
                if (viewsectionCreated == null)
                {
                    return null;
                }
                // Sets the same far clipping mode and 0.2 offset as the other overload, applied to
                // whichever view survives.
                viewsectionCreated.get_Parameter(BuiltInParameter.VIEWER_BOUND_FAR_CLIPPING).Set(2);
                viewsectionCreated.get_Parameter(BuiltInParameter.VIEWER_BOUND_OFFSET_FAR).Set(0.2);

                #endregion
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception exception1)
            {
                TaskDialog.Show("Revit", exception1.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                // The rollback removes the section, so no section is returned.
                viewsectionCreated = null;
            }
            return viewsectionCreated;
            #endregion
        }
        /// <summary>
        /// Creates one model curve per edge, each on its own sketch plane, all inside a single
        /// transaction. listtrans[i] is paired with listEdges[i]. A null or empty edge list, or
        /// counts that differ, returns null.
        /// </summary>
        public static ModelCurveArray LBNewModelCurveArray(IList<Edge> listEdges, IList<Transform> listtrans)
        {
            if (listEdges == null || listEdges.Count == 0 || listEdges.Count != listtrans.Count)
            {
                return null;
            }
            Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            ModelCurveArray modelcurveArray = new ModelCurveArray();
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                for (int i = 0; i < listEdges.Count; i++)
                {
                    Edge edge = listEdges[i];
                    Transform planarTrans = listtrans[i];

                    Face face = edge.GetFace(0);
                    // The sketch plane normal is taken at the middle of the edge's first face and,
                    // like its origin, goes through planarTrans.
                    XYZ normal = planarTrans.OfVector(face.ComputeNormal(new UV(0.5, 0.5)));
                    // Evaluate takes a normalized parameter, so 0 puts the plane origin at the
                    // edge's start point, moved by the same transform as the normal.
                    XYZ xyzorigin = planarTrans.OfPoint(edge.Evaluate(0));
                    Plane plane = new Plane(normal, xyzorigin);

                    SketchPlane sketchplane = SketchPlane.Create(doc, plane);
                    Curve curve = edge.AsCurve();

                    // The curve is moved into model coordinates, so it must lie in the sketch
                    // plane built above or NewModelCurve throws. One failed edge rolls back every
                    // curve, and null is returned.
                    var createdModelCurve = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().Create.NewModelCurve(curve.CreateTransformed(planarTrans), sketchplane);
                    sketchplane.Dispose();
                    // The array keeps the order of listEdges. After a rollback, null is returned
                    // instead of a partial array.
                    modelcurveArray.Append(createdModelCurve);
                }

                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception exception1)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                modelcurveArray = null;
            }
            return modelcurveArray;
        }
        /// <summary>
        /// Puts every curve on one sketch plane made from the reference plane. The curves must lie
        /// in that plane. A null or empty list, or a null or no-longer-valid plane, returns null.
        /// </summary>
        public static IList<ModelCurve> LBNewModelCurveArray(IList<Curve> listCurves,ReferencePlane plane)
        {
            if (listCurves == null || listCurves.Count == 0 || plane == null || !plane.IsValidObject)
            {
                return null;
            }

            Document doc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            IList<ModelCurve> ilistcreated = new List<ModelCurve>();
            ModelCurveArray modelcurveArray = new ModelCurveArray();
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // The sketch plane is created inside the transaction and is shared by every curve.
                SketchPlane sketchplane = SketchPlane.Create(doc, plane.GetReference());
                for (int i = 0; i < listCurves.Count; i++)
                {
                    Curve curve = listCurves[i];
                    ModelCurve Created = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc().Create.NewModelCurve(curve, sketchplane);
                    // The result list keeps input order. Any failure logs the error, rolls back
                    // every curve and returns null.
                    ilistcreated.Add(Created);
                }
                sketchplane.Dispose();
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception exception1)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                ilistcreated = null;
            }

            return ilistcreated;
        }

        /// <summary>
        /// Flattens the results of each curve group into one list. A null outer list gives an empty
        /// list, not null. Each group goes to the four-argument overload with no default normal.
        /// </summary>
        public static IList<IxroBex.CommonClasses.stRebarInfo> LBCreateFromCurve(Element host, RebarBarType type, IList<IList<Curve>> listlistCurves)
        {
            IList<IxroBex.CommonClasses.stRebarInfo> listCreated = new List<IxroBex.CommonClasses.stRebarInfo>();
            if (listlistCurves == null)
            {
                return listCreated;
            }
            foreach (IList<Curve> Curves in listlistCurves)
            {
                IList<IxroBex.CommonClasses.stRebarInfo> listTemp = LBCreateFromCurve(host, type, Curves);
                foreach (IxroBex.CommonClasses.stRebarInfo stTemc in listTemp)
                {
                    listCreated.Add(stTemc);
                }
            }
            return listCreated;

        }
        /// <summary>
        /// Moves each curve into model space through trans before creating bars. It then maps each
        /// recorded start and end point back through trans.Inverse, so callers get them in the
        /// curves' own frame. The bars themselves stay where they were created.
        /// </summary>
        public static IList<IxroBex.CommonClasses.stRebarInfo> LBCreateFromCurve(Element host, RebarBarType type, IList<Curve> Curves, Transform trans, XYZ xyzDefNormal = null, bool bHookAdded = false, bool bUsedExistingShape = true)
        {

            IList<Curve> listTransformed = new List<Curve>();
            foreach (var cur in Curves)
            {
                listTransformed.Add(cur.CreateTransformed(trans));
            }

            IList<IxroBex.CommonClasses.stRebarInfo> ilistReturn = new List<IxroBex.CommonClasses.stRebarInfo>();
            IList<IxroBex.CommonClasses.stRebarInfo> ilistCreated = null;
            // Without hooks, the plain overload is used, and it always passes true for using an
            // existing shape. bUsedExistingShape only reaches the hook path.
            if (!bHookAdded)
                ilistCreated = CRevitCreation.LBCreateFromCurve(host, type, listTransformed, xyzDefNormal);
            else
            {
                // 135° becomes about 2.356 rad. An existing hook type with that angle and a
                // multiplier of 8.0, each within 0.001, is reused; otherwise a new one is created.
                RebarHookType hooktype = LBCreateRabarHookType(135.0 * Math.PI / 180.0, 8.0);
                ilistCreated = LBCreateHookFromCurve(host, type, listTransformed, xyzDefNormal, hooktype, bUsedExistingShape);
            }



            if (null != ilistCreated)
            {
                foreach (IxroBex.CommonClasses.stRebarInfo stTemp in ilistCreated)
                {
                    // Example: if trans is a translation by (10,0,0), a stored start point of
                    // (12,0,0) is returned as (2,0,0).
                    ilistReturn.Add(new IxroBex.CommonClasses.stRebarInfo(stTemp.m_rebar, trans.Inverse.OfPoint(stTemp.m_xyzStart), trans.Inverse.OfPoint(stTemp.m_xyzEnd)));
                }
            }
            return ilistReturn;

        }
        /// <summary>
        /// 钢筋创建
        /// </summary>
        /// <param name="host"></param> 钢筋附加图元
        /// <param name="Curves"></param> 钢筋曲线
        /// <returns></returns> 
        public static IList<IxroBex.CommonClasses.stRebarInfo> LBCreateFromCurve(Element host, RebarBarType type, IList<Curve> Curves, XYZ xyzDefNormal = null)
        {
            IList<IxroBex.CommonClasses.stRebarInfo> ilistCreated = new List<IxroBex.CommonClasses.stRebarInfo>();
            IDictionary<IList<Curve>, XYZ> ListCurves_Normals = CommonToolUnit.CommonTools.GetCurvesSuitRebar(Curves, xyzDefNormal, type);
            if (null == ListCurves_Normals)
            {
                return ilistCreated;
            }
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();

            foreach (KeyValuePair<IList<Curve>, XYZ> kvp in ListCurves_Normals)
            {
                try
                {
                    // Only a negative IsValidCurves result lets a group through. Zero or positive
                    // results skip the group silently, without logging.
                    if (CommonToolUnit.CommonTools.IsValidCurves(type, kvp.Key) >= 0)
                    {
                        continue;
                    }

                    // If creating a bar from the whole chain fails, the catch tries one bar for
                    // each curve, each recording its own segment's start and end points. A failure
                    // partway through keeps the bars already made.
                    var Rebar = Autodesk.Revit.DB.Structure.Rebar.CreateFromCurves(activeDoc, Autodesk.Revit.DB.Structure.RebarStyle.Standard, type, null, null, host, kvp.Value, kvp.Key, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                    // The recorded endpoints are the start of the group's first curve and the end
                    // of its last curve, in the space the curves were given in.
                    var xyzStart = kvp.Key[0].GetEndPoint(0);
                    var xyzEnd = kvp.Key[kvp.Key.Count - 1].GetEndPoint(1);
                    ilistCreated.Add(new IxroBex.CommonClasses.stRebarInfo(Rebar, xyzStart, xyzEnd));
                }
                catch (Exception exception1)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
                    try
                    {
                        IList<Curve> ilistTemp = new List<Curve>();
                        foreach (Curve Curve in kvp.Key)
                        {
                            // One list is reused across the loop and cleared each time, so every
                            // fallback call receives exactly one curve.
                            ilistTemp.Clear();
                            ilistTemp.Add(Curve);

                            var Rebar = Autodesk.Revit.DB.Structure.Rebar.CreateFromCurves(activeDoc, Autodesk.Revit.DB.Structure.RebarStyle.Standard, type, null, null, host, kvp.Value, ilistTemp, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                            var xyzStart = Curve.GetEndPoint(0);
                            var xyzEnd = Curve.GetEndPoint(1);
                            ilistCreated.Add(new IxroBex.CommonClasses.stRebarInfo(Rebar, xyzStart, xyzEnd));
                        }
                    }
                    catch (Exception exception2)
                    {
                        RevitLog.CRevitLog.getInstance.WriteLogFile(exception2.Message);
                    }

                }
            }

            ListCurves_Normals.Clear();
            return ilistCreated;
        }

        /// <summary>
        /// 钢筋创建带有弯钩的
        /// </summary>
        /// 
        public static IList<IxroBex.CommonClasses.stRebarInfo> LBCreateHookFromCurve(Element host, RebarBarType type, IList<Curve> Curves, XYZ xyzDefNormal = null, RebarHookType hooktype = null, bool bUsedExistingShape = true)
        {
            IList<IxroBex.CommonClasses.stRebarInfo> ilistCreated = new List<IxroBex.CommonClasses.stRebarInfo>();
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();

            IDictionary<IList<Curve>, XYZ> ListCurves_Normals = CommonToolUnit.CommonTools.GetCurvesSuitRebar(Curves, xyzDefNormal, type);
            if (null == ListCurves_Normals)
            {
                return ilistCreated;
            }
            int icount = ListCurves_Normals.Count;
            int iIndex = 0;
            // hookstart and hookend are reassigned for every group that reaches the hook decision,
            // so a value never carries over from an earlier group.
            RebarHookType hookstart = null;
            RebarHookType hookend = null;
            foreach (KeyValuePair<IList<Curve>, XYZ> kvp in ListCurves_Normals)
            {
                IList<Curve> ilistCurves = kvp.Key;
                if (null == ilistCurves || ilistCurves.Count == 0)
                {
                    continue;
                }
                XYZ xyzNormal = kvp.Value;

                // 弯钩判断
                if (ilistCurves.Count == 1 && ilistCurves[0].Length > type.StandardBendDiameter + type.BarDiameter * 2.0 + 0.0853018372703406)
                {//一根一段无需特别考虑
                    hookstart = hooktype;
                    hookend = hooktype;
                }
                else
                {
                    // The bend plane's side is taken from the cross product of the first two
                    // curves' directions. If it lies within 90° of the group normal, the normal is
                    // negated. Example: directions (1,0,0) and (0,1,0) give (0,0,1); with a normal
                    // of (0,0,1) the normal becomes (0,0,-1).
                    XYZ xyzDir = null;
                    XYZ dirCurve1 = CommonToolUnit.CommonTools.GetDirection(ilistCurves[0], 0);
                    XYZ dirCurve2 = CommonToolUnit.CommonTools.GetDirection(ilistCurves[1], 1);
                    if (null != dirCurve1 && null != dirCurve2)
                    {
                        xyzDir = dirCurve1.CrossProduct(dirCurve2);
                    }
                    if (null != xyzDir && xyzDir.AngleTo(xyzNormal) < Math.PI * 0.5)
                    {
                        xyzNormal = -xyzNormal;
                    }
                    // Example: a bend diameter of 0.2 and a bar diameter of 0.04 give (0.2 +
                    // 0.0853018…) · 0.5 + 0.04 ≈ 0.1827. An end curve must be longer than this to
                    // take a hook.
                    double dbHookLength = (type.StandardBendDiameter + 0.0853018372703406) * 0.5 + type.BarDiameter;
                    // Only the first curve group can get a start hook and only the last group can
                    // get an end hook.
                    if (iIndex == 0 && ilistCurves[0].Length > dbHookLength)
                        hookstart = hooktype;
                    else
                        hookstart = null;
                    if (iIndex == icount - 1 && ilistCurves[ilistCurves.Count - 1].Length > dbHookLength)
                        hookend = hooktype;
                    else
                        hookend = null;
                }
                // iIndex advances for every group that reaches this point, including groups that
                // IsValidCurves then skips. A skipped first group therefore still uses up index 0.
                iIndex++;
                try
                {
                    if (CommonToolUnit.CommonTools.IsValidCurves(type, kvp.Key) >= 0)
                    {
                        continue;
                    }
                    // Unlike the plain overload, the useExistingShape argument here comes from
                    // bUsedExistingShape.
                    var Rebar = Autodesk.Revit.DB.Structure.Rebar.CreateFromCurves(activeDoc, Autodesk.Revit.DB.Structure.RebarStyle.Standard, type, hookstart, hookend, host, xyzNormal, ilistCurves, RebarHookOrientation.Left, RebarHookOrientation.Left, bUsedExistingShape, true);
                    var xyzStart = kvp.Key[0].GetEndPoint(0);
                    var xyzEnd = kvp.Key[kvp.Key.Count - 1].GetEndPoint(1);
                    ilistCreated.Add(new IxroBex.CommonClasses.stRebarInfo(Rebar, xyzStart, xyzEnd));
                }
                catch (Exception exception1)
                {
                    RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);

                    try
                    {
                        IList<Curve> ilistTemp = new List<Curve>();
                        foreach (Curve Curve in ilistCurves)
                        {
                            ilistTemp.Clear();
                            ilistTemp.Add(Curve);

                            // The fallback uses Right orientation where the main attempt uses
                            // Left. Each single-curve bar gets the hookstart and hookend chosen
                            // for the whole group.
                            var Rebar = Autodesk.Revit.DB.Structure.Rebar.CreateFromCurves(activeDoc, Autodesk.Revit.DB.Structure.RebarStyle.Standard, type, hookstart, hookend, host, xyzNormal, ilistTemp, RebarHookOrientation.Right, RebarHookOrientation.Right, bUsedExistingShape, true);
                            var xyzStart = Curve.GetEndPoint(0);
                            var xyzEnd = Curve.GetEndPoint(1);
                            ilistCreated.Add(new IxroBex.CommonClasses.stRebarInfo(Rebar, xyzStart, xyzEnd));
                        }
                    }
                    catch (Exception exception2)
                    {
                        RevitLog.CRevitLog.getInstance.WriteLogFile(exception2.Message);
                    }
                }
            }

            ListCurves_Normals.Clear();
            return ilistCreated;
        }
        /// <summary>
        /// 钢筋创建带有弯钩的
        /// </summary>
        /// 
        public static IList<Autodesk.Revit.DB.Structure.Rebar> LBCreateHookFromCurve(Element host, RebarBarType type, Curve curve, XYZ vec, RebarHookType hooktype)
        {
            IList<Autodesk.Revit.DB.Structure.Rebar> ilistCreated = new List<Autodesk.Revit.DB.Structure.Rebar>();
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();

            IList<Curve> ilistCurves = new List<Curve>();
            try
            {
                ilistCurves.Add(curve);
                var Rebar = Autodesk.Revit.DB.Structure.Rebar.CreateFromCurves(activeDoc, Autodesk.Revit.DB.Structure.RebarStyle.Standard, type, hooktype, hooktype, host, vec, ilistCurves, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                ilistCurves.Clear();
                ilistCreated.Add(Rebar);
            }
            catch (Exception exception1)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
            }


            return ilistCreated;
        }
        /// <summary>
        /// Returns the first element-type hook whose angle and straight-line multiplier both match
        /// within 0.001. Defaults are π and 2.0. When none matches, RebarHookType.Create changes
        /// the document, so the caller needs an open transaction.
        /// </summary>
        public static RebarHookType LBCreateRabarHookType(double dbHookAngle = Math.PI, double multiplier = 2.0)
        {
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            FilteredElementCollector collector = new FilteredElementCollector(activeDoc);
            IList<Element> ilistHookType = collector.OfClass(typeof(RebarHookType)).WhereElementIsElementType().ToElements();
            foreach (Element element in ilistHookType)
            {
                var hooktype = element as RebarHookType;
                if (hooktype != null && Math.Abs(hooktype.HookAngle - dbHookAngle) < 0.001 && Math.Abs(hooktype.StraightLineMultiplier - multiplier) < 0.001)
                {
                    return hooktype;
                }
            }

            return RebarHookType.Create(activeDoc, dbHookAngle, multiplier);
        }
        public static IList<IxroBex.CommonClasses.stRebarInfo> LBCreateRebarFromCurve(Element host, RebarBarType type, IList<Curve> Curves, int nCount, double dSpace, XYZ normal)
        {
            return new List<IxroBex.CommonClasses.stRebarInfo>();
        }


        /// <summary>
        /// 文字符号创建
        /// </summary>
        /// <param name="view"></param> 文字符号所在视图
        /// <param name="xyzPos"></param> 文字符号所在位置
        /// <param name="sText"></param> 文字符号的内容
        /// <param name="dbSize"></param> 文字符号的大小
        /// <returns></returns> 文字符号对象
        public static TextNote LBNewTextNote(View view, XYZ xyzPos, string sText, double dbSize)
        {
            TextNote textnote = null;
            try
            {
                Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
                FilteredElementCollector collector = new FilteredElementCollector(activeDoc);
                IList<Element> pTextType = collector.OfClass(typeof(TextNoteType)).ToElements();
                if (pTextType.Count == 0)
                    return null;
                var textNoteType = pTextType[0] as TextNoteType;
                Parameter pa1 = textNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND);
                pa1.Set(1);
                pa1 = textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY);
                pa1.Set(1);
                pa1 = textNoteType.get_Parameter(BuiltInParameter.LINE_COLOR);
                pa1.Set(255);
                pa1 = textNoteType.get_Parameter(BuiltInParameter.LINE_PEN);
                pa1.Set(dbSize);
                // No transaction is opened here, so both the type edits and the note creation rely
                // on one held by the caller.
                textnote =  Autodesk.Revit.DB.TextNote.Create(activeDoc, view.Id, xyzPos, sText, textNoteType.Id);
            }
            catch (Exception exception1)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
            }

            return textnote;
        }
        /// <summary>
        /// 根据给出的平面，长宽产生一个平面
        /// </summary>
        /// <param name="xyzOrigin"></param>平面原点
        /// <param name="xyzNormal"></param>法向
        /// <param name="dbSize"></param>大小
        /// <returns></returns>PlanarFace 平面对象
        public static PlanarFace LBNewPlanarFaceByMakeLoop(XYZ xyzOrigin, XYZ xyzNormal, double dbSize)
        {
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (null == activeDoc)
            {
                return null;
            }
            if (xyzNormal.DistanceTo(XYZ.Zero) < 0.0001)
            {
                return null;
            }
            if (dbSize < 0.0001)
            {
                dbSize = 1.0;
            }
            // The first vertex starts dbSize along global X. That offset is perpendicular to Z, so
            // the rotation below carries it into the target plane.
            XYZ xyzPoint = new XYZ(xyzOrigin.X + dbSize, xyzOrigin.Y, xyzOrigin.Z);
            double dbangleZ = XYZ.BasisZ.AngleTo(xyzNormal);
            // Rotating by the angle between Z and the normal, about Z × normal, turns Z onto the
            // normal. It is skipped when the normal is parallel to Z, where X already lies in the
            // plane. Example: normal (1,0,0) gives axis (0,1,0) and angle π/2, so an offset of
            // (1,0,0) becomes (0,0,-1).
            if (Math.Abs(dbangleZ) > 0.000001 && Math.Abs(dbangleZ - Math.PI) > 0.000001)
            {//Rotate to z
                var xyzjiao = XYZ.BasisZ.CrossProduct(xyzNormal);
                var R1 = Transform.CreateRotationAtPoint(xyzjiao, dbangleZ, xyzOrigin);
                xyzPoint = R1.OfPoint(xyzPoint);
            }
            // 旋转
            Transform OrTsInv = Transform.CreateRotationAtPoint(xyzNormal, -2.0 * Math.PI / 3.0, xyzOrigin);
            // Two further -120° turns about the normal give the other vertices. Example: with
            // normal Z, origin 0 and dbSize 1, the vertices are (1,0,0), (-0.5,-0.866,0) and
            // (-0.5,0.866,0).
            XYZ xyzPointTemp1 = OrTsInv.OfPoint(xyzPoint);
            XYZ xyzPointTemp2 = OrTsInv.OfPoint(xyzPointTemp1);
            IList<Curve> ilistCurves = new List<Curve>();
            // Each edge starts where the previous one ends and the last returns to the first
            // point, which gives CurveLoop.Create a closed, contiguous loop.
            ilistCurves.Add(Line.CreateBound(xyzPoint, xyzPointTemp1));
            ilistCurves.Add(Line.CreateBound(xyzPointTemp1, xyzPointTemp2));
            ilistCurves.Add(Line.CreateBound(xyzPointTemp2, xyzPoint));
            CurveLoop curveloop = CurveLoop.Create(ilistCurves);
            return CRevitCreation.LBNewPlanarFace(curveloop);
        }
        /// <summary>
        /// 根据给出的平面，长宽产生一个平面
        /// </summary>
        /// <param name="xyzOrigin"></param>平面原点
        /// <param name="xyzNormal"></param>法向
        /// <param name="dbSize"></param>大小
        /// <returns></returns>PlanarFace 平面对象
        public static PlanarFace LBNewPlanarFace(XYZ xyzOrigin, XYZ xyzNormal, double dbSize)
        {
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (null == activeDoc)
            {
                return null;
            }
            if (xyzNormal.DistanceTo(XYZ.Zero) < 0.0001)
            {
                return null;
            }
            ElementId materialId = null;
            ElementCategoryFilter Filter = new ElementCategoryFilter(BuiltInCategory.OST_Materials);
            FilteredElementCollector collector = new FilteredElementCollector(activeDoc);
            // The last material in the collector becomes the face material. When the document has
            // none, materialId stays null.
            ICollection<Element> FEleSel = collector.WherePasses(Filter).WhereElementIsNotElementType().ToElements();
            foreach (Element ele in FEleSel)
            {
                var material = ele as Material;
                materialId = material.Id;
            }
            //传入参数
            XYZ xyzPointTemp = new XYZ(xyzOrigin.X + dbSize, xyzOrigin.Y, xyzOrigin.Z);
            double dbangleZ = XYZ.BasisZ.AngleTo(xyzNormal);
            if (Math.Abs(dbangleZ) > 0.000001 && Math.Abs(dbangleZ - Math.PI) > 0.000001)
            {//Rotate to z
                var xyzjiao = XYZ.BasisZ.CrossProduct(xyzNormal);
                var R1 = Transform.CreateRotationAtPoint(xyzjiao, dbangleZ, xyzOrigin);
                xyzPointTemp = R1.OfPoint(xyzPointTemp);
            }
            // 旋转
            Transform OrTsInv = Transform.CreateRotationAtPoint(xyzNormal, 2.0 * Math.PI / 3.0, xyzOrigin);
            XYZ xyzPoint2 = OrTsInv.OfPoint(xyzPointTemp);
            XYZ xyzPoint3 = OrTsInv.OfPoint(xyzPoint2);

            PlanarFace planarFace = null;
            //创建截面几何
            TessellatedShapeBuilderResult buildResult = null;
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                TessellatedShapeBuilder shapeBuilder = new TessellatedShapeBuilder();
                // false marks the face set as not required to form a closed solid.
                shapeBuilder.OpenConnectedFaceSet(false);
                List<XYZ> listSection = new List<XYZ>(4);
                listSection.Add(xyzPointTemp);
                listSection.Add(xyzPoint2);
                listSection.Add(xyzPoint3);
                TessellatedFace tessellatedFace = new TessellatedFace(listSection, materialId);
                shapeBuilder.AddFace(tessellatedFace);
                shapeBuilder.CloseConnectedFaceSet();

                // One triangle is no closed solid, so it is built as any geometry: an open shell
                // whose single face is read below.
                buildResult = shapeBuilder.Build(TessellatedShapeBuilderTarget.AnyGeometry, TessellatedShapeBuilderFallback.Mesh, new ElementId(BuiltInCategory.OST_LightSketch));
            }
            finally
            {
                // The rollback runs in finally, so it happens whether the build succeeds or
                // throws. An exception still propagates to the caller.
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
            }
            //直接开始创建
            IList<GeometryObject> geomObjects = buildResult.GetGeometricalObjects();

            // Returns the first geometric object that is a PlanarFace or, failing that, the first
            // planar face of a Solid. It returns null when neither is found.
            foreach (var geomObj in geomObjects)
            {
                planarFace = geomObj as PlanarFace;
                if (null == planarFace)
                {
                    var solid = geomObj as Solid;
                    if (null != solid)
                    {
                        foreach (var obj in solid.Faces)
                        {
                            planarFace = obj as PlanarFace;
                            if (null != planarFace)
                            { break; }
                        }
                    }
                }
                if (null != planarFace)
                { break; }
            }
            return planarFace;
        }
        /// <summary>
        /// 根据给出的CurveLoop平面获取临时Face
        /// </summary>
        /// <param name="curveloop"></param> curveloop
        /// <returns></returns> PlanarFace
        public static PlanarFace LBNewPlanarFace(CurveLoop curveloop)
        {
            bool bOpen = curveloop.IsOpen();
            bool ifHasPlane = curveloop.HasPlane();
            if (bOpen || !ifHasPlane)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile("curveloop 没在一个平面 或 不闭合，计算face失败");
                return null;
            }
            PlanarFace planarFace = null;
            List<CurveLoop> loops = new List<CurveLoop>();
            loops.Add(curveloop);
            Autodesk.Revit.DB.Plane plane = curveloop.GetPlane();

            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(loops, plane.Normal, 10.0);
            foreach (var obj in solid.Faces)
            {
                planarFace = obj as PlanarFace;
                if (null != planarFace)
                {
                    // A candidate face must be parallel to the loop plane, meaning its normal is
                    // at an angle of 0 or π within 1e-6.
                    if (Math.Abs(plane.Normal.AngleTo(planarFace.FaceNormal)) < 0.000001 ||
                       Math.Abs(plane.Normal.AngleTo(planarFace.FaceNormal) - Math.PI) < 0.000001)
                    {
                        // The face lies in the plane when the two origins coincide, or when the
                        // vector between them is perpendicular to the normal. Example: plane
                        // origin (0,0,0) with normal Z. A cap origin of (1,2,0) passes; the far
                        // cap at (1,2,10) fails.
                        if (planarFace.Origin.DistanceTo(plane.Origin) < 0.000001)
                            break;
                        else
                        {
                            XYZ xyzConn = plane.Origin - planarFace.Origin;
                            if (Math.Abs(xyzConn.AngleTo(plane.Normal) - Math.PI * 0.5) < 0.000001)
                                break;
                        }
                    }
                }

            }
            return planarFace;
        }
        /// <summary>
        /// 根据给出的平面，长宽产生一个DirectShape
        /// </summary>
        /// <param name="xyzOrigin"></param>平面原点
        /// <param name="xyzNormal"></param>法向
        /// <param name="dbSize"></param>大小
        /// <returns></returns>DirectShape 对象
        public static DirectShape LBNewDirectShape(XYZ xyzOrigin, XYZ xyzNormal, double dbSize)
        {
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (null == activeDoc)
            {
                return null;
            }
            if (xyzNormal.DistanceTo(XYZ.Zero) < 0.0001)
            {
                return null;
            }
            DirectShape DShape = null;
            ElementId materialId = null;
            ElementCategoryFilter Filter = new ElementCategoryFilter(BuiltInCategory.OST_Materials);
            FilteredElementCollector collector = new FilteredElementCollector(activeDoc);
            ICollection<Element> FEleSel = collector.WherePasses(Filter).WhereElementIsNotElementType().ToElements();
            foreach (Element ele in FEleSel)
            {
                var material = ele as Material;
                materialId = material.Id;
            }
            //传入参数
            XYZ xyzPointTemp = new XYZ(xyzOrigin.X + dbSize, xyzOrigin.Y, xyzOrigin.Z);
            double dbangleZ = XYZ.BasisZ.AngleTo(xyzNormal);
            if (Math.Abs(dbangleZ) > 0.000001 && Math.Abs(dbangleZ - Math.PI) > 0.000001)
            {//Rotate to z
                var xyzjiao = XYZ.BasisZ.CrossProduct(xyzNormal);
                var R1 = Transform.CreateRotationAtPoint(xyzjiao, dbangleZ, xyzOrigin);
                xyzPointTemp = R1.OfPoint(xyzPointTemp);
            }
            // 旋转
            Transform OrTsInv = Transform.CreateRotationAtPoint(xyzNormal, 2.0 * Math.PI / 3.0, xyzOrigin);
            XYZ xyzPoint2 = OrTsInv.OfPoint(xyzPointTemp);
            XYZ xyzPoint3 = OrTsInv.OfPoint(xyzPoint2);
            // The apex lies dbSize · 1.5 along the normalized normal. Example: origin 0, normal Z
            // and size 1 put it at (0,0,1.5).
            XYZ xyzApexOffset = xyzNormal.Normalize().Multiply(dbSize * 1.5);
            Transform tsNormal = Transform.CreateTranslation(xyzApexOffset);
            XYZ xyzPoint4 = tsNormal.OfPoint(xyzOrigin);
            IList<XYZ> ilisPoints = new List<XYZ>();
            ilisPoints.Add(xyzPointTemp);
            ilisPoints.Add(xyzPoint2);
            ilisPoints.Add(xyzPoint3);
            ilisPoints.Add(xyzPoint4);
            // The indices come in triples, one per face: the base (0,1,2), then (0,3,1), (1,3,2)
            // and (2,3,0), each side joining a base edge to the apex, index 3.
            IList<int> ilisInt = new List<int>();
            ilisInt.Add(0);
            ilisInt.Add(1);
            ilisInt.Add(2);
            ilisInt.Add(0);
            ilisInt.Add(3);
            ilisInt.Add(1);
            ilisInt.Add(1);
            ilisInt.Add(3);
            ilisInt.Add(2);
            ilisInt.Add(2);
            ilisInt.Add(3);
            ilisInt.Add(0);
            //创建截面几何
            TessellatedShapeBuilderResult buildResult = null;
            RevitMgr.CRevitMgr.GetInstance.StartTransaction();
            try
            {
                TessellatedShapeBuilder shapeBuilder = new TessellatedShapeBuilder();
                // true marks the face set as a solid. Together with the Solid target and Abort
                // fallback, the build is not allowed to fall back to a mesh.
                shapeBuilder.OpenConnectedFaceSet(true);
                //创建
                for (int i = 0; i < 4; i++)
                {
                    List<XYZ> listSection = new List<XYZ>(4);
                    listSection.Add(ilisPoints[ilisInt[i * 3]]);
                    listSection.Add(ilisPoints[ilisInt[i * 3 + 1]]);
                    listSection.Add(ilisPoints[ilisInt[i * 3 + 2]]);
                    TessellatedFace tessellatedFace = new TessellatedFace(listSection, materialId);
                    shapeBuilder.AddFace(tessellatedFace);
                }
                shapeBuilder.CloseConnectedFaceSet();

                buildResult = shapeBuilder.Build(TessellatedShapeBuilderTarget.Solid, TessellatedShapeBuilderFallback.Abort, new ElementId(BuiltInCategory.OST_LightSketch));
                //直接开始创建
                DShape = DirectShape.CreateElement(activeDoc, new ElementId(BuiltInCategory.OST_GenericModel), "CreateDirectShape", BuiltInCategory.OST_GenericModel.ToString());
                shapeBuilder.Clear();

                if (null != DShape)
                {
                    // The built geometry is assigned only if CreateElement returned an element,
                    // and it is then named. The commit covers both the element and its shape.
                    DShape.SetShape(buildResult.GetGeometricalObjects());
                    DShape.SetName("剪切构件使用的构件");
                }
                RevitMgr.CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception exception1)
            {
                RevitLog.CRevitLog.getInstance.WriteLogFile(exception1.Message);
                RevitMgr.CRevitMgr.GetInstance.RollBackTransaction();
                DShape = null;
            }
            return DShape;
        }
        /// <summary>
        /// 根据给出的Id List形成组
        /// </summary>
        /// <param name="listIds"></param>要成组的Id List
        /// <returns></returns>组对象
        public static Group LBNewGroup(IList<ElementId> listIds)
        {
            if (listIds == null || listIds.Count == 0)
            {
                return null;
            }
            Document activeDoc = RevitMgr.CRevitMgr.GetInstance.GetRvtDoc();
            if (null == activeDoc)
            {
                return null;
            }

            return activeDoc.Create.NewGroup(listIds);
        }

        /// <summary>
        /// Lazily creates the single instance on first read and returns that same object on every
        /// later read.
        /// </summary>
        public static CRevitCreation GetInstance
        {
            get
            {
                if (null == m_clsCreation)
                {
                    m_clsCreation = new CRevitCreation();
                }
                return m_clsCreation;
            }
        }


    }
}
