namespace IxroBex.CommonClasses
{
    /// <summary>
    /// 钢筋布置方式。界面上只有"按间距"和"按数量"两种，各模块用不同的名字称呼"按数量"，
    /// 它们是同一个值
    /// </summary>
    public enum ERebarLayoutType
    {
        /// <summary>
        /// 按间距，布置值为间距(mm)
        /// </summary>
        eLayout_Interval,
        /// <summary>
        /// 按数量，布置值为根数
        /// </summary>
        eLayout_Number,
        ELayoutType_Number = eLayout_Number,
        eLayout_TopNumSpace = eLayout_Number,
        enum_MinimumClearSpacing = eLayout_Number,
    }

    /// <summary>
    /// 剖面布筋的跨内数量方式：恒定数量即按数量布置
    /// </summary>
    public static class CSpanCountType
    {
        public const ERebarLayoutType enum_Const = ERebarLayoutType.eLayout_Number;
    }

    /// <summary>
    /// 平面布筋的布置方式：Direct 即布置值直接是根数
    /// </summary>
    public static class ELayoutType
    {
        public const ERebarLayoutType Direct = ERebarLayoutType.eLayout_Number;
    }

    /// <summary>
    /// 承台钢筋的层
    /// </summary>
    public enum EPlatformRebarType
    {
        E_TopRebar,
        E_MidRebar,
        E_BotRebar,
    }

    /// <summary>
    /// 模型线的线样式
    /// </summary>
    public enum ELineStyle
    {
        ECommonStyle,
        EFreeLineStyle,
        EProfileLineStyle,
        EHookLineStyle,
    }

    /// <summary>
    /// 模型线的绑定方式
    /// </summary>
    public enum EBindingType
    {
        /// <summary>
        /// 指定平行边
        /// </summary>
        eBindingParallelEdge,
        /// <summary>
        /// 指定延伸端点
        /// </summary>
        eBindingExtendEnd,
    }

    /// <summary>
    /// 待创建钢筋参数的状态
    /// </summary>
    public enum EParamState
    {
        eState_Start,
        eState_ParamFilled,
        eState_Finish,
    }

    /// <summary>
    /// 拉钩筋的布置方式
    /// </summary>
    public enum EHookLayType
    {
        /// <summary>
        /// 并列：各剖面的拉钩对齐
        /// </summary>
        eLayType_Parallel,
        /// <summary>
        /// 交错：相邻剖面的拉钩错开半个间距
        /// </summary>
        eLayType_Cross,
    }

    /// <summary>
    /// 曲线的端点
    /// </summary>
    public enum eEndPointType
    {
        eunm_StartPoint,
        enum_EndPoint,
    }
}
