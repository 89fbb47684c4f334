/*
 * Runs the free rebar-drawing dialog. On load it fills the bar-type list and restores the last
 * values from the default-parameter store. OK checks that each text box is neither empty nor zero,
 * writes the current values back into the stored map, saves it and sets DialogResult.OK. The
 * caller then reads the result through GetRebarParam.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.CommonClasses;
using LBControls;
using RevitMgr;

namespace IxroBex.ShowDialog
{
    /// <summary>
    /// 自由绘筋界面：钢筋类型与钢筋间距（毫米）
    /// </summary>
    public partial class RebarFreeForm : Form
    {
        /// <summary>
        /// Null when the store has no entry for this dialog; then nothing is restored and OK skips
        /// the save.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam;
        private List<ComboBox> m_allComboBox;
        private List<TextBox> m_allTextBox;

        public RebarFreeForm()
        {
            InitializeComponent();
            m_allComboBox = new List<ComboBox>() { comboBoxRebarType };
            m_allTextBox = new List<TextBox>() { textBoxLayValue };
        }

        /// <summary>
        /// 布置参数：间距为界面输入的毫米文本，由布筋换算为英尺
        /// </summary>
        public stRebarPtyParam GetRebarParam()
        {
            RebarBarType barType = CRevitMgr.GetInstance.GetRebarBarTypeByName(comboBoxRebarType.SelectedItem as string);
            // The spacing is passed as raw, unparsed text; if nothing is selected, the bar type is
            // null.
            return new stRebarPtyParam(ERebarLayoutType.eLayout_Interval, textBoxLayValue.Text, barType);
        }

        private void RebarFreeForm_Load(object sender, EventArgs e)
        {
            // 先填钢筋类型，再恢复默认值，记录的类型才能选中
            CommonTools.SetBarTypeComboBoxData(this, m_allComboBox);
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("自由绘筋", "自由绘筋");
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The cast to LBTextBox holds because every box in the list is one; a plain TextBox
            // added to the list would throw here. Text such as "00" parses to 0 and is rejected
            // below.
            foreach (LBTextBox textBox in m_allTextBox)
            {
                if (string.Empty == textBox.Text)
                {
                    TaskDialog.Show("提示", textBox.LBName + "不能为空");
                    return;
                }
                // 间距为0时钢筋全布在同一位置
                if (0 == Convert.ToDouble(textBox.Text))
                {
                    TaskDialog.Show("提示", textBox.LBName + "不能为0");
                    return;
                }
            }
            ModifyXMLConfigParam();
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
            CommonTools.RecordControlBoxValue(m_allComboBox, m_allTextBox, m_mapXMLConfigUIParam);
            CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
        }
    }
}
