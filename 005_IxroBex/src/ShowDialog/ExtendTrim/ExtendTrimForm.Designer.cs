namespace IxroBex.ShowDialog.ExtendTrim
{
    partial class ExtendTrimForm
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
            this.groupBoxExtendTrim = new System.Windows.Forms.GroupBox();
            this.labelFaceType = new System.Windows.Forms.Label();
            this.comboBoxFaceType = new System.Windows.Forms.ComboBox();
            this.labelToFaceLength = new System.Windows.Forms.Label();
            this.textBoxToFaceLength = new LBControls.LBTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxExtendTrim.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxExtendTrim
            // 
            this.groupBoxExtendTrim.Controls.Add(this.labelFaceType);
            this.groupBoxExtendTrim.Controls.Add(this.comboBoxFaceType);
            this.groupBoxExtendTrim.Controls.Add(this.labelToFaceLength);
            this.groupBoxExtendTrim.Controls.Add(this.textBoxToFaceLength);
            this.groupBoxExtendTrim.Location = new System.Drawing.Point(8, 8);
            this.groupBoxExtendTrim.Name = "groupBoxExtendTrim";
            this.groupBoxExtendTrim.Size = new System.Drawing.Size(320, 100);
            this.groupBoxExtendTrim.TabIndex = 0;
            this.groupBoxExtendTrim.TabStop = false;
            this.groupBoxExtendTrim.Text = "延伸裁剪";
            // 
            // labelFaceType
            // 
            this.labelFaceType.AutoSize = true;
            this.labelFaceType.Location = new System.Drawing.Point(10, 28);
            this.labelFaceType.Name = "labelFaceType";
            this.labelFaceType.Size = new System.Drawing.Size(60, 17);
            this.labelFaceType.TabIndex = 0;
            this.labelFaceType.Text = "参照面：";
            // 
            // comboBoxFaceType
            // 
            this.comboBoxFaceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFaceType.FormattingEnabled = true;
            this.comboBoxFaceType.Items.AddRange(new object[] {
            "钢筋所在面",
            "参照平面"});
            this.comboBoxFaceType.Location = new System.Drawing.Point(90, 25);
            this.comboBoxFaceType.Name = "comboBoxFaceType";
            this.comboBoxFaceType.Size = new System.Drawing.Size(210, 25);
            this.comboBoxFaceType.TabIndex = 1;
            // 
            // labelToFaceLength
            // 
            this.labelToFaceLength.AutoSize = true;
            this.labelToFaceLength.Location = new System.Drawing.Point(10, 63);
            this.labelToFaceLength.Name = "labelToFaceLength";
            this.labelToFaceLength.Size = new System.Drawing.Size(74, 17);
            this.labelToFaceLength.TabIndex = 2;
            this.labelToFaceLength.Text = "到面距离：";
            // 
            // textBoxToFaceLength
            // 
            this.textBoxToFaceLength.LBName = "到面距离";
            this.textBoxToFaceLength.LBRegex = "^[0-9]*$";
            this.textBoxToFaceLength.Location = new System.Drawing.Point(90, 60);
            this.textBoxToFaceLength.Name = "textBoxToFaceLength";
            this.textBoxToFaceLength.Size = new System.Drawing.Size(210, 23);
            this.textBoxToFaceLength.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(158, 118);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 27);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(248, 118);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ExtendTrimForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 156);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxExtendTrim);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExtendTrimForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "裁剪延伸";
            this.Load += new System.EventHandler(this.ExtendTrimForm_Load);
            this.groupBoxExtendTrim.ResumeLayout(false);
            this.groupBoxExtendTrim.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxExtendTrim;
        private System.Windows.Forms.Label labelFaceType;
        private System.Windows.Forms.ComboBox comboBoxFaceType;
        private System.Windows.Forms.Label labelToFaceLength;
        private LBControls.LBTextBox textBoxToFaceLength;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
