using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using IxroBex.CommonClasses;
using IxroBex.MappingRebar;
using RevitMgr;
using Xunit;
using static Tests.CommandHarness;
using static Tests.ProfileCommandTests;

namespace Tests
{
    /// <summary>绘制基线: lines drawn on a face of a host without an axis, which the section bars then run along.</summary>
    public class DrawBaseLineCommandTests
    {
        /// <summary>A foundation (no location curve) with section bars started on its end face x 3000 and one line drawn there.</summary>
        static FamilyInstance BlockWithProfile()
        {
            FamilyInstance block = Box(1000, false);
            StartProfile(block);
            Draw(ELineStyle.EProfileLineStyle, P(3000, -100, -250), P(3000, 100, -250));
            return block;
        }

        [Fact]
        public void TheLinesDrawnOnThePickedFaceBecomeTheBaseOfTheSectionBars()
        {
            FamilyInstance block = BlockWithProfile();
            // a host without an axis needs a base line
            Assert.False(Run(FunctionType.enum_Execute));
            Assert.Empty(Rebars());

            UIApp.ActiveUIDocument.Selection.QueuePick(FaceAt(block, XYZ.BasisZ).Reference);
            Assert.True(Run(FunctionType.enum_DrawBaseLine));
            // the 3D view is active, its work plane on the top face, the cutting bodies hidden in it
            View3D view = Assert.IsType<View3D>(Doc.ActiveView);
            Assert.Equal("{3D}", view.Name);
            Plane plane = view.SketchPlane.GetPlane();
            Assert.True(plane.Normal.IsAlmostEqualTo(XYZ.BasisZ) && Math.Abs(plane.Origin.Z - Mm(300)) < 1e-9);
            Assert.NotEmpty(CRevitMgr.GetInstance.GetCuttingInstanceIds());
            Assert.All(CRevitMgr.GetInstance.GetCuttingInstanceIds(), id => Assert.True(view.IsHidden(id)));
            Assert.Equal(2, Pending.Count);
            Assert.Equal(2, UIApp.PostedCommands.Count(c => c.Name == "ModelLine"));
            Draw(null, P(3000, 0, 300), P(0, 600, 300));

            Assert.True(Run(FunctionType.enum_Execute));

            // One bar (spacings 0 and 200 over 200 - d) at d/2 = 6 along the line: the drawn base line from the section,
            // (3000,0)-(0,600), moved onto (3000,-94,-250), with 150 legs bent up at both ends.
            Assert.Equal(new[] { Poly(0, 506, -100, 0, 506, -250, 3000, -94, -250, 3000, -94, -100) }, Bars());
            Assert.Empty(Pending);
        }

        [Fact]
        public void ABaseLineMustBeOneOpenChainFromTheSection()
        {
            FamilyInstance block = BlockWithProfile();
            // Esc at the face: no base-line step is pending
            Run(FunctionType.enum_DrawBaseLine);
            Assert.Single(Pending);
            UIApp.ActiveUIDocument.Selection.QueuePick(FaceAt(block, XYZ.BasisZ).Reference);
            Run(FunctionType.enum_DrawBaseLine);
            Assert.Equal(2, Pending.Count);

            foreach (XYZ[][] chains in new[]
            {
                new[] { new[] { P(2500, 0, 300), P(0, 0, 300) } },                                            // off the section
                new[] { new[] { P(3000, 0, 300), P(0, 0, 300), P(0, 500, 300), P(3000, 0, 300) } },             // closed
                new[] { new[] { P(3000, 0, 300), P(1500, 0, 300) }, new[] { P(1000, 0, 300), P(0, 0, 300) } },  // broken
            })
            {
                List<ModelCurve> lines = chains.SelectMany(c => Draw(null, c)).ToList();
                Assert.False(Run(FunctionType.enum_Execute));
                Assert.Empty(Rebars());
                using (Transaction t = new Transaction(Doc, "the user deletes them"))
                {
                    t.Start();
                    lines.ForEach(l => Doc.Delete(l.Id));
                    t.Commit();
                }
            }
        }

        [Fact]
        public void EscAtTheFaceOfASecondBaseLineKeepsTheFirst()
        {
            FamilyInstance block = BlockWithProfile();
            UIApp.ActiveUIDocument.Selection.QueuePick(FaceAt(block, XYZ.BasisZ).Reference);
            Run(FunctionType.enum_DrawBaseLine);
            Draw(null, P(3000, 0, 300), P(0, 600, 300));
            // 绘制基线 again, Esc at the face: the line drawn stays and so does the base it gives.
            Run(FunctionType.enum_DrawBaseLine);

            Assert.True(Run(FunctionType.enum_Execute));
            Assert.Equal(new[] { Poly(0, 506, -100, 0, 506, -250, 3000, -94, -250, 3000, -94, -100) }, Bars());
        }
    }
}
