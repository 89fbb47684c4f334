using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog.PilePlatform;
using Xunit;
using static Tests.CommandHarness;

namespace Tests
{
    /// <summary>The pile command (LbRebarPileCmd): the dialog, the picked pile, then all its bars in one step.</summary>
    public class PileCommandTests
    {
        public PileCommandTests()
        {
            NewDocument();
            // the hoop shape with its lap length A, which the command sets
            using (Transaction t = new Transaction(Doc, "shape"))
            {
                t.Start();
                Doc.Delete(new FilteredElementCollector(Doc).OfClass(typeof(RebarShape)).First(s => s.Name == "38").Id);
                t.Commit();
            }
            Doc.AddRebarShape("38", false, "A");
        }

        /// <summary>A concrete host whose solid is a circular (or, with square, a square) prism below top.</summary>
        static FamilyInstance AddPile(XYZ top, double radius, double height, BuiltInCategory category = BuiltInCategory.OST_StructuralFoundation, bool square = false)
        {
            XYZ c = top - XYZ.BasisZ * height;
            XYZ[] p = { c + new XYZ(radius, radius, 0), c + new XYZ(-radius, radius, 0), c + new XYZ(-radius, -radius, 0), c + new XYZ(radius, -radius, 0) };
            List<Curve> loop = square ? p.Select((q, i) => (Curve)Line.CreateBound(q, p[(i + 1) % 4])).ToList()
                : new List<Curve> { Arc.Create(c, radius, 0, Math.PI, XYZ.BasisX, XYZ.BasisY), Arc.Create(c, radius, Math.PI, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY) };
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { CurveLoop.Create(loop) }, XYZ.BasisZ, height);
            return Doc.AddHost(category, solid, category == BuiltInCategory.OST_StructuralFoundation ? top : c);
        }

        static void Pick(Element e) => UIApp.ActiveUIDocument.Selection.QueuePick(new Reference(e));
        static List<Rebar> Bars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().ToList();
        static IList<Curve> Curves(Rebar b) => b.GetCenterlineCurves(false, false, false);
        static string Bar(Rebar b) => Doc.GetElement(b.GetTypeId()).Name;
        static double ToMm(double feet) => Math.Round(feet * 304.8, 1);
        static double Radius(XYZ p, XYZ axis) => ToMm(new XYZ(p.X - axis.X, p.Y - axis.Y, 0).GetLength());
        static double Angle(XYZ p, XYZ axis)
        {
            double a = Math.Round(Math.Atan2(p.Y - axis.Y, p.X - axis.X) * 180 / Math.PI, 1);
            return a < 0 ? a + 360 : a;
        }
        static void Set(Form form, string name, string value)
        {
            Control c = form.Controls.Find(name, true).Single();
            if (c is ComboBox box) box.SelectedItem = value; else c.Text = value;
        }
        static void RunPile(params string[] values)
        {
            var dialog = Answer<PilePlatformForm>(f => { for (int i = 0; i < values.Length; i += 2) Set(f, values[i], values[i + 1]); });
            Assert.True(Run(FunctionType.enum_Pile_Rebar));
            dialog.Check();
            Assert.Null(LastError);
        }

