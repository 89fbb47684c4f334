namespace IxroBex.ShowDialog.Platform
{
    partial class PlatformMidRebarForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxStandard = new System.Windows.Forms.GroupBox();
            this.textBoxYValue = new LBControls.LBTextBox();
            this.textBoxXValue = new LBControls.LBTextBox();
            this.comboBoxYLayout = new System.Windows.Forms.ComboBox();
            this.comboBoxXLayout = new System.Windows.Forms.ComboBox();
            this.comboBoxYType = new System.Windows.Forms.ComboBox();
            this.comboBoxXType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxMiddle = new System.Windows.Forms.PictureBox();
            this.textBoxRowsValue = new LBControls.LBTextBox();
            this.comboBoxRowsStyle = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxBend = new LBControls.LBTextBox();
            this.groupBoxBend = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxQiBu = new LBControls.LBTextBox();
            this.groupBoxQiBu = new System.Windows.Forms.GroupBox();
            this.groupBoxRows = new System.Windows.Forms.GroupBox();
            this.groupBoxStandard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMiddle)).BeginInit();
            this.groupBoxBend.SuspendLayout();
            this.groupBoxQiBu.SuspendLayout();
            this.groupBoxRows.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxStandard
            // 
            this.groupBoxStandard.Controls.Add(this.textBoxYValue);
            this.groupBoxStandard.Controls.Add(this.textBoxXValue);
            this.groupBoxStandard.Controls.Add(this.comboBoxYLayout);
            this.groupBoxStandard.Controls.Add(this.comboBoxXLayout);
            this.groupBoxStandard.Controls.Add(this.comboBoxYType);
            this.groupBoxStandard.Controls.Add(this.comboBoxXType);
            this.groupBoxStandard.Controls.Add(this.label2);
            this.groupBoxStandard.Controls.Add(this.label1);
            this.groupBoxStandard.Location = new System.Drawing.Point(5, 26);
            this.groupBoxStandard.Name = "groupBoxStandard";
            this.groupBoxStandard.Size = new System.Drawing.Size(538, 104);
            this.groupBoxStandard.TabIndex = 0;
            this.groupBoxStandard.TabStop = false;
            this.groupBoxStandard.Text = "主筋规格";
            // 
            // textBoxYValue
            // 
            this.textBoxYValue.LBName = "Y向规格";
            this.textBoxYValue.LBRegex = "^[0-9][0-9]*$";
            this.textBoxYValue.Location = new System.Drawing.Point(295, 63);
            this.textBoxYValue.Name = "textBoxYValue";
            this.textBoxYValue.Size = new System.Drawing.Size(128, 23);
            this.textBoxYValue.TabIndex = 9;
            // 
            // textBoxXValue
            // 
            this.textBoxXValue.LBName = "X向规格";
            this.textBoxXValue.LBRegex = "^[0-9][0-9]*$";
            this.textBoxXValue.Location = new System.Drawing.Point(295, 24);
            this.textBoxXValue.Name = "textBoxXValue";
            this.textBoxXValue.Size = new System.Drawing.Size(128, 23);
            this.textBoxXValue.TabIndex = 8;
            // 
            // comboBoxYLayout
            // 
            this.comboBoxYLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYLayout.FormattingEnabled = true;
            this.comboBoxYLayout.Items.AddRange(new object[] {
            "按间距"});
            this.comboBoxYLayout.Location = new System.Drawing.Point(193, 62);
            this.comboBoxYLayout.Name = "comboBoxYLayout";
            this.comboBoxYLayout.Size = new System.Drawing.Size(91, 25);
            this.comboBoxYLayout.TabIndex = 7;
            // 
            // comboBoxXLayout
            // 
            this.comboBoxXLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXLayout.FormattingEnabled = true;
            this.comboBoxXLayout.Items.AddRange(new object[] {
            "按间距"});
            this.comboBoxXLayout.Location = new System.Drawing.Point(193, 23);
            this.comboBoxXLayout.Name = "comboBoxXLayout";
            this.comboBoxXLayout.Size = new System.Drawing.Size(91, 25);
            this.comboBoxXLayout.TabIndex = 6;
            // 
            // comboBoxYType
            // 
            this.comboBoxYType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYType.FormattingEnabled = true;
            this.comboBoxYType.Location = new System.Drawing.Point(69, 62);
            this.comboBoxYType.Name = "comboBoxYType";
            this.comboBoxYType.Size = new System.Drawing.Size(115, 25);
            this.comboBoxYType.TabIndex = 3;
            // 
            // comboBoxXType
            // 
            this.comboBoxXType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXType.FormattingEnabled = true;
            this.comboBoxXType.Location = new System.Drawing.Point(69, 23);
            this.comboBoxXType.Name = "comboBoxXType";
            this.comboBoxXType.Size = new System.Drawing.Size(115, 25);
            this.comboBoxXType.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Y向规格：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "X向规格：";
            // 
            // pictureBoxMiddle
            // 
            this.pictureBoxMiddle.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxMiddle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxMiddle.Location = new System.Drawing.Point(562, 33);
            this.pictureBoxMiddle.Name = "pictureBoxMiddle";
            this.pictureBoxMiddle.Size = new System.Drawing.Size(230, 230);
            this.pictureBoxMiddle.TabIndex = 9;
            this.pictureBoxMiddle.TabStop = false;
            // 
            // textBoxRowsValue
            // 
            this.textBoxRowsValue.LBName = "主筋排数";
            this.textBoxRowsValue.LBRegex = "^[0-9][0-9]*$";
            this.textBoxRowsValue.Location = new System.Drawing.Point(187, 24);
            this.textBoxRowsValue.Name = "textBoxRowsValue";
            this.textBoxRowsValue.Size = new System.Drawing.Size(139, 23);
            this.textBoxRowsValue.TabIndex = 10;
            // 
            // comboBoxRowsStyle
            // 
            this.comboBoxRowsStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRowsStyle.FormattingEnabled = true;
            this.comboBoxRowsStyle.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxRowsStyle.Location = new System.Drawing.Point(69, 24);
            this.comboBoxRowsStyle.Name = "comboBoxRowsStyle";
            this.comboBoxRowsStyle.Size = new System.Drawing.Size(108, 25);
            this.comboBoxRowsStyle.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 27);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "主筋排数：";
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(5, 5);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(87, 21);
            this.checkBoxEnable.TabIndex = 4;
            this.checkBoxEnable.Text = "中间层钢筋";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckStateChanged += new System.EventHandler(this.checkBoxEnable_CheckStateChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 37);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "L1  =";
            // 
            // textBoxBend
            // 
            this.textBoxBend.LBName = "主筋弯折";
            this.textBoxBend.LBRegex = "^[0-9][0-9]*$";
            this.textBoxBend.Location = new System.Drawing.Point(51, 34);
            this.textBoxBend.Name = "textBoxBend";
            this.textBoxBend.Size = new System.Drawing.Size(179, 23);
            this.textBoxBend.TabIndex = 2;
            // 
            // groupBoxBend
            // 
            this.groupBoxBend.Controls.Add(this.textBoxBend);
            this.groupBoxBend.Controls.Add(this.label3);
            this.groupBoxBend.Location = new System.Drawing.Point(5, 206);
            this.groupBoxBend.Name = "groupBoxBend";
            this.groupBoxBend.Size = new System.Drawing.Size(258, 68);
            this.groupBoxBend.TabIndex = 1;
            this.groupBoxBend.TabStop = false;
            this.groupBoxBend.Text = "主筋弯折";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 37);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(51, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "主筋1：";
            // 
            // textBoxQiBu
            // 
            this.textBoxQiBu.LBName = "主筋起步";
            this.textBoxQiBu.LBRegex = "^[0-9][0-9]*$";
            this.textBoxQiBu.Location = new System.Drawing.Point(70, 34);
            this.textBoxQiBu.Name = "textBoxQiBu";
            this.textBoxQiBu.Size = new System.Drawing.Size(163, 23);
            this.textBoxQiBu.TabIndex = 1;
            // 
            // groupBoxQiBu
            // 
            this.groupBoxQiBu.Controls.Add(this.textBoxQiBu);
            this.groupBoxQiBu.Controls.Add(this.label4);
            this.groupBoxQiBu.Location = new System.Drawing.Point(285, 206);
            this.groupBoxQiBu.Name = "groupBoxQiBu";
            this.groupBoxQiBu.Size = new System.Drawing.Size(258, 68);
            this.groupBoxQiBu.TabIndex = 2;
            this.groupBoxQiBu.TabStop = false;
            this.groupBoxQiBu.Text = "主筋起步";
            // 
            // groupBoxRows
            // 
            this.groupBoxRows.Controls.Add(this.textBoxRowsValue);
            this.groupBoxRows.Controls.Add(this.comboBoxRowsStyle);
            this.groupBoxRows.Controls.Add(this.label5);
            this.groupBoxRows.Location = new System.Drawing.Point(5, 136);
            this.groupBoxRows.Name = "groupBoxRows";
            this.groupBoxRows.Size = new System.Drawing.Size(538, 64);
            this.groupBoxRows.TabIndex = 11;
            this.groupBoxRows.TabStop = false;
            this.groupBoxRows.Text = "主筋排数";
            // 
            // PlatformMidRebarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 296);
            this.Controls.Add(this.pictureBoxMiddle);
            this.Controls.Add(this.groupBoxRows);
            this.Controls.Add(this.checkBoxEnable);
            this.Controls.Add(this.groupBoxQiBu);
            this.Controls.Add(this.groupBoxBend);
            this.Controls.Add(this.groupBoxStandard);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlatformMidRebarForm";
            this.ShowIcon = false;
            this.Text = "PlatformMidRebarForm";
            this.Load += new System.EventHandler(this.PlatformMidRebarForm_Load);
            this.groupBoxStandard.ResumeLayout(false);
            this.groupBoxStandard.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMiddle)).EndInit();
            this.groupBoxBend.ResumeLayout(false);
            this.groupBoxBend.PerformLayout();
            this.groupBoxQiBu.ResumeLayout(false);
            this.groupBoxQiBu.PerformLayout();
            this.groupBoxRows.ResumeLayout(false);
            this.groupBoxRows.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxStandard;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxYLayout;
        private System.Windows.Forms.ComboBox comboBoxXLayout;
        private System.Windows.Forms.ComboBox comboBoxYType;
        private System.Windows.Forms.ComboBox comboBoxXType;
        private System.Windows.Forms.ComboBox comboBoxRowsStyle;
        private System.Windows.Forms.Label label5;
        private LBControls.LBTextBox textBoxXValue;
        private LBControls.LBTextBox textBoxYValue;
        private LBControls.LBTextBox textBoxRowsValue;
        private System.Windows.Forms.CheckBox checkBoxEnable;
        private System.Windows.Forms.PictureBox pictureBoxMiddle;
        private System.Windows.Forms.Label label3;
        private LBControls.LBTextBox textBoxBend;
        private System.Windows.Forms.GroupBox groupBoxBend;
        private System.Windows.Forms.Label label4;
        private LBControls.LBTextBox textBoxQiBu;
        private System.Windows.Forms.GroupBox groupBoxQiBu;
        private System.Windows.Forms.GroupBox groupBoxRows;

        private System.Collections.Generic.Dictionary<string, string> m_mapXMLConfigUIParam = new System.Collections.Generic.Dictionary<string, string>();
        private System.Collections.Generic.List<System.Windows.Forms.TextBox> m_allTextBox;
        private System.Collections.Generic.List<System.Windows.Forms.ComboBox> m_allComboBox;
    }
}
