using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using IxroBex.CommonClasses;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog;
using RevitMgr;
using Xunit;
using static Tests.CommandHarness;

namespace Tests
{
    /// <summary>自由绘筋: bars along the host in the shape of model lines drawn on a section of it.</summary>
    public class FreeCommandTests
    {
        internal static Solid Extrude(XYZ dir, double length, params XYZ[] loop) => GeometryCreationUtilities.CreateExtrusionGeometry(
            new List<CurveLoop> { CurveLoop.Create(loop.Select((p, i) => (Curve)Line.CreateBound(p, loop[(i + 1) % loop.Length])).ToList()) }, dir, length);

        /// <summary>A beam 300 wide (y = -150..150) from x = 0 to 6000 whose section is the loop (x, z) in mm; its axis runs along X at z = axisZ.</summary>
        internal static FamilyInstance Beam(double axisZ, params double[] xz)
        {
            Document doc = NewDocument();
            Solid solid = Extrude(XYZ.BasisY, Mm(300), Enumerable.Range(0, xz.Length / 2).Select(i => new XYZ(Mm(xz[2 * i]), Mm(-150), Mm(xz[2 * i + 1]))).ToArray());
            return doc.AddHost(BuiltInCategory.OST_StructuralFraming, solid, Line.CreateBound(new XYZ(0, 0, Mm(axisZ)), new XYZ(Mm(6000), 0, Mm(axisZ))));
        }

