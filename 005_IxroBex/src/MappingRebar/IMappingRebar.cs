/*
 * Base for rebar mapping handlers: one abstract entry point where the function code picks the step
 * and the parameter object carries rebar data.
 */
using Autodesk.Revit.DB;
using CommonToolUnit;
using RevitMgr;
using RevitLog;
using Autodesk.Revit.UI;
using IxroBex.CommonClasses;

namespace IxroBex.MappingRebar
{
    public abstract class IMappingRebar
    {
        /// <summary>
        /// 对各种配筋形式钢筋进行配置处理
        /// </summary>
        /// <param name="eFunc">操作的功能类别</param>
        /// <param name="pParam">钢筋信息</param>
        /// <returns>配置后的结果，是否成功</returns>
        public abstract bool RunMappingRebar(FunctionType eFunc, CParam pParam);
    }
}
