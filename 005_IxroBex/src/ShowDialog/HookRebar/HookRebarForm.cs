/*
 * Collects hook-rebar settings: bar type, parallel or staggered layout, spacing, hook angle and
 * generation direction. The direction can be typed in or derived from a picked edge. "Select edge"
 * records inputs into the defaults map without saving and closes with OK and the flag set. The
 * caller then passes the edge to SetSelectEdge and reopens the dialog, and Load restores the
 * controls from the defaults. Only "OK" validates, clears the flag and saves the defaults.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.CommonClasses;
using LBControls;
using RevitMgr;

namespace IxroBex.ShowDialog.HookRebar
{
    /// <summary>
    /// 拉钩筋界面。点“选择参考边”时以 OK 关闭并置 m_bSelEdgeFlag，调用方拾取边后经 SetSelectEdge
    /// 交回，再次打开界面；点“确定”时清除该标志。
    /// </summary>
    public partial class HookRebarForm : Form
    {
        /// <summary>
        /// Read by the caller after the dialog closes with OK, to tell an edge request from a final
        /// confirmation.
        /// </summary>
        public bool m_bSelEdgeFlag = false;

        private Dictionary<string, string> m_mapXMLConfigUIParam;
        private List<ComboBox> m_allComboBox;
        private List<TextBox> m_allTextBox;

        public HookRebarForm()
        {
            InitializeComponent();
            m_allComboBox = new List<ComboBox>() { comboBoxRebarType, comboBoxLayType };
            m_allTextBox = new List<TextBox>() { textBoxLayValue, textBoxHookAngle, textBoxDirection };
        }

        /// <summary>
        /// 弯钩角度，单位为度
        /// </summary>
        public double GetHookAngle()
        {
            return Convert.ToDouble(textBoxHookAngle.Text);
        }

        /// <summary>
        /// 生成方向，单位为度
        /// </summary>
        public double GetGenerateDirection()
        {
            return Convert.ToDouble(textBoxDirection.Text);
        }

        public EHookLayType GetHookLayType()
        {
            // Any text other than the staggered item, including empty, yields parallel.
            if ("交错布置" == comboBoxLayType.Text)
            {
                return EHookLayType.eLayType_Cross;
            }
            return EHookLayType.eLayType_Parallel;
        }

        /// <summary>
        /// 分布间距 "截面内间距/截面间距"，单位为毫米
        /// </summary>
        public string GetRebarLayoutParam()
        {
            return textBoxLayValue.Text;
        }

        public RebarBarType GetRebarBarType()
        {
            return CRevitMgr.GetInstance.GetRebarBarTypeByName(comboBoxRebarType.SelectedItem as string);
        }

        /// <summary>
        /// 以参考边在当前视图平面内与水平向的夹角（0~180度，不含180）作为生成方向
        /// </summary>
        public void SetSelectEdge(Curve curve)
        {
            // Only the two endpoints are used, so for a curved edge this is the chord direction.
            XYZ dir = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            XYZ viewDir = CRevitMgr.GetInstance.GetRvtDoc().ActiveView.ViewDirection;
            XYZ right = XYZ.BasisX;
            XYZ up = XYZ.BasisY;
            // 非平面视图以竖直向为上
            if (Math.Abs(viewDir.Z) < 0.999)
            {
                right = XYZ.BasisZ.CrossProduct(viewDir).Normalize();
                up = viewDir.CrossProduct(right);
            }
            // 边不分方向：取 [0, 180)，水平边为 0
            double dbAngle = Math.Round(Math.Atan2(dir.DotProduct(up), dir.DotProduct(right)) * 180 / Math.PI, 2);
            textBoxDirection.Text = ((dbAngle % 180 + 180) % 180).ToString();
            // Writes the angle into the defaults map when that key exists, so a later record or
            // save carries it.
            if (null != m_mapXMLConfigUIParam && m_mapXMLConfigUIParam.ContainsKey(textBoxDirection.Name))
            {
                m_mapXMLConfigUIParam[textBoxDirection.Name] = textBoxDirection.Text;
            }
        }

        private void HookRebarForm_Load(object sender, EventArgs e)
        {
            // 每次打开都从默认值恢复；选边前的输入已写回默认值
            CommonTools.SetBarTypeComboBoxData(this, new List<ComboBox>() { comboBoxRebarType });
            m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("拉钩筋", "拉钩筋");
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonTools.SetControlBoxValue(m_allComboBox, m_mapXMLConfigUIParam);
            CommonTools.SetControlBoxValue(m_allTextBox, m_mapXMLConfigUIParam);
        }

        /// <summary>
        /// No validation happens here; the inputs are only recorded so they survive the reopen.
        /// </summary>
        private void buttonSelEdge_Click(object sender, EventArgs e)
        {
            m_bSelEdgeFlag = true;
            ModifyXMLConfigParam();
            this.DialogResult = DialogResult.OK;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            foreach (LBTextBox textBox in m_allTextBox)
            {
                if (string.Empty == textBox.Text)
                {
                    TaskDialog.Show("提示", textBox.LBName + "不能为空");
                    return;
                }
                double dbValue;
                // The spacing is skipped because its "a/b" form is not a number. The other boxes
                // must parse as doubles.
                if (textBoxLayValue != textBox && !double.TryParse(textBox.Text, out dbValue))
                {
                    TaskDialog.Show("提示", textBox.LBName + "必须为数字");
                    return;
                }
            }
            m_bSelEdgeFlag = false;
            ModifyXMLConfigParam();
            // Saving happens only on a final OK, which persists what edge selections recorded
            // earlier.
            CDefaultParametersMgr.CreateInstance().SaveUIConfigInfo();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 只更新默认值中已有的键
        /// </summary>
        private void ModifyXMLConfigParam()
        {
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            CommonTools.RecordControlBoxValue(m_allComboBox, m_allTextBox, m_mapXMLConfigUIParam);
        }
    }
}
