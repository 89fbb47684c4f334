/*
 * Shows the extend-trim dialog for a reference face kind and a distance to that face. Load
 * restores both controls from the "裁剪延伸" defaults. OK requires a non-empty distance, then records
 * and saves the defaults. GetExtendTrimData turns the choices into an ExtendTrimData. The distance
 * is converted from millimetres to feet, and the combo index is mapped to EReferenceFaceType.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.CommonClasses;
using LBControls;

namespace IxroBex.ShowDialog.ExtendTrim
{
    /// <summary>
    /// 延伸裁剪界面：参照面的类型与钢筋端部到参照面的距离（毫米）
    /// </summary>
    public partial class ExtendTrimForm : Form
    {
        private Dictionary<string, string> m_mapXMLConfigUIParam;
        private List<ComboBox> m_allComboBox;
        private List<TextBox> m_allTextBox;

        public ExtendTrimForm()
        {
            InitializeComponent();
            m_allComboBox = new List<ComboBox>() { comboBoxFaceType };
            m_allTextBox = new List<TextBox>() { textBoxToFaceLength };
        }

        /// <summary>
        /// 距离由毫米换算为英尺；参照面类型与下拉框的顺序一致
        /// </summary>
        public ExtendTrimData GetExtendTrimData()
        {
            ExtendTrimData data = new ExtendTrimData();
            // The box's regex admits digits only, and OK forbids empty text, so this parse sees an
            // integer count of millimetres.
            data.dToFaceLength = Convert.ToDouble(textBoxToFaceLength.Text) * CCommonFunc.sc_fMMToFeet;
            // SelectedIndex is -1 when nothing is selected, and the cast keeps that value.
            data.EFaceType = (EReferenceFaceType)comboBoxFaceType.SelectedIndex;
            return data;
        }

        private void ExtendTrimForm_Load(object sender, EventArgs e)
        {
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("裁剪延伸", "裁剪延伸");
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
        }

        /// <summary>
        /// Returns without closing when a box is empty, so the user can correct it.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (LBTextBox textBox in m_allTextBox)
            {
                if (string.Empty == textBox.Text)
                {
                    TaskDialog.Show("提示", textBox.LBName + "不能为空");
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
            // The recorded values are saved at once, and later dialogs restore them in Load.
            CommonTools.RecordControlBoxValue(m_allComboBox, m_allTextBox, m_mapXMLConfigUIParam);
            CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
        }
    }
}
