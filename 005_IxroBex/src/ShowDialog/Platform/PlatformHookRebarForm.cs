/*
 * Runs the hook-bar page of the pile-cap dialog. On load it fills the bar-type list and restores
 * saved values from the default-parameter store. It enables the two group boxes only while the
 * enable box is checked. The host calls CheckData and then GetHookRebarData to read the values.
 * ModifyHookRebarXMLConfigParam writes the current values back into the map loaded at Load, so
 * calling it before Load does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonToolUnit;
using RevitMgr;

namespace IxroBex.ShowDialog.Platform
{
    /// <summary>
    /// 承台配筋界面中的拉筋页
    /// </summary>
    public partial class PlatformHookRebarForm : Form
    {
        private List<TextBox> m_allTextBox;
        private List<ComboBox> m_allComboBox;
        /// <summary>
        /// Null until Load runs, or when the store has no 承台/拉筋参数 entry; both restoring and
        /// recording are skipped then.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam;

        public PlatformHookRebarForm()
        {
            InitializeComponent();
            // These lists are all the CommonTools helpers see, so a control left out here is
            // neither restored nor recorded.
            m_allComboBox = new List<ComboBox>() { comboBoxBarType };
            m_allTextBox = new List<TextBox>() { textBoxLayoutValue, textBoxBendLen };
        }

        /// <summary>
        /// 未勾选拉筋时返回null；分布值与弯折长度为毫米
        /// </summary>
        public HookRebarData GetHookRebarData()
        {
            if (!checkBoxEnable.Checked)
            {
                return null;
            }
            HookRebarData hookRebarData = new HookRebarData();
            // With nothing selected, SelectedItem as string is null and that null is passed to the
            // lookup.
            hookRebarData.BarType = CRevitMgr.GetInstance.GetRebarBarTypeByName(comboBoxBarType.SelectedItem as string);
            hookRebarData.strLayoutValue = textBoxLayoutValue.Text;
            hookRebarData.dBendLength = Convert.ToDouble(textBoxBendLen.Text);
            return hookRebarData;
        }

        public bool CheckData()
        {
            if (!checkBoxEnable.Checked)
            {
                return true;
            }
            // Both fields are checked and each empty one shows its own dialog, so the user can get
            // two messages in a row.
            bool bCheckPassed = true;
            if (textBoxLayoutValue.Text == string.Empty)
            {
                TaskDialog.Show("拉筋格式错误", "拉筋分布值为空！");
                bCheckPassed = false;
            }
            if (textBoxBendLen.Text == string.Empty)
            {
                TaskDialog.Show("拉筋格式错误", "拉筋弯折长度值为空！");
                bCheckPassed = false;
            }
            return bCheckPassed;
        }

        /// <summary>
        /// 只更新默认值中已有的键；保存由承台配筋界面统一进行
        /// </summary>
        public void ModifyHookRebarXMLConfigParam()
        {
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonTools.RecordControlBoxValue(m_allComboBox, m_allTextBox, m_mapXMLConfigUIParam);
            CommonTools.RecordControlBoxValue(checkBoxEnable, m_mapXMLConfigUIParam);
        }

        private void PlatformHookRebarForm_Load(object sender, EventArgs e)
        {
            CommonTools.SetBarTypeComboBoxData(this, m_allComboBox);
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("承台", "拉筋参数");
            if (null != m_mapXMLConfigUIParam)
            {
                CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
                CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
                CommonTools.SetControlBoxValue(checkBoxEnable, m_mapXMLConfigUIParam);
            }
            // Called directly because the restore may leave the checkbox state unchanged, in which
            // case CheckStateChanged never fires and the group boxes would stay enabled while
            // unchecked.
            SetControlBoxState();
        }

        private void checkBoxEnable_CheckStateChanged(object sender, EventArgs e)
        {
            SetControlBoxState();
        }

        private void SetControlBoxState()
        {
            groupBoxStandard.Enabled = checkBoxEnable.Checked;
            groupBoxBend.Enabled = checkBoxEnable.Checked;
        }
    }
}
