// Stand-in for the Revit API (RevitAPI.dll, Autodesk.Revit.DB), not the real thing: faces, edges, solids and element geometry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Imitates Revit's face, edge and solid geometry: faces map (u,v) to points, map points back,
    /// test containment against their edge loops and find where curves cross them. Solid.Build
    /// pairs curves that run in opposite directions between faces into shared edges. Extrusions and
    /// tessellated face sets both pass through Solid.Build. Transforming a solid rebuilds its faces
    /// and edges together, so the loops and the edge-to-face links point at the new copies.
    /// </summary>
    public class Reference : APIObject
    {
        internal readonly int m_index;
        public Reference(Element element) : this(element.Id, -1) { }
        internal Reference(ElementId id, int index) { ElementId = id; m_index = index; }
        public ElementId ElementId { get; }
    }

    /// <summary>
    /// Revit's ViewDetailLevel also has Undefined and Coarse; this stub has only Medium and Fine.
    /// </summary>
    public enum ViewDetailLevel { Medium = 2, Fine = 3 }

    public class Options : APIObject
    {
        public bool ComputeReferences { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
    }

    public class EdgeArray : APIObject, IEnumerable
    {
        internal readonly List<Edge> m_items;
        internal EdgeArray(IEnumerable<Edge> items) { m_items = items.ToList(); }
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public Edge this[int index] => m_items[index];
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public class EdgeArrayArray : APIObject, IEnumerable
    {
        readonly List<EdgeArray> m_items;
        internal EdgeArrayArray(IEnumerable<EdgeArray> items) { m_items = items.ToList(); }
        public int Size => m_items.Count;
        public bool IsEmpty => m_items.Count == 0;
        [System.Runtime.CompilerServices.IndexerName("Items")]
        public EdgeArray this[int index] => m_items[index];
        public EdgeArray get_Item(int index) => m_items[index];
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public class FaceArray : APIObject, IEnumerable
    {
        internal readonly List<Face> m_items;
        internal FaceArray(IEnumerable<Face> items) { m_items = items.ToList(); }
        public int Size => m_items.Count;
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public Face this[int index] => m_items[index];
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public class Edge : GeometryObject
    {
        internal Curve m_curve;
        internal Face[] m_faces = new Face[2];
        internal Edge(Curve curve) { m_curve = curve; }
        public Reference Reference => m_ref;
        public Curve AsCurve() => m_curve.Copy();
        public Curve AsCurveFollowingFace(Face faceForDir) => faceForDir == m_faces[1] && faceForDir != m_faces[0] ? m_curve.CreateReversed() : m_curve.Copy();
        public XYZ Evaluate(double param) => m_curve.Evaluate(param, true);
        public Face GetFace(int index) => m_faces[index];
    }

    /// <summary>A bounded face: a surface given by Eval(u,v), with edge loops running counter-clockwise about the outward normal.</summary>
    public abstract class Face : GeometryObject
    {
        internal List<List<Edge>> m_loops = new List<List<Edge>>();
        internal abstract XYZ Eval(double u, double v);
        internal abstract XYZ Normal(double u, double v);
        internal abstract UV Inv(XYZ p);
        internal abstract bool Inside(UV uv);
        internal abstract Face Xf(Transform t);
        internal abstract IEnumerable<double> Roots(Curve c);
        internal IEnumerable<Curve> LoopCurves(List<Edge> loop) => loop.Select(e => e.AsCurveFollowingFace(this));
        public Reference Reference => m_ref;
        public EdgeArrayArray EdgeLoops => new EdgeArrayArray(m_loops.Select(l => new EdgeArray(l)));
        public abstract double Area { get; }
        public XYZ Evaluate(UV @params) => Eval(@params.U, @params.V);
        public XYZ ComputeNormal(UV point) => Normal(point.U, point.V);
        public IntersectionResult Project(XYZ point)
        {
            UV uv = Inv(point);
            if (uv == null || !Inside(uv)) return null;
            XYZ q = Eval(uv.U, uv.V);
            return new IntersectionResult { XYZPoint = q, UVPoint = uv, Distance = q.DistanceTo(point) };
        }
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = new IntersectionResultArray();
            var pts = curve.Polyline(16);
            if (this is PlanarFace pf && pts.All(p => Math.Abs(pf.m_plane.Dist(p)) < Curve.Tol))
            {
                results = null;
                return pts.Any(p => Inside(Inv(p))) ? SetComparisonResult.Subset : SetComparisonResult.Disjoint;
            }
            foreach (double t in Roots(curve))
            {
                if (!curve.InRange(t)) continue;
                XYZ p = curve.P(t); UV uv = Inv(p);
                if (uv == null || !Inside(uv) || results.m_items.Any(r => r.XYZPoint.IsAlmostEqualTo(p, Curve.Tol))) continue;
                results.Append(new IntersectionResult { XYZPoint = p, UVPoint = uv, Parameter = t });
            }
            if (results.Size > 0) return SetComparisonResult.Overlap;
            results = null;
            return SetComparisonResult.Disjoint;
        }
        /// <summary>Parameters where g changes sign along a bounded curve, refined by bisection.</summary>
        internal static IEnumerable<double> SignChanges(Curve c, Func<XYZ, double> g)
        {
            int n = 512; var res = new List<double>();
            double a = c.m_t0, b = c.m_t1, ga = g(c.P(a));
            if (Math.Abs(ga) < 1e-12) res.Add(a);
            for (int i = 1; i <= n; i++)
            {
                double t = a + (b - a) * i / n, gt = g(c.P(t)), lo = a + (b - a) * (i - 1) / n, hi = t, glo = ga;
                if (Math.Abs(gt) < 1e-12) res.Add(t);
                else if (ga * gt < 0)
                {
                    for (int k = 0; k < 60; k++) { double m = (lo + hi) / 2, gm = g(c.P(m)); if (glo * gm <= 0) hi = m; else { lo = m; glo = gm; } }
                    res.Add((lo + hi) / 2);
                }
                ga = gt;
            }
            return res;
        }
        /// <summary>Point-in-region test in (u,v) over the loops' polylines (even-odd rule).</summary>
        internal bool InPolygons(UV uv, Func<XYZ, UV> toUV)
        {
            if (m_poly == null)
                m_poly = m_loops.Select(l => LoopCurves(l).SelectMany(c => { var p = c.Tessellate(); return p.Take(p.Count - 1); }).Select(toUV).ToList()).ToList();
            bool inside = false;
            foreach (var poly in m_poly)
                for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
                {
                    UV a = poly[i], b = poly[j];
                    if (OnSegment(uv, a, b)) return true;
                    if ((a.V > uv.V) != (b.V > uv.V) && uv.U < (b.U - a.U) * (uv.V - a.V) / (b.V - a.V) + a.U) inside = !inside;
                }
            return inside;
        }
        internal List<List<UV>> m_poly;
        static bool OnSegment(UV p, UV a, UV b)
        {
            double dx = b.U - a.U, dy = b.V - a.V, l2 = dx * dx + dy * dy;
            double t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.U - a.U) * dx + (p.V - a.V) * dy) / l2));
            double ex = a.U + t * dx - p.U, ey = a.V + t * dy - p.V;
            return ex * ex + ey * ey < Curve.Tol * Curve.Tol;
        }
    }

    public class PlanarFace : Face
    {
        internal Plane m_plane;
        internal XYZ m_n;
        internal PlanarFace(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal) { m_plane = new Plane(xVec, yVec, origin, true); m_n = normal.Normalize(); }
        public XYZ FaceNormal => m_n;
        public XYZ Origin => m_plane.Origin;
        public XYZ XVector => m_plane.XVec;
        public XYZ YVector => m_plane.YVec;
        internal override XYZ Eval(double u, double v) => Origin + XVector * u + YVector * v;
        internal override XYZ Normal(double u, double v) => m_n;
        internal override UV Inv(XYZ p) => new UV((p - Origin).DotProduct(XVector), (p - Origin).DotProduct(YVector));
        internal override bool Inside(UV uv) => InPolygons(uv, Inv);
        internal override Face Xf(Transform t) => new PlanarFace(t.OfPoint(Origin), t.OfVector(XVector), t.OfVector(YVector), t.OfVector(m_n));
        internal override IEnumerable<double> Roots(Curve c)
        {
            if (c is Line l)
            {
                double dn = l.m_d.DotProduct(m_plane.Normal);
                return Math.Abs(dn) < 1e-12 ? new double[0] : new[] { -m_plane.Dist(l.m_o) / dn };
            }
            return SignChanges(c, m_plane.Dist);
        }
        public override double Area => m_loops.Sum(l =>
        {
            // the polygon of the curve ends, plus the circular segment of each arc on the side it bulges to
            var cs = LoopCurves(l).ToList();
            var p = cs.SelectMany(c => c is Arc || c is Line ? new[] { c.GetEndPoint(0) } : c.Polyline(32).Take(c.Polyline(32).Count - 1)).Select(Inv).ToList();
            double a = 0;
            for (int i = 0; i < p.Count; i++) { UV x = p[i], y = p[(i + 1) % p.Count]; a += (x.U * y.V - y.U * x.V) / 2; }
            foreach (Arc c in cs.OfType<Arc>()) { double t = Math.Abs(c.m_t1 - c.m_t0); a += c.m_r * c.m_r / 2 * (t - Math.Sin(t)) * Math.Sign(c.Normal.DotProduct(m_plane.Normal)); }
            return a * Math.Sign(m_plane.Normal.DotProduct(m_n));
        });
    }

    /// <summary>Part of a cylinder about its axis: u is the angle from the X direction, v the height along the axis.</summary>
    public class CylindricalFace : Face
    {
        internal XYZ m_c, m_x, m_y, m_a;
        internal double m_r, m_u0, m_u1, m_h, m_sign;
        internal CylindricalFace(XYZ c, XYZ x, XYZ y, XYZ axis, double r, double u0, double u1, double h, double sign)
        { m_c = c; m_x = x; m_y = y; m_a = axis; m_r = r; m_u0 = Math.Min(u0, u1); m_u1 = Math.Max(u0, u1); m_h = h; m_sign = sign; }
        internal override XYZ Eval(double u, double v) => m_c + (m_x * Math.Cos(u) + m_y * Math.Sin(u)) * m_r + m_a * v;
        internal override XYZ Normal(double u, double v) => (m_x * Math.Cos(u) + m_y * Math.Sin(u)) * m_sign;
        double Dist(XYZ p) { XYZ w = p - m_c; return (w - m_a * w.DotProduct(m_a)).GetLength(); }
        internal override UV Inv(XYZ p)
        {
            XYZ w = p - m_c;
            double u = Math.Atan2(w.DotProduct(m_y), w.DotProduct(m_x));
            while (u < m_u0 - 1e-9) u += 2 * Math.PI;
            while (u > m_u0 + 2 * Math.PI - 1e-9) u -= 2 * Math.PI;
            return new UV(u, w.DotProduct(m_a));
        }
        internal override bool Inside(UV uv) => uv.U <= m_u1 + 1e-9 && uv.V >= -Curve.Tol && uv.V <= m_h + Curve.Tol;
        internal override Face Xf(Transform t)
        {
            XYZ x = t.OfVector(m_x), y = t.OfVector(m_y), a = t.OfVector(m_a);
            return new CylindricalFace(t.OfPoint(m_c), x.Normalize(), y.Normalize(), a.Normalize(), m_r * x.GetLength(), m_u0, m_u1, m_h * a.GetLength(), m_sign);
        }
        internal override IEnumerable<double> Roots(Curve c)
        {
            if (!(c is Line l)) return SignChanges(c, p => Dist(p) - m_r);
            // |w + t d|^2 - (a.(w + t d))^2 = r^2
            XYZ w = l.m_o - m_c, d = l.m_d;
            XYZ wp = w - m_a * w.DotProduct(m_a), dp = d - m_a * d.DotProduct(m_a);
            double A = dp.DotProduct(dp), B = 2 * wp.DotProduct(dp), C = wp.DotProduct(wp) - m_r * m_r, disc = B * B - 4 * A * C;
            if (A < 1e-12 || disc < 0) return new double[0];
            double s = Math.Sqrt(disc);
            return new[] { (-B - s) / (2 * A), (-B + s) / (2 * A) };
        }
        public override double Area => m_r * (m_u1 - m_u0) * m_h;
    }

    public class Solid : GeometryObject
    {
        internal List<Face> m_faces = new List<Face>();
        internal List<Edge> m_edges = new List<Edge>();
        public FaceArray Faces => new FaceArray(m_faces);
        public EdgeArray Edges => new EdgeArray(m_edges);

        /// <summary>Builds a solid from faces whose loops are curves running counter-clockwise about the outward normal;
        /// an edge is shared by the two faces that run along the same curve in opposite directions.</summary>
        internal static Solid Build(IEnumerable<KeyValuePair<Face, List<List<Curve>>>> faces)
        {
            var s = new Solid();
            foreach (var f in faces)
            {
                s.m_faces.Add(f.Key);
                foreach (var loop in f.Value)
                {
                    var edges = new List<Edge>();
                    foreach (Curve c in loop)
                    {
                        XYZ a = c.GetEndPoint(0), b = c.GetEndPoint(1), m = c.Evaluate(0.5, true);
                        Edge e = s.m_edges.FirstOrDefault(x => x.m_faces[1] == null && x.m_curve.GetType() == c.GetType()
                            && x.m_curve.GetEndPoint(0).IsAlmostEqualTo(b, 1e-7) && x.m_curve.GetEndPoint(1).IsAlmostEqualTo(a, 1e-7) && x.m_curve.Evaluate(0.5, true).IsAlmostEqualTo(m, 1e-7));
                        if (e != null) e.m_faces[1] = f.Key;
                        else { e = new Edge(c.Copy()); e.m_faces[0] = f.Key; s.m_edges.Add(e); }
                        edges.Add(e);
                    }
                    f.Key.m_loops.Add(edges);
                }
            }
            return s;
        }
        internal Solid Xf(Transform t)
        {
            var fm = m_faces.ToDictionary(f => f, f => { var g = f.Xf(t); g.m_ref = f.m_ref; return g; });
            var em = m_edges.ToDictionary(e => e, e => new Edge(e.m_curve.Xf(t)) { m_ref = e.m_ref, m_faces = e.m_faces.Select(f => f == null ? null : fm[f]).ToArray() });
            foreach (var f in m_faces) fm[f].m_loops = f.m_loops.Select(l => l.Select(e => em[e]).ToList()).ToList();
            return new Solid { m_faces = m_faces.Select(f => fm[f]).ToList(), m_edges = m_edges.Select(e => em[e]).ToList(), m_ref = m_ref };
        }
        internal IEnumerable<XYZ> Points() => m_edges.SelectMany(e => e.m_curve.Tessellate());
    }

    public static class GeometryCreationUtilities
    {
        /// <summary>
        /// Revit throws when the profile loops are not closed or not planar; this stub checks
        /// neither and extrudes whatever curves it is given.
        /// </summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            XYZ d = extrusionDir.Normalize() * Math.Sign(extrusionDist), h = d * Math.Abs(extrusionDist);
            // orient the loops: the largest one counter-clockwise about d, the others (holes) clockwise
            var loops = profileLoops.Select(l => l.ToList()).ToList();
            var areas = profileLoops.Select(l => l.Newell().DotProduct(d)).ToList();
            int outer = areas.Select((a, i) => new { a = Math.Abs(a), i }).OrderByDescending(x => x.a).First().i;
            for (int i = 0; i < loops.Count; i++)
                if ((i == outer) != (areas[i] > 0)) loops[i] = loops[i].AsEnumerable().Reverse().Select(c => c.CreateReversed()).ToList();
            var faces = new List<KeyValuePair<Face, List<List<Curve>>>>();
            XYZ o = loops[outer][0].GetEndPoint(0);
            var bp = new Plane(-d, o);
            faces.Add(new KeyValuePair<Face, List<List<Curve>>>(new PlanarFace(o, bp.XVec, bp.YVec, -d),
                loops.Select(l => l.AsEnumerable().Reverse().Select(c => c.CreateReversed()).ToList()).ToList()));
            var up = Transform.CreateTranslation(h);
            var tp = new Plane(d, o + h);
            faces.Add(new KeyValuePair<Face, List<List<Curve>>>(new PlanarFace(o + h, tp.XVec, tp.YVec, d),
                loops.Select(l => l.Select(c => c.Xf(up)).ToList()).ToList()));
            foreach (var loop in loops)
                foreach (Curve c in loop)
                {
                    XYZ p0 = c.GetEndPoint(0), p1 = c.GetEndPoint(1);
                    Face f;
                    if (c is Arc a)
                    {
                        // outward is away from the axis when the arc turns counter-clockwise about d
                        double sign = a.Normal.DotProduct(d) > 0 ? 1 : -1;
                        // u runs counter-clockwise about d: it is the arc's angle, or minus it when the arc turns the other way
                        double u0 = sign > 0 ? a.m_t0 : -a.m_t1;
                        f = new CylindricalFace(a.m_c, a.m_x, d.CrossProduct(a.m_x), d, a.m_r, u0, u0 + Math.Abs(a.m_t1 - a.m_t0), h.GetLength(), sign);
                    }
                    else
                    {
                        // Any side curve that is not an arc, such as a spline or an ellipse,
                        // becomes a flat face through its end points here, while Revit gives such
                        // a side a curved face that follows the curve.
                        XYZ t = (p1 - p0).Normalize();
                        f = new PlanarFace(p0, t, d, t.CrossProduct(d));
                    }
                    faces.Add(new KeyValuePair<Face, List<List<Curve>>>(f, new List<List<Curve>> { new List<Curve> {
                        c, Line.CreateBound(p1, p1 + h), c.Xf(up).CreateReversed(), Line.CreateBound(p0 + h, p0) } }));
                }
            return Solid.Build(faces);
        }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        internal readonly List<GeometryObject> m_objs;
        internal GeometryElement(IEnumerable<GeometryObject> objs) { m_objs = objs.ToList(); }
        public IEnumerator<GeometryObject> GetEnumerator() => m_objs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        internal IEnumerable<XYZ> Points() => m_objs.SelectMany(o =>
            o is Solid s ? s.Points() : o is GeometryInstance gi ? gi.GetInstanceGeometry().Points() : o is Curve c ? c.Polyline(8) : Enumerable.Empty<XYZ>());
        public BoundingBoxXYZ GetBoundingBox() => BoundingBoxXYZ.Of(Points());
        public GeometryElement GetTransformed(Transform transform) => new GeometryElement(m_objs.Select(o => Xf(o, transform)));
        internal static GeometryObject Xf(GeometryObject o, Transform t)
        {
            if (o is Solid s) return s.Xf(t);
            if (o is Curve c) { var x = c.Xf(t); x.m_ref = c.m_ref; return x; }
            if (o is GeometryInstance gi) return new GeometryInstance(gi.m_symbol, t.Multiply(gi.m_transform));
            return o;
        }
    }

    public class GeometryInstance : GeometryObject
    {
        internal readonly GeometryElement m_symbol;
        internal readonly Transform m_transform;
        internal GeometryInstance(GeometryElement symbol, Transform transform) { m_symbol = symbol; m_transform = transform; }
        public Transform Transform => new Transform(m_transform);
        public GeometryElement GetInstanceGeometry() => m_symbol.GetTransformed(m_transform);
        public GeometryElement GetSymbolGeometry() => m_symbol;
    }

    public class TessellatedFace : IDisposable
    {
        internal readonly List<XYZ> m_pts;
        /// <summary>
        /// The material id is ignored in this stub, while Revit keeps it on the face.
        /// </summary>
        public TessellatedFace(IList<XYZ> outerLoopVertices, ElementId materialId) { m_pts = outerLoopVertices.ToList(); }
        public void Dispose() { }
    }

    public enum TessellatedShapeBuilderTarget { AnyGeometry = 0, Solid = 1 }
    public enum TessellatedShapeBuilderFallback { Abort = 0, Mesh = 2 }

    public class TessellatedShapeBuilderResult : IDisposable
    {
        readonly List<GeometryObject> m_objs;
        internal TessellatedShapeBuilderResult(List<GeometryObject> objs) { m_objs = objs; }
        public IList<GeometryObject> GetGeometricalObjects() => m_objs.ToList();
        public void Dispose() { }
    }

    public class TessellatedShapeBuilder : IDisposable
    {
        readonly List<List<TessellatedFace>> m_sets = new List<List<TessellatedFace>>();
        List<TessellatedFace> m_open;
        /// <summary>
        /// isSolid is ignored in this stub.
        /// </summary>
        public void OpenConnectedFaceSet(bool isSolid) { m_open = new List<TessellatedFace>(); }
        public void AddFace(TessellatedFace face) => m_open.Add(face);
        public void CloseConnectedFaceSet() { m_sets.Add(m_open); m_open = null; }
        public void Clear() { m_sets.Clear(); m_open = null; }
        /// <summary>
        /// graphicsStyleId is ignored in this stub, while Revit applies that style to the objects
        /// it builds.
        /// </summary>
        public TessellatedShapeBuilderResult Build(TessellatedShapeBuilderTarget target, TessellatedShapeBuilderFallback fallback, ElementId graphicsStyleId)
        {
            // a solid needs closed face sets (each edge shared by two faces); Abort then builds nothing,
            // otherwise an open set comes out as an open shell
            Func<XYZ, string> key = p => $"{Math.Round(p.X, 6)},{Math.Round(p.Y, 6)},{Math.Round(p.Z, 6)}";
            bool closed = m_sets.All(set => set.SelectMany(f => f.m_pts.Select((p, i) => string.Join("|", new[] { key(p), key(f.m_pts[(i + 1) % f.m_pts.Count]) }.OrderBy(k => k))))
                .GroupBy(e => e).All(g => g.Count() == 2));
            if (target == TessellatedShapeBuilderTarget.Solid && fallback == TessellatedShapeBuilderFallback.Abort && !closed)
                return new TessellatedShapeBuilderResult(new List<GeometryObject>());
            // each face is a planar polygon; its normal follows the vertex order
            var objs = m_sets.Select(set => (GeometryObject)Solid.Build(set.Select(f =>
            {
                var loop = Enumerable.Range(0, f.m_pts.Count).Select(i => (Curve)Line.CreateBound(f.m_pts[i], f.m_pts[(i + 1) % f.m_pts.Count])).ToList();
                XYZ n = CurveLoop.Create(loop).Newell().Normalize();
                var pl = new Plane(n, f.m_pts[0]);
                return new KeyValuePair<Face, List<List<Curve>>>(new PlanarFace(f.m_pts[0], pl.XVec, pl.YVec, n), new List<List<Curve>> { loop });
            }))).ToList();
            return new TessellatedShapeBuilderResult(objs);
        }
        public void Dispose() { }
    }
}
