using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog;
using LBControls;
using Xunit;
using static Tests.CommandHarness;

namespace Tests
{
    /// <summary>平面布筋 (LbRebarMeshPlaneCmd): RebarMeshPlaneForm, a face, a horizontal and an optional vertical reference edge, finish.</summary>
    public class MeshPlaneCommandTests
    {
        // A slab 3000 x 2000 x 200 mm whose corner stands at (1000, 500, 0) mm.
        readonly FamilyInstance m_host;
        readonly Solid m_solid;

        public MeshPlaneCommandTests()
        {
            NewDocument();
            XYZ a = P(1000, 500, 0), b = P(4000, 500, 0), c = P(4000, 2500, 0), d = P(1000, 2500, 0);
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(new List<Curve> {
                Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) }) }, XYZ.BasisZ, Mm(200));
            using (Transaction t = new Transaction(Doc, "slab"))
            {
                t.Start();
                m_host = Doc.AddHost(BuiltInCategory.OST_Floors, solid, a);
                t.Commit();
            }
            m_solid = m_host.GetOriginalGeometry(new Options()).OfType<Solid>().First();
        }

        PlanarFace Top => m_solid.Faces.OfType<PlanarFace>().First(f => f.FaceNormal.Z > 0.9);

        /// <summary>The top edge through the two points (family coordinates, mm).</summary>
        Edge TopEdge(double x0, double y0, double x1, double y1) => m_solid.Edges.Cast<Edge>().First(e =>
        {
            XYZ p = e.Evaluate(0) / Mm(1), q = e.Evaluate(1) / Mm(1);
            Func<XYZ, double, double, bool> at = (v, x, y) => v.IsAlmostEqualTo(new XYZ(x, y, 200), 1e-6);
            return at(p, x0, y0) && at(q, x1, y1) || at(p, x1, y1) && at(q, x0, y0);
        });

        static void Pick(params Reference[] picks)
        {
            foreach (Reference r in picks) UIApp.ActiveUIDocument.Selection.QueuePick(r);
        }

        List<Rebar> Bars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().ToList();

        /// <summary>A bar's polyline in model mm, read in the direction that sorts first.</summary>
        static string Shape(IEnumerable<XYZ> pts)
        {
            var list = pts.Select(p => string.Format("({0:F2},{1:F2},{2:F2})", p.X / Mm(1), p.Y / Mm(1), p.Z / Mm(1)).Replace("-0.00", "0.00")).ToList();
            string fwd = string.Join("", list), back = string.Join("", list.AsEnumerable().Reverse());
            return string.CompareOrdinal(fwd, back) < 0 ? fwd : back;
        }

        static string Shape(Rebar bar)
        {
            IList<Curve> curves = bar.GetCenterlineCurves(false, true, true);
            return Shape(new[] { curves[0].GetEndPoint(0) }.Concat(curves.Select(c => c.GetEndPoint(1))));
        }

        void AssertBars(string barType, IEnumerable<IEnumerable<XYZ>> expected, IEnumerable<Rebar> bars)
        {
            Assert.All(bars, b => Assert.Equal(barType, Doc.GetElement(b.GetTypeId()).Name));
            Assert.All(bars, b => Assert.Equal(ElementId.InvalidElementId, b.GetHookTypeId(0)));
            Assert.Equal(expected.Select(Shape).OrderBy(s => s), bars.Select(Shape).OrderBy(s => s));
        }

        [Fact]
        public void TheDefaultsLayBothDirectionsOverTheFaceLessCoverWithBendsIntoTheSlab()
        {
            DialogAnswer<RebarMeshPlaneForm> dialog = Answer<RebarMeshPlaneForm>();
            Pick(Top.Reference, TopEdge(0, 0, 3000, 0).Reference);   // then Esc: vertical bars square to the horizontal ones
            Assert.True(Run(FunctionType.enum_Mesh_Rebar));
            dialog.Check();
            Assert.Single(Pending);
            Assert.Empty(Bars());

            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Null(LastError);
            Assert.Empty(Pending);
            // Defaults: 12 HRB335 both ways, spacing 200, start 50, no extension, bends 90° x 150; cover 25, d 12.
            // Horizontal (along x) at y = 50 + 6 + 200k below 2000 - 50 - 6 + 6: k = 0..9, depth 25 + 6 = 31 (z 169),
            // x cut by the cover: 25..2975; 90° bends of 150 (over the minimum 12 + 26) turn away from the face normal.
            // Vertical (along y) at x = 56 + 200k below 2950: k = 0..14, one H diameter deeper (z 157), y 25..1975.
            var h = Enumerable.Range(0, 10).Select(k => 500 + 56 + 200.0 * k).Select(y => new[] { P(1025, y, 19), P(1025, y, 169), P(3975, y, 169), P(3975, y, 19) });
            var v = Enumerable.Range(0, 15).Select(k => 1000 + 56 + 200.0 * k).Select(x => new[] { P(x, 525, 7), P(x, 525, 157), P(x, 2475, 157), P(x, 2475, 7) });
            List<Rebar> bars = Bars();
            AssertBars("12 HRB335", h.Concat(v), bars);
            Group group = new FilteredElementCollector(Doc).OfClass(typeof(Group)).Cast<Group>().Single();
            Assert.Equal(bars.Select(b => b.Id.IntegerValue).OrderBy(i => i), group.GetMemberIds().Select(i => i.IntegerValue).OrderBy(i => i));
        }

        [Fact]
        public void ChangedValuesFollowTheCountSpacingListStartsExtensionsFaceCoverAndMinimumBend()
        {
            RebarBarType bar16 = BarType("16 HRB335");
            using (Transaction t = new Transaction(Doc, "cover"))
            {
                t.Start();
                bar16.StandardBendDiameter = Mm(64);
                RebarHostData.GetRebarHostData(m_host).SetCoverType(Top.Reference, RebarCoverType.Create(Doc, "40 mm", Mm(40)));
                t.Commit();
            }
            DialogAnswer<RebarMeshPlaneForm> dialog = Answer<RebarMeshPlaneForm>(f =>
            {
                f.Find<ComboBox>("comboBox_HRebarType").Text = "16 HRB335";
                f.Find<ComboBox>("comboBox_HLayType").Text = "按数量";
                foreach (var box in new Dictionary<string, string> { { "textBox_HLayValue", "5" }, { "textBox_HStartFrom", "30,70" },
                    { "textBox_HReserveLength", "100" }, { "textBox_HBendAngle", "135" }, { "textBox_HBendLength", "40" },
                    { "textBox_VLayValue", "2*300,500" }, { "textBox_VReserveLength", "0,80" }, { "textBox_VBendLength", "0" } })
                {
                    f.Find<LBTextBox>(box.Key).Text = box.Value;
                    Assert.Equal(box.Value, f.Find<LBTextBox>(box.Key).Text);
                }
            });
            // the vertical reference picked too: the left edge, which runs towards the horizontal one and is turned round
            Pick(Top.Reference, TopEdge(0, 0, 3000, 0).Reference, TopEdge(0, 2000, 0, 0).Reference);
            Assert.True(Run(FunctionType.enum_Mesh_Rebar));
            dialog.Check();
            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Null(LastError);

            // Face cover 40. H: 5 bars of 16 from 30 + 8 to 2000 - 70 - 8, (1922 - 38) / 4 = 471 apart, depth 40 + 8 (z 152),
            // extended 100 at both ends (x -100..3100, no cover cut); 135° bends turn 45° and are raised from 40 to the
            // minimum (64 / 2 + 16) / tan(22.5°) + 26.
            double leg = (32 + 16) / Math.Tan(Math.PI / 8) + 26, run = leg * Math.Sqrt(0.5);
            var h = Enumerable.Range(0, 5).Select(k => 500 + 38 + 471.0 * k).Select(y => new[] {
                P(900 + run, y, 152 - run), P(900, y, 152), P(4100, y, 152), P(4100 - run, y, 152 - run) });
            // V: 12 at x = 56, +300, +300, +500, depth 40 + 16 + 6 (z 138) behind the H layer; start cut by the cover, end
            // extended 80 (y 40..2080); bend length 0 gives no bend.
            var v = new[] { 56.0, 356, 656, 1156 }.Select(x => new[] { P(1000 + x, 540, 138), P(1000 + x, 2580, 138) });
            List<Rebar> bars = Bars();
            AssertBars("16 HRB335", h, bars.Where(b => Doc.GetElement(b.GetTypeId()) == bar16));
            AssertBars("12 HRB335", v, bars.Where(b => Doc.GetElement(b.GetTypeId()) != bar16));
        }

        [Fact]
        public void AHarmlessMistakeEndsTheCommandWithNothingCreated()
        {
            Reference top = Top.Reference, edge = TopEdge(0, 0, 3000, 0).Reference;
            // the dialog: an empty value, a spacing under one bar diameter and a spacing list with an empty entry (a trailing
            // comma, a count with no spacing) are refused and it stays open; then cancelled
            Action<RebarMeshPlaneForm> refused = f =>
            {
                foreach (var value in new[] { new[] { "textBox_VStartFrom", "", "50" }, new[] { "textBox_HLayValue", "10", "200" },
                    new[] { "textBox_HLayValue", "200,", "200" }, new[] { "textBox_VLayValue", "3*", "200" } })
                {
                    f.Find<LBTextBox>(value[0]).Text = value[1];
                    f.Find<Button>("Ok_button").PerformClick();
                    Assert.True(f.Visible && f.DialogResult != DialogResult.OK, value[0] + "=" + value[1] + " was taken");
                    f.Find<LBTextBox>(value[0]).Text = value[2];
                }
            };
            Action<DialogAnswer<RebarMeshPlaneForm>, Reference[]> mistake = (dialog, picks) =>
            {
                Pick(picks);
                Assert.True(Run(FunctionType.enum_Mesh_Rebar));
                dialog.Check();
                Assert.Empty(Pending);
                Assert.True(Run(FunctionType.enum_Execute));
                Assert.Empty(Bars());
            };
            mistake(Answer(refused, false), new Reference[0]);
            mistake(Answer<RebarMeshPlaneForm>(), new Reference[0]);        // Esc at the face
            mistake(Answer<RebarMeshPlaneForm>(), new[] { edge });          // an edge for the face, then Esc
            mistake(Answer<RebarMeshPlaneForm>(), new[] { top });           // Esc at the horizontal edge
            mistake(Answer<RebarMeshPlaneForm>(), new[] { top, top });      // a face for the edge, then Esc
        }

        [Fact]
        public void WithNoBarTypeInTheModelOkIsRefusedByCountAndBySpacing()
        {
            using (Transaction t = new Transaction(Doc, "no bar types"))
            {
                t.Start();
                foreach (ElementId id in new FilteredElementCollector(Doc).OfClass(typeof(RebarBarType)).ToElementIds()) Doc.Delete(id);
                t.Commit();
            }
            DialogAnswer<RebarMeshPlaneForm> dialog = Answer<RebarMeshPlaneForm>(f =>
            {
                foreach (string layType in new[] { "按间距", "按数量" })
                {
                    f.Find<ComboBox>("comboBox_HLayType").Text = f.Find<ComboBox>("comboBox_VLayType").Text = layType;
                    f.Find<LBTextBox>("textBox_HLayValue").Text = f.Find<LBTextBox>("textBox_VLayValue").Text = "5";
                    f.Find<Button>("Ok_button").PerformClick();
                    Assert.True(f.Visible && f.DialogResult != DialogResult.OK, layType + " was taken with no bar type");
                }
            }, false);
            Assert.True(Run(FunctionType.enum_Mesh_Rebar));
            dialog.Check();
            Assert.Empty(Pending);
        }

        [Fact]
        public void CancelDropsTheStartedMesh()
        {
            DialogAnswer<RebarMeshPlaneForm> dialog = Answer<RebarMeshPlaneForm>();
            Pick(Top.Reference, TopEdge(0, 0, 3000, 0).Reference);
            Assert.True(Run(FunctionType.enum_Mesh_Rebar));
            dialog.Check();
            Assert.Single(Pending);

            Assert.True(Run(FunctionType.enum_Cancel));
            Assert.Empty(Pending);
            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
        }
    }
}
