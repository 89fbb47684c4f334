using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.CommonClasses;
using LBControls;
using RevitMgr;

namespace IxroBex.ShowDialog.PilePlatform
{
    /// <summary>
    /// 桩配筋界面。界面长度以毫米输入，取值时换算为英尺；主筋按数量布置时的根数与局部钢筋的分布值除外。
    /// </summary>
    public partial class PilePlatformForm : Form
    {
        /// <summary>
        /// Defaults map read on load. It stays null when no config exists, and then nothing is
        /// restored and ModifyXMLConfigParam saves nothing.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam;
        /// <summary>
        /// Combo boxes that receive the bar type names on load. They also open m_allComboBox, so
        /// their selections are restored and recorded with the defaults.
        /// </summary>
        private List<ComboBox> m_listBarTypeComboBox;
        private List<ComboBox> m_allComboBox;
        private List<TextBox> m_allTextBox;

        public PilePlatformForm()
        {
            InitializeComponent();
            m_listBarTypeComboBox = new List<ComboBox>() { comboBoxMainType1, comboBoxMainType2, comboBoxMainType3,
                comboBoxHelixType, comboBoxReinforcingType, comboBoxTMDWType, comboBoxDBDWType, comboBoxBracedType, comboBoxLocalType };
            // Every combo box whose value is restored from and recorded into the defaults map.
            m_allComboBox = new List<ComboBox>(m_listBarTypeComboBox) { comboBoxZJStyle, comboBoxMainLayout, comboBoxHelixStyle };
            // Every text box that must be filled before OK. buttonOK_Click casts each one to
            // LBTextBox to read LBName, so any other TextBox type in this list would throw
            // InvalidCastException there.
            m_allTextBox = new List<TextBox>() { textBoxMainLayoutValue, textBoxTopLength, textBoxTopLevelLength,
                textBoxRebarLength1, textBoxBotLength1, textBoxBotLevelLength1,
                textBoxRebarLength2, textBoxBotLength2, textBoxBotLevelLength2,
                textBoxRebarLength3, textBoxBotLength3, textBoxBotLevelLength3,
                textBoxTopOrBotHeight, textBoxTopOrBotIntervel, textBoxMidHeight, textBoxMidIntervel,
                textBoxReinforcingSpacing, textBoxReinforcingSize, textBoxTMDWSpacing, textBoxTMDWSize,
                textBoxDBDWSpacing, textBoxDBDWSize, textBoxBracedSpacing,
                textBoxLocalValue, textBoxParamA, textBoxParamB, textBoxParamC, textBoxParamD, textBoxParamE, textBoxParamF };
        }

        /// <summary>
        /// 主筋：Ⅰ式只有规格一，Ⅱ式加规格二，Ⅲ式再加规格三；未用的规格为null
        /// </summary>
        public MainRebarData GetMainRebarDate()
        {
            MainRebarData mainRebarData = new MainRebarData();
            // The combo index is cast straight to EZJStyle, so the item order must match the enum
            // order. comboBoxZJStyle_SelectedIndexChanged depends on the same match.
            mainRebarData.EMainRebarType = (EZJStyle)comboBoxZJStyle.SelectedIndex;
            string szLayout = comboBoxMainLayout.SelectedItem as string;
            mainRebarData.LayoutStyle = CommonTools.GetRebarLayoutTypeByName(szLayout);
            // 按数量时为根数，按间距时为毫米间距
            mainRebarData.LayoutValue = Convert.ToDouble(textBoxMainLayoutValue.Text);
            // Example: with 按间距 and 200 entered, the value becomes 200 × sc_fMMToFeet. With a
            // count of 12 it stays 12.
            if ("按间距" == szLayout)
            {
                mainRebarData.LayoutValue *= CCommonFunc.sc_fMMToFeet;
            }
            mainRebarData.TopLength = ToFeet(textBoxTopLength);
            mainRebarData.TopLevelLength = ToFeet(textBoxTopLevelLength);
            mainRebarData.FirstMainRebar = GetSingleMainRebarInfo(comboBoxMainType1, textBoxRebarLength1, textBoxBotLength1, textBoxBotLevelLength1);
            // Row two is read for every style except First, and row three only for Third. This
            // mirrors the enabling done in comboBoxZJStyle_SelectedIndexChanged.
            if (EZJStyle.E_ZJStyleFirst != mainRebarData.EMainRebarType)
            {
                mainRebarData.SecondMainRebar = GetSingleMainRebarInfo(comboBoxMainType2, textBoxRebarLength2, textBoxBotLength2, textBoxBotLevelLength2);
            }
            if (EZJStyle.E_ZJStyleThird == mainRebarData.EMainRebarType)
            {
                mainRebarData.ThirdMainRebar = GetSingleMainRebarInfo(comboBoxMainType3, textBoxRebarLength3, textBoxBotLength3, textBoxBotLevelLength3);
            }
            return mainRebarData;
        }

        public HelixRebarData GetHelixRebarData()
        {
            HelixRebarData helixRebarData = new HelixRebarData();
            helixRebarData.rebarBarType = CRevitMgr.GetInstance.GetRebarBarTypeByName(comboBoxHelixType.SelectedItem as string);
            // 下拉框依次为一段、两段、三段，未选时为EStyle_Unknown
            helixRebarData.HelixRebarStyle = (EHelixRebarStyle)(comboBoxHelixStyle.SelectedIndex + 1);
            helixRebarData.ToporBotHeight = ToFeet(textBoxTopOrBotHeight);
            helixRebarData.ToporBotIntervel = ToFeet(textBoxTopOrBotIntervel);
            helixRebarData.MidHeight = ToFeet(textBoxMidHeight);
            helixRebarData.MidIntervel = ToFeet(textBoxMidIntervel);
            return helixRebarData;
        }

