/*
 * Builds the reinforcement for one picked concrete pile in Revit. RunMappingRebar reads the dialog
 * values and lets the user pick a column or foundation instance. It then measures the pile's
 * elevations and circular section radius, looks up two rebar shapes by name, and derives the
 * layout radii from the cover. Inside one transaction it places helical hoops, grouped vertical
 * main bars, tie rings, rings above the top and below the bottom, three braced bars and bent local
 * bars. Every step reads pile data, radii and bar lists kept in fields of the one shared instance,
 * so the setup order in BeginningCreateRebar must be kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using CommonToolUnit;
using CreationUnit;
using RevitMgr;
using RevitLog;
using IxroBex.CommonClasses;
using IxroBex.ShowDialog.PilePlatform;

namespace IxroBex.MappingRebar
{
    /// <summary>
    /// Singleton that keeps every intermediate result in instance fields. BeginningCreateRebar
    /// fills them and all Create methods read them, so a later run overwrites the values of an
    /// earlier one instead of starting from a new object.
    /// </summary>
    class CMappingRebarPile : IMappingRebar
    {
        /// <summary>
        /// Created lazily by the instance property and then reused for every run.
        /// </summary>
        private static CMappingRebarPile m_clsRebarPilePlatform = null;
        /// <summary>
        /// Function type of the current run, stored once the check in RunMappingRebar has passed.
        /// </summary>
        private FunctionType m_eFunc;

        /// <summary>
        /// Taken from CRevitMgr while the host is picked. Shape-based creation uses this field,
        /// while curve-based creation asks CRevitMgr for the document again.
        /// </summary>
        private Document m_rvtDoc = null;

        /// <summary>
        /// Picked pile instance. It hosts every bar created and supplies the location, category,
        /// geometry and cover read during setup. It is null until a pick succeeds.
        /// </summary>
        private FamilyInstance m_hostObject = null;
        /// <summary>
        /// Created once and reused across runs; the elevations, height, top and bottom centre
        /// points and section radius are overwritten by the setup steps.
        /// </summary>
        private PilePlatformData m_pilePlatformData = null;                  // 桩承台信息

        /// <summary>
        /// Filled by ParsingHelixRebarInfo with one entry per helix segment (top, then middle, then
        /// bottom), each holding a lower centre point, a height and a pitch.
        /// </summary>
        private List<stHelixRebarInfo> m_listHelixRebarInfo = null;                // 螺旋箍筋参数
        
        private MainRebarData m_mainRebarData = null;                          // 主筋参数
        private HelixRebarData m_helixRebarData = null;                        // 螺旋箍筋参数
        private CommonRebarData m_reinforcingRebarData = null;                 // 拉筋 参数
        private CommonRebarData m_TMDWRebarData = null;                        // 环形顶面钢筋参数
        private CommonRebarData m_DBDWRebarData = null;                        // 抱箍钢筋参数
        private CommonRebarData m_BracedRebarData = null;                      // 斜筋参数
        private LocatedRebarData m_LocalRebarData = null;                      // 局部钢筋参数

        /// <summary>
        /// Read from the host in GetPileCoverDistance and subtracted from the section radius to get
        /// the helix radius.
        /// </summary>
        private double m_dCoverDistance = 0.0d;                                // 保护层距离
        /// <summary>
        /// Both shapes are found by name in GetRevitShape. The stirrup shape is used for every ring
        /// made by GeneratingUniformRebarFromShape; the helix shape is used only by
        /// GeneratingSingleHelixRebar.
        /// </summary>
        private RebarShape m_JQGJShape = null;                                 // 箍筋 Shape
        private RebarShape m_HelixShape = null;                                // 螺旋钢筋 Shape

        /// <summary>
        /// Set by SetRebarLayoytRadius once the cover is known; the helix, main-bar and ring
        /// circles are drawn at these radii or at offsets from them.
        /// </summary>
        private ReabarLayoutRadius m_allRebarRadius = null;                    // 各种钢筋布置半径
        /// <summary>
        /// Ids of the main bars made in the current CreateMainRebar call; they are turned into one
        /// group and then cleared.
        /// </summary>
        private IList<ElementId> m_listMianBarId = null;                     // 用于成组

        /// <summary>
        /// Every bar made in the current run. It is reset at the end of BeginningCreateRebar and
        /// passed to ShowRebar after all bars are placed.
        /// </summary>
        private IList<Rebar> m_allRebars = null;                             // 桩承台内钢筋的集合；

        public static CMappingRebarPile instance
        {
            get
            {
                if (null == m_clsRebarPilePlatform)
                {
                    m_clsRebarPilePlatform = new CMappingRebarPile();
                }

                return m_clsRebarPilePlatform;
            }
        }

        /// <summary>
        /// Returns true without doing anything for any function type other than a pile, and false
        /// when setup is cancelled or fails. Bar creation runs inside one transaction whose commit
        /// call sits in the finally block, so it runs even after an exception; the exception
        /// message is shown and false is returned. Helix bars are placed before main bars, and the
        /// remaining bars come last.
        /// </summary>
        public override bool RunMappingRebar(FunctionType eFunc, IxroBex.CommonClasses.CParam pParam)
        {
            // 桩承台
            if (FunctionType.enum_Pile != eFunc)
            {
                return true;
            }

            m_eFunc = eFunc;

            if (!BeginningCreateRebar())       // 开启相关参数的计算及UI窗口信息的获取
            {
                return false;
            }

            bool bRet = true;

            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // 创建相关的钢筋
                CreateHelixRebar();             // 螺旋钢筋的布置
                CreateMainRebar();              // 主筋的布置

                CreateOtherRebar();             // 其他钢筋的布置
                // Reached only when all three creation steps finished without throwing; the list
                // then holds the bars from every step.
                CRevitMgr.GetInstance.ShowRebar(m_allRebars, true, true);
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Revit", ex.Message);
                bRet = false;
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            return bRet;
        }

        // 开启相关的计算
        private bool BeginningCreateRebar()
        {
            // 运用相关算法计算界面的信息
            if (!GetUIParameter())
            {
                // Cancelling the dialog stops here, before anything is picked and before any
                // transaction is opened.
                return false;
            }

            // 单选布置的主体
            if (!GetRebarHostObject())
            {
                // Shown whenever no family instance was picked, including after a cancelled pick.
                TaskDialog.Show("Revit", "请选择所需要布置桩主体！");
                return false;
            }

            // 桩起始高程  结束高程
            if (!GetHostObjectElevations())
            {
                // Elevations must be known before the radius step, because GetHostObjectProfile
                // builds the top and bottom centre points from them.
                return false;
            }

            // 得到桩半径 
            if (!GetPileProfileRadius())
            {
                return false;
            }

            // 得到Shape
            if (!GetRevitShape())
            {
                // Fails if either named shape is missing from the document.
                return false;
            }

            // 保护层
            GetPileCoverDistance();

            // Reached only after every step above succeeded. GetPileCoverDistance needs the dialog
            // data, the picked host and the section radius already set, because it computes the
            // layout radii from them at once. The bar list is replaced here so that bars from an
            // earlier run are not shown again.
            m_allRebars = new List<Rebar>();
            return true;
        }

        // 得到相关箍筋  
        private bool GetRevitShape()
        {
            // Each shape is matched by exact name, and the first match wins; both lookups scan the
            // same list.
            List<RebarShape> allShapeList = CRevitMgr.GetInstance.GetRvtRebarShapeList();

            foreach (RebarShape shape in allShapeList)
            {
                if ("38" == shape.Name)
                {
                    m_JQGJShape = shape;
                    break;
                }
            }

            foreach (RebarShape shape in allShapeList)
            {
                if ("53" == shape.Name)
                {
                    m_HelixShape = shape;
                    break;
                }
            }

            if (null == m_HelixShape || null == m_JQGJShape)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Derives the three layout radii from the section radius, cover and bar diameters. With
        /// one main bar size, take section radius 0.5, cover 0.05, helix bar 0.03 and main bar
        /// 0.08. Then the helix radius is 0.45, the main radius is 0.45 − 0.06 − 0.04 = 0.35 and
        /// the tie radius is 0.35 − 0.04 = 0.31. The helix diameter is subtracted twice. When a
        /// second main bar size exists, the larger of the two diameters takes the place of the main
        /// bar diameter in both steps.
        /// </summary>
        private void SetRebarLayoytRadius()
        {
            // 计算各种钢筋布置的半径关系
            m_allRebarRadius = new ReabarLayoutRadius();

            // 螺旋箍轴线直径 =桩直径 - 钢筋保护层厚度
            m_allRebarRadius.HelixRebarRadius = m_pilePlatformData.dPileProfileRadius - m_dCoverDistance;

            // The branch is chosen by whether SecondMainRebar is set, not by the main bar style.
            if (null != m_mainRebarData.SecondMainRebar)
            {
                // 桩基主筋分二种规格钢筋时，外圈钢筋布置半径上的间距由此2种钢筋平均直径计算布置半径
                double dLayoutDistance = Math.Max(m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter, m_mainRebarData.SecondMainRebar.rebarBarType.BarDiameter);
                // 桩基主筋的布置半径 =桩基螺旋箍的布置半径 - 桩基箍筋直径 - 主筋间距
                m_allRebarRadius.MianRebarRadius = m_allRebarRadius.HelixRebarRadius - m_helixRebarData.rebarBarType.BarDiameter * 2 - dLayoutDistance / 2;

                // 桩基拉筋的布置半径 =桩基主筋布置半径 - 主筋间距
                m_allRebarRadius.ReinforcedRebarRadius = m_allRebarRadius.MianRebarRadius - dLayoutDistance / 2;
            }
            else   
            {
                // 桩基主筋的布置半径 =桩基螺旋箍的布置半径 - 桩基箍筋直径 - 主筋间距
                m_allRebarRadius.MianRebarRadius = m_allRebarRadius.HelixRebarRadius - m_helixRebarData.rebarBarType.BarDiameter * 2 - m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter / 2;

                // 桩基拉筋的布置半径 =桩基主筋布置半径 - 主筋间距
                m_allRebarRadius.ReinforcedRebarRadius = m_allRebarRadius.MianRebarRadius - m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter / 2;            
            }
        }

        // 得到UI信息
        private bool GetUIParameter()
        {
            // The dialog is modal. All seven data objects are read only after OK, and later steps
            // use them directly, so they must be non-null at that point.
            PilePlatformForm dlg = new PilePlatformForm();
            if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog())
            {
                return false;
            }

            m_mainRebarData = dlg.GetMainRebarDate();
            m_helixRebarData = dlg.GetHelixRebarData();
            m_reinforcingRebarData = dlg.GetReinforcingRebarData();
            m_TMDWRebarData = dlg.GetTMDWRebarData();
            m_DBDWRebarData = dlg.GetDBDWRebarData();
            m_BracedRebarData = dlg.GetBracedRebarData();
            m_LocalRebarData = dlg.GetLocalRebarData();

            return true;
        }

        // 得到桩半径
        private bool GetPileProfileRadius()
        {
            // Null when the host has no point location, no solid, or no face with a single edge
            // loop along the axis.
            IList<Curve> listCurve = GetHostObjectProfile();
            if (null == listCurve)
            {
                return false;
            }

            foreach (Curve c in listCurve)
            {
                // 桩截面只能有一个圆弧
                Arc a = c as Arc;
                if (null != a)
                {
                    // The first arc found in the profile gives the radius.
                    m_pilePlatformData.dPileProfileRadius = a.Radius;
                    return true;
                }
            }

            // Reached when no edge of the section is an arc, for example on a rectangular section.
            return false;
        }

        // 得到保护层
        private void GetPileCoverDistance()
        {
            // 得到保护层
            m_dCoverDistance = CRevitMgr.GetInstance.GetCoverDistance(m_hostObject);
            SetRebarLayoytRadius();
        }

        // 创建螺旋钢筋
        private bool CreateHelixRebar()
        {            
            // An unknown helix style leaves the list empty rather than null, so no helix is made
            // and true is still returned.
            ParsingHelixRebarInfo();        // 解析螺旋钢筋
            if (null == m_listHelixRebarInfo)
            {
                return false;
            }

            RebarBarType type = m_helixRebarData.rebarBarType;      // 钢筋类型
            foreach (stHelixRebarInfo st in m_listHelixRebarInfo)
            {
                // All segments share the radius and bar type; only the lower point, height and
                // pitch differ between them.
                GeneratingSingleHelixRebar(st.m_centerPt, m_allRebarRadius.HelixRebarRadius, st.m_dHeight, st.m_dPipch, type);
            }

            return true;
        }

        // 解析 螺旋钢筋
        private void ParsingHelixRebarInfo()
        {
            // The list is kept between runs and cleared, so entries from an earlier pile are
            // dropped.
            if (null == m_listHelixRebarInfo)
            {
                m_listHelixRebarInfo = new List<stHelixRebarInfo>();
            }
            m_listHelixRebarInfo.Clear();

            XYZ pt = m_pilePlatformData.pTopPt;         // 桩顶中心点
            double dPileHeight = m_pilePlatformData.dPileHeight;   // 桩高度

            EHelixRebarStyle eStyle = m_helixRebarData.HelixRebarStyle;
            if(EHelixRebarStyle.EStyle_Unknown == eStyle)
            {
                return ;
            }

            // 桩顶部螺旋箍的高度  间距
            double dHeight = m_helixRebarData.ToporBotHeight;           
            // Each segment's centre point is its lower end; the top segment reaches from the pile
            // top down by ToporBotHeight. With the top at Z 0, ToporBotHeight 2 and MidHeight 10,
            // the lower ends are at −2, −12 and −14 for the top, middle and bottom segments.
            XYZ centerPt = new XYZ(pt.X, pt.Y, (pt.Z - dHeight));
            double dHelixRebarDistance = m_helixRebarData.ToporBotIntervel;       
            m_listHelixRebarInfo.Add(new stHelixRebarInfo(centerPt, dHeight, dHelixRebarDistance));

            // Style Two adds the middle segment and style Three adds the middle and bottom
            // segments; any other known style gives the top segment only.
            if(EHelixRebarStyle.EStyle_Two == eStyle || EHelixRebarStyle.EStyle_Three == eStyle)
            {
                // 桩中部螺旋箍的高度  间距
                dHeight = m_helixRebarData.MidHeight;
                dHelixRebarDistance = m_helixRebarData.MidIntervel;
                centerPt = new XYZ(pt.X, pt.Y, (pt.Z - m_helixRebarData.ToporBotHeight - dHeight));
                m_listHelixRebarInfo.Add(new stHelixRebarInfo(centerPt, dHeight, dHelixRebarDistance));
            }

            // The bottom segment reuses the top segment's height and pitch.
            if(EHelixRebarStyle.EStyle_Three == eStyle)
            {
                // 桩底部螺旋箍的高度  间距
                dHeight = m_helixRebarData.ToporBotHeight;            
                dHelixRebarDistance = m_helixRebarData.ToporBotIntervel;
                centerPt = new XYZ(pt.X, pt.Y, (pt.Z - m_helixRebarData.ToporBotHeight - m_helixRebarData.MidHeight - dHeight));                
                m_listHelixRebarInfo.Add(new stHelixRebarInfo(centerPt, dHeight, dHelixRebarDistance));        
            }
        }
            
        // 生成螺旋钢筋
        private Rebar GeneratingSingleHelixRebar(XYZ centerPt, double dRadius, double dHeight, double dPipch, RebarBarType type)
        {
            // Places one helix hosted on the pile, using the square around the circle as the shape
            // box. For a centre at the origin and radius 1: a is (1,0), b is (−1,0), c is (0,1)
            // and d is (0,−1). The origin is therefore (1,−1), X spans (0,2) and Y spans (−2,0),
            // which covers the square from −1 to 1. GetRebarBoxInfo builds the same box for the
            // rings.
            Rebar reabar = null;

            IList<Curve> draw = CreateCircle(dRadius, centerPt);
            XYZ a = draw[0].GetEndPoint(0);
            XYZ b = draw[0].GetEndPoint(1);
            XYZ c = draw[0].Evaluate(0.5, true);
            XYZ d = draw[1].Evaluate(0.5, true);

            // 螺旋箍起始点
            XYZ rvtOrg = a + (d - c) / 2.0;
            XYZ rvtX = c - d;
            XYZ rvtY = b - a;

            // 创建螺旋钢筋
            reabar = Rebar.CreateFromRebarShape(m_rvtDoc, m_HelixShape, type, m_hostObject, rvtOrg, rvtX, rvtY);
            // The box call fixes the plan size, and its 10.0 depth is replaced at once by the
            // segment height. Pitch sets the rise per turn, and one finishing turn is added at
            // each end.
            reabar.ScaleToBoxFor3D(rvtOrg, rvtX, rvtY, 10.0);
            reabar.Height = dHeight;
            reabar.Pitch = dPipch;
            reabar.BaseFinishingTurns = 1;
            reabar.TopFinishingTurns = 1;

            // 将创建的钢筋加入到m_allRebars中
            if (null != reabar)
            {
                m_allRebars.Add(reabar);
            }

            return reabar;
        }

        // 创建主筋
        private bool CreateMainRebar()
        {
            // Main bars are placed on a circle at the main radius around the top centre point.
            // Each point is a bar's top end, and the bar runs down from there.
            bool bRes = true;

            m_listMianBarId = new List<ElementId>();            // 用于钢筋成组

            // 计算桩的截面;
            IList<Curve> pileTopCircle = CreateCircle(m_allRebarRadius.MianRebarRadius, m_pilePlatformData.pTopPt);  // 桩头中心点   计算主筋采用桩头中心点
            
            // Any layout style other than by number is treated as layout by spacing.
            ERebarLayoutType eMainRebarLayoutType = this.m_mainRebarData.LayoutStyle;   // 钢筋布置形式
            if (ERebarLayoutType.ELayoutType_Number == eMainRebarLayoutType)
            {
                bRes = GeneratingMainRebarWithNumber(pileTopCircle);
            }
            else
            {
                bRes = GeneratingMainRebarWithInterval(pileTopCircle);
            }

            // 转成组
            if (bRes)
            {
                // Grouping runs only when the layout method returns true, and both layout methods
                // return true whenever they finish.
                CRevitCreation.LBNewGroup(m_listMianBarId);
                m_listMianBarId.Clear();
            }

            return bRes;
        }

        // 按照数量布置桩头主筋
        private bool GeneratingMainRebarWithNumber(IList<Curve> pileTopCircle)
        {
            // LayoutValue is the bar count here, stored as a double; its parity decides how the
            // points are spread.
            double dMainRebarNum = m_mainRebarData.LayoutValue;   // 钢筋数量
            EZJStyle eMainRebarType = m_mainRebarData.EMainRebarType;   // 主筋类型
            SingleMainRebarInfo firstMainRebar = m_mainRebarData.FirstMainRebar;               // 第一规格钢筋
            SingleMainRebarInfo secondMainRebar = null;                        // 第二规格钢筋
            SingleMainRebarInfo thirdMainRebar = null;                        // 第三规格钢筋
            double dMainRebarInterval = 0.0;                            //用于计算第三根钢筋的偏移值
            Transform trans2 = null;
            Transform trans3 = null;

            // 计算之前处理下第二根或第三根钢筋
            if (EZJStyle.E_ZJStyleFirst != eMainRebarType)          // 桩基配筋方式为【Ⅰ】式，点选此列；
            {
                // For styles Two and Three, a second bar sits beside each first bar. It is turned
                // about the pile axis so that the chord between the two centres equals the mean of
                // both diameters. A chord c at radius R needs a turn of 2·asin(c/2R). With
                // diameters 0.10 and 0.08, c is 0.09, so at R 1 dAngle is about 0.0450 and the
                // turn about 0.0900.
                secondMainRebar = m_mainRebarData.SecondMainRebar;
                double dOffset = (firstMainRebar.rebarBarType.BarDiameter + secondMainRebar.rebarBarType.BarDiameter) / 2;

                // 桩基配筋方式为【Ⅱ】式时，伸入外圈的长度与内圈长度相同；
                double dAngle = Math.Asin(dOffset / 2 / m_allRebarRadius.MianRebarRadius);
                trans2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, 2 * dAngle, m_pilePlatformData.pTopPt);

                if(EZJStyle.E_ZJStyleThird == eMainRebarType)
                {
                    // 桩基配筋方式为【Ⅲ】式时，三种属性长度都不同； 
                    thirdMainRebar = m_mainRebarData.ThirdMainRebar;
                    // The third bar is turned by half that angle, which lands it between the first
                    // two. It is then moved toward the axis by half the larger of the first two
                    // diameters, plus half its own diameter, plus the tie bar diameter.
                    trans3 = Transform.CreateRotationAtPoint(XYZ.BasisZ, dAngle, m_pilePlatformData.pTopPt);

                    dMainRebarInterval = (Math.Max(m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter, m_mainRebarData.SecondMainRebar.rebarBarType.BarDiameter) / 2+ thirdMainRebar.rebarBarType.BarDiameter/2+m_reinforcingRebarData.reberBarType.BarDiameter);
                }
            }

            // 正柱体
            if (0.0 == dMainRebarNum % 2)
            {
                XYZ startPt1 = null;
                XYZ startPt2 = null;

                // With an even count n, each half arc is sampled at i/(n/2) for i below n/2, and
                // taking points from both halves gives n evenly spaced points. For n = 6 the
                // angles are 0°, 60° and 120° on the first half and 180°, 240° and 300° on the
                // second.
                int iRadioNum = (int)(dMainRebarNum/2);
                double dRadio = 1.0 / iRadioNum;
                for (int i = 0; i < iRadioNum; i++)
                {
                    startPt1 = pileTopCircle[0].Evaluate(dRadio * i, true);
                    GeneratingSingleMainRebar(ref firstMainRebar, startPt1);
                    startPt2 = pileTopCircle[1].Evaluate(dRadio * i, true);
                    GeneratingSingleMainRebar(ref firstMainRebar, startPt2);

                    if (EZJStyle.E_ZJStyleFirst != eMainRebarType)
                    {
                        // 处理其他的钢筋
                        XYZ startSecondPt = trans2.OfPoint(startPt1);
                        GeneratingSingleMainRebar(ref secondMainRebar, startSecondPt);
                        startSecondPt = trans2.OfPoint(startPt2);
                        GeneratingSingleMainRebar(ref secondMainRebar, startSecondPt);

                        if (EZJStyle.E_ZJStyleThird == eMainRebarType)
                        {
                            // 处理其他的钢筋
                            startSecondPt = trans3.OfPoint(startPt1);
                            // Direction from the turned point toward the top centre point. Both
                            // points lie at the same height, so the shift is horizontal and
                            // inward.
                            XYZ normal = (m_pilePlatformData.pTopPt - startSecondPt).Normalize();
                            startSecondPt = startSecondPt + normal * dMainRebarInterval;

                            GeneratingSingleMainRebar(ref thirdMainRebar, startSecondPt);
                            startSecondPt = trans3.OfPoint(startPt2);
                            normal = (m_pilePlatformData.pTopPt - startSecondPt).Normalize();
                            startSecondPt = startSecondPt + normal * dMainRebarInterval;
                            GeneratingSingleMainRebar(ref thirdMainRebar, startSecondPt);
                        }
                    }
                }
            }
            else
            {
                // 单数根主筋时；
                // 计算所有钢筋sharp所在点 注：所有点参照桩头中心点
                double dRadio = 1.0 / dMainRebarNum;                 
                // For an odd count n, point i lies on half i % 2 at parameter i/n. This maps even
                // i to the angle 180i/n and odd i to 180 + 180i/n. For n = 5 the points fall at
                // 0°, 216°, 72°, 288° and 144°, which are five evenly spaced angles.
                for (int i = 0; i < (int)m_mainRebarData.LayoutValue; i++)
                {
                    XYZ startPt2 = null;
                    XYZ startPt3 = null;
                    XYZ startPt4 = null;

                    startPt2 = pileTopCircle[i % 2].Evaluate(dRadio * i, true);
                    GeneratingSingleMainRebar(ref firstMainRebar, startPt2);
                    if (EZJStyle.E_ZJStyleFirst != eMainRebarType)
                    {
                        // 处理其他的钢筋
                        startPt3 = trans2.OfPoint(startPt2);
                        GeneratingSingleMainRebar(ref secondMainRebar, startPt3);

                        if (EZJStyle.E_ZJStyleThird == eMainRebarType)
                        {
                            // 处理其他的钢筋
                            startPt4 = trans3.OfPoint(startPt2);
                            XYZ normal = (m_pilePlatformData.pTopPt - startPt4).Normalize();
                            startPt4 = startPt4 + normal * dMainRebarInterval;

                            GeneratingSingleMainRebar(ref thirdMainRebar, startPt4);
                        }
                    }
                }
            }

            return true;
        }

        // 按照等间距布置桩头主筋
        private bool GeneratingMainRebarWithInterval(IList<Curve> pileTopCircle)
        {
            // LayoutValue is the spacing here, and the points come from CommonTools.GetDivededPts
            // applied to both half arcs.
            double dMainRebarInternal = m_mainRebarData.LayoutValue;        // 主筋间距
            EZJStyle eMainRebarType = m_mainRebarData.EMainRebarType;   // 主筋类型

            IList<XYZ> mainRebarPts = CommonTools.GetDivededPts(pileTopCircle, dMainRebarInternal, false, 0.0, 0.0);
            SingleMainRebarInfo firstMainRebar = m_mainRebarData.FirstMainRebar;               // 第一规格钢筋
            SingleMainRebarInfo secondMainRebar = null;                        // 第二规格钢筋
            SingleMainRebarInfo thirdMainRebar = null;                         // 第三规格钢筋
            double dMainRebarInterval = 0.0;                            //用于计算第三根钢筋的偏移值
            foreach (XYZ pt in mainRebarPts)
            {
                // 钢筋布置方向上 向内延伸
                GeneratingSingleMainRebar(ref firstMainRebar, pt);

                // The second and third bar positions use the same offsets as the count layout,
                // recomputed for each point from the same diameters and radius.
                if (EZJStyle.E_ZJStyleFirst != eMainRebarType)          // 桩基配筋方式为【Ⅰ】式，点选此列；
                {
                    // 钢筋布置方向上 向外圈延伸 第二根钢筋
                    secondMainRebar = m_mainRebarData.SecondMainRebar;
                    double dOffset = (firstMainRebar.rebarBarType.BarDiameter + secondMainRebar.rebarBarType.BarDiameter) / 2;

                    // 桩基配筋方式为【Ⅱ】式时，伸入外圈的长度与内圈长度相同；
                    double dAngle = Math.Asin(dOffset / 2 / m_allRebarRadius.MianRebarRadius);
                    Transform trans2 = Transform.CreateRotationAtPoint(XYZ.BasisZ, 2 * dAngle, m_pilePlatformData.pTopPt);
                    XYZ startPt2 = trans2.OfPoint(pt);
                    GeneratingSingleMainRebar(ref secondMainRebar, startPt2);

                    if (EZJStyle.E_ZJStyleThird == eMainRebarType)
                    {
                        // 钢筋布置方向上  向外圈延伸 第三根钢筋  // 桩基配筋方式为【Ⅲ】式时，三种属性长度都不同；
                        thirdMainRebar = m_mainRebarData.ThirdMainRebar;
                        dMainRebarInterval = Math.Max(m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter, m_mainRebarData.SecondMainRebar.rebarBarType.BarDiameter)/2 + thirdMainRebar.rebarBarType.BarDiameter / 2 + m_reinforcingRebarData.reberBarType.BarDiameter;
                        Transform trans3 = Transform.CreateRotationAtPoint(XYZ.BasisZ, dAngle, m_pilePlatformData.pTopPt);              
                        XYZ startPt3 = trans3.OfPoint(pt);

                        XYZ normal = (m_pilePlatformData.pTopPt - startPt3).Normalize();
                        startPt3 = startPt3 + normal * dMainRebarInterval;

                        GeneratingSingleMainRebar(ref thirdMainRebar, startPt3);
                    }
                }
            }

            return true;
        }
        
        // 生成单个钢筋
        private bool GeneratingSingleMainRebar(ref SingleMainRebarInfo mainnRebar, XYZ pileTopPt)
        {
            // 得到单根钢筋的点的集合
            List<XYZ> mainRebarPts = GetSingleMainRebarPoints(mainnRebar, pileTopPt);
            if (mainRebarPts.Count < 1)
            {
                return false;
            }

            // 生成钢筋
            Rebar rebar = GeneratingSingleMainRebarByPoints(mainRebarPts, mainnRebar.rebarBarType);
            // A created bar is recorded in two places: the display list and the main bar group
            // list.
            if (null != rebar)
            {
                // 将创建的钢筋加入到m_allRebars中
                m_allRebars.Add(rebar);
                m_listMianBarId.Add(rebar.Id);
                return true;
            }
            else
            {
                return false;
            }
        }

        // 生成单根主筋 ---通过 sharp所在点
        private Rebar GeneratingSingleMainRebarByPoints(List<XYZ> pts, RebarBarType type)
        {
            // Builds a chain of lines through the two to four points and creates a standard bar
            // with right and left hook orientations. Two points give a straight vertical bar,
            // whose plane normal is the bar direction crossed with the Y axis; for a drop of
            // (0,0,−L) this gives (L,0,0), so the normal is X. With three or four points, the
            // normal is the cross product of the first two segments, which lie in the vertical
            // plane through the pile axis. Any other count returns null.
            Rebar rebar = null;

            XYZ pt1 = null;
            XYZ pt2 = null;
            XYZ pt3 = null;
            XYZ pt4 = null;

            Line l1 = null;
            Line l2 = null;
            Line l3 = null;

            IList<Curve> curveArray = null;

            // 生成单根钢筋
            if (2 == pts.Count)
            {
                pt1 = pts[0];     // 第一个点
                pt2 = pts[1];     // 第二个点 -直的

                curveArray = new List<Curve>();
                l1 = Line.CreateBound(pt1, pt2);                  // 钢筋采用线绘制 
                curveArray.Add(l1);

                XYZ vector1 = new XYZ(pt2.X - pt1.X, pt2.Y - pt1.Y, pt2.Z - pt1.Z);
                XYZ y = XYZ.BasisY;

                XYZ normal = vector1.CrossProduct(y).Normalize();
                rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(), RebarStyle.Standard, type,
                                                                                null, null, m_hostObject,
                                                                                normal, curveArray,
                                                                                RebarHookOrientation.Right, RebarHookOrientation.Left,
                                                                                true, true);
                // Each main bar is pinned after it is created.
                rebar.Pinned = true;
                return rebar;
            }

            if (3 == pts.Count)
            {
                pt1 = pts[0];     // 第一个点
                pt2 = pts[1];     // 第二个点 -直的
                pt3 = pts[2];     // 第二个点 -直的

                curveArray = new List<Curve>();
                l1 = Line.CreateBound(pt1, pt2);                  // 钢筋采用线绘制 
                l2 = Line.CreateBound(pt2, pt3);                  // 钢筋采用线绘制     
                curveArray.Add(l1);
                curveArray.Add(l2);

                XYZ vector1 = new XYZ(pt2.X - pt1.X, pt2.Y - pt1.Y, pt2.Z - pt1.Z);
                XYZ vector2 = new XYZ(pt3.X - pt2.X, pt3.Y - pt2.Y, pt3.Z - pt2.Z);

                XYZ normal = vector1.CrossProduct(vector2).Normalize();
                rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(), RebarStyle.Standard, type,
                                                                                null, null, m_hostObject,
                                                                                normal, curveArray,
                                                                                RebarHookOrientation.Right, RebarHookOrientation.Left,
                                                                                true, true);
                rebar.Pinned = true;
                return rebar;
            }

            if (4 == pts.Count)
            {
                pt1 = pts[0];     // 第一个点
                pt2 = pts[1];     // 第二个点 -直的
                pt3 = pts[2];     // 第二个点 -直的
                pt4 = pts[3];     // 第二个点 -直的

                curveArray = new List<Curve>();
                l1 = Line.CreateBound(pt1, pt2);                  // 钢筋采用线绘制 
                l2 = Line.CreateBound(pt2, pt3);                  // 钢筋采用线绘制     
                l3 = Line.CreateBound(pt3, pt4);                  // 钢筋采用线绘制   
                curveArray.Add(l1);
                curveArray.Add(l2);
                curveArray.Add(l3);

                XYZ vector1 = new XYZ(pt2.X - pt1.X, pt2.Y - pt1.Y, pt2.Z - pt1.Z);
                XYZ vector2 = new XYZ(pt3.X - pt2.X, pt3.Y - pt2.Y, pt3.Z - pt2.Z);

                XYZ normal = vector1.CrossProduct(vector2).Normalize();
                rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(), RebarStyle.Standard, type,
                                                                                null, null, m_hostObject,
                                                                                normal, curveArray,
                                                                                RebarHookOrientation.Right, RebarHookOrientation.Left,
                                                                                true, true);
                rebar.Pinned = true;
                return rebar;
            }

            return null;        // 暂时不支持
        }

        // 得到单个钢筋的布置点
        // 这些点中均是以桩头中心点为基准进行计算的
        private List<XYZ> GetSingleMainRebarPoints(SingleMainRebarInfo mainRebarInfo, XYZ pileTopPt)
        {
            // Points run from top to bottom: the optional top bend end, the given top point, the
            // bottom end and the optional bottom bend end. That gives two to four points, which
            // are the counts GeneratingSingleMainRebarByPoints handles.
            List<XYZ> listPts = new List<XYZ>();        // 绘制钢筋形状的点

            // 各处理点均是基于桩头中心点的
            XYZ orientation = m_pilePlatformData.pTopPt - pileTopPt;
            orientation = orientation.Normalize();

            // 弯起长度
            if(m_mainRebarData.TopLength > Double.Epsilon || m_mainRebarData.TopLevelLength > Double.Epsilon)
            {
                // The top bend uses the shared TopLength and TopLevelLength for every bar size.
                // With TopLength 0.5 and TopLevelLength 0.3, the point lies 0.5 above the top
                // point and 0.3 further from the axis.
                XYZ pt = new XYZ(pileTopPt.X, pileTopPt.Y, pileTopPt.Z + m_mainRebarData.TopLength);
                pt = pt - orientation*m_mainRebarData.TopLevelLength;
                listPts.Add(pt);
            }       

            // 头部钢筋布置点
            listPts.Add(pileTopPt);

            // 钢筋底部插入点
            XYZ bottomPt = new XYZ(pileTopPt.X, pileTopPt.Y, pileTopPt.Z - (mainRebarInfo.RebarLength));
            // The bottom end lies RebarLength below the top point, and each bar size has its own
            // length.
            listPts.Add(bottomPt);                  // 在已知桩Z值的基础上，减小钢筋长度的到钢筋Z值坐标；

            // 弯起长度
            if(mainRebarInfo.BotLength > Double.Epsilon)
            {
                // 底层弯起长度
                XYZ pt = new XYZ(bottomPt.X, bottomPt.Y, bottomPt.Z - (mainRebarInfo.BotLength));
                // The bottom bend goes BotLength lower and BotLevelLength toward the axis, using
                // this bar size's own values.
                pt = pt + orientation * (mainRebarInfo.BotLevelLength);
                listPts.Add(pt);
            }
            return listPts;
        }

        // 创建其他钢筋
        private bool CreateOtherRebar()
        {
            // 创建拉筋
            CreateReinforcedRebar();

            // 构建顶部环形钢筋(TMDW_)
            CreatePlatformFixedRebar();

            // 抱箍钢筋
            CreateBendingFixedRebar();

            // 斜筋
            CreateBracedRebar();

            // 局部钢筋
            CreateLocalRebar();

            // Returns true whatever the five steps above produced. They run in the order shown,
            // and each adds its bars to the shared list.
            return true;
        }

        // 创建拉筋
        private void CreateReinforcedRebar()
        {
            // Places one tie ring at the tie radius and arrays it by the tie spacing. The ring
            // sits at the top centre minus (longest main bar length − spacing), and the same
            // distance is used as the array span. For length 10 and spacing 2, the ring is at Z −
            // 8 and floor(8/2) + 1 = 5 rings are laid out 2 apart.
            IList<Curve> centerCircle = null;

            XYZ pt = m_pilePlatformData.pTopPt;                 // 桩顶中心点
            double r = m_allRebarRadius.ReinforcedRebarRadius;              // 半径
            
            double dRebarHeight = GetMainRebarHeight();         // 主筋高度
            double dDistance = dRebarHeight - m_reinforcingRebarData.DistriuteSpacing;          // 下移 (dRebarHeight - DistriuteSpacing)

            XYZ orignPt = new XYZ(pt.X, pt.Y, (pt.Z - dDistance));
            centerCircle = CreateCircle(r, orignPt);

            GeneratingUniformRebarFromShape(centerCircle, dDistance, m_reinforcingRebarData);
        }

        // 构建顶部环形钢筋(TMDW_)
        private void CreatePlatformFixedRebar()
        {
            // Rings above the top are made only when both the top bend height and the top bend
            // horizontal length are positive.
            if(m_mainRebarData.TopLevelLength < Double.Epsilon || m_mainRebarData.TopLength < Double.Epsilon)     // 桩顶直段长度、桩顶弯折长度
            {
                return;
            }

            XYZ pt = m_pilePlatformData.pTopPt;                             // 桩基顶部中心点
            double slope = m_mainRebarData.TopLevelLength / m_mainRebarData.TopLength;    // 直段长度和弯折长度的比值，即坡度
            double mainRebarTopLength = m_mainRebarData.TopLength;                             // 主筋顶部弯起长度
            // The ring radius starts from the helix radius and is adjusted by the ring bar
            // diameter minus the helix bar diameter.
            double r = m_allRebarRadius.HelixRebarRadius + m_TMDWRebarData.reberBarType.BarDiameter - m_helixRebarData.rebarBarType.BarDiameter;   // 环形顶面钢筋的所在圆的半径

            // 创建和构件布置相关的环形圆柱
            List<IList<Curve>> circleList = new List<IList<Curve>>();
            // One ring is made per spacing step, from one step above the top up to the top bend
            // height. Each step widens the radius by slope × spacing, following the outward bend
            // of the main bars. With TopLength 1.0, TopLevelLength 0.5 and spacing 0.25, four
            // rings sit at +0.25 to +1.0 with radii r + 0.125 to r + 0.5.
            int iCircleNum = (int)(mainRebarTopLength / m_TMDWRebarData.DistriuteSpacing + 1e-9);
            double dSpacingOffset = slope * m_TMDWRebarData.DistriuteSpacing;
            double dOriginZOffset = m_TMDWRebarData.DistriuteSpacing;

            for (int i = 1; i <= iCircleNum; i++)
            {
                double rTemp = r + i * dSpacingOffset;
                XYZ orignPt = new XYZ(pt.X, pt.Y, pt.Z + dOriginZOffset * i);
                // 画圆
                IList<Curve> centerCircle = CreateCircle(rTemp, orignPt);
                if (null != centerCircle)
                {
                    circleList.Add(centerCircle);                     
                }
            }

            foreach (IList<Curve> circle in circleList)
            {
                // Each ring is a single bar, because a height of 0 gives no array.
                GeneratingUniformRebarFromShape(circle, 0, m_TMDWRebarData);
            }                  
        }

        // 抱箍钢筋
        private void CreateBendingFixedRebar()
        {
            // Nothing is made unless at least one main bar size has both bottom bend values
            // positive; the steepest such bend sets the height and horizontal length.
            Double dbendHeight = 0.0;
            Double dbendLevelLen = 0.0;             // 主筋底部弯起高度和长度
            if (GetBotBlendLength(ref dbendHeight, ref dbendLevelLen))
            {
                double slope = dbendLevelLen / dbendHeight;             // 弯起点中线坡度

                //弯起点中线坐标
                XYZ pt = m_pilePlatformData.pTopPt;
                double dMainRebarHeight = GetMainRebarHeight();
                // Rings start below the bottom end of the longest main bar and move down one
                // spacing per ring.
                XYZ orginPt = new XYZ(pt.X, pt.Y, (pt.Z - dMainRebarHeight));

                //圆半径
                double r = m_allRebarRadius.HelixRebarRadius + m_DBDWRebarData.reberBarType.BarDiameter*2;

                //创建和构件布置相关的环形圆柱
                List<IList<Curve>> circleList = new List<IList<Curve>>();
                // 加容差再取整：英尺长度之商可略小于整数（如600/200得2.999...），其余计数同此
                int iCircleNum = (int)(dbendHeight / m_DBDWRebarData.DistriuteSpacing + 1e-9);
                double dSpacingOffset = slope * m_DBDWRebarData.DistriuteSpacing;
                double dOriginZOffset = m_DBDWRebarData.DistriuteSpacing;
                for (int i = 1; i <= iCircleNum; i++)
                {
                    // Here the radius shrinks by slope × spacing per ring, following the inward
                    // bottom bend of the main bars. With height 0.6, horizontal length 0.3 and
                    // spacing 0.2, three rings at −0.2, −0.4 and −0.6 get radii r − 0.1, r − 0.2
                    // and r − 0.3.
                    double rTemp = r - i * dSpacingOffset;

                    XYZ pt1 = new XYZ(orginPt.X,
                                orginPt.Y,
                                orginPt.Z - dOriginZOffset * i);

                    // 画圆
                    IList<Curve> centerCircle = CreateCircle(rTemp, pt1);
                    if (null != centerCircle)
                    {
                        circleList.Add(centerCircle);
                    }
                }
                foreach (IList<Curve> circle in circleList)
                {
                    GeneratingUniformRebarFromShape(circle, 0, m_DBDWRebarData);
                }                  
            }
        }

        // 斜筋
        private bool CreateBracedRebar()
        {
            // Makes three straight bars that form a triangle inside the tie ring, each arrayed
            // along the pile.
            IList<Curve> centerCircle = null;

            XYZ pt = m_pilePlatformData.pTopPt;                 // 桩顶中心点
            // The radius is the tie radius less one tie bar diameter.
            double r = m_allRebarRadius.ReinforcedRebarRadius - m_reinforcingRebarData.reberBarType.BarDiameter;
            double dRebarHeight = GetMainRebarHeight();         // 主筋高度
            double dDistance = dRebarHeight - m_BracedRebarData.DistriuteSpacing;          // 下移 (dRebarHeight - DistriuteSpacing)

            XYZ orignPt = new XYZ(pt.X, pt.Y, (pt.Z - dDistance));
            centerCircle = CreateCircle(r, orignPt);

            if (null == centerCircle)
            {
                return false;
            }

            // 绘制等边三角形
            List<XYZ> recPts = new List<XYZ>();
            // The corners sit at parameter 0 of the first half (angle 0°), 0.666666 of the first
            // half (about 120°) and 0.333334 of the second half (about 240°), so the three sides
            // are nearly equal.
            recPts.Add(centerCircle[0].GetEndPoint(0));
            recPts.Add(centerCircle[0].Evaluate(0.666666, true));
            recPts.Add(centerCircle[1].Evaluate(0.333334, true));

            // Z is the normal for every side, so each bar lies in a horizontal plane.
            XYZ dir = new XYZ(0, 0, 1);
            for (int i = 0; i < 3; i++)
            {
                Rebar rebar = null;
                XYZ orgPt = recPts[i];
                XYZ orgPt1 = recPts[(i + 1) % 3];

                // 钢筋由线组成 实则由曲线组成   
                List<Curve> curveArray = new List<Curve>();
                curveArray.Add(Line.CreateBound(orgPt, orgPt1));

                // 创建钢筋
                rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(), RebarStyle.Standard, m_BracedRebarData.reberBarType,
                                                                                null, null, m_hostObject,
                                                                                dir, curveArray,
                                                                                RebarHookOrientation.Right, RebarHookOrientation.Left,
                                                                                true, true);
                if (null != rebar)
                {
                    m_allRebars.Add(rebar);
                }
     
                // 计算间距分布数量
                int iLayout = (int)(dDistance / m_BracedRebarData.DistriuteSpacing + 1e-9);
                if (null != rebar && iLayout > 0)
                {
                    rebar.SetLayoutAsNumberWithSpacing(iLayout + 1, m_BracedRebarData.DistriuteSpacing, true, true, true);
                }
            }
   
            return true;
        }

        // 局部钢筋
        private bool CreateLocalRebar()
        {
            // DistributingValue is read as spacing, then "@", then count. Text without "@" makes
            // no bars and returns false.
            string rebarData = m_LocalRebarData.DistributingValue;
           
            // 暂时只考虑@的形式  
            int iFlagPos = rebarData.LastIndexOf("@");           
            if (-1 == iFlagPos)
            {
                return false;
            }

            // 主筋高度
            double dRebarHeight = GetMainRebarHeight();
            IList<Curve> centerCircle = null;

            XYZ pt = m_pilePlatformData.pTopPt;                 // 桩顶中心点           

            // The text after the last "@" is the point count, and the text before it is the
            // spacing. Both are parsed with Convert, which throws on text that is not a number.
            // The spacing is converted from millimetres to feet.
            int iPointNum = Convert.ToInt16(rebarData.Substring(iFlagPos + 1));                 // 单数点或者是双数点       
            double dSpacing = Convert.ToDouble(rebarData.Substring(0, iFlagPos)) * CCommonFunc.sc_fMMToFeet;
            // The bars start at the top centre minus (longest main bar length − spacing) and
            // repeat upward by the spacing.
            double dDistance = dRebarHeight - dSpacing;          // 下移

            XYZ orignPt = new XYZ(pt.X, pt.Y, (pt.Z - dDistance));
            // Points are taken on a circle at the helix radius. The same even and odd rules as the
            // main-bar count layout are used, so the points are evenly spaced around the circle,
            // and the arc index picks a half of the circle.
            centerCircle = CreateCircle(m_allRebarRadius.HelixRebarRadius, orignPt);

            XYZ centerPt = null;
            if (0 == iPointNum % 2)
            {
                //双数根主筋时；
                int iRadioNum = iPointNum / 2;
                double dRadio = 1.0 / iRadioNum;
                for (int i = 0; i < iRadioNum; i++)
                {
                    // 双数点 一般放在外圈;
                    centerPt = centerCircle[0].Evaluate(dRadio * i, true);
                    GeneratingBunchLocalRebar(centerPt, orignPt, dDistance, dSpacing);

                    // 双数点 一般放在外圈;
                    centerPt = centerCircle[1].Evaluate(dRadio * i, true);
                    GeneratingBunchLocalRebar(centerPt, orignPt, dDistance, dSpacing);
                }
            }
            else
            {
                // 单数根主筋时；
                // 计算所有钢筋sharp所在点 注：所有点参照桩头中心点
                double dRadio = 1.0 / iPointNum;
                for (int i = 0; i < iPointNum; i++)
                {
                    if (0 == i % 2)
                    {
                        // 偶数点 一般放在外圈;
                        centerPt = centerCircle[0].Evaluate(dRadio * i, true);
                        GeneratingBunchLocalRebar(centerPt, orignPt, dDistance, dSpacing); 
                    }
                    else
                    {
                        // 奇数点 一般放在里圈;
                        centerPt = centerCircle[1].Evaluate(dRadio * i, true);
                        GeneratingBunchLocalRebar(centerPt, orignPt, dDistance, dSpacing);   
                    }
                }
            }
     
            return true;
        }

        /// <summary>
        /// pt is a point on the circle and centerPt is the circle centre at the same height.
        /// floor(height/spacing) + 1 bars are made, each one spacing above the last. Each bar is a
        /// five-segment chain in the vertical plane through the axis and pt, centred vertically on
        /// pt. The chain runs: straight A, a slope of length B with horizontal offset F outward,
        /// straight C, a slope of length D back to pt's vertical line, then straight E.
        /// </summary>
        private void GeneratingBunchLocalRebar( XYZ pt, XYZ centerPt, double dHeight, double dSpacing)
        {
            int iNum = (int)(dHeight / dSpacing + 1e-9);
            for (int i = 0; i <= iNum; i++)
            {
                Rebar rebar = null;
                XYZ pt1 = new XYZ(centerPt.X, centerPt.Y, (centerPt.Z + dSpacing * i));
                XYZ pt2 = new XYZ(pt.X, pt.Y, (pt.Z + dSpacing * i));

                // 钢筋由线组成 实则由曲线组成   
                List<Curve> curveArray = new List<Curve>();                
                XYZ dir = (pt1 - pt2).Normalize();

                // Vertical parts of the two slopes, worked out from each slope's length and the
                // horizontal offset F; Math.Sqrt gives NaN when B or D is less than F. DC is the
                // total height of the chain. For A 1, B 5, F 3, C 2, D 5 and E 1, both vertical
                // parts are 4 and DC is 12.
                double dParemeterDCB = Math.Sqrt( Math.Pow(m_LocalRebarData.ParameterB,2) - Math.Pow(m_LocalRebarData.ParameterF,2));
                double dParemeterDCD = Math.Sqrt(Math.Pow(m_LocalRebarData.ParameterD, 2) -Math.Pow(m_LocalRebarData.ParameterF, 2)); 
                double dParemeterDC = dParemeterDCB + dParemeterDCD + m_LocalRebarData.ParameterA + m_LocalRebarData.ParameterC + m_LocalRebarData.ParameterE;

                // 首先画A直段
                XYZ p1 = new XYZ(pt2.X, pt2.Y, (pt2.Z + dParemeterDC / 2));
                XYZ p2 = new XYZ(p1.X, p1.Y, (p1.Z - m_LocalRebarData.ParameterA));
                curveArray.Add(Line.CreateBound(p1, p2));

                // 弯折1
                XYZ p3 = (new XYZ(p2.X, p2.Y, (p2.Z - dParemeterDCB))) - dir * m_LocalRebarData.ParameterF;
                curveArray.Add(Line.CreateBound(p2, p3));

                // 画C直段
                XYZ p4 = new XYZ(p3.X, p3.Y, (p3.Z - m_LocalRebarData.ParameterC));
                curveArray.Add(Line.CreateBound(p3, p4));

                // 弯折2               
                XYZ p5 = new XYZ(pt2.X, pt2.Y, (pt2.Z - dParemeterDC / 2));
                XYZ p6 = new XYZ(p5.X, p5.Y, (p5.Z + m_LocalRebarData.ParameterE));
                // The drop from p4 to p6 equals the D slope's vertical part, because p6 is E above
                // the bottom end p5, which lies DC/2 below pt.
                curveArray.Add(Line.CreateBound(p4, p6));
                curveArray.Add(Line.CreateBound(p6, p5));

                XYZ orientation = XYZ.BasisZ;
                // Z crossed with the inward direction is horizontal and perpendicular to the plane
                // of the bar.
                XYZ normal = orientation.CrossProduct(dir).Normalize();
                rebar = Rebar.CreateFromCurves(CRevitMgr.GetInstance.GetRvtDoc(), RebarStyle.Standard, m_LocalRebarData.rebarBarType,
                                                                                null, null, m_hostObject,
                                                                                normal, curveArray,
                                                                                RebarHookOrientation.Right, RebarHookOrientation.Left,
                                                                                true, true);

                if (null == rebar)
                {
                    // A bar that fails to be created is skipped, and the remaining heights are
                    // still tried.
                    continue;
                }
                m_allRebars.Add(rebar);
            }
        }

        // 生成不等距的钢筋
        private bool GeneratingNonUniformFixedRebar(double dAngle, double dHeight, double dRadius, XYZ startPt, CommonRebarData rebarData)
        {
            // Makes rings along a cone tilted dAngle from vertical. Ring i lies
            // i·spacing·cos(dAngle) below startPt, with its radius reduced by
            // i·spacing·sin(dAngle). floor(dHeight/spacing) + 1 rings are made, the first at
            // startPt itself. For dAngle 0 the radius stays fixed.
            List<IList<Curve>> circleList = new List<IList<Curve>>();
            int iCircleNum = (int)(dHeight / rebarData.DistriuteSpacing);
            double dSpacingOffset = Math.Sin(dAngle) * rebarData.DistriuteSpacing;
            double dOriginZOffset = Math.Cos(dAngle) * rebarData.DistriuteSpacing;

            for (int i = 0; i <= iCircleNum; i++)
            {
                // 半径
                double rTemp = dRadius - i * dSpacingOffset;

                XYZ pt1 = new XYZ(startPt.X,
                            startPt.Y,
                            startPt.Z - dOriginZOffset * i);

                // 画圆
                IList<Curve> centerCircle = CreateCircle(rTemp, pt1);
                if (null != centerCircle)
                {
                    circleList.Add(centerCircle);
                }
            }

            foreach (IList<Curve> circle in circleList)
            {
                GeneratingUniformRebarFromShape(circle, 0, rebarData);
            }

            return true;
        }

        // 生成规则钢筋  
        /// circle:布置Shape
        /// dHeight  钢筋总高度
        /// rebarData  钢筋数据
        private bool GeneratingUniformRebarFromShape(IList<Curve> circle, double dHeight, CommonRebarData rebarData)
        {
            // Creates one bar of the stirrup shape in the square box around the circle, sets its
            // parameter A, and arrays it when dHeight covers at least one spacing. Returns false
            // for a null circle or when creation returns null.
            if (null == circle)
            {
                return false;
            }

            Rebar rebar = null;
            RebarRectBox rebarBox = GetRebarBoxInfo(circle);            // 得到钢筋box
            rebar = Rebar.CreateFromRebarShape(m_rvtDoc, m_JQGJShape, rebarData.reberBarType, m_hostObject, rebarBox.OriginPt, rebarBox.XVec, rebarBox.YVec);
            if (null == rebar)
            {
                return false;
            }
            rebar.ScaleToBox(rebarBox.OriginPt, rebarBox.XVec, rebarBox.YVec);          // 按照包围盒进行钢筋调整

            //设置钢筋参数
            SetDaJieLength(rebar, rebarData);

            // 阵列(dHeight/DistriuteSpacingOffset)
            int iLayout = (int)(dHeight / rebarData.DistriuteSpacing + 1e-9);
            // With dHeight 0 the layout is left as created, which gives a single ring.
            if (iLayout > 0)
            {
                rebar.SetLayoutAsNumberWithSpacing(iLayout + 1, rebarData.DistriuteSpacing, true, true, true);   
            }
            
            m_allRebars.Add(rebar);

            return true;
        }

        // 得到桩的包围盒信息
        private RebarRectBox GetRebarBoxInfo(IList<Curve> circle)
        {
            // 桩头Circle由2个圆构成
            if (2 != circle.Count)
            {
                return null;
            }

            // 得到相关点的坐标
            XYZ a = circle[0].GetEndPoint(0);
            XYZ b = circle[0].GetEndPoint(1);
            XYZ c = circle[0].Evaluate(0.5, true);
            XYZ d = circle[1].Evaluate(0.5, true);
            return new RebarRectBox()
            {
                OriginPt = a + (d - c) / 2.0,
                XVec = c - d,
                YVec = b - a                
            };
        }

        // 创建由两段半圆弧组成的圆
        private IList<Curve> CreateCircle(double radius, XYZ center)
        {
            // Both arcs use X and Y as bases. Index 0 starts at centre + rX, passes centre + rY at
            // its midpoint and ends at centre − rX; index 1 continues through centre − rY back to
            // the start.
            IList<Curve> draw = new List<Curve>();

            double startAngle = 0.0;
            double endAngle = Math.PI;
            XYZ xBasis = new XYZ(1, 0, 0);
            XYZ yBasis = new XYZ(0, 1, 0);
            // Two half arcs, 0 to π and π to 2π, form the full circle. Callers rely on index 0
            // and 1 being the upper and lower halves.
            Arc curve = Arc.Create(center, radius, startAngle, endAngle, xBasis, yBasis);
            if (null == curve)
            {
                return null;
            }

            startAngle = Math.PI;
            endAngle = Math.PI * 2.0;
            Arc curve2 = Arc.Create(center, radius, startAngle, endAngle, xBasis, yBasis);
            if (null == curve2)
            {
                return null;
            }

            draw.Add(curve);
            draw.Add(curve2);
            return draw;
        }

        // 得到主筋底部弯起高度和长度（取弯起角度最小的主筋）
        private bool GetBotBlendLength(ref double dHeight, ref double dLevelLen)
        {
            // Among the bar sizes the style uses, picks the bottom bend with the smallest angle
            // atan(horizontal / height), which is the one closest to vertical, and writes its
            // height and horizontal length. An angle of 0 means none has been found yet, so the
            // first valid bend always replaces it. With bends 0.3/1.0 and 0.2/1.0 the angles are
            // about 0.291 and 0.197, so the second is chosen.
            double dMinAngle = 0.0;

            if (m_mainRebarData.FirstMainRebar.BotLevelLength > Double.Epsilon && m_mainRebarData.FirstMainRebar.BotLength > 0.0001)
            {
                dMinAngle = Math.Atan(m_mainRebarData.FirstMainRebar.BotLevelLength / m_mainRebarData.FirstMainRebar.BotLength);
                dHeight = m_mainRebarData.FirstMainRebar.BotLength;
                dLevelLen = m_mainRebarData.FirstMainRebar.BotLevelLength;
            }

            if (EZJStyle.E_ZJStyleFirst != m_mainRebarData.EMainRebarType)
            {
                double dAngle = 0.0;
                if (m_mainRebarData.SecondMainRebar.BotLevelLength > Double.Epsilon && m_mainRebarData.SecondMainRebar.BotLength > Double.Epsilon)
                {
                    dAngle = Math.Atan(m_mainRebarData.SecondMainRebar.BotLevelLength / m_mainRebarData.SecondMainRebar.BotLength);
                    if (dMinAngle < Double.Epsilon || dAngle < dMinAngle)
                    {
                        dMinAngle = dAngle;
                        dHeight = m_mainRebarData.SecondMainRebar.BotLength;
                        dLevelLen = m_mainRebarData.SecondMainRebar.BotLevelLength;
                    }
                }

                if (EZJStyle.E_ZJStyleThird == m_mainRebarData.EMainRebarType
                    && m_mainRebarData.ThirdMainRebar.BotLevelLength > Double.Epsilon
                    && m_mainRebarData.ThirdMainRebar.BotLength > Double.Epsilon)
                {
                    dAngle = Math.Atan(m_mainRebarData.ThirdMainRebar.BotLevelLength / m_mainRebarData.ThirdMainRebar.BotLength);
                    if (dMinAngle < Double.Epsilon || dAngle < dMinAngle)
                    {
                        dMinAngle = dAngle;
                        dHeight = m_mainRebarData.ThirdMainRebar.BotLength;
                        dLevelLen = m_mainRebarData.ThirdMainRebar.BotLevelLength;
                    }
                }
            }

            // Returns false, with the outputs left unchanged, when no bar size has both bottom
            // bend values positive.
            return dMinAngle > Double.Epsilon;
        }

        // 设置搭接长度
        private void SetDaJieLength(Rebar rebar, CommonRebarData rebarData)
        {
            // Walks the bar's parameters and skips built-in ones and any whose definition is not
            // internal. It sets the first parameter named "A" to dSize and stops; if none is
            // found, the bar keeps its shape's value.
            if (null == rebar)
            {
                return;
            }

            ParameterSet pSet = rebar.Parameters;
            if (null == pSet)
            {
                return;
            }
            ParameterSetIterator itor = pSet.ForwardIterator();
            if (null == itor)
            {
                return;
            }
            itor.Reset();
            while (itor.MoveNext())
            {
                Parameter parameter = itor.Current as Parameter;
                InternalDefinition definition = parameter.Definition as InternalDefinition;
                if (null != definition)
                {
                    if (BuiltInParameter.INVALID != definition.BuiltInParameter)
                    {
                        continue;
                    }

                    if ("A" == parameter.Definition.Name)
                    {
                        parameter.Set(rebarData.dSize);
                        return;
                    }   
                }
            }
        }

        // 得到主筋最大直径
        private double GetMainReberMaxDiameter()
        {
            // Uses the second size whenever it is set, whatever the main bar style; the third size
            // is not considered.
            if (null != m_mainRebarData.SecondMainRebar)
            {
                return Math.Max(m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter,m_mainRebarData.SecondMainRebar.rebarBarType.BarDiameter);
            }
            else
            {
                return m_mainRebarData.FirstMainRebar.rebarBarType.BarDiameter;
            }
        }

        // 得到主筋高度
        private double GetMainRebarHeight()
        {
            // Longest RebarLength among the sizes the style uses. Tie rings, braced bars and local
            // bars are measured down from the top by this value, and the bottom rings start below
            // it.
            double dRes = m_mainRebarData.FirstMainRebar.RebarLength;
            if (EZJStyle.E_ZJStyleFirst != m_mainRebarData.EMainRebarType)
            {
                double dTemp = m_mainRebarData.SecondMainRebar.RebarLength;
                dRes = Math.Max(dRes, dTemp);
                if (EZJStyle.E_ZJStyleThird == m_mainRebarData.EMainRebarType)
                {
                    double dTemp1 = m_mainRebarData.ThirdMainRebar.RebarLength;
                    dRes = Math.Max(dRes, dTemp1);
                }
            }

            return dRes;
        }

        // 得到桩承台子主体
        private bool GetRebarHostObject()
        {
            m_rvtDoc = CRevitMgr.GetInstance.GetRvtDoc();
            if (null == m_rvtDoc)
            {
                return false;
            }

            // An accepted element must be a structural column or a structural foundation, and its
            // structural material must be concrete or other.
            ElementCategoryFilter filterColumn = new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns);
            ElementCategoryFilter filterStructFoundation = new ElementCategoryFilter(BuiltInCategory.OST_StructuralFoundation);

            IList<ElementFilter> listCategory = new List < ElementFilter>();
            listCategory.Add(filterColumn);
            listCategory.Add(filterStructFoundation);

            LogicalOrFilter filterCategory = new LogicalOrFilter(listCategory);


            // 结构条件
            StructuralMaterialTypeFilter filterStructM = new StructuralMaterialTypeFilter(StructuralMaterialType.Concrete);

            IList<ElementFilter> listStructType = new List<ElementFilter>();
            listStructType.Add(filterStructM);

            StructuralMaterialTypeFilter filterType = new StructuralMaterialTypeFilter(StructuralMaterialType.Other);
            listStructType.Add(filterType);
            LogicalOrFilter filterStrcFilter = new LogicalOrFilter(listStructType);

            // 综合条件  类型 与结构
            LogicalAndFilter filter = new LogicalAndFilter(filterCategory, filterStrcFilter);

            // Picking runs inside a transaction that is always committed. The last run's host is
            // dropped first, so a cancelled or failed pick leaves it null and this method returns false.
            m_hostObject = null;
            CRevitMgr.GetInstance.StartTransaction();
            try
            {
                // Only a family instance is kept; any other picked element leaves the host null.
                Element element = CRevitMgr.GetInstance.GetRebarHostObject(filter);
                m_hostObject = element as FamilyInstance;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Errors other than a cancel are written to the log file instead of being shown.
                CRevitLog.getInstance.WriteLogFile(ex.Message);
            }
            finally
            {
                CRevitMgr.GetInstance.CommitTransaction();
            }

            if(null == m_hostObject)
            {
                return false;
            }

            return true;
        }

        // 获取桩起始高程
        private bool GetHostObjectElevations()
        {
            // Fills the bottom elevation, top elevation and height of the pile data. Only
            // structural columns and structural foundations are handled; any other category
            // returns false.
            if (null == m_hostObject)
            {
                return false;
            }

            // 得到桩与桩承台的信息
            if (null == m_pilePlatformData)
            {
                m_pilePlatformData = new PilePlatformData();
            }

            // The category is read from the integer id of the host's category.
            BuiltInCategory eCategoryName = (BuiltInCategory)(m_hostObject.Category.Id.IntegerValue);       // 族所属的类别的名称

            // 构件为结构柱的时候
            if (BuiltInCategory.OST_StructuralColumns == eCategoryName)
            {
                // 我们知道桩与桩承台二者均有底部高程、顶部高程，
                // 但是桩的长度是可以变化的，桩Z值会发生变化，因此我们只需得到桩的底部高程和桩基承台的顶部高程即可，不需要得到桩的顶部高程。
    
                // 得到底部高程
                Parameter pBaseOffset = m_hostObject.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM);
                // The base level is tried from four parameters in order, each only when the one
                // before gave no level. The top level below is tried from two.
                Level baseLevel = null;
                if (null != pBaseOffset)
                {
                    baseLevel = m_rvtDoc.GetElement(pBaseOffset.AsElementId()) as Level;
                }
                if (null == baseLevel)
                {
                    pBaseOffset = m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_BASE_LEVEL_PARAM);
                    if (null != pBaseOffset)
                    {
                        baseLevel = m_rvtDoc.GetElement(pBaseOffset.AsElementId()) as Level;
                    }
                }
                if (null == baseLevel)
                {
                    pBaseOffset = m_hostObject.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                    if (null != pBaseOffset)
                    {
                        baseLevel = m_rvtDoc.GetElement(pBaseOffset.AsElementId()) as Level;
                    }
                }
                if (null == baseLevel)
                {
                    pBaseOffset = m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_LEVEL_PARAM);
                    if (null != pBaseOffset)
                    {
                        baseLevel = m_rvtDoc.GetElement(pBaseOffset.AsElementId()) as Level;
                    }
                }
                if (null == baseLevel)
                {
                    return false;
                }
        
                double dBaseOffset = 0.0;
                // The offset falls back to the schedule parameter when the first read fails; if
                // both fail, the offset stays 0.
                if (!CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM), ref dBaseOffset))  // 底部高程
                {
                    CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_BASE_LEVEL_OFFSET_PARAM), ref dBaseOffset);
                }
                m_pilePlatformData.dBotElevation = baseLevel.Elevation + dBaseOffset;

                // 得到顶部高程
                Parameter pTopOffset = m_hostObject.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM);
                Level topLevel = null;

                if (null != pTopOffset)
                {
                    topLevel = m_rvtDoc.GetElement(pTopOffset.AsElementId()) as Level;
                }
                if (null == topLevel)
                {
                    pTopOffset = m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_TOP_LEVEL_PARAM);
                    if (null != pTopOffset)
                    {
                        topLevel = m_rvtDoc.GetElement(pTopOffset.AsElementId()) as Level;
                    }
                }
                if (null == topLevel)
                {
                    return false;
                }
        
                double dTopOffset = 0.0;
                if (!CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM), ref dTopOffset))           // 顶部高程
                {
                    CRevitMgr.GetInstance.GetParamValue(m_hostObject.get_Parameter(BuiltInParameter.SCHEDULE_TOP_LEVEL_OFFSET_PARAM), ref dTopOffset);
                }
                m_pilePlatformData.dTopElevation = topLevel.Elevation + dTopOffset;

                // 再得到子族的底部和顶部高程:
                Options opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;
                GeometryElement geomEle = m_hostObject.get_Geometry(opt);
                // When the geometry has a bounding box, its Z range replaces both level-based
                // elevations, so the levels only decide the result when no box is found.
                geomEle = geomEle.GetTransformed(Transform.Identity);
                BoundingBoxXYZ box = geomEle.GetBoundingBox();
                if (null != box)
                {
                    m_pilePlatformData.dTopElevation = box.Max.Z;
                    m_pilePlatformData.dBotElevation = box.Min.Z;
                }

                m_pilePlatformData.dPileHeight = m_pilePlatformData.dTopElevation - m_pilePlatformData.dBotElevation; // 桩高度
                return true;
            }
            else if (BuiltInCategory.OST_StructuralFoundation == eCategoryName)      // 桩
            {
                // 我们知道桩与桩承台二者均有底部高程、顶部高程，
                // 但是桩的长度是可以变化的，桩Z值会发生变化，因此我们只需得到桩的底部高程和桩基承台的顶部高程即可，不需要得到桩的顶部高程。 
                
                // 得到底部高程
                // For foundations the bottom comes from the element's box in the active view.
                BoundingBoxXYZ box = m_hostObject.get_BoundingBox(m_rvtDoc.ActiveView);
                // The height is not taken from this box but from the solid's two horizontal faces.
                double dBotElevation = box.Min.Z;
                m_pilePlatformData.dBotElevation = dBotElevation;

                // 得到族的尺寸
                Options opt = new Options();
                opt.DetailLevel = ViewDetailLevel.Fine;

                // 得到桩构件Solid
                Solid solid = CRevitMgr.GetInstance.GetElementSolid(m_hostObject, opt, true, false);
                // iSum counts the horizontal faces below, and f1 and f2 keep the first two.
                if (null == solid)
                {
                    return false;
                }

                PlanarFace f1 = null;
                PlanarFace f2 = null;
                int iSum = 0;
                foreach (Face eachFace in solid.Faces)
                {
                    if (null == eachFace)
                    {
                        continue;
                    }

                    PlanarFace pFace = eachFace as PlanarFace;
                    if (null == pFace)
                    {
                        continue;
                    }

                    //如果面的法向量为Z
                    XYZ rvtNormal = pFace.FaceNormal;
                    // Double.Epsilon is the smallest positive double, so only faces whose normal
                    // has X and Y exactly zero count as horizontal. A third horizontal face ends
                    // the method with false.
                    if (Math.Abs(rvtNormal.X) < Double.Epsilon &&
                        Math.Abs(rvtNormal.Y) < Double.Epsilon &&
                        Math.Abs(rvtNormal.Z) > Double.Epsilon)
                    {
                        iSum++;
                        if (1 == iSum)
                        {
                            f1 = pFace;
                        }
                        else if (2 == iSum)
                        {
                            f2 = pFace;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                if (null == f1 || null == f2)
                {
                    return false;
                }

                // The two faces must have equal area within 0.0001. Their Z distance is the
                // height, and the top is the bottom plus that height.
                if (Math.Abs(f1.Area - f2.Area) > 0.0001)   // 由这两个面面积不等知道了此类方法不行了
                {
                    return false;
                }

                // 计算两个面的Origin
                double dHeight = Math.Abs(f1.Origin.Z - f2.Origin.Z);
                m_pilePlatformData.dPileHeight = dHeight;

                double dTopElevation = dBotElevation + dHeight;
                m_pilePlatformData.dTopElevation = dTopElevation;
                return true;
            } 

            return false;
        }

        // 得到桩截面数据: 先调整主筋所在与桩的截面，然后得到其截面曲线
        private IList<Curve> GetHostObjectProfile()
        {
            // Also sets the top and bottom centre points from the location point and the
            // elevations. Every layout step reads these points, and they are set even when this
            // method later returns null.
            XYZ basePt = null;
            XYZ topPt = null;

            Location loc = m_hostObject.Location;
            LocationPoint locPoint = loc as LocationPoint;
            if (null == locPoint)
            {
                return null;
            }

            XYZ pt = locPoint.Point;
            basePt = new XYZ(pt.X, pt.Y, m_pilePlatformData.dBotElevation);
            topPt = new XYZ(pt.X, pt.Y, m_pilePlatformData.dTopElevation);

            // 桩顶中心点有了
            m_pilePlatformData.pBotPt = basePt;
            m_pilePlatformData.pTopPt = topPt;

            Options opt = new Options();
            opt.DetailLevel = ViewDetailLevel.Fine;
            Solid solid = CRevitMgr.GetInstance.GetElementSolid(m_hostObject, opt, true, true);
            if (null == solid)
            {
                return null;
            }

            // The axis is mapped into the instance's own coordinates with the inverse transform
            // before GetPlanarFace is asked for the face it meets.
            Transform trans = m_hostObject.GetTransform();
            trans = trans.Inverse;

            XYZ revPt1 = trans.OfPoint(basePt);
            XYZ revPt2 = trans.OfPoint(topPt);
            Line revLine = Line.CreateBound(revPt2, revPt1);


            PlanarFace pFace = CRevitMgr.GetInstance.GetPlanarFace(solid, revLine);       // 几何体上与当前直线执行的平面
            if (null == pFace)
            {
                return null;
            }

            EdgeArrayArray edgesAry = pFace.EdgeLoops;
            // The face must have exactly one edge loop, and curves that tessellate to fewer than
            // two points are dropped. GetPileProfileRadius reads only the arc radius from the
            // result.
            if (null == edgesAry || edgesAry.IsEmpty || edgesAry.Size != 1)
            {
                return null;
            }

            EdgeArray edges = edgesAry.get_Item(0);
            if (null == edges)
            {
                return null;
            }

            IList<Curve> curvesList = new List<Curve>();
            foreach (Edge edge in edges)
            {
                Curve curve = edge.AsCurveFollowingFace(pFace);
                if (null == curve)
                {
                    continue;
                }

                IList<XYZ> tempPt = curve.Tessellate();
                int num = tempPt.Count;
                if (num < 2)
                {
                    continue;
                }
                curvesList.Add(curve);
            }

            return curvesList;
        }
    }
}
