using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using IxroBex.CommonClasses;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog.HookRebar;
using Xunit;
using static Tests.CommandHarness;
using Transaction = Autodesk.Revit.DB.Transaction;

namespace Tests
{
    /// <summary>
    /// 拉钩筋: ties across sections of a beam 300 wide, 6000 long along X (axis at z = 300), laid inside an outline
    /// drawn on the section at the end face x = 6000: y from -110 to 110, z from 40 to 560 (all mm).
    /// </summary>
    public class HookCommandTests
    {
        const double X = 6000;

        /// <summary>The beam, 600 high at x = 6000 and topAt0 high at x = 0.</summary>
        static FamilyInstance Beam(double topAt0 = 600)
        {
            Document doc = NewDocument();
            XYZ a = P(0, -150, 0), b = P(X, -150, 0), c = P(X, -150, 600), d = P(0, -150, topAt0);
            CurveLoop loop = CurveLoop.Create(new List<Curve> { Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) });
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisY, Mm(300));
            return doc.AddHost(BuiltInCategory.OST_StructuralFraming, solid, Line.CreateBound(P(0, 0, 300), P(X, 0, 300)));
        }

        static IEnumerable<GeometryObject> Symbol(Element host) =>
            host.get_Geometry(new Options { ComputeReferences = true }).OfType<GeometryInstance>().Single().GetSymbolGeometry();

        /// <summary>The end face x = 6000, which faces the 3D view (the user picks a face he sees).</summary>
        static Reference EndFace(Element host) => Symbol(host).OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).OfType<PlanarFace>()
            .Single(f => Xf(host).OfVector(f.FaceNormal).IsAlmostEqualTo(XYZ.BasisX)).Reference;

        /// <summary>The host's straight edge from a to b (model coordinates), either way round.</summary>
        static Reference EdgeAt(Element host, XYZ a, XYZ b) => Symbol(host).OfType<Solid>().SelectMany(s => s.Edges.Cast<Edge>()).Single(e =>
        {
            Curve c = e.AsCurve().CreateTransformed(Xf(host));
            return c.GetEndPoint(0).IsAlmostEqualTo(a) && c.GetEndPoint(1).IsAlmostEqualTo(b) || c.GetEndPoint(0).IsAlmostEqualTo(b) && c.GetEndPoint(1).IsAlmostEqualTo(a);
        }).Reference;

        static Transform Xf(Element host) => ((FamilyInstance)host).GetTransform();

        /// <summary>LbRebarHookCmd: the end face picked, the dialog answered (fill, then OK or the named button).</summary>
        static void Start(FamilyInstance beam, Action<HookRebarForm> fill = null, string button = null, params Reference[] morePicks)
        {
            var form = Answer(fill, button: button);
            UIApp.ActiveUIDocument.Selection.QueuePick(EndFace(beam));
            foreach (Reference r in morePicks) UIApp.ActiveUIDocument.Selection.QueuePick(r);
            Assert.True(Run(FunctionType.enum_Hook_Rebar));
            form.Check();
        }

        /// <summary>The user draws plain model lines through the points (y, z in mm) on the section plane x = 6000.</summary>
        static IList<ModelCurve> Draw(params double[] yz)
        {
            var list = new List<ModelCurve>();
            using (Transaction t = new Transaction(Doc, "draw"))
            {
                t.Start();
                for (int i = 0; i + 3 < yz.Length; i += 2)
                    list.Add(Doc.Create.NewModelCurve(Line.CreateBound(P(X, yz[i], yz[i + 1]), P(X, yz[i + 2], yz[i + 3])), Doc.ActiveView.SketchPlane));
                t.Commit();
            }
            return list;
        }

        static readonly double[] Outline = { -110, 40, 110, 40, 110, 560, -110, 560, -110, 40 };

        static IList<Rebar> Bars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().ToList();

        /// <summary>Each bar's centre line as "x y0 z0 > y1 z1" in mm.</summary>
        static IList<string> Ties() => Bars().Select(r => r.GetCenterlineCurves(false, false, false).Single()).Select(c => Tie(c.GetEndPoint(0).X * 304.8,
            c.GetEndPoint(0).Y * 304.8, c.GetEndPoint(0).Z * 304.8, c.GetEndPoint(1).Y * 304.8, c.GetEndPoint(1).Z * 304.8)).ToList();

        static string Tie(double x, double y0, double z0, double y1, double z1) =>
            string.Join(" ", new[] { x, y0, z0 }.Select(v => Math.Round(v, 2))) + " > " + string.Join(" ", new[] { y1, z1 }.Select(v => Math.Round(v, 2)));

        [Fact]
        public void TiesFollowTheDialogDefaultsAndTheOutline()
        {
            FamilyInstance beam = Beam();
            Start(beam);
            Draw(Outline);
            Assert.True(Run(FunctionType.enum_Execute));

            // Defaults: 10 HPB300, 400/400 parallel, hook 135°, direction 90° (ties upright). Sections from the
            // picked face along the axis: first at cover 25 + d/2 5 = 30 in, then every 400 while within 6000:
            // x = 5970 - 400 i, i = 0..14. In each, ties step across y from -110 + 5 = -105 every 400 up to 110:
            // one tie, from the top line z = 560 to the bottom line z = 40.
            Assert.Equal(Enumerable.Range(0, 15).Select(i => Tie(5970 - 400 * i, -105, 560, -105, 40)), Ties());
            foreach (Rebar bar in Bars())
            {
                Assert.Equal("10 HPB300", Doc.GetElement(bar.GetTypeId()).Name);
                Assert.Equal(beam.Id, bar.GetHostId());
                Assert.True(bar.Normal.IsAlmostEqualTo(-XYZ.BasisX));
                var hook = (RebarHookType)Doc.GetElement(bar.GetHookTypeId(0));
                Assert.Equal(135, hook.HookAngle * 180 / Math.PI, 6);
                Assert.Equal(hook.Id, bar.GetHookTypeId(1));
            }
            Assert.Empty(Pending);
            Assert.Null(LastError);
        }

        [Fact]
        public void CrossLayoutAndAPickedEdgeForTheDirection()
        {
            FamilyInstance beam = Beam();
            string direction = null;
            DialogAnswer<HookRebarForm> reopened = null;
            // 选择参考边 closes the dialog; the edge along y on top of the end face is picked; it reopens.
            Start(beam, f =>
            {
                f.Find<ComboBox>("comboBoxRebarType").SelectedItem = "12 HRB335";
                f.Find<ComboBox>("comboBoxLayType").SelectedItem = "交错布置";
                f.Find<TextBox>("textBoxLayValue").Text = "100/500";
                f.Find<TextBox>("textBoxHookAngle").Text = "90";
                reopened = Answer<HookRebarForm>(g => direction = g.Find<TextBox>("textBoxDirection").Text);
            }, "buttonSelEdge", EdgeAt(beam, P(X, -150, 600), P(X, 150, 600)));
            reopened.Check();
            Assert.Equal("0", direction);
            Draw(Outline);
            Assert.True(Run(FunctionType.enum_Execute));

            // Direction 0°: ties lie along y, from 110 to -110, stepped down from the top z = 560 - 6 = 554 every 100
            // while above 40. Cross layout: sections every 500 / 2 from 25 + 6 = 31 in, x = 5969 - 250 i, i = 0..23;
            // odd sections start half a step (50) lower: 554..54 (6 ties) and 504..104 (5 ties).
            var expected = Enumerable.Range(0, 24).SelectMany(i => Enumerable.Range(0, 6 - i % 2)
                .Select(k => Tie(5969 - 250 * i, 110, 554 - 50 * (i % 2) - 100 * k, -110, 554 - 50 * (i % 2) - 100 * k)));
            Assert.Equal(expected, Ties());
            Assert.All(Bars(), b => Assert.Equal("12 HRB335", Doc.GetElement(b.GetTypeId()).Name));
            Assert.All(Bars(), b => Assert.Equal(90, ((RebarHookType)Doc.GetElement(b.GetHookTypeId(1))).HookAngle * 180 / Math.PI, 6));
        }

        [Fact]
        public void AParallelEdgeKeepsTheTopLineAtItsDistanceFromASlopingTop()
        {
            // The top falls from 600 at x = 6000 to 400 at x = 0: z = 400 + x / 30.
            FamilyInstance beam = Beam(400);
            Reference topEdge = EdgeAt(beam, P(X, -150, 600), P(X, 150, 600)), sideEdge = EdgeAt(beam, P(X, 150, 0), P(X, 150, 600));
            Start(beam);
            IList<ModelCurve> lines = Draw(Outline);

            // 指定平行边: the top line, then an edge not parallel to it (refused), then the top edge.
            UIApp.ActiveUIDocument.Selection.QueuePick(new Reference(lines[2]));
            UIApp.ActiveUIDocument.Selection.QueuePick(sideEdge);
            UIApp.ActiveUIDocument.Selection.QueuePick(topEdge);
            Assert.True(Run(FunctionType.enum_Hook_Edge));
            Assert.Equal(lines[2].Id, ((CRebarHookParam)Pending.Single()).m_listBindings.Single().m_ModelCurveId);
            Assert.True(Run(FunctionType.enum_Execute));

            // The top line stays 600 - 560 = 40 below the top in every section; the rest as drawn.
            Assert.Equal(Enumerable.Range(0, 15).Select(i => 5970 - 400 * i).Select(x => Tie(x, -105, 400 + x / 30.0 - 40, -105, 40)), Ties());
        }

        [Fact]
        public void ASecondTieCommandTakesOnlyTheLinesDrawnAfterIt()
        {
            Start(Beam());
            Draw(Outline);
            // The second command fills the first pending batch (its lines take the tie line style) and keeps the section.
            using (var form = Answer<HookRebarForm>(f => f.Find<TextBox>("textBoxDirection").Text = "0"))
            {
                Assert.True(Run(FunctionType.enum_Hook_Rebar));
                form.Check();
            }
            Draw(-60, 100, 60, 100, 60, 500, -60, 500, -60, 100);
            Assert.True(Run(FunctionType.enum_Execute));

            // The first batch as in the default run; the second, level ties in y -60..60, z 100..500: from the
            // top 500 - 5 = 495, the next 400 lower is out.
            IEnumerable<int> xs = Enumerable.Range(0, 15).Select(i => 5970 - 400 * i);
            Assert.Equal(xs.Select(x => Tie(x, -105, 560, -105, 40)).Concat(xs.Select(x => Tie(x, 60, 495, -60, 495))), Ties());
        }

        [Fact]
        public void AnOpenOutlineIsClosedOnlyWhenTheUserSaysSo()
        {
            // The left side is missing. The user first answers 是 (he will mend the lines himself): nothing is made.
            Start(Beam());
            Draw(-110, 40, 110, 40, 110, 560, -110, 560);
            Assert.False(Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
            Assert.Single(Pending);
            // cancelCmd then drops the pending batches and the lines on the section.
            Assert.True(Run(FunctionType.enum_Cancel));
            Assert.Empty(Pending);
            Assert.Equal(0, new FilteredElementCollector(Doc).OfClass(typeof(ModelCurve)).GetElementCount());

            // Answered 否，自动闭合模型线, a closing line is drawn and the ties are those of the closed outline.
            Start(Beam());
            Draw(-110, 40, 110, 40, 110, 560, -110, 560);
            TaskDialog.QueueAnswer(TaskDialogResult.CommandLink2);
            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Equal(4, new FilteredElementCollector(Doc).OfClass(typeof(ModelCurve)).GetElementCount());
            Assert.Equal(Enumerable.Range(0, 15).Select(i => Tie(5970 - 400 * i, -105, 560, -105, 40)), Ties());
        }

        [Fact]
        public void AnOutlineTheUserMendsAfterTheQuestionIsTaken()
        {
            // 是 to the open outline (its end lines are highlighted), then to the outline in two pieces (the second
            // piece is highlighted); the user draws what is missing and the ties are those of the whole outline.
            foreach (double[][][] drawn in new[]
            {
                new[] { new[] { new double[] { -110, 40, 110, 40, 110, 560, -110, 560 } }, new[] { new double[] { -110, 560, -110, 40 } } },
                new[] { new[] { new double[] { 110, 40, 110, 560, -100, 560 }, new double[] { -110, 560, -110, 40, 100, 40 } },
                        new[] { new double[] { 100, 40, 110, 40 }, new double[] { -100, 560, -110, 560 } } },
            })
            {
                Start(Beam());
                foreach (double[] lines in drawn[0]) Draw(lines);
                Assert.False(Run(FunctionType.enum_Execute));
                foreach (double[] lines in drawn[1]) Draw(lines);
                Assert.True(Run(FunctionType.enum_Execute));
                Assert.Equal(Enumerable.Range(0, 15).Select(i => Tie(5970 - 400 * i, -105, 560, -105, 40)), Ties());
            }
        }

        [Fact]
        public void NoTieIsLaidAlongTheOutline()
        {
            // The bottom line drawn in three pieces in a line, the middle one short: the pieces make one side,
            // and the ties are those of the whole outline, none along it.
            Start(Beam());
            Draw(-110, 40, -10, 40, 10, 40, 110, 40, 110, 560, -110, 560, -110, 40);
            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Equal(Enumerable.Range(0, 15).Select(i => Tie(5970 - 400 * i, -105, 560, -105, 40)), Ties());
        }

        [Fact]
        public void MistakesEndTheCommandWithNothingCreated()
        {
            // A cancelled dialog, a wrong pick (an edge where a face is asked, then Esc), an empty value.
            foreach (Action<FamilyInstance> mistake in new Action<FamilyInstance>[]
            {
                beam => { using (var form = Answer<HookRebarForm>(ok: false)) { UIApp.ActiveUIDocument.Selection.QueuePick(EndFace(beam)); Run(FunctionType.enum_Hook_Rebar); form.Check(); } },
                beam => { UIApp.ActiveUIDocument.Selection.QueuePick(EdgeAt(beam, P(X, 150, 0), P(X, 150, 600))); Run(FunctionType.enum_Hook_Rebar); },
                beam =>
                {
                    DialogAnswer<HookRebarForm> cancel = null;
                    // OK with the spacing empty is refused and the dialog stays; the user then cancels it.
                    Start(beam, f => { f.Find<TextBox>("textBoxLayValue").Text = ""; cancel = Answer<HookRebarForm>(ok: false); });
                    cancel.Check();
                },
                beam =>
                {
                    DialogAnswer<HookRebarForm> cancel = null;
                    // So is OK with a hook angle of only a point (the box takes digits and a point), which is no number.
                    Start(beam, f => { f.Find<TextBox>("textBoxHookAngle").Text = "."; cancel = Answer<HookRebarForm>(ok: false); });
                    cancel.Check();
                },
            })
            {
                FamilyInstance beam = Beam();
                int count = new FilteredElementCollector(Doc).GetElementCount();
                mistake(beam);
                Assert.Empty(Pending);
                Assert.Equal(count, new FilteredElementCollector(Doc).GetElementCount());
                // The user can start again: the 3D view is back, so the face is asked again.
                Start(beam);
                Assert.Single(Pending);
            }

            // A tie spacing under one bar diameter (5 < 10) lays nothing.
            Start(Beam(), f => f.Find<TextBox>("textBoxLayValue").Text = "5/400");
            Draw(Outline);
            Run(FunctionType.enum_Execute);
            Assert.Empty(Bars());
        }
    }
}
