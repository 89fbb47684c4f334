namespace IxroBex.ShowDialog
{
    partial class CRebarMeshVForm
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
            this.labelLayType = new System.Windows.Forms.Label();
            this.comboBoxLayType = new System.Windows.Forms.ComboBox();
            this.labelLayValue = new System.Windows.Forms.Label();
            this.textBoxLayValue = new LBControls.LBTextBox();
            this.labelBendAngle = new System.Windows.Forms.Label();
            this.textBoxBendAngle = new LBControls.LBTextBox();
            this.labelBendLength = new System.Windows.Forms.Label();
            this.textBoxBendLength = new LBControls.LBTextBox();
            this.labelReserveLength = new System.Windows.Forms.Label();
            this.textBoxReserveLength = new LBControls.LBTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxRebar.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRebar
            // 
            this.groupBoxRebar.Controls.Add(this.labelRebarType);
            this.groupBoxRebar.Controls.Add(this.comboBoxRebarType);
            this.groupBoxRebar.Controls.Add(this.labelLayType);
            this.groupBoxRebar.Controls.Add(this.comboBoxLayType);
            this.groupBoxRebar.Controls.Add(this.labelLayValue);
            this.groupBoxRebar.Controls.Add(this.textBoxLayValue);
            this.groupBoxRebar.Controls.Add(this.labelBendAngle);
            this.groupBoxRebar.Controls.Add(this.textBoxBendAngle);
            this.groupBoxRebar.Controls.Add(this.labelBendLength);
            this.groupBoxRebar.Controls.Add(this.textBoxBendLength);
            this.groupBoxRebar.Controls.Add(this.labelReserveLength);
            this.groupBoxRebar.Controls.Add(this.textBoxReserveLength);
            this.groupBoxRebar.Location = new System.Drawing.Point(8, 8);
            this.groupBoxRebar.Name = "groupBoxRebar";
            this.groupBoxRebar.Size = new System.Drawing.Size(330, 236);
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
            // labelLayType
            // 
            this.labelLayType.AutoSize = true;
            this.labelLayType.Location = new System.Drawing.Point(10, 63);
            this.labelLayType.Name = "labelLayType";
            this.labelLayType.Size = new System.Drawing.Size(74, 17);
            this.labelLayType.TabIndex = 2;
            this.labelLayType.Text = "布置方式：";
            // 
            // comboBoxLayType
            // 
            this.comboBoxLayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLayType.FormattingEnabled = true;
            this.comboBoxLayType.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxLayType.Location = new System.Drawing.Point(90, 60);
            this.comboBoxLayType.Name = "comboBoxLayType";
            this.comboBoxLayType.Size = new System.Drawing.Size(210, 25);
            this.comboBoxLayType.TabIndex = 3;
            this.comboBoxLayType.TextChanged += new System.EventHandler(this.comboBoxLayType_TextChanged);
            // 
            // labelLayValue
            // 
            this.labelLayValue.AutoSize = true;
            this.labelLayValue.Location = new System.Drawing.Point(10, 98);
            this.labelLayValue.Name = "labelLayValue";
            this.labelLayValue.Size = new System.Drawing.Size(60, 17);
            this.labelLayValue.TabIndex = 4;
            this.labelLayValue.Text = "布置值：";
            // 
            // textBoxLayValue
            // 
            this.textBoxLayValue.LBName = "布置值";
            this.textBoxLayValue.LBRegex = "";
            this.textBoxLayValue.Location = new System.Drawing.Point(90, 95);
            this.textBoxLayValue.Name = "textBoxLayValue";
            this.textBoxLayValue.Size = new System.Drawing.Size(210, 23);
            this.textBoxLayValue.TabIndex = 5;
            // 
            // labelBendAngle
            // 
            this.labelBendAngle.AutoSize = true;
            this.labelBendAngle.Location = new System.Drawing.Point(10, 133);
            this.labelBendAngle.Name = "labelBendAngle";
            this.labelBendAngle.Size = new System.Drawing.Size(74, 17);
            this.labelBendAngle.TabIndex = 6;
            this.labelBendAngle.Text = "弯折角度：";
            // 
            // textBoxBendAngle
            // 
            this.textBoxBendAngle.LBName = "弯折角度";
            this.textBoxBendAngle.LBRegex = "^([0-9]*[.]{0,1}[0-9]*)$";
            this.textBoxBendAngle.Location = new System.Drawing.Point(90, 130);
            this.textBoxBendAngle.Name = "textBoxBendAngle";
            this.textBoxBendAngle.Size = new System.Drawing.Size(210, 23);
            this.textBoxBendAngle.TabIndex = 7;
            // 
            // labelBendLength
            // 
            this.labelBendLength.AutoSize = true;
            this.labelBendLength.Location = new System.Drawing.Point(10, 168);
            this.labelBendLength.Name = "labelBendLength";
            this.labelBendLength.Size = new System.Drawing.Size(74, 17);
            this.labelBendLength.TabIndex = 8;
            this.labelBendLength.Text = "弯折长度：";
            // 
            // textBoxBendLength
            // 
            this.textBoxBendLength.LBName = "弯折长度";
            this.textBoxBendLength.LBRegex = "^([0-9]*)$";
            this.textBoxBendLength.Location = new System.Drawing.Point(90, 165);
            this.textBoxBendLength.Name = "textBoxBendLength";
            this.textBoxBendLength.Size = new System.Drawing.Size(210, 23);
            this.textBoxBendLength.TabIndex = 9;
            // 
            // labelReserveLength
            // 
            this.labelReserveLength.AutoSize = true;
            this.labelReserveLength.Location = new System.Drawing.Point(10, 203);
            this.labelReserveLength.Name = "labelReserveLength";
            this.labelReserveLength.Size = new System.Drawing.Size(74, 17);
            this.labelReserveLength.TabIndex = 10;
            this.labelReserveLength.Text = "预留长度：";
            // 
            // textBoxReserveLength
            // 
            this.textBoxReserveLength.LBName = "预留长度";
            this.textBoxReserveLength.LBRegex = "^([0-9]*)([,][0-9]*)?$";
            this.textBoxReserveLength.Location = new System.Drawing.Point(90, 200);
            this.textBoxReserveLength.Name = "textBoxReserveLength";
            this.textBoxReserveLength.Size = new System.Drawing.Size(210, 23);
            this.textBoxReserveLength.TabIndex = 11;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(168, 254);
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
            this.buttonCancel.Location = new System.Drawing.Point(258, 254);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // CRebarMeshVForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 292);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxRebar);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CRebarMeshVForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "剖面钢筋";
            this.Load += new System.EventHandler(this.CRebarMeshVForm_Load);
            this.groupBoxRebar.ResumeLayout(false);
            this.groupBoxRebar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxRebar;
        private System.Windows.Forms.Label labelRebarType;
        private System.Windows.Forms.ComboBox comboBoxRebarType;
        private System.Windows.Forms.Label labelLayType;
        private System.Windows.Forms.ComboBox comboBoxLayType;
        private System.Windows.Forms.Label labelLayValue;
        private LBControls.LBTextBox textBoxLayValue;
        private System.Windows.Forms.Label labelBendAngle;
        private LBControls.LBTextBox textBoxBendAngle;
        private System.Windows.Forms.Label labelBendLength;
        private LBControls.LBTextBox textBoxBendLength;
        private System.Windows.Forms.Label labelReserveLength;
        private LBControls.LBTextBox textBoxReserveLength;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
