/*
 * Holds plain geometric values for rebar layout: a struct bundling a helix's center point, height
 * and m_dPipch value, a class describing a rectangle by an origin point and two vectors, and a
 * class carrying three radii. None of these types compute anything, since every property only
 * reads or writes its backing field, so callers own all checking and consistency between values.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// As a struct it is copied on assignment, but m_centerPt is a reference-type field, so copies
    /// share the same XYZ object.
    /// </summary>
    public struct stHelixRebarInfo
    {
        public XYZ m_centerPt;
        public double m_dHeight;
        public double m_dPipch;
        /// <summary>
        /// Arguments are stored exactly as given, so a zero or negative height or m_dPipch is kept
        /// without complaint.
        /// </summary>
        public stHelixRebarInfo(XYZ centerPt, double dHeight, double dPipch)
        {
            this.m_centerPt = centerPt;
            this.m_dHeight = dHeight;
            this.m_dPipch = dPipch;
        }
    }
    /// <summary>
    /// Size and orientation both come from the two vectors' lengths and directions, and nothing
    /// here requires them to be perpendicular.
    /// </summary>
    public class RebarRectBox
    {
        /// <summary>
        /// 起始点
        /// </summary>
        private XYZ m_originPt;
        /// <summary>
        /// 宽度
        /// </summary>
        private XYZ m_xVec;
        /// <summary>
        /// 高度
        /// </summary>
        private XYZ m_yVec;
        public XYZ OriginPt
        {
            get
            {
                return this.m_originPt;
            }
            set
            {
                this.m_originPt = value;
            }
        }
        public XYZ XVec
        {
            get
            {
                return this.m_xVec;
            }
            set
            {
                this.m_xVec = value;
            }
        }
        public XYZ YVec
        {
            get
            {
                return this.m_yVec;
            }
            set
            {
                this.m_yVec = value;
            }
        }
    }
    /// <summary>
    /// Each radius stays 0.0 until its setter is called, because the fields are doubles with no
    /// initializer.
    /// </summary>
    class ReabarLayoutRadius
    {
        /// <summary>
        /// 螺旋箍筋半径
        /// </summary>
        private double m_HelixRebarRadius;
        /// <summary>
        /// 轴向半径
        /// </summary>
        private double m_MianRebarRadius;
        /// <summary>
        /// 约束筋圆弧半径
        /// </summary>
        private double m_ReinforcedRebarRadius;

        public double HelixRebarRadius
        {
            get
            {
                return this.m_HelixRebarRadius;
            }
            set
            {
                this.m_HelixRebarRadius = value;
            }
        }
        public double MianRebarRadius
        {
            get
            {
                return this.m_MianRebarRadius;
            }
            set
            {
                this.m_MianRebarRadius = value;
            }
        }
        public double ReinforcedRebarRadius
        {
            get
            {
                return this.m_ReinforcedRebarRadius;
            }
            set
            {
                this.m_ReinforcedRebarRadius = value;
            }
        }
    }
}
