/*
 * Wraps one Revit UIApplication in a lazily created single instance and gives the add-in access to
 * the active document, its rebar bar types and shapes, family symbols, element geometry, line
 * graphics styles and ribbon panels. Initialize must be called with the UIApplication first; until
 * then every document getter returns null. Most editing helpers share one Transaction field:
 * StartTransaction disposes whatever it held and opens a new one, the work runs, and
 * CommitTransaction or RollBackTransaction closes it. Because of that shared field, helpers that
 * open their own transaction have to run before an outer caller starts its transaction, not inside
 * it. A separate TransactionGroup field follows the same start, commit and roll-back pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CommonToolUnit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using RevitLog;
using IxroBex.FailureHandling;
using Autodesk.Revit.DB.Structure;

namespace RevitMgr
{
    /// <summary>
    /// Single-instance manager; the private constructor means the only instance comes from
    /// GetInstance.
    /// </summary>
    internal class CRevitMgr
    {
        #region 变量定义
        /// <summary>
        /// Document path last seen by IsActiveDocumentChange. It stays null until the first call
        /// records the active document's PathName.
        /// </summary>
        private string m_sActiveDocumentPathName = null;
        /// <summary>
        /// Revit的Application
        /// </summary>
        private UIApplication m_RvtUIApp;
        /// <summary>
        /// RevitMgr 单实例对象
        /// </summary>
        private static CRevitMgr m_RevitMgr = null;
        /// <summary>
        /// Transction
        /// </summary>
        private Transaction m_transaction = null;
        /// <summary>
        /// 事务组
        /// </summary>
        private TransactionGroup m_transactionGroup = null;
        /// <summary>
        /// Maps each line style to the ElementId of the GraphicsStyle that GetGraphicsStyle created
        /// or found. Ids are checked against the document on every lookup, and stale entries are
        /// dropped.
        /// </summary>
        private IDictionary<IxroBex.CommonClasses.ELineStyle, ElementId> m_dicGraphicsStyles = new Dictionary<IxroBex.CommonClasses.ELineStyle, ElementId>();

        /// <summary>
        /// 根据直径进行钢筋类型的比较
        /// </summary>
        Comparison<RebarBarType> lbomparison = (bartype1, bartype2) =>
        {
            // Sorts by the integer before the first space, so bar sizes come out in numeric rather
            // than text order. For example, "10 X" and "8 X" give 10 and 8, so "8 X" sorts first,
            // although plain string comparison would put "10 X" first. A null name sorts before
            // any non-null name.
            string sName1 = bartype1.Name;
            string sName2 = bartype2.Name;
            if (sName1 == null)
            {
                if (sName2 == null)
                    return 0;
                else
                    return -1;
            }
            if (sName2 == null)
                return 1;
            // Split always returns at least one element, so index 0 exists. TryParse leaves 0 when
            // the leading token is not a number.
            string[] trypars1 = sName1.Split(new char[] { ' ' });
            string[] trypars2 = sName2.Split(new char[] { ' ' });
            int num1 = 0, num2 = 0;
            int.TryParse(trypars1[0], out num1);
            int.TryParse(trypars2[0], out num2);
            // The string comparison stays the result when either name has no nonzero leading
            // number or when both numbers are equal.
            int icmp = sName1.CompareTo(sName2);
            if (num1 != 0 && num2 != 0)
            {
                if (num1 > num2)
                {
                    icmp = 1;
                }
                else if (num1 < num2)
                {
                    icmp = -1;
                }

            }
            return icmp;
        };

        /// <summary>
        /// Name-to-type cache that GetRebarbarType fills and GetRebarBarTypeByName reads. It is
        /// null until GetRebarbarType has run once.
        /// </summary>
        private Dictionary<String, RebarBarType> m_dicRebarBarType = null;
        #endregion
        #region 构造函数
        private CRevitMgr()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="rvtApp"></param>
        internal void Initialize(UIApplication rvtApp)
        {
            // Any transaction left from earlier use is disposed and dropped, so the next
            // StartTransaction begins from nothing. The transaction group field is not reset here.
            m_RvtUIApp = rvtApp;
            if (m_transaction != null)
            {
                m_transaction.Dispose();
                m_transaction = null;
            }
        }

        /// <summary>
        /// 获取revit app
        /// </summary>
        /// <returns></returns>
        public Autodesk.Revit.ApplicationServices.Application GetRvtApp()
        {
            if (null == m_RvtUIApp)
                return null;
            return m_RvtUIApp.Application;
        }
        /// <summary>
        /// 获得当前工程文档
        /// </summary>
        /// <returns>当前工程文档</returns>
        public UIDocument GetRvtUIDoc()
        {
            if (null == m_RvtUIApp)
                return null;
            return m_RvtUIApp.ActiveUIDocument;
        }
        /// <summary>
        /// 当前工程
        /// </summary>
        /// <returns>当前工程文档</returns>
        public Document GetRvtDoc()
        {
            // Null when Initialize has not run or no document is active in the UI.
            if (null == m_RvtUIApp || null == m_RvtUIApp.ActiveUIDocument)
                return null;
            return m_RvtUIApp.ActiveUIDocument.Document;
        }

        /// <summary>
        ///  获得当前工程文档
        /// </summary>
        /// <returns>当前工程文档</returns>
        public UIApplication GetRvtUIApp()
        {
            return m_RvtUIApp;
        }
        public List<RebarBarType> GetRvtRebarBarTypeList()
        {
            // Every RebarBarType element in the active document, in collector order. Callers that
            // need size order sort the result, as GetRebarbarType does.
            FilteredElementCollector collector = new FilteredElementCollector(GetRvtDoc());
            collector.OfClass(typeof(RebarBarType));
            return collector.Cast<RebarBarType>().ToList<RebarBarType>();
        }
        /// <summary>
        /// 获取RebarShape
        /// </summary>
        /// <returns></returns>
        public List<RebarShape> GetRvtRebarShapeList()
        {
            FilteredElementCollector collector = new FilteredElementCollector(GetRvtDoc());
            collector.OfClass(typeof(RebarShape));
            return collector.Cast<RebarShape>().ToList<RebarShape>();
        }

        /// <summary>
        /// 获取rebarbartype
        /// </summary>
        /// <returns></returns>
        public Dictionary<String, RebarBarType> GetRebarbarType()
        {
            // Rebuilds the cache on every call: the bar types are sorted numerically and then
            // added by name. When two types share a name, the first one in sorted order wins and
            // the later ones are skipped.
            if (m_dicRebarBarType == null)
            {
                m_dicRebarBarType = new Dictionary<string, RebarBarType>();
            }
            m_dicRebarBarType.Clear();
            List<RebarBarType> listRebarBarTypes = GetRvtRebarBarTypeList();
            if (listRebarBarTypes != null)
            {
                listRebarBarTypes.Sort(lbomparison);
                foreach (RebarBarType rebarType in listRebarBarTypes)
                {
                    if (!m_dicRebarBarType.ContainsKey(rebarType.Name))
                    {
                        m_dicRebarBarType.Add(rebarType.Name, rebarType);
                    }
                }
            }
            return m_dicRebarBarType;
        }
        /// <summary>
        /// 获取RebarBarType
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public RebarBarType GetRebarBarTypeByName(string name)
        {
            // Reads only the cache. GetRebarbarType must have run first, because before that the
            // field is null, and types added to the document later are not seen until it runs
            // again.
            if (m_dicRebarBarType.ContainsKey(name))
                return m_dicRebarBarType[name];
            return null;
        }
        /// <summary>
        /// 设置模式选项卡状态
        /// </summary>
        /// <param name="bHided"></param>
        public static void SetModelPanelState(bool bHided)
        {
            // The panel's visibility follows the argument. When it is hidden, the app's ribbon
            // items are also switched to the state for the cancel function type.
            Autodesk.Windows.RibbonPanel modePanel = GetLubanSteelRibbonPanel("模式");
            if (modePanel != null)
                modePanel.IsVisible = bHided;
            if (!bHided)
                IxroBex.AppEntry.LbRebarAppUIMgr.instance.SetRibbonItemStateByFunctionType(IxroBex.MappingRebar.FunctionType.enum_Cancel);

        }
        /// <summary>
        /// 获取鲁班钢筋组件定制Panel
        /// </summary>
        /// <param name="strPanelName">指定panel名称，如模式、创建、修改</param>
        /// <returns></returns>
        public static Autodesk.Windows.RibbonPanel GetLubanSteelRibbonPanel(String strPanelName)
        {
            // Walks every ribbon tab and looks for one whose Id equals a fixed string. Inside it,
            // the first panel whose Source.Name equals the requested name is returned; otherwise
            // the result is null.
            foreach (Autodesk.Windows.RibbonTab tab in Autodesk.Windows.ComponentManager.Ribbon.Tabs)
            {
                if ("鲁班钢筋(Civil版)" == tab.Id)
                {
                    foreach (Autodesk.Windows.RibbonPanel panel in tab.Panels)
                    {
                        if (panel.Source.Name == strPanelName)
                            return panel;
                    }
                }
            }
            return null;

        }
        /// <summary>
        /// 根据elementid 获取element对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Element GetElement(ElementId id)
        {
            if (null == id)
                return null;
            Document doc = GetRvtDoc();
            if (null == doc)
                return null;
            return doc.GetElement(id);
        }

        /// <summary>
        ///  根据ElementId 获取revit对象
        /// </summary>
        /// <param name="refEle"></param>
        /// <returns></returns>
        public Element GetElement(Reference refEle)
        {
            if (null == refEle)
                return null;
            Document doc = GetRvtDoc();
            if (null == doc)
                return null;
            return doc.GetElement(refEle);
        }

        /// <summary>
        /// Deletes each id that still resolves to an element in the active document and skips ids
        /// that no longer resolve. The caller must already have an open transaction.
        /// </summary>
        public void DelElements(IList<ElementId> listElements)
        {
            Element ele;
            foreach (ElementId eleId in listElements)
            {
                ele = GetElement(eleId);
                if (ele != null)
                    GetRvtDoc().Delete(eleId);
            }
        }

        /// <summary>
        /// Resolves the id twice, first through GetElement and then directly on the document, and
        /// deletes only when both lookups and the document are non-null. Like DelElements, it needs
        /// an open transaction.
        /// </summary>
        public void DelElement(ElementId id)
        {
            Element ele = GetElement(id);
            Document doc = GetRvtDoc();
            if (ele != null && doc != null)
            {
                Element docEle = doc.GetElement(id);
                if (docEle != null)
                    doc.Delete(docEle.Id);
            }
        }
        /// <summary>
        /// 开启事务
        /// </summary>
        public void StartTransaction()
        {
            // Replaces the shared transaction with a new one named "Rebar" on the active document.
            // A newly built transaction is not Started, so the failure preprocessor is always
            // attached and Start is always called. Revit failures raised while this transaction
            // commits are routed to that preprocessor.
            if (m_transaction != null)
            {
                m_transaction.Dispose();
                m_transaction = null;
            }
            m_transaction = new Transaction(GetRvtDoc(), "Rebar");
            if (m_transaction.GetStatus() != TransactionStatus.Started)
            {
                FailureHandlingOptions failOption = m_transaction.GetFailureHandlingOptions();
                FailurePreproccessor fp = new FailurePreproccessor();
                failOption.SetFailuresPreprocessor(fp);
                m_transaction.SetFailureHandlingOptions(failOption);
                m_transaction.Start();
            }

        }
        /// <summary>
        /// 提交事务
        /// </summary>
        public void CommitTransaction()
        {
            // When no transaction exists, an unstarted one is created and nothing is committed.
            // Otherwise Commit runs only when the transaction is Started, so calling this again
            // after a commit or rollback does nothing.
            if (m_transaction == null)
            {
                m_transaction = new Transaction(GetRvtDoc(), "Rebar");
                return;
            }
            if (m_transaction.GetStatus() == TransactionStatus.Started)
                m_transaction.Commit();
        }
        /// <summary>
        /// 提交钢筋相关Transaction
        /// </summary>
        /// <param name="iCount">需要处理的次数</param>
        /// <returns></returns>
        public bool CommitTransaction(int iCount)
        {
            // Batching helper for long loops: with 5000 or more pending operations, the shared
            // transaction is committed and a fresh one started, and the method returns true. For
            // example, 4999 returns false and changes nothing, while 5000 commits, restarts and
            // returns true.
            if (iCount >= 5000)
            {
                GetInstance.CommitTransaction();
                GetInstance.StartTransaction();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 事务回滚
        /// </summary>
        public void RollBackTransaction()
        {
            // Same guard pattern as CommitTransaction: a missing transaction is created unstarted,
            // and RollBack runs only on a Started one.
            if (m_transaction == null)
            {
                m_transaction = new Transaction(GetRvtDoc(), "Rebar");
                return;
            }
            if (m_transaction.GetStatus() == TransactionStatus.Started)
                m_transaction.RollBack();
        }
        /// <summary>
        /// 开启事务组
        /// </summary>
        public void StartTransactionGroup()
        {
            // Group analogue of StartTransaction, named "RebarGroup" and with no failure
            // preprocessor. The shared transactions started inside it are merged or undone by
            // CommitTransactionGroup or RollBackTransactionGroup.
            if (m_transactionGroup != null)
            {
                m_transactionGroup.Dispose();
                m_transactionGroup = null;
            }
            m_transactionGroup = new TransactionGroup(GetRvtDoc(), "RebarGroup");
            if (m_transactionGroup.GetStatus() != TransactionStatus.Started)
            {
                m_transactionGroup.Start();
            }
        }
        /// <summary>
        /// 成功提交
        /// </summary>
        public void CommitTransactionGroup()
        {
            // A missing group is created unstarted and left uncommitted; a Started group is
            // committed.
            if (m_transactionGroup == null)
            {
                m_transactionGroup = new TransactionGroup(GetRvtDoc(), "RebarGroup");
                return;
            }
            if (m_transactionGroup.GetStatus() == TransactionStatus.Started)
                m_transactionGroup.Commit();

        }
        /// <summary>
        /// 失败退回
        /// </summary>
        public void RollBackTransactionGroup()
        {
            // A missing group is created unstarted; a Started group is rolled back, which also
            // undoes the transactions committed inside it.
            if (m_transactionGroup == null)
            {
                m_transactionGroup = new TransactionGroup(GetRvtDoc(), "RebarGroup");
                return;
            }
            if (m_transactionGroup.GetStatus() == TransactionStatus.Started)
                m_transactionGroup.RollBack();
        }

        /// <summary>
        /// 钢筋参照面名称
        /// </summary>
        public string RebarReferenceName
        {
            get
            {
                return "钢筋专用参考面";
            }
        }

        /// <summary>
        /// 局部参照面名称
        /// </summary>
        public string LocalReferenceName
        {
            get
            {
                return "局部参考面";
            }
        }

        /// <summary>
        /// 绘制基线参考面名称
        /// </summary>
        public string DrawBaseLineReferenceName
        {
            get
            {
                return "绘制基线参考面";
            }
        }

        /// <summary>
        /// 获取剪切族
        /// </summary>
        /// <returns></returns>
        public FamilySymbol GetCuttingSymbol()
        {
            // Looks up a structural framing symbol by its fixed name. If none is found, the family
            // file from the tool folder is loaded in its own transaction and the lookup is
            // repeated. The result is null when the load fails or the file holds no symbol of that
            // name.
            string fenceName = "切割构件";
            FamilySymbol fs = GetFamilySymbol(BuiltInCategory.OST_StructuralFraming, fenceName);
            if (fs == null)
            {
                StartTransaction();
                try
                {
                    Document doc = GetRvtDoc();
                    string sFamilyPath = CommonTools.GetFolderPath() + "梁-切割构件.rfa";
                    if (fenceName != null)
                        doc.LoadFamily(sFamilyPath);
                    CommitTransaction();
                }
                catch (Exception ex)
                {
                    CRevitLog.getInstance.WriteLogFile(ex.Message);
                    RollBackTransaction();
                }
                // The second lookup runs after the load transaction has closed, because
                // GetFamilySymbol starts the shared transaction itself.
                fs = GetFamilySymbol(BuiltInCategory.OST_StructuralFraming, fenceName);
            }

            return fs;

        }
        /// <summary>
        /// 获取已有剪切族实例Id
        /// </summary>
        /// <returns></returns>
        public IList<ElementId> GetCuttingInstanceIds()
        {
            // Returns an empty list, after showing an error dialog, when the symbol cannot be
            // obtained. Otherwise it returns the ids of framing FamilyInstances whose symbol is
            // that exact symbol.
            IList<ElementId> reValue = new List<ElementId>();

            FamilySymbol fs = GetCuttingSymbol();
            if (fs == null)
            {
                TaskDialog.Show("Error", "缺少剪切族");
                return reValue;
            }

            Document doc = GetInstance.GetRvtDoc();
            if (doc == null)
                return reValue;

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            IList<Element> allElements = collector.OfCategory(BuiltInCategory.OST_StructuralFraming).OfClass(typeof(FamilyInstance)).ToElements();
            FamilyInstance fi;
            foreach (Element ele in allElements)
            {
                fi = ele as FamilyInstance;
                if (fi != null && fi.Symbol.Id == fs.Id)
                {
                    reValue.Add(fi.Id);
                }
            }
            return reValue;
        }
        /// <summary>
        /// 删除所有剪切实族实例
        /// </summary>
        public void DeleteCuttingInstance()
        {
            // The ids are gathered before StartTransaction. GetCuttingInstanceIds can reach
            // GetFamilySymbol, which restarts the shared transaction and would dispose the one
            // opened for the delete.
            IList<ElementId> allFences = GetCuttingInstanceIds();
            // 删除所有的剪切体
            StartTransaction();
            try
            {
                DelElements(allFences);
                CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                RollBackTransaction();
            }

        }
        /// <summary>
        /// 穿透都符号
        /// </summary>
        /// <returns></returns>
        public FamilySymbol GetThroughSymbol()
        {
            // Same load-if-missing pattern as GetCuttingSymbol, but for a generic model symbol
            // whose family file sits one folder above the tool folder.
            string fenceName = "RebarThroughSymbol";
            FamilySymbol fs = GetFamilySymbol(BuiltInCategory.OST_GenericModel, fenceName);
            if (fs == null)
            {
                StartTransaction();
                try
                {
                    Document doc = GetRvtDoc();
                    string sFamilyPath = CommonTools.GetFolderPath() + "..\\ThrougthSymbol.rfa";
                    if (fenceName != null)
                        doc.LoadFamily(sFamilyPath);
                    CommitTransaction();
                }
                catch (Exception ex)
                {
                    CRevitLog.getInstance.WriteLogFile(ex.Message);
                    RollBackTransaction();
                }
                fs = GetFamilySymbol(BuiltInCategory.OST_GenericModel, fenceName);
            }

            return fs;
        }
        /// <summary>
        /// 设置当前工作平面
        /// </summary>
        /// <param name="plane"></param>
        public void SetCurViewWorkPlane(Plane plane)
        {
            // Creates a SketchPlane from the given plane and makes it the active view's work
            // plane. Any failure is logged and rolled back, leaving the view unchanged.
            GetInstance.StartTransaction();

            try
            {
                //set workplane
                SketchPlane sketch = SketchPlane.Create(GetInstance.GetRvtDoc(), plane);
                GetInstance.GetRvtUIDoc().ActiveView.SketchPlane = sketch;
                GetInstance.CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                GetInstance.RollBackTransaction();
            }

        }
        /// <summary>
        /// 数据判断
        /// </summary>
        /// <param name="hostObject"></param>
        /// <returns></returns>
        public bool AssertData(Autodesk.Revit.DB.FamilyInstance hostObject)
        {
            // False when any Rebar in the document reports this element as its host, true when
            // none does. Hosts are matched by integer id value.
            if (new FilteredElementCollector(GetRvtDoc()).OfClass(typeof(Rebar)).Cast<Rebar>().Where(x => x.GetHostId().IntegerValue == hostObject.Id.IntegerValue).Count() > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取FamilySymbol
        /// </summary>
        /// <param name="cat"></param>
        /// <param name="sName"></param>
        /// <returns></returns>
        private FamilySymbol GetFamilySymbol(BuiltInCategory cat, string sName)
        {
            // Takes the first symbol in the category whose name matches exactly; a symbol must be
            // active before instances of it can be placed. The activation runs in its own shared
            // transaction, which is opened and committed even when no symbol was found.
            FamilySymbol fs = null;

            Document doc = GetRvtDoc();

            FilteredElementCollector collector = new FilteredElementCollector(doc);

            ElementClassFilter filter1 = new ElementClassFilter(typeof(FamilySymbol));

            ElementCategoryFilter filter2 = new ElementCategoryFilter(cat);

            LogicalAndFilter filter = new LogicalAndFilter(filter1, filter2);

            FilteredElementIterator c = collector.WherePasses(filter).GetElementIterator();
            c.Reset();
            while (c.MoveNext())
            {

                // The class filter admits only FamilySymbol elements, so this cast does not yield
                // null.
                FamilySymbol elem = c.Current as FamilySymbol;
                if (elem.Name == sName)
                {
                    fs = elem;
                    break;
                }
            }

            StartTransaction();
            try
            {
                if (fs != null && !fs.IsActive)
                {
                    fs.Activate();
                }
                CommitTransaction();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                RollBackTransaction();
            }
            return fs;
        }

        /// <summary>
        /// 获取可以布筋的结构构架 
        /// Rebar主要布置在结构框架，但是受弯弯头又只能布置在专用梁开面上了。
        /// 所以采用LogicalAndFilter绕过此问题
        /// </summary>
        /// <param name="hostFilter"></param>
        /// <returns></returns>
        public Element GetRebarHostObject(LogicalAndFilter hostFilter)
        {
            // Prompts the user to pick one element, then runs a collector limited to that id
            // through the FamilyInstance class filter and the caller's filter. It returns null
            // when the picked element does not pass, when the user presses ESC, or when picking
            // fails.
            Document doc = GetRvtDoc();
            UIDocument uidoc = GetRvtUIDoc();
            if (doc == null && uidoc == null)
                return null;
            FamilyInstance hostObject = null;
            List<ElementId> idList = new List<ElementId>();
            // The shared transaction wraps the pick and is always committed in the finally block,
            // whether the pick succeeds, is cancelled or throws.
            StartTransaction();
            try
            {
                try
                {
                    Reference reference = uidoc.Selection.PickObject(ObjectType.Element, "请选择需要配筋的构件. 按ESC取消");
                    if (reference != null && reference.ElementId != ElementId.InvalidElementId)
                    {
                        Element ele = doc.GetElement(reference);
                        idList.Add(ele.Id);
                        FilteredElementCollector collector = new FilteredElementCollector(doc, idList);
                        hostObject = collector.OfClass(typeof(FamilyInstance)).WherePasses(hostFilter).FirstElement() as FamilyInstance;
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // 当 ESC退出时，会产生异常
                    // 不用进行记录 
                }
                catch (Exception ex)
                {
                    CRevitLog.getInstance.WriteLogFile(ex.Message);
                }
            }
            finally
            {
                CommitTransaction();
            }
            return hostObject;

        }
        /// <summary>
        /// Writes dValue only for parameters stored as doubles, in Revit internal units, and
        /// returns true. For a null parameter or any other storage type, dValue is left as passed
        /// in and the result is false.
        /// </summary>
        public bool GetParamValue(Parameter param, ref double dValue)
        {
            if (param != null && param.StorageType == StorageType.Double)
            {
                dValue = param.AsDouble();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据点获取元素solid
        /// </summary>
        /// <param name="element"></param>
        /// <param name="opt"></param>
        /// <param name="bIsOrigin">是否为原始点</param>
        /// <param name="bIsSymbolFirst">true 族类型优先 false 族实例优先</param>
        /// <returns></returns>
        public Solid GetElementSolid(Element element, Options opt, bool bIsOrigin, bool bIsSymbolFirst)
        {
            // For a FamilyInstance with bIsOrigin set, the instance's original geometry is used,
            // and a mirrored instance is reflected across the plane through the origin with normal
            // BasisY. Symbol geometry is the fallback only when no original geometry exists and
            // bIsSymbolFirst is true. Every other case uses the element's own geometry.
            if (element == null)
                return null;
            GeometryElement geoElem = null;
            FamilyInstance fi = element as FamilyInstance;
            if (fi != null && bIsOrigin != false)
            {
                if (null == geoElem)
                {
                    geoElem = fi.GetOriginalGeometry(opt);
                }
                if (null != geoElem && fi.Mirrored)
                {
                    Autodesk.Revit.DB.Plane pl = GetInstance.GetRvtApp().Create.NewPlane(Autodesk.Revit.DB.XYZ.BasisY, Autodesk.Revit.DB.XYZ.Zero);
                    Autodesk.Revit.DB.Transform tf = Transform.CreateReflection(pl);
                    geoElem = geoElem.GetTransformed(tf);
                }
                if (null == geoElem)
                {
                    if (bIsSymbolFirst && fi.Symbol != null)
                    {
                        geoElem = fi.Symbol.get_Geometry(opt);
                    }

                }
            }
            else
            {
                geoElem = element.get_Geometry(opt);
            }
            if (null == geoElem)
            {
                return null;
            }
            // Returns the first solid with more than two faces, which skips empty solids with no
            // faces. Nested GeometryInstances are expanded with GetInstanceGeometry, which gives
            // their solids in model coordinates.
            Solid ReturnSolid = null;
            foreach (GeometryObject obj in geoElem)
            {
                GeometryInstance geoInst = obj as GeometryInstance;
                if (null != geoInst)
                {
                    GeometryElement instGeo = geoInst.GetInstanceGeometry();
                    if (null == instGeo)
                    {
                        continue;
                    }
                    foreach (GeometryObject objInst in instGeo)
                    {
                        ReturnSolid = objInst as Solid;

                        if (null != ReturnSolid && ReturnSolid.Faces != null && ReturnSolid.Faces.Size > 2)
                        {
                            return ReturnSolid;
                        }
                    }
                }
                else
                {
                    ReturnSolid = obj as Solid;
                    if (null != ReturnSolid && ReturnSolid.Faces != null && ReturnSolid.Faces.Size > 2)
                    {
                        return ReturnSolid;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 根据表面共线得到面
        /// </summary>
        /// <param name="solid">参照对象</param>
        /// <param name="curve">曲线</param>
        /// <returns></returns>
        public PlanarFace GetPlanarFace(Solid solid, Curve curve)
        {
            // Needs a Line with at least two tessellated points and a solid with at least four
            // faces. The direction from the first point to the last is compared with each planar
            // face normal.
            if (null == solid || null == curve)
            {
                return null;
            }
            IList<XYZ> pnts = curve.Tessellate();
            int size = pnts.Count;
            if (size < 2)
            {
                return null;
            }
            if (solid.Faces.Size < 4)
            {
                return null;
            }
            XYZ stPnt = pnts[0];
            XYZ endPnt = pnts[size - 1];
            Line lineCurve = curve as Line;
            if (null == lineCurve)
            {
                return null;

            }
            int num = 0;
            double minDistance = 0;
            PlanarFace retFace = null;
            foreach (Face objFace in solid.Faces)
            {
                if (null == objFace)
                {
                    continue;
                }
                PlanarFace planFace = objFace as PlanarFace;
                if (null == planFace)
                {
                    continue;
                }

                XYZ faceDir = planFace.FaceNormal;

                XYZ dir = new XYZ(endPnt.X - stPnt.X,
                endPnt.Y - stPnt.Y, endPnt.Z - stPnt.Z);

                //判断是否平行
                if (!CommonTools.IsParallel(dir, faceDir))
                {
                    continue;
                }
                // Among the faces whose normal is parallel to the line, the one whose Origin is
                // nearest the start point wins. For a line along a box beam's length, only the two
                // end faces qualify, and the end nearer the line's start is returned.
                double dtmp = stPnt.DistanceTo(planFace.Origin);
                if (num == 0)
                {
                    minDistance = dtmp;
                    retFace = planFace;
                }
                else
                {
                    if (dtmp < minDistance)
                    {
                        minDistance = dtmp;
                        retFace = planFace;
                    }
                }
                num++;
            }
            // The result is null when no planar face has a normal parallel to the line.
            if (2 != num
                && null == retFace)
            {
                return null;
            }
            return retFace;


        }

        /// <summary>
        /// 获取保护层厚度
        /// </summary>
        /// <param name="hostObject">构件</param>
        /// <returns></returns>
        public double GetCoverDistance(Element hostObject)
        {
            // The host's common cover distance in internal units. The result is 0 when there is no
            // host data or no common cover type.
            RebarHostData data = RebarHostData.GetRebarHostData(hostObject);
            if (data != null)
            {
                RebarCoverType cover = data.GetCommonCoverType();
                if (cover != null)
                {
                    return cover.CoverDistance;
                }
            }
            return 0;
        }

        /// <summary>
        ///  根据样式获取GraphicStyle
        /// </summary>
        /// <param name="eStyle"></param>
        /// <returns></returns>
        public GraphicsStyle GetGraphicsStyle(IxroBex.CommonClasses.ELineStyle eStyle)
        {
            // Each style maps to a fixed Lines subcategory name and colour. Any other value keeps
            // the default name and a null colour.
            string catName = "模型线颜色";
            Color color = null;
            switch (eStyle)
            {
                case IxroBex.CommonClasses.ELineStyle.EFreeLineStyle:
                    catName = "自由绘筋模型线";
                    color = new Color(255, 255, 0);
                    break;
                case IxroBex.CommonClasses.ELineStyle.EProfileLineStyle:
                    catName = "剖面布筋模型线";
                    color = new Color(255, 0, 0);
                    break;
                case IxroBex.CommonClasses.ELineStyle.EHookLineStyle:
                    catName = "拉钩筋模型线";
                    color = new Color(0, 0, 255);
                    break;
                case IxroBex.CommonClasses.ELineStyle.ECommonStyle:
                    catName = "一般模型线";
                    color = new Color(0, 0, 0);
                    break;
                default:
                    break;
            }
            GraphicsStyle graphicStyle = null;
            ElementId id = null;
            // A cached id is resolved again on each call. If the element is gone or is no longer a
            // GraphicsStyle, the entry is removed and the style is found or created again below.
            if (m_dicGraphicsStyles.TryGetValue(eStyle, out id))
            {
                Element ele = GetInstance.GetRvtDoc().GetElement(id);
                graphicStyle = ele as GraphicsStyle;
                if (ele != null && graphicStyle != null)
                {
                    return graphicStyle;
                }
                else
                {
                    m_dicGraphicsStyles.Remove(eStyle);
                }


            }
            Document doc = GetInstance.GetRvtDoc();
            // Uses a local transaction rather than the shared field, so the shared transaction is
            // left as it is.
            Transaction t = new Transaction(doc, "ExComm");
            try
            {
                t.Start();
                Category cat = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                Category subCat = null;
                foreach (Category c in cat.SubCategories)
                {
                    if (c.Name == catName)
                    {
                        subCat = c;
                        break;
                    }
                }
                // The subcategory is created only when none with the name exists, with the style's
                // colour and a projection line weight of 4. An existing subcategory keeps its own
                // settings.
                if (subCat == null)
                {
                    subCat = doc.Settings.Categories.NewSubcategory(cat, catName);
                    subCat.LineColor = color;
                    subCat.SetLineWeight(4, GraphicsStyleType.Projection);
                }
                graphicStyle = subCat.GetGraphicsStyle(GraphicsStyleType.Projection);
                m_dicGraphicsStyles.Add(eStyle, graphicStyle.Id);
                t.Commit();
            }
            catch (Exception ex)
            {
                CRevitLog.getInstance.WriteLogFile(ex.Message);
                if (TransactionStatus.Started == t.GetStatus())
                {
                    t.RollBack();
                }
            }

            // Null when creating or looking up the style failed; the failure is logged and the
            // local transaction is rolled back.
            return graphicStyle;

        }

        #endregion
        #region 公开方法
        /// <summary>
        /// The first call only records the active document's path and returns false. Later calls
        /// return true when no document is active or the path differs from the stored one, and in
        /// the second case the new path is stored. While no document is active, the stored path is
        /// kept, so the result stays true until a document is active again.
        /// </summary>
        public bool IsActiveDocumentChange()
        {
            if (m_RvtUIApp == null)
                return false;
            if (m_sActiveDocumentPathName == null)
            {
                if (m_RvtUIApp.ActiveUIDocument != null && m_RvtUIApp.ActiveUIDocument.Document != null)
                    m_sActiveDocumentPathName = m_RvtUIApp.ActiveUIDocument.Document.PathName;

                return false;
            }
            if (m_RvtUIApp.ActiveUIDocument == null)
                return true;
            if (m_RvtUIApp.ActiveUIDocument.Document == null)
                return true;
            if (m_RvtUIApp.ActiveUIDocument.Document.PathName != m_sActiveDocumentPathName)
            {
                m_sActiveDocumentPathName = m_RvtUIApp.ActiveUIDocument.Document.PathName;
                return true;
            }
            return false;
        }
        /// <summary>
        /// For each rebar, every view in the rebar's document is collected. The rebar is set
        /// unobscured in all of them, and the solid flag is applied only in 3D views. The calls
        /// modify the document, so a transaction must be open.
        /// </summary>
        public void ShowRebar(IList<Rebar> listRebars, bool bunobscured = true, bool bsolid = true)
        {
            foreach (Rebar rebar in listRebars)
            {
                FilteredElementCollector allViews = new FilteredElementCollector(rebar.Document).OfClass(typeof(View));//筛选出当前文档中所有的3、2d视图

                //设置出现钢筋

                foreach (View v in allViews)
                {
                    if (v != null)
                    {
                        rebar.SetUnobscuredInView(v, bunobscured);
                    }
                }

                //设置出现实体
                foreach (View v in allViews)
                {
                    if (v != null)
                    {

                        View3D view3D = v as View3D;
                        if (view3D != null)
                            rebar.SetSolidInView(view3D, bsolid);
                    }
                }

            }
        }
        #endregion
        #region 属性
        /// <summary>
        /// 获取CRevitMgr 唯一对象
        /// </summary>
        public static CRevitMgr GetInstance
        {
            // Created on first access; every later access returns the same instance.
            get
            {
                if (m_RevitMgr == null)
                {
                    m_RevitMgr = new CRevitMgr();
                }
                return m_RevitMgr;
            }
        }

        #endregion
    }
}
