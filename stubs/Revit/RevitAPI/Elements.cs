// Stand-in for the Revit API (RevitAPI.dll, Autodesk.Revit.DB), not the real thing: the element kinds, views, enums and utilities that 005 uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011, OST_Floors = -2000032, OST_Roofs = -2000035, OST_Ceilings = -2000038, OST_Lines = -2000051,
        OST_IOSSketchGrid = -2000055, OST_Furniture = -2000080, OST_IOSModelGroups = -2000095, OST_Columns = -2000100,
        OST_Stairs = -2000120, OST_StairsRailing = -2000126, OST_GenericModel = -2000151, OST_CurtainWallPanels = -2000170,
        OST_CurtainWallMullions = -2000171, OST_Ramps = -2000180, OST_Grids = -2000220, OST_Levels = -2000240, OST_Views = -2000279,
        OST_TextNotes = -2000300, OST_CurtaSystem = -2000340, OST_CLines = -2000530, OST_Materials = -2000700, OST_StairsRuns = -2000919,
        OST_StairsLandings = -2000920, OST_LightSketch = -2000929, OST_RailingTopRail = -2000946, OST_StairsSupports = -2000952,
        OST_ElectricalEquipment = -2001040, OST_ElectricalFixtures = -2001060, OST_LightingFixtures = -2001120,
        OST_MechanicalEquipment = -2001140, OST_PlumbingFixtures = -2001160, OST_Site = -2001260, OST_StructuralFoundation = -2001300,
        OST_StructuralFraming = -2001320, OST_StructuralColumns = -2001330, OST_SpecialityEquipment = -2001350, OST_Entourage = -2001370,
        OST_Mass = -2003400, OST_StackedWalls = -2003500, OST_DuctCurves = -2008000, OST_DuctTerminal = -2008013, OST_DuctAccessory = -2008016,
        OST_FlexDuctCurves = -2008020, OST_Wire = -2008039, OST_PipeCurves = -2008044, OST_FlexPipeCurves = -2008050, OST_PipeAccessory = -2008055,
        OST_TelephoneDevices = -2008075, OST_NurseCallDevices = -2008077, OST_SecurityDevices = -2008079, OST_CommunicationDevices = -2008081,
        OST_DataDevices = -2008083, OST_FireAlarmDevices = -2008085, OST_LightingDevices = -2008087, OST_Sprinklers = -2008099,
        OST_CableTray = -2008130, OST_Conduit = -2008132, OST_Rebar = -2009000, OST_RebarShape = -2009013,
    }

    public enum BuiltInParameter
    {
        INVALID = -1, ELEM_PARTITION_PARAM = -1002067, FAMILY_LEVEL_PARAM = -1001352, FAMILY_BASE_LEVEL_PARAM = -1001107,
        FAMILY_BASE_LEVEL_OFFSET_PARAM = -1001108, FAMILY_TOP_LEVEL_PARAM = -1001109, FAMILY_TOP_LEVEL_OFFSET_PARAM = -1001110,
        SCHEDULE_LEVEL_PARAM = -1001350, SCHEDULE_BASE_LEVEL_PARAM = -1001351, SCHEDULE_BASE_LEVEL_OFFSET_PARAM = -1001353,
        SCHEDULE_TOP_LEVEL_PARAM = -1001354, SCHEDULE_TOP_LEVEL_OFFSET_PARAM = -1001355, LINE_COLOR = -1006001, LINE_PEN = -1006002,
        TEXT_BACKGROUND = -1006025, TEXT_BOX_VISIBILITY = -1006026, REBAR_BAR_DIAMETER = -1018000, VIEWER_BOUND_FAR_CLIPPING = -1005164, VIEWER_BOUND_OFFSET_FAR = -1005163,
        Z_JUSTIFICATION = -1001220,
    }

    public class ElementSet : APIObject { }

    public class Location : APIObject { }
    public class LocationPoint : Location { public XYZ Point { get; internal set; } }
    public class LocationCurve : Location { public Curve Curve { get; internal set; } }

    public class Level : Element
    {
        public double Elevation { get; internal set; }
        public static Level Create(Document document, double elevation) =>
            document.Add(new Level { Elevation = elevation, Name = "Level " + document.m_nextId, Category = document.Settings.Categories[BuiltInCategory.OST_Levels] });
    }

    public class Material : Element { }

    public class Group : Element
    {
        internal List<ElementId> m_members;
        public IList<ElementId> GetMemberIds() => m_members.ToList();
    }

    public class Instance : Element
    {
        internal Transform m_transform = Transform.Identity;
        internal override Transform Xform => m_transform;
        public Transform GetTransform() => new Transform(m_transform);
        internal override void MoveBy(XYZ v)
        {
            m_transform = Transform.CreateTranslation(v).Multiply(m_transform);
            if (Location is LocationPoint lp) lp.Point = lp.Point + v;
            if (Location is LocationCurve lc) lc.Curve = lc.Curve.Xf(Transform.CreateTranslation(v));
        }
    }

    public class FamilySymbol : ElementType
    {
        internal string m_family;
        internal List<string> m_instanceParams = new List<string>();
        public override string FamilyName => m_family;
        public bool IsActive { get; private set; }
        public void Activate() { m_doc.Modify(); IsActive = true; }
    }

    public class FamilyInstance : Instance
    {
        internal bool m_cut;
        public FamilySymbol Symbol { get; internal set; }
        public bool Mirrored { get; internal set; }
        public StructuralType StructuralType { get; internal set; }
        public StructuralMaterialType StructuralMaterialType { get; internal set; }
        Transform m_cutFrom;
        List<GeometryObject> m_cutRefObjs;
        /// <summary>As in Revit: an instance's geometry is a GeometryInstance of its family geometry, unless cuts made it its own.</summary>
        public override GeometryElement get_Geometry(Options options)
        {
            if (m_geom.Count == 0) return null;
            return m_cut ? new GeometryElement(RefObjects().Take(m_geom.Count)) : new GeometryElement(new[] { new GeometryInstance(new GeometryElement(m_geom), m_transform) });
        }
        /// <summary>Once cut, the instance's own geometry is in model coordinates, and so is what its references give.</summary>
        internal override IList<GeometryObject> RefObjects()
        {
            if (!m_cut) return m_refObjs;
            if (m_cutRefObjs == null || m_cutFrom != m_transform)
            {
                var geom = m_geom.Select(o => GeometryElement.Xf(o, m_transform)).ToList();
                m_cutRefObjs = geom.Concat(geom.OfType<Solid>().SelectMany(s => s.m_faces.Cast<GeometryObject>().Concat(s.m_edges))).ToList();
                m_cutFrom = m_transform;
            }
            return m_cutRefObjs;
        }
        public GeometryElement GetOriginalGeometry(Options options) => m_geom.Count == 0 ? null : new GeometryElement(m_geom).GetTransformed(Transform.Identity);
    }

    public abstract class CurveElement : Element
    {
        /// <summary>
        /// GeometryCurve can be set here with no open transaction and is never journaled, unlike
        /// Revit, where changing an element's curve needs an open transaction.
        /// </summary>
        public Curve GeometryCurve { get; set; }
        Element m_lineStyle;
        /// <summary>Undone with the transaction or group it was set in, as in Revit.</summary>
        public Element LineStyle { get => m_lineStyle; set { Element old = m_lineStyle; m_doc?.Journal(() => m_lineStyle = old); m_lineStyle = value; } }
        public SketchPlane SketchPlane { get; internal set; }
        internal override void MoveBy(XYZ v) => GeometryCurve = GeometryCurve.Xf(Transform.CreateTranslation(v));
    }

    public class ModelCurve : CurveElement { }

    public class ModelCurveArray : APIObject, IEnumerable
    {
        readonly List<ModelCurve> m_items = new List<ModelCurve>();
        public ModelCurveArray() { }
        public void Append(ModelCurve item) => m_items.Add(item);
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public ModelCurve this[int index] => m_items[index];
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public class ReferencePlane : Element
    {
        internal bool m_flipped;
        public XYZ BubbleEnd { get; internal set; }
        public XYZ FreeEnd { get; internal set; }
        internal XYZ m_cut;
        public XYZ Direction => (BubbleEnd - FreeEnd).Normalize();
        public XYZ Normal => GetPlane().Normal;
        public void Flip() { m_doc.Modify(); m_flipped = !m_flipped; m_doc.Journal(() => m_flipped = !m_flipped); }
        public Plane GetPlane()
        {
            XYZ x = Direction, y = (m_cut - x * m_cut.DotProduct(x)).Normalize();
            return new Plane(x, m_flipped ? -y : y, FreeEnd, true);
        }
        public Reference GetReference() => new Reference(this);
    }

    public class SketchPlane : Element
    {
        Plane m_plane;
        public Plane GetPlane() => m_plane;
        public static SketchPlane Create(Document document, Plane plane) =>
            document.Add(new SketchPlane { m_plane = plane, Category = document.Settings.Categories[BuiltInCategory.OST_IOSSketchGrid] });
        public static SketchPlane Create(Document document, Reference planarFaceReference)
        {
            Element e = document.GetElement(planarFaceReference);
            if (e is ReferencePlane rp)
            {
                // as Revit: a reference plane's reference is a planar reference too
                var spr = Create(document, rp.GetPlane());
                spr.m_dependsOn.Add(rp.Id);
                return spr;
            }
            if (!(e?.GetGeometryObjectFromReference(planarFaceReference) is PlanarFace f)) throw new Exceptions.ArgumentException("The reference is not a planar face.");
            Transform t = e.Xform;
            var sp = Create(document, new Plane(t.OfVector(f.XVector), t.OfVector(f.YVector), t.OfPoint(f.Origin), true));
            sp.m_dependsOn.Add(e.Id);
            return sp;
        }
    }

    public enum ViewType { Undefined = 0, ThreeD = 4, Section = 117 }
    public enum ViewFamily { Invalid = 0, ThreeDimensional, Section }
    public enum DisplayStyle { Undefined = -1, Wireframe = 1, ShadingWithEdges = 4 }

    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; internal set; }
        public override string FamilyName => ViewFamily == ViewFamily.ThreeDimensional ? "3D View" : ViewFamily.ToString();
    }

    public class View : Element
    {
        internal readonly HashSet<int> m_hidden = new HashSet<int>();
        BoundingBoxXYZ m_crop;
        public ViewType ViewType { get; internal set; }
        public string ViewName => Name;
        /// <summary>
        /// This stub fixes the value at false, unlike Revit, where it is true for a view template.
        /// </summary>
        public bool IsTemplate => false;
        /// <summary>The direction towards the viewer.</summary>
        public XYZ ViewDirection { get; internal set; }
        public XYZ UpDirection { get; internal set; }
        public XYZ RightDirection { get; internal set; }
        public XYZ Origin { get; internal set; } = XYZ.Zero;
        /// <summary>
        /// In this stub, CropBox, DisplayStyle and SketchPlane can be set with no open transaction
        /// and are never journaled, unlike Revit, which needs a transaction for these view changes.
        /// </summary>
        public BoundingBoxXYZ CropBox
        {
            get => m_crop == null ? null : new BoundingBoxXYZ { Min = m_crop.Min, Max = m_crop.Max, Transform = new Transform(m_crop.Transform), Enabled = m_crop.Enabled };
            set => m_crop = value;
        }
        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.Wireframe;
        public SketchPlane SketchPlane { get; set; }
        public void HideElements(ICollection<ElementId> elementIdSet)
        {
            m_doc.Modify();
            var added = elementIdSet.Select(i => i.IntegerValue).Where(m_hidden.Add).ToList();
            m_doc.Journal(() => m_hidden.ExceptWith(added));
        }
        public bool IsHidden(ElementId id) => m_hidden.Contains(id.IntegerValue);
    }

    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection) { EyePosition = eyePosition; UpDirection = upDirection; ForwardDirection = forwardDirection; }
        public XYZ EyePosition { get; }
        public XYZ UpDirection { get; }
        public XYZ ForwardDirection { get; }
    }

    public class View3D : View
    {
        internal static View3D Make(Document doc, ViewFamilyType type, string name)
        {
            var v = new View3D { Name = name, ViewType = ViewType.ThreeD, m_typeId = type.Id, Category = doc.Settings.Categories[BuiltInCategory.OST_Views], DisplayStyle = DisplayStyle.ShadingWithEdges };
            v.SetOrientation(new ViewOrientation3D(new XYZ(1, -1, 1), new XYZ(-1, 1, 2).Normalize(), new XYZ(-1, 1, -1).Normalize()));
            return v;
        }
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType t) || t.ViewFamily != ViewFamily.ThreeDimensional)
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not a 3D view family type.");
            return document.Add(Make(document, t, "3D View " + document.m_nextId));
        }
        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            ViewDirection = -newViewOrientation3D.ForwardDirection.Normalize();
            UpDirection = newViewOrientation3D.UpDirection.Normalize();
            RightDirection = UpDirection.CrossProduct(ViewDirection);
            Origin = newViewOrientation3D.EyePosition;
        }
        /// <summary>
        /// The body is empty in this stub, so nothing is kept, unlike Revit, which saves the 3D
        /// view's current orientation.
        /// </summary>
        public void SaveOrientation() { }
    }

    public class ViewSection : View
    {
        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType t) || t.ViewFamily != ViewFamily.Section)
                throw new Exceptions.ArgumentException("The ViewFamilyType must be a Section ViewFamily.");
            // view direction = box BasisZ, up = BasisY, (right, up, view) left-handed
            Transform bt = sectionBox.Transform;
            var v = new ViewSection
            {
                Name = "Section " + document.m_nextId, ViewType = ViewType.Section, m_typeId = t.Id, Category = document.Settings.Categories[BuiltInCategory.OST_Views],
                ViewDirection = bt.BasisZ.Normalize(), UpDirection = bt.BasisY.Normalize(), RightDirection = bt.BasisZ.CrossProduct(bt.BasisY).Normalize(), Origin = bt.Origin,
                CropBox = new BoundingBoxXYZ { Min = sectionBox.Min, Max = sectionBox.Max, Transform = new Transform(bt), Enabled = true },
            };
            v.Param("VIEWER_BOUND_FAR_CLIPPING", BuiltInParameter.VIEWER_BOUND_FAR_CLIPPING, StorageType.Integer, 1);
            v.Param("VIEWER_BOUND_OFFSET_FAR", BuiltInParameter.VIEWER_BOUND_OFFSET_FAR, StorageType.Double, 10.0);
            return document.Add(v);
        }
    }

    public class TextNoteType : ElementType { }

    public class TextElement : Element
    {
        XYZ m_coord;
        public XYZ Coord { get => m_coord; set { XYZ old = m_coord; m_doc?.Modify(); m_doc?.Journal(() => m_coord = old); m_coord = value; } }
        /// <summary>
        /// Text can be set here outside a transaction and is never journaled, unlike Coord above
        /// and unlike Revit, where changing a note's text needs an open transaction.
        /// </summary>
        public string Text { get; set; }
    }

    public class TextNote : TextElement
    {
        internal View m_view;
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            var view = document.GetElement(viewId) as View ?? throw new Exceptions.ArgumentException("viewId is not a view.");
            var n = new TextNote { m_view = view, Text = text, m_typeId = typeId, Category = document.Settings.Categories[BuiltInCategory.OST_TextNotes] };
            n.Coord = position;
            n.m_dependsOn.Add(viewId);
            return document.Add(n);
        }
        public override BoundingBoxXYZ get_BoundingBox(View view)
        {
            // text 3.5 mm high at 1:100, about as wide per character, laid out along the view's right and up directions
            double h = 0.35 / 0.3048, w = h * 0.8 * (Text ?? "").Length;
            XYZ r = m_view.RightDirection ?? XYZ.BasisX, u = m_view.UpDirection ?? XYZ.BasisY;
            return BoundingBoxXYZ.Of(new[] { Coord, Coord + r * w, Coord - u * h, Coord + r * w - u * h });
        }
    }

    public class DirectShape : Element
    {
        /// <summary>
        /// This stub ignores appId and appDataId, unlike Revit, which stores them as the shape's
        /// ApplicationId and ApplicationDataId.
        /// </summary>
        public static DirectShape CreateElement(Document document, ElementId categoryId, string appId, string appDataId) =>
            document.Add(new DirectShape { Category = document.Settings.Categories[(BuiltInCategory)categoryId.IntegerValue] });
        public void SetShape(IList<GeometryObject> shape) { m_doc.Modify(); SetGeometry(shape); }
        public void SetName(string name) => Name = name;
    }

    public enum CutFailureReason { CutAllowed = 0, CutAlreadyExists = 1, CutExistsInOppositeOrder = 2, CutNotAppropriateForElements = 3 }

    public static class SolidSolidCutUtils
    {
        /// <summary>
        /// Here the reason depends only on recorded cut pairs, missing geometry and an element
        /// cutting itself. Revit also judges whether the kinds of the two elements allow the cut.
        /// </summary>
        public static bool CanElementCutElement(Element cuttingElement, Element cutElement, out CutFailureReason reason)
        {
            var cuts = cuttingElement.Document.m_cuts;
            reason = cuts.Any(c => c[0] == cutElement && c[1] == cuttingElement) ? CutFailureReason.CutAlreadyExists
                : cuts.Any(c => c[0] == cuttingElement && c[1] == cutElement) ? CutFailureReason.CutExistsInOppositeOrder
                : cuttingElement.m_geom.Count == 0 || cutElement.m_geom.Count == 0 || cuttingElement == cutElement ? CutFailureReason.CutNotAppropriateForElements
                : CutFailureReason.CutAllowed;
            return reason == CutFailureReason.CutAllowed;
        }
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid) => AddCutBetweenSolids(document, solidToBeCut, cuttingSolid, false);
        /// <summary>Records the cut; the cut element's geometry is then its own (no GeometryInstance), as in Revit. No boolean is computed.</summary>
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid, bool splitFacesOfCuttingSolid)
        {
            if (!CanElementCutElement(cuttingSolid, solidToBeCut, out CutFailureReason r)) throw new Exceptions.ArgumentException("The element cannot be cut: " + r);
            document.Modify();
            var cut = new[] { solidToBeCut, cuttingSolid };
            document.m_cuts.Add(cut);
            var fi = solidToBeCut as FamilyInstance;
            bool was = fi?.m_cut ?? false;
            if (fi != null) fi.m_cut = true;
            document.Journal(() => { document.m_cuts.Remove(cut); if (fi != null) fi.m_cut = was; });
        }
    }

    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementId, XYZ translation)
        {
            document.Modify();
            Element e = document.GetElement(elementId);
            // In this stub, elements without a MoveBy override, such as levels and reference
            // planes, stay where they are, though Revit moves them. An unknown id gives a
            // NullReferenceException here rather than Revit's ArgumentException.
            e.MoveBy(translation);
            document.Journal(() => e.MoveBy(-translation));
        }
    }

    public static class JoinGeometryUtils
    {
        public static void SwitchJoinOrder(Document document, Element firstElement, Element secondElement)
        {
            document.Modify();
            // This stub never checks that the two elements are joined, unlike Revit, which throws
            // ArgumentException when they are not. Here the call only adds a pair to the cut list
            // that CanElementCutElement reads.
            var j = new[] { secondElement, firstElement };
            document.m_cuts.Add(j);
            document.Journal(() => document.m_cuts.Remove(j));
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Document
    {
        readonly DB.Document m_doc;
        internal Document(DB.Document doc) { m_doc = doc; }
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            var lines = m_doc.Settings.Categories[BuiltInCategory.OST_Lines];
            var mc = new ModelCurve { GeometryCurve = geometryCurve.Copy(), SketchPlane = sketchPlane, Category = lines };
            mc.LineStyle = lines.GetGraphicsStyle(GraphicsStyleType.Projection);
            mc.m_dependsOn.Add(sketchPlane.Id);
            return m_doc.Add(mc);
        }
        public ReferencePlane NewReferencePlane(XYZ bubbleEnd, XYZ freeEnd, XYZ cutVec, View pView) =>
            m_doc.Add(new ReferencePlane { BubbleEnd = bubbleEnd, FreeEnd = freeEnd, m_cut = cutVec, Category = m_doc.Settings.Categories[BuiltInCategory.OST_CLines] });
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            if (!symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.");
            XYZ o = curve.GetEndPoint(0), x = (curve.GetEndPoint(1) - o).Normalize();
            XYZ z = Math.Abs(x.Z) > 0.999 ? XYZ.BasisX : XYZ.BasisZ, y = z.CrossProduct(x).Normalize();
            var fi = new FamilyInstance
            {
                Symbol = symbol, m_typeId = symbol.Id, Category = symbol.Category, Location = new LocationCurve { Curve = curve.Copy() },
                StructuralType = structuralType, m_transform = new Transform(o, x, y, x.CrossProduct(y)), m_geom = symbol.m_geom.ToList(),
            };
            fi.Param("Z_JUSTIFICATION", BuiltInParameter.Z_JUSTIFICATION, StorageType.Integer, 0);
            fi.Param("ELEM_PARTITION_PARAM", BuiltInParameter.ELEM_PARTITION_PARAM, StorageType.Integer, 0, true);
            fi.Param("FAMILY_LEVEL_PARAM", BuiltInParameter.FAMILY_LEVEL_PARAM, StorageType.ElementId, level?.Id ?? ElementId.InvalidElementId);
            foreach (string p in symbol.m_instanceParams) fi.Param(p, BuiltInParameter.INVALID, StorageType.Double, 0.0);
            return m_doc.Add(fi);
        }
        public Group NewGroup(ICollection<ElementId> elementIds) =>
            m_doc.Add(new Group { m_members = elementIds.ToList(), Category = m_doc.Settings.Categories[BuiltInCategory.OST_IOSModelGroups] });
    }

    public class Application
    {
        public Options NewGeometryOptions() => new Options();
        public Plane NewPlane(XYZ normal, XYZ origin) => new Plane(normal, origin);
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Creation.Application Create { get; } = new Creation.Application();
        /// <summary>Revit's short-curve tolerance, in feet.</summary>
        public double ShortCurveTolerance => 0.00256026455729167;
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class ApplicationException : System.ApplicationException
    {
        public ApplicationException(string message) : base(message) { }
    }
    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message) : base(message) { }
    }
    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }
    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message) : base(message) { }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// This stub drops the mode, unlike Revit, whose attribute keeps it in its Mode property.
        /// </summary>
        public TransactionAttribute(TransactionMode mode) { }
    }
}

// 005 imports these two namespaces without using a type from them; one real type in each lets the imports resolve.
namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIEventArgs : EventArgs { }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity { }
}
