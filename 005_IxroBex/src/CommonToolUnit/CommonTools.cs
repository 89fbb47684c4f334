/*
 * Geometry, rebar and dialog helpers for a Revit add-in, all static and sharing only the two
 * tolerance constants plus the document and application reached through the CRevitMgr singleton.
 * Curve chains come in from model curves or face sections, are linked end to start by
 * GetLinkedCurves, fitted into lines and arcs by ChangeToArcOrLine, then trimmed, extended or
 * offset, with OffsetChain and its COffsetSegment pieces doing the offsetting. Every lookup by
 * position along a chain goes through FindCurveOnChain, which turns a fraction or a length into
 * one curve and a normalized parameter on it. GetCurvesSuitRebar, IsValidCurves and
 * ModifyRebarConstraint turn those chains into input for rebar creation. ModifyRebarConstraint
 * moves elements without opening a transaction of its own, whereas SetModelCurvePinned opens and
 * commits one itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.CommonClasses;
using RevitMgr;
using RevitLog;

namespace CommonToolUnit
{
    /// <summary>
    /// 几何、钢筋和界面的公共工具。曲线长度都是英尺，带 bMM 的参数按毫米计。
    /// Chains are lists of curves joined end to start; "normalized" chain parameters are fractions
    /// of the whole chain length, raw ones are lengths along it.
    /// </summary>
    public static class CommonTools
    {
        #region 变量定义
        /// <summary>
        /// 点、长度和角度的比较容差
        /// </summary>
        private const double m_dbTolerance = 1e-6;
        /// <summary>
        /// 拟合圆弧、直线时点的容差
        /// </summary>
        private const double m_dbFitTolerance = 1e-4;
        #endregion

        #region 曲线的基本计算
        /// <summary>
        /// 两点距离
        /// </summary>
        public static double FindDistance(XYZ xyzFrom, XYZ xyzTo)
        {
            return xyzFrom.DistanceTo(xyzTo);
        }

        /// <summary>
        /// 由起点指向终点的单位向量
        /// </summary>
        public static XYZ FindDirection(XYZ xyzFrom, XYZ xyzTo)
        {
            return (xyzTo - xyzFrom).Normalize();
        }

        /// <summary>
        /// 两个向量是否平行（同向或反向）
        /// </summary>
        public static bool IsParallel(XYZ xyzFirst, XYZ xyzSecond)
        {
            // A near-zero vector has no direction, so it is reported as parallel to nothing rather
            // than to everything.
            if (xyzFirst.GetLength() < m_dbTolerance || xyzSecond.GetLength() < m_dbTolerance)
            {
                return false;
            }
            // AngleTo gives an angle in [0, π], so parallel means within tolerance of 0 (same way)
            // or of π (opposite way).
            double dbAngle = xyzFirst.AngleTo(xyzSecond);
            return dbAngle < m_dbTolerance || Math.PI - dbAngle < m_dbTolerance;
        }

        /// <summary>
        /// 点是否已在列表中
        /// </summary>
        public static bool IsXYZExisted(XYZ xyzPoint, List<XYZ> listPoints, double dbTolerance)
        {
            // Linear scan; a match needs a distance strictly below dbTolerance, and de-duplicating
            // a list with this check costs quadratic time in the point count.
            foreach (XYZ xyz in listPoints)
            {
                if (xyz.DistanceTo(xyzPoint) < dbTolerance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 曲线在归一化参数处的单位切线
        /// </summary>
        public static XYZ GetDirection(Curve curve, double dbParam)
        {
            if (null == curve)
            {
                return null;
            }
            Line line = curve as Line;
            // A bound line has the same tangent everywhere, so the parameter is ignored; unbound
            // lines fall through to the derivative like any other curve.
            if (null != line && line.IsBound)
            {
                return (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
            }
            // With normalized set to true the parameter is a fraction of the curve's range (0 at
            // the start, 1 at the end); BasisX is the first derivative, whose length is the
            // parameter speed, hence the Normalize.
            return curve.ComputeDerivatives(dbParam, true).BasisX.Normalize();
        }

        /// <summary>
        /// 曲线在点的投影处的单位切线
        /// </summary>
        public static XYZ GetDirection(Curve curve, XYZ xyzPoint)
        {
            if (null == curve || null == xyzPoint)
            {
                return null;
            }
            // Project finds the closest point on the curve; its raw parameter is then mapped into
            // the normalized range so the overload above can be reused.
            IntersectionResult ir = curve.Project(xyzPoint);
            // A failed projection gives null rather than a direction.
            if (null == ir)
            {
                return null;
            }
            double dbStart = curve.GetEndParameter(0);
            double dbEnd = curve.GetEndParameter(1);
            // Raw parameter to fraction: a curve running from parameter 2 to 6 with a projection
            // at 3 gives (3 - 2) / (6 - 2) = 0.25.
            return GetDirection(curve, (ir.Parameter - dbStart) / (dbEnd - dbStart));
        }

        /// <summary>
        /// 曲线链在参数处的单位切线，normalized 为 true 时参数是总长的比例，否则是长度
        /// </summary>
        public static XYZ GetDirection(IList<Curve> listCurves, double dbParam, bool bNormalized = true)
        {
            Curve curve = null;
            double dbLocal = 0;
            // A null or empty chain, or a position off either end by more than m_dbTolerance,
            // makes FindCurveOnChain fail, and null is returned.
            if (!FindCurveOnChain(listCurves, dbParam, bNormalized, out curve, out dbLocal))
            {
                return null;
            }
            // dbLocal is already normalized to the found curve, so the single-curve overload
            // handles lines and other curves the same way as above.
            return GetDirection(curve, dbLocal);
        }

        /// <summary>
        /// 曲线链在参数处的点，normalized 为 true 时参数是总长的比例，否则是长度
        /// </summary>
        public static XYZ Evaluate(IList<Curve> listCurves, double dbParam, bool bNormalized = true)
        {
            Curve curve = null;
            double dbLocal = 0;
            // Same lookup as GetDirection; positions beyond the chain give null instead of a
            // clamped end point.
            if (!FindCurveOnChain(listCurves, dbParam, bNormalized, out curve, out dbLocal))
            {
                return null;
            }
            // The local value is passed as a normalized parameter; on lines and arcs that equals
            // the fraction of the curve's length.
            return curve.Evaluate(dbLocal, true);
        }

        /// <summary>
        /// 曲线链总长，bMM 为 true 时返回毫米
        /// </summary>
        public static double GetLength(IList<Curve> listCurves, bool bMM = false)
        {
            double dbLength = 0;
            // A null list and an empty list both give 0.
            if (null == listCurves)
            {
                return dbLength;
            }
            foreach (Curve curve in listCurves)
            {
                dbLength += curve.Length;
            }
            if (bMM)
            {
                // Dividing by the millimetre-to-feet factor turns feet into millimetres;
                // GetDivededPts multiplies by the same factor for the opposite conversion.
                dbLength /= CCommonFunc.sc_fMMToFeet;
            }
            return dbLength;
        }

        /// <summary>
        /// 曲线链上离点最近的投影点
        /// </summary>
        public static XYZ Project(IList<Curve> listCurves, XYZ xyzPoint)
        {
            IntersectionResult irMin = null;
            if (null == listCurves || null == xyzPoint)
            {
                return null;
            }
            foreach (Curve curve in listCurves)
            {
                IntersectionResult ir = curve.Project(xyzPoint);
                // Each curve is projected on its own and the smallest Distance wins; with a tie
                // the earlier curve stays because the comparison is strict, and curves that fail
                // to project are skipped.
                if (null != ir && (null == irMin || ir.Distance < irMin.Distance))
                {
                    irMin = ir;
                }
            }
            // Null when the list is empty or no curve could project the point.
            return null == irMin ? null : irMin.XYZPoint;
        }

        /// <summary>
        /// 曲线链上离平面最近的点
        /// </summary>
        public static XYZ GetClosedPoint(IList<Curve> listCurves, PlanarFace face)
        {
            if (null == listCurves || null == face)
            {
                return null;
            }
            // Distances are measured to the unbounded plane through face.Origin, not to the
            // bounded face.
            XYZ xyzNormal = face.FaceNormal.Normalize();
            XYZ xyzClosed = null;
            double dbMin = double.MaxValue;
            foreach (Curve curve in listCurves)
            {
                // Only tessellation points are compared, so the result is the nearest sampled
                // vertex, not an exact closest point; a line contributes only its two ends.
                foreach (XYZ xyz in curve.Tessellate())
                {
                    double dbDis = Math.Abs((xyz - face.Origin).DotProduct(xyzNormal));
                    // Strict comparison keeps the first of equally distant points.
                    if (dbDis < dbMin)
                    {
                        dbMin = dbDis;
                        xyzClosed = xyz;
                    }
                }
            }
            return xyzClosed;
        }

        /// <summary>
        /// 起点、方向和长度构造直线
        /// </summary>
        public static Curve CreateLine(XYZ xyzStart, XYZ xyzDirection, double dbLength)
        {
            // A negative length puts the end behind the start; Line.CreateBound rejects lines
            // shorter than the application's short-curve tolerance.
            return Line.CreateBound(xyzStart, xyzStart + xyzDirection.Normalize() * dbLength);
        }

        /// <summary>
        /// 点集中距离最远的两点构成的直线，方向按点的先后
        /// </summary>
        public static Curve GetMaxLengthLine(IList<XYZ> listPoints)
        {
            int iFirst = -1;
            int iSecond = -1;
            double dbMax = 0;
            // Checks every pair with i < j, so the returned line runs from the earlier point in
            // the list to the later one.
            for (int i = 0; i < listPoints.Count; i++)
            {
                for (int j = i + 1; j < listPoints.Count; j++)
                {
                    double dbDis = listPoints[i].DistanceTo(listPoints[j]);
                    if (dbDis > dbMax)
                    {
                        dbMax = dbDis;
                        iFirst = i;
                        iSecond = j;
                    }
                }
            }
            // Null for fewer than two points, and when all points lie within the short-curve
            // tolerance of each other, where CreateBound could not make a line.
            if (iFirst < 0 || dbMax < ShortCurveTolerance())
            {
                return null;
            }
            return Line.CreateBound(listPoints[iFirst], listPoints[iSecond]);
        }

        /// <summary>
        /// 一条线的法向：与线垂直、最接近竖直的方向，作为 CreateOffset 的参考向量时线在水平方向偏移
        /// </summary>
        public static XYZ GetCurveNormal(Line line)
        {
            XYZ xyzDir = (line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
            // A vertical line has no component of Z perpendicular to it, so X is used as the
            // reference instead.
            XYZ xyzRef = IsParallel(xyzDir, XYZ.BasisZ) ? XYZ.BasisX : XYZ.BasisZ;
            // The double cross product removes the part of the reference along the line; e.g. a
            // line along (1,0,1)/√2 with Z as reference gives (-1,0,1)/√2.
            return xyzDir.CrossProduct(xyzRef).CrossProduct(xyzDir).Normalize();
        }

        /// <summary>
        /// 两条曲线中间的曲线，第二条曲线按与第一条同向对齐
        /// </summary>
        public static Curve GetMidCurve(Curve curveFirst, Curve curveSecond)
        {
            if (null == curveFirst || null == curveSecond)
            {
                return null;
            }
            // When the first curve's start is nearer the second curve's end than its start, the
            // two run opposite ways, so the second is reversed before ends are paired.
            if (curveFirst.GetEndPoint(0).DistanceTo(curveSecond.GetEndPoint(1)) < curveFirst.GetEndPoint(0).DistanceTo(curveSecond.GetEndPoint(0)))
            {
                curveSecond = curveSecond.CreateReversed();
            }
            XYZ xyzStart = (curveFirst.GetEndPoint(0) + curveSecond.GetEndPoint(0)) / 2;
            XYZ xyzEnd = (curveFirst.GetEndPoint(1) + curveSecond.GetEndPoint(1)) / 2;
            // Both middles come from normalized parameter 0.5, so the third point is the average
            // of the two curve midpoints.
            XYZ xyzMid = (curveFirst.Evaluate(0.5, true) + curveSecond.Evaluate(0.5, true)) / 2;
            Line lineChord = Line.CreateBound(xyzStart, xyzEnd);
            IntersectionResult ir = lineChord.Project(xyzMid);
            // Two lines always give the chord; other pairs also give the chord when the averaged
            // midpoint lies within fit tolerance of it, since three nearly collinear points cannot
            // define an arc.
            if ((curveFirst is Line && curveSecond is Line) || (null != ir && ir.Distance < m_dbFitTolerance))
            {
                return lineChord;
            }
            // For two concentric arcs covering the same angles, this three-point arc lies on the
            // circle of the average radius.
            return Arc.Create(xyzStart, xyzEnd, xyzMid);
        }

        /// <summary>
        /// 曲线链反向：顺序倒置，每条曲线也反向
        /// </summary>
        public static IList<Curve> GetReversedCurves(IList<Curve> listCurves)
        {
            List<Curve> listReversed = new List<Curve>();
            // Walking backwards and reversing each curve keeps the chain joined: the last curve's
            // end becomes the new first curve's start.
            for (int i = listCurves.Count - 1; i >= 0; i--)
            {
                listReversed.Add(listCurves[i].CreateReversed());
            }
            return listReversed;
        }

        /// <summary>
        /// 模型线的几何曲线
        /// </summary>
        public static IList<Curve> GetCurvesFromModelCurves(ModelCurveArray arrModelCurves)
        {
            if (null == arrModelCurves)
            {
                return null;
            }
            List<Curve> listCurves = new List<Curve>();
            foreach (ModelCurve modelCurve in arrModelCurves)
            {
                // Null model curves and ones without a geometry curve are skipped, so the result
                // can be shorter than the array.
                if (null != modelCurve && null != modelCurve.GeometryCurve)
                {
                    listCurves.Add(modelCurve.GeometryCurve);
                }
            }
            return listCurves;
        }
        #endregion

        #region 曲线的变换、裁剪与延伸
        /// <summary>
        /// 曲线沿方向平移一段距离
        /// </summary>
        public static Curve CreateOffsetCurveByTransform(Curve curve, double dbDistance, XYZ xyzDirection)
        {
            // GetMoveVector gives a zero vector for a null or near-zero direction, and the curve
            // is then copied unmoved.
            return curve.CreateTransformed(Transform.CreateTranslation(GetMoveVector(dbDistance, xyzDirection)));
        }

        /// <summary>
        /// 曲线组沿方向平移一段距离，返回 List
        /// </summary>
        public static IList<Curve> CreateCurvesViaTransform(IList<Curve> listCurves, double dbDistance, XYZ xyzDirection)
        {
            // One translation is built once and applied to every curve; the input list is left as
            // it is.
            Transform trans = Transform.CreateTranslation(GetMoveVector(dbDistance, xyzDirection));
            List<Curve> listMoved = new List<Curve>();
            foreach (Curve curve in listCurves)
            {
                listMoved.Add(curve.CreateTransformed(trans));
            }
            return listMoved;
        }

        /// <summary>
        /// 按 Curve.CreateOffset 的语义偏移：点移动 dbDistance * (切线 × 参考向量)
        /// </summary>
        public static Curve CreateOffsetCurve(Curve curve, double dbDistance, XYZ xyzReference)
        {
            // Only lines and arcs go through COffsetSegment; any other curve type uses Revit's
            // CreateOffset with the same reference vector.
            if (!(curve is Line) && !(curve is Arc))
            {
                return curve.CreateOffset(dbDistance, xyzReference);
            }
            // A line moves by dbDistance along tangent × reference; an arc changes its radius
            // instead. Null means the arc radius would fall below the short-curve tolerance.
            COffsetSegment segment = COffsetSegment.Create(curve, dbDistance, xyzReference);
            if (null == segment)
            {
                return null;
            }
            // Rebuilding from the segment's own ends can still give null when CreateCurve finds
            // the piece too short or reversed.
            return segment.CreateCurve(segment.m_xyzStart, segment.m_xyzEnd);
        }

        /// <summary>
        /// 按长度裁剪曲线，保留从起点量起 dbStart 到 dbEnd 的部分
        /// </summary>
        public static Curve TrimByParam(Curve curve, double dbStart, double dbEnd)
        {
            if (null == curve)
            {
                return null;
            }
            double dbLength = curve.Length;
            // Requested lengths are clamped to the curve: on a 10 ft curve, -2 to 12 becomes 0 to
            // 10, the whole curve.
            dbStart = Math.Max(0, dbStart);
            dbEnd = Math.Min(dbLength, dbEnd);
            // Ranges shorter than the short-curve tolerance, including reversed ones where dbEnd
            // is below dbStart, give null.
            if (dbEnd - dbStart < ShortCurveTolerance())
            {
                return null;
            }
            // Length fractions serve as normalized parameters, which is exact for lines and arcs.
            XYZ xyzStart = curve.Evaluate(dbStart / dbLength, true);
            XYZ xyzEnd = curve.Evaluate(dbEnd / dbLength, true);
            if (curve is Line)
            {
                return Line.CreateBound(xyzStart, xyzEnd);
            }
            if (curve is Arc)
            {
                // The arc through both trimmed ends and the point at the middle length stays on
                // the same circle and keeps its direction.
                return Arc.Create(xyzStart, xyzEnd, curve.Evaluate((dbStart + dbEnd) / 2 / dbLength, true));
            }
            // 其他曲线的参数按比例换算
            double dbParam0 = curve.GetEndParameter(0);
            double dbParam1 = curve.GetEndParameter(1);
            // MakeBound changes the curve it is called on, so it is applied to a clone and the
            // input curve is left intact.
            Curve curveTrim = curve.Clone();
            curveTrim.MakeBound(dbParam0 + (dbParam1 - dbParam0) * dbStart / dbLength, dbParam0 + (dbParam1 - dbParam0) * dbEnd / dbLength);
            return curveTrim;
        }

        /// <summary>
        /// 按长度裁剪曲线链，保留从链起点量起 dbStart 到 dbEnd 的部分
        /// </summary>
        public static IList<Curve> TrimByParam(IList<Curve> listCurves, double dbStart, double dbEnd)
        {
            // Null for a null or empty chain, or for a range shorter than the short-curve
            // tolerance.
            if (null == listCurves || listCurves.Count == 0 || dbEnd - dbStart < ShortCurveTolerance())
            {
                return null;
            }
            List<Curve> listTrimmed = new List<Curve>();
            // Running length of the chain up to the current curve, so each curve's span is
            // [dbCurveStart, dbCurveStart + length].
            double dbCurveStart = 0;
            foreach (Curve curve in listCurves)
            {
                double dbLength = curve.Length;
                double dbFrom = Math.Max(dbStart, dbCurveStart);
                // Overlap of the request with this curve's span. Example: curves of 3, 4 and 5 ft
                // trimmed to 2..8 keep 2..3 of the first, all of the second and 0..1 of the third.
                double dbTo = Math.Min(dbEnd, dbCurveStart + dbLength);
                // Overlaps shorter than the short-curve tolerance, including none at all, drop
                // that curve.
                if (dbTo - dbFrom >= ShortCurveTolerance())
                {
                    // A curve covered end to end is reused as is, with no rebuild.
                    if (dbFrom - dbCurveStart < m_dbTolerance && dbCurveStart + dbLength - dbTo < m_dbTolerance)
                    {
                        listTrimmed.Add(curve);
                    }
                    else
                    {
                        // Local limits are the overlap shifted by the curve's start on the chain.
                        Curve curveTrim = TrimByParam(curve, dbFrom - dbCurveStart, dbTo - dbCurveStart);
                        if (null != curveTrim)
                        {
                            listTrimmed.Add(curveTrim);
                        }
                    }
                }
                dbCurveStart += dbLength;
            }
            // Null, not an empty list, when nothing is left.
            return listTrimmed.Count == 0 ? null : listTrimmed;
        }

        /// <summary>
        /// 曲线链的起点、终点延伸（正值）或缩短（负值）；直线沿切线、圆弧沿原圆延伸
        /// </summary>
        public static IList<Curve> ExtendCurves(IList<Curve> listCurves, double dbStartExtend, double dbEndExtend)
        {
            List<Curve> listExtended = new List<Curve>();
            if (null == listCurves || listCurves.Count == 0)
            {
                // Returns an empty list rather than null for a null or empty chain.
                return listExtended;
            }
            // Copies the list so that replacing its first or last curve leaves the caller's list
            // untouched.
            listExtended.AddRange(listCurves);
            if (dbStartExtend > m_dbTolerance)
            {
                // ExtendCurve returns any curve that is neither line nor arc unchanged.
                listExtended[0] = ExtendCurve(listExtended[0], dbStartExtend, 0);
            }
            if (dbEndExtend > m_dbTolerance)
            {
                listExtended[listExtended.Count - 1] = ExtendCurve(listExtended[listExtended.Count - 1], dbEndExtend, 1);
            }
            // Negative amounts become trims measured from each chain end.
            double dbTrimStart = dbStartExtend < -m_dbTolerance ? -dbStartExtend : 0;
            double dbTrimEnd = dbEndExtend < -m_dbTolerance ? -dbEndExtend : 0;
            if (dbTrimStart > 0 || dbTrimEnd > 0)
            {
                // Extension runs before trimming. Example: a 10 ft chain with start -2 and end +3
                // grows to 13 ft, then keeps 2..13, giving 11 ft.
                IList<Curve> listTrimmed = TrimByParam(listExtended, dbTrimStart, GetLength(listExtended) - dbTrimEnd);
                // When the trims would remove the whole chain, TrimByParam gives null and the
                // chain is returned untrimmed.
                if (null != listTrimmed)
                {
                    return listTrimmed;
                }
            }
            return listExtended;
        }

        /// <summary>
        /// 曲线拆成直线和圆弧：直线、圆弧原样返回，其他曲线按细分点拟合
        /// </summary>
        public static IList<Curve> ChangeToArcOrLine(Curve curve)
        {
            if (curve is Line || curve is Arc)
            {
                return new List<Curve>() { curve };
            }
            // Tessellation points of other curve types are fitted, so the result only approximates
            // such curves.
            return ChangeToArcOrLine(curve.Tessellate());
        }

        /// <summary>
        /// 点列拟合为首尾相连的直线和圆弧：共线的点合成一条直线，在同一圆上的点合成一段圆弧
        /// </summary>
        public static IList<Curve> ChangeToArcOrLine(IList<XYZ> listPoints)
        {
            List<Curve> listCurves = new List<Curve>();
            List<XYZ> listPts = new List<XYZ>();
            foreach (XYZ xyz in listPoints)
            {
                // Null points and points closer than the short-curve tolerance to the last kept
                // point are dropped, so no line or arc gets two coincident points.
                if (null != xyz && (listPts.Count == 0 || listPts[listPts.Count - 1].DistanceTo(xyz) > ShortCurveTolerance()))
                {
                    listPts.Add(xyz);
                }
            }
            int i = 0;
            while (i < listPts.Count - 1)
            {
                // 直线：尽量包含后续共线的点
                int j = i + 1;
                // Grows the line from point i while every point up to j + 1 lies on the line
                // through i and j + 1, in order.
                while (j + 1 < listPts.Count && IsPointsOnLine(listPts, i, j + 1))
                {
                    j++;
                }
                // A line is taken when it covers three or more points, or when fewer than three
                // points remain so no arc can form; two points alone otherwise give way to an arc
                // attempt.
                if (j > i + 1 || i + 2 >= listPts.Count)
                {
                    listCurves.Add(Line.CreateBound(listPts[i], listPts[j]));
                    i = j;
                    continue;
                }
                // 圆弧：三点定圆，包含后续同圆、同向且不超过一整圈的点
                int k = i + 2;
                // The circle is fixed by points i, i+1 and i+2, so an arc always covers at least
                // three points; further points join while they stay on that circle turning the
                // same way.
                while (k + 1 < listPts.Count && IsPointsOnArc(listPts, i, k + 1))
                {
                    k++;
                }
                // Middle point index (i + k + 1) / 2 uses integer division: for i = 0, k = 2 it is
                // point 1, for i = 0, k = 4 it is point 2.
                listCurves.Add(Arc.Create(listPts[i], listPts[k], listPts[(i + k + 1) / 2]));
                // The next line or arc starts at this arc's last point, so the pieces stay joined
                // end to start.
                i = k;
            }
            return listCurves;
        }

        /// <summary>
        /// 曲线分成首尾相连的曲线链，每条链从剩余的第一条曲线开始并保持其方向
        /// </summary>
        public static IList<IList<Curve>> GetLinkedCurves(IList<Curve> listCurves)
        {
            IList<IList<Curve>> listLinked = new List<IList<Curve>>();
            if (null == listCurves)
            {
                return listLinked;
            }
            // A working copy without nulls, so removing linked curves leaves the input list alone.
            List<Curve> listLeft = new List<Curve>();
            foreach (Curve curve in listCurves)
            {
                if (null != curve)
                {
                    listLeft.Add(curve);
                }
            }
            while (listLeft.Count > 0)
            {
                // Each chain is seeded by the first curve still left, and that curve keeps its
                // direction.
                List<Curve> listChain = new List<Curve>() { listLeft[0] };
                listLeft.RemoveAt(0);
                // 先向终点方向延续，再向起点方向延续
                bool bFound = true;
                // Growth stops when no remaining curve touches the chain end or when the chain has
                // closed on itself.
                while (bFound && !IsClosedChain(listChain))
                {
                    bFound = false;
                    XYZ xyzEnd = listChain[listChain.Count - 1].GetEndPoint(1);
                    for (int i = 0; i < listLeft.Count; i++)
                    {
                        Curve curve = listLeft[i];
                        if (curve.GetEndPoint(0).DistanceTo(xyzEnd) < m_dbFitTolerance)
                        {
                            listChain.Add(curve);
                        }
                        else if (curve.GetEndPoint(1).DistanceTo(xyzEnd) < m_dbFitTolerance)
                        {
                            // A curve touching by its end is reversed so the chain runs
                            // continuously end to start.
                            listChain.Add(curve.CreateReversed());
                        }
                        else
                        {
                            continue;
                        }
                        listLeft.RemoveAt(i);
                        bFound = true;
                        // After a removal the scan restarts, since indices have shifted and the
                        // chain end has moved.
                        break;
                    }
                }
                bFound = true;
                // Backward growth mirrors forward growth: curves ending at the chain start are
                // inserted in front, and ones starting there are reversed first.
                while (bFound && !IsClosedChain(listChain))
                {
                    bFound = false;
                    XYZ xyzStart = listChain[0].GetEndPoint(0);
                    for (int i = 0; i < listLeft.Count; i++)
                    {
                        Curve curve = listLeft[i];
                        if (curve.GetEndPoint(1).DistanceTo(xyzStart) < m_dbFitTolerance)
                        {
                            listChain.Insert(0, curve);
                        }
                        else if (curve.GetEndPoint(0).DistanceTo(xyzStart) < m_dbFitTolerance)
                        {
                            listChain.Insert(0, curve.CreateReversed());
                        }
                        else
                        {
                            continue;
                        }
                        listLeft.RemoveAt(i);
                        bFound = true;
                        break;
                    }
                }
                // Example: [B 1→2, A 0→1, C 3→2] gives one chain A, B, reversed C, running from 0
                // to 3.
                listLinked.Add(listChain);
            }
            return listLinked;
        }

        /// <summary>
        /// 曲线链分成连续直线段组和单个圆弧组，闭合链首尾的直线组合并
        /// </summary>
        public static IList<IList<Curve>> GetArcLineSeparated(IList<Curve> listCurves)
        {
            List<IList<Curve>> listSeparated = new List<IList<Curve>>();
            List<Curve> listLines = null;
            foreach (Curve curve in listCurves)
            {
                // Only Arc curves stand alone; lines and any other curve types gather into runs of
                // consecutive curves.
                if (curve is Arc)
                {
                    if (null != listLines)
                    {
                        listSeparated.Add(listLines);
                        listLines = null;
                    }
                    listSeparated.Add(new List<Curve>() { curve });
                }
                else
                {
                    if (null == listLines)
                    {
                        listLines = new List<Curve>();
                    }
                    listLines.Add(curve);
                }
            }
            if (null != listLines)
            {
                listSeparated.Add(listLines);
            }
            int iLast = listSeparated.Count - 1;
            // With at least two groups on a closed chain whose first and last groups are both
            // runs, the runs meet across the closing joint and are merged into one.
            if (iLast > 0 && IsClosedChain(listCurves) && !(listSeparated[0][0] is Arc) && !(listSeparated[iLast][0] is Arc))
            {
                // The last run goes in front of the first one to keep chain order: closed L1, A,
                // L2, L3 becomes [L2, L3, L1] and [A].
                List<Curve> listMerged = new List<Curve>(listSeparated[iLast]);
                listMerged.AddRange(listSeparated[0]);
                listSeparated[0] = listMerged;
                listSeparated.RemoveAt(iLast);
            }
            return listSeparated;
        }

        /// <summary>
        /// 沿曲线链按间距取点，起点偏移 dbStartOffset，终点留 dbEndOffset；bMM 为 true 时这些值按毫米计。
        /// 闭合链末点与首点重合时不重复取点
        /// </summary>
        public static IList<XYZ> GetDivededPts(IList<Curve> listCurves, double dbSpacing, bool bMM, double dbStartOffset, double dbEndOffset)
        {
            List<XYZ> listPts = new List<XYZ>();
            if (bMM)
            {
                // Conversion happens before the guard, so the spacing check below is always in
                // feet.
                dbSpacing *= CCommonFunc.sc_fMMToFeet;
                dbStartOffset *= CCommonFunc.sc_fMMToFeet;
                dbEndOffset *= CCommonFunc.sc_fMMToFeet;
            }
            // A zero or near-zero spacing returns an empty list rather than looping forever.
            if (null == listCurves || listCurves.Count == 0 || dbSpacing < m_dbTolerance)
            {
                return listPts;
            }
            double dbLength = GetLength(listCurves);
            // Slack of m_dbTolerance lets a point exactly at length minus end offset count.
            // Example: length 10, spacing 3, offsets 1 and 0 give positions 1, 4, 7 and 10.
            for (double dbParam = dbStartOffset; dbParam <= dbLength - dbEndOffset + m_dbTolerance; dbParam += dbSpacing)
            {
                // Math.Min keeps a last position that is over the length by at most the slack on
                // the chain.
                XYZ xyz = Evaluate(listCurves, Math.Min(dbParam, dbLength), false);
                // Positions before the chain start (negative start offset) give null and are
                // skipped; on a closed chain a point landing back on the first point is skipped
                // too.
                if (null == xyz || (listPts.Count > 0 && IsClosedChain(listCurves) && xyz.DistanceTo(listPts[0]) < m_dbFitTolerance))
                {
                    continue;
                }
                listPts.Add(xyz);
            }
            return listPts;
        }
        #endregion

        #region 曲线链的偏移
        /// <summary>
        /// 闭合轮廓向内偏移 dbOffset（负值向外），曲线方向和顺序不变
        /// </summary>
        public static IList<Curve> CreateCurvesViaOffset(IList<Curve> listCurves, double dbOffset, XYZ xyzNormal)
        {
            // Normalizing here lets GetSignedArea and OffsetChain treat the normal's length as
            // one.
            XYZ xyzNorm = xyzNormal.Normalize();
            // 绕法向逆时针的轮廓，内侧在左边，右侧偏移取负值
            double dbRight = GetSignedArea(listCurves, xyzNorm) > 0 ? -dbOffset : dbOffset;
            // Positive dbOffset goes inward for either winding: a counter-clockwise loop has its
            // inside on the left, so its right-hand offset is negated. IsClosedChain decides
            // whether the closing joint is joined too.
            return OffsetChain(listCurves, dbRight, xyzNorm, IsClosedChain(listCurves));
        }

        /// <summary>
        /// 曲线链偏移后填入 listResult：正值偏向曲线凸出的一侧（远离弦线或闭合轮廓的内部），负值偏向凹侧；
        /// 直线链按 Revit 的右侧（切线 × 法向）处理
        /// </summary>
        public static void GetOffsetPoly(IList<Curve> listCurves, double dbOffset, XYZ xyzNormal, IList<Curve> listResult)
        {
            // Cleared first, so the result holds only this call's curves, and stays empty for a
            // null or empty chain.
            listResult.Clear();
            if (null == listCurves || listCurves.Count == 0)
            {
                return;
            }
            XYZ xyzNorm = xyzNormal.Normalize();
            // Chains with no bulge (straight or symmetric) keep the sign, so positive means the
            // right side, tangent × normal.
            double dbRight = dbOffset;
            // For a loop the right side is outside when it is counter-clockwise, so a positive
            // offset moves away from the inside either way.
            if (IsClosedChain(listCurves))
            {
                // 逆时针轮廓的右侧是外侧
                dbRight = GetSignedArea(listCurves, xyzNorm) > 0 ? dbOffset : -dbOffset;
            }
            else
            {
                // GetBulge points from the chord midpoint toward the chain midpoint; null when the
                // chain is nearly straight.
                XYZ xyzBulge = GetBulge(listCurves, xyzNorm);
                if (null != xyzBulge)
                {
                    XYZ xyzRight = GetDirection(listCurves, 0.5, true).CrossProduct(xyzNorm);
                    // Example: an arc from (-1,0) through (0,1) to (1,0) with normal Z has tangent
                    // (1,0,0) at its middle and right side (0,-1,0), against the bulge (0,1,0), so
                    // the sign flips and positive offsets move toward +Y.
                    dbRight = xyzRight.DotProduct(xyzBulge) > 0 ? dbOffset : -dbOffset;
                }
            }
            foreach (Curve curve in OffsetChain(listCurves, dbRight, xyzNorm, IsClosedChain(listCurves)))
            {
                listResult.Add(curve);
            }
        }

        /// <summary>
        /// 两组曲线中位于另一组凸侧的一组为外侧，另一组为内侧；都是直线时较长的为外侧
        /// </summary>
        public static bool GetOutINCurves(IList<IList<Curve>> listlistCurves, out IList<Curve> listOut, out IList<Curve> listIn)
        {
            listOut = new List<Curve>();
            listIn = new List<Curve>();
            // Needs two non-empty groups; any groups past the second are ignored.
            if (null == listlistCurves || listlistCurves.Count < 2 || listlistCurves[0].Count == 0 || listlistCurves[1].Count == 0)
            {
                return false;
            }
            IList<Curve> listFirst = listlistCurves[0];
            IList<Curve> listSecond = listlistCurves[1];
            // Default used when no plane or bulge can be found: the longer group is the outer one.
            bool bSecondOut = GetLength(listSecond) > GetLength(listFirst);
            // The shared plane normal comes from an arc of the first group, or else from endpoints
            // off the first group's starting direction; null when everything is collinear.
            XYZ xyzNormal = GetChainNormal(listFirst, listSecond);
            if (null != xyzNormal)
            {
                XYZ xyzBulge = GetBulge(listFirst, xyzNormal);
                if (null != xyzBulge)
                {
                    XYZ xyzMid = Evaluate(listSecond, 0.5, true);
                    // When the first group bulges, the second is outside if its midpoint lies on
                    // the bulge side. Example: concentric arcs of radius 1 and 2 bulging toward +Y
                    // give (0,2) - (0,1) along the bulge, so the radius-2 group is outer.
                    bSecondOut = (xyzMid - Project(listFirst, xyzMid)).DotProduct(xyzBulge) > 0;
                }
                else if (null != (xyzBulge = GetBulge(listSecond, xyzNormal)))
                {
                    XYZ xyzMid = Evaluate(listFirst, 0.5, true);
                    // Otherwise, when only the second group bulges, the second is outside if the
                    // first group's midpoint lies on its concave side.
                    bSecondOut = (xyzMid - Project(listSecond, xyzMid)).DotProduct(xyzBulge) < 0;
                }
            }
            listOut = bSecondOut ? listSecond : listFirst;
            listIn = bSecondOut ? listFirst : listSecond;
            return true;
        }
        #endregion

        #region 面的计算
        /// <summary>
        /// 构件几何(及其参照取得的面、边)到模型坐标的变换：族实例取其变换；被剪切后几何已是自身的(模型坐标)，与其他构件一样为单位变换
        /// </summary>
        public static Transform GetElementTransform(Element element)
        {
            FamilyInstance familyInstance = element as FamilyInstance;
            if (null != familyInstance)
            {
                // Geometry fetched with default Options; any GeometryInstance means it is still
                // given in family coordinates, and a null geometry also takes the instance
                // transform.
                GeometryElement geom = familyInstance.get_Geometry(new Options());
                if (null == geom || geom.OfType<GeometryInstance>().Any())
                {
                    return familyInstance.GetTransform();
                }
            }
            // Every element that is not a family instance, and a family instance whose geometry
            // has no GeometryInstance, gets the identity transform.
            return Transform.Identity;
        }

        /// <summary>
        /// 边界环的中点：边界细分点包围盒的中心
        /// </summary>
        public static XYZ FindMiddlePointOnPlane(EdgeArray arrEdges)
        {
            List<XYZ> listPts = new List<XYZ>();
            foreach (Edge edge in arrEdges)
            {
                // Tessellated points of every edge are pooled, so curved edges add several points.
                listPts.AddRange(edge.AsCurve().Tessellate());
            }
            BoundingBoxXYZ box = GetBoundingBox(listPts);
            // The centre of the axis-aligned box, which can differ from the area centroid of an
            // irregular loop; null when there are no edges.
            return null == box ? null : (box.Min + box.Max) / 2;
        }

        /// <summary>
        /// 平面的包围盒（面自身坐标系）
        /// </summary>
        public static BoundingBoxXYZ GetGetBoundingBoxXYZ(PlanarFace face)
        {
            List<XYZ> listPts = new List<XYZ>();
            // Points from every loop, holes included, go into one box.
            foreach (EdgeArray arrEdges in face.EdgeLoops)
            {
                foreach (Edge edge in arrEdges)
                {
                    listPts.AddRange(edge.AsCurve().Tessellate());
                }
            }
            return GetBoundingBox(listPts);
        }

        /// <summary>
        /// 面在 UV 处的单位法向
        /// </summary>
        public static XYZ GetNormal(Face face, UV uv)
        {
            return face.ComputeNormal(uv).Normalize();
        }

        /// <summary>
        /// 面在 UV 处的单位法向，UV 为空时用 (u, v)
        /// </summary>
        public static XYZ GetNormal(Face face, UV uv, double dbU, double dbV)
        {
            // uv wins when given; the two numbers are used only when uv is null.
            return GetNormal(face, null == uv ? new UV(dbU, dbV) : uv);
        }

        /// <summary>
        /// 与给定边首尾相接的边（不含给定边和属于 face 的边）
        /// </summary>
        public static IList<Edge> GetNearestEdges(EdgeArrayArray arrEdgeLoops, Face face, Edge edge)
        {
            List<Edge> listEdges = new List<Edge>();
            Curve curveRef = edge.AsCurve();
            foreach (EdgeArray arrEdges in arrEdgeLoops)
            {
                foreach (Edge edgeItem in arrEdges)
                {
                    Curve curve = edgeItem.AsCurve();
                    // The given edge is skipped by matching both end points and the midpoint;
                    // edges whose midpoint lies on face are skipped, and a null face skips none.
                    if (IsSameCurve(curve, curveRef) || IsCurveOnFace(curve, face))
                    {
                        continue;
                    }
                    // Joined means any pair of end points coincides within fit tolerance, so edges
                    // from every loop can match.
                    if (IsCurvesTouched(curve, curveRef))
                    {
                        listEdges.Add(edgeItem);
                    }
                }
            }
            return listEdges;
        }

        /// <summary>
        /// 点所在的边两端相接的边；点在角点时取先遇到的那条边
        /// </summary>
        public static IList<Edge> GetNearestEdges(EdgeArrayArray arrEdgeLoops, XYZ xyzPoint)
        {
            Edge edgeOn = null;
            double dbMin = double.MaxValue;
            foreach (EdgeArray arrEdges in arrEdgeLoops)
            {
                foreach (Edge edgeItem in arrEdges)
                {
                    Curve curve = edgeItem.AsCurve();
                    // Edges whose curve cannot project the point are skipped.
                    IntersectionResult ir = curve.Project(xyzPoint);
                    if (null == ir)
                    {
                        continue;
                    }
                    // 点落在边的内部时优先
                    double dbDis = ir.Distance;
                    if (ir.XYZPoint.DistanceTo(curve.GetEndPoint(0)) < m_dbFitTolerance || ir.XYZPoint.DistanceTo(curve.GetEndPoint(1)) < m_dbFitTolerance)
                    {
                        // Projections that land on an end point get a small penalty, so an edge
                        // holding the point in its interior beats one that merely ends there; at a
                        // corner both are penalized and the first found stays.
                        dbDis += m_dbFitTolerance;
                    }
                    if (dbDis < dbMin)
                    {
                        dbMin = dbDis;
                        edgeOn = edgeItem;
                    }
                }
            }
            if (null == edgeOn)
            {
                // An empty list when no edge could project the point.
                return new List<Edge>();
            }
            // A null face turns off the face filter, leaving only the edge itself excluded.
            return GetNearestEdges(arrEdgeLoops, null, edgeOn);
        }

        /// <summary>
        /// 面与平面的交线
        /// </summary>
        public static bool Intersect(Face face, PlanarFace plane, out IList<Curve> listCurves)
        {
            // Uses the face's origin and normal as an unbounded cutting plane.
            return Intersect(face, plane.Origin, plane.FaceNormal, out listCurves);
        }

        /// <summary>
        /// 面与过 origin、法向为 normal 的平面的交线，按交线方向排序。
        /// 平面为直线段；曲面用交替投影求点，再拟合为直线、圆弧
        /// </summary>
        public static bool Intersect(Face face, XYZ xyzOrigin, XYZ xyzNormal, out IList<Curve> listCurves)
        {
            // The out list is never null, even when false is returned.
            listCurves = new List<Curve>();
            if (null == face || null == xyzOrigin || null == xyzNormal || xyzNormal.GetLength() < m_dbTolerance)
            {
                return false;
            }
            XYZ xyzNorm = xyzNormal.Normalize();
            PlanarFace planarFace = face as PlanarFace;
            // Points where the face boundary crosses the plane; the section consists of pieces
            // between consecutive crossings.
            List<XYZ> listCross = GetBoundaryCrossings(face, xyzOrigin, xyzNorm);
            // Fewer than two crossings cannot bound any segment.
            if (listCross.Count < 2)
            {
                return false;
            }
            // 交线方向：平面为两平面的交线方向，曲面取相距最远的两个交点
            XYZ xyzDir = null;
            if (null != planarFace)
            {
                // Two planes meet along the cross product of their normals; parallel planes give
                // no direction and no section.
                xyzDir = planarFace.FaceNormal.CrossProduct(xyzNorm);
                if (xyzDir.GetLength() < m_dbTolerance)
                {
                    return false;
                }
            }
            else
            {
                // A curved face has no single direction, so the line between the two farthest
                // crossings is used.
                Curve curveFar = GetMaxLengthLine(listCross);
                if (null == curveFar)
                {
                    return false;
                }
                xyzDir = curveFar.GetEndPoint(1) - curveFar.GetEndPoint(0);
            }
            xyzDir = xyzDir.Normalize();
            // Crossings are ordered by their projection on the section direction so that
            // neighbours in the list bound candidate pieces. Example: crossings at 0, 3, 5 and 8
            // give pieces 0–3, 3–5 and 5–8.
            listCross.Sort((a, b) => (a - xyzOrigin).DotProduct(xyzDir).CompareTo((b - xyzOrigin).DotProduct(xyzDir)));
            List<XYZ> listSection = null;
            for (int i = 0; i + 1 < listCross.Count; i++)
            {
                XYZ xyzStart = listCross[i];
                XYZ xyzEnd = listCross[i + 1];
                IList<XYZ> listPts = GetSectionPoints(face, xyzStart, xyzEnd, xyzOrigin, xyzNorm, null != planarFace);
                if (null == listPts)
                {
                    // 这一段在面外，前面连续的一段结束
                    AddSection(listCurves, listSection);
                    // A piece off the face, such as 3–5 across a hole, closes the current section,
                    // so separate pieces come out as separate runs of curves.
                    listSection = null;
                    continue;
                }
                if (null == listSection)
                {
                    // A new section begins with its own start point; later pieces add points after
                    // their first.
                    listSection = new List<XYZ>() { xyzStart };
                }
                // Index 0 repeats the previous piece's end, so it is skipped.
                for (int j = 1; j < listPts.Count; j++)
                {
                    listSection.Add(listPts[j]);
                }
            }
            // The last open section is fitted after the loop.
            AddSection(listCurves, listSection);
            // True only when at least one line or arc was produced.
            return listCurves.Count > 0;
        }
        #endregion

        #region 钢筋相关
        /// <summary>
        /// 构件能否作为钢筋主体
        /// </summary>
        public static bool IsValidRebarHost(Element element)
        {
            if (null == element)
            {
                return false;
            }
            RebarHostData hostData = RebarHostData.GetRebarHostData(element);
            // Null host data is read as not a host, the same as a host that reports invalid.
            return null != hostData && hostData.IsValidHost();
        }

        /// <summary>
        /// 构件的通用保护层厚度
        /// </summary>
        public static double GetCommonCoverDistance(Element host)
        {
            if (null == host)
            {
                // Zero for a null host.
                return 0;
            }
            return CRevitMgr.GetInstance.GetCoverDistance(host);
        }

        /// <summary>
        /// 构件某个面的保护层厚度，该面没有设置时取通用保护层
        /// </summary>
        public static double GetCoverDistance(Element host, Reference planarFaceRef)
        {
            if (null == host)
            {
                return 0;
            }
            RebarHostData hostData = RebarHostData.GetRebarHostData(host);
            if (null != hostData && null != planarFaceRef)
            {
                // A face without its own cover type falls back to the host's general cover.
                RebarCoverType coverType = hostData.GetCoverType(planarFaceRef);
                if (null != coverType)
                {
                    return coverType.CoverDistance;
                }
            }
            return GetCommonCoverDistance(host);
        }

        /// <summary>
        /// 钢筋弯折 dbAngle（偏转角）所需的最短边长：弯弧切线长，弯弧半径到钢筋中心线
        /// </summary>
        public static double GetMinAngleEdge(RebarBarType barType, double dbAngle)
        {
            // Bend radius measured to the bar centre line: half of bend diameter plus bar
            // diameter. Example: bend diameter 0.3 ft and bar 0.1 ft give 0.2 ft.
            double dbRadius = (barType.StandardBendDiameter + barType.BarDiameter) / 2;
            if (dbAngle >= Math.PI - m_dbTolerance)
            {
                // Near a full reversal tan(θ/2) grows without bound, so twice the radius is used
                // instead.
                return 2 * dbRadius;
            }
            // Tangent length r·tan(θ/2): with r = 0.2 ft, a 90° turn needs 0.2 ft and a 60° turn
            // about 0.115 ft on each side.
            return dbRadius * Math.Tan(Math.Abs(dbAngle) / 2);
        }

        /// <summary>
        /// 检查曲线链能否做成一根钢筋：返回第一条不合格曲线的序号，全部合格返回 -1。
        /// 不合格：过短、与前一条不相连、折回，或直线放不下两端弯弧的切线长
        /// </summary>
        public static int IsValidCurves(RebarBarType barType, IList<Curve> listCurves)
        {
            if (null == barType || null == listCurves || listCurves.Count == 0)
            {
                // Null inputs or an empty chain report index 0, so callers see the first curve as
                // bad.
                return 0;
            }
            for (int i = 0; i < listCurves.Count; i++)
            {
                Curve curve = listCurves[i];
                if (null == curve || curve.Length < ShortCurveTolerance())
                {
                    return i;
                }
                double dbNeeded = 0;
                if (i > 0)
                {
                    // Each curve must start within fit tolerance of the previous curve's end.
                    if (listCurves[i - 1].GetEndPoint(1).DistanceTo(curve.GetEndPoint(0)) > m_dbFitTolerance)
                    {
                        return i;
                    }
                    // The angle between the previous curve's end tangent and this curve's start
                    // tangent is the turn at the joint.
                    double dbAngle = GetDirection(listCurves[i - 1], 1).AngleTo(GetDirection(curve, 0));
                    // A turn of about π means the chain folds back on itself.
                    if (dbAngle >= Math.PI - m_dbTolerance)
                    {
                        return i;
                    }
                    // The length needed sums the tangent lengths of the bends at both ends of the
                    // curve.
                    dbNeeded += GetMinAngleEdge(barType, dbAngle);
                }
                if (i < listCurves.Count - 1)
                {
                    dbNeeded += GetMinAngleEdge(barType, GetDirection(curve, 1).AngleTo(GetDirection(listCurves[i + 1], 0)));
                }
                // Only lines are checked for room. Example: a 0.3 ft line between two 90° bends
                // with r = 0.2 ft needs 0.4 ft and is reported.
                if (curve is Line && curve.Length < dbNeeded - m_dbTolerance)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 把曲线整理成能建钢筋的曲线组及其平面法向：先连成首尾相接的链，再按共面拆分。
        /// 默认法向与组的平面法向平行时采用默认法向，否则取平面法向并与默认法向同侧；
        /// 单根直线取默认法向（与线垂直时），否则取与线垂直的水平或竖直方向。
        /// 总长不超过 弯曲直径 + 2 倍直径 + 26mm 的组做不成钢筋，不返回（带弯钩的创建按此假定单段组足够长）
        /// </summary>
        public static IDictionary<IList<Curve>, XYZ> GetCurvesSuitRebar(IList<Curve> listCurves, XYZ xyzDefNormal, RebarBarType barType)
        {
            if (null == listCurves || listCurves.Count == 0)
            {
                // Null for null or empty input; otherwise the result may still be empty when every
                // group is too short.
                return null;
            }
            IList<IList<Curve>> listChains = null;
            if (IsLinkedChain(listCurves))
            {
                // Curves already joined in the given order keep their order and directions; only
                // other input is relinked and possibly reversed by GetLinkedCurves.
                listChains = new List<IList<Curve>>() { listCurves };
            }
            else
            {
                listChains = GetLinkedCurves(listCurves);
            }
            // Keys are the group lists themselves, each a new list, so no two groups share a key.
            IDictionary<IList<Curve>, XYZ> dicCurvesNormals = new Dictionary<IList<Curve>, XYZ>();
            foreach (IList<Curve> listChain in listChains)
            {
                List<Curve> listGroup = new List<Curve>();
                XYZ xyzGroupNormal = null;
                foreach (Curve curve in listChain)
                {
                    XYZ xyzNormal = xyzGroupNormal;
                    // IsCurveOnPlane writes back the group normal only on success; that way a
                    // collinear group gets a normal fixed by the first curve that leaves the line.
                    if (listGroup.Count > 0 && IsCurveOnPlane(curve, listGroup, ref xyzNormal))
                    {
                        listGroup.Add(curve);
                        xyzGroupNormal = xyzNormal;
                        continue;
                    }
                    // A curve off the plane closes the current group and starts a new one, so
                    // groups are runs of consecutive coplanar curves.
                    AddRebarGroup(dicCurvesNormals, listGroup, xyzGroupNormal, xyzDefNormal, barType);
                    listGroup = new List<Curve>() { curve };
                    // An arc fixes the new group's plane at once; a line leaves it open until a
                    // non-collinear curve arrives.
                    xyzGroupNormal = curve is Arc ? (curve as Arc).Normal.Normalize() : null;
                }
                AddRebarGroup(dicCurvesNormals, listGroup, xyzGroupNormal, xyzDefNormal, barType);
            }
            return dicCurvesNormals;
        }

        /// <summary>
        /// 钢筋到面的保护层约束：钢筋移到 保护层 + dbOffset + 半个直径 的深度，面为主体自身坐标系
        /// </summary>
        public static void ModifyRebarConstraint(IList<stRebarInfo> listRebars, Face face, double dbOffset, RebarConstraintType eType)
        {
            // Only ToCover is handled; other constraint types leave the rebars untouched.
            if (null == listRebars || null == face || RebarConstraintType.ToCover != eType)
            {
                return;
            }
            Document doc = CRevitMgr.GetInstance.GetRvtDoc();
            foreach (stRebarInfo rebarInfo in listRebars)
            {
                Rebar rebar = rebarInfo.m_rebar;
                if (null == rebar)
                {
                    continue;
                }
                Element host = doc.GetElement(rebar.GetHostId());
                // Centre-line curves without hooks and without bend radii, so the midpoint lies on
                // the straight or curved body of the bar.
                IList<Curve> listCenterCurves = rebar.GetCenterlineCurves(false, true, true);
                if (null == host || null == listCenterCurves || listCenterCurves.Count == 0)
                {
                    continue;
                }
                Transform trans = GetElementTransform(host);
                // The face is in the host's own geometry coordinates, so the rebar midpoint is
                // taken into that system before projecting.
                XYZ xyzLocal = trans.Inverse.OfPoint(Evaluate(listCenterCurves, 0.5, true));
                IntersectionResult ir = face.Project(xyzLocal);
                if (null == ir)
                {
                    continue;
                }
                // 面外法向，点在面内侧时深度为正
                XYZ xyzOut = face.ComputeNormal(ir.UVPoint).Normalize();
                // Depth is how far the rebar midpoint lies behind the face along the outward
                // normal.
                double dbDepth = (ir.XYZPoint - xyzLocal).DotProduct(xyzOut);
                // Faces without a Reference cannot look up a face cover type, so the host's
                // general cover is used.
                double dbCover = null == face.Reference ? GetCommonCoverDistance(host) : GetCoverDistance(host, face.Reference);
                RebarBarType barType = doc.GetElement(rebar.GetTypeId()) as RebarBarType;
                // The move makes the new depth equal cover + offset + half diameter. Example:
                // depth 0.25, cover 0.1, offset 0.05, bar 0.04 give a move of 0.08, ending 0.17
                // deep.
                double dbMove = dbDepth - dbCover - dbOffset - (null == barType ? 0 : barType.BarDiameter / 2);
                if (Math.Abs(dbMove) > m_dbTolerance)
                {
                    // The move vector is turned back into model coordinates; MoveElement changes
                    // the model and needs an open transaction.
                    ElementTransformUtils.MoveElement(doc, rebar.Id, trans.OfVector(xyzOut * dbMove));
                }
            }
        }

        /// <summary>
        /// 模型线固定或解除固定，自带事务
        /// </summary>
        public static void SetModelCurvePinned(IList<ModelCurve> listModelCurves, bool bPinned)
        {
            if (null == listModelCurves || listModelCurves.Count == 0)
            {
                return;
            }
            // The catch below logs the message and rolls back, so an exception does not reach the
            // caller and no partial pinning stays.
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                foreach (ModelCurve modelCurve in listModelCurves)
                {
                    if (null != modelCurve)
                    {
                        modelCurve.Pinned = bPinned;
                    }
                }
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }
        }

        /// <summary>
        /// 布置方式名称对应的布置类型："按数量" 为按数量，其余按间距
        /// </summary>
        public static ERebarLayoutType GetRebarLayoutTypeByName(string sName)
        {
            // Exact string match only; null or any other name gives the interval layout.
            if ("按数量" == sName)
            {
                return ERebarLayoutType.eLayout_Number;
            }
            return ERebarLayoutType.eLayout_Interval;
        }

        /// <summary>
        /// 调试输出点坐标
        /// </summary>
        public static void TestWriteLine(XYZ xyzPoint, string sText)
        {
            CRevitLog.getInstance.WriteLogFile(sText + " " + xyzPoint.ToString());
        }
        #endregion

        #region 界面
        /// <summary>
        /// 插件所在的文件夹，以分隔符结尾
        /// </summary>
        public static string GetFolderPath()
        {
            // The trailing separator lets callers append file names directly.
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// 从插件上一级的 res 文件夹加载图片
        /// </summary>
        public static void SetPicture(string sImageName, PictureBox pictureBox)
        {
            // Looks in the res folder beside the add-in folder; a missing file or a null picture
            // box leaves the image unchanged.
            string sPath = Path.Combine(Path.Combine(GetFolderPath() + "..", "res"), sImageName);
            if (null != pictureBox && File.Exists(sPath))
            {
                pictureBox.Image = System.Drawing.Image.FromFile(sPath);
            }
        }

        /// <summary>
        /// 下拉框填入文档中的钢筋类型名称（按直径排序），并选中第一项
        /// </summary>
        public static void SetBarTypeComboBoxData(System.Windows.Forms.Form form, IList<ComboBox> listComboBoxes)
        {
            Dictionary<string, RebarBarType> dicBarTypes = CRevitMgr.GetInstance.GetRebarbarType();
            // Layout is suspended while all combo boxes are refilled, then resumed once.
            form.SuspendLayout();
            foreach (ComboBox comboBox in listComboBoxes)
            {
                comboBox.Items.Clear();
                foreach (string sName in dicBarTypes.Keys)
                {
                    // Items come in the key order of the dictionary returned by CRevitMgr.
                    comboBox.Items.Add(sName);
                }
                if (comboBox.Items.Count > 0)
                {
                    // Each box with items gets its first item selected; boxes stay empty when the
                    // document has no bar types.
                    comboBox.SelectedIndex = 0;
                }
            }
            form.ResumeLayout();
        }

        /// <summary>
        /// 下拉列表宽度放宽到能显示最长的项
        /// </summary>
        public static void SetComboBoxDropDownWidth(System.Windows.Forms.Form form, IList<ComboBox> listComboBoxes)
        {
            // One Graphics object from the form measures every item and is disposed at the end.
            using (System.Drawing.Graphics graphics = form.CreateGraphics())
            {
                foreach (ComboBox comboBox in listComboBoxes)
                {
                    int iWidth = comboBox.Width;
                    foreach (object item in comboBox.Items)
                    {
                        int iItemWidth = (int)Math.Ceiling(graphics.MeasureString(comboBox.GetItemText(item), comboBox.Font).Width);
                        // Past MaxDropDownItems the list shows a scroll bar, so its width is
                        // added. Example: a 120-pixel box with a 150-pixel item and 12 items over
                        // a limit of 8 gets 150 plus the scroll bar width.
                        if (comboBox.Items.Count > comboBox.MaxDropDownItems)
                        {
                            iItemWidth += SystemInformation.VerticalScrollBarWidth;
                        }
                        // Starting from the box width means the drop-down is never narrower than
                        // the control.
                        iWidth = Math.Max(iWidth, iItemWidth);
                    }
                    comboBox.DropDownWidth = iWidth;
                }
            }
        }

        /// <summary>
        /// 按控件名恢复保存的下拉框选择
        /// </summary>
        public static void SetControlBoxValue(List<ComboBox> listComboBoxes, Dictionary<string, string> dicValues)
        {
            foreach (ComboBox comboBox in listComboBoxes)
            {
                string sValue = null;
                // Names missing from the dictionary or holding null are left as they are.
                if (!dicValues.TryGetValue(comboBox.Name, out sValue) || null == sValue)
                {
                    continue;
                }
                // A saved value no longer in the list leaves the selection unchanged.
                int iIndex = comboBox.Items.IndexOf(sValue);
                if (iIndex >= 0)
                {
                    comboBox.SelectedIndex = iIndex;
                }
            }
        }

        /// <summary>
        /// 按控件名恢复保存的文本
        /// </summary>
        public static void SetControlBoxValue(List<TextBox> listTextBoxes, Dictionary<string, string> dicValues)
        {
            foreach (TextBox textBox in listTextBoxes)
            {
                string sValue = null;
                // Missing or null values leave the text unchanged.
                if (dicValues.TryGetValue(textBox.Name, out sValue) && null != sValue)
                {
                    textBox.Text = sValue;
                }
            }
        }

        /// <summary>
        /// 按控件名恢复复选框，保存值为 "1"/"0"
        /// </summary>
        public static void SetControlBoxValue(CheckBox checkBox, Dictionary<string, string> dicValues)
        {
            string sValue = null;
            if (dicValues.TryGetValue(checkBox.Name, out sValue) && null != sValue)
            {
                // "1" or "True" in any letter case checks the box; any other stored value unchecks
                // it.
                checkBox.Checked = "1" == sValue || string.Equals(sValue, "True", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// 按控件名记下下拉框选择和文本，只更新已有的键
        /// </summary>
        public static void RecordControlBoxValue(IEnumerable<ComboBox> listComboBoxes, IEnumerable<TextBox> listTextBoxes, Dictionary<string, string> dicValues)
        {
            foreach (ComboBox comboBox in listComboBoxes)
            {
                // Keys not already in the dictionary are not added, so the caller decides which
                // controls are saved.
                if (dicValues.ContainsKey(comboBox.Name))
                {
                    // A selected item that is not a string, or no selection, stores null.
                    dicValues[comboBox.Name] = comboBox.SelectedItem as string;
                }
            }
            foreach (TextBox textBox in listTextBoxes)
            {
                if (dicValues.ContainsKey(textBox.Name))
                {
                    dicValues[textBox.Name] = textBox.Text;
                }
            }
        }

        /// <summary>
        /// 按控件名记下复选框，保存值为 "1"/"0"，只更新已有的键
        /// </summary>
        public static void RecordControlBoxValue(CheckBox checkBox, Dictionary<string, string> dicValues)
        {
            if (dicValues.ContainsKey(checkBox.Name))
            {
                dicValues[checkBox.Name] = checkBox.Checked ? "1" : "0";
            }
        }
        #endregion

        #region 内部函数
        /// <summary>
        /// 偏移后的一段直线或圆弧：直线保存方向，圆弧保存圆心、半径和转向轴（曲线绕轴逆时针）
        /// </summary>
        private class COffsetSegment
        {
            /// <summary>
            /// True for an arc segment; the fields used then are centre, axis, radius and sweep,
            /// while lines use the direction.
            /// </summary>
            public bool m_bArc;
            public XYZ m_xyzStart;
            public XYZ m_xyzEnd;
            public XYZ m_xyzDir;
            public XYZ m_xyzCenter;
            public XYZ m_xyzAxis;
            public double m_dbRadius;
            /// <summary>
            /// Sweep of the source arc in radians (length over radius); CreateCurve compares new
            /// sweeps against it.
            /// </summary>
            public double m_dbSweep;

            /// <summary>
            /// 曲线上的点移动 dbDistance * (切线 × 法向)；圆弧半径变为非正时返回 null
            /// </summary>
            public static COffsetSegment Create(Curve curve, double dbDistance, XYZ xyzNormal)
            {
                COffsetSegment segment = new COffsetSegment();
                XYZ xyzStart = curve.GetEndPoint(0);
                XYZ xyzEnd = curve.GetEndPoint(1);
                XYZ xyzNorm = xyzNormal.Normalize();
                Arc arc = curve as Arc;
                if (null == arc)
                {
                    segment.m_xyzDir = (xyzEnd - xyzStart).Normalize();
                    // The right side of the line, tangent × normal.
                    XYZ xyzMove = segment.m_xyzDir.CrossProduct(xyzNorm);
                    // A line parallel to the normal has no right side and is left in place.
                    xyzMove = xyzMove.GetLength() < m_dbTolerance ? XYZ.Zero : xyzMove.Normalize() * dbDistance;
                    segment.m_xyzStart = xyzStart + xyzMove;
                    segment.m_xyzEnd = xyzEnd + xyzMove;
                    return segment;
                }
                segment.m_bArc = true;
                segment.m_xyzCenter = arc.Center;
                // Radial vector × start tangent gives the axis the arc turns counter-clockwise
                // about, independent of how Arc.Normal is signed.
                segment.m_xyzAxis = (xyzStart - arc.Center).CrossProduct(GetDirection(curve, 0)).Normalize();
                double dbSide = segment.m_xyzAxis.DotProduct(xyzNorm);
                // Around that axis the right side points away from the centre when the normal
                // agrees with the axis. Example: radius 5 moved by 1 becomes 6 with the normal
                // along the axis, 4 against it.
                segment.m_dbRadius = arc.Radius + (dbSide >= 0 ? dbDistance : -dbDistance);
                segment.m_dbSweep = arc.Length / arc.Radius;
                // A radius that shrinks below the short-curve tolerance means the arc collapses,
                // and null is returned.
                if (segment.m_dbRadius < ShortCurveTolerance())
                {
                    return null;
                }
                // Ends move radially, so the offset arc keeps the same centre and angles.
                segment.m_xyzStart = segment.PointOnCircle(xyzStart);
                segment.m_xyzEnd = segment.PointOnCircle(xyzEnd);
                return segment;
            }

            /// <summary>
            /// 点沿半径方向落到圆上
            /// </summary>
            public XYZ PointOnCircle(XYZ xyzPoint)
            {
                XYZ xyzRadial = xyzPoint - m_xyzCenter;
                // The component along the axis is removed before scaling. Example: centre at the
                // origin, radius 2, axis Z: point (3,0,1) maps to (2,0,0).
                xyzRadial = xyzRadial - m_xyzAxis * xyzRadial.DotProduct(m_xyzAxis);
                return m_xyzCenter + xyzRadial.Normalize() * m_dbRadius;
            }

            /// <summary>
            /// 从起点绕轴转到终点的角度，范围 [0, 2π)
            /// </summary>
            public double SweepTo(XYZ xyzStart, XYZ xyzEnd)
            {
                XYZ xyzFrom = xyzStart - m_xyzCenter;
                XYZ xyzTo = xyzEnd - m_xyzCenter;
                // Atan2 of the signed sine and cosine about the axis gives -π..π; a quarter turn
                // the wrong way, -π/2, becomes 3π/2.
                double dbAngle = Math.Atan2(xyzFrom.CrossProduct(xyzTo).DotProduct(m_xyzAxis), xyzFrom.DotProduct(xyzTo));
                return dbAngle < 0 ? dbAngle + 2 * Math.PI : dbAngle;
            }

            /// <summary>
            /// 以两个端点构造这一段，端点使这一段反向或消失时返回 null
            /// </summary>
            public Curve CreateCurve(XYZ xyzStart, XYZ xyzEnd)
            {
                if (!m_bArc)
                {
                    // Lines must still run forward along their direction by the short-curve
                    // tolerance; a line trimmed past itself is rejected.
                    if ((xyzEnd - xyzStart).DotProduct(m_xyzDir) < ShortCurveTolerance())
                    {
                        return null;
                    }
                    return Line.CreateBound(xyzStart, xyzEnd);
                }
                double dbSweep = SweepTo(xyzStart, xyzEnd);
                // Arcs are rejected when too short or nearly a full circle, or when the sweep
                // exceeds the source sweep plus a quarter turn. Example: a π/2 arc whose ends
                // cross by 0.1 rad gets a sweep near 2π − 0.1 and is rejected.
                if (dbSweep * m_dbRadius < ShortCurveTolerance() || dbSweep > m_dbSweep + Math.PI / 2 || dbSweep > 2 * Math.PI - m_dbTolerance)
                {
                    return null;
                }
                // The midpoint, rotated half the sweep from the start about the axis, fixes which
                // way Arc.Create runs.
                XYZ xyzMid = Transform.CreateRotationAtPoint(m_xyzAxis, dbSweep / 2, m_xyzCenter).OfPoint(xyzStart);
                return Arc.Create(xyzStart, xyzEnd, xyzMid);
            }

            /// <summary>
            /// 两段的支撑线（无限直线或整圆）在平面内的交点
            /// </summary>
            public IList<XYZ> IntersectWith(COffsetSegment other, XYZ xyzNormal)
            {
                List<XYZ> listPts = new List<XYZ>();
                if (!m_bArc && !other.m_bArc)
                {
                    // Lines in the plane: the cross product of the two directions along the normal
                    // is zero for parallel lines, which give no point.
                    double dbDenom = m_xyzDir.CrossProduct(other.m_xyzDir).DotProduct(xyzNormal);
                    if (Math.Abs(dbDenom) > m_dbTolerance)
                    {
                        // Solving start + dir·t = other start + other dir·s by crossing both sides
                        // with the other direction gives t.
                        double dbParam = (other.m_xyzStart - m_xyzStart).CrossProduct(other.m_xyzDir).DotProduct(xyzNormal) / dbDenom;
                        listPts.Add(m_xyzStart + m_xyzDir * dbParam);
                    }
                }
                else if (m_bArc && other.m_bArc)
                {
                    XYZ xyzLink = other.m_xyzCenter - m_xyzCenter;
                    double dbDis = xyzLink.GetLength();
                    // Concentric circles either coincide or never meet, so no point is returned.
                    if (dbDis < m_dbTolerance)
                    {
                        return listPts;
                    }
                    // Distance from this centre to the chord between the two intersections, and
                    // the squared half chord below. Example: two circles of radius 5 whose centres
                    // are 6 apart give 3 and 16, so points 3 along the link and 4 to each side.
                    double dbAlong = (m_dbRadius * m_dbRadius - other.m_dbRadius * other.m_dbRadius + dbDis * dbDis) / (2 * dbDis);
                    double dbHeight = m_dbRadius * m_dbRadius - dbAlong * dbAlong;
                    if (dbHeight < -m_dbTolerance)
                    {
                        return listPts;
                    }
                    XYZ xyzBase = m_xyzCenter + xyzLink / dbDis * dbAlong;
                    // The perpendicular lies in the plane; tiny negative values from tangent
                    // circles are clamped, giving one point twice.
                    XYZ xyzPerp = xyzNormal.CrossProduct(xyzLink / dbDis) * Math.Sqrt(Math.Max(0, dbHeight));
                    listPts.Add(xyzBase + xyzPerp);
                    listPts.Add(xyzBase - xyzPerp);
                }
                else
                {
                    COffsetSegment line = m_bArc ? other : this;
                    COffsetSegment arc = m_bArc ? this : other;
                    XYZ xyzFrom = line.m_xyzStart - arc.m_xyzCenter;
                    double dbB = xyzFrom.DotProduct(line.m_xyzDir);
                    double dbC = xyzFrom.DotProduct(xyzFrom) - arc.m_dbRadius * arc.m_dbRadius;
                    // With a unit direction the line meets the circle where t² + 2bt + c = 0, so t
                    // = -b ± √(b² - c).
                    double dbDisc = dbB * dbB - dbC;
                    if (dbDisc < -m_dbTolerance)
                    {
                        return listPts;
                    }
                    dbDisc = Math.Sqrt(Math.Max(0, dbDisc));
                    listPts.Add(line.m_xyzStart + line.m_xyzDir * (-dbB + dbDisc));
                    // Example: a line from (-10,0) along +X and a circle of radius 3 at the origin
                    // give b = -10, c = 91, root 3, so t = 13 and 7, points (3,0) and (-3,0).
                    listPts.Add(line.m_xyzStart + line.m_xyzDir * (-dbB - dbDisc));
                }
                return listPts;
            }
        }

        /// <summary>
        /// 曲线链整体偏移：每段向右（切线 × 法向）移动 dbRight，拐角处延伸或裁剪到相邻段的交点，
        /// 找不到交点时用直线连接；偏移后消失的段去掉
        /// </summary>
        private static List<Curve> OffsetChain(IList<Curve> listCurves, double dbRight, XYZ xyzNormal, bool bClosed)
        {
            List<COffsetSegment> listSegments = new List<COffsetSegment>();
            foreach (Curve curve in listCurves)
            {
                foreach (Curve curveItem in ChangeToArcOrLine(curve))
                {
                    // Each curve is first split into lines and arcs; arcs that would collapse are
                    // dropped before joints are solved.
                    COffsetSegment segment = COffsetSegment.Create(curveItem, dbRight, xyzNormal);
                    if (null != segment)
                    {
                        listSegments.Add(segment);
                    }
                }
            }
            List<Curve> listOffset = new List<Curve>();
            int iTimes = listSegments.Count;
            // At most segment count + 1 passes; each failed pass removes one segment and solves
            // the joints again.
            while (iTimes-- >= 0 && listSegments.Count > 0)
            {
                int iCount = listSegments.Count;
                // 每个拐角的两侧端点
                XYZ[] arrEnds = new XYZ[iCount];
                // Joint-adjusted ends, seeded with the plain offset ends so joints without an
                // intersection keep them.
                XYZ[] arrStarts = new XYZ[iCount];
                for (int i = 0; i < iCount; i++)
                {
                    arrStarts[i] = listSegments[i].m_xyzStart;
                    arrEnds[i] = listSegments[i].m_xyzEnd;
                }
                // An open chain has one fewer joint, since its last segment does not wrap to the
                // first.
                int iJoints = bClosed ? iCount : iCount - 1;
                for (int i = 0; i < iJoints; i++)
                {
                    COffsetSegment segment = listSegments[i];
                    COffsetSegment segmentNext = listSegments[(i + 1) % iCount];
                    // Ends that already meet, as at tangent joints, need no intersection.
                    if (segment.m_xyzEnd.DistanceTo(segmentNext.m_xyzStart) < m_dbFitTolerance)
                    {
                        continue;
                    }
                    XYZ xyzCorner = (segment.m_xyzEnd + segmentNext.m_xyzStart) / 2;
                    XYZ xyzJoint = null;
                    foreach (XYZ xyz in segment.IntersectWith(segmentNext, xyzNormal))
                    {
                        // Of the candidate points the one nearest the gap's midpoint wins, which
                        // picks the local crossing of two circles or of a line and a circle.
                        if (null == xyzJoint || xyz.DistanceTo(xyzCorner) < xyzJoint.DistanceTo(xyzCorner))
                        {
                            xyzJoint = xyz;
                        }
                    }
                    if (null != xyzJoint)
                    {
                        arrEnds[i] = xyzJoint;
                        // Both neighbours share the joint point, so the offset chain stays
                        // continuous. Example: (0,0)→(10,0)→(10,10) offset right by 1 gives
                        // (0,-1)→(11,-1)→(11,10).
                        arrStarts[(i + 1) % iCount] = xyzJoint;
                    }
                }
                listOffset.Clear();
                int iInvalid = -1;
                for (int i = 0; i < iCount && iInvalid < 0; i++)
                {
                    // A segment made reversed or empty by its joints marks the pass as failed.
                    Curve curve = listSegments[i].CreateCurve(arrStarts[i], arrEnds[i]);
                    if (null == curve)
                    {
                        iInvalid = i;
                        break;
                    }
                    listOffset.Add(curve);
                    // 没有交点的拐角用直线连接
                    if ((bClosed || i < iCount - 1) && arrEnds[i].DistanceTo(arrStarts[(i + 1) % iCount]) >= m_dbFitTolerance)
                    {
                        // Gaps still open at a joint are bridged by a straight line.
                        listOffset.Add(Line.CreateBound(arrEnds[i], arrStarts[(i + 1) % iCount]));
                    }
                }
                if (iInvalid < 0)
                {
                    break;
                }
                // The failing segment is removed and its neighbours meet directly on the next
                // pass.
                listSegments.RemoveAt(iInvalid);
                listOffset.Clear();
            }
            // Empty when every segment was removed or the passes ran out.
            return listOffset;
        }

        /// <summary>
        /// 在曲线链上找到参数所在的曲线及其上的归一化参数，超出链的范围返回 false
        /// </summary>
        private static bool FindCurveOnChain(IList<Curve> listCurves, double dbParam, bool bNormalized, out Curve curveFound, out double dbLocal)
        {
            curveFound = null;
            dbLocal = 0;
            if (null == listCurves || listCurves.Count == 0)
            {
                return false;
            }
            double dbTotal = GetLength(listCurves);
            double dbDistance = bNormalized ? dbParam * dbTotal : dbParam;
            // Positions off either end by more than m_dbTolerance are refused; smaller overshoots
            // are clamped below.
            if (dbDistance < -m_dbTolerance || dbDistance > dbTotal + m_dbTolerance)
            {
                return false;
            }
            foreach (Curve curve in listCurves)
            {
                double dbLength = curve.Length;
                curveFound = curve;
                // A position exactly at a joint stays on the earlier curve at local 1. Example:
                // curves of 3, 4 and 5 ft at fraction 0.5 give 6 ft, the second curve, local 0.75.
                if (dbDistance <= dbLength)
                {
                    break;
                }
                dbDistance -= dbLength;
            }
            // Clamping keeps rounding overshoot inside the curve's normalized range.
            dbLocal = Math.Max(0, Math.Min(1, dbDistance / curveFound.Length));
            return true;
        }

        /// <summary>
        /// 平移向量，方向为零向量时不平移
        /// </summary>
        private static XYZ GetMoveVector(double dbDistance, XYZ xyzDirection)
        {
            // Directions shorter than 1e-12 count as no direction, so nothing moves.
            if (null == xyzDirection || xyzDirection.GetLength() < 1e-12)
            {
                return XYZ.Zero;
            }
            return xyzDirection.Normalize() * dbDistance;
        }

        /// <summary>
        /// 直线延伸或圆弧沿原圆延伸，iEnd 为 0 延伸起点，为 1 延伸终点
        /// </summary>
        private static Curve ExtendCurve(Curve curve, double dbLength, int iEnd)
        {
            XYZ xyzStart = curve.GetEndPoint(0);
            XYZ xyzEnd = curve.GetEndPoint(1);
            Arc arc = curve as Arc;
            if (curve is Line)
            {
                XYZ xyzDir = (xyzEnd - xyzStart).Normalize();
                // iEnd 0 moves the start back against the line's direction; 1 moves the end
                // forward.
                return 0 == iEnd ? Line.CreateBound(xyzStart - xyzDir * dbLength, xyzEnd) : Line.CreateBound(xyzStart, xyzEnd + xyzDir * dbLength);
            }
            if (null == arc)
            {
                // Curves other than lines and arcs are returned unchanged.
                return curve;
            }
            // Axis the arc turns counter-clockwise about, built as in COffsetSegment.
            XYZ xyzAxis = (xyzStart - arc.Center).CrossProduct(GetDirection(curve, 0)).Normalize();
            // 延伸后不超过一整圈
            double dbAngle = Math.Min(dbLength / arc.Radius, 2 * Math.PI - 1e-3 - arc.Length / arc.Radius);
            // The angle is capped so the total stays just under a full turn. Example: radius 2,
            // length π (sweep π/2), extension 20 gives min(10, 2π − 0.001 − π/2) ≈ 4.711; no room
            // left returns the arc as it is.
            if (dbAngle <= 0)
            {
                return curve;
            }
            // The source arc's midpoint is still between the new ends, so it fixes the side
            // Arc.Create runs on.
            XYZ xyzMid = curve.Evaluate(0.5, true);
            if (0 == iEnd)
            {
                // Rotating the start by a negative angle moves it backwards, away from the arc's
                // direction.
                return Arc.Create(Transform.CreateRotationAtPoint(xyzAxis, -dbAngle, arc.Center).OfPoint(xyzStart), xyzEnd, xyzMid);
            }
            return Arc.Create(xyzStart, Transform.CreateRotationAtPoint(xyzAxis, dbAngle, arc.Center).OfPoint(xyzEnd), xyzMid);
        }

        /// <summary>
        /// 首尾相接的闭合链
        /// </summary>
        private static bool IsClosedChain(IList<Curve> listCurves)
        {
            if (null == listCurves || listCurves.Count == 0)
            {
                return false;
            }
            // A single curve other than a line or arc counts as closed when unbound or when its
            // ends meet; a single line or arc is never treated as closed.
            if (listCurves.Count == 1 && !(listCurves[0] is Arc) && !(listCurves[0] is Line))
            {
                return !listCurves[0].IsBound || listCurves[0].GetEndPoint(0).DistanceTo(listCurves[0].GetEndPoint(1)) < m_dbFitTolerance;
            }
            // Several curves are closed when the first start meets the last end within fit
            // tolerance.
            return listCurves.Count > 1 && listCurves[0].GetEndPoint(0).DistanceTo(listCurves[listCurves.Count - 1].GetEndPoint(1)) < m_dbFitTolerance;
        }

        /// <summary>
        /// 按给定顺序首尾相接
        /// </summary>
        private static bool IsLinkedChain(IList<Curve> listCurves)
        {
            for (int i = 0; i < listCurves.Count; i++)
            {
                // Any null curve fails the test; an empty list passes.
                if (null == listCurves[i] || (i > 0 && listCurves[i - 1].GetEndPoint(1).DistanceTo(listCurves[i].GetEndPoint(0)) > m_dbFitTolerance))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 曲线链细分点构成的多边形绕法向的有向面积，逆时针为正
        /// </summary>
        private static double GetSignedArea(IList<Curve> listCurves, XYZ xyzNormal)
        {
            List<XYZ> listPts = new List<XYZ>();
            foreach (Curve curve in listCurves)
            {
                // Joint points shared by neighbouring curves appear twice in a row and add nothing
                // to the sum.
                listPts.AddRange(curve.Tessellate());
            }
            XYZ xyzSum = XYZ.Zero;
            for (int i = 0; i < listPts.Count; i++)
            {
                // Fan of triangles from the first point: the summed cross products are twice the
                // area vector. Example: the unit square counter-clockwise about Z sums to 2,
                // giving area 1.
                xyzSum = xyzSum + (listPts[i] - listPts[0]).CrossProduct(listPts[(i + 1) % listPts.Count] - listPts[0]);
            }
            return xyzSum.DotProduct(xyzNormal) / 2;
        }

        /// <summary>
        /// 开口曲线链凸出的方向：链中点减去弦中点，在法向平面内；近似直线时返回 null
        /// </summary>
        private static XYZ GetBulge(IList<Curve> listCurves, XYZ xyzNormal)
        {
            // Chord from the chain start to the chain end; its midpoint is the reference for the
            // bulge.
            XYZ xyzChordMid = (listCurves[0].GetEndPoint(0) + listCurves[listCurves.Count - 1].GetEndPoint(1)) / 2;
            XYZ xyzBulge = Evaluate(listCurves, 0.5, true) - xyzChordMid;
            // The component along the normal is dropped so the bulge lies in the plane.
            xyzBulge = xyzBulge - xyzNormal * xyzBulge.DotProduct(xyzNormal);
            // Straight chains and symmetric S-shaped chains have their midpoint on the chord and
            // give null.
            if (xyzBulge.GetLength() < m_dbFitTolerance)
            {
                return null;
            }
            return xyzBulge;
        }

        /// <summary>
        /// 两组曲线所在平面的法向
        /// </summary>
        private static XYZ GetChainNormal(IList<Curve> listFirst, IList<Curve> listSecond)
        {
            foreach (Curve curve in listFirst)
            {
                if (curve is Arc)
                {
                    // The first arc of the first group fixes the plane, with the sign Arc.Normal
                    // happens to have.
                    return (curve as Arc).Normal.Normalize();
                }
            }
            // With no arc, the first group's start direction is crossed with vectors to every end
            // point of both groups.
            XYZ xyzDir = GetDirection(listFirst[0], 0);
            foreach (IList<Curve> listCurves in new IList<Curve>[] { listFirst, listSecond })
            {
                foreach (Curve curve in listCurves)
                {
                    foreach (XYZ xyz in new XYZ[] { curve.GetEndPoint(0), curve.GetEndPoint(1) })
                    {
                        XYZ xyzCross = xyzDir.CrossProduct(xyz - listFirst[0].GetEndPoint(0));
                        if (xyzCross.GetLength() > m_dbFitTolerance)
                        {
                            // The first end point off the start line gives the normal; all points
                            // collinear gives null.
                            return xyzCross.Normalize();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 曲线是否与组内曲线共面；组的法向未定（只有共线直线）时由这条曲线确定
        /// </summary>
        private static bool IsCurveOnPlane(Curve curve, IList<Curve> listGroup, ref XYZ xyzNormal)
        {
            XYZ xyzOrigin = listGroup[0].GetEndPoint(0);
            XYZ xyzPlaneNormal = xyzNormal;
            if (null == xyzPlaneNormal)
            {
                XYZ xyzGroupDir = GetDirection(listGroup[0], 0);
                if (curve is Arc)
                {
                    // An arc proposes its own plane.
                    xyzPlaneNormal = (curve as Arc).Normal.Normalize();
                }
                else
                {
                    XYZ xyzCross = xyzGroupDir.CrossProduct(GetDirection(curve, 0));
                    // Two directions that are still parallel keep the group a line; the curve is
                    // accepted only if the group's first end lies in order on the line to the new
                    // curve's end.
                    if (xyzCross.GetLength() < m_dbTolerance)
                    {
                        // 仍然共线
                        return IsPointsOnLine(new List<XYZ>() { xyzOrigin, listGroup[0].GetEndPoint(1), curve.GetEndPoint(1) }, 0, 2);
                    }
                    xyzPlaneNormal = xyzCross.Normalize();
                }
                // The proposed plane must contain the group's line, or the group would not lie in
                // it.
                if (Math.Abs(xyzGroupDir.DotProduct(xyzPlaneNormal)) > m_dbTolerance)
                {
                    return false;
                }
            }
            // An arc must lie in the plane, so its normal must be parallel to the plane normal.
            if (curve is Arc && !IsParallel((curve as Arc).Normal, xyzPlaneNormal))
            {
                return false;
            }
            // Both ends and the middle of the curve must lie within fit tolerance of the plane
            // through the group start.
            foreach (XYZ xyz in new XYZ[] { curve.GetEndPoint(0), curve.GetEndPoint(1), curve.Evaluate(0.5, true) })
            {
                if (Math.Abs((xyz - xyzOrigin).DotProduct(xyzPlaneNormal)) > m_dbFitTolerance)
                {
                    return false;
                }
            }
            // The normal is written back only on success.
            xyzNormal = xyzPlaneNormal;
            return true;
        }

        /// <summary>
        /// 够长的曲线组连同法向加入结果
        /// </summary>
        private static void AddRebarGroup(IDictionary<IList<Curve>, XYZ> dicCurvesNormals, IList<Curve> listGroup, XYZ xyzGroupNormal, XYZ xyzDefNormal, RebarBarType barType)
        {
            if (listGroup.Count == 0)
            {
                return;
            }
            // Groups whose total length is at most the summary's limit are dropped silently; a
            // null bar type skips the check.
            if (null != barType && GetLength(listGroup) <= barType.StandardBendDiameter + barType.BarDiameter * 2.0 + 0.0853018372703406)
            {
                return;
            }
            dicCurvesNormals.Add(listGroup, GetRebarNormal(listGroup, xyzGroupNormal, xyzDefNormal));
        }

        /// <summary>
        /// 一组曲线建钢筋用的法向
        /// </summary>
        private static XYZ GetRebarNormal(IList<Curve> listGroup, XYZ xyzGroupNormal, XYZ xyzDefNormal)
        {
            if (null == xyzGroupNormal)
            {
                // 共线的直线：法向只需与线垂直
                XYZ xyzDir = GetDirection(listGroup[0], 0);
                // A default normal perpendicular to the line is returned as given, without
                // normalizing.
                if (null != xyzDefNormal && xyzDefNormal.GetLength() > m_dbTolerance && Math.Abs(xyzDefNormal.Normalize().DotProduct(xyzDir)) < m_dbTolerance)
                {
                    return xyzDefNormal;
                }
                XYZ xyzRef = IsParallel(xyzDir, XYZ.BasisZ) ? XYZ.BasisX : XYZ.BasisZ;
                // Line direction × reference: a horizontal line along X gives (0,-1,0); a vertical
                // line uses X and gives a horizontal normal.
                return xyzDir.CrossProduct(xyzRef).Normalize();
            }
            if (null == xyzDefNormal || xyzDefNormal.GetLength() < m_dbTolerance)
            {
                return xyzGroupNormal;
            }
            // A default parallel to the plane normal is kept with its own length and sign.
            if (IsParallel(xyzDefNormal, xyzGroupNormal))
            {
                return xyzDefNormal;
            }
            // Otherwise the plane normal is flipped, if needed, to the same side as the default.
            return xyzGroupNormal.DotProduct(xyzDefNormal) < 0 ? -xyzGroupNormal : xyzGroupNormal;
        }

        /// <summary>
        /// 点 iFirst 到 iLast 是否都在 iFirst、iLast 两点的直线上
        /// </summary>
        private static bool IsPointsOnLine(IList<XYZ> listPts, int iFirst, int iLast)
        {
            XYZ xyzStart = listPts[iFirst];
            XYZ xyzDir = (listPts[iLast] - xyzStart).Normalize();
            double dbLast = (listPts[iLast] - xyzStart).DotProduct(xyzDir);
            double dbPrev = 0;
            for (int i = iFirst + 1; i < iLast; i++)
            {
                XYZ xyzVec = listPts[i] - xyzStart;
                double dbAlong = xyzVec.DotProduct(xyzDir);
                // Every point must be within fit tolerance of the line and move forward between
                // the ends. Example: (0,0), (1,0), (0.5,0), (2,0) fail because 0.5 comes after 1.
                if ((xyzVec - xyzDir * dbAlong).GetLength() > m_dbFitTolerance || dbAlong < dbPrev || dbAlong > dbLast)
                {
                    return false;
                }
                dbPrev = dbAlong;
            }
            return true;
        }

        /// <summary>
        /// 点 iFirst 到 iLast 是否都在过 iFirst、iFirst+1、iFirst+2 的圆上，同向且不足一整圈
        /// </summary>
        private static bool IsPointsOnArc(IList<XYZ> listPts, int iFirst, int iLast)
        {
            XYZ xyzA = listPts[iFirst];
            XYZ xyzB = listPts[iFirst + 1];
            XYZ xyzC = listPts[iFirst + 2];
            XYZ xyzAB = xyzB - xyzA;
            XYZ xyzAC = xyzC - xyzA;
            XYZ xyzAxis = xyzAB.CrossProduct(xyzAC);
            double dbCross = xyzAxis.DotProduct(xyzAxis);
            // Three collinear points define no circle.
            if (dbCross < m_dbTolerance * m_dbTolerance)
            {
                return false;
            }
            // 三点外接圆圆心
            XYZ xyzCenter = xyzA + (xyzAxis.CrossProduct(xyzAB) * xyzAC.DotProduct(xyzAC) + xyzAC.CrossProduct(xyzAxis) * xyzAB.DotProduct(xyzAB)) / (2 * dbCross);
            // The centre is the circumcentre of the first three points. Example: (1,0), (0,1),
            // (-1,0) give centre at the origin, radius 1.
            double dbRadius = xyzCenter.DistanceTo(xyzA);
            xyzAxis = xyzAxis.Normalize();
            double dbSweep = 0;
            for (int i = iFirst + 1; i <= iLast; i++)
            {
                XYZ xyzFrom = listPts[i - 1] - xyzCenter;
                XYZ xyzTo = listPts[i] - xyzCenter;
                // Each point must lie on the circle and in its plane within fit tolerance.
                if (Math.Abs(xyzTo.GetLength() - dbRadius) > m_dbFitTolerance || Math.Abs(xyzTo.DotProduct(xyzAxis)) > m_dbFitTolerance)
                {
                    return false;
                }
                // Every step must turn the same way about the axis of the first three points; a
                // zero or backward step ends the arc.
                double dbStep = Math.Atan2(xyzFrom.CrossProduct(xyzTo).DotProduct(xyzAxis), xyzFrom.DotProduct(xyzTo));
                if (dbStep <= 0)
                {
                    return false;
                }
                dbSweep += dbStep;
            }
            // Total turn kept under a full circle, because the arc must not close on itself.
            return dbSweep < 2 * Math.PI - 1e-3;
        }

        /// <summary>
        /// 两条曲线端点都重合
        /// </summary>
        private static bool IsSameCurve(Curve curveFirst, Curve curveSecond)
        {
            XYZ xyzA0 = curveFirst.GetEndPoint(0);
            XYZ xyzA1 = curveFirst.GetEndPoint(1);
            XYZ xyzB0 = curveSecond.GetEndPoint(0);
            XYZ xyzB1 = curveSecond.GetEndPoint(1);
            // End points match in either orientation.
            bool bSameEnds = (xyzA0.DistanceTo(xyzB0) < m_dbFitTolerance && xyzA1.DistanceTo(xyzB1) < m_dbFitTolerance)
                || (xyzA0.DistanceTo(xyzB1) < m_dbFitTolerance && xyzA1.DistanceTo(xyzB0) < m_dbFitTolerance);
            // Midpoints must match too, which tells apart, say, a line and an arc with the same
            // ends.
            return bSameEnds && curveFirst.Evaluate(0.5, true).DistanceTo(curveSecond.Evaluate(0.5, true)) < m_dbFitTolerance;
        }

        /// <summary>
        /// 曲线中点在面上
        /// </summary>
        private static bool IsCurveOnFace(Curve curve, Face face)
        {
            if (null == face)
            {
                return false;
            }
            // Only the curve's midpoint is tested against the face.
            IntersectionResult ir = face.Project(curve.Evaluate(0.5, true));
            return null != ir && ir.Distance < m_dbFitTolerance;
        }

        /// <summary>
        /// 两条曲线有端点重合
        /// </summary>
        private static bool IsCurvesTouched(Curve curveFirst, Curve curveSecond)
        {
            for (int i = 0; i <= 1; i++)
            {
                for (int j = 0; j <= 1; j++)
                {
                    // Any of the four end point pairs within fit tolerance counts as touching.
                    if (curveFirst.GetEndPoint(i).DistanceTo(curveSecond.GetEndPoint(j)) < m_dbFitTolerance)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 点集的包围盒
        /// </summary>
        private static BoundingBoxXYZ GetBoundingBox(IList<XYZ> listPts)
        {
            if (listPts.Count == 0)
            {
                // Null, not an empty box, when there are no points.
                return null;
            }
            double dbMinX = double.MaxValue, dbMinY = double.MaxValue, dbMinZ = double.MaxValue;
            double dbMaxX = double.MinValue, dbMaxY = double.MinValue, dbMaxZ = double.MinValue;
            foreach (XYZ xyz in listPts)
            {
                dbMinX = Math.Min(dbMinX, xyz.X);
                dbMinY = Math.Min(dbMinY, xyz.Y);
                dbMinZ = Math.Min(dbMinZ, xyz.Z);
                dbMaxX = Math.Max(dbMaxX, xyz.X);
                dbMaxY = Math.Max(dbMaxY, xyz.Y);
                dbMaxZ = Math.Max(dbMaxZ, xyz.Z);
            }
            // The box is axis-aligned in the coordinates of the points.
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            box.Min = new XYZ(dbMinX, dbMinY, dbMinZ);
            box.Max = new XYZ(dbMaxX, dbMaxY, dbMaxZ);
            return box;
        }

        /// <summary>
        /// 面的边界与平面的交点（边界线上有号距离变号处二分求解），去除重复点
        /// </summary>
        private static List<XYZ> GetBoundaryCrossings(Face face, XYZ xyzOrigin, XYZ xyzNormal)
        {
            List<XYZ> listCross = new List<XYZ>();
            const int iSamples = 64;
            foreach (EdgeArray arrEdges in face.EdgeLoops)
            {
                foreach (Edge edge in arrEdges)
                {
                    Curve curve = edge.AsCurve();
                    // Signed distance along a line is linear, so one step finds any crossing;
                    // other curves are sampled in 64 steps.
                    int iSteps = curve is Line ? 1 : iSamples;
                    // Signed distance from the plane; a sign change between samples means a
                    // crossing lies between them.
                    double dbPrev = (curve.Evaluate(0, true) - xyzOrigin).DotProduct(xyzNormal);
                    for (int i = 1; i <= iSteps; i++)
                    {
                        double dbParam0 = (double)(i - 1) / iSteps;
                        double dbParam1 = (double)i / iSteps;
                        double dbCur = (curve.Evaluate(dbParam1, true) - xyzOrigin).DotProduct(xyzNormal);
                        XYZ xyzCross = null;
                        // A sample lying on the plane is itself a crossing.
                        if (Math.Abs(dbPrev) < m_dbTolerance)
                        {
                            xyzCross = curve.Evaluate(dbParam0, true);
                        }
                        else if (dbPrev * dbCur < 0)
                        {
                            // Fifty bisection steps shrink the bracket by a factor of 2^50, far
                            // below any tolerance used here.
                            for (int j = 0; j < 50; j++)
                            {
                                double dbMid = (dbParam0 + dbParam1) / 2;
                                double dbValue = (curve.Evaluate(dbMid, true) - xyzOrigin).DotProduct(xyzNormal);
                                // The half whose end still has the opposite sign to the previous
                                // sample keeps the crossing.
                                if (dbValue * dbPrev > 0)
                                {
                                    dbParam0 = dbMid;
                                }
                                else
                                {
                                    dbParam1 = dbMid;
                                }
                            }
                            xyzCross = curve.Evaluate((dbParam0 + dbParam1) / 2, true);
                        }
                        // The last sample on the plane is added here, since no later step of this
                        // edge would check it.
                        if (i == iSteps && Math.Abs(dbCur) < m_dbTolerance)
                        {
                            AddCross(listCross, curve.Evaluate(1, true));
                        }
                        if (null != xyzCross)
                        {
                            // AddCross drops duplicates, so a corner shared by two edges counts
                            // once.
                            AddCross(listCross, xyzCross);
                        }
                        dbPrev = dbCur;
                    }
                }
            }
            return listCross;
        }

        /// <summary>
        /// 加入不重复的交点
        /// </summary>
        private static void AddCross(List<XYZ> listCross, XYZ xyzCross)
        {
            if (!IsXYZExisted(xyzCross, listCross, m_dbFitTolerance))
            {
                listCross.Add(xyzCross);
            }
        }

        /// <summary>
        /// 两个边界交点之间的截线点：平面上为两个端点；曲面上把弦上的点交替投影到面和截平面上。
        /// 两点之间不在面上时返回 null
        /// </summary>
        private static IList<XYZ> GetSectionPoints(Face face, XYZ xyzStart, XYZ xyzEnd, XYZ xyzOrigin, XYZ xyzNormal, bool bPlanar)
        {
            List<XYZ> listPts = new List<XYZ>() { xyzStart };
            // A planar face tests only the midpoint; a curved face uses 15 interior points as
            // section points.
            int iSegments = bPlanar ? 2 : 16;
            for (int i = 1; i < iSegments; i++)
            {
                XYZ xyz = xyzStart + (xyzEnd - xyzStart) * ((double)i / iSegments);
                IntersectionResult ir = null;
                // Alternating projection onto the face and onto the cutting plane, 20 rounds,
                // pulls the point toward their intersection curve.
                for (int j = 0; j < 20; j++)
                {
                    ir = face.Project(xyz);
                    if (null == ir)
                    {
                        // A failed projection means the point is off the face, and the whole
                        // stretch is dropped.
                        return null;
                    }
                    xyz = ir.XYZPoint - xyzNormal * (ir.XYZPoint - xyzOrigin).DotProduct(xyzNormal);
                }
                // A point still off the face after the last round means this stretch between
                // crossings is outside the face, e.g. across a hole.
                if (ir.Distance > m_dbFitTolerance)
                {
                    return null;
                }
                // 平面上只用中点判断这一段是否在面内
                if (!bPlanar)
                {
                    listPts.Add(xyz);
                }
            }
            // Ends with the given end point, so neighbouring stretches share points.
            listPts.Add(xyzEnd);
            return listPts;
        }

        /// <summary>
        /// 一段截线的点拟合后加入结果
        /// </summary>
        private static void AddSection(IList<Curve> listCurves, IList<XYZ> listSection)
        {
            // Fewer than two points cannot form a line or an arc.
            if (null == listSection || listSection.Count < 2)
            {
                return;
            }
            // Fitted lines and arcs are appended in section order.
            foreach (Curve curve in ChangeToArcOrLine(listSection))
            {
                listCurves.Add(curve);
            }
        }

        /// <summary>
        /// 短曲线容差
        /// </summary>
        private static double ShortCurveTolerance()
        {
            // Read from the Revit application on every call, so it follows the current session's
            // value.
            return CRevitMgr.GetInstance.GetRvtApp().ShortCurveTolerance;
        }
        #endregion
    }
}
