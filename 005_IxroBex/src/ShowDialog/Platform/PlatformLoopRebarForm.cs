/*
 * Collects ring rebar settings: bar type, layout style and value for the X and Y directions, two
 * bend lengths and a lap style, all switched on or off by one check box. On load it fills the bar
 * type lists, copies defaults from the config manager into the controls, then matches the two
 * group boxes to the check box. Callers run CheckData, then GetLoopRebarData, and can call
 * ModifyLoopRebarXMLConfigParam to write the current control values back into the defaults map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using IxroBex.CommonClasses;
using CommonToolUnit;
using RevitMgr;
using LBControls;

namespace IxroBex.ShowDialog.Platform
{
    public partial class PlatformLoopRebarForm : Form
    {
        /// <summary>
        /// Together with the combo box list, lets CommonTools read or write every input control in
        /// one loop.
        /// </summary>
        private List<TextBox> m_allTextBox;                             // 用于循环处理文本框
        private List<ComboBox> m_allComboBox;                           // 用于循环处理组合框
        /// <summary>
        /// Created once and then updated in place, so every call to GetLoopRebarData returns the
        /// same object.
        /// </summary>
        private LoopRebarData m_loopRebarData;
        /// <summary>
        /// Replaced on load by the config manager's result, which may be null.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam = new Dictionary<string, string>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public PlatformLoopRebarForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the control lists hold references to the
            // controls that the designer creates.
            InitializeControlBox();
        }
        /// <summary>
        /// 函数：
        ///     外部对象获取闭环钢筋数据信息
        /// </summary>
        /// <returns></returns>
        public LoopRebarData GetLoopRebarData()
        {
            // Returns null when the check box is cleared.
            return HandleLoopRebarparameter();
        }
        public bool CheckData()
        {
            // When ring rebar is switched off, the fields are not checked at all.
            if (!this.checkBoxEnable.Checked)
            {
                return true;
            }
            // Every empty field shows its own dialog, so up to four dialogs can appear. Only
            // emptiness is checked here, and the X bend length is checked even when it is
            // disabled.
            bool bIsValid = true;
            if (this.textBoxXLayoutValue.Text == string.Empty)
            {
                TaskDialog.Show("环向钢筋格式错误", "X向规格分布值为空！");
                bIsValid = false;
            }
            if (this.textBoxYLayoutValue.Text == string.Empty)
            {
                TaskDialog.Show("环向钢筋格式错误", "Y向规格分布值为空！");
                bIsValid = false;
            }
            if (this.textBoxBendLenX.Text == string.Empty)
            {
                TaskDialog.Show("环向钢筋格式错误", "X向弯折长度值为空！");
                bIsValid = false;
            }
            if (this.textBoxBendLenY.Text == string.Empty)
            {
                TaskDialog.Show("环向钢筋格式错误", "Y向弯折长度值为空！");
                bIsValid = false;
            }
            return bIsValid;
        }
        /// <summary>
        /// 功能：
        ///     对外接口，外部对象每次生成后UI界面需要的参数信息发生改变，这些信息通过调用此函数进行
        /// 修改
        /// </summary>
        public void ModifyLoopRebarXMLConfigParam()
        {
            // Nothing is updated when no defaults were loaded.
            if (null == this.m_mapXMLConfigUIParam)
            {
                return;
            }
            // Only keys already in the map are updated; nothing is added. A combo box with nothing
            // selected stores null, and the check box is saved as "1" or "0".
            CommonTools.RecordControlBoxValue(this.m_allComboBox, this.m_allTextBox, this.m_mapXMLConfigUIParam);
            CommonTools.RecordControlBoxValue(this.checkBoxEnable, this.m_mapXMLConfigUIParam);
        }
        private void InitializeControlBox()
        {
            // The null checks let this run again without adding the same controls twice.
            if (this.m_allComboBox == null)
            {
                m_allComboBox = new List<ComboBox>();
                this.m_allComboBox.Add(this.comboBoxXBarType);
                this.m_allComboBox.Add(this.comboBoxYBarType);
                this.m_allComboBox.Add(this.comboBoxXLayoutStyle);
                this.m_allComboBox.Add(this.comboBoxYLayoutStyle);
                this.m_allComboBox.Add(this.comboBoxDJStyle);
            }
            if (this.m_allTextBox == null)
            {
                m_allTextBox = new List<TextBox>();
                this.m_allTextBox.Add(this.textBoxXLayoutValue);
                this.m_allTextBox.Add(this.textBoxYLayoutValue);
                this.m_allTextBox.Add(this.textBoxBendLenX);
                this.m_allTextBox.Add(this.textBoxBendLenY);
            }
        }
        private void PlatformLoopRebarForm_Load(object sender, EventArgs e)
        {
            // Bar types are filled first so that the defaults are applied to lists that already
            // hold items. The group box state is set afterwards so it matches the loaded check box
            // value.
            AddBarTypeToComboBox();
            LoadDefaultUIConfigParam();
            SetControlBoxState();
            CommonTools.SetPicture("PlatformLoop.png", this.pictureBoxLoop);
        }
        private void comboBoxDJStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the second lap style. Only the X bend length depends on it, and the Y
            // length stays editable. This also runs when the loaded defaults change the selection.
            if (this.comboBoxDJStyle.SelectedIndex == 1)
            {
                this.textBoxBendLenX.Enabled = true;
            }
            else
            {
                this.textBoxBendLenX.Enabled = false;
            }
        }
        /// <summary>
        /// 功能：
        ///     向combobox中添加数据
        /// </summary>
        private void AddBarTypeToComboBox()
        {
            IList<ComboBox> comboBoxlist = new List<ComboBox>();
            comboBoxlist.Add(this.comboBoxXBarType);
            comboBoxlist.Add(this.comboBoxYBarType);
            CommonTools.SetBarTypeComboBoxData(this, comboBoxlist);

        }
        private void LoadDefaultUIConfigParam()
        {
            // If the lookup returns null, the controls keep their designer values and later calls
            // to ModifyLoopRebarXMLConfigParam do nothing.
            this.m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("承台", "环向钢筋参数");
            if (this.m_mapXMLConfigUIParam == null)
            {
                return;
            }
            CommonTools.SetControlBoxValue(this.m_allComboBox, this.m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(this.m_allTextBox, this.m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(this.checkBoxEnable, this.m_mapXMLConfigUIParam);
        }
        /// <summary>
        /// 功能：
        ///     把控件数据封装成一个对象，外部对象通过调用和界面传递
        /// </summary>
        private LoopRebarData HandleLoopRebarparameter()
        {
            // A disabled form yields null, and the cached object keeps the values it had from the
            // last call.
            if (!this.checkBoxEnable.Checked)
            {
                return null;
            }
            if (this.m_loopRebarData == null)
            {
                this.m_loopRebarData = new LoopRebarData();
            }
            // 布置样式
            string strValue = this.comboBoxDJStyle.SelectedItem as string;
            // 样式二 laps the ring bars; any other selection lays them continuous.
            if ("样式二" == strValue)
            {
                this.m_loopRebarData.LayoutStyle = ELoopRebarLayourStyle.enum_Overlap;
            }
            else
            {
                this.m_loopRebarData.LayoutStyle = ELoopRebarLayourStyle.enum_Continued;
            }
            // X向搭接长度
            this.m_loopRebarData.OverLapLengthX = this.textBoxBendLenX.Text;
            // Y向搭接长度
            this.m_loopRebarData.OverLapLengthY = this.textBoxBendLenY.Text;
            // X向主筋
            strValue = this.comboBoxXBarType.SelectedItem as string;
            // The lookup uses the displayed bar type name. SelectedItem is null when nothing is
            // selected.
            RebarBarType barTypeX = CRevitMgr.GetInstance.GetRebarBarTypeByName(strValue);
            strValue = this.comboBoxXLayoutStyle.SelectedItem as string;
            ERebarLayoutType xLayoutStyle = CommonTools.GetRebarLayoutTypeByName(strValue);
            strValue = this.textBoxXLayoutValue.Text;
            // The layout value is passed on as raw text, unparsed.
            this.m_loopRebarData.XVecStandard = new RebarStandards(barTypeX, xLayoutStyle, strValue);
            // Y向主筋
            strValue = this.comboBoxYBarType.SelectedItem as string;
            RebarBarType barTypeY = CRevitMgr.GetInstance.GetRebarBarTypeByName(strValue);
            strValue = this.comboBoxYLayoutStyle.SelectedItem as string;
            ERebarLayoutType yLayoutStyle = CommonTools.GetRebarLayoutTypeByName(strValue);
            strValue = this.textBoxYLayoutValue.Text;
            this.m_loopRebarData.YVecStandard = new RebarStandards(barTypeY, yLayoutStyle, strValue);
            return this.m_loopRebarData;
        }
        private void checkBoxEnable_CheckStateChanged(object sender, EventArgs e)
        {
            SetControlBoxState();
        }
        private void SetControlBoxState()
        {
            // Only the two group boxes follow the check box. The lap style combo box and the
            // picture stay enabled.
            this.groupBoxStandard.Enabled = this.checkBoxEnable.Checked;
            this.groupBoxBend.Enabled = this.checkBoxEnable.Checked;
        }
    }
}
