using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using IxroBex.MappingRebar;
using IxroBex.ShowDialog.ExtendTrim;
using Xunit;
using static Tests.CommandHarness;

namespace Tests
{
    /// <summary>裁剪延伸: picked bars extended to, or trimmed at, a host face or a reference plane.</summary>
    public class ExtendTrimCommandTests
    {
        readonly FamilyInstance m_slab;
        readonly Rebar m_short, m_long, m_arcIn, m_arcOut, m_hoop;

        /// <summary>
        /// A slab x, y in [0, 6000], z in [0, 200] placed at (3000, 3000, 0), and bars in it (mm):
        /// a set of 3 straight 12 mm bars 500 -> 5000 at y = 1000 (spacing 200 along +Y, start hook 90°),
        /// an L bar 500 -> 6500 at y = 2000 with a leg up at its end, two arcs on the circle about
        /// (2000, 0) of radius 5000: (2000, 5000) -> (5000, 4000) and (6800, 1400) -> (2000, 5000), and a hoop.
        /// </summary>
        public ExtendTrimCommandTests()
        {
            Document doc = NewDocument();
            XYZ a = P(0, 0, 0), b = P(6000, 0, 0), c = P(6000, 6000, 0), d = P(0, 6000, 0);
            CurveLoop loop = CurveLoop.Create(new List<Curve> { Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) });
            m_slab = doc.AddHost(BuiltInCategory.OST_Floors, GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { loop }, XYZ.BasisZ, Mm(200)), P(3000, 3000, 0));
            using (Transaction t = new Transaction(doc, "bars"))
            {
                t.Start();
                m_short = Bar("12 HRB335", XYZ.BasisY, RebarHookType.Create(doc, Math.PI / 2, 12), Line.CreateBound(P(500, 1000, 50), P(5000, 1000, 50)));
                m_short.SetLayoutAsNumberWithSpacing(3, Mm(200), true, true, true);
                m_long = Bar("16 HRB335", XYZ.BasisY, null, Line.CreateBound(P(500, 2000, 50), P(6500, 2000, 50)), Line.CreateBound(P(6500, 2000, 50), P(6500, 2000, 150)));
                m_arcIn = Bar("25 HRB335", XYZ.BasisZ, null, Arc.Create(P(2000, 5000, 100), P(5000, 4000, 100), P(3400, 4800, 100)));
                m_arcOut = Bar("25 HRB335", XYZ.BasisZ, null, Arc.Create(P(6800, 1400, 150), P(2000, 5000, 150), P(5000, 4000, 150)));
                m_hoop = Rebar.CreateFromRebarShape(doc, new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>().First(s => s.Name == "38"),
                    BarType("10 HPB300"), m_slab, P(1000, 3000, 50), P(500, 0, 0), P(0, 500, 0));
                t.Commit();
            }
        }

        Rebar Bar(string type, XYZ norm, RebarHookType startHook, params Curve[] curves) =>
            Rebar.CreateFromCurves(Doc, RebarStyle.Standard, BarType(type), startHook, null, m_slab, norm, curves, RebarHookOrientation.Left, RebarHookOrientation.Right, true, false);

        static string Str(XYZ p) => string.Format("({0:0.#},{1:0.#},{2:0.#})", p.X * 304.8, p.Y * 304.8, p.Z * 304.8);

        /// <summary>Type, hooks and centre line in mm (an arc with its middle point).</summary>
        static string Describe(Rebar r) => Doc.GetElement(r.GetTypeId()).Name + " " + (Doc.GetElement(r.GetHookTypeId(0))?.Name ?? "-") + "/" + (Doc.GetElement(r.GetHookTypeId(1))?.Name ?? "-")
            + " " + r.GetHookOrientation(0) + "/" + r.GetHookOrientation(1) + ":" + string.Concat(r.GetCenterlineCurves(false, true, true)
                .Select(c => " " + c.GetType().Name + " " + Str(c.GetEndPoint(0)) + (c is Arc ? "-" + Str(c.Evaluate(0.5, true)) : "") + "-" + Str(c.GetEndPoint(1))));

        static string[] Bars() => new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Cast<Rebar>().Select(Describe).OrderBy(s => s).ToArray();

        /// <summary>The user's clicks, then Finish.</summary>
        static void Pick(IEnumerable<Reference> picks)
        {
            foreach (Reference r in picks) UIApp.ActiveUIDocument.Selection.QueuePick(r);
            UIApp.ActiveUIDocument.Selection.QueueFinish();
        }

        Reference SlabEnd() =>
            m_slab.get_Geometry(new Options()).OfType<GeometryInstance>().Single().GetSymbolGeometry().OfType<Solid>().Single().Faces.Cast<Face>().OfType<PlanarFace>()
                .Single(f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisX)).Reference;

        /// <summary>A reference plane x = 4000 drawn in the view.</summary>
        static ReferencePlane PlaneX4000()
        {
            using (Transaction t = new Transaction(Doc, "plane"))
            {
                t.Start();
                ReferencePlane plane = Doc.Create.NewReferencePlane(P(4000, 0, 0), P(4000, 1000, 0), XYZ.BasisZ, Doc.ActiveView);
                t.Commit();
                return plane;
            }
        }

        [Fact]
        public void BarsAreExtendedToAndTrimmedAtAHostFaceThenAReferencePlane()
        {
            string hoop = Describe(m_hoop);
            // defaults: the bars' own host face, 0 mm; the slab's end face x = 6000
            var form = Answer<ExtendTrimForm>();
            Pick(new[] { SlabEnd() }.Concat(new[] { m_short, m_long, m_arcIn, m_arcOut, m_hoop }.Select(r => new Reference(r))));
            Run(FunctionType.enum_Extend_Trim);
            form.Check();

            // each position of the set becomes its own bar, extended to x = 6000; the L bar is cut there, its
            // leg moved with it; the arcs end where their circle meets x = 6000: (2000 + 4000, 3000), middles at
            // angles (90° + 36.87°) / 2 and (36.87° + 90°) / 2: (2000 + 5000 / √5, 10000 / √5); the hoop is closed: kept
            Assert.Null(LastError);
            Assert.False(m_short.IsValidObject || m_long.IsValidObject || m_arcIn.IsValidObject || m_arcOut.IsValidObject);
            Assert.True(m_hoop.IsValidObject);
            Assert.Equal(new[] {
                "12 HRB335 90°/- Left/Right: Line (500,1000,50)-(6000,1000,50)",
                "12 HRB335 90°/- Left/Right: Line (500,1200,50)-(6000,1200,50)",
                "12 HRB335 90°/- Left/Right: Line (500,1400,50)-(6000,1400,50)",
                "16 HRB335 -/- Left/Right: Line (500,2000,50)-(6000,2000,50) Line (6000,2000,50)-(6000,2000,150)",
                "25 HRB335 -/- Left/Right: Arc (2000,5000,100)-(4236.1,4472.1,100)-(6000,3000,100)",
                "25 HRB335 -/- Left/Right: Arc (6000,3000,150)-(4236.1,4472.1,150)-(2000,5000,150)",
                hoop }.OrderBy(s => s), Bars());

            // changed: a reference plane x = 4000, 50 mm; the new bars, picked again, cross it
            ReferencePlane plane = PlaneX4000();
            form = Answer<ExtendTrimForm>(f =>
            {
                f.Find<ComboBox>("comboBoxFaceType").SelectedItem = "参照平面";
                f.Find<TextBox>("textBoxToFaceLength").Text = "50";
            });
            Pick(new[] { new Reference(plane) }.Concat(new FilteredElementCollector(Doc).OfClass(typeof(Rebar)).Select(r => new Reference(r))));
            Run(FunctionType.enum_Extend_Trim);
            form.Check();

            // straight bars keep their longer piece 500 -> 4000 and end 50 short of it; each arc keeps its longer
            // piece, on x > 4000, and both its ends go to where the circle meets the plane (cos α = 2000 / 5000),
            // 50 mm of arc (0.01 rad) short of it, through (7000, 0)
            double a = Math.Acos(0.4) - 0.01, x = 2000 + 5000 * Math.Cos(a), y = 5000 * Math.Sin(a);
            Assert.Null(LastError);
            Assert.Equal(new[] {
                "12 HRB335 90°/- Left/Right: Line (500,1000,50)-(3950,1000,50)",
                "12 HRB335 90°/- Left/Right: Line (500,1200,50)-(3950,1200,50)",
                "12 HRB335 90°/- Left/Right: Line (500,1400,50)-(3950,1400,50)",
                "16 HRB335 -/- Left/Right: Line (500,2000,50)-(3950,2000,50) Line (3950,2000,50)-(3950,2000,150)",
                "25 HRB335 -/- Left/Right: Arc " + Str(P(x, y, 100)) + "-(7000,0,100)-" + Str(P(x, -y, 100)),
                "25 HRB335 -/- Left/Right: Arc " + Str(P(x, -y, 150)) + "-(7000,0,150)-" + Str(P(x, y, 150)),
                hoop }.OrderBy(s => s), Bars());
        }

        [Fact]
        public void ACancelledDialogEndsWithNothingChangedAndAnEmptyDistanceKeepsItOpen()
        {
            string[] before = Bars();
            bool stayedOpen = false;
            var form = Answer<ExtendTrimForm>(f =>
            {
                f.Find<TextBox>("textBoxToFaceLength").Text = "";
                f.Find<Button>("buttonOK").PerformClick();
                stayedOpen = f.Visible && f.DialogResult == DialogResult.None;
            }, ok: false);
            Pick(new[] { SlabEnd(), new Reference(m_short) });
            Run(FunctionType.enum_Extend_Trim);
            form.Check();

            Assert.True(stayedOpen);
            Assert.Null(LastError);
            Assert.Equal(before, Bars());
        }

        [Fact]
        public void AWrongOrCancelledPickEndsWithNothingChanged()
        {
            string[] before = Bars();
            ReferencePlane plane = PlaneX4000();
            // a bar clicked where the face is asked for, then Esc; the slab clicked where the plane is asked
            // for, then Esc; the plane picked but Finish pressed with no bar
            foreach (var picks in new[] { new[] { new Reference(m_short) }, new[] { new Reference(m_slab) }, new[] { new Reference(plane) } })
            {
                var form = Answer<ExtendTrimForm>(f => f.Find<ComboBox>("comboBoxFaceType").SelectedIndex = picks[0].ElementId == m_short.Id ? 0 : 1);
                Pick(picks);
                Run(FunctionType.enum_Extend_Trim);
                form.Check();
                Assert.Null(LastError);
                Assert.Equal(before, Bars());
            }
        }
    }
}
