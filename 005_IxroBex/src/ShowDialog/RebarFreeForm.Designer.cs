namespace IxroBex.ShowDialog
{
    partial class RebarFreeForm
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
            this.groupBoxRebar = new System.Windows.Forms.GroupBox();
            this.labelRebarType = new System.Windows.Forms.Label();
            this.comboBoxRebarType = new System.Windows.Forms.ComboBox();
            this.labelLayValue = new System.Windows.Forms.Label();
            this.textBoxLayValue = new LBControls.LBTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxRebar.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRebar
            // 
            this.groupBoxRebar.Controls.Add(this.labelRebarType);
            this.groupBoxRebar.Controls.Add(this.comboBoxRebarType);
            this.groupBoxRebar.Controls.Add(this.labelLayValue);
            this.groupBoxRebar.Controls.Add(this.textBoxLayValue);
            this.groupBoxRebar.Location = new System.Drawing.Point(8, 8);
            this.groupBoxRebar.Name = "groupBoxRebar";
            this.groupBoxRebar.Size = new System.Drawing.Size(320, 100);
            this.groupBoxRebar.TabIndex = 0;
            this.groupBoxRebar.TabStop = false;
            this.groupBoxRebar.Text = "钢筋信息";
            // 
            // labelRebarType
            // 
            this.labelRebarType.AutoSize = true;
            this.labelRebarType.Location = new System.Drawing.Point(10, 28);
            this.labelRebarType.Name = "labelRebarType";
            this.labelRebarType.Size = new System.Drawing.Size(74, 17);
            this.labelRebarType.TabIndex = 0;
            this.labelRebarType.Text = "钢筋类型：";
            // 
            // comboBoxRebarType
            // 
            this.comboBoxRebarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRebarType.FormattingEnabled = true;
            this.comboBoxRebarType.Location = new System.Drawing.Point(90, 25);
            this.comboBoxRebarType.Name = "comboBoxRebarType";
            this.comboBoxRebarType.Size = new System.Drawing.Size(210, 25);
            this.comboBoxRebarType.TabIndex = 1;
            // 
            // labelLayValue
            // 
            this.labelLayValue.AutoSize = true;
            this.labelLayValue.Location = new System.Drawing.Point(10, 63);
            this.labelLayValue.Name = "labelLayValue";
            this.labelLayValue.Size = new System.Drawing.Size(74, 17);
            this.labelLayValue.TabIndex = 2;
            this.labelLayValue.Text = "钢筋间距：";
            // 
            // textBoxLayValue
            // 
            this.textBoxLayValue.LBName = "钢筋间距";
            this.textBoxLayValue.LBRegex = "^[0-9]*$";
            this.textBoxLayValue.Location = new System.Drawing.Point(90, 60);
            this.textBoxLayValue.Name = "textBoxLayValue";
            this.textBoxLayValue.Size = new System.Drawing.Size(210, 23);
            this.textBoxLayValue.TabIndex = 3;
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
            // RebarFreeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(336, 156);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxRebar);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RebarFreeForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "自由绘筋";
            this.Load += new System.EventHandler(this.RebarFreeForm_Load);
            this.groupBoxRebar.ResumeLayout(false);
            this.groupBoxRebar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxRebar;
        private System.Windows.Forms.Label labelRebarType;
        private System.Windows.Forms.ComboBox comboBoxRebarType;
        private System.Windows.Forms.Label labelLayValue;
        private LBControls.LBTextBox textBoxLayValue;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
