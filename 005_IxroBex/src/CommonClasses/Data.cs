/*
 * Holds small shared data types: a millimetre-to-foot constant, value structs for a created rebar,
 * a UI layout parameter and the arguments for recreating a rebar, plus mutable classes for bar
 * standards and pile or platform dimensions. Besides the constant, they contain only constructors
 * that copy arguments into fields, with no other logic.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace IxroBex.CommonClasses
{
    public static class CCommonFunc
    {
        /// <summary>
        /// 毫米转换为Revit内部单位英尺，1/304.8
        /// </summary>
        public const double sc_fMMToFeet = 0.0032808398950131;
    }

    /// <summary>
    /// 创建出的一根钢筋及其起点、终点
    /// </summary>
    public struct stRebarInfo
    {
        public Rebar m_rebar;
        public XYZ m_xyzStart;
        public XYZ m_xyzEnd;

        public stRebarInfo(Rebar rebar, XYZ xyzStart, XYZ xyzEnd)
        {
            m_rebar = rebar;
            m_xyzStart = xyzStart;
            m_xyzEnd = xyzEnd;
        }
    }

    /// <summary>
    /// 界面上一类钢筋的参数：布置方式、布置值和钢筋类型。布置值按界面给出的形式保存为文字或数值
    /// </summary>
    public struct stRebarPtyParam
    {
        public ERebarLayoutType m_eLayoutType;
        public string m_sLayoutValue;
        public double m_dLayoutValue;
        public RebarBarType m_rebarBartype;

        /// <summary>
        /// This constructor zeroes the numeric value and the other one nulls the text, so readers
        /// must check which form was filled.
        /// </summary>
        public stRebarPtyParam(ERebarLayoutType eLayoutType, string sLayoutValue, RebarBarType rebarBartype)
        {
            m_eLayoutType = eLayoutType;
            m_sLayoutValue = sLayoutValue;
            m_dLayoutValue = 0;
            m_rebarBartype = rebarBartype;
        }

        public stRebarPtyParam(ERebarLayoutType eLayoutType, double dLayoutValue, RebarBarType rebarBartype)
        {
            m_eLayoutType = eLayoutType;
            m_sLayoutValue = null;
            m_dLayoutValue = dLayoutValue;
            m_rebarBartype = rebarBartype;
        }
    }

    /// <summary>
    /// 重新创建一根钢筋所需的数据，对应 Rebar.CreateFromCurves 的参数
    /// </summary>
    public struct stCreateRebarInfo
    {
        /// <summary>
        /// Holds only references, so recreating a rebar from it depends on these elements still
        /// being valid.
        /// </summary>
        public RebarBarType barType;
        public RebarHookType startHook;
        public RebarHookType endHook;
        public Element host;
        public XYZ norm;
        public RebarHookOrientation startHookOrient;
        public RebarHookOrientation endHookOrient;
        public IList<IList<Curve>> listCurves;
    }

    /// <summary>
    /// 一个方向钢筋的规格：钢筋类型、布置方式、布置值
    /// </summary>
    public class RebarStandards
    {
        public RebarStandards(RebarBarType rebarBarType, ERebarLayoutType eLayoutStyle, string strLayoutValue)
        {
            RebarBarType = rebarBarType;
            ELayoutStyle = eLayoutStyle;
            LayoutValue = strLayoutValue;
        }

        public RebarBarType RebarBarType { get; set; }
        public ERebarLayoutType ELayoutStyle { get; set; }
        public string LayoutValue { get; set; }
    }

    /// <summary>
    /// 桩、承台的标高、高度(英尺)及顶、底中心点
    /// </summary>
    public class PilePlatformData
    {
        public double dTopElevation;
        public double dBotElevation;
        public double dPileHeight;
        public double dPileProfileRadius;
        public double dPlatfromHeight;
        public XYZ pTopPt;
        public XYZ pBotPt;
    }
}
