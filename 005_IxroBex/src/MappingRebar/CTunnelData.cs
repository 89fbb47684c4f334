/*
 * Holds the per-category curves, points and transforms for tunnel rebar mapping, keyed by
 * ERebarCategory. The three dictionaries stay empty until Init fills each with the same four
 * categories, so a lookup by category before Init throws. Init also empties the shared lists,
 * zeroes the cover distance and resets m_trans, but leaves m_xyzNormal unchanged.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using IxroBex.ShowDialog.Tunnel;

namespace IxroBex.MappingRebar
{
    public class CTunnelData
    {
        /// <summary>
        /// 环筋数据
        /// </summary>
        public Dictionary<ERebarCategory, CCurveInfo> m_dicCyclicData = new Dictionary<ERebarCategory, CCurveInfo>();
        /// <summary>
        /// 环筋的变换矩阵
        /// </summary>
        public IList<Transform> m_listCyclicTransforms = new List<Transform>();

        /// <summary>
        /// 弯筋数据
        /// </summary>
        public Dictionary<ERebarCategory, CCurveInfo> m_dicHookRefData = new Dictionary<ERebarCategory, CCurveInfo>();
        /// <summary>
        /// Point lists per category; Init gives this dictionary the same keys and flags as the two
        /// curve dictionaries.
        /// </summary>
        public Dictionary<ERebarCategory, CPtInfo> m_dicLongitudinalData = new Dictionary<ERebarCategory, CPtInfo>();
        /// <summary>
        /// 自由钩筋中模型曲线
        /// </summary>
        public IList<Curve> m_listHookCurves = new List<Curve>();
        /// <summary>
        /// 参照几何
        /// </summary>
        public IList<Curve> m_listRefBaseCurves = new List<Curve>();
        /// <summary>
        /// 所有纵筋的变换矩阵
        /// </summary>
        public IList<IList<Transform>> m_listlistLongitudinalTrans = new List<IList<Transform>>();
        /// <summary>
        /// 隧道环筋模型的变换矩阵
        /// </summary>
        public Transform m_trans = Transform.Identity;
        /// <summary>
        /// 隧道保护层厚度
        /// </summary>
        public double m_dbCoverDistance = 10.0 / 304.8;
        /// <summary>
        /// 隧道环筋模型变换的向量
        /// </summary>
        public XYZ m_xyzNormal = XYZ.BasisX;

        public void Init()
        {
            // Clearing first matters because Dictionary.Add throws on a duplicate key, so a second
            // Init call would otherwise fail.
            m_dicCyclicData.Clear();
            m_dicHookRefData.Clear();
            m_dicLongitudinalData.Clear();
            m_listHookCurves.Clear();
            IList<ERebarCategory> listCurves = new List<ERebarCategory>() { ERebarCategory.eCategory_NCECZXZJ, ERebarCategory.eCategory_NCYGZXZJ, ERebarCategory.eCategory_WCECZXZJ, ERebarCategory.eCategory_WCYGZXZJ };
            bool bIsOut;
            foreach (ERebarCategory enumCategory in listCurves)
            {
                bIsOut = true;
                // Only the two NC categories get false; for example, eCategory_WCYGZXZJ keeps
                // true.
                if (enumCategory == ERebarCategory.eCategory_NCYGZXZJ || enumCategory == ERebarCategory.eCategory_NCECZXZJ)
                {
                    bIsOut = false;
                }
                // Each dictionary gets its own instance, so changing one category's data in one
                // dictionary leaves the same category in the others untouched.
                m_dicHookRefData.Add(enumCategory, new CCurveInfo(bIsOut));
                m_dicCyclicData.Add(enumCategory, new CCurveInfo(bIsOut));
                m_dicLongitudinalData.Add(enumCategory, new CPtInfo(bIsOut));
            }
            // Replaces the field's 10/304.8 default, which is 10 mm expressed in feet, with zero.
            m_dbCoverDistance = 0;
            m_listRefBaseCurves.Clear();
            m_listCyclicTransforms.Clear();
            m_listlistLongitudinalTrans.Clear();
            m_trans = Transform.Identity;
        }
    }
}
