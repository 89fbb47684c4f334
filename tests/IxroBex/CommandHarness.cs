using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.AppEntry;
using IxroBex.CommonClasses;
using IxroBex.MappingRebar;
using KnScrollBarPackage;
using RevitLog;
using RevitMgr;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The 005 commands behind the licence check: a fresh stand-in project per test, the steps of
    /// CRebarExecute.Run after that check on the add-in's own instance, and the user's answers to
    /// its modal dialogs. Tests run one at a time (xunit.runner.json).
    /// </summary>
    public static class CommandHarness
    {
        public static Document Doc { get; private set; }
        public static UIApplication UIApp { get; private set; }
        /// <summary>What Run caught and logged in the last step (CRebarExecute.Run logs it and answers false).</summary>
        public static Exception LastError { get; private set; }
        /// <summary>The params pending on CRebarExecute (started, not yet finished or cancelled).</summary>
        public static IList<CParam> Pending => CRebarExecute.GetInstance.m_listRebarParams;

        static readonly List<IDisposable> s_answers = new List<IDisposable>();

        /// <summary>
        /// A new project with the bar types that UIParamTemplate.xml's defaults name ("25 HRB335": 25 mm),
        /// rebar shapes "38" (hoop) and "53" (spiral) and a 25 mm cover type; every singleton of the add-in,
        /// the ribbon, recorded dialog values and unanswered dialogs of the last test are dropped, and
        /// CRevitMgr is initialised on the new project.
        /// </summary>
        public static Document NewDocument(string pathName = "model.rvt")
        {
            foreach (IDisposable answer in s_answers) answer.Dispose();
            s_answers.Clear();
            foreach (Type type in typeof(CRebarExecute).Assembly.GetTypes())
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral) field.SetValue(null, null);
            CRebarParam.m_listbaseCurves = null;
            Autodesk.Windows.ComponentManager.Ribbon.Tabs.Clear();
            File.Delete(CommonTools.GetFolderPath() + "UIParamRecorded.xml");
            LastError = null;

            Doc = new Document(pathName);
            string template = Path.Combine(CommonTools.GetFolderPath(), "..", "UIParamTemplate.xml");
            IEnumerable<string> barNames = XDocument.Load(template).Descendants("Param").Select(p => (string)p.Attribute("Value"))
                .Where(v => v != null && Regex.IsMatch(v, @"^\d+ [A-Z]+\d+$")).Distinct();
            using (Transaction t = new Transaction(Doc, "project template"))
            {
                t.Start();
                RebarCoverType.Create(Doc, "25 mm", Mm(25));
                foreach (string name in barNames)
                {
                    RebarBarType bar = RebarBarType.Create(Doc);
                    bar.Name = name;
                    bar.BarDiameter = Mm(int.Parse(name.Split(' ')[0]));
                }
                t.Commit();
            }
            Doc.AddRebarShape("38", false);
            Doc.AddRebarShape("53", true);
            UIApp = new UIApplication(Doc);
            CRevitMgr.GetInstance.Initialize(UIApp);
            return Doc;
        }

        /// <summary>Millimetres in feet, Revit's internal length unit.</summary>
        public static double Mm(double mm) => mm / 304.8;

        /// <summary>The project's bar type of that name.</summary>
        public static RebarBarType BarType(string name) => new FilteredElementCollector(Doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>().Single(b => b.Name == name);

        /// <summary>A point in millimetres.</summary>
        public static XYZ P(double x, double y, double z) => new XYZ(Mm(x), Mm(y), Mm(z));

        /// <summary>
        /// One command of the ribbon as CRebarExecute.Run does it after its licence check: the same steps
        /// in the same order, on CRebarExecute.GetInstance and its private methods.
        /// </summary>
        public static bool Run(FunctionType eFunc)
        {
            CRebarExecute exec = CRebarExecute.GetInstance;
            LastError = null;
            CRevitMgr.GetInstance.Initialize(UIApp);
            if (!(bool)Call(exec, "IsDocumentValid"))
            {
                return false;
            }
            if (exec.m_listRebarParams == null)
            {
                exec.m_listRebarParams = new List<CParam>();
            }
            Call(exec, "ClearInvalidParam");
            if (!(bool)Call(exec, "ContinueCommand", eFunc))
            {
                return false;
            }
            try
            {
                if (FunctionType.enum_Cancel == eFunc || FunctionType.enum_Execute == eFunc)
                {
                    DateTime startTime = DateTime.Now;
                    if (FunctionType.enum_Execute == eFunc)
                    {
                        foreach (var param in exec.m_listRebarParams)
                        {
                            if (param != null && param.m_pMappingRebar != null)
                            {
                                if (!param.m_pMappingRebar.RunMappingRebar(FunctionType.enum_CheckRebarParamData, param))
                                    return false;
                            }
                        }
                    }
                    CKnScrollBarPackage.getInstance().ShowProgressDialog("");
                    CKnScrollBarPackage.getInstance().SetShowInformation("创建钢筋中，请稍候...");
                    bool bAllFinished = true;
                    foreach (var param in exec.m_listRebarParams)
                    {
                        if (param != null && param.m_pMappingRebar != null)
                        {
                            bool bResult = param.m_pMappingRebar.RunMappingRebar(eFunc, param);
                            bAllFinished &= bResult;
                            if (bResult)
                            {
                                param.m_CommandState = EParamState.eState_Finish;
                            }
                        }
                    }
                    exec.ClearViewData(FunctionType.enum_Cancel == eFunc);
                    CKnScrollBarPackage.getInstance().CloseProgressDialog();
                    TimeSpan span = DateTime.Now - startTime;
                    if (FunctionType.enum_Execute == eFunc && bAllFinished)
                    {
                        TaskDialog.Show("创建完成", "创建完成,运行时间" + span.ToString().Substring(0, 8));
                    }
                    LbRebarAppUIMgr.instance.SetRibbonItemStateByFunctionType(eFunc);
                    return FunctionType.enum_Execute != eFunc || bAllFinished;
                }
                CParam param2 = (CParam)Call(exec, "GetRebarParam", eFunc);
                if (param2.m_pMappingRebar.RunMappingRebar(eFunc, param2))
                {
                    if (!exec.m_listRebarParams.Contains(param2))
                    {
                        param2.m_CommandState = EParamState.eState_Start;
                        exec.m_listRebarParams.Add(param2);
                    }
                    LbRebarAppUIMgr.instance.SetRibbonItemStateByFunctionType(eFunc);
                }
            }
            catch (Exception e)
            {
                LastError = e;
                CRevitLog.getInstance.WriteLogFile(e.Message);
                return false;
            }
            finally
            {
                CKnScrollBarPackage.getInstance().CloseProgressDialog();
            }
            return true;
        }

        /// <summary>Calls a non-public instance method of the add-in (its exceptions come out unwrapped).</summary>
        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Arms the answer to the next modal dialog of type T that the coming step shows: on the UI thread
        /// (a WinForms timer, created here on the test's thread, ticks inside the dialog's message loop) it
        /// finds the dialog, lets fill set its controls, then presses its OK button (buttonOK / Ok_button, or
        /// the named one) or, with ok false, its Cancel button, through the form's own Click handler.
        /// </summary>
        public static DialogAnswer<T> Answer<T>(Action<T> fill = null, bool ok = true, string button = null) where T : Form
        {
            var answer = new DialogAnswer<T>(fill, button ?? (ok ? "buttonOK|Ok_button" : "buttonCancel|Cancel_button"));
            s_answers.Add(answer);
            return answer;
        }

        /// <summary>A control of a form by its designer name.</summary>
        public static TControl Find<TControl>(this Form form, string name) where TControl : Control
        {
            return (TControl)form.Controls.Find(name, true).Single();
        }
    }

    public class DialogAnswer<T> : IDisposable where T : Form
    {
        readonly Timer m_timer = new Timer { Interval = 50 };

        public bool Answered { get; private set; }
        /// <summary>What fill threw; the dialog was then cancelled.</summary>
        public Exception Error { get; private set; }

        internal DialogAnswer(Action<T> fill, string buttons)
        {
            m_timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null)
                {
                    return;
                }
                m_timer.Stop();
                try
                {
                    fill?.Invoke(form);
                }
                catch (Exception ex)
                {
                    Error = ex;
                    buttons = "buttonCancel|Cancel_button";
                }
                Answered = true;
                buttons.Split('|').SelectMany(b => form.Controls.Find(b, true)).OfType<Button>().First().PerformClick();
            };
            m_timer.Start();
        }

        /// <summary>Asserts the dialog was shown and answered as armed.</summary>
        public void Check()
        {
            Dispose();
            if (Error != null)
            {
                throw new InvalidOperationException("Filling " + typeof(T).Name + " failed", Error);
            }
            Assert.True(Answered, typeof(T).Name + " was not shown");
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
