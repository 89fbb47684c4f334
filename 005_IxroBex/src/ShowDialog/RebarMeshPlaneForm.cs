/*
 * Collects the settings for a two-direction rebar mesh (horizontal and vertical bars) in a Revit
 * dialog and exposes them through getters that the caller reads after the dialog closes. The
 * constructor builds the control lists and the layout-type map, and loads saved UI values from
 * CDefaultParametersMgr. Load then fills the combo boxes from the Revit bar types and restores the
 * saved values onto the controls by control Name. OK runs CheckLayoutValue; only if it passes are
 * the control values recorded and saved back to the config and DialogResult set to OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.CommonClasses;
using RevitMgr;



namespace IxroBex.ShowDialog
{
    public partial class RebarMeshPlaneForm : Form
    {
        /// <summary>
        /// Converts millimetres to feet, Revit's internal length unit (1 ft = 304.8 mm); for
        /// example, 200 mm times this factor is about 0.656 ft.
        /// </summary>
        private const double c_dMillimetersToFoot = 0.0032808398950131;

        /// <summary>
        /// Index 0 holds the spacing-mode pattern and index 1 the count-mode pattern; the layout
        /// TextChanged handlers rely on this order from InitData.
        /// </summary>
        private IList<string> m_listsRegexs = new List<string>();
        /// <summary>
        /// Shared by the empty-value check, value restore on Load and RecordControlBoxValue; each
        /// box is matched to its saved value by its Name.
        /// </summary>
        private IList<LBControls.LBTextBox> m_listTextBoxs = new List<LBControls.LBTextBox>();
        private IList<System.Windows.Forms.ComboBox> m_listComboBoxs = new List<System.Windows.Forms.ComboBox>();
        /// <summary>
        /// Saved values keyed by control Name; it is replaced with an empty dictionary when nothing
        /// is found, so later lookups never dereference null.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam;
        /// <summary>
        /// Maps the layout combo's display text to the layout enum; its keys are the only items the
        /// layout combos ever get.
        /// </summary>
        private Dictionary<string, ERebarLayoutType> m_dicLayoutType;
        /// <summary>
        /// Stays null until Load runs; CheckLayoutValue and GetRabarParam dereference it, so they
        /// depend on Load having happened.
        /// </summary>
        private Dictionary<string, RebarBarType> m_mapNameToRebarBarType;
        public RebarMeshPlaneForm()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it adds the designer-created controls to the
            // lists.
            InitData();
        }

        public void InitData()
        {
            m_listComboBoxs.Add(comboBox_HRebarType);
            m_listComboBoxs.Add(comboBox_HLayType);
            m_listComboBoxs.Add(comboBox_VLayType);
            m_listComboBoxs.Add(comboBox_VRebarType);

            m_listTextBoxs.Add(textBox_HBendAngle);
            m_listTextBoxs.Add(textBox_HBendLength);
            m_listTextBoxs.Add(textBox_HLayValue);
            m_listTextBoxs.Add(textBox_HReserveLength);
            m_listTextBoxs.Add(textBox_HStartFrom);
            m_listTextBoxs.Add(textBox_VBendAngle);
            m_listTextBoxs.Add(textBox_VBendLength);
            m_listTextBoxs.Add(textBox_VLayValue);
            m_listTextBoxs.Add(textBox_VReserveLength);
            m_listTextBoxs.Add(textBox_VStartFrom);

            if (null == m_dicLayoutType)
            {
                m_dicLayoutType = new Dictionary<string, ERebarLayoutType>();
            }
            m_dicLayoutType.Clear();

            if (!m_dicLayoutType.ContainsKey("按间距"))
            {
                m_dicLayoutType.Add("按间距", ERebarLayoutType.eLayout_Interval);
            }
            if (!m_dicLayoutType.ContainsKey("按数量"))
            {
                m_dicLayoutType.Add("按数量", ERebarLayoutType.eLayout_Number);
            }
            // Reads the saved UI values for this dialog, looked up by a category name and a dialog
            // name.
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("钢筋网片", "平面布筋");

            if (null == m_mapXMLConfigUIParam)
            {
                m_mapXMLConfigUIParam = new Dictionary<string, string>();
            }
            //设置界面正则表达式
            m_listsRegexs.Add(@"^[,]?(([0-9]*)|([0-9]+\*([0-9]+)?))([,](([0-9]*)|([0-9]+\*([0-9]+)?)))*[,]?$");
            // The pattern above accepts comma-separated groups, each a plain spacing or
            // "count*spacing", such as "3*200,150"; this one accepts only digits, for a bar count.
            m_listsRegexs.Add(@"^([0-9]*)$");
        }

        /// <summary>
        /// Selects which group of controls, horizontal or vertical, a getter reads.
        /// </summary>
        public enum eMeshType
        {
            eHRebar,
            eVRebar
        };


        /// <summary>
        /// An unknown bar type name leaves pRebarBarType null; the layout value is passed on as raw
        /// text, so parsing the spacing or count is left to the consumer.
        /// </summary>
        public stRebarPtyParam GetRabarParam(RebarMeshPlaneForm.eMeshType eType)
        {
            RebarBarType pRebarBarType;
            // TryGetValue assigns its out parameter even on a miss, so an unknown layout text
            // yields the enum's default, eLayout_Interval.
            ERebarLayoutType layoutType;
            string layoutValue;

            if (eType == RebarMeshPlaneForm.eMeshType.eHRebar)
            {
                m_mapNameToRebarBarType.TryGetValue(comboBox_HRebarType.Text, out pRebarBarType);
                m_dicLayoutType.TryGetValue(comboBox_HLayType.Text, out layoutType);
                layoutValue = textBox_HLayValue.Text;
            }
            else
            {
                m_mapNameToRebarBarType.TryGetValue(comboBox_VRebarType.Text, out pRebarBarType);
                m_dicLayoutType.TryGetValue(comboBox_VLayType.Text, out layoutType);
                layoutValue = textBox_VLayValue.Text;
            }

            return new stRebarPtyParam(layoutType, layoutValue, pRebarBarType);
        }
        /// <summary>
        /// Returns raw text, which the designer regex allows to be a number or a comma-separated
        /// pair such as "50,80"; the caller does the splitting.
        /// </summary>
        public string GetStartFromDis(RebarMeshPlaneForm.eMeshType eType)
        {
            if (eType == RebarMeshPlaneForm.eMeshType.eHRebar)
            {
                return textBox_HStartFrom.Text;
            }
            return textBox_VStartFrom.Text;
        }

        /// <summary>
        /// Same as GetStartFromDis: raw text that may hold one number or a comma pair.
        /// </summary>
        public string GetReserveLength(RebarMeshPlaneForm.eMeshType eType)
        {
            if (eType == RebarMeshPlaneForm.eMeshType.eHRebar)
            {
                return textBox_HReserveLength.Text;
            }
            return textBox_VReserveLength.Text;
        }

        public double GetBendLength(RebarMeshPlaneForm.eMeshType eType)
        {
            if (eType == RebarMeshPlaneForm.eMeshType.eHRebar)
            {
                return Convert.ToDouble(textBox_HBendLength.Text);
            }
            return Convert.ToDouble(textBox_VBendLength.Text);
        }
        /// <summary>
        /// The angle regex also allows a single decimal point, so values like "45.5" parse here.
        /// </summary>
        public double GetBendAngle(RebarMeshPlaneForm.eMeshType eType)
        {
            if (eType == RebarMeshPlaneForm.eMeshType.eHRebar)
            {
                return Convert.ToDouble(textBox_HBendAngle.Text);
            }
            return Convert.ToDouble(textBox_VBendAngle.Text);
        }
       

        /// <summary>
        /// Returning before DialogResult is set keeps the dialog open so the user can correct the
        /// input.
        /// </summary>
        private void Ok_button_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutValue())
            {
                return;
            }

            this.ModifyXMLConfigParam();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks run in a fixed order; the first failure shows a TaskDialog message and returns
        /// false.
        /// </summary>
        private bool CheckLayoutValue()
        {
            //检查输入东西是否合法

            foreach (LBControls.LBTextBox textbox in m_listTextBoxs)
            {
                // Covers all ten text boxes, including the layout value in count mode.
                if (string.Equals(string.Empty, textbox.Text))
                {
                    TaskDialog.Show("提示", textbox.LBName + "不能为空");
                    return false;
                }
            }
            // When the bar type list is empty, the combo's Text is empty and no key matches, so OK
            // is refused here.
            if (!m_mapNameToRebarBarType.ContainsKey(comboBox_HRebarType.Text))
            {
                TaskDialog.Show("提示", "横筋钢筋类型不能为空");
                return false;
            }
            // Spacing limits are checked only in spacing mode; a count value needs only to be
            // non-empty.
            if ("按间距" == comboBox_HLayType.Text)
            {
                IList<double> dis = new List<double>();
                // For "3*200,150" the groups are "3*200" and "150"; "3*200" splits into
                // ["3","200"] and only the spacing 200 is kept. A leading or trailing comma gives
                // an empty group, which is rejected below.
                string[] disgroups = textBox_HLayValue.Text.Split(',');
                foreach (var str in disgroups)
                {
                    string[] subgroup = str.Split('*');
                    // An empty group ("200,") or a count with no spacing ("3*") is an empty value.
                    if (string.Equals(string.Empty, subgroup[subgroup.Count() - 1]))
                    {
                        TaskDialog.Show("提示", textBox_HLayValue.LBName + "不能为空");
                        return false;
                    }
                    // The spacing regex allows at most one '*' per group, so a group splits into
                    // one or two parts.
                    if (subgroup.Count() == 1)
                    {
                        dis.Add(Convert.ToDouble(subgroup[0])* c_dMillimetersToFoot);
                    }
                    else if (subgroup.Count() == 2)
                    {
                        dis.Add(Convert.ToDouble(subgroup[1]) * c_dMillimetersToFoot);
                    }
                }

                // The lookup succeeds here because the ContainsKey check above already passed.
                RebarBarType pRebarBarType = null;
                string rebarName = comboBox_HRebarType.Text;
                if (rebarName != null)
                {
                    m_mapNameToRebarBarType.TryGetValue(rebarName, out pRebarBarType);
                }

                // Each spacing goes back to millimetres and is compared with the bar diameter in
                // millimetres, rounded to a whole number by "f0". For example, a 20 mm bar rejects
                // a spacing of 15 and shows 20 in the message.
                foreach (var value in dis)
                {
                    double v = value;
                    v /= c_dMillimetersToFoot;
                    double diameter = pRebarBarType.BarDiameter / c_dMillimetersToFoot;

                    string s = diameter.ToString("f0");
                    int size = System.Convert.ToInt32(s);
                    if (v < size)
                    {
                        s = "横向钢筋间距不能小于一个钢筋直径 (" + s + ")";
                        TaskDialog.Show("提示", s);
                        return false;
                    }

                }

            }

            // Repeats the horizontal checks for the vertical bars, but only once the horizontal
            // ones have passed.
            if (!m_mapNameToRebarBarType.ContainsKey(comboBox_VRebarType.Text))
            {
                TaskDialog.Show("提示", "纵筋钢筋类型不能为空");
                return false;
            }
            if ("按间距" == comboBox_VLayType.Text)
            {
                IList<double> dis = new List<double>();
                string[] disgroups = textBox_VLayValue.Text.Split(',');
                foreach (var str in disgroups)
                {
                    string[] subgroup = str.Split('*');
                    if (string.Equals(string.Empty, subgroup[subgroup.Count() - 1]))
                    {
                        TaskDialog.Show("提示", textBox_VLayValue.LBName + "不能为空");
                        return false;
                    }
                    if (subgroup.Count() == 1)
                    {
                        dis.Add(Convert.ToDouble(subgroup[0]) * c_dMillimetersToFoot);
                    }
                    else if (subgroup.Count() == 2)
                    {
                        dis.Add(Convert.ToDouble(subgroup[1]) * c_dMillimetersToFoot);
                    }

                }

                RebarBarType pRebarBarType = null;
                string rebarName = comboBox_VRebarType.Text;
                if (rebarName != null)
                {
                    m_mapNameToRebarBarType.TryGetValue(rebarName, out pRebarBarType);
                }

                foreach (var value in dis)
                {
                    double v = value;
                    v /= c_dMillimetersToFoot;
                    double diameter = pRebarBarType.BarDiameter / c_dMillimetersToFoot;

                    string s = diameter.ToString("f0");
                    int size = System.Convert.ToInt32(s);

                    if (v < size)
                    {
                        s = "纵向钢筋间距不能小于一个钢筋直径 (" + s + ")";
                        TaskDialog.Show("提示", s);
                        return false;
                    }

                }

            }
            return true; 
        }

        /// <summary>
        /// Bar type names become the items of both bar type combos; a null result becomes an empty
        /// map, which leaves the combos empty and makes OK fail the type check.
        /// </summary>
        private void RebarMeshPlaneForm_Load(object sender, EventArgs e)
        {
            comboBox_HRebarType.Items.Clear();
            comboBox_VRebarType.Items.Clear();
            //获得钢筋名称
            m_mapNameToRebarBarType = CRevitMgr.GetInstance.GetRebarbarType();
            if (null == m_mapNameToRebarBarType)
            {
                m_mapNameToRebarBarType = new Dictionary<string, RebarBarType>();
            }
            foreach (var pair in m_mapNameToRebarBarType)
            {
                var name = pair.Key;
                if (!comboBox_HRebarType.Items.Contains(name))
                {
                    this.comboBox_HRebarType.Items.Add(name);

                }
                if (!comboBox_VRebarType.Items.Contains(name))
                {
                    this.comboBox_VRebarType.Items.Add(name);

                }
            }
            foreach (var pair in m_dicLayoutType)
            {
                if (!comboBox_HLayType.Items.Contains(pair.Key))
                {
                    this.comboBox_HLayType.Items.Add(pair.Key);

                }
                if (!comboBox_VLayType.Items.Contains(pair.Key))
                {
                    this.comboBox_VLayType.Items.Add(pair.Key);

                }
            }
            CommonTools.SetComboBoxDropDownWidth(this, m_listComboBoxs);

            // An empty combo is skipped. A saved value that is no longer among the items falls
            // back to the first item, and a combo with no saved entry is left as it is.
            foreach (var cmbox in m_listComboBoxs)
            {
                if (cmbox.Items.Count == 0)
                {
                    continue;
                }

                if (m_mapXMLConfigUIParam.ContainsKey(cmbox.Name))
                {
                    string defalutvalue = m_mapXMLConfigUIParam[cmbox.Name];
                    if (cmbox.Items.Contains(defalutvalue))
                    {
                        // Setting Text on a layout combo raises its TextChanged event, so the
                        // value box's regex follows the restored mode.
                        cmbox.Text = defalutvalue;
                    }
                    else
                    {
                        cmbox.Text = cmbox.Items[0] as string;
                    }
                }
            }
            // Saved text replaces the designer defaults such as "200" or "90" as it stands, with
            // no regex check.
            foreach (var textbox in m_listTextBoxs)
            {
                if (m_mapXMLConfigUIParam.ContainsKey(textbox.Name))
                {
                    textbox.Text = m_mapXMLConfigUIParam[textbox.Name];
                }
            }
        }

        /// <summary>
        /// Values are recorded into the shared map first and then written out, so the next dialog
        /// opens with them.
        /// </summary>
        private void ModifyXMLConfigParam()
        {
            CommonTools.RecordControlBoxValue(m_listComboBoxs, m_listTextBoxs, m_mapXMLConfigUIParam);
            CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
        }
        /// <summary>
        /// Closing with Cancel comes from the button's DialogResult set in the designer; nothing is
        /// saved on this path.
        /// </summary>
        private void Cancel_button_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Any text other than the spacing mode, including empty, switches the value box to digits
        /// only.
        /// </summary>
        private void comboBox_HLayType_TextChanged(object sender, EventArgs e)
        {
            if ("按间距" == comboBox_HLayType.Text)
            {
                this.textBox_HLayValue.LBRegex = m_listsRegexs[0];
            }
            else
            {
                this.textBox_HLayValue.LBRegex = m_listsRegexs[1];
            }
        }

        /// <summary>
        /// Mirrors the horizontal handler for the vertical layout combo and its value box.
        /// </summary>
        private void comboBox_VLayType_TextChanged(object sender, EventArgs e)
        {
            if ("按间距" == comboBox_VLayType.Text)
            {
                this.textBox_VLayValue.LBRegex = m_listsRegexs[0];
            }
            else
            {
                this.textBox_VLayValue.LBRegex = m_listsRegexs[1];
            }

        }
    }
}