        [Fact]
        public void TheDefaultsLayTheCageOnThePickedPile()
        {
            // pile: axis (3000, 2000), radius 600, top 0, 12 m long; cover 25.
            // helix radius 600-25 = 575; main 575 - 2*10 - 25/2 = 542.5; tie 542.5 - 12.5 = 530; braced 530 - 16 = 514.
            // helix 10 HPB300, three parts from the top: [-2000,0] pitch 100, [-8000,-2000] pitch 200, [-10000,-8000] pitch 100.
            // main 12 x 25 HRB335 every 30 deg, from +500 (top length) down to -10000, grouped.
            // tie: a hoop at -(10000-2000), 8000/2000+1 = 5 positions up to the top, lap A 300; braced: a 120 deg
            // triangle at -8000, 5 positions; local "2000@4": 0/90/180/270 deg on 575, 5 bars from -8000 to 0, bulging
            // out by F 100; no rings (top horizontal and bottom lengths 0). 3 + 12 + 1 + 3 + 20 = 39 bars.
            XYZ axis = new XYZ(Mm(3000), Mm(2000), 0);
            FamilyInstance pile = AddPile(axis, Mm(600), Mm(12000));
            Pick(pile);
            RunPile();

            List<Rebar> bars = Bars();
            Assert.Equal(39, bars.Count);
            Assert.All(bars, b =>
            {
                Assert.Equal(pile.Id, b.GetHostId());
                Assert.Equal(ElementId.InvalidElementId, b.GetHookTypeId(0));
                Assert.Equal(ElementId.InvalidElementId, b.GetHookTypeId(1));
                Assert.True(b.IsUnobscuredInView(Doc.ActiveView) && b.IsSolidInView((View3D)Doc.ActiveView));
            });

            List<Rebar> helix = bars.Where(b => Curves(b)[0] is HermiteSpline).ToList();
            Assert.Equal(new double[] { -2000, 2000, 100, -8000, 6000, 200, -10000, 2000, 100 },
                         helix.SelectMany(b => new[] { Curves(b)[0].GetEndPoint(0).Z, b.Height, b.Pitch }).Select(ToMm));
            Assert.All(helix, b => Assert.Equal(new object[] { "10 HPB300", 575.0, 1, 1 },
                                                new object[] { Bar(b), Radius(Curves(b)[0].GetEndPoint(0), axis), b.BaseFinishingTurns, b.TopFinishingTurns }));

            List<Rebar> main = bars.Where(b => Bar(b) == "25 HRB335").ToList();
            Assert.Equal(Enumerable.Range(0, 12).Select(k => 30.0 * k), main.Select(b => Angle(Curves(b)[1].GetEndPoint(0), axis)).OrderBy(a => a));
            Assert.All(main, b => Assert.Equal(new[] { 542.5, 542.5, 500, 0, -10000 }, new[] { Radius(Curves(b)[0].GetEndPoint(0), axis),
                Radius(Curves(b)[1].GetEndPoint(1), axis), ToMm(Curves(b)[0].GetEndPoint(0).Z), ToMm(Curves(b)[1].GetEndPoint(0).Z), ToMm(Curves(b)[1].GetEndPoint(1).Z) }));
            Group group = new FilteredElementCollector(Doc).OfClass(typeof(Group)).Cast<Group>().Single();
            Assert.Equal(main.Select(b => b.Id), group.GetMemberIds());

            Rebar tie = bars.Single(b => Curves(b)[0] is Arc);
            Arc ring = (Arc)Curves(tie)[0];
            Assert.Equal(new[] { "16 HRB335", "530", "-8000", "5", "8000", "300" }, new[] { Bar(tie), ToMm(ring.Radius) + "", ToMm(ring.Center.Z) + "",
                tie.NumberOfBarPositions + "", ToMm(tie.GetBarPositionTransform(4).Origin.Z) + "", ToMm(tie.LookupParameter("A").AsDouble()) + "" });
            Assert.True(ring.Center.IsAlmostEqualTo(new XYZ(axis.X, axis.Y, Mm(-8000)), 1e-9));

            List<Rebar> braced = bars.Where(b => Curves(b).Count == 1 && Curves(b)[0] is Line).ToList();
            Assert.Equal(new[] { 0.0, 120, 240 }, braced.Select(b => Angle(Curves(b)[0].GetEndPoint(0), axis)));
            Assert.All(braced, b => Assert.Equal(new[] { 514, -8000, ToMm(Mm(514) * Math.Sqrt(3)), 5 }, new[] { Radius(Curves(b)[0].GetEndPoint(0), axis),
                ToMm(Curves(b)[0].GetEndPoint(0).Z), ToMm(Curves(b)[0].Length), b.NumberOfBarPositions }));

            List<Rebar> local = bars.Where(b => Curves(b).Count == 5).ToList();
            Assert.Equal(from a in new[] { 0.0, 90, 180, 270 } from z in new[] { -8000.0, -6000, -4000, -2000, 0 } select a + "/" + z,
                         local.Select(b => Curves(b)[2].Evaluate(0.5, true)).Select(p => Angle(p, axis) + "/" + ToMm(p.Z)).OrderBy(s => double.Parse(s.Split('/')[0])));
            Assert.All(local, b => Assert.Equal(new[] { 575, 675.0 }, new[] { Radius(Curves(b)[0].GetEndPoint(0), axis), Radius(Curves(b)[2].GetEndPoint(0), axis) }));

            // the finish that follows creates nothing more
            Assert.Single(Pending);
            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Empty(Pending);
            Assert.Equal(39, Bars().Count);
        }

