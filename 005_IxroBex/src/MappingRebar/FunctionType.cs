/*
 * Lists the rebar command identifiers and the two mesh-rebar layout styles as enums.
 */
namespace IxroBex.MappingRebar
{
    /// <summary>
    /// 布筋命令。按钮命令注册到工厂时用的名字与布筋类判断时用的名字不同的，取同一个值
    /// </summary>
    public enum FunctionType
    {
        /// <summary>
        /// 完成：校验并创建所有待完成的钢筋
        /// </summary>
        enum_Execute,
        enum_Cancel,
        /// <summary>
        /// 创建前校验参数
        /// </summary>
        enum_CheckRebarParamData,
        /// <summary>
        /// 收集绘制的模型线等参数
        /// </summary>
        enum_FillParam,

        /// <summary>
        /// 隧道钢筋
        /// </summary>
        enum_Drawing_Double_Cables,
        /// <summary>
        /// enum_Start takes the value of enum_Drawing_Double_Cables (4, counting from enum_Execute
        /// = 0), and enum_Tunnel_Up_Edge continues at 5. Every alias below works the same way, so
        /// inserting or reordering members above shifts all later values.
        /// </summary>
        enum_Start = enum_Drawing_Double_Cables,
        enum_Tunnel_Up_Edge,
        enum_Tunnel_Up_ModelCurve,
        enum_Tunnel_Down_Edge,
        enum_Tunnel_Down_ModelCurve,

        enum_Pile_Rebar,
        enum_Pile = enum_Pile_Rebar,
        enum_Platform,
        enum_Mesh_Rebar,
        enum_Rebar_MeshPlane = enum_Mesh_Rebar,

        enum_Profile_Rebar,
        enum_Profile_ParallelEdge,
        enum_Free_Rebar,
        enum_Free_Edge,
        enum_Free_ExtendEnd,
        enum_Hook_Rebar,
        enum_Hook_Edge,
        enum_DrawBaseLine,

        enum_Extend_Trim,
        enum_ExtensionTrim = enum_Extend_Trim,
    }

    /// <summary>
    /// 平面布筋的方式
    /// </summary>
    public enum EMeshRebarStyle
    {
        EPlaneStyle,
        EProfileStyle,
    }
}
