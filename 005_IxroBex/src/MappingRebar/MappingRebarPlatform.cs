/*
 * Generates reinforcement for one point-based concrete host that the user picks by one of its
 * straight edges. It builds bottom and top mats in layers, horizontal perimeter rings and vertical
 * bars, intermediate mats and ties, all from settings read from PlatformRebarForm. RunMappingRebar
 * gathers the settings, resolves the host, its height and a horizontal outline, then runs each
 * stage in its own committed transaction. The stages share state through fields: the bottom and
 * top stages record how deep their mats reach, and later stages lay out only in the height left
 * between them, so the call order matters. Every created bar is collected for display.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using RevitMgr;
using RevitLog;
using KnScrollBarPackage;
using CreationUnit;
using IxroBex.CommonClasses;
using IxroBex.ShowDialog.Platform;
using CommonToolUnit;

namespace IxroBex.MappingRebar
{
    #region class MappingRebarPlatform
    /// <summary>
    /// Reached through the lazily created static instance, so fields persist between runs.
    /// RunMappingRebar resets only the bar list and the mat depths; the setup steps of each run
    /// reassign the other fields before the stages read them.
    /// </summary>
    class MappingRebarPlatform : IMappingRebar
    {
        #region 成员
        /// <summary>
        /// Millimetres to feet (1 / 304.8). The UI spacing and length values are in millimetres,
        /// while Revit geometry works in feet; for example, 150 mm becomes about 0.492 ft.
        /// </summary>
        private const double mmToFeet = 0.0032808398950131;

        /// <summary>
        /// Backing field for instance; it is created on first access and never replaced.
        /// </summary>
        private static MappingRebarPlatform m_clsRebarPlatform;

        private FunctionType m_eFunc;
        private Document m_rvtDoc;
        /// <summary>
        /// The element the bars are hosted in. It is the picked element, kept only if it is a
        /// FamilyInstance in the structural column or foundation category with concrete or other
        /// structural material.
        /// </summary>
        private FamilyInstance m_hostObject;
        /// <summary>
        /// The picked straight edge. Its direction sets the X direction of every mat and the
        /// direction of the tie legs.
        /// </summary>
        private Line m_hostRefLine;

        /// <summary>
        /// Holds the bottom and top elevations, the height and the two points on the vertical line
        /// through the location point. It is created once and refilled on each run.
        /// </summary>
        private PilePlatformData m_pilePlatformData;
        /// <summary>
        /// Closed outline taken from the single edge loop of a planar face of the host. Every stage
        /// builds its bar planes by translating these curves up by a height measured from them and
        /// then offsetting them within that plane.
        /// </summary>
        private IList<Curve> m_profileCurves;
        /// <summary>
        /// Corners of the host's bounding box at the smallest Y, only their X and Y being used. The
        /// left one seeds the Y-direction sweeps; the right one is the fallback seed when a sweep
        /// from the first seed finds no bar.
        /// </summary>
        private XYZ m_minLeftPt;
        private XYZ m_minRightPt;

        /// <summary>
        /// Concrete cover of the host in internal units (feet), read once per run from
        /// CRevitMgr.GetCoverDistance after the host checks pass.
        /// </summary>
        private double m_dCoverDistance;

        /// <summary>
        /// Settings dialog. It lives only inside GetUIConfigParameter and is disposed right after
        /// its data is read.
        /// </summary>
        private PlatformRebarForm m_platformRebarForm = null;

        /// <summary>
        /// Setting sets copied from the dialog. A null set makes its stage create nothing.
        /// </summary>
        private LoopRebarData m_loopRebarData = null;
        private TopOrBotRebarData m_topRebarData = null;
        private TopOrBotRebarData m_botRebarData = null;
        private MidRebarData m_midRebarData = null;
        private HookRebarData m_hookRebarData = null;

        /// <summary>
        /// Depth below the top face down to the centre of the Y bars of the last top layer that got
        /// built; zero when none was built. Middle rows and perimeter rings stay below it.
        /// </summary>
        private double m_dTopLen;
        /// <summary>
        /// Height above the outline up to the centre of the Y bars of the last bottom layer built;
        /// zero when none was built. The top mat, middle rows and rings stay above it.
        /// </summary>
        private double m_dBotLen;

        /// <summary>
        /// Every bar created in this run, handed to CRevitMgr.ShowRebar at the end.
        /// </summary>
        private IList<Rebar> m_allRebars;
        #endregion

        #region 属性
        /// <summary>
        /// Single shared instance; the getter takes no lock.
        /// </summary>
        public static MappingRebarPlatform instance
        {
            get
            {
                if (null == m_clsRebarPlatform)
                {
                    m_clsRebarPlatform = new MappingRebarPlatform();
                }

                return m_clsRebarPlatform;
            }
        }
        #endregion

        #region 内部执行方法

        #region 创建筏板钢筋主执行方法
        /// <summary>
        /// Acts only for FunctionType.enum_Platform; any other type returns true with nothing done.
        /// Returns false when the dialog is cancelled or when the host, its height or its outline
        /// cannot be resolved. Once the stages start, it returns true whatever they report.
        /// </summary>
        public override bool RunMappingRebar(FunctionType eFunc, CParam pParam)
        {
            if (FunctionType.enum_Platform != eFunc)
            {
                return true;
            }

            m_eFunc = eFunc;
            // Rebars and mat depths from earlier runs of this shared instance are dropped. Each
            // stage appends what it creates; a mat left off keeps its depth at zero.
            m_allRebars = new List<Rebar>();
            m_dTopLen = m_dBotLen = 0;
            if (!GetUIConfigParameter())
            {
                return false;
            }

            if (!GetRebarHostObject())
            {
                return false;
            }

            CKnScrollBarPackage.getInstance().ShowProgressDialog("");
            CKnScrollBarPackage.getInstance().SetShowInformation("初始化...");
            if (!GetHostObjectElevations())
            {
                return false;
            }

            if (!GetHostObjectProfile())
            {
                return false;
            }

            // Timing starts after setup, so the reported time covers only bar creation and
            // display, not the dialog or the edge pick.
            DateTime dtStart = DateTime.Now;

            // The bottom mat runs before the top mat because the top stage checks its layers
            // against m_dBotLen. The loop and middle stages need both mat depths, and the hook
            // stage reads the first layer of both mats' settings. Each stage's bool result is
            // ignored.
            CreateBotRebar();

            CreateTopRebar();

            CreateLoopRebar();

            CreateMiddleRebar();

            CreateHookRebar();

            // CreateHookRebar already shows the bars inside its own transaction. This call shows
            // the full list again in a separate transaction, which rolls back and logs if it
            // fails.
            ShowRebars();

            CKnScrollBarPackage.getInstance().SetShowInformation("创建完成");
            CKnScrollBarPackage.getInstance().CloseProgressDialog();

            TimeSpan timeSpan = DateTime.Now - dtStart;
            // TimeSpan.ToString gives hh:mm:ss followed by fractional seconds when there are any.
            // The first eight characters keep hh:mm:ss, so 00:01:07.25 becomes 00:01:07.
            string strSuccess = "创建完成,运行时间" + timeSpan.ToString().Substring(0, 8);
            TaskDialog.Show("创建完成", strSuccess);
            return true;
        }

        /// <summary>
        /// Shows the dialog modally. Only DialogResult.OK copies the five setting sets into fields,
        /// and the form is disposed on both paths.
        /// </summary>
        private bool GetUIConfigParameter()
        {
            m_platformRebarForm = new PlatformRebarForm();
            if (DialogResult.OK != m_platformRebarForm.ShowDialog())
            {
                m_platformRebarForm.Dispose();
                return false;
            }

            GetAllUIParameter();
            m_platformRebarForm.Dispose();
            return true;
        }

        /// <summary>
        /// Wraps the top mat in one transaction. The transaction commits even after an exception,
        /// so bars created before the failure stay in the model and in m_allRebars; the exception
        /// only turns the result false.
        /// </summary>
        private bool CreateTopRebar()
        {
            CKnScrollBarPackage.getInstance().SetShowInformation("正在创建上层钢筋...");
            bool bSucceed = true;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                bSucceed = GeneratingTopRebars();
            }
            catch (System.Exception)
            {
                bSucceed = false;
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            return bSucceed;
        }

        /// <summary>
        /// Validates the comma-separated millimetre gaps between layers, then builds each layer. An
        /// empty string allows exactly one layer. Otherwise there must be one gap fewer than there
        /// are layers, or a single value that is reused for every gap. With three layers, 100 gives
        /// gaps 100,100; 100,150 is used as typed; 100,150,200 fails.
        /// </summary>
        private bool GeneratingTopRebars()
        {
            if (null == m_topRebarData)
            {
                return false;
            }

            Dictionary<int, platformLevelRebars> mapLayerToRebars = m_topRebarData.MapLayerToRebars;
            // Split on an empty string gives one empty entry. That is why the empty case is tested
            // on the original string, not on the array length.
            string[] arrSpace = m_topRebarData.strRowSpacing.Split(',');
            if (string.Empty == m_topRebarData.strRowSpacing)
            {
                if (1 != mapLayerToRebars.Count)
                {
                    return false;
                }
            }
            else
            {
                int nMapCount = arrSpace.Length;
                int nCount = mapLayerToRebars.Count;
                if (nMapCount != nCount - 1)
                {
                    if (1 != nMapCount)
                    {
                        return false;
                    }

                    string strSpace = arrSpace[0];
                    // The array is sized to the layer count, so its last slot stays null. Layer n
                    // reads only the first n-1 gaps, so that slot is never parsed.
                    arrSpace = new string[nCount];
                    for (int ii = 0; ii < nCount - 1; ++ii)
                    {
                        arrSpace[ii] = strSpace;
                    }
                }
            }

            // Layer keys are used as 1-based positions: layer k adds the first k-1 gaps to its
            // depth. If one layer fails (too deep, or no parallel edge), the failure is ignored
            // and the other layers still run.
            foreach (KeyValuePair<int, platformLevelRebars> kv in mapLayerToRebars)
            {
                CreateSingleRowTopRebar(arrSpace, kv);
            }

            return true;
        }

        /// <summary>
        /// Builds one top layer: X bars parallel to the picked edge, then Y bars just below them,
        /// both measured down from the top face.
        /// </summary>
        private bool CreateSingleRowTopRebar(string[] arrSpace, KeyValuePair<int, platformLevelRebars> kv)
        {
            platformLevelRebars rebarValue = kv.Value;
            // Depth of the X-bar centres below the top face: cover, plus half a diameter, plus the
            // gaps of the layers above. For cover 50 mm, 20 mm X bars and layer 2 with a 100 mm
            // gap, this gives 50 + 10 + 100 = 160 mm, held in feet.
            double dXElevation = m_dCoverDistance + rebarValue.XBarType.BarDiameter / 2;
            for (int i = 0; i < kv.Key - 1; ++i)
            {
                dXElevation += Convert.ToDouble(arrSpace[i]) * mmToFeet;
            }

            // Room left above the bottom mat. A layer deeper than this would cross the bottom mat,
            // so it is skipped with a message and still reported as done.
            double dTopElevation = m_pilePlatformData.dPlatfromHeight - m_dBotLen;
            if (dTopElevation < dXElevation)
            {
                TaskDialog.Show("提示", "上层钢筋超出布置范围，超出部分未创建！");
                return true;
            }

            double dXOffset = m_dCoverDistance + rebarValue.XBarType.BarDiameter / 2;
            // Shift from the parallel edge to the first bar's sweep line. The edge curves are
            // already offset by cover plus half a diameter, so only QiBuDistance minus cover is
            // added here.
            double dYOffset = rebarValue.QiBuDistance - m_dCoverDistance;   

            // Translating the outline up by height minus depth puts the X-bar plane at the layer's
            // depth below the top face.
            IList<Curve> offsetCurves = CommonTools.CreateCurvesViaTransform(m_profileCurves, m_pilePlatformData.dPlatfromHeight - dXElevation, XYZ.BasisZ);
            IList<Curve> XOffsetCurves = CommonTools.CreateCurvesViaOffset(offsetCurves, dXOffset, XYZ.BasisZ);

            Line XDirection = GetEdgeParallelToRefLine(XOffsetCurves);
            if (null == XDirection)
            {
                return false;
            }

            XYZ XvecDirection = XDirection.Direction;
            // Horizontal direction perpendicular to the picked edge; the sweeps step along it from
            // one bar to the next.
            XYZ YvecDirection = XvecDirection.CrossProduct(XYZ.BasisZ).Normalize();
            // Sweep seed: the midpoint of the parallel edge, moved dYOffset along YvecDirection.
            XYZ curPt = XDirection.Evaluate(0.5, true) + YvecDirection * dYOffset;

            stPlaneRebarData RebarData = new stPlaneRebarData(rebarValue.XBarType, rebarValue.XSpacing, rebarValue.Bending, EPlatformRebarType.E_TopRebar);
            // dYOffset + dXOffset equals QiBuDistance plus half a diameter. CreatePlaneRebar
            // subtracts the cover from it and uses the result as the clearance check for the last
            // bar of each sweep.
            CreatePlaneRebar(RebarData, XOffsetCurves, XvecDirection, dYOffset + dXOffset, curPt);

            //Top Row Rebars YDirection
            double YBendOffset = (rebarValue.XBarType.BarDiameter + rebarValue.YBarType.BarDiameter) / 2;
            // YBendOffset, (dX + dY)/2, is the centre spacing that puts the Y bars against the
            // underside of the X bars. The Y outline is offset by cover plus half the Y diameter,
            // and the sweep starts QiBuDistance plus half a diameter in from the bounding-box
            // corner in both X and Y.
            double dYRebarOffset = m_dCoverDistance + rebarValue.YBarType.BarDiameter / 2;
            double dStartOffset = rebarValue.QiBuDistance + rebarValue.YBarType.BarDiameter / 2;
            // Only X and Y of the corner are kept. Z comes from the X-bar line moved down by
            // YBendOffset.
            curPt = new XYZ(m_minLeftPt.X + dStartOffset, m_minLeftPt.Y + dStartOffset, XDirection.Origin.Z - YBendOffset);

            RebarData = new stPlaneRebarData(rebarValue.YBarType, rebarValue.YSpacing, rebarValue.Bending, EPlatformRebarType.E_TopRebar);
            IList<Curve> XShiftDown = CommonTools.CreateCurvesViaTransform(offsetCurves, -1 * YBendOffset, XYZ.BasisZ);
            IList<Curve> YOffsetCurves = CommonTools.CreateCurvesViaOffset(XShiftDown, dYRebarOffset, XYZ.BasisZ);
            CreatePlaneRebar(RebarData, YOffsetCurves, YvecDirection, dStartOffset, curPt);

            // Recorded depth of the Y-bar centres. For layer 1 with cover 50 mm, 20 mm X bars and
            // 16 mm Y bars this is 60 + (20 + 16)/2 = 78 mm. Each layer that gets this far
            // overwrites it.
            m_dTopLen = dXElevation + YBendOffset;
            return true;
        }

        /// <summary>
        /// Same transaction pattern as CreateTopRebar, applied to the bottom mat.
        /// </summary>
        private bool CreateBotRebar()
        {
            CKnScrollBarPackage.getInstance().SetShowInformation("正在创建下层钢筋...");
            bool bSucceed = true;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                bSucceed = GeneratingBotRebars();
            }
            catch (System.Exception)
            {
                bSucceed = false;
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            return bSucceed;
        }

        /// <summary>
        /// Same gap parsing as GeneratingTopRebars, applied to the bottom settings. Here layers are
        /// measured up from the outline instead of down from the top face.
        /// </summary>
        private bool GeneratingBotRebars()
        {
            if (null == m_botRebarData)
            {
                return false;
            }

            Dictionary<int, platformLevelRebars> mapLayerToRebars = m_botRebarData.MapLayerToRebars;
            string[] arrSpace = m_botRebarData.strRowSpacing.Split(',');
            if (string.Empty == m_botRebarData.strRowSpacing)
            {
                if (1 != mapLayerToRebars.Count)
                {
                    return false;
                }
            }
            else
            {
                int nMapCount = arrSpace.Length;
                int nCount = mapLayerToRebars.Count;
                if (nMapCount != nCount - 1)
                {
                    if (1 != nMapCount)
                    {
                        return false;
                    }

                    string strSpace = arrSpace[0];
                    arrSpace = new string[nCount];
                    for (int ii = 0; ii < nCount - 1; ++ii)
                    {
                        arrSpace[ii] = strSpace;
                    }
                }
            }

            foreach (KeyValuePair<int, platformLevelRebars> kv in mapLayerToRebars)
            {
                CreateSingleRowBotRebar(arrSpace, kv);
            }

            return true;
        }

        /// <summary>
        /// Mirror of CreateSingleRowTopRebar: depths are heights above the outline, and the Y bars
        /// sit on top of the X bars. The mat type is E_BotRebar, so its bend legs turn upward.
        /// </summary>
        private bool CreateSingleRowBotRebar(string[] arrSpace, KeyValuePair<int, platformLevelRebars> kv)
        {
            platformLevelRebars rebarValue = kv.Value;
            double dXElevation = m_dCoverDistance + rebarValue.XBarType.BarDiameter / 2;
            for (int i = 0; i < kv.Key - 1; ++i)
            {
                dXElevation += Convert.ToDouble(arrSpace[i]) * mmToFeet;
            }

            // Only the full host height limits the bottom mat, because it is built before the top
            // mat exists.
            if (m_pilePlatformData.dPlatfromHeight < dXElevation)
            {
                TaskDialog.Show("提示", "下层钢筋超出布置范围，超出部分未创建！");
                return true;
            }

            double dXOffset = m_dCoverDistance + rebarValue.XBarType.BarDiameter / 2;
            double dYOffset = rebarValue.QiBuDistance - m_dCoverDistance;

            // Translate the outline up by the layer's height to reach its X-bar plane.
            IList<Curve> offsetCurves = CommonTools.CreateCurvesViaTransform(m_profileCurves, dXElevation, XYZ.BasisZ);
            IList<Curve> XOffsetCurves = CommonTools.CreateCurvesViaOffset(offsetCurves, dXOffset, XYZ.BasisZ);

            Line XDirection = GetEdgeParallelToRefLine(XOffsetCurves);
            if (null == XDirection)
            {
                return false;
            }

            XYZ XvecDirection = XDirection.Direction;
            XYZ YvecDirection = XvecDirection.CrossProduct(XYZ.BasisZ).Normalize();
            XYZ curPt = XDirection.Evaluate(0.5, true) + YvecDirection * dYOffset;

            stPlaneRebarData RebarData = new stPlaneRebarData(rebarValue.XBarType, rebarValue.XSpacing, rebarValue.Bending, EPlatformRebarType.E_BotRebar);
            CreatePlaneRebar(RebarData, XOffsetCurves, XvecDirection, dYOffset + dXOffset, curPt);

            //Bot Row Rebars YDirection
            double YBendOffset = (rebarValue.XBarType.BarDiameter + rebarValue.YBarType.BarDiameter) / 2;
            double dYRebarOffset = m_dCoverDistance + rebarValue.YBarType.BarDiameter / 2;
            double dStartOffset = rebarValue.QiBuDistance + rebarValue.YBarType.BarDiameter / 2;
            // The Y bars are raised by YBendOffset so they rest on the X bars; the top mat lowers
            // them instead.
            curPt = new XYZ(m_minLeftPt.X + dStartOffset, m_minLeftPt.Y + dStartOffset, XDirection.Origin.Z + YBendOffset);

            RebarData = new stPlaneRebarData(rebarValue.YBarType, rebarValue.YSpacing, rebarValue.Bending, EPlatformRebarType.E_BotRebar);
            IList<Curve> XShiftUpCurves = CommonTools.CreateCurvesViaTransform(offsetCurves, YBendOffset, XYZ.BasisZ);
            IList<Curve> YOffsetCurves = CommonTools.CreateCurvesViaOffset(XShiftUpCurves, dYRebarOffset, XYZ.BasisZ);
            CreatePlaneRebar(RebarData, YOffsetCurves, YvecDirection, dStartOffset, curPt);

            // Height of the Y-bar centres above the outline; the rings and middle rows start above
            // it.
            m_dBotLen = dXElevation + YBendOffset;

            return true;
        }

        /// <summary>
        /// Builds the horizontal rings, then the vertical perimeter bars, in one transaction. With
        /// no loop settings it commits an empty transaction and returns true. A parse error in
        /// either layout value throws and ends both steps, keeping whatever was created before it.
        /// </summary>
        private bool CreateLoopRebar()
        {
            CKnScrollBarPackage.getInstance().SetShowInformation("正在创建环形钢筋...");
            bool bSucceed = true;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                if (m_loopRebarData != null)
                {
                    CreateTransverseLoopRebar(m_loopRebarData);
                    CreateVerticalLoopRebar(m_loopRebarData);
                }
            }
            catch (Exception)
            {
                bSucceed = false;
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }
            return bSucceed;
        }

        /// <summary>
        /// Horizontal rings stacked between the mats. A layout value of "0" turns them off, and so
        /// does a computed count of zero or less or a spacing under 1e-6 ft.
        /// </summary>
        private bool CreateTransverseLoopRebar(LoopRebarData loopRebarData)
        {
            string value = m_loopRebarData.XVecStandard.LayoutValue;
            if (value == "0")
            {
                return true;
            }

            double dSpace = 0;      //英制
            int nCount = 0;
            GetlayoutValue(out dSpace, out nCount);
            if ((nCount <= 0) || dSpace < 0.000001)
            {
                return true;
            }

            // GetOffsetCurves places the lowest ring, and SetLayoutAsNumberWithSpacing copies each
            // bar upward from there.
            IList<Curve> offsetCurves = GetOffsetCurves(dSpace);
            // The Continued style builds each group of outline pieces as one bar. Any other style
            // builds one lapped bar per outline edge.
            if (ELoopRebarLayourStyle.enum_Continued == loopRebarData.LayoutStyle)
            {
                GeneratingTransverseLoopRebarWithContinued(dSpace, nCount, offsetCurves);
            }
            else
            {
                GeneratingTransverseLoopRebarWithOverlap(dSpace, nCount, offsetCurves);
            }

            return true;
        }

        /// <summary>
        /// Vertical bars spaced along the perimeter. Each is a straight bar, or a U with horizontal
        /// legs when the lap length is larger than the bar type's standard bend diameter.
        /// </summary>
        private bool CreateVerticalLoopRebar(LoopRebarData loopRebarData)
        {
            string value = m_loopRebarData.YVecStandard.LayoutValue;
            if (value == "0")
            {
                return true;
            }

            XYZ normal = new XYZ(0, 0, 1);
            RebarBarType barType = m_loopRebarData.YVecStandard.RebarBarType;
            // The vertical bar's own diameter sets both the inset of its centre line and its end
            // clearances.
            double dOffset4Dia = barType.BarDiameter;
            double dMidOffset = dOffset4Dia / 2 + m_dCoverDistance;

            double dStartOffset = 0.0; double dEndOffset = 0.0;
            // Start is a height above the cover plane; end is a length measured from that start.
            // With layer-1 bottom bars b1 and b2, top bars t1 and t2, bar diameter d and cover c,
            // the bar runs from c + b1 + b2 + d/2 to H - c - t1 - t2 - d/2 above the outline, just
            // clearing the first layer of each mat.
            GetRebarTopAndBotOffset(dOffset4Dia, ref dStartOffset, ref dEndOffset);

            // The cover plane is the outline raised by the cover. The inset of cover plus half a
            // diameter sets the bar's centre line.
            IList<Curve> offsetCurves = CommonTools.CreateCurvesViaTransform(m_profileCurves, m_dCoverDistance, normal);
            IList<Curve> Offsetcurvesx = CommonTools.CreateCurvesViaOffset(offsetCurves, dMidOffset, normal);
            double dSpace = 0.0;

            ERebarLayoutType rebarLayout = m_loopRebarData.YVecStandard.ELayoutStyle;
            // Under minimum clear spacing the value is a bar count, and the spacing is perimeter
            // over count: a 12 ft perimeter with 24 bars gives 0.5 ft. Otherwise it is a whole
            // number of millimetres, because Convert.ToInt32 on a string rejects decimals.
            if (ERebarLayoutType.enum_MinimumClearSpacing == rebarLayout)
            {
                int nCount = Convert.ToInt32(m_loopRebarData.YVecStandard.LayoutValue);
                double dTotalLength = CommonTools.GetLength(Offsetcurvesx, false);
                dSpace = dTotalLength / nCount;
            }
            else
            {
                dSpace = Convert.ToInt32(m_loopRebarData.YVecStandard.LayoutValue) * mmToFeet;
            }

            XYZ Start2ndpt = null;
            XYZ End2ndpt = null;
            // Lap length, converted from millimetres to feet; it decides between a U and a
            // straight bar.
            double OverLapLength = Convert.ToDouble(m_loopRebarData.OverLapLengthY) * mmToFeet;
            // One entry per bar position: a point on the inset perimeter, mapped to the unit
            // tangent there.
            Dictionary<XYZ, XYZ> ptMapDirection = DivededCurves(Offsetcurvesx, dSpace);
            foreach (KeyValuePair<XYZ, XYZ> kv in ptMapDirection)
            {
                IList<Curve> rebarCurveLoops = new List<Curve>();
                // Horizontal direction perpendicular to the perimeter at this point; the U legs
                // run along it from both ends.
                XYZ curptDirec = kv.Value.CrossProduct(normal).Normalize();
                XYZ Pt = kv.Key + XYZ.BasisZ * dStartOffset;

                // A 300 mm lap (about 0.98 ft) against a 0.2 ft standard bend diameter gives a U.
                // It is built as lower leg, vertical run and upper leg, with both legs on the same
                // side.
                if (OverLapLength > barType.StandardBendDiameter)
                {
                    Start2ndpt = Pt + OverLapLength * curptDirec;
                    rebarCurveLoops.Add(Line.CreateBound(Start2ndpt, Pt));

                    End2ndpt = new XYZ(Pt.X, Pt.Y, Pt.Z + dEndOffset);
                    rebarCurveLoops.Add(Line.CreateBound(Pt, End2ndpt));

                    Start2ndpt = End2ndpt;
                    End2ndpt = Start2ndpt + OverLapLength * curptDirec;
                    rebarCurveLoops.Add(Line.CreateBound(Start2ndpt, End2ndpt));
                }
                else
                {
                    End2ndpt = new XYZ(Pt.X, Pt.Y, Pt.Z + dEndOffset);
                    rebarCurveLoops.Add(Line.CreateBound(Pt, End2ndpt));
                }

                // The tangent is passed as the bar normal, so the bar lies in the vertical plane
                // across the perimeter. No hooks are set, and a null result is skipped.
                Rebar rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(),
                                                     RebarStyle.Standard,
                                                     barType,
                                                     null,
                                                     null,
                                                     m_hostObject,
                                                     kv.Value,
                                                     rebarCurveLoops, RebarHookOrientation.Right, RebarHookOrientation.Left, true, true);
                if (null != rebar)
                {
                    m_allRebars.Add(rebar);
                }
            }
            return true;
        }

        /// <summary>
        /// The outline is split by CommonTools.GetArcLineSeparated, and each group becomes one bar
        /// with normal Z. When more than one ring is wanted, the bar becomes a set of nCount copies
        /// dSpace apart on its normal side, including the first and the last copy.
        /// </summary>
        private void GeneratingTransverseLoopRebarWithContinued(double dSpace, int nCount, IList<Curve> offsetCurves)
        {
            Document rvtDoc = CRevitMgr.GetInstance.GetRvtDoc();
            RebarBarType barType = m_loopRebarData.XVecStandard.RebarBarType;
            IList<IList<Curve>> lstCurveLoop = CommonTools.GetArcLineSeparated(offsetCurves);
            foreach (IList<Curve> subLoop in lstCurveLoop)
            {
                Rebar rebar = Rebar.CreateFromCurves(rvtDoc, RebarStyle.Standard, barType, null, null, m_hostObject, XYZ.BasisZ, subLoop, RebarHookOrientation.Right, RebarHookOrientation.Left, true, true);
                if (null != rebar)
                {
                    if (nCount > 1)
                    {
                        rebar.SetLayoutAsNumberWithSpacing(nCount, dSpace, true, true, true);
                    }

                    m_allRebars.Add(rebar);
                }
            }
        }

        /// <summary>
        /// One bar per outline edge, extended back over the previous edge and forward over the next
        /// by the lap length, so neighbouring bars overlap at every corner. The edges wrap around:
        /// edge 0 laps onto the last edge, and the last edge laps onto edge 0.
        /// </summary>
        private void GeneratingTransverseLoopRebarWithOverlap(double dSpace, int nCount, IList<Curve> offsetCurves)
        {
            RebarBarType barType = m_loopRebarData.XVecStandard.RebarBarType;
            int size = offsetCurves.Count;
            double OverLapLength = Convert.ToDouble(m_loopRebarData.OverLapLengthX) * mmToFeet;
            for (int ii = 0; ii < size; ++ii)
            {
                IList<Curve> curveLoop = null;
                Curve previousCurve = null;
                Curve nextCurve = null;
                // find overlap length
                Curve currentCurve = offsetCurves[ii];
                IList<Curve> OverlapCurveLoop = new List<Curve>();

                if (ii == 0)
                {
                    previousCurve = offsetCurves[size - 1];
                }
                else
                {
                    previousCurve = offsetCurves[ii - 1];
                }

                AddPreOverLapCurve(OverLapLength, previousCurve, ref OverlapCurveLoop);
                OverlapCurveLoop.Add(currentCurve);
                // (ii + 1) % size is zero only for the last edge, which takes edge 0 as its next
                // edge.
                if ((ii + 1) % size != 0)
                {
                    nextCurve = offsetCurves[ii + 1];
                }
                else
                {
                    nextCurve = offsetCurves[0];
                }
                AddNextOverLapCurve(OverLapLength, nextCurve, ref OverlapCurveLoop);

                // Even-indexed bars drop by one bar diameter, so the laps of neighbouring
                // odd-indexed bars do not sit on the same line. Edges 0 and 2 are lowered; edges 1
                // and 3 stay.
                if (ii % 2 == 0)
                {
                    // sloping reinforcement
                    curveLoop = CommonTools.CreateCurvesViaTransform(OverlapCurveLoop, -1.0 * (barType.BarDiameter), XYZ.BasisZ);
                }
                else
                {
                    curveLoop = OverlapCurveLoop;
                }

                // A lapped edge can mix an arc with lines, so each group from GetArcLineSeparated
                // becomes its own bar with the same layout.
                IList<IList<Curve>> lstCurveLoop = CommonTools.GetArcLineSeparated(curveLoop);
                foreach (IList<Curve> subLoop in lstCurveLoop)
                {
                    Rebar rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(),
                                                            RebarStyle.Standard,
                                                            barType,
                                                            null,
                                                            null,
                                                            m_hostObject,
                                                            XYZ.BasisZ,
                                                            subLoop,
                                                            RebarHookOrientation.Right,
                                                            RebarHookOrientation.Left,
                                                            true,
                                                            true);
                    if (null != rebar)
                    {
                        m_allRebars.Add(rebar);
                        if (nCount > 1)
                        {
                            rebar.SetLayoutAsNumberWithSpacing(nCount, dSpace, true, true, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the last dOverLapLen of the previous edge, running to that edge's end point; the
        /// piece joins the current edge only when the edges run end to start. The lap is clamped to
        /// the edge length, and a lap no longer than Revit's ShortCurveTolerance is left out.
        /// </summary>
        private void AddPreOverLapCurve(double dOverLapLen, Curve previousCurve, ref IList<Curve> originCurves)
        {
            double dOverlapLen = dOverLapLen;
            if (dOverlapLen > previousCurve.Length)
            {
                dOverlapLen = previousCurve.Length;
            }

            // Normalized start parameter. For a 2000 mm edge and a 500 mm lap, para = 0.75 and the
            // arc's middle point is at 0.75 + 500 / 4000 = 0.875. For lines and arcs, normalized
            // parameters are proportional to length.
            double para = (previousCurve.Length - dOverlapLen) / previousCurve.Length;
            if (dOverlapLen > RevitMgr.CRevitMgr.GetInstance.GetRvtApp().ShortCurveTolerance)
            {
                XYZ start = previousCurve.Evaluate(para, true);
                XYZ mid = previousCurve.Evaluate(para + dOverlapLen / (2 * previousCurve.Length), true);
                // An arc keeps its curvature through a three-point arc; any other curve type gets
                // a straight chord.
                Arc ar = previousCurve as Arc;
                if (null != ar)
                {
                    originCurves.Add(Arc.Create(start, previousCurve.GetEndPoint(1), mid));
                }
                else
                {
                    originCurves.Add(Line.CreateBound(start, previousCurve.GetEndPoint(1)));
                }
            }
        }

        /// <summary>
        /// Counterpart of AddPreOverLapCurve: adds the first dOverLapLen of the next edge, starting
        /// from its start point.
        /// </summary>
        private void AddNextOverLapCurve(double dOverLapLen, Curve nextCurve, ref IList<Curve> originCurves)
        {
            double dOverlapLen = dOverLapLen;
            if (dOverlapLen > nextCurve.Length)
            {
                dOverlapLen = nextCurve.Length;
            }

            // For a 1000 mm edge and a 300 mm lap, the stop point is at 0.3 and the arc's middle
            // point at 0.15.
            double para = dOverlapLen / nextCurve.Length;
            if (dOverlapLen > RevitMgr.CRevitMgr.GetInstance.GetRvtApp().ShortCurveTolerance)
            {
                XYZ mid = nextCurve.Evaluate(para / 2, true);
                XYZ stop = nextCurve.Evaluate(para, true);
                Arc ar = nextCurve as Arc;
                if (null != ar)
                {
                    originCurves.Add(Arc.Create(nextCurve.GetEndPoint(0), stop, mid));
                }
                else
                {
                    originCurves.Add(Line.CreateBound(nextCurve.GetEndPoint(0), stop));
                }
            }
        }

        private IList<Curve> GetOffsetCurves(double dSpace)
        {
            double dOffsetforX = m_loopRebarData.XVecStandard.RebarBarType.BarDiameter;
            double dOffsetforY = m_loopRebarData.YVecStandard.RebarBarType.BarDiameter;
            // The first ring sits one spacing above the bottom mat plus one ring diameter. The
            // inward offset clears the cover and the vertical loop bar, so the rings sit
            // inside the vertical bars.
            double dMidOffset = dOffsetforX + m_dBotLen + dSpace;
            // With 12 mm rings, 16 mm vertical bars and 50 mm cover, the inset is 50 + 16 + 6 = 72
            // mm. The vertical bar centre sits at 58 mm with its face at 66 mm, and the ring face
            // is at 72 - 6 = 66 mm, so the two meet.
            double dOffset = m_dCoverDistance + dOffsetforY + dOffsetforX / 2;

            IList<Curve> offsetCurves = CommonTools.CreateCurvesViaTransform(m_profileCurves, dMidOffset, XYZ.BasisZ);
            return CommonTools.CreateCurvesViaOffset(offsetCurves, dOffset, XYZ.BasisZ);
        }

        /// <summary>
        /// Turns the ring settings into a spacing in feet and a copy count for the clear height, H
        /// minus top depth minus bottom depth. Under minimum clear spacing the value is a count,
        /// and the spacing divides the height into count + 1 parts: 844 mm with 3 rings gives 211
        /// mm. Otherwise the value is a spacing in mm, and the count is the rounded number of
        /// spacings less one: 844 / 200 = 4.22 rounds to 4, giving 3 rings.
        /// </summary>
        private void GetlayoutValue(out double dSpace, out int nCount)
        {
            dSpace = 0;
            nCount = 0;
            ERebarLayoutType rebarLayout = m_loopRebarData.XVecStandard.ELayoutStyle;
            if (ERebarLayoutType.enum_MinimumClearSpacing == rebarLayout)
            {
                nCount = Convert.ToInt32(m_loopRebarData.XVecStandard.LayoutValue);
                double dHeight = m_pilePlatformData.dPlatfromHeight - m_dTopLen - m_dBotLen;
                dSpace = dHeight / (nCount + 1);
            }
            else
            {
                dSpace = Convert.ToDouble(m_loopRebarData.XVecStandard.LayoutValue) * mmToFeet;
                nCount = Convert.ToInt32((m_pilePlatformData.dPlatfromHeight - m_dTopLen - m_dBotLen) / dSpace) - 1;
            }
        }

        /// <summary>
        /// Places points every dSpace along the chained curves, carrying the leftover length from
        /// one curve to the next. The first point sits one spacing from the start of the first
        /// curve, not on it. With spacing 1.0 over lengths 2.5 and 1.2: points at 1.0 and 2.0 on
        /// the first curve, carry 0.5, then a point at 0.5 on the second; the next would be at 1.5
        /// &gt; 1.2, so nothing is added at the end.
        /// </summary>
        private Dictionary<XYZ, XYZ> DivededCurves(IList<Curve> curves, double dSpace)
        {
            Dictionary<XYZ, XYZ> ptMapDirection = new Dictionary<XYZ, XYZ>();
            double SegCumulativeLen = 0.0;
            double CurCumulativeLen = 0.0;
            double dCurveLen = 0.0;
            int nSize = curves.Count;
            for (int ii = 0; ii < nSize; ++ii)
            {
                Curve curCurve = curves[ii];
                dCurveLen = curCurve.Length;

                // Distance into this curve of the next point: one spacing minus the length already
                // carried since the last point.
                CurCumulativeLen = dSpace - SegCumulativeLen;
                // A curve shorter than the remaining distance gets no point and adds its length to
                // the carry. An overshoot under 1e-6 snaps to the curve end instead.
                if (CurCumulativeLen > dCurveLen)
                {
                    if ((CurCumulativeLen - dCurveLen) < 0.000001)
                    {
                        CurCumulativeLen = dCurveLen;
                    }
                    else
                    {
                        SegCumulativeLen += dCurveLen;
                        continue;
                    }
                }

                while (CurCumulativeLen <= dCurveLen)
                {
                    XYZ pt = curCurve.Evaluate(CurCumulativeLen / dCurveLen, true);
                    XYZ curDirection = CommonTools.GetDirection(curCurve, pt);

                    ptMapDirection[pt] = curDirection.Normalize();

                    CurCumulativeLen += dSpace;
                }

                // On the last curve, a next point that overshoots by less than 1e-6 is placed at
                // the end. With spacing = length / count, as for a closed perimeter, that is where
                // the final bar lands even after rounding.
                if (ii == nSize - 1)
                {
                    if ((CurCumulativeLen - dCurveLen) < 0.000001)
                    {
                        XYZ pt = curCurve.Evaluate(1, true);
                        XYZ curDirection = CommonTools.GetDirection(curCurve, pt);
                        ptMapDirection[pt] = curDirection.Normalize();
                    }
                }
                else
                {
                    // Carry for the next curve is the length since the last point: (2.5 + 0) % 1.0
                    // = 0.5.
                    SegCumulativeLen = (dCurveLen + SegCumulativeLen) % dSpace;
                }

            }

            return ptMapDirection;
        }

        /// <summary>
        /// Same transaction pattern, for the intermediate mats.
        /// </summary>
        private bool CreateMiddleRebar()
        {
            CKnScrollBarPackage.getInstance().SetShowInformation("正在创建中间层钢筋...");
            bool bSucceed = true;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                bSucceed = GeneratingMiddleRabars();
            }
            catch (System.Exception)
            {
                bSucceed = false;
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            return bSucceed;
        }

        /// <summary>
        /// Rows of intermediate mats between the bottom and top mats, each an X mat with a Y mat on
        /// top of it.
        /// </summary>
        private bool GeneratingMiddleRabars()
        {
            if (null == m_midRebarData)
            {
                return false;
            }

            double dSpacing = 0.0;
            int nCount = 0;

            // Clear height between the mats' recorded depths; with no mats it is the full height.
            double Height = m_pilePlatformData.dPlatfromHeight - m_dBotLen - m_dTopLen;
            if (Height < Double.Epsilon)
            {
                TaskDialog.Show("提示", "中间层钢筋布置范围不足，部分钢筋未创建！");
                return true;
            }
            // Under minimum clear spacing the value is a row count, and the spacing splits the
            // height into count + 1 parts. Otherwise the value is the spacing, and the rows are
            // the whole spacings that fit, less one: height 3.0 with spacing 0.7 leaves 0.2,
            // giving 4 spacings and 3 rows.
            if (ERebarLayoutType.enum_MinimumClearSpacing == m_midRebarData.RowsLayoutStyle)
            {
                dSpacing = Height / (m_midRebarData.RowsLayoutValue + 1);
                nCount = Convert.ToInt32(m_midRebarData.RowsLayoutValue);
            }
            else
            {
                dSpacing = m_midRebarData.RowsLayoutValue;
                double YMod = Height % dSpacing;
                double dWholeSpacings = (Height - YMod) / dSpacing;
                nCount = Convert.ToInt32(dWholeSpacings) - 1;
            }

            for (int i = 0; i < nCount; ++i)
            {
                //X
                RebarStandards rebarStand = m_midRebarData.XDirectionStandard;
                double dBarDia = rebarStand.RebarBarType.BarDiameter;
                // Row i sits (i + 1) spacings above the bottom mat's depth, plus half this bar's
                // diameter.
                double dTopOffset = m_dBotLen + dBarDia / 2 + (i + 1) * dSpacing;
                double dXOffset = m_dCoverDistance + dBarDia / 2;
                double dYOffset = m_midRebarData.QiBuDistance - m_dCoverDistance;

                IList<Curve> offsetCurves = CommonTools.CreateCurvesViaTransform(m_profileCurves, dTopOffset, XYZ.BasisZ);
                IList<Curve> XOffsetCurves = CommonTools.CreateCurvesViaOffset(offsetCurves, dXOffset, XYZ.BasisZ);

                Line XDirection = GetEdgeParallelToRefLine(XOffsetCurves);
                if (null == XDirection)
                {
                    return false;
                }
                XYZ XvecDirection = XDirection.Direction;
                XYZ YvecDirection = XDirection.Direction.CrossProduct(XYZ.BasisZ).Normalize();
                XYZ curPt = XDirection.Evaluate(0.5, true) + YvecDirection * dYOffset;

                // Bar spacing within the row, converted from the millimetre layout value.
                double rebarSpacing = Convert.ToDouble(rebarStand.LayoutValue) * mmToFeet;
                // Starts at half the X diameter. Adding half the Y diameter later gives the centre
                // spacing that stacks the Y bars on the X bars.
                double YBendOffset = rebarStand.RebarBarType.BarDiameter / 2;
                // The bending length goes to CreatePlaneRebar as it is. E_MidRebar is not
                // E_BotRebar, so its legs turn downward.
                stPlaneRebarData RebarData = new stPlaneRebarData(rebarStand.RebarBarType, rebarSpacing, m_midRebarData.BendingLength, EPlatformRebarType.E_MidRebar);
                CreatePlaneRebar(RebarData, XOffsetCurves, XvecDirection, dYOffset + dXOffset, curPt);

                //Y
                rebarStand = m_midRebarData.YDirectionStandard;
                double dYRebarOffset = m_dCoverDistance + rebarStand.RebarBarType.BarDiameter / 2;
                double dStartOffset = m_midRebarData.QiBuDistance + rebarStand.RebarBarType.BarDiameter / 2;
                rebarSpacing = Convert.ToDouble(rebarStand.LayoutValue) * mmToFeet;
                YBendOffset += rebarStand.RebarBarType.BarDiameter / 2;

                // The Y sweep starts QiBuDistance plus half the Y diameter in from the
                // bounding-box corner.
                curPt = new XYZ(m_minLeftPt.X + dStartOffset, m_minLeftPt.Y + dStartOffset, XDirection.Origin.Z + YBendOffset);
                RebarData = new stPlaneRebarData(rebarStand.RebarBarType, rebarSpacing, m_midRebarData.BendingLength, EPlatformRebarType.E_MidRebar);
                IList<Curve> XShiftUpCurves = CommonTools.CreateCurvesViaTransform(offsetCurves, YBendOffset, XYZ.BasisZ);
                IList<Curve> YOffsetCurves = CommonTools.CreateCurvesViaOffset(XShiftUpCurves, dYRebarOffset, XYZ.BasisZ);
                CreatePlaneRebar(RebarData, YOffsetCurves, YvecDirection, dStartOffset, curPt);
            }

            return true;
        }

        /// <summary>
        /// Builds the ties, then gives a first display of all bars so far, in one transaction that
        /// commits even after an exception.
        /// </summary>
        private bool CreateHookRebar()
        {
            CKnScrollBarPackage.getInstance().SetShowInformation("正在创建拉钩筋...");
            bool bSucceed = true;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                bSucceed = GeneratingHookRebar();
                CRevitMgr.GetInstance.ShowRebar(m_allRebars, true, true);
            }
            catch (System.Exception)
            {
                bSucceed = false;
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            return bSucceed;
        }

        /// <summary>
        /// Places ties at the crossings of an X grid and a Y grid, spanning between the first
        /// layers of the two mats.
        /// </summary>
        private bool GeneratingHookRebar()
        {
            if (null == m_hookRebarData)
            {
                return false;
            }

            //Layout Value parse
            string[] arrLayoutValue = m_hookRebarData.strLayoutValue.Split('/');
            // The value must be two millimetre spacings joined by a slash, such as 600/400 for a
            // 600 mm X grid and a 400 mm Y grid. Anything else shows a message and stops the
            // stage. A non-numeric part throws and is caught by CreateHookRebar.
            if (2 != arrLayoutValue.Length)
            {
                TaskDialog.Show("提示", "拉筋输入分布值错误！");
                return false;
            }
            double dXLayoutValue = Convert.ToDouble(arrLayoutValue[0]) * mmToFeet;
            double dYLayoutValue = Convert.ToDouble(arrLayoutValue[1]) * mmToFeet;
            // A zero spacing lays no ties, as it lays no mat bars (the sweeps would never advance).
            if ((dXLayoutValue < 0.000001) || (dYLayoutValue < 0.000001))
            {
                return true;
            }
            List<XYZ> lstInterSecPoints = CreatePlaneIntersectionPoints(dXLayoutValue, dYLayoutValue);
            if (null == lstInterSecPoints)
            {
                return false;
            }

            // Leg length in feet, from the millimetre bend length.
            double dEdgeLen = m_hookRebarData.dBendLength * mmToFeet;
            RebarBarType barType = m_hookRebarData.BarType;
            double dStartOffset = 0.0;
            double dEndOffset = 0.0;
            double dDiameter = barType.BarDiameter;
            // The ties span the same height as the vertical perimeter bars. They start above the
            // cover plane, past the first bottom layer by half the tie's diameter, and stop half a
            // diameter below the first top layer.
            GetRebarTopAndBotOffset(dDiameter, ref dStartOffset, ref dEndOffset);
            // The legs run along the picked edge; vecY, across it, is the normal of the tie's
            // plane.
            XYZ vecX = m_hostRefLine.Direction;
            XYZ vecY = vecX.CrossProduct(XYZ.BasisZ).Normalize();

            // Legs are drawn only if the bend length exceeds, by more than 1e-6, the minimum edge
            // CommonTools.GetMinAngleEdge gives for a 90-degree bend of this bar type. Otherwise
            // every tie is a straight vertical bar, and one message follows the loop.
            bool bLengthSatisfyCondition = ((dEdgeLen - CommonTools.GetMinAngleEdge(barType, Math.PI / 2 )) > 0.000001);
            foreach (XYZ pt in lstInterSecPoints)
            {
                // The grid points lie in the cover plane, so these offsets are heights above it.
                XYZ startPt = pt + XYZ.BasisZ * dStartOffset;
                XYZ xStart2ndpt = startPt + vecX * dEdgeLen;

                XYZ endPt = startPt + XYZ.BasisZ * dEndOffset;
                XYZ yStart2ndpt = endPt + vecX * dEdgeLen;

                IList<Curve> rebarCurveLoops = new List<Curve>();
                // Both legs point along +vecX, so the tie is a U open toward that side: leg,
                // vertical run, leg.
                if (bLengthSatisfyCondition)
                {
                    rebarCurveLoops.Add(Line.CreateBound(xStart2ndpt, startPt));
                    rebarCurveLoops.Add(Line.CreateBound(startPt, endPt));
                    rebarCurveLoops.Add(Line.CreateBound(endPt, yStart2ndpt));
                }
                else
                {
                    rebarCurveLoops.Add(Line.CreateBound(startPt, endPt));
                }

                // Each tie goes through CRevitCreation.LBCreateFromCurve, and every bar it returns
                // is kept.
                IList<stRebarInfo> rebarInfo = CRevitCreation.LBCreateFromCurve(m_hostObject, barType, rebarCurveLoops, vecY);
                foreach (stRebarInfo info in rebarInfo)
                {
                    m_allRebars.Add(info.m_rebar);
                }
            }

            if (!bLengthSatisfyCondition)
            {
                TaskDialog.Show("提示", "拉筋弯折长度不满足条件！");
            }
            return true;
        }

        /// <summary>
        /// Builds the tie grid in the cover plane. X lines start on the outline edge parallel to
        /// the picked edge, offset by the X spacing, and step by the X spacing. Y lines start one Y
        /// spacing in from the bounding-box corner and step both ways. Returns null only when no
        /// parallel edge exists.
        /// </summary>
        private List<XYZ> CreatePlaneIntersectionPoints(double dXSpace, double dYSpace)
        {
            IList<Curve> offsetCurves = CommonTools.CreateCurvesViaTransform(m_profileCurves, m_dCoverDistance, XYZ.BasisZ);
            IList<Curve> XOffsetCurves = CommonTools.CreateCurvesViaOffset(offsetCurves, dXSpace, XYZ.BasisZ);

            Line XDirection = GetEdgeParallelToRefLine(XOffsetCurves);
            if (null == XDirection)
            {
                return null;
            }

            XYZ XvecDirection = XDirection.Direction;
            XYZ curPt = XDirection.Evaluate(0.5, true);
            // With offset 0, the end check re-tests the last line on itself, a test that line has
            // already passed.
            List<stLineEndPoint> XCutLines = GetProfileCutLine(dXSpace, XOffsetCurves, XvecDirection, curPt, true, 0);     //直线

            //YDirection Cutline Pt
            IList<Curve> YOffsetCurves = CommonTools.CreateCurvesViaOffset(offsetCurves, dYSpace, XYZ.BasisZ);
            XYZ YvecDirection = XvecDirection.CrossProduct(XYZ.BasisZ).Normalize();
            curPt = new XYZ(m_minLeftPt.X + dYSpace, m_minLeftPt.Y + dYSpace, XDirection.Origin.Z);
            //Vertical direction,Contain curPt,
            List<stLineEndPoint> YCutLines = GetYDirectionCutLine(dYSpace, curPt, YvecDirection, YOffsetCurves);
            // If the Y sweep from the left corner finds no line, it is retried from the right
            // corner moved one Y spacing back in both X and Y.
            if (YCutLines.Count == 0)
            {
                curPt = new XYZ(m_minRightPt.X - dYSpace, m_minRightPt.Y - dYSpace, XDirection.Origin.Z);
                YCutLines = GetYDirectionCutLine(dYSpace, curPt, YvecDirection, YOffsetCurves);
            }

            return GetIntersectionPoints(XCutLines, YCutLines);
        }

        /// <summary>
        /// Sweeps forward from curPt including its own line, then backward. If the forward sweep
        /// found lines, the backward one starts one spacing back so curPt's line is not repeated.
        /// If the forward sweep found none, the backward sweep may include curPt, and its lines
        /// count only when there are more than one.
        /// </summary>
        private List<stLineEndPoint> GetYDirectionCutLine(double dYSpace, XYZ curPt, XYZ direction, IList<Curve> YOffsetCurves)
        {
            List<stLineEndPoint> ytoptLines = GetProfileCutLine(dYSpace, YOffsetCurves, direction, curPt, true, 0.0);
            bool blNotContainCurPt = (ytoptLines.Count > 0) ? false : true;
            List<stLineEndPoint> ybotLines = GetProfileCutLine(dYSpace, YOffsetCurves, -1 * direction, curPt, blNotContainCurPt, 0.0);
            if (blNotContainCurPt)
            {
                if (ybotLines.Count > 1)
                {
                    ytoptLines.AddRange(ybotLines);
                }
            }
            else
            {
                ytoptLines.AddRange(ybotLines);
            }
            return ytoptLines;
        }

        /// <summary>
        /// Every X segment is tested against every Y segment. SetComparisonResult.Overlap is the
        /// result Revit reports when the curves intersect, and each crossing point becomes a tie
        /// position.
        /// </summary>
        private List<XYZ> GetIntersectionPoints(List<stLineEndPoint> listXLinePts, List<stLineEndPoint> listYLinePts)
        {
            List<XYZ> xyzPts = new List<XYZ>();

            List<Line> xlines = new List<Line>();
            foreach (stLineEndPoint val in listXLinePts)
            {
                xlines.Add(Line.CreateBound(val.StartPt, val.EndPt));
            }

            List<Line> ylines = new List<Line>();
            foreach (stLineEndPoint val in listYLinePts)
            {
                ylines.Add(Line.CreateBound(val.StartPt, val.EndPt));
            }

            foreach (Line xline in xlines)
            {
                foreach (Line yline in ylines)
                {
                    IntersectionResultArray results;
                    SetComparisonResult res = xline.Intersect(yline, out results);
                    if (SetComparisonResult.Overlap == res)
                    {
                        foreach (IntersectionResult itResult in results)
                        {
                            xyzPts.Add(itResult.XYZPoint);
                        }
                    }
                }
            }

            return xyzPts;
        }
        #endregion

        #region 检测环境数据
        /// <summary>
        /// Asks the user to pick an edge and resolves the host from it. Escape, or an edge that is
        /// not a line, ends the run. The element must be a FamilyInstance that passes the category
        /// and material filter, and it must pass CRevitMgr.AssertData.
        /// </summary>
        private bool GetRebarHostObject()
        {
            m_rvtDoc = CRevitMgr.GetInstance.GetRvtDoc();
            if (null == m_rvtDoc)
            {
                return false;
            }

            // Two conditions must both hold: column or foundation category, and concrete or other
            // structural material.
            IList<ElementFilter> filterList1 = new List<ElementFilter>();
            filterList1.Add(new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns));
            filterList1.Add(new ElementCategoryFilter(BuiltInCategory.OST_StructuralFoundation));
            LogicalOrFilter elemFilter1 = new LogicalOrFilter(filterList1);

            IList<ElementFilter> listFilter2 = new List<ElementFilter>();
            listFilter2.Add(new StructuralMaterialTypeFilter(StructuralMaterialType.Concrete));
            listFilter2.Add(new StructuralMaterialTypeFilter(StructuralMaterialType.Other));
            LogicalOrFilter elemFilter2 = new LogicalOrFilter(listFilter2);

            LogicalAndFilter elemFilterAnd = new LogicalAndFilter(elemFilter1, elemFilter2);

            IList<ElementId> ids = new List<ElementId>();
            UIDocument rvtUIDoc = CRevitMgr.GetInstance.GetRvtUIDoc();
            if (null == rvtUIDoc)
            {
                return false;
            }

            Edge refedge = null;
            // The pick happens inside a transaction that is committed in every case. Pressing
            // Escape raises OperationCanceledException, which is swallowed and leaves refedge
            // null.
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                Reference reSelObj = rvtUIDoc.Selection.PickObject(Autodesk.Revit.UI.Selection.ObjectType.Edge, "请选择钢筋布置参照的边线. 按ESC取消");
                if (null != reSelObj && reSelObj.ElementId != ElementId.InvalidElementId)
                {
                    Element selElem = m_rvtDoc.GetElement(reSelObj);
                    ids.Add(selElem.Id);
                    GeometryObject geoObject = selElem.GetGeometryObjectFromReference(reSelObj);
                    // Null when the picked reference is not an edge of the element's geometry.
                    refedge = geoObject as Edge;
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                TaskDialog.Show("Revit", e.Message);
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            if (null == refedge)
            {
                return false;
            }

            // Only a straight edge can give a direction for the mats.
            Curve refCurve = refedge.AsCurve();
            m_hostRefLine = refCurve as Line;
            if (null == m_hostRefLine)
            {
                TaskDialog.Show("Revit", "所选择边不为直线边！");
                return false;
            }

            // The collector is limited to the picked element's id, so the filter either accepts
            // that element or yields null.
            FilteredElementCollector collector = new FilteredElementCollector(m_rvtDoc, ids);
            m_hostObject = collector.OfClass(typeof(FamilyInstance)).WherePasses(elemFilterAnd).FirstElement() as FamilyInstance;
            if (null == m_hostObject)
            {
                TaskDialog.Show("Revit", "请选择所需要布置承台主体！");
                return false;
            }

            if (!CRevitMgr.GetInstance.AssertData(m_hostObject))
            {
                TaskDialog.Show("Revit", "所布置承台主体存在钢筋！");
                return false;
            }

            m_dCoverDistance = CRevitMgr.GetInstance.GetCoverDistance(m_hostObject);   //英制
            return true;
        }

        /// <summary>
        /// Fills in the bottom and top elevations and the height. For columns, levels and offsets
        /// come from parameters and are then replaced by the geometry bounding box when one exists.
        /// For foundations, the bottom comes from the active view's box and the height from the
        /// only two horizontal planar faces. Any other category fails.
        /// </summary>
        private bool GetHostObjectElevations()
        {
            if (null == m_hostObject)
            {
                return false;
            }

            if (null == m_pilePlatformData)
            {
                m_pilePlatformData = new PilePlatformData();
            }

            BuiltInCategory cat = (BuiltInCategory)m_hostObject.Category.Id.IntegerValue;
            if (BuiltInCategory.OST_StructuralColumns == cat)
            {
                // The base level is looked up through four parameters in turn. The first that
                // names a Level wins; if none does, the method fails.
                Parameter param = m_hostObject.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
                Level level = null;
                if (null != param)
                {
                    level = m_rvtDoc.GetElement(param.AsElementId()) as Level;
                }

                if (null == level)
                {
                    param = m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_BASE_LEVEL_PARAM);
                    if (null != param)
                    {
                        level = m_rvtDoc.GetElement(param.AsElementId()) as Level;
                    }
                }

                if (null == level)
                {
                    param = m_hostObject.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                    if (null != param)
                    {
                        level = m_rvtDoc.GetElement(param.AsElementId()) as Level;
                    }
                }

                if (null == level)
                {
                    param = m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM);
                    if (null != param)
                    {
                        level = m_rvtDoc.GetElement(param.AsElementId()) as Level;
                    }
                }

                if (null == level)
                {
                    return false;
                }

                double dBaseOffset = 0.0;
                // Base offset from the family parameter, falling back to the schedule parameter
                // when the first read reports failure.
                if (!CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM), ref dBaseOffset))
                {
                    CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_BASE_LEVEL_OFFSET_PARAM), ref dBaseOffset);
                }

                m_pilePlatformData.dBotElevation = level.Elevation + dBaseOffset;

                param = m_hostObject.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
                Level topLevel = null;
                if (null != param)
                {
                    topLevel = m_rvtDoc.GetElement(param.AsElementId()) as Level;
                }

                if (null == topLevel)
                {
                    param = m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_TOP_LEVEL_PARAM);
                    if (null != param)
                    {
                        topLevel = m_rvtDoc.GetElement(param.AsElementId()) as Level;
                    }
                }

                if (null == topLevel)
                {
                    return false;
                }

                double dTopOffset = 0.0;
                if (!CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM), ref dTopOffset))
                {
                    CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_TOP_LEVEL_OFFSET_PARAM), ref dTopOffset);
                }
                m_pilePlatformData.dTopElevation = topLevel.Elevation + dTopOffset;

                // When the box exists, it overrides both level-based elevations, so the level
                // lookups above only gate success.
                BoundingBoxXYZ boundingBox = GetBoundingBox();
                if (null != boundingBox)
                {
                    m_pilePlatformData.dTopElevation = boundingBox.Max.Z;
                    m_pilePlatformData.dBotElevation = boundingBox.Min.Z;
                }

                m_pilePlatformData.dPlatfromHeight = m_pilePlatformData.dTopElevation - m_pilePlatformData.dBotElevation;
                return true;
            }
            else if (BuiltInCategory.OST_StructuralFoundation == cat)
            {
                // Bottom elevation from the host's bounding box in the active view.
                BoundingBoxXYZ boundingBox = m_hostObject.get_BoundingBox(m_rvtDoc.ActiveView);
                double dBotElevation = boundingBox.Min.Z;
                m_pilePlatformData.dBotElevation = dBotElevation;

                Options opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;
                Solid solid = CRevitMgr.GetInstance.GetElementSolid(m_hostObject, opt, true, false);
                if (null == solid)
                {
                    return false;
                }

                PlanarFace topFace = null;
                PlanarFace botFace = null;
                int nIndex = 0;

                foreach (Face itFace in solid.Faces)
                {
                    if (null == itFace)
                    {
                        continue;
                    }

                    PlanarFace ptPlanarFace = itFace as PlanarFace;
                    if (null == ptPlanarFace)
                    {
                        continue;
                    }

                    XYZ faceNormal = ptPlanarFace.FaceNormal;
                    // Only faces with a vertical normal (within 1e-6) count. Exactly two are allowed
                    // (top and bottom), and a third rejects the element.
                    if (!(System.Math.Abs(faceNormal.X) < 0.000001 && System.Math.Abs(faceNormal.Y) < 0.000001 && System.Math.Abs(faceNormal.Z) > Double.Epsilon))
                    {
                        continue;
                    }

                    ++nIndex;
                    if (1 == nIndex)
                    {
                        topFace = ptPlanarFace;
                    }
                    else if (2 == nIndex)
                    {
                        botFace = ptPlanarFace;
                    }
                    else
                    {
                        return false;
                    }
                }

                // Fewer than two horizontal faces also fails.
                if ((null == topFace) || (null == botFace))
                {
                    return false;
                }

                // The areas must agree within 1e-4 square feet. The first face found is named top,
                // but the order does not matter, since only the absolute Z difference is used
                // next.
                if (System.Math.Abs(topFace.Area - botFace.Area) > 0.0001)
                {
                    return false;
                }

                // Height is the Z distance between the two horizontal faces; the top elevation is
                // derived from it, not read from the box.
                double dHeight = System.Math.Abs(topFace.Origin.Z - botFace.Origin.Z);
                m_pilePlatformData.dPlatfromHeight = dHeight;

                double dTopElevation = dBotElevation + dHeight;
                m_pilePlatformData.dTopElevation = dTopElevation;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the outline curves from one planar face of the host: the one
        /// CRevitMgr.GetPlanarFace finds for the vertical line through the location point. Requires
        /// a point-based host, a face with exactly one edge loop, and more than one usable edge.
        /// </summary>
        private bool GetHostObjectProfile()
        {
            XYZ botPt = null;
            XYZ topPt = null;
            Location location = m_hostObject.Location;
            LocationPoint pLocation = location as LocationPoint;
            if (null == pLocation)
            {
                return false;
            }

            var locPt = pLocation.Point;
            // Points on the vertical line through the location point, at the computed bottom and
            // top elevations; they form the cut line used to find the face.
            botPt = new XYZ(locPt.X, locPt.Y, m_pilePlatformData.dBotElevation);
            topPt = new XYZ(locPt.X, locPt.Y, m_pilePlatformData.dTopElevation);
            m_pilePlatformData.pBotPt = botPt;
            m_pilePlatformData.pTopPt = topPt;

            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            Solid solid = CRevitMgr.GetInstance.GetElementSolid(m_hostObject, opt, false, true);
            if (null == solid)
            {
                return false;
            }

            Line cutLine = Line.CreateBound(botPt, topPt);
            PlanarFace planarFace = CRevitMgr.GetInstance.GetPlanarFace(solid, cutLine);
            if (null == planarFace)
            {
                return false;
            }

            EdgeArrayArray loops = planarFace.EdgeLoops;
            // Exactly one loop is allowed, so a face with holes is rejected.
            if ((null == loops) || loops.IsEmpty || (1 != loops.Size))
            {
                return false;
            }

            if (1 != loops.Size)
            {
                return false;
            }

            EdgeArray firstLoop = loops[0];
            if (null == firstLoop)
            {
                return false;
            }

            IList<Curve> listCurve = new List<Curve>();
            foreach (Edge pe in firstLoop)
            {
                // AsCurveFollowingFace orients each edge the way the face's loop runs, which the
                // lap code relies on when joining neighbours end to start.
                Curve edgeCurve = pe.AsCurveFollowingFace(planarFace);
                if (null == edgeCurve)
                {
                    continue;
                }

                // Edges that tessellate to fewer than two points are dropped.
                IList<XYZ> curvePts = edgeCurve.Tessellate();
                int size = curvePts.Count;
                if (size >= 2)
                {
                    listCurve.Add(edgeCurve);
                }
            }

            // An outline needs at least two curves.
            if ((null != listCurve) && (listCurve.Count > 1))
            {
                m_profileCurves = listCurve;
                SetProfileMinPoint();
                return true;
            }

            return false;
        }
        #endregion

        #region 其他操作方法
        /// <summary>
        /// Bounding box of the host's fine-detail geometry after an identity transform. It is used
        /// for the column elevations and for the outline corners.
        /// </summary>
        private BoundingBoxXYZ GetBoundingBox()
        {
            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            GeometryElement geomElem = m_hostObject.get_Geometry(opt);
            geomElem = geomElem.GetTransformed(Transform.Identity);
            return geomElem.GetBoundingBox();
        }

        /// <summary>
        /// Copies the five setting sets while the form is still alive. Any of them may be null,
        /// which turns its stage off.
        /// </summary>
        private void GetAllUIParameter()
        {
            m_loopRebarData = m_platformRebarForm.GetLoopRebarData();
            m_topRebarData = m_platformRebarForm.GetTopRebarData();
            m_botRebarData = m_platformRebarForm.GetBotRebarData();
            m_midRebarData = m_platformRebarForm.GetMidRebarData();
            m_hookRebarData = m_platformRebarForm.GetHookRebarData();
        }

        /// <summary>
        /// Ordering each pair keeps min and max right even if the box's Max lies below its Min. Z
        /// is left at 0 because callers replace it.
        /// </summary>
        private void SetProfileMinPoint()
        {
            BoundingBoxXYZ box = GetBoundingBox();
            double minX = box.Max.X < box.Min.X ? box.Max.X : box.Min.X;
            double maxX = box.Max.X > box.Min.X ? box.Max.X : box.Min.X;
            double minY = box.Max.Y < box.Min.Y ? box.Max.Y : box.Min.Y;

            m_minLeftPt = new XYZ(minX, minY, 0);
            m_minRightPt = new XYZ(maxX, minY, 0);
        }

        /// <summary>
        /// Lays one mat direction. It sweeps lines parallel to Direction across the outline from
        /// curPt, in both directions, and turns each two-point crossing into a bar. dOffset minus
        /// cover is the clearance used for the last bar of each sweep. A spacing under 1e-6 ft
        /// makes nothing, since the sweep would never advance.
        /// </summary>
        private void CreatePlaneRebar(stPlaneRebarData RebarData, IList<Curve> offsetCurves, XYZ Direction, double dOffset, XYZ curPt)
        {
            double dSpace = RebarData.m_dSpacing;
            if (dSpace < 0.000001)
            {
                return;
            }

            XYZ curStPt = new XYZ(curPt.X,curPt.Y,curPt.Z) ;
            // The forward sweep includes the seed line. The backward sweep starts one spacing
            // away, so the seed line is not built twice.
            List<stLineEndPoint> topLines = GetProfileCutLine(dSpace, offsetCurves, Direction, curStPt, true,dOffset - m_dCoverDistance);
            curStPt = new XYZ(curPt.X, curPt.Y, curPt.Z);
            List<stLineEndPoint> botLines = GetProfileCutLine(dSpace, offsetCurves, -1 * Direction, curStPt, false, dOffset - m_dCoverDistance);

            // Neither sweep found a crossing, so retry from the right bounding-box corner moved
            // dOffset back in X, keeping the seed's Y and Z.
            if ( topLines.Count == 0 && botLines.Count == 0 )
            {
                curStPt = new XYZ(m_minRightPt.X - dOffset, curPt.Y, curPt.Z);
                topLines = GetProfileCutLine(dSpace, offsetCurves, Direction, curStPt, true, dOffset - m_dCoverDistance);
                botLines = GetProfileCutLine(dSpace, offsetCurves, -1 * Direction, curStPt, false, dOffset - m_dCoverDistance);
            }

            topLines.AddRange(botLines);

            RebarBarType barType = RebarData.m_BarType;
            double dOffsetLen = RebarData.m_dBendLength;
            XYZ rebarDir = Direction.CrossProduct(XYZ.BasisZ).Normalize();
            foreach (stLineEndPoint val in topLines)
            {
                IList<Curve> rebarCurveLoops = new List<Curve>();
                // Bend legs are added only when the bend length exceeds the bar type's standard
                // bend diameter. Bottom-mat legs rise by the bend length, while top and middle mat
                // legs drop, giving a three-segment bar.
                if (dOffsetLen > barType.StandardBendDiameter)
                {
                    XYZ start2ndpt = null;
                    XYZ end2ndpt = null;
                    if (EPlatformRebarType.E_BotRebar == RebarData.m_ERebarType)
                    {
                        start2ndpt = val.StartPt + XYZ.BasisZ * dOffsetLen;
                        end2ndpt = val.EndPt + XYZ.BasisZ * dOffsetLen;
                    }
                    else
                    {
                        start2ndpt = val.StartPt - XYZ.BasisZ * dOffsetLen;
                        end2ndpt = val.EndPt - XYZ.BasisZ * dOffsetLen;
                    }

                    Line line1 = Line.CreateBound(start2ndpt, val.StartPt);
                    Line line2 = Line.CreateBound(val.StartPt, val.EndPt);
                    Line line3 = Line.CreateBound(val.EndPt, end2ndpt);
                    rebarCurveLoops.Add(line1);
                    rebarCurveLoops.Add(line2);
                    rebarCurveLoops.Add(line3);
                }
                else
                {
                    rebarCurveLoops.Add(Line.CreateBound(val.StartPt, val.EndPt));
                }

                IList<stRebarInfo> rebarInfo = CRevitCreation.LBCreateFromCurve(m_hostObject, barType, rebarCurveLoops, null);
                foreach (stRebarInfo info in rebarInfo)
                {
                    m_allRebars.Add(info.m_rebar);
                }
            }
        }

        /// <summary>
        /// Sweeps unbounded lines parallel to Direction, stepping by dSpacing along Direction × Z.
        /// Each line that cuts the curves in exactly two distinct points is kept as a segment. With
        /// bContainCurPt, the line through curPt is tried first and one miss is tolerated before
        /// the sweep ends. Without it, the sweep starts one step along and ends at its first miss.
        /// Segments are returned in sweep order.
        /// </summary>
        private List<stLineEndPoint> GetProfileCutLine(double dSpacing, IList<Curve> offsetCurves, XYZ Direction, XYZ curPt, bool bContainCurPt, double dOffset)
        {
            bool bContain = true;
            XYZ vecy = Direction.CrossProduct(XYZ.BasisZ).Normalize();
            if (!bContainCurPt)
            {
                bContain = false;
                curPt += vecy * dSpacing;
            }

            //origin profiles
            List<stLineEndPoint> lstLenEndPt = new List<stLineEndPoint>();
            while (true)
            {
                Line ubline = Line.CreateUnbound(curPt, Direction);
                List<XYZ> lstPt = new List<XYZ>();
                foreach (Curve it in offsetCurves)
                {
                    IntersectionResultArray results;
                    SetComparisonResult res = ubline.Intersect(it, out results);
                    if (SetComparisonResult.Overlap != res)
                    {
                        continue;
                    }

                    foreach (IntersectionResult itResult in results)
                    {
                        XYZ interSetPt = itResult.XYZPoint;
                        if (!CommonTools.IsXYZExisted(interSetPt, lstPt, 0.000001))
                        {
                            lstPt.Add(interSetPt);
                        }
                    }
                }

                // Crossing points are collected in the order the curves are listed, so a segment's
                // start and end follow that order, not the direction of travel.
                if (2 == lstPt.Count)
                {
                    stLineEndPoint val = new stLineEndPoint(lstPt[0], lstPt[1]);
                    lstLenEndPt.Add(val);
                }
                else if(bContain)
                {
                    // First miss while it is still tolerated: drop the allowance and keep
                    // stepping.
                    bContain = false;
                }
                else
                {
                    // The sweep is over. With two or more segments, the last one is kept only if a
                    // line dOffset further along still cuts the curves twice, so a bar with less
                    // than dOffset of outline beyond it is removed. With one segment or none, the
                    // list is returned as it is.
                    int listSize = lstLenEndPt.Count;
                    if (listSize <= 1)
                    {
                        break;
                    }

                    curPt = lstLenEndPt[listSize - 1].StartPt + vecy * dOffset;
                    ubline = Line.CreateUnbound(curPt, Direction);
                    if (CheckedLine(offsetCurves, ubline))
                    {
                        break;
                    }
                    else
                    {
                        lstLenEndPt.RemoveAt(listSize - 1);
                    }

                    break;
                }

                curPt += vecy * dSpacing;
            }

            return lstLenEndPt;
        }

        /// <summary>
        /// True when the line cuts the curves in exactly two distinct points (within 1e-6). A
        /// tangent touch or more crossings give false.
        /// </summary>
        private bool CheckedLine(IList<Curve> curves, Line ubline)
        {
            List<XYZ> lstIntersectionPt = new List<XYZ>();
            foreach (Curve it in curves)
            {
                IntersectionResultArray results;
                SetComparisonResult res = ubline.Intersect(it, out results);
                if (SetComparisonResult.Overlap != res)
                {
                    continue;
                }

                foreach (IntersectionResult itResult in results)
                {
                    XYZ interSetPt = itResult.XYZPoint;
                    if (!CommonTools.IsXYZExisted(interSetPt, lstIntersectionPt, 0.000001))
                    {
                        lstIntersectionPt.Add(interSetPt);
                    }
                }
            }

            if (lstIntersectionPt.Count == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns null when no outline line is parallel to the picked edge. In that case a mat
        /// layer is skipped, while the middle-row loop and the tie stage stop.
        /// </summary>
        private Line GetEdgeParallelToRefLine(IList<Curve> profile)
        {
            Line reversedLine = null;
            foreach (Curve it in profile)
            {

                Line line = it as Line;
                // Direction must match the picked edge within 1e-6. An edge running the same way
                // wins; else the first one running the opposite way (the picked edge's curve may
                // run against the profile loop) is used, keeping the profile's own direction.
                if ((null != line) && line.Direction.IsAlmostEqualTo(m_hostRefLine.Direction, 0.000001))
                {
                    return line;
                }
                if ((null != line) && (null == reversedLine) && line.Direction.IsAlmostEqualTo(-m_hostRefLine.Direction, 0.000001))
                {
                    reversedLine = line;
                }
            }

            return reversedLine;
        }

        /// <summary>
        /// Clearances from the first layer (key 1) of each mat's settings, using zero when that
        /// layer or the settings are missing. dBotOffset is the height above the cover plane where
        /// a bar of diameter dBarDia starts. dTopOffset is its length, not an elevation: H - 2c -
        /// (b1 + b2 + t1 + t2 + d). For H 1000 mm, c 50, all mat bars 20 and d 12: start 46 mm,
        /// length 1000 - 100 - 92 = 808 mm.
        /// </summary>
        private void GetRebarTopAndBotOffset(double dBarDia, ref double dBotOffset, ref double dTopOffset)
        {
            double dTopLayoutFirstBarDia = 0.0;
            double dTopLayoutSecondBarDia = 0.0;
            double dBotLayoutFirstBarDia = 0.0;
            double dBotLayoutSecondBarDia = 0.0;
            if ((null != m_topRebarData) && m_topRebarData.MapLayerToRebars.ContainsKey(1))
            {
                dTopLayoutFirstBarDia = m_topRebarData.MapLayerToRebars[1].XBarType.BarDiameter;
                dTopLayoutSecondBarDia = m_topRebarData.MapLayerToRebars[1].YBarType.BarDiameter;
            }

            if ((null != m_botRebarData) && m_botRebarData.MapLayerToRebars.ContainsKey(1))
            {
                dBotLayoutFirstBarDia = m_botRebarData.MapLayerToRebars[1].XBarType.BarDiameter;
                dBotLayoutSecondBarDia = m_botRebarData.MapLayerToRebars[1].YBarType.BarDiameter;
            }

            dBotOffset = dBotLayoutFirstBarDia + dBotLayoutSecondBarDia + dBarDia / 2;
            dTopOffset = m_pilePlatformData.dPlatfromHeight - 2 * m_dCoverDistance - (dBotLayoutFirstBarDia + dBotLayoutSecondBarDia + dTopLayoutFirstBarDia + dTopLayoutSecondBarDia + dBarDia);
        }

        /// <summary>
        /// Displays the collected bars in their own transaction. On an exception the message is
        /// logged and the transaction rolled back, so only this display step is undone.
        /// </summary>
        private void ShowRebars()
        {
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                CRevitMgr.GetInstance.ShowRebar(m_allRebars, true, true);
                CRevitMgr.GetInstance.CommitTransaction();
            }
            catch (System.Exception e)
            {
                CRevitLog.getInstance.WriteLogFile(e.Message);
                CRevitMgr.GetInstance.RollBackTransaction();
            }
        }
        #endregion

        #endregion
    }
    #endregion
}
