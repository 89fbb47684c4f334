/*
 * Shows the editable rebar layers for either the top or the bottom layer of a platform, and turns
 * them into a TopOrBotRebarData for the caller. SetPlatformFromType must be called first: it sets
 * the type, and the type chooses which saved parameter section LoadPreRecordValue fills the grid,
 * check box and row-spacing box from. Each grid row is one layer with seven cells in column order
 * (layer number, X type, X spacing, Y type, Y spacing, bend, start distance). The caller runs
 * CheckData before GetRebarData and then ModifyTopOrBotRebarXMLConfigParam, which writes the
 * edited values back into the same parameter dictionary. The row event handlers keep the layer
 * numbers consecutive and keep a copy of the first row so that a cleared grid can be refilled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using CommonToolUnit;
using IxroBex.CommonClasses;
using LBControls;
using RevitMgr;

namespace IxroBex.ShowDialog.Platform
{
    public partial class PlatformTopOrBotRebarForm : Form
    {
        /// <summary>
        /// Keys are control names (textBoxTopPitch.Name and the grid column names) and values are
        /// the saved texts; a grid column's value holds one entry per row joined by "/". It stays
        /// null when no section was found, and every method that reads it checks for that.
        /// </summary>
        private Dictionary<string, string> m_mapXMLConfigUIParam;              //配置文件项
        /// <summary>
        /// Set only by SetPlatformFromType; it chooses the check box text, the picture and the
        /// saved parameter section.
        /// </summary>
        private EPlatformRebarType m_RebarType;
        /// <summary>
        /// Replaced with a new object on each GetRebarData call that gets past the check box test.
        /// </summary>
        private TopOrBotRebarData m_TopOrBotRebarData;
        private stPlatformLevelRebarData m_firstLevelRebarData;  //记录表格第一行的数值


        public PlatformTopOrBotRebarForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any value other than E_BotRebar or E_TopRebar leaves the text and picture as they are,
        /// and no saved values are loaded because no section is looked up.
        /// </summary>
        public void SetPlatformFromType(EPlatformRebarType eType)
        {
            m_RebarType = eType;
            if (EPlatformRebarType.E_BotRebar == eType)
            {
                this.checkBoxEnable.Text = "下层钢筋";
                CommonTools.SetPicture(@"PlatformBot.png", pictureBoxTopOrBotRebar);
                
            }
            else if (EPlatformRebarType.E_TopRebar == eType)
            {
                this.checkBoxEnable.Text = "上层钢筋";
                CommonTools.SetPicture(@"PlatformTop.png", pictureBoxTopOrBotRebar);
                
            }
        
            // Must run after m_RebarType is set, because the type picks which section is read.
            LoadPreRecordValue();


        }

        public TopOrBotRebarData GetRebarData()
        {
            // 如果为关闭复选框状态 则直接返回null
            if (!this.checkBoxEnable.Checked)
            {
                return null;
            }
            m_TopOrBotRebarData = new TopOrBotRebarData();
            m_TopOrBotRebarData.EPlatformRebarType = this.m_RebarType;
            Dictionary<int, platformLevelRebars> mapLayerToRebars = new Dictionary<int, platformLevelRebars>();
            m_TopOrBotRebarData.strRowSpacing = this.textBoxTopPitch.Text;
            int iRowCount = this.dataGridViewRebar.RowCount;  //相当于PC中的CGridCtrl::GetRowCount
            //-1是因为DataGridView中有一行是默认的DefaultNewRow
            for (int iRowIndex = 0; iRowIndex < iRowCount - 1; iRowIndex++)
            {
                string strCellValue = string.Empty;
                List<string> lstCellValue = new List<string>();
                for (int iCellIndex = 0; iCellIndex < 7; iCellIndex++)
                {
                    // A combo cell whose saved name matched no bar type has a null value, so such
                    // a row makes the whole result null.
                    if (this.dataGridViewRebar.Rows[iRowIndex].Cells[iCellIndex].Value == null)
                    {
                        return null;
                    }
                    strCellValue = this.dataGridViewRebar.Rows[iRowIndex].Cells[iCellIndex].Value.ToString();
                    lstCellValue.Add(strCellValue);
                }

                platformLevelRebars platformLevelRebarData = new platformLevelRebars();
                // Cell 1 holds the X bar type name, shown in the combo box, and it is turned back
                // into the RebarBarType object here.
                RebarBarType barType = CRevitMgr.GetInstance.GetRebarBarTypeByName(lstCellValue[1]);
                if (null == barType)
                {
                    return null;
                }
                platformLevelRebarData.XBarType = barType;
                // The grid shows plain numbers, and each length is multiplied by
                // CCommonFunc.sc_fMMToFeet before it is stored.
                platformLevelRebarData.XSpacing = Convert.ToDouble(lstCellValue[2]) * CCommonFunc.sc_fMMToFeet;
                barType = CRevitMgr.GetInstance.GetRebarBarTypeByName(lstCellValue[3]);
                if (null == barType)
                {
                    return null;
                }
                platformLevelRebarData.YBarType = barType;
                platformLevelRebarData.YSpacing = Convert.ToDouble(lstCellValue[4]) * CCommonFunc.sc_fMMToFeet;
                platformLevelRebarData.Bending = Convert.ToDouble(lstCellValue[5]) * CCommonFunc.sc_fMMToFeet;
                platformLevelRebarData.QiBuDistance = Convert.ToDouble(lstCellValue[6]) * CCommonFunc.sc_fMMToFeet;
                // The key is the read-only layer number in cell 0, so if two rows had the same
                // number the later row would replace the earlier one.
                mapLayerToRebars[Convert.ToInt32(lstCellValue[0])] = platformLevelRebarData;
            }
            m_TopOrBotRebarData.MapLayerToRebars = mapLayerToRebars;


            return m_TopOrBotRebarData;
        }


        /// <summary>
        /// Returns true right away when the check box is off. Otherwise it checks the row-spacing
        /// count against the rows and then the numeric cells, and shows a dialog for the first
        /// problem it finds.
        /// </summary>
        public bool CheckData()
        {
            if (!this.checkBoxEnable.Checked)
            {
                return true;
            }
            bool bRet = true;
            int iRowCount = this.dataGridViewRebar.RowCount;  //相当于PC中的CGridCtrl::GetRowCount
            // An empty spacing box is only valid with a single layer, which is RowCount 2 because
            // the grid also counts its new row.
            if (string.Empty == this.textBoxTopPitch.Text)
            {
                if (iRowCount != 2)
                {
                    bRet = false;
                }
            }
            else
            {
                // N layers have N-1 gaps, so either one value is given for all gaps or one value
                // per gap. With 3 layers, RowCount is 4, and "200" or "200,150" pass while
                // "200,150,100" fails.
                string[] rowSpacing = this.textBoxTopPitch.Text.Split(',');
                if (rowSpacing.Length != 1 && rowSpacing.Length != iRowCount - 2)
                {
                    bRet = false;
                }
            }

            if (!bRet)
            {
                TaskDialog.Show(this.checkBoxEnable.Text, "排距格式错误！");
                this.textBoxTopPitch.Focus();
                this.textBoxTopPitch.Select(this.textBoxTopPitch.TextLength, 0);
                this.textBoxTopPitch.ScrollToCaret();
            }

            // The spacing, bending and start distance cells of every data row must be numbers.
            for (int iRowIndex = 0; bRet && iRowIndex < iRowCount - 1; iRowIndex++)
            {
                foreach (int iCellIndex in new int[] { 2, 4, 5, 6 })
                {
                    double dValue;
                    // Convert.ToString turns a null cell into an empty string, which fails
                    // TryParse, so an empty cell is also reported. The bRet test stops after the
                    // first failure so only one dialog is shown.
                    if (bRet && !double.TryParse(Convert.ToString(this.dataGridViewRebar.Rows[iRowIndex].Cells[iCellIndex].Value), out dValue))
                    {
                        TaskDialog.Show(this.checkBoxEnable.Text, this.dataGridViewRebar.Columns[iCellIndex].HeaderText + "格式错误！");
                        bRet = false;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Writes the current texts back into m_mapXMLConfigUIParam, but only for keys that are
        /// already in it.
        /// </summary>
        public void ModifyTopOrBotRebarXMLConfigParam()
        {
            // Nothing is updated when no defaults were loaded.
            if (null == m_mapXMLConfigUIParam)
            {
                return;
            }
            //处理排距
            if (m_mapXMLConfigUIParam.ContainsKey(this.textBoxTopPitch.Name))
            {
                if (this.textBoxTopPitch.Text != m_mapXMLConfigUIParam[this.textBoxTopPitch.Name])
                {
                    m_mapXMLConfigUIParam[this.textBoxTopPitch.Name] = this.textBoxTopPitch.Text;
                }
            }

            // 处理复选框
            CommonTools.RecordControlBoxValue(this.checkBoxEnable, m_mapXMLConfigUIParam);
            int iColumns = this.dataGridViewRebar.ColumnCount;
            //减1是因为表格有一行是DefaultNewRow
            int iRows = this.dataGridViewRebar.RowCount - 1;
            for (int iColumnIndex = 0; iColumnIndex < iColumns; iColumnIndex++)
            {
                string strColumn = this.dataGridViewRebar.Columns[iColumnIndex].Name;
                if (m_mapXMLConfigUIParam.ContainsKey(strColumn))
                {
                    string strValue = string.Empty;
                    for (int iRowIndex = 0; iRowIndex < iRows; iRowIndex++)
                    {
                        // Each row's cell becomes one "/" entry, so rows "1" and "2" in Column1
                        // give "1/2". A cell value that is not a string adds an empty entry, which
                        // keeps the positions aligned.
                        strValue += this.dataGridViewRebar.Rows[iRowIndex].Cells[iColumnIndex].Value as string;
                        if (iRowIndex != iRows - 1)
                        {
                            strValue += "/";
                        }
                    }

                    if (strValue != m_mapXMLConfigUIParam[strColumn])
                    {
                        m_mapXMLConfigUIParam[strColumn] = strValue;
                    }
                }
            }
        }

        /// <summary>
        /// 底部或者顶部DataGridView默认行值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridViewTopRebar_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // When the user enters the new row at any index but 0, a separate row with default
            // values is added through Rows.Add. When the grid has no data row, nothing is added.
            if (0 != e.Row.Index)
            {
                AddDefaultDataGridViewRow();
            }
        }

        /// <summary>
        /// Renumbers the layer column after rows are removed, and keeps m_firstLevelRebarData up to
        /// date when row 0 was among them.
        /// </summary>
        private void dataGridViewTopRebar_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // No row follows a removal at the end (Mono removes the new row when the grid binds, and every row on dispose).
            if (e.RowIndex >= this.dataGridViewRebar.Rows.Count)
            {
                return;
            }
            // Example: rows 1,2,3 plus the new row, and row index 1 is removed. Index 1 gets "2",
            // the next loop gives the new row at index 2 "3", and the line after the loops clears
            // that number again.
            for (int iRowIndex = 0; iRowIndex < e.RowCount; iRowIndex++)
            {
                this.dataGridViewRebar.Rows[e.RowIndex + iRowIndex].Cells[0].Value = (e.RowIndex + iRowIndex + 1).ToString();
            }

            for (int iRowIndex = e.RowIndex + e.RowCount; iRowIndex < this.dataGridViewRebar.Rows.Count; iRowIndex++)
            {
                this.dataGridViewRebar.Rows[iRowIndex].Cells[0].Value = (iRowIndex + 1).ToString();
            }

            // The last row is the new row, which must not show a layer number.
            this.dataGridViewRebar.Rows[this.dataGridViewRebar.Rows.Count - 1].Cells[0].Value = string.Empty;
            //第一行数据
            if (0 == e.RowIndex)
            {
                //说明表格中已经没有数据了，需要恢复记录的数据
                if (this.dataGridViewRebar.RowCount <= 1)
                {
                    // Once the last data row is removed, the saved first-row values are added
                    // back, so the grid always keeps at least one layer.
                    ResumeFirstRowData();
                    return;
                }
                GetFirstRowData();
            }
        }

        private void checkBoxEnable_CheckStateChanged(object sender, EventArgs e)
        {
            SetControlBoxState();
        }

        /// <summary>
        /// Only edits in row 0 are copied, because only the first row is kept for
        /// ResumeFirstRowData.
        /// </summary>
        private void dataGridViewRebar_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //说明为第一行数据
            if (0 == e.RowIndex)
            {
                GetFirstRowData();
            }
        }

        /// <summary>
        /// 加载DataGridView预值
        /// </summary>
        /// <returns></returns>
        private bool LoadDataGridViewPreValue()
        {
            // Reads the saved section for the current type and fills the grid with its rows. It
            // returns false when there is no section or the section has no Column1 entry.
            if (EPlatformRebarType.E_BotRebar == m_RebarType)
            {
                m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("承台","下层钢筋参数");
            }
            else if (EPlatformRebarType.E_TopRebar == m_RebarType)
            {
                 m_mapXMLConfigUIParam = CDefaultParametersMgr.CreateInstance().GetUIConfigInfoByName("承台", "上层钢筋参数");
            }

            if (null == m_mapXMLConfigUIParam)
            {
                return false;
            }
            //params[0]为行，params[1]为左面钢筋类型，params[2]为左边钢筋间距，params[3]为右边
            //钢筋类型，params[4]为右边钢筋间距，params[5]为弯曲，params[6]为起步距离
            Dictionary<string, string[]> map = new Dictionary<string, string[]>();

            int iColumns = this.dataGridViewRebar.ColumnCount;
            for (int iColumnIndex = 0; iColumnIndex < iColumns; iColumnIndex++)
            {
                string strColumn = this.dataGridViewRebar.Columns[iColumnIndex].Name;
            if (m_mapXMLConfigUIParam.ContainsKey(strColumn))
                {
                    string strValue = m_mapXMLConfigUIParam[strColumn];
                    // Each column's saved text is split on "/" into one value per row.
                    string[] values = strValue.Split('/');
                    map[strColumn] = values;
                }
            }
            
            if (!map.ContainsKey(@"Column1"))
            {
                return false;
            }
            // The row count comes from Column1 alone: a saved "1/2" gives two rows.
            int rowCount = map["Column1"].Length;
            List<stPlatformLevelRebarData> lstRebarData = new List<stPlatformLevelRebarData>();
            for (int i = 0; i < rowCount; i++)
            {
                stPlatformLevelRebarData rebarData = new stPlatformLevelRebarData();
                rebarData.row = map["Column1"][i];
                // Column2 to Column7 must be present, with at least as many "/" entries as
                // Column1, or these lookups throw.
                rebarData.XBarType = map["Column2"][i];
                rebarData.XSpacing = map["Column3"][i];
                rebarData.YBarType = map["Column4"][i];
                rebarData.YSpacing = map["Column5"][i];
                rebarData.Bending = map["Column6"][i];
                rebarData.QiBuDistance = map["Column7"][i];
                lstRebarData.Add(rebarData);
            }
            foreach (var item in lstRebarData)
            {
                this.SetDataGridViewRowValue(item);
            }
            return true;
        }

        /// <summary>
        /// 添加默认值
        /// </summary>
        private void AddDefaultDataGridViewRow()
        {
            // Builds one layer with fixed default sizes and spacings and adds it as a new row.
            stPlatformLevelRebarData rebarData = new stPlatformLevelRebarData();
            int iRowCount = this.dataGridViewRebar.RowCount;

            // RowCount still counts the new row, so with two data rows the added row is numbered
            // "3".
            rebarData.row = Convert.ToString(iRowCount);
            rebarData.XBarType = @"25 HRB335";
            rebarData.XSpacing = "200";
            rebarData.YBarType = @"25 HRB335";
            rebarData.YSpacing = "200";
            rebarData.Bending = "375";
            rebarData.QiBuDistance = "50";
            this.SetDataGridViewRowValue(rebarData);
        }


        /// <summary>
        /// Builds a row of seven cells in the same order as the grid columns and adds it.
        /// DataGridView inserts added rows above the new row.
        /// </summary>
        private void SetDataGridViewRowValue(stPlatformLevelRebarData data)
        {
            // Whichever row is numbered "1" becomes the copy that ResumeFirstRowData uses later.
            if (data.row == @"1")
            {
                this.m_firstLevelRebarData = data;
            }
            Dictionary<string, Autodesk.Revit.DB.Structure.RebarBarType> lstRebarbarType = CRevitMgr.GetInstance.GetRebarbarType();
            DataGridViewRow dataGridViewRow = new DataGridViewRow();
            DataGridViewTextBoxCell dataGridViewRowTextBoxCell = new DataGridViewTextBoxCell();
            dataGridViewRowTextBoxCell.Value = data.row;
            dataGridViewRow.Cells.Add(dataGridViewRowTextBoxCell);

            DataGridViewComboBoxCell dataGridViewRowComboBoxCell = new DataGridViewComboBoxCell();
            dataGridViewRowComboBoxCell.Sorted = false;
            // Every bar type name is added as a choice. The cell value is set only when the name
            // matches, so an unknown name leaves the cell empty.
            foreach (KeyValuePair<string, Autodesk.Revit.DB.Structure.RebarBarType> item in lstRebarbarType)
            {
                dataGridViewRowComboBoxCell.Items.Add(item.Key);
                if (data.XBarType == item.Key)
                {
                    dataGridViewRowComboBoxCell.Value = item.Key;
                }
            }
            dataGridViewRow.Cells.Add(dataGridViewRowComboBoxCell);

            DataGridViewTextBoxCell dataGridViewRowTextBoxCell1 = new DataGridViewTextBoxCell();
            dataGridViewRowTextBoxCell1.Value = data.XSpacing;
            dataGridViewRow.Cells.Add(dataGridViewRowTextBoxCell1);

            DataGridViewComboBoxCell dataGridViewRowComboBoxCell1 = new DataGridViewComboBoxCell();
            dataGridViewRowComboBoxCell1.Sorted = false;

            foreach (KeyValuePair<string, Autodesk.Revit.DB.Structure.RebarBarType> item in lstRebarbarType)
            {
                dataGridViewRowComboBoxCell1.Items.Add(item.Key);
                if (data.YBarType == item.Key)
                {
                    dataGridViewRowComboBoxCell1.Value = item.Key;
                }
            }
            dataGridViewRow.Cells.Add(dataGridViewRowComboBoxCell1);

            DataGridViewTextBoxCell dataGridViewRowTextBoxCell2 = new DataGridViewTextBoxCell();
            dataGridViewRowTextBoxCell2.Value = data.YSpacing;
            dataGridViewRow.Cells.Add(dataGridViewRowTextBoxCell2);

            DataGridViewTextBoxCell dataGridViewRowTextBoxCell3 = new DataGridViewTextBoxCell();
            dataGridViewRowTextBoxCell3.Value = data.Bending;
            dataGridViewRow.Cells.Add(dataGridViewRowTextBoxCell3);

            DataGridViewTextBoxCell dataGridViewRowTextBoxCell4 = new DataGridViewTextBoxCell();
            dataGridViewRowTextBoxCell4.Value = data.QiBuDistance;
            dataGridViewRow.Cells.Add(dataGridViewRowTextBoxCell4);
            this.dataGridViewRebar.Rows.Add(dataGridViewRow);
        }



        /// <summary>
        /// 加载记录的值
        /// </summary>
        private void LoadPreRecordValue()
        {
            //加载DataGridView值
            if (!LoadDataGridViewPreValue())
            {
                // With no saved section, the check box and spacing box keep their designer
                // defaults, and SetControlBoxState is not called here.
                return;
            }


            //加载CheckBox值
            CommonTools.SetControlBoxValue(this.checkBoxEnable, m_mapXMLConfigUIParam);

            // Runs after the check box value is loaded, so the grid and the spacing group follow
            // the restored state.
            this.SetControlBoxState();

            CommonTools.SetControlBoxValue(new List<System.Windows.Forms.TextBox>() { this.textBoxTopPitch }, m_mapXMLConfigUIParam);
        }

        /// <summary>
        /// 恢复第一行的数据(当DataGridView中所有数据都删除了，此时需要恢复钢筋类型和间距作为默认值）
        /// </summary>
        private void ResumeFirstRowData()
        {
            // Adds the saved first row back. Because its layer number is "1",
            // SetDataGridViewRowValue saves it again as the first row.
            this.SetDataGridViewRowValue(this.m_firstLevelRebarData);
        }

        private void SetControlBoxState()
        {
            // When the check box is off, the grid and the row-spacing group cannot be edited,
            // matching GetRebarData, which then returns null.
            this.dataGridViewRebar.Enabled = this.checkBoxEnable.Checked;
            this.groupBoxRowDia.Enabled = this.checkBoxEnable.Checked;
        }


        //获取表格中第一行的数据
        private void GetFirstRowData()
        {
            // Reads row 0 with "as string", so a cell whose value is not a string is saved as
            // null.
            stPlatformLevelRebarData data = new stPlatformLevelRebarData();
            data.row = this.dataGridViewRebar.Rows[0].Cells[0].Value as string;
            data.XBarType = this.dataGridViewRebar.Rows[0].Cells[1].Value as string;
            data.XSpacing = this.dataGridViewRebar.Rows[0].Cells[2].Value as string;
            data.YBarType = this.dataGridViewRebar.Rows[0].Cells[3].Value as string;
            data.YSpacing = this.dataGridViewRebar.Rows[0].Cells[4].Value as string;
            data.Bending = this.dataGridViewRebar.Rows[0].Cells[5].Value as string;
            data.QiBuDistance = this.dataGridViewRebar.Rows[0].Cells[6].Value as string;
            m_firstLevelRebarData = data;
        }
    }

    /// <summary>
    /// Holds the result of GetRebarData: the type, the row-spacing text as typed, and one
    /// platformLevelRebars per layer number, with lengths already converted by sc_fMMToFeet.
    /// MapLayerToRebars stays null until it is set.
    /// </summary>
    public class TopOrBotRebarData
    {
        private string m_strRowSpacing = string.Empty;
        private EPlatformRebarType m_EPlatformRebarType;
        private Dictionary<int, platformLevelRebars> m_mapLayerToRebars;
 

        #region 属性


        public EPlatformRebarType EPlatformRebarType
        {
            get { return m_EPlatformRebarType; }
            set { m_EPlatformRebarType = value; }
        }

        public string strRowSpacing
        {
            get { return m_strRowSpacing; }
            set { m_strRowSpacing = value; }
        }
        public Dictionary<int, platformLevelRebars> MapLayerToRebars
        {
            get { return m_mapLayerToRebars; }
            set { m_mapLayerToRebars = value; }
        }
        #endregion
    }
}
