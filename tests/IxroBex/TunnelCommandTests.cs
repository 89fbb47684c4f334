using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using View = Autodesk.Revit.DB.View;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog.Tunnel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tunnel lining commands: 隧道钢筋 (dialog, host, end face), 指定二衬线 / 指定仰拱线 from edges or model lines,
    /// finish, cancel. Section x = 0, the tunnel runs 1000 along +X (mm): lining arch of radii 3000 / 2600 about
    /// the origin above the Y axis; invert arcs of radii 5000 / 4600 about (0, 0, 4000) spanning ±asin(0.6).
    /// </summary>
    public class TunnelCommandTests
    {
        static double Mm(double mm) => CommandHarness.Mm(mm);
        static readonly double s_half = Math.Asin(0.6);
        readonly Document m_doc;
        readonly Selection m_sel;
        readonly FamilyInstance m_lining;

        public TunnelCommandTests()
        {
            m_doc = CommandHarness.NewDocument();
            m_sel = CommandHarness.UIApp.ActiveUIDocument.Selection;
            m_lining = m_doc.AddHost(BuiltInCategory.OST_StructuralFraming, Ring(Lining(3000), Lining(2600)), Line.CreateBound(XYZ.Zero, new XYZ(Mm(1000), 0, 0)));
        }

        static Arc Lining(double r) => Arc.Create(XYZ.Zero, Mm(r), 0, Math.PI, XYZ.BasisY, XYZ.BasisZ);
        static Arc Invert(double r) => Arc.Create(new XYZ(0, 0, Mm(4000)), Mm(r), -Math.PI / 2 - s_half, -Math.PI / 2 + s_half, XYZ.BasisY, XYZ.BasisZ);

        /// <summary>The ring between two arcs extruded 1000 along +X.</summary>
        static Solid Ring(Arc outer, Arc inner)
        {
            CurveLoop loop = new CurveLoop();
            loop.Append(outer);
            loop.Append(Line.CreateBound(outer.GetEndPoint(1), inner.GetEndPoint(1)));
            loop.Append(inner.CreateReversed());
            loop.Append(Line.CreateBound(inner.GetEndPoint(0), outer.GetEndPoint(0)));
            return GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisX, Mm(1000));
        }

        static Solid Solid(Element e) => e.get_Geometry(new Options()).OfType<GeometryInstance>().Single().GetSymbolGeometry().OfType<Solid>().Single();
        static PlanarFace EndFace(Element e) => Solid(e).Faces.OfType<PlanarFace>().Single(f => f.FaceNormal.IsAlmostEqualTo(-XYZ.BasisX));
        static IEnumerable<Reference> ArcEdges(Element e) =>
            EndFace(e).EdgeLoops.Cast<EdgeArray>().SelectMany(l => l.Cast<Edge>()).Where(g => g.AsCurve() is Arc).Select(g => g.Reference);

        ModelCurve[] ModelLines(params Curve[] curves)
        {
            using (Transaction t = new Transaction(m_doc, "lines"))
            {
                t.Start();
                SketchPlane sketch = SketchPlane.Create(m_doc, new Plane(XYZ.BasisX, XYZ.Zero));
                ModelCurve[] lines = curves.Select(c => m_doc.Create.NewModelCurve(c, sketch)).ToArray();
                t.Commit();
                return lines;
            }
        }

        void Pick(IEnumerable<Reference> refs) { foreach (Reference r in refs) m_sel.QueuePick(r); }
        void Pick(IEnumerable<Element> elements) => Pick(elements.Select(e => new Reference(e)));

        /// <summary>隧道钢筋: the dialog answered by fill and, if OK, the host picked, then its end face x = 0 (or the given picks).</summary>
        bool Start(Action<TunnelReinforcementForm> fill = null, bool ok = true, FamilyInstance host = null, params Reference[] facePicks)
        {
            var answer = CommandHarness.Answer(fill, ok);
            if (ok)
            {
                m_sel.QueuePick(new Reference(host ?? m_lining));
                m_sel.QueueFinish();
                Pick(facePicks.Length > 0 ? facePicks : new[] { EndFace(host ?? m_lining).Reference });
            }
            Assert.True(CommandHarness.Run(FunctionType.enum_Start));
            answer.Check();
            Assert.Null(CommandHarness.LastError);
            return CommandHarness.Pending.Count > 0;
        }

        int Count<T>() where T : Element => new FilteredElementCollector(m_doc).OfClass(typeof(T)).GetElementCount();
        List<Rebar> Bars(string type = null) => new FilteredElementCollector(m_doc).OfClass(typeof(Rebar)).Cast<Rebar>()
            .Where(r => type == null || m_doc.GetElement(r.GetTypeId()).Name == type).ToList();
        static IList<Curve> Curves(Rebar r) => r.GetCenterlineCurves(false, false, false);
        static double R(XYZ p, double zc) => Math.Round(Math.Sqrt(p.Y * p.Y + (p.Z - Mm(zc)) * (p.Z - Mm(zc))) * 304.8, 3);
        static double X(XYZ p) => Math.Round(p.X * 304.8, 3);
        static string Key(Arc a) => Math.Round(a.Center.Z * 304.8, 3) + ":" + Math.Round(a.Radius * 304.8, 3);

        /// <summary>
        /// The longitudinal bars of one layer (radius r about (0, 0, zc)) lie 25..975, at these arc lengths on the
        /// outer layer's curve (radius ro) from its end at angle a0.
        /// </summary>
        static void AssertLayer(List<Rebar> bars, double zc, double r, double ro, double a0, IEnumerable<double> along)
        {
            List<Line> lines = bars.Select(b => Curves(b).Single()).OfType<Line>().Where(l => R(l.GetEndPoint(0), zc) == r).ToList();
            Assert.All(lines, l => Assert.Equal(new[] { 25.0, 975.0 }, new[] { X(l.GetEndPoint(0)), X(l.GetEndPoint(1)) }));
            double[] actual = lines.Select(l => ro * Math.Abs(Math.Atan2(l.GetEndPoint(0).Z - Mm(zc), l.GetEndPoint(0).Y) - a0)).OrderBy(s => s).ToArray();
            Assert.Equal(along.ToArray(), actual, new Near());
        }

        class Near : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-3;
            public int GetHashCode(double a) => 0;
        }

        [Fact]
        public void DefaultsWithLiningEdgesAndInvertLinesGiveRingsLongitudinalBarsAndTies()
        {
            ModelCurve[] invert = ModelLines(Invert(5000), Invert(4600));
            Assert.True(Start());
            Pick(ArcEdges(m_lining));
            Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Up_Edge));
            Pick(invert);
            Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Down_ModelCurve));
            Assert.Equal(new[] { "仰拱", "仰拱", "二衬", "二衬" }, new FilteredElementCollector(m_doc).OfClass(typeof(ModelCurve)).Cast<ModelCurve>().Select(l => l.LineStyle.Name));
            Assert.True(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Null(CommandHarness.LastError);

            // Defaults: cover 25; rings 25 @200, longitudinal 16 @200, ties 10, node one.
            // Rings from 25 + 12.5 = 37.5 while < 1000 - 37.5: x 37.5 + 200k, k 0..4; one arc each on
            // lining 3000 - 37.5 / 2600 + 37.5 and invert 5000 - 37.5 / 4600 + 37.5.
            List<Arc> rings = Bars("25 HRB335").Select(r => (Arc)Curves(r).Single()).ToList();
            Assert.Equal(20, rings.Count);
            Assert.Equal(new[] { 37.5, 237.5, 437.5, 637.5, 837.5 }, rings.Select(a => X(a.Center)).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { "0:2637.5", "0:2962.5", "4000:4637.5", "4000:4962.5" }, rings.Select(Key).Distinct().OrderBy(k => k));

            // Longitudinal bars 25..975, (16 + 25) / 2 = 20.5 inside the rings, half a spacing from the ends:
            // outer lining r 2942, length π·2942 = 9242.6, at 100 + 200k up to 9142.6 (46), inner lining r 2658 on
            // the same radii; outer invert r 4942, length 4942·2·asin(0.6) = 6360.4 (31), inner invert r 4658.
            List<Rebar> bars = Bars("16 HRB335");
            Assert.Equal(154, bars.Count);
            IEnumerable<double> lining = Enumerable.Range(0, 46).Select(k => 100.0 + 200 * k), inv = Enumerable.Range(0, 31).Select(k => 100.0 + 200 * k);
            AssertLayer(bars, 0, 2942, 2942, Math.PI, lining);
            AssertLayer(bars, 0, 2658, 2942, Math.PI, lining);
            AssertLayer(bars, 4000, 4942, 4942, -Math.PI / 2 - s_half, inv);
            AssertLayer(bars, 4000, 4658, 4942, -Math.PI / 2 - s_half, inv);

            // Ties: per ring one per bar pair (46 + 31), 180° hooks, x 37.5 + (25 + 10) / 2 = 55 beside the ring; ends on the
            // rings pushed out by 12.5 + 10 (lining 2985 / 2615, invert 4985 / 4615), parallel to the bars'
            // radius 16 (the larger bar) beside it.
            List<Rebar> ties = Bars("10 HPB300");
            Assert.Equal(5 * 77, ties.Count);
            RebarHookType hook = (RebarHookType)m_doc.GetElement(ties[0].GetHookTypeId(0));
            Assert.Equal(Math.PI, hook.HookAngle, 6);
            Assert.All(ties, t => Assert.Equal(new[] { hook.Id, hook.Id }, new[] { t.GetHookTypeId(0), t.GetHookTypeId(1) }));
            Assert.Equal(new[] { 55.0, 255.0, 455.0, 655.0, 855.0 }, ties.Select(t => X(Curves(t)[0].GetEndPoint(0))).Distinct().OrderBy(x => x));
            foreach (double zc in new[] { 0.0, 4000.0 })
            {
                double[] ends = zc == 0 ? new[] { 2615.0, 2985.0 } : new[] { 4615.0, 4985.0 };
                List<Line> group = ties.Select(t => (Line)Curves(t).Single()).Where(c => ends.Contains(R(c.GetEndPoint(0), zc))).ToList();
                Assert.Equal(zc == 0 ? 5 * 46 : 5 * 31, group.Count);
                Assert.All(group, c => Assert.Equal(ends, new[] { R(c.GetEndPoint(0), zc), R(c.GetEndPoint(1), zc) }.OrderBy(x => x)));
                Assert.All(group, c => Assert.Equal(16.0, Math.Abs(c.Direction.CrossProduct(new XYZ(0, 0, Mm(zc)) - c.GetEndPoint(0)).X) * 304.8, 3));
            }

            // finishing removes the helper lines, the section and the rebar reference plane
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Count<ModelCurve>(), Count<ViewSection>(), Count<ReferencePlane>() });
            Assert.Empty(CommandHarness.Pending);
        }

        [Fact]
        public void ChangedValuesWithLiningLinesAndInvertEdgesFollowNodeTwoAndTheCountLayout()
        {
            ModelCurve[] lining = ModelLines(Lining(3000), Lining(2600));
            FamilyInstance invert = m_doc.AddHost(BuiltInCategory.OST_StructuralFraming, Ring(Invert(5000), Invert(4600)), Line.CreateBound(XYZ.Zero, new XYZ(Mm(1000), 0, 0)));
            Assert.True(Start(f =>
            {
                f.Find<ComboBox>("comboBoxWCECZX").SelectedItem = "12 HRB335";
                f.Find<ComboBox>("comboBoxWCECZXLX").SelectedItem = "按数量";
                f.Find<TextBox>("textBoxWCECZX").Text = "30";
                f.Find<TextBox>("textBoxWCYGZX").Text = "250";
                f.Find<TextBox>("textBoxHX").Text = "300";
                f.Find<ComboBox>("comboBoxHXZJJD").SelectedItem = "节点二";
                f.Find<TextBox>("textBoxA").Text = "400";
            }));
            Pick(lining);
            Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Up_ModelCurve));
            Pick(ArcEdges(invert));
            Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Down_Edge));
            Assert.True(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Null(CommandHarness.LastError);

            // Rings @300: x 37.5 + 300k < 962.5 (4). Node two closes the outer lining ring onto the inner one's
            // ends with two 2962.5 - 2637.5 = 325 legs.
            List<Rebar> rings = Bars("25 HRB335");
            Assert.Equal(16, rings.Count);
            Assert.Equal(new[] { 37.5, 337.5, 637.5, 937.5 }, rings.Select(r => X(Curves(r)[0].GetEndPoint(0))).Distinct().OrderBy(x => x));
            List<IList<Curve>> closed = rings.Select(Curves).Where(c => c.Count == 3).ToList();
            Assert.Equal(4, closed.Count);
            Assert.All(closed, c => Assert.Equal(new[] { 325.0, 325.0 }, new[] { Math.Round(c[0].Length * 304.8, 3), Math.Round(c[2].Length * 304.8, 3) }));
            Assert.Equal(new[] { "0:2637.5", "0:2962.5", "4000:4637.5", "4000:4962.5" }, rings.Select(r => Key(Curves(r).OfType<Arc>().Single())).Distinct().OrderBy(k => k));

            // Outer lining: 30 bars of 12 on r 2962.5 - (12 + 25) / 2 = 2944, node two puts the end ones one bar
            // diameter (12) from the ends and the rest 29 equal gaps apart; the lines run from the +Y end.
            // Outer invert: r 4942, A = 400 from the ends, @250 up to 6360.4 - 400 (23).
            double gap = (Math.PI * 2944 - 24) / 29;
            AssertLayer(Bars("12 HRB335"), 0, 2944, 2944, 0, Enumerable.Range(0, 30).Select(k => 12 + gap * k));
            List<Rebar> bars = Bars("16 HRB335");
            Assert.Equal(30 + 23 + 23, bars.Count);
            AssertLayer(bars, 0, 2658, 2944, 0, Enumerable.Range(0, 30).Select(k => 12 + gap * k));
            AssertLayer(bars, 4000, 4942, 4942, -Math.PI / 2 + s_half, Enumerable.Range(0, 23).Select(k => 400.0 + 250 * k));
            AssertLayer(bars, 4000, 4658, 4942, -Math.PI / 2 + s_half, Enumerable.Range(0, 23).Select(k => 400.0 + 250 * k));

            // Ties per ring: the 23 invert pairs and 29 lining pairs: the tie of the bar 12 from the end, set 16 to
            // its side, falls beyond the ring's end and is left out.
            List<Rebar> ties = Bars("10 HPB300");
            Assert.Equal(4 * 52, ties.Count);
            Assert.Equal(4 * 29, ties.Count(t => R(Curves(t)[0].GetEndPoint(0), 0) == 2985 || R(Curves(t)[0].GetEndPoint(0), 0) == 2615));
        }

        [Fact]
        public void AZeroCountOrSpacingLaysNoBarsOfItsKind()
        {
            // lining edges only, each run from a new dialog: 5 ring positions as in the defaults
            void Run(Action<TunnelReinforcementForm> fill)
            {
                Assert.True(Start(fill));
                Pick(ArcEdges(m_lining));
                Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Up_Edge));
                Assert.True(CommandHarness.Run(FunctionType.enum_Execute));
                Assert.Null(CommandHarness.LastError);
                Assert.Empty(CommandHarness.Pending);
            }

            // no outer lining bars by count or by spacing, so none inside them and no ties: the rings alone
            Run(f => { f.Find<ComboBox>("comboBoxWCECZXLX").SelectedItem = "按数量"; f.Find<TextBox>("textBoxWCECZX").Text = "0"; });
            Assert.Equal(new[] { 10, 10 }, new[] { Bars("25 HRB335").Count, Bars().Count });
            Run(f => { f.Find<ComboBox>("comboBoxWCECZXLX").SelectedItem = "按间距"; f.Find<TextBox>("textBoxWCECZX").Text = "0"; });
            Assert.Equal(new[] { 20, 20 }, new[] { Bars("25 HRB335").Count, Bars().Count });

            // no rings, so no ties either: the longitudinal bars alone (2 x 46)
            Run(f => { f.Find<TextBox>("textBoxWCECZX").Text = "200"; f.Find<TextBox>("textBoxHX").Text = "0"; });
            Assert.Equal(new[] { 20, 92, 0 }, new[] { Bars("25 HRB335").Count, Bars("16 HRB335").Count, Bars("10 HPB300").Count });
        }

        [Fact]
        public void StrayLiningLinesStopFinishOrAreLeftOutAsAnswered()
        {
            // picked inner, outer, then a short stray line: the two longest lines bound the lining
            ModelCurve[] lining = ModelLines(Lining(2600), Lining(3000), Line.CreateBound(new XYZ(0, 0, Mm(500)), new XYZ(0, 0, Mm(600))));
            Assert.True(Start());
            Pick(lining);
            Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Up_ModelCurve));

            TaskDialog.QueueAnswer(TaskDialogResult.CommandLink1);
            Assert.False(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
            Assert.Equal(new[] { "二衬", "二衬", "异常模型线" }, lining.Select(l => l.LineStyle.Name));
            Assert.Single(CommandHarness.Pending);

            TaskDialog.QueueAnswer(TaskDialogResult.CommandLink2);
            Assert.True(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Equal(new[] { "0:2637.5", "0:2962.5" }, Bars("25 HRB335").Select(r => Key((Arc)Curves(r).Single())).Distinct().OrderBy(k => k));
            Assert.Equal(5 * 2 + 2 * 46 + 5 * 46, Bars().Count);
        }

        [Fact]
        public void AnEmptyValueACancelledDialogOrPickOrAPointHostStartNothing()
        {
            FamilyInstance point = m_doc.AddHost(BuiltInCategory.OST_StructuralFraming, Ring(Lining(3000), Lining(2600)), XYZ.Zero);
            View view = m_doc.ActiveView;
            int elements = new FilteredElementCollector(m_doc).GetElementCount();

            // an empty box keeps the dialog open, then it is cancelled
            Assert.False(Start(f =>
            {
                f.Find<TextBox>("textBoxHX").Text = "";
                f.Find<Button>("buttonOK").PerformClick();
                Assert.True(f.Visible);
            }, ok: false));
            // a curved face is not taken for the section face, then Esc
            Assert.False(Start(facePicks: Solid(m_lining).Faces.OfType<CylindricalFace>().First().Reference));
            // a host placed at a point has no base line
            Assert.False(Start(host: point));

            Assert.Equal(elements, new FilteredElementCollector(m_doc).GetElementCount());
            Assert.Same(view, m_doc.ActiveView);
        }

        [Fact]
        public void FinishWithOneLiningLineCreatesNothingAndCancelClearsThePendingBars()
        {
            View view = m_doc.ActiveView;
            Assert.True(Start());
            Assert.IsType<ViewSection>(m_doc.ActiveView);
            Pick(ArcEdges(m_lining).Take(1));
            Assert.True(CommandHarness.Run(FunctionType.enum_Tunnel_Up_Edge));
            Assert.Equal(1, Count<ModelCurve>());

            Assert.False(CommandHarness.Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
            Assert.Single(CommandHarness.Pending);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { Count<ModelCurve>(), Count<ViewSection>(), Count<ReferencePlane>() });

            Assert.True(CommandHarness.Run(FunctionType.enum_Cancel));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Count<ModelCurve>(), Count<ViewSection>(), Count<ReferencePlane>() });
            Assert.Same(view, m_doc.ActiveView);
            Assert.Empty(CommandHarness.Pending);
            Assert.Empty(Bars());
        }
    }
}
