/*
 * Drives the CRebarExecute singleton through CommandHarness with handlers that only record what
 * they are asked. Pending wraps a Recorder in a CParam and queues it in the harness's pending
 * list. Every Recorder writes "name:step" into the shared m_log, so a test can assert which
 * handler steps ran and in what order. The tests cover a ribbon command that fails before any
 * handler step, the pruning of unusable params, the fill pass, the rule that every param is
 * checked before any is executed, and the deletion of section-plane lines on cancel.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using IxroBex.CommonClasses;
using IxroBex.MappingRebar;
using RevitMgr;
using Xunit;

namespace Tests
{
    /// <summary>CRebarExecute: the licence check that every ribbon command meets first, and its rules behind it.</summary>
    public class RebarExecuteTests
    {
        /// <summary>A handler that logs "name:step" and refuses the steps in Refuse.</summary>
        private class Recorder : IMappingRebar
        {
            private readonly string m_name;
            private readonly List<string> m_log;
            public readonly HashSet<FunctionType> Refuse = new HashSet<FunctionType>();
            public Recorder(string name, List<string> log) { m_name = name; m_log = log; }
            /// <summary>
            /// Logs the call before answering, so a refused step still shows up in m_log; the
            /// answer is true unless the step is in Refuse.
            /// </summary>
            public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
            {
                m_log.Add(m_name + ":" + eFunc);
                return !Refuse.Contains(eFunc);
            }
        }

        /// <summary>
        /// Every Recorder made by this instance writes here; xUnit builds a new instance for each
        /// test, so each test starts with an empty log.
        /// </summary>
        private readonly List<string> m_log = new List<string>();
        private readonly CRebarExecute m_exec;

        public RebarExecuteTests()
        {
            CommandHarness.NewDocument();
            m_exec = CRebarExecute.GetInstance;
        }

        /// <summary>
        /// The CParam carries the recorder as its handler and is both queued and returned, so a
        /// test can later change its state or compare it by reference.
        /// </summary>
        private CParam Pending(string name, params FunctionType[] refuse)
        {
            var recorder = new Recorder(name, m_log);
            recorder.Refuse.UnionWith(refuse);
            var param = new CParam { m_pMappingRebar = recorder };
            CommandHarness.Pending.Add(param);
            return param;
        }

        [Fact]
        public void ACommandStopsAtTheLicenceCheckAndLeavesTheModelAsItWas()
        {
            CParam pending = Pending("a");
            int count = new FilteredElementCollector(CommandHarness.Doc).GetElementCount();
            var uiApp = new UIApplication(CommandHarness.Doc);
            string message = "";

            // finishCmd is run as Revit would run it, and an empty log with Failed shows that the
            // licence check ends the command before any handler step.
            Result result = new LbRebarAppCmd.finishCmd().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());

            Assert.Equal(Result.Failed, result);
            Assert.Empty(m_log);
            Assert.Same(pending, CommandHarness.Pending.Single());
            Assert.Equal(count, new FilteredElementCollector(CommandHarness.Doc).GetElementCount());
            // The UIApplication handed in was never stored in CRevitMgr, so nothing past the check
            // was set up.
            Assert.NotSame(uiApp, CRevitMgr.GetInstance.GetRvtUIApp());
        }

        [Fact]
        public void ClearInvalidParamDropsAdjacentBadEntriesAndKeepsTheRestInOrder()
        {
            // In queue order: null, a param with no handler, a finished param and a hostless
            // CRebarParam sit together, then a, another null, and b. Only a and b may survive, and
            // no handler may be called.
            CommandHarness.Pending.Add(null);
            CommandHarness.Pending.Add(new CParam());
            Pending("finished").m_CommandState = EParamState.eState_Finish;
            CommandHarness.Pending.Add(new CRebarParam { m_pMappingRebar = new Recorder("hostless", m_log) });
            CParam a = Pending("a");
            CommandHarness.Pending.Add(null);
            CParam b = Pending("b");

            CommandHarness.Call(m_exec, "ClearInvalidParam");

            Assert.Equal(new[] { a, b }, CommandHarness.Pending);
            Assert.Empty(m_log);
        }

        [Fact]
        public void AStarterCommandAsksEveryUnfilledParamToFillAndOneRefusalStopsIt()
        {
            CParam filled = Pending("filled");
            filled.m_CommandState = EParamState.eState_ParamFilled;
            CParam a = Pending("a"), b = Pending("b", FunctionType.enum_FillParam), c = Pending("c");

            // Free_Edge continues without a fill pass. Profile_Rebar asks a, b and c in turn, and
            // the already filled param is skipped. b's refusal makes the result false, but c is
            // still asked.
            Assert.True((bool)CommandHarness.Call(m_exec, "ContinueCommand", FunctionType.enum_Free_Edge));
            Assert.Empty(m_log);
            Assert.False((bool)CommandHarness.Call(m_exec, "ContinueCommand", FunctionType.enum_Profile_Rebar));

            Assert.Equal(new[] { "a:enum_FillParam", "b:enum_FillParam", "c:enum_FillParam" }, m_log);
            // A successful fill moves a param to ParamFilled, while the refused b stays at Start.
            Assert.Equal(new[] { EParamState.eState_ParamFilled, EParamState.eState_Start, EParamState.eState_ParamFilled },
                         new[] { a, b, c }.Select(p => p.m_CommandState).ToArray());
        }

        [Fact]
        public void FinishChecksEveryPendingParamBeforeCreatingAny()
        {
            CParam a = Pending("a"), b = Pending("b", FunctionType.enum_CheckRebarParamData);

            // Both params are filled and then both are checked. Because b refuses its check, no
            // Execute step runs and both params stay pending.
            Assert.False(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Equal(new[] { "a:enum_FillParam", "b:enum_FillParam", "a:enum_CheckRebarParamData", "b:enum_CheckRebarParamData" }, m_log);
            Assert.Equal(new[] { a, b }, CommandHarness.Pending);

            m_log.Clear();
            ((Recorder)b.m_pMappingRebar).Refuse.Clear();
            // Already filled, the params skip FillParam. Both are checked before either is
            // executed, and afterwards the pending list is empty.
            Assert.True(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Equal(new[] { "a:enum_CheckRebarParamData", "b:enum_CheckRebarParamData", "a:enum_Execute", "b:enum_Execute" }, m_log);
            Assert.Empty(CommandHarness.Pending);
            Assert.Null(CommandHarness.LastError);
        }

        [Fact]
        public void CancelDeletesTheLinesOnTheSectionPlaneOnly()
        {
            Document doc = CommandHarness.Doc;
            ModelCurve onPlane, pinned, offset;
            CRebarParam param = new CRebarParam { m_viewSection = new CViewSectionParam() };
            using (Transaction t = new Transaction(doc, "section"))
            {
                t.Start();
                ElementId sectionType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                    .First(v => v.ViewFamily == ViewFamily.Section).Id;
                param.m_viewSection.m_viewSection = ViewSection.CreateSection(doc, sectionType, new BoundingBoxXYZ { Min = new XYZ(-1, -1, -1), Max = new XYZ(1, 1, 1) });
                // The reference plane runs through (10, 0, 0) and the origin and contains Z, so
                // both lines from the origin lie in it. The parallel sketch plane through (0, 5,
                // 0) holds a line off it.
                param.m_viewSection.m_refPlane = doc.Create.NewReferencePlane(new XYZ(10, 0, 0), XYZ.Zero, XYZ.BasisZ, doc.ActiveView);
                SketchPlane sketch = SketchPlane.Create(doc, param.m_viewSection.m_refPlane.GetPlane());
                onPlane = doc.Create.NewModelCurve(Line.CreateBound(XYZ.Zero, new XYZ(5, 0, 0)), sketch);
                pinned = doc.Create.NewModelCurve(Line.CreateBound(XYZ.Zero, new XYZ(0, 0, 5)), sketch);
                pinned.Pinned = true;
                SketchPlane parallel = SketchPlane.Create(doc, new Plane(param.m_viewSection.m_refPlane.GetPlane().Normal, new XYZ(0, 5, 0)));
                offset = doc.Create.NewModelCurve(Line.CreateBound(new XYZ(0, 5, 0), new XYZ(5, 5, 0)), parallel);
                t.Commit();
            }
            CommandHarness.Pending.Add(param);

            // With true, the call deletes both lines in the plane, pinned or not, keeps the offset
            // line and empties the pending list.
            m_exec.ClearViewData(true);

            Assert.False(onPlane.IsValidObject);
            Assert.False(pinned.IsValidObject);
            Assert.True(offset.IsValidObject);
            Assert.Empty(CommandHarness.Pending);
        }
    }
}
