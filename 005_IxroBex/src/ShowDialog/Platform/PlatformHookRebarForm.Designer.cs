namespace IxroBex.ShowDialog.Platform
{
    partial class PlatformHookRebarForm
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
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.groupBoxStandard = new System.Windows.Forms.GroupBox();
            this.labelBarType = new System.Windows.Forms.Label();
            this.comboBoxBarType = new System.Windows.Forms.ComboBox();
            this.labelLayoutValue = new System.Windows.Forms.Label();
            this.textBoxLayoutValue = new LBControls.LBTextBox();
            this.labelLayoutHint = new System.Windows.Forms.Label();
            this.groupBoxBend = new System.Windows.Forms.GroupBox();
            this.labelBendLen = new System.Windows.Forms.Label();
            this.textBoxBendLen = new LBControls.LBTextBox();
            this.groupBoxStandard.SuspendLayout();
            this.groupBoxBend.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(5, 5);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(51, 21);
            this.checkBoxEnable.TabIndex = 0;
            this.checkBoxEnable.Text = "拉筋";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckStateChanged += new System.EventHandler(this.checkBoxEnable_CheckStateChanged);
            // 
            // groupBoxStandard
            // 
            this.groupBoxStandard.Controls.Add(this.labelBarType);
            this.groupBoxStandard.Controls.Add(this.comboBoxBarType);
            this.groupBoxStandard.Controls.Add(this.labelLayoutValue);
            this.groupBoxStandard.Controls.Add(this.textBoxLayoutValue);
            this.groupBoxStandard.Controls.Add(this.labelLayoutHint);
            this.groupBoxStandard.Location = new System.Drawing.Point(5, 26);
            this.groupBoxStandard.Name = "groupBoxStandard";
            this.groupBoxStandard.Size = new System.Drawing.Size(538, 104);
            this.groupBoxStandard.TabIndex = 1;
            this.groupBoxStandard.TabStop = false;
            this.groupBoxStandard.Text = "拉筋规格";
            // 
            // labelBarType
            // 
            this.labelBarType.AutoSize = true;
            this.labelBarType.Location = new System.Drawing.Point(10, 28);
            this.labelBarType.Name = "labelBarType";
            this.labelBarType.Size = new System.Drawing.Size(74, 17);
            this.labelBarType.TabIndex = 0;
            this.labelBarType.Text = "拉筋规格：";
            // 
            // comboBoxBarType
            // 
            this.comboBoxBarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBarType.FormattingEnabled = true;
            this.comboBoxBarType.Location = new System.Drawing.Point(80, 25);
            this.comboBoxBarType.Name = "comboBoxBarType";
            this.comboBoxBarType.Size = new System.Drawing.Size(150, 25);
            this.comboBoxBarType.TabIndex = 1;
            // 
            // labelLayoutValue
            // 
            this.labelLayoutValue.AutoSize = true;
            this.labelLayoutValue.Location = new System.Drawing.Point(10, 67);
            this.labelLayoutValue.Name = "labelLayoutValue";
            this.labelLayoutValue.Size = new System.Drawing.Size(60, 17);
            this.labelLayoutValue.TabIndex = 2;
            this.labelLayoutValue.Text = "分布值：";
            // 
            // textBoxLayoutValue
            // 
            this.textBoxLayoutValue.LBName = "拉筋分布值";
            this.textBoxLayoutValue.LBRegex = "^[0-9]*[/]?[0-9]*$";
            this.textBoxLayoutValue.Location = new System.Drawing.Point(80, 64);
            this.textBoxLayoutValue.Name = "textBoxLayoutValue";
            this.textBoxLayoutValue.Size = new System.Drawing.Size(150, 23);
            this.textBoxLayoutValue.TabIndex = 3;
            // 
            // labelLayoutHint
            // 
            this.labelLayoutHint.AutoSize = true;
            this.labelLayoutHint.Location = new System.Drawing.Point(240, 67);
            this.labelLayoutHint.Name = "labelLayoutHint";
            this.labelLayoutHint.Size = new System.Drawing.Size(130, 17);
            this.labelLayoutHint.TabIndex = 4;
            this.labelLayoutHint.Text = "X向间距/Y向间距";
            // 
            // groupBoxBend
            // 
            this.groupBoxBend.Controls.Add(this.labelBendLen);
            this.groupBoxBend.Controls.Add(this.textBoxBendLen);
            this.groupBoxBend.Location = new System.Drawing.Point(5, 136);
            this.groupBoxBend.Name = "groupBoxBend";
            this.groupBoxBend.Size = new System.Drawing.Size(538, 68);
            this.groupBoxBend.TabIndex = 2;
            this.groupBoxBend.TabStop = false;
            this.groupBoxBend.Text = "拉筋弯折";
            // 
            // labelBendLen
            // 
            this.labelBendLen.AutoSize = true;
            this.labelBendLen.Location = new System.Drawing.Point(10, 33);
            this.labelBendLen.Name = "labelBendLen";
            this.labelBendLen.Size = new System.Drawing.Size(74, 17);
            this.labelBendLen.TabIndex = 0;
            this.labelBendLen.Text = "弯折长度：";
            // 
            // textBoxBendLen
            // 
            this.textBoxBendLen.LBName = "拉筋弯折长度";
            this.textBoxBendLen.LBRegex = "^[0-9][0-9]*$";
            this.textBoxBendLen.Location = new System.Drawing.Point(80, 30);
            this.textBoxBendLen.Name = "textBoxBendLen";
            this.textBoxBendLen.Size = new System.Drawing.Size(150, 23);
            this.textBoxBendLen.TabIndex = 1;
            // 
            // PlatformHookRebarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 296);
            this.Controls.Add(this.groupBoxBend);
            this.Controls.Add(this.groupBoxStandard);
            this.Controls.Add(this.checkBoxEnable);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlatformHookRebarForm";
            this.ShowIcon = false;
            this.Text = "PlatformHookRebarForm";
            this.Load += new System.EventHandler(this.PlatformHookRebarForm_Load);
            this.groupBoxStandard.ResumeLayout(false);
            this.groupBoxStandard.PerformLayout();
            this.groupBoxBend.ResumeLayout(false);
            this.groupBoxBend.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxEnable;
        private System.Windows.Forms.GroupBox groupBoxStandard;
        private System.Windows.Forms.Label labelBarType;
        private System.Windows.Forms.ComboBox comboBoxBarType;
        private System.Windows.Forms.Label labelLayoutValue;
        private LBControls.LBTextBox textBoxLayoutValue;
        private System.Windows.Forms.Label labelLayoutHint;
        private System.Windows.Forms.GroupBox groupBoxBend;
        private System.Windows.Forms.Label labelBendLen;
        private LBControls.LBTextBox textBoxBendLen;
    }
}
