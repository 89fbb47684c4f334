using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog.Platform;
using Xunit;
using static Tests.CommandHarness;

namespace Tests
{
    /// <summary>
    /// 承台钢筋 (LbRebarPlatformCmd): pile caps 1000 high with a 25 mm cover, the reference edge picked on the bottom
    /// face. All numbers in mm.
    /// </summary>
    public class PlatformCommandTests
    {
        /// <summary>A prism 1000 high standing at z0 on the outline (x, y pairs); its location is the first corner.</summary>
        static FamilyInstance Prism(BuiltInCategory cat, double z0, params double[] xy)
        {
            var curves = new List<Curve>();
            for (int i = 0; i < xy.Length; i += 2)
                curves.Add(Line.CreateBound(P(xy[i], xy[i + 1], z0), P(xy[(i + 2) % xy.Length], xy[(i + 3) % xy.Length], z0)));
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(curves) }, XYZ.BasisZ, Mm(1000));
            return Doc.AddHost(cat, solid, P(xy[0], xy[1], z0));
        }

        static FamilyInstance Cap(double x0, double y0, double z0) =>
            Prism(BuiltInCategory.OST_StructuralFoundation, z0, x0, y0, x0 + 2000, y0, x0 + 2000, y0 + 1500, x0, y0 + 1500);

        /// <summary>The bottom edge of the host that runs along dir (the bottom face's loop runs clockwise seen from above).</summary>
        static Reference BottomEdge(FamilyInstance host, XYZ dir) => host.get_Geometry(new Options()).OfType<GeometryInstance>().Single()
            .GetSymbolGeometry().OfType<Solid>().Single().Edges.Cast<Edge>().First(e =>
            {
                Curve c = e.AsCurve();
                return c is Line l && l.Direction.IsAlmostEqualTo(dir) && Math.Abs(c.GetEndPoint(0).Z) < 1e-9;
            }).Reference;

        /// <summary>LbRebarPlatformCmd: the dialog answered (fill, then OK), then the edge picked.</summary>
        static void Start(Reference edge, Action<PlatformRebarForm> fill = null)
        {
            var form = Answer(fill);
            UIApp.ActiveUIDocument.Selection.QueuePick(edge);
            Assert.True(Run(FunctionType.enum_Platform));
            form.Check();
            Assert.Null(LastError);
        }

        static T Page<T>(PlatformRebarForm f, string field) =>
            (T)typeof(PlatformRebarForm).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f);

        static IList<Rebar> Bars(Element host) =>
            new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().Where(r => r.GetHostId() == host.Id).ToList();

        static string Name(Rebar r) => Doc.GetElement(r.GetTypeId()).Name;

        /// <summary>A bar as "type n=positions" and its centre line's points, rounded to 0.1 mm.</summary>
        static string Sig(Rebar r)
        {
            IList<Curve> cs = r.GetCenterlineCurves(false, false, false);
            return Name(r) + " n=" + r.NumberOfBarPositions + " " + string.Concat(cs.Select(c => c.GetEndPoint(0)).Concat(new[] { cs.Last().GetEndPoint(1) })
                .Select(p => "(" + Math.Round(p.X * 304.8, 1) + "," + Math.Round(p.Y * 304.8, 1) + "," + Math.Round(p.Z * 304.8, 1) + ")"));
        }

        /// <summary>How many bars of each type run at each height, keyed by the height of their second point.</summary>
        static string Layers(IEnumerable<Rebar> bars) => string.Join(" ", bars
            .GroupBy(r => Name(r) + "@" + Math.Round(r.GetCenterlineCurves(false, false, false)[0].GetEndPoint(1).Z * 304.8, 1))
            .OrderBy(g => g.Key, StringComparer.Ordinal).Select(g => g.Key + "x" + g.Count()));

        [Fact]
        public void TheDefaultsLayBothMatsTheRingsTheMiddleRowAndTheTiesInTheCap()
        {
            NewDocument();
            FamilyInstance cap = Cap(0, 0, 0);

            Start(BottomEdge(cap, XYZ.BasisX));

            // Mats (25, 200, bend 375, start 50): X bars 25 + 12.5 = 37.5 in from the faces, the first 62.5 from y = 1500, every
            // 200 down to 237.5 (7); Y bars one bar higher (62.5) from x = 62.5 every 200 to 1862.5 (10); bottom bends up, top down.
            // Free height 1000 - 2 * 62.5 = 875. Rings (16, 200): round(875 / 200) - 1 = 3 at 62.5 + 16 + 200 = 278.5, 49 in.
            // Loop verticals (16, 200) every 200 along the 33-in outline (perimeter 6736, 33 bars), 58 above the 25 cover up to
            // 917, 500 legs inward. Middle (16, one row): 875 / 2 above the bottom mat: X at 62.5 + 8 + 437.5 = 508 (7, from
            // y = 1442), Y at 524 (10, from x = 58), bends 150 down. Ties (12, 400/400, bend 120): grid x 400..1600, y 700 and
            // 1100, from 25 + 56 = 81 to 919.
            IList<Rebar> bars = Bars(cap);
            Assert.Equal("12 HRB335@81x8 16 HRB335@278.5x1 16 HRB335@508x7 16 HRB335@524x10 16 HRB335@83x33 "
                + "25 HRB335@37.5x7 25 HRB335@62.5x10 25 HRB335@937.5x10 25 HRB335@962.5x7", Layers(bars));
            var sigs = bars.Select(Sig).ToList();
            Assert.Contains("25 HRB335 n=1 (37.5,1437.5,412.5)(37.5,1437.5,37.5)(1962.5,1437.5,37.5)(1962.5,1437.5,412.5)", sigs);
            Assert.Contains("25 HRB335 n=1 (1862.5,1462.5,437.5)(1862.5,1462.5,62.5)(1862.5,37.5,62.5)(1862.5,37.5,437.5)", sigs);
            Assert.Contains("25 HRB335 n=1 (37.5,237.5,587.5)(37.5,237.5,962.5)(1962.5,237.5,962.5)(1962.5,237.5,587.5)", sigs);
            Assert.Contains("16 HRB335 n=3 (49,49,278.5)(49,1451,278.5)(1951,1451,278.5)(1951,49,278.5)(49,49,278.5)", sigs);
            Assert.Contains("16 HRB335 n=1 (533,233,83)(33,233,83)(33,233,917)(533,233,917)", sigs);
            Assert.Contains("16 HRB335 n=1 (33,1442,358)(33,1442,508)(1967,1442,508)(1967,1442,358)", sigs);
            Assert.Contains("12 HRB335 n=1 (520,700,81)(400,700,81)(400,700,919)(520,700,919)", sigs);
            Rebar ring = bars.Single(r => r.NumberOfBarPositions == 3);
            Assert.Equal(200, ring.GetBarPositionTransform(1).Origin.Z * 304.8, 6);
            Assert.Single(Pending);
        }

        [Fact]
        public void ChangedValuesOnASecondCapLayTwoBottomLayersLappedRingsAndCountedBarsWithoutTheFirstCapsTopMat()
        {
            NewDocument();
            Start(BottomEdge(Cap(0, 0, 0), XYZ.BasisX));
            FamilyInstance cap = Cap(5000, 3000, -1500);

            Start(BottomEdge(cap, XYZ.BasisX), f =>
            {
                Call(Page<PlatformTopOrBotRebarForm>(f, "BotForm"), "AddDefaultDataGridViewRow");
                Page<Form>(f, "TopForm").Find<CheckBox>("checkBoxEnable").Checked = false;
                var mid = Page<Form>(f, "MidForm");
                mid.Find<ComboBox>("comboBoxRowsStyle").SelectedItem = "按间距";
                mid.Find<TextBox>("textBoxRowsValue").Text = "300";
                var loop = Page<Form>(f, "LoopForm");
                loop.Find<ComboBox>("comboBoxDJStyle").SelectedItem = "样式二";
                loop.Find<ComboBox>("comboBoxXLayoutStyle").SelectedItem = "按数量";
                loop.Find<TextBox>("textBoxXLayoutValue").Text = "2";
                loop.Find<TextBox>("textBoxBendLenX").Text = "300";
                loop.Find<ComboBox>("comboBoxYLayoutStyle").SelectedItem = "按数量";
                loop.Find<TextBox>("textBoxYLayoutValue").Text = "20";
                loop.Find<TextBox>("textBoxBendLenY").Text = "0";
                Page<Form>(f, "HookForm").Find<TextBox>("textBoxBendLen").Text = "5";
            });

            // Cap bottom at -1500. Second bottom layer 100 higher: X at -1362.5, Y at -1337.5; bottom mat 137.5 + 25 = 162.5
            // deep, no top mat (depth 0, not the first cap's 62.5). Free height 837.5. Rings: 2 by count, 837.5 / 3 = 279.17
            // apart, the first at 16 + 162.5 + 279.17 = 457.67 (-1042.33), each side lapped 300 round both corners, the even
            // sides one bar (16) lower. Verticals: 20 by count, straight (lap 0) from -1500 + 25 + 58 to 884 higher.
            // Middle by spacing 300: floor(837.5 / 300) - 1 = 1 row at 162.5 + 8 + 300 (-1029.5). Ties: bend 5 < 6 (the
            // 90° leg of a 12 bar), so straight, -1419 to -531.
            IList<Rebar> bars = Bars(cap);
            Assert.Equal("12 HRB335@-531x8 16 HRB335@-1013.5x10 16 HRB335@-1029.5x7 16 HRB335@-1042.3x2 16 HRB335@-1058.3x2 16 HRB335@-533x20 "
                + "25 HRB335@-1337.5x10 25 HRB335@-1362.5x7 25 HRB335@-1437.5x10 25 HRB335@-1462.5x7", Layers(bars));
            var sigs = bars.Select(Sig).ToList();
            Assert.Contains("16 HRB335 n=2 (5349,3049,-1058.3)(5049,3049,-1058.3)(5049,4451,-1058.3)(5349,4451,-1058.3)", sigs);
            Assert.Contains("16 HRB335 n=2 (5049,4151,-1042.3)(5049,4451,-1042.3)(6951,4451,-1042.3)(6951,4151,-1042.3)", sigs);
            Assert.Contains("16 HRB335 n=1 (5033,3369.8,-1417)(5033,3369.8,-533)", sigs);
            Assert.Contains("12 HRB335 n=1 (5400,3700,-1419)(5400,3700,-531)", sigs);
            Assert.All(bars.Where(r => r.NumberOfBarPositions == 2), r => Assert.Equal(279.17, r.GetBarPositionTransform(1).Origin.Z * 304.8, 2));
        }

        [Fact]
        public void ATriangularCapLaysTheMatsAndTiesInsideItsOutline()
        {
            NewDocument();
            FamilyInstance cap = Prism(BuiltInCategory.OST_StructuralFoundation, 0, 0, 0, 2400, 0, 1200, 2000);

            Start(BottomEdge(cap, -XYZ.BasisX));

            // X bars from the picked side y = 0: 62.5 every 200 up to 1862.5 (10; the 37.5-in apex is at 1927). Y bars: the
            // sweep from x = 62.5 starts outside the outline (its corner is at x = 66), so they run from 262.5 to 2262.5 (11),
            // the left one up to the slanted side y = 1.6667 x - 72.9 = 364.6. Ties: the 400-in triangle (x 706..1694 at
            // y = 400, apex 1222.5) crossed by rows y = 400, 800, 1200 and columns x = 800, 1200, 1600: 3 + 1 + 1.
            IList<Rebar> bars = Bars(cap).Where(r => Name(r) != "16 HRB335").ToList();
            Assert.Equal("12 HRB335@81x5 25 HRB335@37.5x10 25 HRB335@62.5x11 25 HRB335@937.5x11 25 HRB335@962.5x10", Layers(bars));
            Assert.Contains("25 HRB335 n=1 (262.5,364.6,437.5)(262.5,364.6,62.5)(262.5,37.5,62.5)(262.5,37.5,437.5)", bars.Select(Sig));
        }

        [Fact]
        public void ACancelledDialogABadRowSpacingEscAWrongElementOrACapWithBarsCreateNothing()
        {
            NewDocument();
            FamilyInstance cap = Cap(0, 0, 0);
            FamilyInstance beam = Prism(BuiltInCategory.OST_StructuralFraming, 0, 3000, 0, 6000, 0, 6000, 300, 3000, 300);
            int count = new FilteredElementCollector(Doc).GetElementCount();
            Action<Action<PlatformRebarForm>, bool, Reference> step = (fill, ok, pick) =>
            {
                var form = Answer(fill, ok);
                if (pick != null) UIApp.ActiveUIDocument.Selection.QueuePick(pick);
                Assert.True(Run(FunctionType.enum_Platform));
                form.Check();
                Assert.Null(LastError);
                Assert.Equal(count, new FilteredElementCollector(Doc).GetElementCount());
                Assert.Empty(Pending);
            };

            step(null, false, null);
            // two spacings for one layer: OK is refused and the dialog stays open until cancelled
            step(f =>
            {
                Page<Form>(f, "TopForm").Find<TextBox>("textBoxTopPitch").Text = "100,100";
                f.Find<Button>("buttonOK").PerformClick();
                Assert.Equal(DialogResult.None, f.DialogResult);
            }, false, null);
            step(null, true, null);
            step(null, true, BottomEdge(beam, XYZ.BasisX));

            Start(BottomEdge(cap, XYZ.BasisX));
            count = new FilteredElementCollector(Doc).GetElementCount();
            Pending.Clear();
            step(null, true, BottomEdge(cap, XYZ.BasisX));
        }

        [Fact]
        public void ABadGridCellKeepsTheDialogOpenAndALeftPageThatFailsComesBackOnce()
        {
            NewDocument();
            var form = Answer<PlatformRebarForm>(f =>
            {
                // a spacing that is no number: OK is refused
                var grid = Page<Form>(f, "TopForm").Find<DataGridView>("dataGridViewRebar");
                grid.Rows[0].Cells[2].Value = "2oo";
                f.Find<Button>("buttonOK").PerformClick();
                Assert.Equal(DialogResult.None, f.DialogResult);
                grid.Rows[0].Cells[2].Value = "200";
                // the top page and the middle page both fail: opening the middle page goes back to the top page
                Page<Form>(f, "TopForm").Find<TextBox>("textBoxTopPitch").Text = "100,100";
                Page<Form>(f, "MidForm").Find<TextBox>("textBoxXValue").Text = "";
                var list = f.Find<ListBox>("listBoxCategory");
                list.SelectedIndex = 1;
                Assert.Equal(0, list.SelectedIndex);
                Assert.True(Page<Form>(f, "TopForm").Visible);
                Assert.False(Page<Form>(f, "MidForm").Visible);
            }, false);
            Assert.True(Run(FunctionType.enum_Platform));
            form.Check();
            Assert.Null(LastError);
        }

        [Fact]
        public void TheLoopStyleFollowsTheLastChoice()
        {
            NewDocument();
            var form = Answer<PlatformRebarForm>(f =>
            {
                var style = Page<Form>(f, "LoopForm").Find<ComboBox>("comboBoxDJStyle");
                style.SelectedItem = "样式二";
                Assert.Equal(ELoopRebarLayourStyle.enum_Overlap, f.GetLoopRebarData().LayoutStyle);
                style.SelectedItem = "样式一";
                Assert.Equal(ELoopRebarLayourStyle.enum_Continued, f.GetLoopRebarData().LayoutStyle);
            }, false);
            Assert.True(Run(FunctionType.enum_Platform));
            form.Check();
        }

        [Fact]
        public void WithoutStoredDefaultsOKClosesTheDialog()
        {
            NewDocument();
            FamilyInstance cap = Cap(0, 0, 0);
            var config = (System.Collections.IDictionary)typeof(IxroBex.ShowDialog.CDefaultParametersMgr).GetField("m_MapWholeConfigInfo",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(IxroBex.ShowDialog.CDefaultParametersMgr.CreateInstance());
            config.Remove("承台");

            // every page keeps its designer values: nothing enabled, nothing laid
            Start(BottomEdge(cap, XYZ.BasisX));
            Assert.Empty(Bars(cap));
        }

        [Fact]
        public void AnEdgePickedOnTheTopFaceLaysTheSameBarsAsTheBottomEdgeBelowIt()
        {
            NewDocument();
            FamilyInstance cap = Prism(BuiltInCategory.OST_StructuralFoundation, 0, 0, 0, 2400, 0, 1200, 2000);
            // the top face's loop runs counter-clockwise seen from above, so its y = 0 edge runs against the bottom profile
            Reference top = cap.get_Geometry(new Options()).OfType<GeometryInstance>().Single().GetSymbolGeometry().OfType<Solid>().Single()
                .Edges.Cast<Edge>().First(e => e.AsCurve() is Line l && l.Direction.IsAlmostEqualTo(XYZ.BasisX) && Math.Abs(l.GetEndPoint(0).Z - Mm(1000)) < 1e-9).Reference;

            Start(top);

            // as in ATriangularCapLaysTheMatsAndTiesInsideItsOutline
            IList<Rebar> bars = Bars(cap).Where(r => Name(r) != "16 HRB335").ToList();
            Assert.Equal("12 HRB335@81x5 25 HRB335@37.5x10 25 HRB335@62.5x11 25 HRB335@937.5x11 25 HRB335@962.5x10", Layers(bars));
        }

        [Fact]
        public void AZeroTieSpacingLaysNoTies()
        {
            NewDocument();
            FamilyInstance cap = Cap(0, 0, 0);

            Start(BottomEdge(cap, XYZ.BasisX), f => Page<Form>(f, "HookForm").Find<TextBox>("textBoxLayoutValue").Text = "0/400");

            Assert.DoesNotContain(Bars(cap), r => Name(r) == "12 HRB335");
            Assert.Contains(Bars(cap), r => Name(r) == "25 HRB335");
        }
    }
}