        [Fact]
        public void ChangedValuesBendTheBarsAndRingTheBends()
        {
            // pile: axis (3000, 2000), radius 750, top T = -1500, 15 m long. Style III, 5 bars by count (odd), top bend
            // 400 up and 200 out; size 2 (16) 8000 long bent 600 down and 150 in; size 3 (12) 6000; helix 12 in two parts.
            // helix radius 725; main 725 - 2*12 - max(25,16)/2 = 688.5; size 1 every 72 deg; size 2 turned by
            // 2*asin(20.5/2/688.5); size 3 by half that and pulled in by 25/2 + 12/2 + 16 to 654; all 15 grouped.
            // helix [T-3000,T] pitch 150, [T-8000,T-3000] pitch 250; top rings (slope 200/400, every 200):
            // 725 + 100 at T+200, 925 at T+400; bottom rings below the longest bar (T-10000), 600/200 = 3, from 745 - 50
            // shrinking 50 each; tie and braced at T-7500 with 4 positions; local "2500@3": 0/120/240 deg, 4 bars each.
            XYZ axis = new XYZ(Mm(3000), Mm(2000), Mm(-1500));
            Pick(AddPile(axis, Mm(750), Mm(15000)));
            RunPile("comboBoxZJStyle", "Ⅲ式", "textBoxMainLayoutValue", "5", "textBoxTopLength", "400", "textBoxTopLevelLength", "200",
                    "comboBoxMainType2", "16 HRB335", "textBoxBotLength2", "600", "textBoxBotLevelLength2", "150", "comboBoxMainType3", "12 HRB335",
                    "comboBoxHelixType", "12 HRB335", "comboBoxHelixStyle", "两段", "textBoxTopOrBotHeight", "3000", "textBoxTopOrBotIntervel", "150",
                    "textBoxMidHeight", "5000", "textBoxMidIntervel", "250", "textBoxReinforcingSpacing", "2500", "comboBoxDBDWType", "10 HPB300",
                    "textBoxBracedSpacing", "2500", "textBoxLocalValue", "2500@3");

            List<Rebar> bars = Bars();
            Assert.Equal(2 + 15 + 2 + 3 + 1 + 3 + 12, bars.Count);
            List<Rebar> main = bars.Where(b => Curves(b).All(c => c is Line) && Curves(b).Count < 4 && Curves(b).Count > 1).ToList();
            Assert.Equal(main.Select(b => b.Id), new FilteredElementCollector(Doc).OfClass(typeof(Group)).Cast<Group>().Single().GetMemberIds());
            double turn = Math.Asin(20.5 / 2 / 688.5) * 180 / Math.PI;
            Func<string, IEnumerable<double>> angles = bar => main.Where(b => Bar(b) == bar).Select(b => Angle(Curves(b)[1].GetEndPoint(0), axis));
            Assert.Equal(new[] { 0.0, 216, 72, 288, 144 }, angles("25 HRB335"));
            Assert.Equal(new[] { 0.0, 216, 72, 288, 144 }.Select(a => Math.Round(a + 2 * turn, 1)), angles("16 HRB335"));
            Assert.Equal(new[] { 0.0, 216, 72, 288, 144 }.Select(a => Math.Round(a + turn, 1)), angles("12 HRB335"));
            // each bar's points: radius and height of its top bend, bar top, bar bottom and bottom bend
            Assert.Equal(new[] { "888.5/-1100 688.5/-1500 688.5/-11500", "888.5/-1100 688.5/-1500 688.5/-9500 538.5/-10100", "854/-1100 654/-1500 654/-7500" },
                         main.Take(3).Select(b => string.Join(" ", Curves(b).Select(c => c.GetEndPoint(0)).Concat(new[] { Curves(b).Last().GetEndPoint(1) })
                                                                     .Select(p => Radius(p, axis) + "/" + ToMm(p.Z)))));

            Assert.Equal(new double[] { -4500, 3000, 150, -9500, 5000, 250 },
                         bars.Where(b => Curves(b)[0] is HermiteSpline).SelectMany(b => new[] { Curves(b)[0].GetEndPoint(0).Z, b.Height, b.Pitch }).Select(ToMm));
            List<Rebar> hoops = bars.Where(b => Curves(b)[0] is Arc).ToList();
            Assert.Equal(new[] { "16 HRB335 676/-9000 x4", "12 HRB335 825/-1300 x1", "12 HRB335 925/-1100 x1",
                                 "10 HPB300 695/-11700 x1", "10 HPB300 645/-11900 x1", "10 HPB300 595/-12100 x1" },
                         hoops.Select(b => Bar(b) + " " + ToMm(((Arc)Curves(b)[0]).Radius) + "/" + ToMm(((Arc)Curves(b)[0]).Center.Z) + " x" + b.NumberOfBarPositions));
            Assert.All(bars.Where(b => Curves(b).Count == 1 && Curves(b)[0] is Line), b => Assert.Equal(4, b.NumberOfBarPositions));
            Assert.Equal(from a in new[] { 0.0, 240, 120 } from z in new[] { -9000.0, -6500, -4000, -1500 } select a + "/" + z,
                         bars.Where(b => Curves(b).Count == 5).Select(b => Curves(b)[2].Evaluate(0.5, true)).Select(p => Angle(p, axis) + "/" + ToMm(p.Z)));
        }

