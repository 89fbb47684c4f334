/*
 * Defines the objects that hold a pending rebar command until finish or cancel. CParam carries the
 * handling rebar class and a state, and CViewSectionParam holds the section view and its reference
 * plane. CRebarParam and its profile, free and hook subclasses add the host, the drawn model
 * curves, the bindings and the bar settings. The validity checks let stale parameters be dropped
 * once the model objects they point to are deleted.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.MappingRebar;
using RevitMgr;

namespace IxroBex.CommonClasses
{
    /// <summary>
    /// 一次待完成的布筋命令的参数，由处理它的布筋类执行
    /// </summary>
    public class CParam
    {
        public IMappingRebar m_pMappingRebar = null;
        public EParamState m_CommandState = EParamState.eState_Start;

        /// <summary>
        /// 参数所依赖的模型对象是否仍然存在；无效的参数在下一个命令前被移除
        /// </summary>
        public virtual bool IsValidParam()
        {
            // A base parameter refers to no model object, so it never becomes invalid.
            return true;
        }
    }

    /// <summary>
    /// 剖面视图及其参照平面，同一批钢筋共用
    /// </summary>
    public class CViewSectionParam
    {
        /// <summary>
        /// 拾取的剖切平面
        /// </summary>
        public Reference m_Reference = null;
        /// <summary>
        /// 剖切平面上创建的参照平面，模型线绘制在它上面
        /// </summary>
        public ReferencePlane m_refPlane = null;
        public XYZ m_xyzFaceNormal = null;
        public XYZ m_xyzOrigin = null;
        /// <summary>
        /// 切换到剖面前的活动视图
        /// </summary>
        public ElementId m_oldViewId = null;
        public ViewSection m_viewSection = null;

        /// <summary>
        /// 剖面视图和参照平面都已创建且未被删除
        /// </summary>
        public bool IsViewSectionValid()
        {
            // Both the view and the plane must exist and be valid; a deleted reference plane
            // invalidates the section even if the view survives.
            return null != m_viewSection && m_viewSection.IsValidObject
                && null != m_refPlane && m_refPlane.IsValidObject;
        }
    }

    /// <summary>
    /// 在剖面上绘制模型线布置的钢筋的参数
    /// </summary>
    public class CRebarParam : CParam
    {
        /// <summary>
        /// 绘制的基线，所有参数共用
        /// </summary>
        public static IList<Curve> m_listbaseCurves = null;

        public CViewSectionParam m_viewSection = null;
        public Element m_host = null;
        /// <summary>
        /// Key:模型线在模型线链中的序号，Value:模型线
        /// </summary>
        public IDictionary<int, ElementId> m_dicModelCurveIds = new Dictionary<int, ElementId>();
        public IList<CBinding> m_listBindings = new List<CBinding>();
        public RebarBarType m_rebarType = null;
        public string m_sLayoutValue = null;

        /// <summary>
        /// 钢筋主体、剖面或钢筋类型已被删除，或已收集的模型线全部被删除时无效
        /// </summary>
        public override bool IsValidParam()
        {
            if (null == m_host || !m_host.IsValidObject)
            {
                return false;
            }
            if (null == m_viewSection || !m_viewSection.IsViewSectionValid())
            {
                return false;
            }
            // A null bar type is accepted; only a bar type that was set and later deleted makes
            // the parameter invalid.
            if (null != m_rebarType && !m_rebarType.IsValidObject)
            {
                return false;
            }
            // A parameter with no collected curves yet counts as valid, so a freshly started one
            // is kept.
            if (m_dicModelCurveIds.Count == 0)
            {
                return true;
            }
            foreach (KeyValuePair<int, ElementId> kvp in m_dicModelCurveIds)
            {
                // One surviving model curve is enough. For example, with curves 0, 1 and 2 where 0
                // and 1 were deleted, the parameter stays valid.
                if (null != CRevitMgr.GetInstance.GetElement(kvp.Value))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 自由绘筋参数
    /// </summary>
    public class CRebarFreeParam : CRebarParam
    {
    }

    /// <summary>
    /// 拉钩筋参数
    /// </summary>
    public class CRebarHookParam : CRebarParam
    {
        /// <summary>
        /// 拉钩角度(度)
        /// </summary>
        public double m_dbHookAngle;
        /// <summary>
        /// 拉钩的生成方向(度)
        /// </summary>
        public double m_dbGenerateDirection;
        public EHookLayType m_eLayoutType;
    }

    /// <summary>
    /// 剖面布筋参数
    /// </summary>
    public class CRebarProfileParam : CRebarParam
    {
        public double m_dbBendAngle;
        public double m_dbBendLength;
        /// <summary>
        /// 预留长度，"裁剪,延伸"(mm)
        /// </summary>
        public string m_sReserveLength;
        public ERebarLayoutType m_eLayoutType;
    }
}
