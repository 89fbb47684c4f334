/*
 * Collects section-rebar settings in a dialog: bar type, layout method and value, bend angle and
 * length, and reserve length. On load it fills the bar-type list and then restores combo and text
 * values from the saved "剖面布筋" defaults. If no defaults are found, the controls keep their
 * designer values and nothing is saved later. OK rejects empty text boxes, writes the control
 * values back into the defaults, saves them and closes with OK. Callers read the results through
 * the Get methods afterwards.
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
    /// 剖面钢筋界面：钢筋类型、布置方式与布置值、弯折角度（度）、弯折长度（毫米）、预留长度
    /// </summary>
    public partial class CRebarMeshVForm : Form
    {
        /// <summary>
        /// Null when no saved defaults were found; loading and saving both skip in that case.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam;
        private List<ComboBox> m_allComboBox;
        private List<TextBox> m_allTextBox;

        public CRebarMeshVForm()
        {
            InitializeComponent();
            // 布置方式先于文本框恢复，布置值的正则随之设好
            m_allComboBox = new List<ComboBox>() { comboBoxRebarType, comboBoxLayType };
            m_allTextBox = new List<TextBox>() { textBoxLayValue, textBoxBendAngle, textBoxBendLength, textBoxReserveLength };
        }

        /// <summary>
        /// 按数量时布置值为根数，按间距时为毫米间距组，如 "3*150,200"
        /// </summary>
        public stRebarPtyParam GetRebarParam()
        {
            // SelectedItem is cast with "as", so an empty selection passes null on as the bar-type
            // name.
            RebarBarType barType = CRevitMgr.GetInstance.GetRebarBarTypeByName(comboBoxRebarType.SelectedItem as string);
            ERebarLayoutType layoutType = CommonTools.GetRebarLayoutTypeByName(comboBoxLayType.SelectedItem as string);
            return new stRebarPtyParam(layoutType, textBoxLayValue.Text, barType);
        }

        /// <summary>
        /// 弯折角度，单位为度
        /// </summary>
        public double GetBendAngle()
        {
            return Convert.ToDouble(textBoxBendAngle.Text);
        }

        /// <summary>
        /// 弯折长度，单位为毫米
        /// </summary>
        public double GetBendLength()
        {
            return Convert.ToDouble(textBoxBendLength.Text);
        }

        /// <summary>
        /// 预留长度文本，"a" 或 "起点,终点"，单位为毫米
        /// </summary>
        public string GetReserveLength()
        {
            return textBoxReserveLength.Text;
        }

        private void CRebarMeshVForm_Load(object sender, EventArgs e)
        {
            // Runs before the defaults are applied, so the bar-type combo has items when its saved
            // value is restored.
            CommonTools.SetBarTypeComboBoxData(this, new List<ComboBox>() { comboBoxRebarType });
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("剖面布筋", "剖面布筋");
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
        }

        /// <summary>
        /// Swaps the lay-value box's pattern whenever the layout text changes, including when Load
        /// restores it.
        /// </summary>
        private void comboBoxLayType_TextChanged(object sender, EventArgs e)
        {
            // 与平面布筋界面相同：按间距可输入间距组，按数量只能输入整数
            if ("按间距" == comboBoxLayType.Text)
            {
                // Groups are comma-separated, and each is digits or count*spacing. "3*150,200"
                // matches as "3*150" then ",200". Partial input such as "3*" or a trailing comma
                // also passes, so typing is not blocked mid-entry.
                textBoxLayValue.LBRegex = @"^[,]?(([0-9]*)|([0-9]+\*([0-9]+)?))([,](([0-9]*)|([0-9]+\*([0-9]+)?)))*[,]?$";
            }
            else
            {
                // Digits only; the empty string also matches.
                textBoxLayValue.LBRegex = @"^([0-9]*)$";
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (LBTextBox textBox in m_allTextBox)
            {
                // Only empty text is rejected here; the format is left to each box's regex.
                if (string.Empty == textBox.Text)
                {
                    TaskDialog.Show("提示", textBox.LBName + "不能为空");
                    return;
                }
            }
            // Values are recorded before the dialog closes, so the saved defaults match what the
            // caller reads next.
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