        [Fact]
        public void ByIntervalOnAColumnTheBarsFollowItsSolidNotItsLevels()
        {
            // a concrete column, levels 0 and 3000, whose solid runs from -13000 up to T = -1000 (radius 600).
            // style II, every 400 mm: main radius 542.5, circumference 3408.6 gives 9 points at 400k/542.5 rad,
            // size 2 turned by 2*asin(25/2/542.5); size 1 down to T-10000, size 2 to T-8000; 18 grouped.
            XYZ axis = new XYZ(Mm(3000), Mm(2000), Mm(-1000));
            FamilyInstance column = AddPile(axis, Mm(600), Mm(12000), BuiltInCategory.OST_StructuralColumns);
            Level bottom, top;
            using (Transaction t = new Transaction(Doc, "levels"))
            {
                t.Start();
                bottom = Level.Create(Doc, 0);
                top = Level.Create(Doc, Mm(3000));
                t.Commit();
            }
            column.AddParameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, bottom.Id);
            column.AddParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, top.Id);
            Pick(column);
            RunPile("comboBoxZJStyle", "Ⅱ式", "comboBoxMainLayout", "按间距", "textBoxMainLayoutValue", "400");

            List<Rebar> main = Bars().Where(b => Bar(b) == "25 HRB335").ToList();
            Assert.Equal(main.Select(b => b.Id), new FilteredElementCollector(Doc).OfClass(typeof(Group)).Cast<Group>().Single().GetMemberIds());
            Func<double, IEnumerable<string>> expected = turn => Enumerable.Range(0, 9).Select(k => Math.Round(400 * k / 542.5 * 180 / Math.PI + turn, 1) + "/-1000");
            Assert.Equal(expected(0).Zip(expected(2 * Math.Asin(12.5 / 542.5) * 180 / Math.PI), (a, b) => a + "/-11000 " + b + "/-9000"),
                         main.Select(b => Angle(Curves(b)[1].GetEndPoint(0), axis) + "/" + ToMm(Curves(b)[1].GetEndPoint(0).Z) + "/" + ToMm(Curves(b)[1].GetEndPoint(1).Z))
                             .Select((s, i) => new { s, i }).GroupBy(x => x.i / 2, x => x.s).Select(g => string.Join(" ", g)));
        }

        [Fact]
        public void AMistakeEndsTheCommandWithNothingCreated()
        {
            FamilyInstance pile = AddPile(XYZ.Zero, Mm(600), Mm(12000));
            Action<Action<PilePlatformForm>, bool> run = (fill, ok) =>
            {
                var dialog = Answer<PilePlatformForm>(fill, ok);
                Assert.True(Run(FunctionType.enum_Pile_Rebar));
                dialog.Check();
                Assert.Null(LastError);
                Assert.Empty(Bars());
                Assert.Empty(new FilteredElementCollector(Doc).OfClass(typeof(Group)));
                Assert.Empty(Pending);
            };

            // the dialog cancelled; an empty value refused by OK, then cancelled
            run(null, false);
            run(f =>
            {
                f.Find<TextBox>("textBoxMidIntervel").Text = "";
                f.Find<Button>("buttonOK").PerformClick();
                Assert.Equal(DialogResult.None, f.DialogResult);
            }, false);
            // the pick cancelled; a wall, a square pile
            run(null, true);
            Pick(AddPile(new XYZ(10, 0, 0), Mm(600), Mm(12000), BuiltInCategory.OST_Walls));
            run(null, true);
            Pick(AddPile(new XYZ(20, 0, 0), Mm(600), Mm(12000), square: true));
            run(null, true);
            // a project without the hoop shape "38" (the helix, made first, would not need it)
            using (Transaction t = new Transaction(Doc, "shape"))
            {
                t.Start();
                Doc.Delete(new FilteredElementCollector(Doc).OfClass(typeof(RebarShape)).First(s => s.Name == "38").Id);
                t.Commit();
            }
            Pick(pile);
            run(null, true);
        }
    }
}
