namespace IxroBex.ShowDialog.HookRebar
{
    partial class HookRebarForm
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
            this.labelHookAngle = new System.Windows.Forms.Label();
            this.textBoxHookAngle = new LBControls.LBTextBox();
            this.labelDirection = new System.Windows.Forms.Label();
            this.textBoxDirection = new LBControls.LBTextBox();
            this.buttonSelEdge = new System.Windows.Forms.Button();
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
            this.groupBoxRebar.Controls.Add(this.labelHookAngle);
            this.groupBoxRebar.Controls.Add(this.textBoxHookAngle);
            this.groupBoxRebar.Controls.Add(this.labelDirection);
            this.groupBoxRebar.Controls.Add(this.textBoxDirection);
            this.groupBoxRebar.Controls.Add(this.buttonSelEdge);
            this.groupBoxRebar.Location = new System.Drawing.Point(8, 8);
            this.groupBoxRebar.Name = "groupBoxRebar";
            this.groupBoxRebar.Size = new System.Drawing.Size(360, 200);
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
            this.comboBoxRebarType.Size = new System.Drawing.Size(250, 25);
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
            "并列布置",
            "交错布置"});
            this.comboBoxLayType.Location = new System.Drawing.Point(90, 60);
            this.comboBoxLayType.Name = "comboBoxLayType";
            this.comboBoxLayType.Size = new System.Drawing.Size(250, 25);
            this.comboBoxLayType.TabIndex = 3;
            // 
            // labelLayValue
            // 
            this.labelLayValue.AutoSize = true;
            this.labelLayValue.Location = new System.Drawing.Point(10, 98);
            this.labelLayValue.Name = "labelLayValue";
            this.labelLayValue.Size = new System.Drawing.Size(74, 17);
            this.labelLayValue.TabIndex = 4;
            this.labelLayValue.Text = "分布间距：";
            // 
            // textBoxLayValue
            // 
            this.textBoxLayValue.LBName = "分布间距";
            this.textBoxLayValue.LBRegex = "^[0-9]*[/]?[0-9]*$";
            this.textBoxLayValue.Location = new System.Drawing.Point(90, 95);
            this.textBoxLayValue.Name = "textBoxLayValue";
            this.textBoxLayValue.Size = new System.Drawing.Size(250, 23);
            this.textBoxLayValue.TabIndex = 5;
            // 
            // labelHookAngle
            // 
            this.labelHookAngle.AutoSize = true;
            this.labelHookAngle.Location = new System.Drawing.Point(10, 133);
            this.labelHookAngle.Name = "labelHookAngle";
            this.labelHookAngle.Size = new System.Drawing.Size(74, 17);
            this.labelHookAngle.TabIndex = 6;
            this.labelHookAngle.Text = "弯钩角度：";
            // 
            // textBoxHookAngle
            // 
            this.textBoxHookAngle.LBName = "弯钩角度";
            this.textBoxHookAngle.LBRegex = "^([0-9]*[.]{0,1}[0-9]*)$";
            this.textBoxHookAngle.Location = new System.Drawing.Point(90, 130);
            this.textBoxHookAngle.Name = "textBoxHookAngle";
            this.textBoxHookAngle.Size = new System.Drawing.Size(250, 23);
            this.textBoxHookAngle.TabIndex = 7;
            // 
            // labelDirection
            // 
            this.labelDirection.AutoSize = true;
            this.labelDirection.Location = new System.Drawing.Point(10, 168);
            this.labelDirection.Name = "labelDirection";
            this.labelDirection.Size = new System.Drawing.Size(74, 17);
            this.labelDirection.TabIndex = 8;
            this.labelDirection.Text = "生成方向：";
            // 
            // textBoxDirection
            // 
            this.textBoxDirection.LBName = "生成方向";
            this.textBoxDirection.LBRegex = "^([0-9]*[.]{0,1}[0-9]*)$";
            this.textBoxDirection.Location = new System.Drawing.Point(90, 165);
            this.textBoxDirection.Name = "textBoxDirection";
            this.textBoxDirection.Size = new System.Drawing.Size(150, 23);
            this.textBoxDirection.TabIndex = 9;
            // 
            // buttonSelEdge
            // 
            this.buttonSelEdge.Location = new System.Drawing.Point(250, 164);
            this.buttonSelEdge.Name = "buttonSelEdge";
            this.buttonSelEdge.Size = new System.Drawing.Size(100, 27);
            this.buttonSelEdge.TabIndex = 10;
            this.buttonSelEdge.Text = "选择参考边";
            this.buttonSelEdge.UseVisualStyleBackColor = true;
            this.buttonSelEdge.Click += new System.EventHandler(this.buttonSelEdge_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(198, 218);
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
            this.buttonCancel.Location = new System.Drawing.Point(288, 218);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 27);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // HookRebarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 256);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxRebar);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HookRebarForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "拉钩筋";
            this.Load += new System.EventHandler(this.HookRebarForm_Load);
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
        private System.Windows.Forms.Label labelHookAngle;
        private LBControls.LBTextBox textBoxHookAngle;
        private System.Windows.Forms.Label labelDirection;
        private LBControls.LBTextBox textBoxDirection;
        private System.Windows.Forms.Button buttonSelEdge;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