        /// <summary>
        /// The user's section, looking along -X at the x = 6000 end, 0.05 ft out: the working copy is cut at its mid depth, 0.05 ft in,
        /// which is the end face (the stand-in cuts no solid, so the host has a face there only).
        /// </summary>
        static ViewSection EndSection()
        {
            ElementId type = new FilteredElementCollector(Doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().First(v => v.ViewFamily == ViewFamily.Section).Id;
            Transform tf = Transform.Identity;
            tf.Origin = new XYZ(Mm(6000) + 0.05, 0, Mm(300));
            tf.BasisX = -XYZ.BasisY;
            tf.BasisY = XYZ.BasisZ;
            tf.BasisZ = XYZ.BasisX;
            return ViewSection.CreateSection(Doc, type, new BoundingBoxXYZ { Transform = tf, Min = new XYZ(-2, -2, -1), Max = new XYZ(2, 2, 0) });
        }

        /// <summary>The face or edge of the host's geometry whose middle lies at the model point given in mm.</summary>
        static Reference At(Element host, double x, double y, double z)
        {
            Transform t = ((FamilyInstance)host).GetTransform();
            Solid solid = ((FamilyInstance)host).GetOriginalGeometry(new Options()).OfType<Solid>().Single();
            return solid.Edges.Cast<Edge>().Where(e => t.OfPoint(e.Evaluate(0.5)).IsAlmostEqualTo(new XYZ(Mm(x), Mm(y), Mm(z)))).Select(e => e.Reference)
                .Concat(solid.Faces.Cast<Face>().OfType<PlanarFace>().Where(f => t.OfPoint(f.Origin).X == Mm(x) && t.OfVector(f.FaceNormal).IsAlmostEqualTo(XYZ.BasisX)).Select(f => f.Reference))
                .First();
        }

        static void Pick(params Reference[] picks)
        {
            foreach (Reference r in picks) UIApp.ActiveUIDocument.Selection.QueuePick(r);
        }

        /// <summary>The user draws a polyline (x, y, z in mm) on the active view's work plane, in the free-bar line style.</summary>
        static IList<ModelCurve> Draw(params double[] xyz)
        {
            var list = new List<ModelCurve>();
            GraphicsStyle style = CRevitMgr.GetInstance.GetGraphicsStyle(ELineStyle.EFreeLineStyle);
            using (Transaction t = new Transaction(Doc, "draw"))
            {
                t.Start();
                for (int i = 0; i + 5 < xyz.Length; i += 3)
                {
                    Line line = Line.CreateBound(new XYZ(Mm(xyz[i]), Mm(xyz[i + 1]), Mm(xyz[i + 2])), new XYZ(Mm(xyz[i + 3]), Mm(xyz[i + 4]), Mm(xyz[i + 5])));
                    ModelCurve mc = Doc.Create.NewModelCurve(line, Doc.ActiveView.SketchPlane);
                    mc.LineStyle = style;
                    list.Add(mc);
                }
                t.Commit();
            }
            return list;
        }

        static IList<Rebar> Bars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().ToList();

        /// <summary>A bar's path as its corner points in mm, "x,y,z", read from the end with the smaller y.</summary>
        static string Path(Rebar bar)
        {
            IList<Curve> curves = bar.GetCenterlineCurves(false, false, false);
            var points = new[] { curves[0].GetEndPoint(0) }.Concat(curves.Select(c => c.GetEndPoint(1)))
                .Select(p => string.Format("{0:0.##},{1:0.##},{2:0.##}", p.X * 304.8, p.Y * 304.8, p.Z * 304.8)).ToList();
            if (curves[0].GetEndPoint(0).Y > curves.Last().GetEndPoint(1).Y + 1e-9) points.Reverse();
            return string.Join(" ", points);
        }

        static bool Cutting() => new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Any(f => f.Symbol.Name == "切割构件");

        [Fact]
        public void BarsFollowTheBoundBottomAndStopShortOfTheBoundTop()
        {
            // a tapered beam: bottom z = 300 - x/20, top z = 900 + x/20 (1200 deep at the picked end x = 6000)
            FamilyInstance beam = Beam(600, 0, 300, 6000, 0, 6000, 1200, 0, 900);
            var form = Answer<RebarFreeForm>(f =>
            {
                f.Find<ComboBox>("comboBoxRebarType").SelectedItem = "16 HRB335";
                f.Find<TextBox>("textBoxLayValue").Text = "1000";
            });
            Pick(At(beam, 6000, 0, 600));
            Run(FunctionType.enum_Free_Rebar);
            form.Check();
            Assert.True(Cutting());
            // a U open at the top: 40 above the bottom edge, 100 below the top edge
            IList<ModelCurve> lines = Draw(6000, -110, 1100, 6000, -110, 40, 6000, 110, 40, 6000, 110, 1100);
            Pick(new Reference(lines[1]), At(beam, 6000, 0, 0));
            Run(FunctionType.enum_Free_Edge);
            Pick(new Reference(lines[0]), At(beam, 6000, 0, 1200), new Reference(lines[2]), At(beam, 6000, 0, 1200));
            Run(FunctionType.enum_Free_ExtendEnd);
            Assert.Equal(3, ((CRebarFreeParam)Pending.Single()).m_listBindings.Count);

            Run(FunctionType.enum_Execute);

            // bars from the picked end inward: x = 6000 - (25 cover + 8) - 1000 i while 33 + 1000 i < 6000 - 25, so i = 0..5;
            // the bottom keeps 40 above the bottom face: z = 300 - x/20 + 40; the legs end 100 below the top face: z = 900 + x/20 - 100
            var expected = new[] { 5967, 4967, 3967, 2967, 1967, 967 }.Select(x => string.Format("{0},-110,{1:0.##} {0},-110,{2:0.##} {0},110,{2:0.##} {0},110,{1:0.##}",
                x, 800 + x / 20.0, 340 - x / 20.0));
            Assert.Null(LastError);
            Assert.Empty(Pending);
            Assert.Equal(expected, Bars().Select(Path));
            Assert.All(Bars(), b => Assert.Equal("16 HRB335", Doc.GetElement(b.GetTypeId()).Name));
            Assert.All(Bars(), b => Assert.Equal(ElementId.InvalidElementId, b.GetHookTypeId(0)));
            Assert.All(Bars(), b => Assert.True(b.Normal.IsAlmostEqualTo(-XYZ.BasisX)));
            Assert.False(Cutting());
        }

        [Fact]
        public void AClosedRightAngledHoopDrawnInASectionGetsHooksAndRefusesExtendEnds()
        {
            FamilyInstance beam = Beam(300, 0, 0, 6000, 0, 6000, 600, 0, 600);
            ViewSection user;
            using (Transaction t = new Transaction(Doc, "section"))
            {
                t.Start();
                user = EndSection();
                t.Commit();
            }
            UIApp.ActiveUIDocument.ActiveView = user;
            var form = Answer<RebarFreeForm>();
            Pick(new Reference(beam), new Reference(user));
            Run(FunctionType.enum_Free_Rebar);
            form.Check();
            Assert.NotEqual(user.Id, Doc.ActiveView.Id);
            IList<ModelCurve> lines = Draw(6000, -110, 40, 6000, 110, 40, 6000, 110, 560, 6000, -110, 560, 6000, -110, 40);
            // a closed shape has no ends to extend; an edge across the line is not parallel to it
            TaskDialog.QueueAnswer(TaskDialogResult.Close);
            Run(FunctionType.enum_Free_ExtendEnd);
            Pick(new Reference(lines[0]), At(beam, 6000, 150, 300));
            Run(FunctionType.enum_Free_Edge);
            Assert.Empty(((CRebarFreeParam)Pending.Single()).m_listBindings);

            Run(FunctionType.enum_Execute);

            // defaults 12 HRB335 at 200: x = 6000 - (25 + 6) - 200 i while 31 + 200 i < 5975, so i = 0..29 (5969 .. 169);
            // four right angles closed: 135° hooks at both ends
            IList<Rebar> bars = Bars();
            Assert.Equal(30, bars.Count);
            Assert.Equal(Enumerable.Range(0, 30).Select(i => 5969.0 - 200 * i), bars.Select(b => System.Math.Round(b.GetCenterlineCurves(false, false, false)[0].GetEndPoint(0).X * 304.8, 6)));
            Assert.Equal(new[] { "5969,110,40 5969,110,560 5969,-110,560 5969,-110,40 5969,110,40" }, bars.Take(1).Select(Path));
            Assert.All(bars, b => Assert.Equal("12 HRB335", Doc.GetElement(b.GetTypeId()).Name));
            Assert.All(bars, b => Assert.Equal(135, ((RebarHookType)Doc.GetElement(b.GetHookTypeId(0))).HookAngle * 180 / System.Math.PI, 6));
            Assert.All(bars, b => Assert.Equal(b.GetHookTypeId(0), b.GetHookTypeId(1)));
        }

        [Fact]
        public void AHostThatIsNoFamilyInstanceIsCutAtTheSectionPicked()
        {
            // a 300 x 600 host from x = 0 to 6000 made straight from its solid, as walls and floors are, not a family instance
            Document doc = NewDocument();
            DirectShape host;
            ViewSection user;
            using (Transaction t = new Transaction(doc, "host and section"))
            {
                t.Start();
                host = DirectShape.CreateElement(doc, new ElementId(BuiltInCategory.OST_Floors), "", "");
                host.SetShape(new List<GeometryObject> { Extrude(XYZ.BasisX, Mm(6000), P(0, -150, 0), P(0, 150, 0), P(0, 150, 600), P(0, -150, 600)) });
                user = EndSection();
                t.Commit();
            }
            UIApp.ActiveUIDocument.ActiveView = user;
            var form = Answer<RebarFreeForm>();
            Pick(new Reference(host), new Reference(user));
            Run(FunctionType.enum_Free_Rebar);
            form.Check();

            Assert.Null(LastError);
            Assert.Same(host, ((CRebarFreeParam)Pending.Single()).m_host);
            Assert.NotEqual(user.Id, Doc.ActiveView.Id);
            FamilyInstance cutter = new FilteredElementCollector(Doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(f => f.Symbol.Name == "切割构件");
            Assert.False(SolidSolidCutUtils.CanElementCutElement(cutter, host, out CutFailureReason reason));
            Assert.Equal(CutFailureReason.CutAlreadyExists, reason);
        }

        [Fact]
        public void LinesOffTheChainAskAndOnlyTheChainBecomesBars()
        {
            FamilyInstance beam = Beam(300, 0, 0, 6000, 0, 6000, 600, 0, 600);
            Answer<RebarFreeForm>(f => f.Find<TextBox>("textBoxLayValue").Text = "3000");
            Pick(At(beam, 6000, 0, 300));
            Run(FunctionType.enum_Free_Rebar);
            Draw(6000, -110, 560, 6000, -110, 40, 6000, 110, 40);
            Draw(6000, 0, 300, 6000, 50, 300);

            TaskDialog.QueueAnswer((TaskDialogResult)TaskDialogCommandLinkId.CommandLink1);
            Assert.False(Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
            Assert.Single(Pending);

            TaskDialog.QueueAnswer((TaskDialogResult)TaskDialogCommandLinkId.CommandLink2);
            Run(FunctionType.enum_Execute);
            // x = 6000 - 31 - 3000 i: 5969 and 2969
            Assert.Equal(new[] { "5969,-110,560 5969,-110,40 5969,110,40", "2969,-110,560 2969,-110,40 2969,110,40" }, Bars().Select(Path));
        }

        [Fact]
        public void HarmlessMistakesEndTheCommandWithNothingCreatedAndCancelRemovesTheLines()
        {
            FamilyInstance beam = Beam(300, 0, 0, 6000, 0, 6000, 600, 0, 600);
            Autodesk.Revit.DB.View start = Doc.ActiveView;
            // the dialog cancelled, then the face pick left with Esc
            Answer<RebarFreeForm>(ok: false);
            Run(FunctionType.enum_Free_Rebar);
            Assert.Empty(Pending);
            Answer<RebarFreeForm>();
            Run(FunctionType.enum_Free_Rebar);
            Assert.Empty(Pending);
            Assert.Same(start, Doc.ActiveView);

            // started, but finished with no lines drawn, or only thin lines
            Answer<RebarFreeForm>();
            Pick(At(beam, 6000, 0, 300));
            Run(FunctionType.enum_Free_Rebar);
            Assert.False(Run(FunctionType.enum_Execute));
            IList<ModelCurve> lines = Draw(6000, -110, 40, 6000, 110, 40, 6000, 110, 560);
            using (Transaction t = new Transaction(Doc, "thin"))
            {
                t.Start();
                foreach (ModelCurve mc in lines) mc.LineStyle = Doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines).GetGraphicsStyle(GraphicsStyleType.Projection);
                t.Commit();
            }
            Assert.False(Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
            Assert.Single(Pending);

            Run(FunctionType.enum_Cancel);
            Assert.Empty(Bars());
            Assert.Empty(Pending);
            Assert.All(lines, mc => Assert.False(mc.IsValidObject));
            Assert.False(Cutting());
        }

        [Fact]
        public void AZeroSpacingKeepsTheDialogOpen()
        {
            // a spacing of 0 would stack every bar at the first position
            Beam(300, 0, 0, 6000, 0, 6000, 600, 0, 600);
            bool stayedOpen = false;
            var form = Answer<RebarFreeForm>(f =>
            {
                f.Find<TextBox>("textBoxLayValue").Text = "0";
                f.Find<Button>("buttonOK").PerformClick();
                stayedOpen = f.Visible && f.DialogResult == DialogResult.None;
            }, ok: false);
            Run(FunctionType.enum_Free_Rebar);
            form.Check();

            Assert.True(stayedOpen);
            Assert.Empty(Pending);
        }

        [Fact]
        public void AHostWithoutALocationCurveIsRefusedAtFinish()
        {
            // a 600 x 600 x 600 footing placed at a point, from x = 0 to 600
            Solid solid = Extrude(XYZ.BasisX, Mm(600), new XYZ(0, Mm(-300), 0), new XYZ(0, Mm(300), 0), new XYZ(0, Mm(300), Mm(600)), new XYZ(0, Mm(-300), Mm(600)));
            FamilyInstance block = NewDocument().AddHost(BuiltInCategory.OST_StructuralFoundation, solid, XYZ.Zero);
            Answer<RebarFreeForm>();
            Pick(At(block, 600, 0, 300));
            Run(FunctionType.enum_Free_Rebar);
            Assert.Single(Pending);
            Draw(600, -200, 100, 600, 200, 100);

            Assert.False(Run(FunctionType.enum_Execute));
            Assert.Empty(Bars());
            Assert.Single(Pending);
        }

        [Fact]
        public void ABeamAlongYAwayFromTheOriginGetsItsBarsAlongIt()
        {
            // 300 x 600, from (1000, 2000) to (1000, 8000); its family frame is turned a quarter and moved
            Solid solid = Extrude(XYZ.BasisY, Mm(6000), new XYZ(Mm(850), Mm(2000), 0), new XYZ(Mm(1150), Mm(2000), 0), new XYZ(Mm(1150), Mm(2000), Mm(600)), new XYZ(Mm(850), Mm(2000), Mm(600)));
            FamilyInstance beam = NewDocument().AddHost(BuiltInCategory.OST_StructuralFraming, solid, Line.CreateBound(new XYZ(Mm(1000), Mm(2000), Mm(300)), new XYZ(Mm(1000), Mm(8000), Mm(300))));
            Answer<RebarFreeForm>(f => f.Find<TextBox>("textBoxLayValue").Text = "2000");
            Transform t = beam.GetTransform();
            Pick(beam.GetOriginalGeometry(new Options()).OfType<Solid>().Single().Faces.Cast<Face>().OfType<PlanarFace>().First(f => t.OfVector(f.FaceNormal).IsAlmostEqualTo(-XYZ.BasisY)).Reference);
            Run(FunctionType.enum_Free_Rebar);
            Draw(890, 2000, 560, 890, 2000, 40, 1110, 2000, 40);

            Run(FunctionType.enum_Execute);

            // from the picked end y = 2000 inward: y = 2000 + 31 + 2000 i while 31 + 2000 i < 5975, so i = 0..2
            Assert.Equal(new[] { 2031, 4031, 6031 }.Select(y => string.Format("890,{0},560 890,{0},40 1110,{0},40", y)), Bars().Select(Path));
            Assert.All(Bars(), b => Assert.True(b.Normal.IsAlmostEqualTo(XYZ.BasisY)));
        }
    }
}
