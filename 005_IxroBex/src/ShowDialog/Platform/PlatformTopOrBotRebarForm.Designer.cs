namespace IxroBex.ShowDialog.Platform
{
    partial class PlatformTopOrBotRebarForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBoxRowDia = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxTopPitch = new LBControls.LBTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxTopOrBotRebar = new System.Windows.Forms.PictureBox();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewRebar = new System.Windows.Forms.DataGridView();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.groupBoxRowDia.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTopOrBotRebar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRebar)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxRowDia
            // 
            this.groupBoxRowDia.Controls.Add(this.label2);
            this.groupBoxRowDia.Controls.Add(this.textBoxTopPitch);
            this.groupBoxRowDia.Controls.Add(this.label1);
            this.groupBoxRowDia.Location = new System.Drawing.Point(5, 219);
            this.groupBoxRowDia.Name = "groupBoxRowDia";
            this.groupBoxRowDia.Size = new System.Drawing.Size(614, 62);
            this.groupBoxRowDia.TabIndex = 1;
            this.groupBoxRowDia.TabStop = false;
            this.groupBoxRowDia.Text = "排距";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(326, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(278, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "提示：“排距以逗号隔开，输入一个间距表示多排间距一致”";
            // 
            // textBoxTopPitch
            // 
            this.textBoxTopPitch.LBName = "排距";
            this.textBoxTopPitch.LBRegex = "^[0-9]*([,][0-9]*)*$";
            this.textBoxTopPitch.Location = new System.Drawing.Point(53, 20);
            this.textBoxTopPitch.Name = "textBoxTopPitch";
            this.textBoxTopPitch.Size = new System.Drawing.Size(267, 23);
            this.textBoxTopPitch.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "排距：";
            // 
            // pictureBoxTopOrBotRebar
            // 
            this.pictureBoxTopOrBotRebar.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pictureBoxTopOrBotRebar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxTopOrBotRebar.Location = new System.Drawing.Point(625, 28);
            this.pictureBoxTopOrBotRebar.Name = "pictureBoxTopOrBotRebar";
            this.pictureBoxTopOrBotRebar.Size = new System.Drawing.Size(180, 230);
            this.pictureBoxTopOrBotRebar.TabIndex = 2;
            this.pictureBoxTopOrBotRebar.TabStop = false;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "起步距离";
            this.Column7.Name = "Column7";
            this.Column7.Width = 80;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "弯折";
            this.Column6.Name = "Column6";
            this.Column6.Width = 60;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "Y向间距";
            this.Column5.Name = "Column5";
            this.Column5.Width = 80;
            // 
            // Column4
            // 
            this.Column4.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Column4.HeaderText = "Y向钢筋间隔";
            this.Column4.Name = "Column4";
            this.Column4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "X向间距";
            this.Column3.Name = "Column3";
            this.Column3.Width = 80;
            // 
            // Column2
            // 
            this.Column2.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Column2.HeaderText = "X向钢筋规格";
            this.Column2.Name = "Column2";
            this.Column2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "排序";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 60;
            // 
            // dataGridViewRebar
            // 
            this.dataGridViewRebar.AllowUserToOrderColumns = true;
            this.dataGridViewRebar.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewRebar.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewRebar.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewRebar.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRebar.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column7});
            this.dataGridViewRebar.GridColor = System.Drawing.SystemColors.ButtonFace;
            this.dataGridViewRebar.Location = new System.Drawing.Point(5, 28);
            this.dataGridViewRebar.MultiSelect = false;
            this.dataGridViewRebar.Name = "dataGridViewRebar";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewRebar.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewRebar.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewRebar.RowTemplate.Height = 23;
            this.dataGridViewRebar.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRebar.Size = new System.Drawing.Size(614, 185);
            this.dataGridViewRebar.TabIndex = 0;
            this.dataGridViewRebar.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewRebar_CellEndEdit);
            this.dataGridViewRebar.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridViewTopRebar_DefaultValuesNeeded);
            this.dataGridViewRebar.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dataGridViewTopRebar_RowsRemoved);
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(8, 4);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(75, 21);
            this.checkBoxEnable.TabIndex = 1;
            this.checkBoxEnable.Text = "上层钢筋";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckStateChanged += new System.EventHandler(this.checkBoxEnable_CheckStateChanged);
            // 
            // PlatformTopOrBotRebarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 296);
            this.Controls.Add(this.pictureBoxTopOrBotRebar);
            this.Controls.Add(this.dataGridViewRebar);
            this.Controls.Add(this.checkBoxEnable);
            this.Controls.Add(this.groupBoxRowDia);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PlatformTopOrBotRebarForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBoxRowDia.ResumeLayout(false);
            this.groupBoxRowDia.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTopOrBotRebar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRebar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxRowDia;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBoxTopOrBotRebar;
        private LBControls.LBTextBox textBoxTopPitch;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridView dataGridViewRebar;
        private System.Windows.Forms.CheckBox checkBoxEnable;
        private System.Windows.Forms.Label label2;
    }
}
