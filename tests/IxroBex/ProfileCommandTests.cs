using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.CommonClasses;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog;
using RevitMgr;
using Xunit;
using static Tests.CommandHarness;

namespace Tests
{
    /// <summary>剖面布筋: bars along a host, one on each point laid out on the profile lines drawn on a section of it.</summary>
    public class ProfileCommandTests
    {
        /// <summary>A new project with a box x 0..3000, y -half..half, z -300..300: a beam along its axis (0,0,0)-(3000,0,0),
        /// or a foundation placed at the origin (no location curve).</summary>
        internal static FamilyInstance Box(double half, bool beam)
        {
            Document doc = NewDocument();
            XYZ a = P(0, -half, -300), b = P(0, half, -300), c = P(0, half, 300), d = P(0, -half, 300);
            var loop = CurveLoop.Create(new List<Curve> { Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) });
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisX, Mm(3000));
            return beam ? doc.AddHost(BuiltInCategory.OST_StructuralFraming, solid, Line.CreateBound(XYZ.Zero, P(3000, 0, 0)))
                        : doc.AddHost(BuiltInCategory.OST_StructuralFoundation, solid, XYZ.Zero);
        }

        internal static PlanarFace FaceAt(FamilyInstance host, XYZ normal) =>
            host.GetOriginalGeometry(new Options()).OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).OfType<PlanarFace>().Single(f => f.FaceNormal.IsAlmostEqualTo(normal));

        static Edge EdgeAt(FamilyInstance host, XYZ mid) =>
            host.GetOriginalGeometry(new Options()).OfType<Solid>().SelectMany(s => s.Edges.Cast<Edge>()).Single(e => e.Evaluate(0.5).IsAlmostEqualTo(mid, 1e-6));

        /// <summary>The user draws a chain of lines on the active view's work plane, in the given line style (null: the default one).</summary>
        internal static IList<ModelCurve> Draw(ELineStyle? style, params XYZ[] points)
        {
            GraphicsStyle gs = null == style ? null : CRevitMgr.GetInstance.GetGraphicsStyle(style.Value);
            var list = new List<ModelCurve>();
            using (Transaction t = new Transaction(Doc, "draw"))
            {
                t.Start();
                for (int i = 0; i + 1 < points.Length; i++)
                {
                    ModelCurve mc = Doc.Create.NewModelCurve(Line.CreateBound(points[i], points[i + 1]), Doc.ActiveView.SketchPlane);
                    mc.LineStyle = gs ?? mc.LineStyle;
                    list.Add(mc);
                }
                t.Commit();
            }
            return list;
        }

        internal static IList<Rebar> Rebars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().ToList();

        /// <summary>Each bar as its polyline "x,y,z x,y,z ..." in mm (0.01), sorted; its points taken by frame when given.</summary>
        internal static string[] Bars(Transform frame = null) => Rebars().Select(r =>
        {
            IList<Curve> cs = r.GetCenterlineCurves(false, false, false);
            return Poly(new[] { cs[0].GetEndPoint(0) }.Concat(cs.Select(c => c.GetEndPoint(1))).Select(p => (frame ?? Transform.Identity).OfPoint(p))
                .SelectMany(p => new[] { p.X, p.Y, p.Z }).Select(v => v * 304.8).ToArray());
        }).OrderBy(s => s).ToArray();

        internal static string Poly(params double[] mm) =>
            string.Join(" ", Enumerable.Range(0, mm.Length / 3).Select(i => string.Join(",", mm.Skip(3 * i).Take(3).Select(v => (Math.Round(v, 2) + 0.0).ToString("0.##")))));

        internal static string[] Sorted(params string[] bars) => bars.OrderBy(s => s).ToArray();

        /// <summary>The profile command on the host's end face x 3000 (picked in the 3D view), the dialog answered by fill.</summary>
        internal static void StartProfile(FamilyInstance host, Action<CRebarMeshVForm> fill = null)
        {
            DialogAnswer<CRebarMeshVForm> form = Answer(fill);
            UIApp.ActiveUIDocument.Selection.QueuePick(FaceAt(host, XYZ.BasisX).Reference);
            Assert.True(Run(FunctionType.enum_Profile_Rebar));
            form.Check();
        }

        [Fact]
        public void BarsRunAlongTheBeamFromEachPointSpacedOnTheDrawnProfile()
        {
            FamilyInstance beam = Box(150, true);
            StartProfile(beam);
            // the section lies on the picked face and is the work plane the posted Model Line tool draws on
            Assert.Equal(ViewType.Section, Doc.ActiveView.ViewType);
            Assert.Equal(Mm(3000), Doc.ActiveView.SketchPlane.GetPlane().Origin.X, 9);
            Assert.Equal("ModelLine", UIApp.PostedCommands.Single().Name);
            Draw(ELineStyle.EProfileLineStyle, P(3000, -100, 200), P(3000, -100, -250), P(3000, 100, -250), P(3000, 100, 200));

            Assert.True(Run(FunctionType.enum_Execute));

            // Defaults: 12 HRB335 (d 12), spacing 200, bend 90, leg 150, reserve 0. The U is 450 + 200 + 450: spacings 0 and
            // 6 x 200 cover 1100 - 3d; each line starts d/2 after the carry: left 6, 206, 406 (carry 606 + 6 - 450 = 162),
            // bottom 168 (carry 174), right 180, 380. Each bar is the axis from the section (x 3000) to x 0 moved onto its
            // point, with 150 legs bent 90 degrees into the U.
            Assert.Equal(Sorted(
                Poly(0, 50, 194, 0, -100, 194, 3000, -100, 194, 3000, 50, 194),
                Poly(0, 50, -6, 0, -100, -6, 3000, -100, -6, 3000, 50, -6),
                Poly(0, 50, -206, 0, -100, -206, 3000, -100, -206, 3000, 50, -206),
                Poly(0, 68, -100, 0, 68, -250, 3000, 68, -250, 3000, 68, -100),
                Poly(0, -50, -70, 0, 100, -70, 3000, 100, -70, 3000, -50, -70),
                Poly(0, -50, 130, 0, 100, 130, 3000, 100, 130, 3000, -50, 130)), Bars());
            foreach (Rebar bar in Rebars())
            {
                Assert.Equal("12 HRB335", Doc.GetElement(bar.GetTypeId()).Name);
                Assert.Equal(beam.Id, bar.GetHostId());
                Assert.Equal(ElementId.InvalidElementId, bar.GetHookTypeId(0));
                Assert.Equal(ElementId.InvalidElementId, bar.GetHookTypeId(1));
            }
            Assert.Equal(Rebars().Select(r => r.Id), new FilteredElementCollector(Doc).OfClass(typeof(Group)).Cast<Group>().Single().GetMemberIds());
            Assert.Empty(Pending);
        }

        [Fact]
        public void ByCountTheBarsShareTheLineAndTheLegsAndReserveFollowTheDialog()
        {
            FamilyInstance beam = Box(150, true);
            StartProfile(beam, f =>
            {
                f.Find<ComboBox>("comboBoxRebarType").SelectedItem = "16 HRB335";
                f.Find<ComboBox>("comboBoxLayType").SelectedItem = "按数量";
                f.Find<TextBox>("textBoxLayValue").Text = "3";
                f.Find<TextBox>("textBoxBendAngle").Text = "135";
                f.Find<TextBox>("textBoxBendLength").Text = "50";
                f.Find<TextBox>("textBoxReserveLength").Text = "50,100";
            });
            Draw(ELineStyle.EProfileLineStyle, P(3000, -100, -250), P(3000, 100, -250));

            Assert.True(Run(FunctionType.enum_Execute));

            // d 16: 3 bars share 200 - 16, so 8, 100, 192 along the line. The axis is extended 50 at the section and 100 at
            // the far end. A 135 degree bend turns each end 45 degrees back up; a leg under the minimum
            // d / tan(22.5) + 26 = 64.63 is raised to it (its 45 degree parts are 45.7).
            double k = (16 / Math.Tan(Math.PI / 8) + 0.0853018372703406 * 304.8) * Math.Sqrt(0.5);
            Assert.Equal(Sorted(new[] { -92.0, 0, 92 }.Select(y => Poly(-100 + k, y, -250 + k, -100, y, -250, 3050, y, -250, 3050 - k, y, -250 + k)).ToArray()), Bars());
            Assert.All(Rebars(), r => Assert.Equal("16 HRB335", Doc.GetElement(r.GetTypeId()).Name));
        }

        [Fact]
        public void ALineBoundToAParallelEdgeGivesBarsFollowingThatFaceAlsoOnATurnedBeam()
        {
            // A beam turned half round (its own x runs from model x 0 to -3000) whose bottom rises from z -300 at its own
            // x 3000 to -100 at 0; the user orbits the 3D view to face that end. Numbers below are in the beam's own frame.
            Transform turn = Transform.CreateRotation(XYZ.BasisZ, Math.PI);
            Func<double, double, double, XYZ> at = (u, v, w) => turn.OfPoint(P(u, v, w));
            Document doc = NewDocument();
            XYZ a = at(0, -150, -100), b = at(0, -150, 300), c = at(3000, -150, 300), d = at(3000, -150, -300);
            var loop = CurveLoop.Create(new List<Curve> { Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) });
            Solid solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, turn.OfVector(XYZ.BasisY), Mm(300));
            FamilyInstance beam = doc.AddHost(BuiltInCategory.OST_StructuralFraming, solid, Line.CreateBound(XYZ.Zero, at(3000, 0, 0)));
            ((View3D)doc.ActiveView).SetOrientation(new ViewOrientation3D(at(9000, 0, 0), XYZ.BasisZ, turn.OfVector(-XYZ.BasisX)));
            StartProfile(beam);
            IList<ModelCurve> lines = Draw(ELineStyle.EProfileLineStyle, at(3000, 100, 0), at(3000, -100, 0), at(3000, -100, -250), at(3000, 100, -250));
            var sel = UIApp.ActiveUIDocument.Selection;
            sel.QueuePick(new Reference(lines[2]));
            sel.QueuePick(EdgeAt(beam, P(3000, -150, 0)).Reference);   // not parallel: passed over
            Edge bottom = EdgeAt(beam, P(3000, 0, -300));
            sel.QueuePick(bottom.Reference);
            // the user clicks the middle one of the three markers shown on the edge
            XYZ mid = turn.OfPoint(bottom.Evaluate(0.5));
            sel.QueuePick(() => new Reference(new FilteredElementCollector(Doc).OfClass(typeof(TextNote)).Cast<TextNote>()
                .OrderBy(n => { BoundingBoxXYZ box = n.get_BoundingBox(Doc.ActiveView); return ((box.Min + box.Max) / 2).DistanceTo(mid); }).First()));

            Assert.True(Run(FunctionType.enum_Profile_ParallelEdge));
            Assert.Empty(new FilteredElementCollector(Doc).OfClass(typeof(TextNote)));
            Assert.True(Run(FunctionType.enum_Execute));

            // Spacings 0 and 4 x 200 cover 200 + 250 + 200 - 3d: top 6 (carry 12), wall 18, 218 (carry 174), bottom 180.
            // The bottom line keeps 50 above the bottom face: its bar is cut every 2d = 24 along the middle of that face,
            // 3000 to 0 over 3006.66, the last of 126 cuts at x = 3000 - 3000 * 3000 / 3006.66 = 6.64 (z -50.44). Its 150
            // legs stand square to the sloped face, (200, 0, 3000) / 3006.66. The top and wall bars stay copies of the axis
            // with their legs into the U.
            double l = Math.Sqrt(3000 * 3000 + 200 * 200), x = 3000 - 3000 * 125 * 24 / l, z = -100 - 200 * x / 3000 + 50;
            Assert.Equal(Sorted(
                Poly(0, 94, -150, 0, 94, 0, 3000, 94, 0, 3000, 94, -150),
                Poly(0, 50, -18, 0, -100, -18, 3000, -100, -18, 3000, 50, -18),
                Poly(0, 50, -218, 0, -100, -218, 3000, -100, -218, 3000, 50, -218),
                Poly(x + 150 * 200 / l, 80, z + 150 * 3000 / l, x, 80, z, 3000, 80, -250, 3000 + 150 * 200 / l, 80, -250 + 150 * 3000 / l)), Bars(turn.Inverse));
        }

        [Fact]
        public void ALineDrawnAgainstTheChainGetsTheBarsOfOneDrawnWithIt()
        {
            // The wall and the bottom of the U in test one, the bottom drawn from its far end; then the same bound to the
            // bottom edge (the middle marker). Its bar stays 168 along the chain from the wall, with its legs into the U.
            foreach (bool bound in new[] { false, true })
            {
                FamilyInstance beam = Box(150, true);
                StartProfile(beam);
                Draw(ELineStyle.EProfileLineStyle, P(3000, -100, 0), P(3000, -100, -250));
                IList<ModelCurve> bottom = Draw(ELineStyle.EProfileLineStyle, P(3000, 100, -250), P(3000, -100, -250));
                if (bound)
                {
                    var sel = UIApp.ActiveUIDocument.Selection;
                    sel.QueuePick(new Reference(bottom[0]));
                    Edge edge = EdgeAt(beam, P(3000, 0, -300));
                    sel.QueuePick(edge.Reference);
                    sel.QueuePick(() => new Reference(new FilteredElementCollector(Doc).OfClass(typeof(TextNote)).Cast<TextNote>()
                        .OrderBy(n => { BoundingBoxXYZ box = n.get_BoundingBox(Doc.ActiveView); return ((box.Min + box.Max) / 2).DistanceTo(edge.Evaluate(0.5)); }).First()));
                    Assert.True(Run(FunctionType.enum_Profile_ParallelEdge));
                }

                Assert.True(Run(FunctionType.enum_Execute));

                Assert.Equal(Sorted(
                    Poly(0, 50, -6, 0, -100, -6, 3000, -100, -6, 3000, 50, -6),
                    Poly(0, 50, -206, 0, -100, -206, 3000, -100, -206, 3000, 50, -206),
                    Poly(0, 68, -100, 0, 68, -250, 3000, 68, -250, 3000, 68, -100)), Bars());
            }
        }

        [Fact]
        public void ACountOrASpacingOfZeroEndsTheCommand()
        {
            // a count of 0 lays no bars; a spacing of 0 is not repeated, so only the first bar is laid
            foreach (string type in new[] { "按数量", "按间距" })
            {
                FamilyInstance beam = Box(150, true);
                StartProfile(beam, f =>
                {
                    f.Find<ComboBox>("comboBoxLayType").SelectedItem = type;
                    f.Find<TextBox>("textBoxLayValue").Text = "0";
                });
                Draw(ELineStyle.EProfileLineStyle, P(3000, -100, 0), P(3000, -100, -250));

                Assert.True(Run(FunctionType.enum_Execute));

                Assert.Null(LastError);
                Assert.Equal("按数量" == type ? new string[0] : new[] { Poly(0, 50, -6, 0, -100, -6, 3000, -100, -6, 3000, 50, -6) }, Bars());
            }
        }

        [Fact]
        public void MistakesCreateNothingAndCancelRemovesTheDrawnLines()
        {
            FamilyInstance beam = Box(150, true);
            var sel = UIApp.ActiveUIDocument.Selection;
            // an empty value is refused and the dialog stays open; the user cancels it
            DialogAnswer<CRebarMeshVForm> form = Answer<CRebarMeshVForm>(f =>
            {
                f.Find<TextBox>("textBoxBendLength").Text = "";
                f.Find<Button>("buttonOK").PerformClick();
                Assert.True(f.Visible);
            }, ok: false);
            Run(FunctionType.enum_Profile_Rebar);
            form.Check();
            // an edge where a face is asked for is passed over like a wrong click, then Esc
            form = Answer<CRebarMeshVForm>();
            sel.QueuePick(EdgeAt(beam, P(3000, 0, -300)).Reference);
            Run(FunctionType.enum_Profile_Rebar);
            form.Check();
            Assert.Empty(Pending);
            Assert.Equal(ViewType.ThreeD, Doc.ActiveView.ViewType);

            // a thin line (projection weight up to 3) is no profile line: finish finds none
            StartProfile(beam);
            IList<ModelCurve> lines = Draw(null, P(3000, -100, 0), P(3000, -100, -250));
            Assert.False(Run(FunctionType.enum_Execute));
            lines = lines.Concat(Draw(ELineStyle.EProfileLineStyle, P(3000, -100, -250), P(3000, 100, -250))).ToList();
            Assert.True(Run(FunctionType.enum_Cancel));
            Assert.All(lines, l => Assert.False(l.IsValidObject));
            Assert.Empty(Pending);

            // a section view beside the host (the active view is not 3D, so one is picked) is refused
            ViewSection beside;
            using (Transaction t = new Transaction(Doc, "section"))
            {
                t.Start();
                ElementId type = new FilteredElementCollector(Doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().First(v => v.ViewFamily == ViewFamily.Section).Id;
                Transform tf = Transform.CreateTranslation(P(5000, 0, 0));
                tf.BasisX = XYZ.BasisY; tf.BasisY = XYZ.BasisZ; tf.BasisZ = XYZ.BasisX;
                beside = ViewSection.CreateSection(Doc, type, new BoundingBoxXYZ { Min = P(-500, -500, -100), Max = P(500, 500, 100), Transform = tf });
                t.Commit();
            }
            form = Answer<CRebarMeshVForm>();
            sel.QueuePick(new Reference(beam));
            sel.QueuePick(new Reference(beside));
            Run(FunctionType.enum_Profile_Rebar);
            form.Check();
            Assert.Empty(Pending);
            Assert.Empty(Rebars());
        }
    }
}
