/*
 * Carries a set of main-rebar settings as plain get/set properties: an EZJStyle choice, a layout
 * kind with its value, two top lengths, and three SingleMainRebarInfo slots. No property validates
 * or derives anything, so each value reads back exactly as last written. Callers own any
 * consistency between the layout kind and its value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using IxroBex.CommonClasses;

namespace IxroBex.ShowDialog.PilePlatform
{
    public class MainRebarData
    {
        // 主筋样式
        EZJStyle m_eMainRebarType;
        // 主筋布置形式
        ERebarLayoutType m_DistributeStyle;
        // 主筋布置间距
        double m_DistributeValue;
        // 顶部长度
        double m_TopLength;
        // 顶部标高长度
        double m_TopLevelLength;
        // 第一种主筋样式
        SingleMainRebarInfo m_firstMainRebar;
        // 第二种主筋样式
        SingleMainRebarInfo m_secondMainRebar;
        // 第三种主筋样式
        SingleMainRebarInfo m_thirdMainRebar;

        public EZJStyle EMainRebarType
        {
            get { return m_eMainRebarType; }
            set { m_eMainRebarType = value; }
        }

        public ERebarLayoutType LayoutStyle
        {
            get { return m_DistributeStyle; }
            set { m_DistributeStyle = value; }
        }
        /// <summary>
        /// Stored as given, with no range check. It is not tied to LayoutStyle, so a value set
        /// under one layout kind stays after LayoutStyle changes.
        /// </summary>
        public double LayoutValue
        {
            get { return m_DistributeValue; }
            set { m_DistributeValue = value; }
        }
        public double TopLength
        {
            get { return m_TopLength; }
            set { m_TopLength = value; }
        }
        public double TopLevelLength
        {
            get { return m_TopLevelLength; }
            set { m_TopLevelLength = value; }
        }
        /// <summary>
        /// The empty constructor leaves all three slots null. A caller must assign each slot before
        /// reading its members.
        /// </summary>
        public SingleMainRebarInfo FirstMainRebar
        {
            get { return m_firstMainRebar; }
            set { m_firstMainRebar = value; }
        }
        public SingleMainRebarInfo SecondMainRebar
        {
            get { return m_secondMainRebar; }
            set { m_secondMainRebar = value; }
        }
        public SingleMainRebarInfo ThirdMainRebar
        {
            get { return m_thirdMainRebar; }
            set { m_thirdMainRebar = value; }
        }
        // 构造函数
        public MainRebarData() { }
    }
}
