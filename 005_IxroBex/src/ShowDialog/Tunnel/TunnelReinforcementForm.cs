/*
 * Collects tunnel rebar settings in a modal Revit dialog and returns them to callers through the
 * ITunnelReinforcementForm getters. On Load the bar-type combos are filled first. Saved values
 * from the "隧道"/"配筋参数" config section are then written into controls matched by Name. OK rejects
 * any empty text box, turns each rebar row into an stRebarPtyParam keyed by ERebarCategory, stores
 * the node type and A, writes control values back to the config and closes with DialogResult.OK.
 * The result map stays empty until that path has run, so the getters only carry input after OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using RevitMgr;
using IxroBex.CommonClasses;
using CommonToolUnit;
using LBControls;
using Autodesk.Revit.DB.Structure;


namespace IxroBex.ShowDialog.Tunnel
{
    public partial class TunnelReinforcementForm : Form, ITunnelReinforcementForm
    {
     
        /// <summary>
        /// Config values keyed by control Name. Load replaces this with the manager's result; if
        /// that is null, both loading and saving are skipped.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam = new Dictionary<string, string>();
        /// <summary>
        /// Results keyed by the int value of ERebarCategory, filled only by HandlingUIParameters.
        /// </summary>
        private Dictionary<int, stRebarPtyParam> m_mapExchangedUIParam = new Dictionary<int, stRebarPtyParam>();
        /// <summary>
        /// Bar types by name, fetched from CRevitMgr when the form is constructed.
        /// </summary>
        private Dictionary<string, RebarBarType> m_mapNameToRebarBarType = null;
        /// <summary>
        /// Controls whose values are loaded from and recorded back to the config by their Name.
        /// </summary>
        private List<ComboBox> m_listComboBox = new List<ComboBox>();
        private List<TextBox> m_listTextBox = new List<TextBox>();

        /// <summary>
        /// These keep their default values unless node two is selected when OK is pressed.
        /// </summary>
        private ENodeType m_eJieDianType;
        private double m_dParamaterA;
        private double m_dparamaterB;

        public TunnelReinforcementForm()
        {
            // InitializeComponent must run before InitBox, because InitBox stores references to
            // the controls it creates, which are null before that.
            InitializeComponent();
            InitializeRebarbarType();
            InitBox();
        }
        private void InitBox()
        {
            //存放TextBox控件
            m_listTextBox.Clear();
            // The hidden inner-side boxes are in this list too, so OK's empty check and the config
            // save both cover them.
            m_listTextBox.Add(textBoxNCYGZX);
            m_listTextBox.Add(textBoxWCYGZX);
            m_listTextBox.Add(textBoxNCECZX);
            m_listTextBox.Add(textBoxWCECZX);
            m_listTextBox.Add(textBoxLG);
            m_listTextBox.Add(textBoxHX);
            // textBoxA is checked for emptiness on OK even while node one hides it.
            m_listTextBox.Add(textBoxA);

            //存放ComboBox控件
            m_listComboBox.Clear();
            m_listComboBox.Add(comboBoxNCYGZX);
            m_listComboBox.Add(comboBoxWCYGZX);
            m_listComboBox.Add(comboBoxNCECZX);
            m_listComboBox.Add(comboBoxWCECZX);
            m_listComboBox.Add(comboBoxLG);
            m_listComboBox.Add(comboBoxHX);
            // The four layout-rule combos and the node combo are also persisted by Name.
            m_listComboBox.Add(comboBoxNCYGZXLX);
            m_listComboBox.Add(comboBoxWCYGZXLX);
            m_listComboBox.Add(comboBoxNCECZXLX);
            m_listComboBox.Add(comboBoxWCECZXLX);
            m_listComboBox.Add(comboBoxHXZJJD);
        }

        //获得输入的配筋信息
        public stRebarPtyParam GetRebarUIParaByCategory(ERebarCategory eCategory)
        {
            // Before OK has run, or after Cancel, no entry exists and a default-constructed
            // stRebarPtyParam is returned.
            if (m_mapExchangedUIParam.ContainsKey((int)eCategory))
            {
                return m_mapExchangedUIParam[(int)eCategory];
            }
            else
            {
                return new stRebarPtyParam();
            }
        }

        public ENodeType GetNodeType()
        {
            return m_eJieDianType;
        }

        public double GetParamaterA()
        {
            return m_dParamaterA;
        }
        public double GetParamaterB()
        {
            return m_dparamaterB;
        }

        private void InitializeRebarbarType()
        {
            m_mapNameToRebarBarType = CRevitMgr.GetInstance.GetRebarbarType();
        }

        private void SetUIDefaultConfigParam()
        {
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("隧道", "配筋参数");
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }

            // Text boxes receive the stored string exactly as saved.
            foreach (TextBox textBox in m_listTextBox)
            {
                if (m_mapXMLConfigUIParam.ContainsKey(textBox.Name))
                {
                    textBox.Text = m_mapXMLConfigUIParam[textBox.Name];
                }
            }

            foreach (ComboBox cmb in m_listComboBox)
            {
                if (m_mapXMLConfigUIParam.ContainsKey(cmb.Name))
                {
                    // FindString returns the first item that starts with the stored text, or -1
                    // when none does, and -1 clears the selection. Setting comboBoxHXZJJD's index
                    // raises SelectedIndexChanged, which loads the node pictures.
                    int nIndex=cmb.FindString(m_mapXMLConfigUIParam[cmb.Name]);
                    cmb.SelectedIndex=nIndex;
                }
            }
        }

        private void TunnelReinforcementForm_Load(object sender, EventArgs e)
        {
            // The combos need their items before SetUIDefaultConfigParam searches them, so this
            // order must stay.
            SetComboBoxData();
            SetUIDefaultConfigParam();
        }

        private void SetComboBoxData()
        {
            IList<ComboBox> cmbCoverList = new List<ComboBox>();
            cmbCoverList.Add(comboBoxNCYGZX);
            cmbCoverList.Add(comboBoxWCYGZX);
            cmbCoverList.Add(comboBoxNCECZX);
            cmbCoverList.Add(comboBoxWCECZX);
            cmbCoverList.Add(comboBoxHX);
            cmbCoverList.Add(comboBoxLG);
            // CommonTools fills these six combos. Their selected text is later passed to
            // GetRebarBarTypeByName.
            CommonTools.SetBarTypeComboBoxData(this, cmbCoverList);
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The foreach casts each entry to LBTextBox to read LBName. Every box in the list is
            // declared as LBTextBox.
            foreach (LBTextBox textBox in m_listTextBox)
            {
                if (string.Empty == textBox.Text)
                {
                    // Returning here leaves the dialog open with nothing stored or saved.
                    TaskDialog.Show("提示", textBox.LBName + "不能为空");
                    return ;
                }
            }


            // Parsing runs before the config is written, so a conversion exception stops the save
            // and the close.
            HandlingUIParameters();
            ModifyXMLConfigParam();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void HandlingUIParameters()
        {
            string strLayoutRule;
            string strBarType;
            double dSpacing;

            // Node one leaves the type, A and B unchanged. For node two, text "50" in textBoxA
            // gives A = B = 50.
            string strHXZJJD = comboBoxHXZJJD.SelectedItem as string;
            if ("节点二" == strHXZJJD)
            {
                m_eJieDianType = ENodeType.eNode_TypeSecond;
                m_dParamaterA = Convert.ToDouble(textBoxA.Text);
                m_dparamaterB = m_dParamaterA;
            }

            stRebarPtyParam stRebarPty;
            strBarType = comboBoxWCECZX.SelectedItem as string;
            strLayoutRule = comboBoxWCECZXLX.SelectedItem as string;
            dSpacing = Convert.ToDouble(textBoxWCECZX.Text);
            // For each row, the rule name is mapped through CommonTools, the spacing is parsed
            // from the text box, and the bar type is looked up by name in CRevitMgr.
            // Dictionary.Add throws when a key already exists, so this method must run only once
            // per form; OK closes the form right after it.
            stRebarPty=new stRebarPtyParam(CommonTools.GetRebarLayoutTypeByName(strLayoutRule), dSpacing, CRevitMgr.GetInstance.GetRebarBarTypeByName(strBarType));
            m_mapExchangedUIParam.Add((int)ERebarCategory.WaiCeErChenZongXiang, stRebarPty);


            strBarType = comboBoxNCECZX.SelectedItem as string;
            strLayoutRule = comboBoxNCECZXLX.SelectedItem as string;
            dSpacing = Convert.ToDouble(textBoxNCECZX.Text);
            stRebarPty = new stRebarPtyParam(CommonTools.GetRebarLayoutTypeByName(strLayoutRule), dSpacing, CRevitMgr.GetInstance.GetRebarBarTypeByName(strBarType));
            m_mapExchangedUIParam.Add((int)ERebarCategory.NeiCeErChenZongXiang, stRebarPty);


            strBarType = comboBoxWCYGZX.SelectedItem as string;
            strLayoutRule = comboBoxWCYGZXLX.SelectedItem as string;
            dSpacing = Convert.ToDouble(textBoxWCYGZX.Text);
            stRebarPty = new stRebarPtyParam(CommonTools.GetRebarLayoutTypeByName(strLayoutRule), dSpacing, CRevitMgr.GetInstance.GetRebarBarTypeByName(strBarType));
            m_mapExchangedUIParam.Add((int)ERebarCategory.WaiCeYangGongZongXiang, stRebarPty);
           

            strBarType = comboBoxNCYGZX.SelectedItem as string;
            strLayoutRule = comboBoxNCYGZXLX.SelectedItem as string;
            dSpacing = Convert.ToDouble(textBoxNCYGZX.Text);
            stRebarPty = new stRebarPtyParam(CommonTools.GetRebarLayoutTypeByName(strLayoutRule), dSpacing, CRevitMgr.GetInstance.GetRebarBarTypeByName(strBarType));
            m_mapExchangedUIParam.Add((int)ERebarCategory.NeiCeYangGongZongXiang, stRebarPty);


            strBarType = comboBoxLG.SelectedItem as string;
            // Tie bars have no rule combo and always use "按间距".
            strLayoutRule = "按间距";
            // textBoxLG is read-only and copies textBoxHX through textBoxHX_TextChanged, so this
            // spacing equals the hoop spacing.
            dSpacing = Convert.ToDouble(textBoxLG.Text);
            stRebarPty = new stRebarPtyParam(CommonTools.GetRebarLayoutTypeByName(strLayoutRule), dSpacing, CRevitMgr.GetInstance.GetRebarBarTypeByName(strBarType));
            m_mapExchangedUIParam.Add((int)ERebarCategory.LaGou, stRebarPty);
          

            strBarType = comboBoxHX.SelectedItem as string;
            // Hoop bars also have a fixed "按间距" rule.
            strLayoutRule = "按间距";
            dSpacing = Convert.ToDouble(textBoxHX.Text);
            stRebarPty = new stRebarPtyParam(CommonTools.GetRebarLayoutTypeByName(strLayoutRule), dSpacing, CRevitMgr.GetInstance.GetRebarBarTypeByName(strBarType));
            m_mapExchangedUIParam.Add((int)ERebarCategory.HuanXiangZhuJin, stRebarPty);
        }


        private void ModifyXMLConfigParam()
        {
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }

            // Control values go into the same dictionary that was loaded at startup, and then the
            // manager saves it.
            CommonTools.RecordControlBoxValue(m_listComboBox, m_listTextBox, m_mapXMLConfigUIParam);
            CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
        }

        private void comboBoxHXZJJD_SelectedIndexChanged(object sender, EventArgs e)
        {
            string strSelectedItem = comboBoxHXZJJD.SelectedItem as string;
            string strPath=null;
            string strstylePath=null;

            if ("节点一" == strSelectedItem)
            {
                // The pictures are found in a "res" folder beside the parent of
                // CommonTools.GetFolderPath().
                strPath = System.IO.Path.Combine(CommonTools.GetFolderPath(), "..", "res", "TNodeOne.png");
                strstylePath = System.IO.Path.Combine(CommonTools.GetFolderPath(), "..", "res", "TStyleOne.png");
                // The A input is shown only for node two.
                SetSecondTypeNodeState(false);
            }
            else if ("节点二" == strSelectedItem)
            {
                strPath = System.IO.Path.Combine(CommonTools.GetFolderPath(), "..", "res", "TNodeTwo.png");
                strstylePath = System.IO.Path.Combine(CommonTools.GetFolderPath(), "..", "res", "TStyleTwo.png");
                SetSecondTypeNodeState(true);
            }
            // A cleared selection names no picture, so the shown ones stay.
            if (null == strPath)
            {
                return;
            }

            Image img = Image.FromFile(strPath);
            Image styleImg = Image.FromFile(strstylePath);

            // The pictures replaced are disposed, which frees their files.
            if (img != null)
            {
                Image oldImg = pictureBoxHXZJJD.Image;
                pictureBoxHXZJJD.Image = img;
                oldImg?.Dispose();
            }
            if (styleImg != null)
            {
                Image oldStyleImg = pictureBoxStyle.Image;
                pictureBoxStyle.Image = styleImg;
                oldStyleImg?.Dispose();
            }

        }

        private void SetSecondTypeNodeState(bool bVisble)
        {
            textBoxA.Visible = bVisble;
            labelA.Visible = bVisble;
            // Update repaints the form right away so the visibility change shows at once.
            this.Update();

        }

        private void textBoxHX_TextChanged(object sender, EventArgs e)
        {
            // Keeps the read-only tie-bar spacing equal to the hoop spacing as the user types.
            textBoxLG.Text = textBoxHX.Text;
        }

        private void ModifyComboBoxDropDownWidth()
        {
            List<ComboBox> listCombobox = new List<ComboBox>();
            listCombobox.Add(comboBoxHX);
            listCombobox.Add(comboBoxLG);
            listCombobox.Add(comboBoxWCECZX);
            listCombobox.Add(comboBoxWCYGZX);
            listCombobox.Add(comboBoxNCECZX);
            listCombobox.Add(comboBoxNCYGZX);
            // Hands the six bar-type combos and the form to CommonTools.SetComboBoxDropDownWidth.
            CommonTools.SetComboBoxDropDownWidth(this, listCombobox);
        }


    }
}
