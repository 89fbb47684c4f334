// Stand-in for the Revit API (RevitAPI.dll, Autodesk.Revit.DB), not the real thing: vectors, transforms, planes and curves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class APIObject : IDisposable
    {
        /// <summary>
        /// Dispose does nothing in this stub, whereas Revit's APIObject.Dispose releases the
        /// underlying native object.
        /// </summary>
        public void Dispose() { }
    }

    public class XYZ
    {
        readonly double m_x, m_y, m_z;
        public XYZ() { }
        public XYZ(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
        public double X => m_x;
        public double Y => m_y;
        public double Z => m_z;
        public static XYZ Zero => new XYZ();
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);
        public double DotProduct(XYZ s) => m_x * s.m_x + m_y * s.m_y + m_z * s.m_z;
        public XYZ CrossProduct(XYZ s) => new XYZ(m_y * s.m_z - m_z * s.m_y, m_z * s.m_x - m_x * s.m_z, m_x * s.m_y - m_y * s.m_x);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public bool IsZeroLength() => GetLength() == 0;
        public XYZ Normalize() { double l = GetLength(); return l == 0 ? new XYZ() : this / l; }
        public double DistanceTo(XYZ s) => (this - s).GetLength();
        public XYZ Multiply(double v) => this * v;
        public double AngleTo(XYZ s)
        {
            double l = GetLength() * s.GetLength();
            if (l == 0) return 0;
            return Math.Atan2(CrossProduct(s).GetLength(), DotProduct(s));
        }
        public bool IsAlmostEqualTo(XYZ s) => IsAlmostEqualTo(s, 1.0e-9);
        public bool IsAlmostEqualTo(XYZ s, double tolerance) =>
            Math.Abs(m_x - s.m_x) <= tolerance && Math.Abs(m_y - s.m_y) <= tolerance && Math.Abs(m_z - s.m_z) <= tolerance;
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.m_x, -a.m_y, -a.m_z);
        public static XYZ operator *(XYZ a, double d) => new XYZ(a.m_x * d, a.m_y * d, a.m_z * d);
        public static XYZ operator *(double d, XYZ a) => a * d;
        public static XYZ operator /(XYZ a, double d) => new XYZ(a.m_x / d, a.m_y / d, a.m_z / d);
        public override string ToString() => string.Format("({0:F9}, {1:F9}, {2:F9})", m_x, m_y, m_z);
        internal double this[int i] => i == 0 ? m_x : i == 1 ? m_y : m_z;
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }
        public double U { get; }
        public double V { get; }
        public override string ToString() => string.Format("({0:F9}, {1:F9})", U, V);
    }

    public class Transform : APIObject
    {
        XYZ[] m_b = { XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ };
        public Transform(Transform source) { m_b = (XYZ[])source.m_b.Clone(); Origin = source.Origin; }
        internal Transform(XYZ o, XYZ x, XYZ y, XYZ z) { Origin = o; m_b = new[] { x, y, z }; }
        public static Transform Identity => new Transform(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        public XYZ Origin { get; set; }
        public XYZ BasisX { get => m_b[0]; set => m_b[0] = value; }
        public XYZ BasisY { get => m_b[1]; set => m_b[1] = value; }
        public XYZ BasisZ { get => m_b[2]; set => m_b[2] = value; }
        public XYZ get_Basis(int dimension) => m_b[dimension];
        public void set_Basis(int dimension, XYZ basis) => m_b[dimension] = basis;
        public XYZ OfVector(XYZ v) => m_b[0] * v.X + m_b[1] * v.Y + m_b[2] * v.Z;
        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        public Transform Multiply(Transform right) =>
            new Transform(OfPoint(right.Origin), OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ));
        public Transform Inverse
        {
            get
            {
                // columns are the basis vectors; the inverse of the 3x3 is the adjugate over the determinant
                XYZ a = m_b[0], b = m_b[1], c = m_b[2];
                XYZ r0 = b.CrossProduct(c), r1 = c.CrossProduct(a), r2 = a.CrossProduct(b);
                double det = a.DotProduct(r0);
                Func<int, XYZ> col = i => new XYZ(r0[i], r1[i], r2[i]) / det;
                var inv = new Transform(XYZ.Zero, col(0), col(1), col(2));
                inv.Origin = -inv.OfVector(Origin);
                return inv;
            }
        }
        public static Transform CreateTranslation(XYZ vector) => new Transform(vector, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        public static Transform CreateRotation(XYZ axis, double angle)
        {
            XYZ k = axis.Normalize();
            double c = Math.Cos(angle), s = Math.Sin(angle);
            Func<XYZ, XYZ> rot = v => v * c + k.CrossProduct(v) * s + k * (k.DotProduct(v) * (1 - c));
            return new Transform(XYZ.Zero, rot(XYZ.BasisX), rot(XYZ.BasisY), rot(XYZ.BasisZ));
        }
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            Transform t = CreateRotation(axis, angle);
            t.Origin = origin - t.OfVector(origin);
            return t;
        }
        public static Transform CreateReflection(Plane plane)
        {
            XYZ n = plane.Normal.Normalize();
            Func<XYZ, XYZ> refl = v => v - n * (2 * n.DotProduct(v));
            return new Transform(n * (2 * n.DotProduct(plane.Origin)), refl(XYZ.BasisX), refl(XYZ.BasisY), refl(XYZ.BasisZ));
        }
    }

    public class Plane : APIObject
    {
        public Plane(XYZ normal, XYZ origin)
        {
            Normal = normal.Normalize(); Origin = origin;
            // arbitrary-axis rule: X is world Z (or Y near the poles) crossed with the normal
            XYZ w = Math.Abs(Normal.X) < 1.0 / 64 && Math.Abs(Normal.Y) < 1.0 / 64 ? XYZ.BasisY : XYZ.BasisZ;
            XVec = w.CrossProduct(Normal).Normalize();
            YVec = Normal.CrossProduct(XVec);
        }
        internal Plane(XYZ xVec, XYZ yVec, XYZ origin, bool _) { XVec = xVec.Normalize(); YVec = yVec.Normalize(); Normal = XVec.CrossProduct(YVec).Normalize(); Origin = origin; }
        public XYZ Normal { get; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        internal double Dist(XYZ p) => (p - Origin).DotProduct(Normal);
    }

    public class BoundingBoxXYZ : APIObject
    {
        public BoundingBoxXYZ() { Min = XYZ.Zero; Max = XYZ.Zero; Transform = Transform.Identity; }
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; }
        public bool Enabled { get; set; }
        internal static BoundingBoxXYZ Of(IEnumerable<XYZ> pts)
        {
            var l = pts.ToList();
            if (l.Count == 0) return null;
            return new BoundingBoxXYZ { Min = new XYZ(l.Min(p => p.X), l.Min(p => p.Y), l.Min(p => p.Z)), Max = new XYZ(l.Max(p => p.X), l.Max(p => p.Y), l.Max(p => p.Z)), Enabled = true };
        }
    }

    public enum SetComparisonResult { Disjoint = 2, Overlap = 4, Subset = 8, Superset = 16, Equal = 32 }

    public class IntersectionResult : APIObject
    {
        public XYZ XYZPoint { get; internal set; }
        public UV UVPoint { get; internal set; }
        public double Parameter { get; internal set; }
        public double Distance { get; internal set; }
    }

    public class IntersectionResultArray : APIObject, IEnumerable
    {
        internal readonly List<IntersectionResult> m_items = new List<IntersectionResult>();
        public IntersectionResultArray() { }
        public int Size => m_items.Count;
        [System.Runtime.CompilerServices.IndexerName("Item")]
        public IntersectionResult this[int index] => m_items[index];
        public void Append(IntersectionResult item) => m_items.Add(item);
        public IEnumerator GetEnumerator() => m_items.GetEnumerator();
    }

    public class GeometryObject : APIObject
    {
        internal Reference m_ref;
    }

    /// <summary>A curve with a raw parameter t in [m_t0, m_t1] when bound; subclasses give the point and derivatives at t.</summary>
    public abstract class Curve : GeometryObject
    {
        internal const double Tol = 1e-6;
        internal bool m_bound = true;
        internal double m_t0, m_t1;
        internal abstract XYZ P(double t);
        internal abstract XYZ D1(double t);
        internal abstract XYZ D2(double t);
        internal abstract Curve Xf(Transform t);
        internal Curve Copy() => (Curve)MemberwiseClone();

        public bool IsBound => m_bound;
        public virtual double Length => Integrate(m_t0, m_t1);
        internal double Integrate(double a, double b)
        {
            // composite Gauss-Legendre, 3 points on 64 pieces
            double[] x = { -Math.Sqrt(0.6), 0, Math.Sqrt(0.6) }, w = { 5 / 9.0, 8 / 9.0, 5 / 9.0 };
            double s = 0, h = (b - a) / 64;
            for (int i = 0; i < 64; i++)
                for (int j = 0; j < 3; j++) s += w[j] * D1(a + h * (i + 0.5 + x[j] / 2)).GetLength() * h / 2;
            return s;
        }
        public double GetEndParameter(int index) => index == 0 ? m_t0 : m_t1;
        /// <summary>
        /// On an unbound curve this stub still returns a point, taken at the stored parameter (zero
        /// for a line made by CreateUnbound), whereas Revit's GetEndPoint throws
        /// InvalidOperationException for an unbound curve.
        /// </summary>
        public XYZ GetEndPoint(int index) => P(GetEndParameter(index));
        internal double Raw(double p, bool normalized) => normalized ? m_t0 + p * (m_t1 - m_t0) : p;
        public XYZ Evaluate(double parameter, bool normalized) => P(Raw(parameter, normalized));
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double t = Raw(parameter, normalized), f = normalized ? m_t1 - m_t0 : 1;
            XYZ d1 = D1(t) * f, d2 = D2(t) * f * f;
            XYZ n = d1.CrossProduct(d2).CrossProduct(d1);
            return new Transform(P(t), d1, d2, n.IsZeroLength() ? XYZ.Zero : d1.CrossProduct(n.Normalize()));
        }
        public void MakeBound(double startParameter, double endParameter) { m_t0 = startParameter; m_t1 = endParameter; m_bound = true; }
        public virtual void MakeUnbound() => m_bound = false;
        public Curve Clone() => Copy();
        public Curve CreateTransformed(Transform transform) => Xf(transform);
        public abstract Curve CreateReversed();
        public abstract Curve CreateOffset(double offsetDist, XYZ referenceVector);
        public virtual IList<XYZ> Tessellate()
        {
            // Curves without their own override always get a fixed 49 evenly spaced parameter
            // samples in this stub, whereas Revit tessellates to a tolerance, so the point count
            // depends on the curve's shape.
            int n = 48;
            return Enumerable.Range(0, n + 1).Select(i => P(m_t0 + (m_t1 - m_t0) * i / n)).ToList();
        }
        internal IList<XYZ> Polyline(int min)
        {
            var pts = Tessellate();
            if (pts.Count >= min) return pts;
            return Enumerable.Range(0, min + 1).Select(i => P(m_t0 + (m_t1 - m_t0) * i / min)).ToList();
        }
        /// <summary>Parameter of the closest point: sampled, then refined by Newton steps.</summary>
        internal virtual double Closest(XYZ p)
        {
            int n = 64; double best = m_t0, bd = double.MaxValue;
            for (int i = 0; i <= n; i++) { double t = m_t0 + (m_t1 - m_t0) * i / n, d = P(t).DistanceTo(p); if (d < bd) { bd = d; best = t; } }
            for (int k = 0; k < 20; k++)
            {
                XYZ r = P(best) - p, d1 = D1(best);
                double den = d1.DotProduct(d1) + r.DotProduct(D2(best));
                if (Math.Abs(den) < 1e-15) break;
                best = Math.Min(m_t1, Math.Max(m_t0, best - r.DotProduct(d1) / den));
            }
            return best;
        }
        public IntersectionResult Project(XYZ point)
        {
            double t = Closest(point);
            XYZ q = P(t);
            return new IntersectionResult { XYZPoint = q, Parameter = t, Distance = q.DistanceTo(point), UVPoint = new UV(t, 0) };
        }
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            SetComparisonResult r = Intersections.Of(this, curve, resultArray);
            if (resultArray.Size == 0) resultArray = null;
            return r;
        }
        internal bool InRange(double t) => !m_bound || (t >= Math.Min(m_t0, m_t1) - Tol && t <= Math.Max(m_t0, m_t1) + Tol);
    }

    public class Line : Curve
    {
        internal XYZ m_o, m_d;
        internal Line(XYZ o, XYZ d, double t0, double t1, bool bound) { m_o = o; m_d = d.Normalize(); m_t0 = t0; m_t1 = t1; m_bound = bound; }
        /// <summary>
        /// This stub accepts any two points, even coincident ones (which give a zero direction and
        /// zero length), whereas Revit's Line.CreateBound throws when the points are closer than
        /// the short-curve tolerance.
        /// </summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2) => new Line(endpoint1, endpoint2 - endpoint1, 0, endpoint1.DistanceTo(endpoint2), true);
        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, direction, 0, 0, false);
        public XYZ Direction => m_d;
        public XYZ Origin => m_o;
        public override double Length => m_bound ? Math.Abs(m_t1 - m_t0) : double.PositiveInfinity;
        internal override XYZ P(double t) => m_o + m_d * t;
        internal override XYZ D1(double t) => m_d;
        internal override XYZ D2(double t) => XYZ.Zero;
        internal override Curve Xf(Transform t)
        {
            // keep the raw parameters: they are distances along a unit direction unless the transform scales
            XYZ d = t.OfVector(m_d); double s = d.GetLength();
            return new Line(t.OfPoint(m_o), d, m_t0 * s, m_t1 * s, m_bound);
        }
        internal override double Closest(XYZ p)
        {
            double t = (p - m_o).DotProduct(m_d);
            return m_bound ? Math.Min(m_t1, Math.Max(m_t0, t)) : t;
        }
        public override IList<XYZ> Tessellate() => new List<XYZ> { GetEndPoint(0), GetEndPoint(1) };
        public override Curve CreateReversed() => m_bound ? CreateBound(GetEndPoint(1), GetEndPoint(0)) : CreateUnbound(m_o, -m_d);
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            XYZ v = m_d.CrossProduct(referenceVector) * offsetDist;
            return new Line(m_o + v, m_d, m_t0, m_t1, m_bound);
        }
    }

    public class Arc : Curve
    {
        internal XYZ m_c, m_x, m_y;
        internal double m_r;
        internal Arc(XYZ c, double r, XYZ x, XYZ y, double t0, double t1) { m_c = c; m_r = r; m_x = x.Normalize(); m_y = y.Normalize(); m_t0 = t0; m_t1 = t1; }
        /// <summary>
        /// This stub checks nothing and normalizes both axes, whereas Revit rejects a non-positive
        /// radius, non-unit or non-orthogonal axes, and an end angle that does not exceed the start
        /// angle.
        /// </summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, xAxis, yAxis, startAngle, endAngle);
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            // circumcentre of the three points; the arc runs from end0 through pointOnArc to end1
            XYZ a = end0 - pointOnArc, b = end1 - pointOnArc, axb = a.CrossProduct(b);
            double d = 2 * axb.DotProduct(axb);
            if (d < 1e-20) throw new Exceptions.ArgumentException("The points are collinear.");
            XYZ c = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(axb) / d;
            XYZ n = (pointOnArc - end0).CrossProduct(end1 - pointOnArc).Normalize();
            XYZ x = (end0 - c).Normalize(), y = n.CrossProduct(x);
            var arc = new Arc(c, c.DistanceTo(end0), x, y, 0, 0);
            arc.m_t1 = arc.Angle(end1);
            if (arc.m_t1 < 1e-12) arc.m_t1 += 2 * Math.PI;
            return arc;
        }
        internal double Angle(XYZ p)
        {
            double a = Math.Atan2((p - m_c).DotProduct(m_y), (p - m_c).DotProduct(m_x));
            return a < 0 ? a + 2 * Math.PI : a;
        }
        public XYZ Center => m_c;
        public double Radius => m_r;
        public XYZ Normal => m_x.CrossProduct(m_y);
        public override double Length => m_r * (m_bound ? Math.Abs(m_t1 - m_t0) : 2 * Math.PI);
        public override void MakeUnbound() { m_bound = false; m_t0 = 0; m_t1 = 2 * Math.PI; }
        internal override XYZ P(double t) => m_c + (m_x * Math.Cos(t) + m_y * Math.Sin(t)) * m_r;
        internal override XYZ D1(double t) => (m_y * Math.Cos(t) - m_x * Math.Sin(t)) * m_r;
        internal override XYZ D2(double t) => (m_x * Math.Cos(t) + m_y * Math.Sin(t)) * -m_r;
        internal override Curve Xf(Transform t)
        {
            XYZ x = t.OfVector(m_x);
            var a = new Arc(t.OfPoint(m_c), m_r * x.GetLength(), x, t.OfVector(m_y), m_t0, m_t1) { m_bound = m_bound };
            return a;
        }
        /// <summary>Angle of p within [t0, t0 + 2pi).</summary>
        internal double AngleFrom(XYZ p)
        {
            double a = Angle(p);
            while (a < m_t0 - 1e-12) a += 2 * Math.PI;
            while (a >= m_t0 + 2 * Math.PI - 1e-12) a -= 2 * Math.PI;
            return a;
        }
        internal override double Closest(XYZ p)
        {
            XYZ v = p - m_c; v = v - Normal * v.DotProduct(Normal);
            double a = v.IsZeroLength() ? m_t0 : AngleFrom(m_c + v);
            if (!m_bound || a <= m_t1) return a;
            return P(m_t0).DistanceTo(p) <= P(m_t1).DistanceTo(p) ? m_t0 : m_t1;
        }
        public override IList<XYZ> Tessellate()
        {
            int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(m_t1 - m_t0) / (Math.PI / 36)));
            return Enumerable.Range(0, n + 1).Select(i => P(m_t0 + (m_t1 - m_t0) * i / n)).ToList();
        }
        public override Curve CreateReversed()
        {
            // the same points run the other way about the opposite normal
            var a = new Arc(m_c, m_r, m_x, -m_y, -m_t1, -m_t0) { m_bound = m_bound };
            if (a.m_t0 < 0) { a.m_t0 += 2 * Math.PI; a.m_t1 += 2 * Math.PI; }
            return a;
        }
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            double s = Math.Sign(referenceVector.DotProduct(Normal));
            return new Arc(m_c, m_r + s * offsetDist, m_x, m_y, m_t0, m_t1) { m_bound = m_bound };
        }
    }

    public class HermiteSpline : Curve
    {
        internal List<XYZ> m_pts, m_tans;
        internal List<double> m_par;
        internal bool m_periodic;
        HermiteSpline(IList<XYZ> pts, IList<XYZ> tans, bool periodic)
        {
            m_pts = pts.ToList(); m_periodic = periodic;
            if (periodic) m_pts.Add(m_pts[0]);
            m_par = new List<double> { 0 };
            for (int i = 1; i < m_pts.Count; i++) m_par.Add(m_par[i - 1] + Math.Max(1e-9, m_pts[i].DistanceTo(m_pts[i - 1])));
            int n = m_pts.Count;
            m_tans = tans?.ToList() ?? Enumerable.Range(0, n).Select(i =>
            {
                // Catmull-Rom style tangents, per unit of chord-length parameter
                int a = i > 0 ? i - 1 : periodic ? n - 2 : 0, b = i < n - 1 ? i + 1 : periodic ? 1 : n - 1;
                double da = i > 0 || !periodic ? m_par[i] - m_par[a] : m_par[n - 1] - m_par[a];
                double db = i < n - 1 || !periodic ? m_par[b] - m_par[i] : m_par[b];
                return (m_pts[b] - m_pts[a]) / Math.Max(1e-9, da + db);
            }).ToList();
            m_t0 = 0; m_t1 = m_par[n - 1];
        }
        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic) => new HermiteSpline(controlPoints, null, periodic);
        int Seg(double t) { int i = 0; while (i < m_par.Count - 2 && t > m_par[i + 1]) i++; return i; }
        XYZ H(double t, int k)
        {
            int i = Seg(t); double h = m_par[i + 1] - m_par[i], s = (t - m_par[i]) / h;
            double[] c;
            if (k == 0) c = new[] { 2 * s * s * s - 3 * s * s + 1, s * s * s - 2 * s * s + s, -2 * s * s * s + 3 * s * s, s * s * s - s * s };
            else if (k == 1) c = new[] { (6 * s * s - 6 * s) / h, 3 * s * s - 4 * s + 1, (-6 * s * s + 6 * s) / h, 3 * s * s - 2 * s };
            else c = new[] { (12 * s - 6) / (h * h), (6 * s - 4) / h, (-12 * s + 6) / (h * h), (6 * s - 2) / h };
            return m_pts[i] * c[0] + m_tans[i] * (c[1] * h) + m_pts[i + 1] * c[2] + m_tans[i + 1] * (c[3] * h);
        }
        internal override XYZ P(double t) => H(t, 0);
        internal override XYZ D1(double t) => H(t, 1);
        internal override XYZ D2(double t) => H(t, 2);
        internal override Curve Xf(Transform t)
        {
            var pts = m_pts.Take(m_periodic ? m_pts.Count - 1 : m_pts.Count).Select(t.OfPoint).ToList();
            return new HermiteSpline(pts, m_periodic ? null : m_tans.Select(t.OfVector).ToList(), m_periodic) { m_t0 = m_t0, m_t1 = m_t1, m_bound = m_bound };
        }
        public override Curve CreateReversed()
        {
            // The reversed spline here is refitted through tessellated points with fresh
            // chord-length parameters and tangents and is never periodic, so it only approximates
            // the reversed curve, whereas Revit reverses the curve's own geometry.
            var pts = Tessellate().Reverse().ToList();
            return new HermiteSpline(pts, null, false);
        }
        public override Curve CreateOffset(double offsetDist, XYZ referenceVector)
        {
            var pts = Enumerable.Range(0, 49).Select(i => m_t0 + (m_t1 - m_t0) * i / 48)
                .Select(t => P(t) + D1(t).Normalize().CrossProduct(referenceVector) * offsetDist).ToList();
            return new HermiteSpline(pts, null, false);
        }
    }

    public class CurveLoop : IEnumerable<Curve>, IDisposable
    {
        readonly List<Curve> m_curves = new List<Curve>();
        public CurveLoop() { }
        public static CurveLoop Create(IList<Curve> curves) { var l = new CurveLoop(); foreach (Curve c in curves) l.Append(c); return l; }
        /// <summary>
        /// This stub appends a copy of any curve without checks, whereas Revit throws when the
        /// curve does not join the end of the loop's last curve; Create goes through here, so it
        /// skips that check as well.
        /// </summary>
        public void Append(Curve curve) => m_curves.Add(curve.Copy());
        public bool IsOpen() => m_curves.Count == 0 || !m_curves[m_curves.Count - 1].GetEndPoint(1).IsAlmostEqualTo(m_curves[0].GetEndPoint(0), 1e-6);
        internal IList<XYZ> Points() => m_curves.SelectMany(c => c.Polyline(8).Take(c.Polyline(8).Count - 1)).ToList();
        /// <summary>Newell normal of the loop's points (zero when the loop bounds no area).</summary>
        internal XYZ Newell()
        {
            var p = Points(); XYZ n = XYZ.Zero;
            for (int i = 0; i < p.Count; i++) n = n + p[i].CrossProduct(p[(i + 1) % p.Count]);
            return n / 2;
        }
        public bool HasPlane()
        {
            var p = Points();
            XYZ n = Newell();
            if (n.GetLength() < 1e-12)
            {
                // a straight loop has no plane; a single arc still has one
                var arc = m_curves.OfType<Arc>().FirstOrDefault();
                if (arc == null) return false;
                n = arc.Normal;
            }
            n = n.Normalize();
            return p.All(q => Math.Abs((q - p[0]).DotProduct(n)) < 1e-6);
        }
        public Plane GetPlane()
        {
            if (!HasPlane()) throw new Exceptions.InvalidOperationException("The curve loop is not planar.");
            XYZ n = Newell();
            if (n.GetLength() < 1e-12) n = m_curves.OfType<Arc>().First().Normal;
            return new Plane(n.Normalize(), m_curves[0].GetEndPoint(0));
        }
        public void Transform(Transform transform)
        {
            for (int i = 0; i < m_curves.Count; i++) m_curves[i] = m_curves[i].Xf(transform);
        }
        public IEnumerator<Curve> GetEnumerator() => m_curves.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    /// <summary>Curve-curve intersection: exact for lines and arcs, by polylines otherwise.</summary>
    static class Intersections
    {
        const double Tol = Curve.Tol;
        static IntersectionResult R(Curve a, Curve b, XYZ p)
        {
            double ta = a.Closest(p), tb = b.Closest(p);
            return new IntersectionResult { XYZPoint = p, Parameter = ta, UVPoint = new UV(ta, tb) };
        }
        internal static SetComparisonResult Of(Curve a, Curve b, IntersectionResultArray res)
        {
            if (a is Line la && b is Line lb) return Lines(la, lb, res);
            if (a is Arc aa && b is Arc ab && aa.m_c.IsAlmostEqualTo(ab.m_c, Tol) && Math.Abs(aa.m_r - ab.m_r) < Tol && aa.Normal.CrossProduct(ab.Normal).GetLength() < 1e-9)
                return SameCircle(aa, ab, res);
            var pts = new List<XYZ>();
            if (a is Line l1 && b is Arc c1) pts = LineArc(l1, c1);
            else if (a is Arc c2 && b is Line l2) pts = LineArc(l2, c2);
            else if (a is Arc c3 && b is Arc c4) pts = ArcArc(c3, c4);
            else pts = ByPolyline(a, b);
            foreach (XYZ p in pts)
                if (!res.m_items.Any(r => r.XYZPoint.IsAlmostEqualTo(p, Tol))) res.Append(R(a, b, p));
            return res.Size > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }
        static SetComparisonResult Lines(Line a, Line b, IntersectionResultArray res)
        {
            XYZ w = a.m_o - b.m_o, n = a.m_d.CrossProduct(b.m_d);
            if (n.GetLength() < 1e-9)
            {
                // parallel: disjoint unless collinear, then compare the parameter ranges along a
                if ((w - a.m_d * w.DotProduct(a.m_d)).GetLength() > Tol) return SetComparisonResult.Disjoint;
                if (!a.IsBound && !b.IsBound) return SetComparisonResult.Equal;
                if (!b.IsBound) return SetComparisonResult.Subset;
                double s0 = (b.GetEndPoint(0) - a.m_o).DotProduct(a.m_d), s1 = (b.GetEndPoint(1) - a.m_o).DotProduct(a.m_d);
                double bl = Math.Min(s0, s1), bh = Math.Max(s0, s1);
                if (!a.IsBound) return SetComparisonResult.Superset;
                double al = Math.Min(a.m_t0, a.m_t1), ah = Math.Max(a.m_t0, a.m_t1);
                if (bl > ah + Tol || al > bh + Tol) return SetComparisonResult.Disjoint;
                bool aInB = al >= bl - Tol && ah <= bh + Tol, bInA = bl >= al - Tol && bh <= ah + Tol;
                double lo = Math.Max(al, bl), hi = Math.Min(ah, bh);
                res.Append(R(a, b, a.P(lo)));
                if (hi - lo > Tol) res.Append(R(a, b, a.P(hi)));
                if (hi - lo <= Tol) return SetComparisonResult.Overlap;
                return aInB && bInA ? SetComparisonResult.Equal : aInB ? SetComparisonResult.Subset : bInA ? SetComparisonResult.Superset : SetComparisonResult.Overlap;
            }
            // closest points of the two infinite lines
            double dd = a.m_d.DotProduct(b.m_d), d = w.DotProduct(a.m_d), e = w.DotProduct(b.m_d), den = 1 - dd * dd;
            double ta = (dd * e - d) / den, tb = (e - dd * d) / den;
            XYZ pa = a.P(ta), pb = b.P(tb);
            if (pa.DistanceTo(pb) > Tol || !a.InRange(ta) || !b.InRange(tb)) return SetComparisonResult.Disjoint;
            res.Append(new IntersectionResult { XYZPoint = pa, Parameter = ta, UVPoint = new UV(ta, tb) });
            return SetComparisonResult.Overlap;
        }
        static SetComparisonResult SameCircle(Arc a, Arc b, IntersectionResultArray res)
        {
            if (!a.IsBound && !b.IsBound) return SetComparisonResult.Equal;
            // sample each arc against the other to decide containment
            Func<Arc, Arc, bool> inside = (x, y) => !x.IsBound ? !y.IsBound : !y.IsBound || x.Tessellate().All(p => y.Project(p).Distance < Tol);
            bool aInB = inside(a, b), bInA = inside(b, a);
            var ends = new List<XYZ>();
            foreach (Arc x in new[] { a, b })
                if (x.IsBound) foreach (int i in new[] { 0, 1 }) { XYZ p = x.GetEndPoint(i); if (a.Project(p).Distance < Tol && b.Project(p).Distance < Tol && !ends.Any(q => q.IsAlmostEqualTo(p, Tol))) ends.Add(p); }
            foreach (XYZ p in ends) res.Append(R(a, b, p));
            if (aInB && bInA) return SetComparisonResult.Equal;
            if (aInB) return SetComparisonResult.Subset;
            if (bInA) return SetComparisonResult.Superset;
            return ends.Count > 0 ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
        }
        static List<XYZ> LineArc(Line l, Arc c)
        {
            var pts = new List<XYZ>();
            XYZ n = c.Normal;
            double dn = l.m_d.DotProduct(n), on = (l.m_o - c.m_c).DotProduct(n);
            if (Math.Abs(dn) > 1e-9)
            {
                double t = -on / dn; XYZ p = l.P(t);
                if (Math.Abs(p.DistanceTo(c.m_c) - c.m_r) < Tol) pts.Add(p);
            }
            else if (Math.Abs(on) < Tol)
            {
                XYZ w = l.m_o - c.m_c;
                double b = w.DotProduct(l.m_d), q = w.DotProduct(w) - c.m_r * c.m_r, disc = b * b - q;
                if (disc > -Tol * c.m_r)
                {
                    double s = Math.Sqrt(Math.Max(0, disc));
                    pts.Add(l.P(-b - s));
                    if (s > 1e-9) pts.Add(l.P(-b + s));
                }
            }
            return pts.Where(p => l.InRange((p - l.m_o).DotProduct(l.m_d)) && OnArc(c, p)).ToList();
        }
        static bool OnArc(Arc c, XYZ p) => !c.IsBound || c.Project(p).Distance < Tol;
        static List<XYZ> ArcArc(Arc a, Arc b)
        {
            var pts = new List<XYZ>();
            XYZ n = a.Normal;
            if (n.CrossProduct(b.Normal).GetLength() > 1e-9 || Math.Abs((b.m_c - a.m_c).DotProduct(n)) > Tol)
                return ByPolyline(a, b);
            XYZ dv = b.m_c - a.m_c; double d = dv.GetLength();
            if (d < 1e-12 || d > a.m_r + b.m_r + Tol || d < Math.Abs(a.m_r - b.m_r) - Tol) return pts;
            double x = (d * d + a.m_r * a.m_r - b.m_r * b.m_r) / (2 * d), h = Math.Sqrt(Math.Max(0, a.m_r * a.m_r - x * x));
            XYZ u = dv / d, v = n.CrossProduct(u), m = a.m_c + u * x;
            pts.Add(m + v * h);
            if (h > 1e-9) pts.Add(m - v * h);
            return pts.Where(p => OnArc(a, p) && OnArc(b, p)).ToList();
        }
        static List<XYZ> ByPolyline(Curve a, Curve b)
        {
            Func<Curve, IList<XYZ>> poly = c => c.IsBound ? c.Polyline(96) : c is Line l ? (IList<XYZ>)new List<XYZ> { l.P(-1e6), l.P(1e6) } : c.Polyline(96);
            var pa = poly(a); var pb = poly(b); var pts = new List<XYZ>();
            for (int i = 0; i + 1 < pa.Count; i++)
                for (int j = 0; j + 1 < pb.Count; j++)
                {
                    var la = Line.CreateBound(pa[i], pa[i + 1]); var lb = Line.CreateBound(pb[j], pb[j + 1]);
                    var r = new IntersectionResultArray();
                    if (Lines(la, lb, r) == SetComparisonResult.Disjoint) continue;
                    // refine by alternating projections onto the two curves
                    XYZ p = r[0].XYZPoint;
                    for (int k = 0; k < 30; k++) p = b.Project(a.Project(p).XYZPoint).XYZPoint;
                    if (a.Project(p).Distance < Tol * 10 && !pts.Any(q => q.IsAlmostEqualTo(p, Tol))) pts.Add(p);
                }
            return pts;
        }
    }
}