        /// <summary>
        /// 拉筋
        /// </summary>
        public CommonRebarData GetReinforcingRebarData()
        {
            return GetCommonRebarData(comboBoxReinforcingType, textBoxReinforcingSpacing, textBoxReinforcingSize);
        }

        /// <summary>
        /// 顶面环筋
        /// </summary>
        public CommonRebarData GetTMDWRebarData()
        {
            return GetCommonRebarData(comboBoxTMDWType, textBoxTMDWSpacing, textBoxTMDWSize);
        }

        /// <summary>
        /// 抱箍筋
        /// </summary>
        public CommonRebarData GetDBDWRebarData()
        {
            return GetCommonRebarData(comboBoxDBDWType, textBoxDBDWSpacing, textBoxDBDWSize);
        }

        /// <summary>
        /// 斜筋，无搭接长度
        /// </summary>
        public CommonRebarData GetBracedRebarData()
        {
            // Passing null skips the size box entirely, so dSize keeps whatever value
            // CommonRebarData starts with.
            return GetCommonRebarData(comboBoxBracedType, textBoxBracedSpacing, null);
        }

        /// <summary>
        /// 局部钢筋：分布值 "间距@点数" 原样交出（间距为毫米），参数A~F换算为英尺
        /// </summary>
        public LocatedRebarData GetLocalRebarData()
        {
            LocatedRebarData localRebarData = new LocatedRebarData();
            localRebarData.rebarBarType = CRevitMgr.GetInstance.GetRebarBarTypeByName(comboBoxLocalType.SelectedItem as string);
            // Kept as raw text, so its format is not checked here.
            localRebarData.DistributingValue = textBoxLocalValue.Text;
            localRebarData.ParameterA = ToFeet(textBoxParamA);
            localRebarData.ParameterB = ToFeet(textBoxParamB);
            localRebarData.ParameterC = ToFeet(textBoxParamC);
            localRebarData.ParameterD = ToFeet(textBoxParamD);
            localRebarData.ParameterE = ToFeet(textBoxParamE);
            localRebarData.ParameterF = ToFeet(textBoxParamF);
            return localRebarData;
        }

        /// <summary>
        /// Uses the current culture's decimal separator. Empty or non-numeric text throws
        /// FormatException.
        /// </summary>
        private double ToFeet(TextBox textBox)
        {
            return Convert.ToDouble(textBox.Text) * CCommonFunc.sc_fMMToFeet;
        }

        private SingleMainRebarInfo GetSingleMainRebarInfo(ComboBox barType, TextBox length, TextBox botLength, TextBox botLevelLength)
        {
            SingleMainRebarInfo info = new SingleMainRebarInfo();
            // The bar type is looked up by its displayed name. With no selection, the name passed
            // is null.
            info.rebarBarType = CRevitMgr.GetInstance.GetRebarBarTypeByName(barType.SelectedItem as string);
            info.RebarLength = ToFeet(length);
            info.BotLength = ToFeet(botLength);
            info.BotLevelLength = ToFeet(botLevelLength);
            return info;
        }

        private CommonRebarData GetCommonRebarData(ComboBox barType, TextBox spacing, TextBox size)
        {
            CommonRebarData rebarData = new CommonRebarData();
            rebarData.reberBarType = CRevitMgr.GetInstance.GetRebarBarTypeByName(barType.SelectedItem as string);
            rebarData.DistriuteSpacing = ToFeet(spacing);
            if (null != size)
            {
                rebarData.dSize = ToFeet(size);
            }
            return rebarData;
        }

        private void PilePlatformForm_Load(object sender, EventArgs e)
        {
            // 先填钢筋类型，再恢复默认值
            CommonTools.SetBarTypeComboBoxData(this, m_listBarTypeComboBox);
            // The defaults are found by a group name and an entry name. The same map object is
            // later updated and saved by ModifyXMLConfigParam.
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("桩基", "桩配筋");
            if (null == m_mapXMLConfigUIParam)
            {
                // Without saved defaults, the controls keep their designer values.
                return;
            }
            CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
        }

        private void comboBoxZJStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 规格二用于Ⅱ式和Ⅲ式，规格三只用于Ⅲ式
            bool bSecond = comboBoxZJStyle.SelectedIndex >= (int)EZJStyle.E_ZJStyleSecond;
            bool bThird = comboBoxZJStyle.SelectedIndex == (int)EZJStyle.E_ZJStyleThird;
            comboBoxMainType2.Enabled = bSecond;
            textBoxRebarLength2.Enabled = bSecond;
            textBoxBotLength2.Enabled = bSecond;
            textBoxBotLevelLength2.Enabled = bSecond;
            comboBoxMainType3.Enabled = bThird;
            textBoxRebarLength3.Enabled = bThird;
            textBoxBotLength3.Enabled = bThird;
            textBoxBotLevelLength3.Enabled = bThird;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Disabled rows two and three are checked too, so they need text even when the chosen
            // style does not read them. The loop stops at the first empty box and names it by
            // LBName.
            foreach (LBTextBox textBox in m_allTextBox)
            {
                if (string.Empty == textBox.Text)
                {
                    TaskDialog.Show("提示", textBox.LBName + "不能为空");
                    return;
                }
            }
            ModifyXMLConfigParam();
            // Set only after the defaults are saved, so an exception during saving leaves the
            // dialog open without an OK result.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 只更新默认值中已有的键，然后保存
        /// </summary>
        private void ModifyXMLConfigParam()
        {
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            // Only keys already present in the loaded map are updated, per the method summary.
            // SaveUIConfigInfo then persists the whole manager state.
            CommonTools.RecordControlBoxValue(m_allComboBox, m_allTextBox, m_mapXMLConfigUIParam);
            CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
        }
    }
}
