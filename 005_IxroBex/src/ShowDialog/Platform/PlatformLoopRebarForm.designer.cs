namespace IxroBex.ShowDialog.Platform
{
    partial class PlatformLoopRebarForm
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxStandard = new System.Windows.Forms.GroupBox();
            this.textBoxYLayoutValue = new LBControls.LBTextBox();
            this.textBoxXLayoutValue = new LBControls.LBTextBox();
            this.comboBoxYLayoutStyle = new System.Windows.Forms.ComboBox();
            this.comboBoxXLayoutStyle = new System.Windows.Forms.ComboBox();
            this.comboBoxYBarType = new System.Windows.Forms.ComboBox();
            this.comboBoxXBarType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBoxBend = new System.Windows.Forms.GroupBox();
            this.textBoxBendLenY = new LBControls.LBTextBox();
            this.textBoxBendLenX = new LBControls.LBTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.pictureBoxLoop = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxDJStyle = new System.Windows.Forms.ComboBox();
            this.groupBoxStandard.SuspendLayout();
            this.groupBoxBend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoop)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxStandard
            // 
            this.groupBoxStandard.Controls.Add(this.textBoxYLayoutValue);
            this.groupBoxStandard.Controls.Add(this.textBoxXLayoutValue);
            this.groupBoxStandard.Controls.Add(this.comboBoxYLayoutStyle);
            this.groupBoxStandard.Controls.Add(this.comboBoxXLayoutStyle);
            this.groupBoxStandard.Controls.Add(this.comboBoxYBarType);
            this.groupBoxStandard.Controls.Add(this.comboBoxXBarType);
            this.groupBoxStandard.Controls.Add(this.label2);
            this.groupBoxStandard.Controls.Add(this.label1);
            this.groupBoxStandard.Location = new System.Drawing.Point(8, 26);
            this.groupBoxStandard.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxStandard.Name = "groupBoxStandard";
            this.groupBoxStandard.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxStandard.Size = new System.Drawing.Size(541, 114);
            this.groupBoxStandard.TabIndex = 0;
            this.groupBoxStandard.TabStop = false;
            this.groupBoxStandard.Text = "主筋规格";
            // 
            // textBoxYLayoutValue
            // 
            this.textBoxYLayoutValue.LBName = "主筋纵向规格";
            this.textBoxYLayoutValue.LBRegex = "^[0-9][0-9]*$";
            this.textBoxYLayoutValue.Location = new System.Drawing.Point(332, 65);
            this.textBoxYLayoutValue.Name = "textBoxYLayoutValue";
            this.textBoxYLayoutValue.Size = new System.Drawing.Size(138, 23);
            this.textBoxYLayoutValue.TabIndex = 9;
            // 
            // textBoxXLayoutValue
            // 
            this.textBoxXLayoutValue.LBName = "主筋横向规格";
            this.textBoxXLayoutValue.LBRegex = "^[0-9][0-9]*$";
            this.textBoxXLayoutValue.Location = new System.Drawing.Point(332, 24);
            this.textBoxXLayoutValue.Name = "textBoxXLayoutValue";
            this.textBoxXLayoutValue.Size = new System.Drawing.Size(138, 23);
            this.textBoxXLayoutValue.TabIndex = 8;
            // 
            // comboBoxYLayoutStyle
            // 
            this.comboBoxYLayoutStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYLayoutStyle.FormattingEnabled = true;
            this.comboBoxYLayoutStyle.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxYLayoutStyle.Location = new System.Drawing.Point(229, 64);
            this.comboBoxYLayoutStyle.Name = "comboBoxYLayoutStyle";
            this.comboBoxYLayoutStyle.Size = new System.Drawing.Size(90, 25);
            this.comboBoxYLayoutStyle.TabIndex = 5;
            // 
            // comboBoxXLayoutStyle
            // 
            this.comboBoxXLayoutStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXLayoutStyle.FormattingEnabled = true;
            this.comboBoxXLayoutStyle.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxXLayoutStyle.Location = new System.Drawing.Point(229, 23);
            this.comboBoxXLayoutStyle.Name = "comboBoxXLayoutStyle";
            this.comboBoxXLayoutStyle.Size = new System.Drawing.Size(90, 25);
            this.comboBoxXLayoutStyle.TabIndex = 4;
            // 
            // comboBoxYBarType
            // 
            this.comboBoxYBarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxYBarType.FormattingEnabled = true;
            this.comboBoxYBarType.Location = new System.Drawing.Point(73, 64);
            this.comboBoxYBarType.Name = "comboBoxYBarType";
            this.comboBoxYBarType.Size = new System.Drawing.Size(143, 25);
            this.comboBoxYBarType.TabIndex = 3;
            // 
            // comboBoxXBarType
            // 
            this.comboBoxXBarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXBarType.FormattingEnabled = true;
            this.comboBoxXBarType.Location = new System.Drawing.Point(73, 23);
            this.comboBoxXBarType.Name = "comboBoxXBarType";
            this.comboBoxXBarType.Size = new System.Drawing.Size(143, 25);
            this.comboBoxXBarType.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "纵向规格：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "横向规格：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "横向弯折长度：";
            // 
            // groupBoxBend
            // 
            this.groupBoxBend.Controls.Add(this.textBoxBendLenY);
            this.groupBoxBend.Controls.Add(this.textBoxBendLenX);
            this.groupBoxBend.Controls.Add(this.label5);
            this.groupBoxBend.Controls.Add(this.label4);
            this.groupBoxBend.Location = new System.Drawing.Point(8, 150);
            this.groupBoxBend.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxBend.Name = "groupBoxBend";
            this.groupBoxBend.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxBend.Size = new System.Drawing.Size(541, 119);
            this.groupBoxBend.TabIndex = 8;
            this.groupBoxBend.TabStop = false;
            this.groupBoxBend.Text = "主筋弯折";
            // 
            // textBoxBendLenY
            // 
            this.textBoxBendLenY.LBName = "纵向弯折长度";
            this.textBoxBendLenY.LBRegex = "^[0-9][0-9]*$";
            this.textBoxBendLenY.Location = new System.Drawing.Point(98, 67);
            this.textBoxBendLenY.Name = "textBoxBendLenY";
            this.textBoxBendLenY.Size = new System.Drawing.Size(113, 23);
            this.textBoxBendLenY.TabIndex = 10;
            // 
            // textBoxBendLenX
            // 
            this.textBoxBendLenX.LBName = "横向弯折长度";
            this.textBoxBendLenX.LBRegex = "^[0-9][0-9]*$";
            this.textBoxBendLenX.Location = new System.Drawing.Point(98, 26);
            this.textBoxBendLenX.Name = "textBoxBendLenX";
            this.textBoxBendLenX.Size = new System.Drawing.Size(113, 23);
            this.textBoxBendLenX.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(92, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "纵向弯折长度：";
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(8, 4);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(75, 21);
            this.checkBoxEnable.TabIndex = 10;
            this.checkBoxEnable.Text = "环形钢筋";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckStateChanged += new System.EventHandler(this.checkBoxEnable_CheckStateChanged);
            // 
            // pictureBoxLoop
            // 
            this.pictureBoxLoop.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxLoop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxLoop.Location = new System.Drawing.Point(566, 39);
            this.pictureBoxLoop.Name = "pictureBoxLoop";
            this.pictureBoxLoop.Size = new System.Drawing.Size(230, 230);
            this.pictureBoxLoop.TabIndex = 0;
            this.pictureBoxLoop.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(567, 11);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 17);
            this.label3.TabIndex = 1;
            this.label3.Text = "布置样式：";
            // 
            // comboBoxDJStyle
            // 
            this.comboBoxDJStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDJStyle.FormattingEnabled = true;
            this.comboBoxDJStyle.Items.AddRange(new object[] {
            "样式一",
            "样式二"});
            this.comboBoxDJStyle.Location = new System.Drawing.Point(639, 8);
            this.comboBoxDJStyle.Name = "comboBoxDJStyle";
            this.comboBoxDJStyle.Size = new System.Drawing.Size(157, 25);
            this.comboBoxDJStyle.TabIndex = 2;
            this.comboBoxDJStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxDJStyle_SelectedIndexChanged);
            // 
            // PlatformLoopRebarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 296);
            this.Controls.Add(this.comboBoxDJStyle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.checkBoxEnable);
            this.Controls.Add(this.pictureBoxLoop);
            this.Controls.Add(this.groupBoxBend);
            this.Controls.Add(this.groupBoxStandard);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlatformLoopRebarForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.PlatformLoopRebarForm_Load);
            this.groupBoxStandard.ResumeLayout(false);
            this.groupBoxStandard.PerformLayout();
            this.groupBoxBend.ResumeLayout(false);
            this.groupBoxBend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoop)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxStandard;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxYLayoutStyle;
        private System.Windows.Forms.ComboBox comboBoxXLayoutStyle;
        private System.Windows.Forms.ComboBox comboBoxYBarType;
        private System.Windows.Forms.ComboBox comboBoxXBarType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBoxBend;
        private System.Windows.Forms.Label label5;
        private LBControls.LBTextBox textBoxYLayoutValue;
        private LBControls.LBTextBox textBoxXLayoutValue;
        private LBControls.LBTextBox textBoxBendLenY;
        private LBControls.LBTextBox textBoxBendLenX;
        private System.Windows.Forms.CheckBox checkBoxEnable;
        private System.Windows.Forms.PictureBox pictureBoxLoop;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxDJStyle;


    }
}
