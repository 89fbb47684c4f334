namespace IxroBex.ShowDialog.Platform
{
    partial class PlatformRebarForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ListBox listBoxCategory;
        private System.Windows.Forms.Panel panelPlatform;
        private System.Windows.Forms.GroupBox groupBoxMax;

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listBoxCategory = new System.Windows.Forms.ListBox();
            this.panelPlatform = new System.Windows.Forms.Panel();
            this.groupBoxMax = new System.Windows.Forms.GroupBox();
            this.groupBoxMax.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(760, 317);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 29);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(862, 317);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 29);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // listBoxCategory
            // 
            this.listBoxCategory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBoxCategory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBoxCategory.FormattingEnabled = true;
            this.listBoxCategory.ItemHeight = 25;
            this.listBoxCategory.Items.AddRange(new object[] {
            "上层钢筋",
            "中间层钢筋",
            "下层钢筋",
            "环向钢筋",
            "拉筋"});
            this.listBoxCategory.Location = new System.Drawing.Point(6, 19);
            this.listBoxCategory.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.listBoxCategory.Name = "listBoxCategory";
            this.listBoxCategory.Size = new System.Drawing.Size(123, 296);
            this.listBoxCategory.TabIndex = 0;
            this.listBoxCategory.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxCategory_DrawItem);
            this.listBoxCategory.SelectedIndexChanged += new System.EventHandler(this.listBoxCategory_SelectedIndexChanged);
            // 
            // panelPlatform
            // 
            this.panelPlatform.Location = new System.Drawing.Point(134, 19);
            this.panelPlatform.Name = "panelPlatform";
            this.panelPlatform.Size = new System.Drawing.Size(810, 296);
            this.panelPlatform.TabIndex = 0;
            // 
            // groupBoxMax
            // 
            this.groupBoxMax.Controls.Add(this.panelPlatform);
            this.groupBoxMax.Controls.Add(this.listBoxCategory);
            this.groupBoxMax.Location = new System.Drawing.Point(-1, -8);
            this.groupBoxMax.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxMax.Name = "groupBoxMax";
            this.groupBoxMax.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBoxMax.Size = new System.Drawing.Size(952, 322);
            this.groupBoxMax.TabIndex = 2;
            this.groupBoxMax.TabStop = false;
            // 
            // PlatformRebarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(946, 350);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxMax);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlatformRebarForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "承台配筋";
            this.Load += new System.EventHandler(this.PlatformRebarForm_Load);
            this.groupBoxMax.ResumeLayout(false);
            this.ResumeLayout(false);



        }
    }
}
