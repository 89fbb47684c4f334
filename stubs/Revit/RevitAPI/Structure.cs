// Stand-in for the Revit API (RevitAPI.dll, Autodesk.Revit.DB.Structure), not the real thing: rebar, its types, shapes, hooks and host cover.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>
    /// Imitates Revit's rebar classes over the stub Document: bars keep their input curves or shape
    /// box and a layout, and return centerline curves computed from those, without Revit's shape
    /// matching or hook geometry.
    /// </summary>
    public enum RebarStyle { Standard = 0 }
    public enum RebarHookOrientation { Right = -1, Left = 1 }
    public enum RebarConstraintType { ToCover = 1 }
    public enum StructuralType { NonStructural = 0, Beam = 1 }
    public enum StructuralMaterialType { Undefined = 0, Concrete = 2, Other = 5 }

    public class StructuralMaterialTypeFilter : ElementQuickFilter
    {
        readonly StructuralMaterialType m_type;
        public StructuralMaterialTypeFilter(StructuralMaterialType structuralMaterialType) { m_type = structuralMaterialType; }
        internal override bool Pass(Element e) => e is FamilyInstance fi && fi.StructuralMaterialType == m_type;
    }

    public class RebarBarType : ElementType
    {
        public static RebarBarType Create(Document doc)
        {
            var t = new RebarBarType();
            t.Param("REBAR_BAR_DIAMETER", BuiltInParameter.REBAR_BAR_DIAMETER, StorageType.Double, 0.0);
            return doc.Add(t);
        }
        public double BarDiameter { get => get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).AsDouble(); set => get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).Set(value); }
        public double StandardBendDiameter { get; set; }
    }

    public class RebarShape : ElementType
    {
        internal bool m_spiral;
        internal List<string> m_paramNames = new List<string>();
    }

    public class RebarHookType : ElementType
    {
        public static RebarHookType Create(Document doc, double angle, double multiplier) =>
            doc.Add(new RebarHookType { HookAngle = angle, StraightLineMultiplier = multiplier, Name = Math.Round(angle * 180 / Math.PI) + "°" });
        public double HookAngle { get; set; }
        public double StraightLineMultiplier { get; set; }
    }

    public class RebarCoverType : ElementType
    {
        public static RebarCoverType Create(Document doc, string name, double coverDistance) => doc.Add(new RebarCoverType { Name = name, CoverDistance = coverDistance });
        public double CoverDistance { get; set; }
    }

    public class RebarHostData
    {
        readonly Element m_host;
        readonly RebarCoverType m_common;
        readonly Dictionary<int, RebarCoverType> m_faces = new Dictionary<int, RebarCoverType>();
        // a new host starts with the project's first cover type, as hosts start with the template's default cover
        RebarHostData(Element host) { m_host = host; m_common = host.Document?.m_elems.Values.OfType<RebarCoverType>().FirstOrDefault(); }
        /// <summary>Null for an element without solid geometry, which cannot host bars.</summary>
        public static RebarHostData GetRebarHostData(Element host) =>
            host.m_geom.OfType<Solid>().Any() ? host.m_hostData ?? (host.m_hostData = new RebarHostData(host)) : null;
        public bool IsValidHost() => m_host.IsValidObject;
        public RebarCoverType GetCommonCoverType() => m_faces.Values.Any(c => c != m_common) ? null : m_common;
        public RebarCoverType GetCoverType(Reference face) => face != null && m_faces.TryGetValue(face.m_index, out RebarCoverType c) ? c : m_common;
        public void SetCoverType(Reference face, RebarCoverType coverType) => m_faces[face.m_index] = coverType;
    }

    /// <summary>A bar set: the curves (or shape box) it was made from, laid out along Normal by SetLayoutAsNumberWithSpacing.</summary>
    public class Rebar : Element
    {
        Element m_host;
        List<Curve> m_curves;
        XYZ m_normal;
        readonly RebarHookType[] m_hooks = new RebarHookType[2];
        readonly RebarHookOrientation[] m_orient = new RebarHookOrientation[2];
        RebarShape m_shape;
        XYZ m_o, m_x, m_y;
        int m_n = 1;
        double m_spacing;
        bool m_normalSide = true;
        readonly HashSet<int> m_unobscured = new HashSet<int>(), m_solid = new HashSet<int>();

        static Rebar Make(Document doc, RebarBarType barType, Element host)
        {
            // Null arguments throw System.ArgumentNullException here, while Revit throws
            // Autodesk.Revit.Exceptions.ArgumentNullException, so a catch written for one misses
            // the other.
            if (barType == null || host == null) throw new System.ArgumentNullException(barType == null ? "barType" : "host");
            var r = new Rebar { m_host = host, m_typeId = barType.Id, Category = doc.Settings.Categories[BuiltInCategory.OST_Rebar] };
            r.m_dependsOn.Add(host.Id);
            return r;
        }
        /// <summary>
        /// style, useExistingShapeIfPossible and createNewShape are ignored and no RebarShape is
        /// assigned, whereas Revit matches an existing shape or creates one as those flags ask.
        /// </summary>
        public static Rebar CreateFromCurves(Document doc, RebarStyle style, RebarBarType barType, RebarHookType startHook, RebarHookType endHook, Element host, XYZ norm,
            IList<Curve> curves, RebarHookOrientation startHookOrient, RebarHookOrientation endHookOrient, bool useExistingShapeIfPossible, bool createNewShape)
        {
            // as Revit: the curves must join end to start and lie in one plane perpendicular to norm
            XYZ n = norm.Normalize(), p0 = curves[0].GetEndPoint(0);
            for (int i = 0; i + 1 < curves.Count; i++)
                if (curves[i].GetEndPoint(1).DistanceTo(curves[i + 1].GetEndPoint(0)) > 1e-3)
                    throw new Exceptions.ArgumentException("The input curves are not contiguous.");
            if (curves.SelectMany(c => c.Polyline(8)).Any(p => Math.Abs((p - p0).DotProduct(n)) > 1e-3))
                throw new Exceptions.ArgumentException("The input curves do not lie in a plane perpendicular to norm.");
            var r = Make(doc, barType, host);
            r.m_curves = curves.Select(c => c.Copy()).ToList();
            r.m_normal = n;
            r.m_hooks[0] = startHook; r.m_hooks[1] = endHook;
            r.m_orient[0] = startHookOrient; r.m_orient[1] = endHookOrient;
            return doc.Add(r);
        }
        public static Rebar CreateFromRebarShape(Document doc, RebarShape rebarShape, RebarBarType barType, Element host, XYZ origin, XYZ xVec, XYZ yVec)
        {
            var r = Make(doc, barType, host);
            r.m_shape = rebarShape;
            r.Box(origin, xVec, yVec);
            foreach (string p in rebarShape.m_paramNames) r.Param(p, BuiltInParameter.INVALID, StorageType.Double, 0.0);
            return doc.Add(r);
        }
        void Box(XYZ origin, XYZ xVec, XYZ yVec) { m_o = origin; m_x = xVec; m_y = yVec; m_normal = xVec.CrossProduct(yVec).Normalize(); }
        void Change(Action undo) { m_doc.Modify(); m_doc.Journal(undo); }
        internal override void MoveBy(XYZ v)
        {
            var t = Transform.CreateTranslation(v);
            if (m_curves != null) m_curves = m_curves.Select(c => c.Xf(t)).ToList();
            if (m_o != null) m_o = m_o + v;
        }

        public XYZ Normal => m_normal;
        public int NumberOfBarPositions => m_n;
        public ElementId GetHostId() => m_host.Id;
        public ElementId GetHookTypeId(int end) => m_hooks[end]?.Id ?? ElementId.InvalidElementId;
        public RebarHookOrientation GetHookOrientation(int end) => m_orient[end];
        public double Height { get; set; } = 1;
        public double Pitch { get; set; } = 0.25;
        public int BaseFinishingTurns { get; set; }
        public int TopFinishingTurns { get; set; }
        public void ScaleToBox(XYZ origin, XYZ xVec, XYZ yVec)
        {
            if (m_shape == null) throw new Exceptions.InvalidOperationException("The bar is not shape driven.");
            XYZ o = m_o, x = m_x, y = m_y;
            Change(() => Box(o, x, y));
            Box(origin, xVec, yVec);
        }
        public void ScaleToBoxFor3D(XYZ origin, XYZ xVec, XYZ yVec, double height)
        {
            ScaleToBox(origin, xVec, yVec);
            Height = height;
        }
        /// <summary>
        /// includeFirstBar and includeLastBar are ignored in this stub, so no end bar is dropped,
        /// unlike Revit.
        /// </summary>
        public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            var old = new object[] { m_n, m_spacing, m_normalSide };
            Change(() => { m_n = (int)old[0]; m_spacing = (double)old[1]; m_normalSide = (bool)old[2]; });
            m_n = numberOfBarPositions; m_spacing = spacing; m_normalSide = barsOnNormalSide;
        }
        /// <summary>Where bar i lies relative to the first one: i spacings along (or against) Normal.</summary>
        public Transform GetBarPositionTransform(int barPositionIndex) =>
            Transform.CreateTranslation(m_normal * ((m_normalSide ? 1 : -1) * m_spacing * barPositionIndex));
        /// <summary>
        /// All three flags are ignored. Curves from CreateFromCurves come back as given, with no
        /// hooks or bend radii added, unlike Revit. A shape-driven bar gives a circle inscribed in
        /// its box, or a helix if the shape is spiral, instead of the shape's own segments.
        /// </summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius)
        {
            if (m_shape == null) return m_curves.Select(x => x.Copy()).ToList();
            XYZ c = m_o + (m_x + m_y) / 2, u = m_x.Normalize(), v = m_normal.CrossProduct(u);
            double rad = (m_x.GetLength() + m_y.GetLength()) / 4;
            if (!m_shape.m_spiral)
                return new List<Curve> { Arc.Create(c, rad, 0, Math.PI, u, v), Arc.Create(c, rad, Math.PI, 2 * Math.PI, u, v) };
            // a helix: flat finishing turns at the base and the top, Height / Pitch turns between them
            var pts = new List<XYZ>();
            double turns = Pitch > 0 ? Height / Pitch : 0, total = BaseFinishingTurns + turns + TopFinishingTurns;
            int n = (int)Math.Ceiling(total * 16);
            for (int i = 0; i <= n; i++)
            {
                double k = total * i / n, a = 2 * Math.PI * k, z = Math.Min(Height, Math.Max(0, (k - BaseFinishingTurns) * Pitch));
                pts.Add(c + (u * Math.Cos(a) + v * Math.Sin(a)) * rad + m_normal * z);
            }
            return new List<Curve> { HermiteSpline.Create(pts, false) };
        }
        public void SetUnobscuredInView(View view, bool unobscured) { if (unobscured) m_unobscured.Add(view.Id.IntegerValue); else m_unobscured.Remove(view.Id.IntegerValue); }
        public bool IsUnobscuredInView(View view) => m_unobscured.Contains(view.Id.IntegerValue);
        public void SetSolidInView(View3D view, bool solid) { if (solid) m_solid.Add(view.Id.IntegerValue); else m_solid.Remove(view.Id.IntegerValue); }
        public bool IsSolidInView(View3D view) => m_solid.Contains(view.Id.IntegerValue);
    }
}
