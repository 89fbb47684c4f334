/*
 * Records how one model curve drawn on a section is tied to an element edge and precomputes the
 * values later trimming needs. The constructor moves the edge into model coordinates and picks the
 * adjacent face that crosses the section (CalcBindingFace). It then collects that face's edges
 * lying in the section (CalcBindingEdges). For an extend-end binding it stores the tangent
 * distance from the chosen curve end to the edge; otherwise it stores the curve-to-edge offset and
 * how far each curve end falls short of the edge ends. bindingRightAndLeftDisForCurve later uses
 * the saved direction, section normal and end gaps to orient and trim curves cut at other
 * positions.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using CommonToolUnit;

namespace IxroBex.CommonClasses
{
    /// <summary>
    /// 模型线与构件边的绑定。指定平行边：各剖切位置上的钢筋与边所在的面保持模型线到边的距离；
    /// 指定延伸端点：钢筋端部延伸到边所在的面，并留出模型线端点到边的距离
    /// </summary>
    public class CBinding
    {
        public ElementId m_ModelCurveId = null;
        public EBindingType m_eBindingType;
        /// <summary>
        /// 模型线在模型线链中的序号
        /// </summary>
        public int m_iNo;
        /// <summary>
        /// 绑定的边，构件坐标
        /// </summary>
        public Edge m_bindingEdge = null;
        /// <summary>
        /// 构件坐标到模型坐标的变换
        /// </summary>
        public Transform m_trans = null;
        /// <summary>
        /// 边两侧的面中穿过剖面的那个面
        /// </summary>
        public Face m_bindingFace = null;
        /// <summary>
        /// 绑定面在剖面上的边，按边界的顺序
        /// </summary>
        public IList<Edge> m_listbindingEdge = new List<Edge>();
        /// <summary>
        /// 平行边：模型线到边的距离；延伸端点：模型线端点沿切向到边的距离
        /// </summary>
        public double m_dbDisBinding = 0;
        /// <summary>
        /// 绑定面的法线是否指向模型线一侧
        /// </summary>
        public bool m_bPositiveNormalWithFace = true;
        /// <summary>
        /// 剖面布筋时贯通筋的路径
        /// </summary>
        public Curve m_RebarPath = null;

        /// <summary>
        /// Normal of the section reference plane at construction; every later cut-face normal is
        /// compared against it.
        /// </summary>
        private XYZ m_xyzRefNormal;
        /// <summary>
        /// Unit chord from the model curve's start point to its end point, not its tangent.
        /// </summary>
        private XYZ m_xyzModelDir;
        /// <summary>
        /// 模型线起点、终点在边上的投影到边端部的距离
        /// </summary>
        private double m_dbStartDis = 0;
        private double m_dbEndDis = 0;
        /// <summary>
        /// 延伸端点绑定的模型线端点，0起点，1终点
        /// </summary>
        private int m_iEnd = 0;

        public CBinding(ModelCurve modelCurve, Edge edge, Transform trans, EBindingType eType, ReferencePlane refPlane, int iNo = -1)
        {
            m_ModelCurveId = modelCurve.Id;
            m_bindingEdge = edge;
            // A null transform means the edge is treated as already being in model coordinates.
            m_trans = null == trans ? Transform.Identity : trans;
            m_eBindingType = eType;
            m_iNo = iNo;
            m_xyzRefNormal = refPlane.Normal;

            Curve curModel = modelCurve.GeometryCurve;
            // The edge curve is moved into model coordinates so the projections and distances
            // below compare directly with the model curve.
            Curve curEdge = edge.AsCurve().CreateTransformed(m_trans);
            XYZ xyzStart = curModel.GetEndPoint(0);
            XYZ xyzEnd = curModel.GetEndPoint(1);
            XYZ xyzEdgeMid = curEdge.Evaluate(0.5, true);
            m_xyzModelDir = (xyzEnd - xyzStart).Normalize();

            // The vector from the edge midpoint to the model-curve midpoint tells which face
            // normal points toward the curve.
            CalcBindingFace(curModel.Evaluate(0.5, true) - xyzEdgeMid);
            CalcBindingEdges(xyzEdgeMid);

            // An unbound copy lets projections and intersections reach the edge's extension beyond
            // its ends.
            Curve curUnbound = curEdge.Clone();
            curUnbound.MakeUnbound();
            if (EBindingType.eBindingExtendEnd == eType)
            {
                // The curve end nearer the bounded edge is the one extended. For example,
                // projection distances of 20 and 300 select the start (0), and a tie also picks
                // the start.
                m_iEnd = curEdge.Project(xyzStart).Distance <= curEdge.Project(xyzEnd).Distance ? 0 : 1;
                m_dbDisBinding = GetDisAlongTangent(curModel, curUnbound, m_iEnd);
                return;
            }
            // For a parallel binding, the offset is the distance from the curve midpoint to the
            // edge's extension line.
            m_dbDisBinding = curUnbound.Project(curModel.Evaluate(0.5, true)).Distance;
            XYZ xyzEdge0 = curEdge.GetEndPoint(0);
            XYZ xyzEdge1 = curEdge.GetEndPoint(1);
            XYZ xyzFootStart = curEdge.Project(xyzStart).XYZPoint;
            XYZ xyzFootEnd = curEdge.Project(xyzEnd).XYZPoint;
            // Pairs each curve end with the edge end on the same side. For example, edge
            // (0,0)→(10,0) and curve (2,1)→(9,1) run the same way, giving a start gap of 2 and an
            // end gap of 1.
            if ((xyzEdge1 - xyzEdge0).AngleTo(m_xyzModelDir) <= Math.PI / 2)
            {
                m_dbStartDis = xyzFootStart.DistanceTo(xyzEdge0);
                m_dbEndDis = xyzFootEnd.DistanceTo(xyzEdge1);
            }
            else
            {
                m_dbStartDis = xyzFootStart.DistanceTo(xyzEdge1);
                m_dbEndDis = xyzFootEnd.DistanceTo(xyzEdge0);
            }
        }

        /// <summary>
        /// 将绑定面上截出的曲线调为与模型线同向，并按模型线两端到边端部的距离裁剪两端
        /// </summary>
        /// <param name="curve">绑定面上截出并偏移后的曲线</param>
        /// <param name="faceNormal">截面的法线</param>
        public Curve bindingRightAndLeftDisForCurve(Curve curve, XYZ faceNormal)
        {
            if (null == curve)
            {
                return null;
            }
            // 截面与剖面不平行时，模型线方向随截面一起旋转
            XYZ xyzNormal = m_xyzRefNormal.AngleTo(faceNormal) > Math.PI / 2 ? -faceNormal : faceNormal;
            double dbAngle = m_xyzRefNormal.AngleTo(xyzNormal);
            XYZ xyzDir = m_xyzModelDir;
            if (dbAngle > 0.000001)
            {
                // The axis is perpendicular to both normals, so rotating the saved chord by the
                // angle between them carries it into the cut plane.
                xyzDir = Transform.CreateRotation(m_xyzRefNormal.CrossProduct(xyzNormal), dbAngle).OfVector(xyzDir);
            }
            // Reverses a curve that runs against the rotated direction, so the start gap is
            // applied at the matching end.
            if ((curve.GetEndPoint(1) - curve.GetEndPoint(0)).AngleTo(xyzDir) > Math.PI / 2)
            {
                curve = curve.CreateReversed();
            }
            // The gaps are passed as parameter bounds. For a curve of length 10 with gaps 2 and 1
            // the call receives 2 and 9; for an extend-end binding both gaps stay 0, so it
            // receives 0 and the full length.
            return CommonTools.TrimByParam(curve, m_dbStartDis, curve.Length - m_dbEndDis);
        }

        /// <summary>
        /// 同一条模型线只保留一个平行边绑定，延伸端点绑定每个端点各一个
        /// </summary>
        public override bool Equals(object obj)
        {
            CBinding other = obj as CBinding;
            if (null == other)
            {
                return false;
            }
            // Parallel bindings compare on curve and type only; extend-end bindings must also
            // share the same end.
            return m_ModelCurveId == other.m_ModelCurveId && m_eBindingType == other.m_eBindingType
                && (EBindingType.eBindingParallelEdge == m_eBindingType || m_iEnd == other.m_iEnd);
        }

        public override int GetHashCode()
        {
            // The end is left out of the hash, so both ends of one curve share a bucket and Equals
            // separates them.
            return (null == m_ModelCurveId ? 0 : m_ModelCurveId.IntegerValue) * 2 + (int)m_eBindingType;
        }

        /// <summary>
        /// 边两侧的面中取法线与剖面法线最接近垂直的面，即穿过剖面的面
        /// </summary>
        private void CalcBindingFace(XYZ xyzToModel)
        {
            // The midpoint uses the edge's normalized parameter in its own coordinates; only the
            // normal is transformed below.
            XYZ xyzMid = m_bindingEdge.Evaluate(0.5);
            double dbMinCos = double.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                Face face = m_bindingEdge.GetFace(i);
                // A missing face or failed projection skips that side; if both sides fail,
                // m_bindingFace stays null.
                IntersectionResult ir = null == face ? null : face.Project(xyzMid);
                if (null == ir)
                {
                    continue;
                }
                XYZ xyzNormal = m_trans.OfVector(face.ComputeNormal(ir.UVPoint));
                // The smallest |cos| marks the face most perpendicular to the section. For
                // example, a face parallel to the section gives 1 and loses to a face at right
                // angles, which gives 0.
                double dbCos = Math.Abs(Math.Cos(xyzNormal.AngleTo(m_xyzRefNormal)));
                if (dbCos < dbMinCos)
                {
                    dbMinCos = dbCos;
                    m_bindingFace = face;
                    m_bPositiveNormalWithFace = xyzNormal.AngleTo(xyzToModel) < Math.PI / 2;
                }
            }
        }

        /// <summary>
        /// 绑定面的边中与绑定边同在剖面上的边
        /// </summary>
        private void CalcBindingEdges(XYZ xyzEdgeMid)
        {
            if (null != m_bindingFace)
            {
                foreach (EdgeArray loop in m_bindingFace.EdgeLoops)
                {
                    foreach (Edge edge in loop)
                    {
                        Curve curve = edge.AsCurve().CreateTransformed(m_trans);
                        // Keeps face edges whose two endpoints both lie within 0.0001 of the
                        // section plane through the bound edge's midpoint.
                        if (GetDisToSection(curve.GetEndPoint(0), xyzEdgeMid) < 0.0001 && GetDisToSection(curve.GetEndPoint(1), xyzEdgeMid) < 0.0001)
                        {
                            // A collected edge whose midpoint matches the bound edge is stored as
                            // m_bindingEdge itself, so the Contains check below finds it.
                            m_listbindingEdge.Add(curve.Evaluate(0.5, true).IsAlmostEqualTo(xyzEdgeMid) ? m_bindingEdge : edge);
                        }
                    }
                }
            }
            // Ensures the bound edge is always in the list, inserted first when the loop did not
            // add it, for example when no face was found.
            if (!m_listbindingEdge.Contains(m_bindingEdge))
            {
                m_listbindingEdge.Insert(0, m_bindingEdge);
            }
        }

        /// <summary>
        /// 点到过xyzOnSection的剖面的距离
        /// </summary>
        private double GetDisToSection(XYZ xyzPoint, XYZ xyzOnSection)
        {
            XYZ xyzVec = xyzPoint - xyzOnSection;
            if (xyzVec.GetLength() < 0.000001)
            {
                return 0;
            }
            // Length times the cosine of the angle to the normal gives the component along the
            // normal. For example, a vector of length 2 at 60 degrees is 1 from the plane; tiny
            // vectors return 0 above because their angle is undefined.
            return Math.Abs(xyzVec.GetLength() * Math.Cos(xyzVec.AngleTo(m_xyzRefNormal)));
        }

        /// <summary>
        /// 模型线端点沿切向到边的距离，切线与边不相交时取到边的垂直距离
        /// </summary>
        private static double GetDisAlongTangent(Curve curModel, Curve curEdgeUnbound, int iEnd)
        {
            XYZ xyzEnd = curModel.GetEndPoint(iEnd);
            // An unbound line along the tangent at the chosen end, with iEnd 0 or 1 used as the
            // normalized parameter.
            Line line = Line.CreateUnbound(xyzEnd, curModel.ComputeDerivatives(iEnd, true).BasisX.Normalize());
            IntersectionResultArray ira = null;
            double dbDis = double.MaxValue;
            // Only an Overlap result is read, and the nearest of several intersections wins.
            if (SetComparisonResult.Overlap == curEdgeUnbound.Intersect(line, out ira) && null != ira)
            {
                for (int i = 0; i < ira.Size; i++)
                {
                    dbDis = Math.Min(dbDis, xyzEnd.DistanceTo(ira[i].XYZPoint));
                }
            }
            // When the tangent misses the edge's extension, for example because it runs parallel
            // to it, the perpendicular distance is used instead.
            return dbDis < double.MaxValue ? dbDis : curEdgeUnbound.Project(xyzEnd).Distance;
        }
    }
}
