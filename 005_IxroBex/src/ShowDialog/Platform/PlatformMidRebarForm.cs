/*
 * Gathers the middle-layer rebar settings for a platform from a borderless WinForms panel and
 * turns them into a MidRebarData. On load it fills the bar-type lists, applies saved defaults read
 * under "承台"/"中间钢筋参数", enables the groups to match the checkbox and shows a picture. CheckData
 * only reports empty fields, and GetMiddleRebarData converts the text boxes to numbers.
 * ModifyMidRebarXMLConfigParam writes the current control values back into the same dictionary
 * that loading filled. The checkbox gates everything: when it is unchecked, validation passes and
 * no data is produced.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using IxroBex.CommonClasses;
using Autodesk.Revit.UI;

namespace IxroBex.ShowDialog.Platform
{
    public partial class PlatformMidRebarForm : Form
    {
        public PlatformMidRebarForm()
        {
            InitializeComponent();
            // This must run after InitializeComponent because it collects the controls that call
            // creates; the load and record steps then use these lists.
            InitializeControlBox();
        }

        public MidRebarData GetMiddleRebarData()
        {
            // Returns null when the middle layer is unchecked, so callers must handle a missing
            // result.
            return HandlingMiddleRebarParamter();
        }

        public bool CheckData()
        {
            // A disabled middle layer needs no input, so it always passes.
            if (!checkBoxEnable.Checked)
            {
                return true;
            }
            // Each empty field shows its own dialog instead of stopping at the first one, so a
            // single call can raise several dialogs.
            bool bCheckPassed = true;
            if (textBoxXValue.Text == string.Empty)
            {
                TaskDialog.Show("中间层钢筋格式错误", "X向规格分布值为空！");
                bCheckPassed = false;
            }
            if (textBoxYValue.Text == string.Empty)
            {
                TaskDialog.Show("中间层钢筋格式错误", "Y向规格分布值为空！");
                bCheckPassed = false;
            }
            if (textBoxBend.Text == string.Empty)
            {
                TaskDialog.Show("中间层钢筋格式错误", "X向弯折长度值为空！");
                bCheckPassed = false;
            }
            if (textBoxQiBu.Text == string.Empty)
            {
                TaskDialog.Show("中间层钢筋格式错误", "Y向弯折长度值为空！");
                bCheckPassed = false;
            }
            if (textBoxRowsValue.Text == string.Empty)
            {
                TaskDialog.Show("中间层钢筋格式错误", "Y向弯折长度值为空！");
                bCheckPassed = false;
            }
            return bCheckPassed;
        }

        /// <summary>
        /// Only keys already present in the loaded defaults are updated; no new keys are added.
        /// Nothing is updated when no defaults were loaded.
        /// </summary>
        public void ModifyMidRebarXMLConfigParam()
        {
            // The map starts as an empty dictionary, but LoadDefaultUIConfigParam replaces it with
            // whatever the lookup returns, which may be null.
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonToolUnit.CommonTools.RecordControlBoxValue(m_allComboBox, m_allTextBox, m_mapXMLConfigUIParam);
            CommonToolUnit.CommonTools.RecordControlBoxValue(checkBoxEnable, m_mapXMLConfigUIParam);
        }
        private void InitializeControlBox()
        {
            // These two lists decide which controls are restored from and recorded to the config
            // dictionary; a control left out is neither loaded nor saved.
            m_allComboBox = new List<ComboBox>();
            m_allComboBox.Add(comboBoxXType);
            m_allComboBox.Add(comboBoxYType);
            m_allComboBox.Add(comboBoxXLayout);
            m_allComboBox.Add(comboBoxYLayout);
            m_allComboBox.Add(comboBoxRowsStyle);

            m_allTextBox = new List<TextBox>();
            m_allTextBox.Add(textBoxXValue);
            m_allTextBox.Add(textBoxYValue);
            m_allTextBox.Add(textBoxBend);
            m_allTextBox.Add(textBoxQiBu);
            m_allTextBox.Add(textBoxRowsValue);
        }

        private void PlatformMidRebarForm_Load(object sender, EventArgs e)
        {
            // The order matters: bar types must be in the combo boxes before the defaults select
            // among them, and the group enabling reads the checkbox value the defaults have just
            // set.
            AddBarTypeToComboBox();//添加钢筋类型到控件
            LoadDefaultUIConfigParam();//加载默认的UI配置参数
            SetControlBoxState();
            CommonToolUnit.CommonTools.SetPicture("PlatformMid.png", this.pictureBoxMiddle);
        }
        private void checkBoxEnable_CheckStateChanged(object sender, EventArgs e)
        {
            SetControlBoxState();
        }

        /// <summary>
        /// 设置控件的状态：Enabled属性
        /// </summary>
        private void SetControlBoxState()
        {
            // Only the four groups follow the checkbox; the checkbox itself and the picture stay
            // active so the layer can be turned back on.
            groupBoxStandard.Enabled = checkBoxEnable.Checked;
            groupBoxBend.Enabled = checkBoxEnable.Checked;
            groupBoxQiBu.Enabled = checkBoxEnable.Checked;
            groupBoxRows.Enabled = checkBoxEnable.Checked;
        }
        /// <summary>
        /// 将钢筋类型添加到控件中
        /// </summary>
        private void AddBarTypeToComboBox()
        {
            IList<ComboBox> listPlatformComboBox = new List<ComboBox>();
            listPlatformComboBox.Add(comboBoxXType);
            listPlatformComboBox.Add(comboBoxYType);
            CommonToolUnit.CommonTools.SetBarTypeComboBoxData(this, listPlatformComboBox);
        }

        /// <summary>
        /// 加载默认的参数
        /// </summary>
        private void LoadDefaultUIConfigParam()
        {
            // If the lookup returns null, the controls keep their designer defaults and the map
            // stays null, so ModifyMidRebarXMLConfigParam later does nothing.
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().
                GetUIConfigInfoByName("承台", "中间钢筋参数");
            if (m_mapXMLConfigUIParam == null)
            {
                return;
            }
            CommonToolUnit.CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
            CommonToolUnit.CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
            CommonToolUnit.CommonTools.SetControlBoxValue(checkBoxEnable, m_mapXMLConfigUIParam);
        }

        /// <summary>
        /// 处理中间层钢筋的数据
        /// </summary>
        /// <returns>处理完成后的数据</returns>
        private MidRebarData HandlingMiddleRebarParamter()
        {
            if (!checkBoxEnable.Checked)
            {
                return null;
            }
            MidRebarData rebarData = new MidRebarData();

            foreach (TextBox stTextBox in m_allTextBox)
            {
                if(stTextBox.Text == string.Empty)
                {
                    stTextBox.Text = "0";
                }
            }
            string szContent = comboBoxRowsStyle.SelectedItem as string;
            ERebarLayoutType layoutType = CommonToolUnit.CommonTools.GetRebarLayoutTypeByName(szContent);
            rebarData.RowsLayoutStyle = layoutType;

            // With spacing ("按间距") the row value is a length in millimetres and becomes feet, e.g.
            // 200 becomes about 0.656; otherwise it stays a plain count such as 3.
            if ("按间距" == szContent)
            {
                //放大系数 1/304.8
                rebarData.RowsLayoutValue = Convert.ToDouble(textBoxRowsValue.Text) * CCommonFunc.sc_fMMToFeet;
            }
            else
            { 
                rebarData.RowsLayoutValue = Convert.ToDouble(textBoxRowsValue.Text);
            }

            // Bend length and start distance are always converted from millimetres to feet,
            // whatever layout is chosen.
            rebarData.BendingLength = Convert.ToDouble(textBoxBend.Text) * CCommonFunc.sc_fMMToFeet;
            rebarData.QiBuDistance = Convert.ToDouble(textBoxQiBu.Text) * CCommonFunc.sc_fMMToFeet;


            // The X and Y directions are built the same way: bar type by name, layout by name, and
            // the value text passed through as an unconverted string.
            szContent = comboBoxXType.SelectedItem as string;
            RebarBarType rebarBarType = RevitMgr.CRevitMgr.GetInstance.GetRebarBarTypeByName(szContent);
            szContent = comboBoxXLayout.SelectedItem as string;
            layoutType = CommonToolUnit.CommonTools.GetRebarLayoutTypeByName(szContent);
            szContent = textBoxXValue.Text;
            rebarData.XDirectionStandard = new RebarStandards(rebarBarType, layoutType, szContent);

            szContent = comboBoxYType.SelectedItem as string;
            rebarBarType = RevitMgr.CRevitMgr.GetInstance.GetRebarBarTypeByName(szContent);
            szContent = comboBoxYLayout.SelectedItem as string;
            layoutType = CommonToolUnit.CommonTools.GetRebarLayoutTypeByName(szContent);
            szContent = textBoxYValue.Text;
            rebarData.YDirectionStandard = new RebarStandards(rebarBarType, layoutType, szContent);
            return rebarData;
        }
    }
}
