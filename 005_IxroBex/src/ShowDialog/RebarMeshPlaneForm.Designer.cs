namespace IxroBex.ShowDialog
{
    partial class RebarMeshPlaneForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RebarMeshPlaneForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.Ok_button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBox_HBendAngle = new LBControls.LBTextBox();
            this.textBox_HBendLength = new LBControls.LBTextBox();
            this.textBox_HReserveLength = new LBControls.LBTextBox();
            this.textBox_HStartFrom = new LBControls.LBTextBox();
            this.textBox_HLayValue = new LBControls.LBTextBox();
            this.comboBox_HRebarType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBox_HLayType = new System.Windows.Forms.ComboBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBox_VRebarType = new System.Windows.Forms.ComboBox();
            this.textBox_VBendAngle = new LBControls.LBTextBox();
            this.textBox_VBendLength = new LBControls.LBTextBox();
            this.textBox_VReserveLength = new LBControls.LBTextBox();
            this.textBox_VStartFrom = new LBControls.LBTextBox();
            this.textBox_VLayValue = new LBControls.LBTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox_VLayType = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Cancel_button);
            this.panel1.Controls.Add(this.Ok_button);
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox3);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(4, -5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(626, 440);
            this.panel1.TabIndex = 0;
            // 
            // Cancel_button
            // 
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(531, 406);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(87, 27);
            this.Cancel_button.TabIndex = 1;
            this.Cancel_button.Text = "取消";
            this.Cancel_button.UseVisualStyleBackColor = true;
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // Ok_button
            // 
            this.Ok_button.Location = new System.Drawing.Point(438, 406);
            this.Ok_button.Name = "Ok_button";
            this.Ok_button.Size = new System.Drawing.Size(87, 27);
            this.Ok_button.TabIndex = 0;
            this.Ok_button.Text = "确定";
            this.Ok_button.UseVisualStyleBackColor = true;
            this.Ok_button.Click += new System.EventHandler(this.Ok_button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBox_HBendAngle);
            this.groupBox2.Controls.Add(this.textBox_HBendLength);
            this.groupBox2.Controls.Add(this.textBox_HReserveLength);
            this.groupBox2.Controls.Add(this.textBox_HStartFrom);
            this.groupBox2.Controls.Add(this.textBox_HLayValue);
            this.groupBox2.Controls.Add(this.comboBox_HRebarType);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.comboBox_HLayType);
            this.groupBox2.Location = new System.Drawing.Point(3, 4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(389, 196);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "横筋";
            // 
            // textBox_HBendAngle
            // 
            this.textBox_HBendAngle.LBName = "横筋弯折角度";
            this.textBox_HBendAngle.LBRegex = "^([0-9]*[.]{0,1}[0-9]*)$";
            this.textBox_HBendAngle.Location = new System.Drawing.Point(72, 159);
            this.textBox_HBendAngle.Name = "textBox_HBendAngle";
            this.textBox_HBendAngle.Size = new System.Drawing.Size(109, 23);
            this.textBox_HBendAngle.TabIndex = 4;
            this.textBox_HBendAngle.Text = "90";
            // 
            // textBox_HBendLength
            // 
            this.textBox_HBendLength.LBName = "横筋弯折长度";
            this.textBox_HBendLength.LBRegex = "^([0-9]*)$";
            this.textBox_HBendLength.Location = new System.Drawing.Point(72, 124);
            this.textBox_HBendLength.Name = "textBox_HBendLength";
            this.textBox_HBendLength.Size = new System.Drawing.Size(109, 23);
            this.textBox_HBendLength.TabIndex = 3;
            this.textBox_HBendLength.Text = "100";
            // 
            // textBox_HReserveLength
            // 
            this.textBox_HReserveLength.LBName = "横筋预留长度";
            this.textBox_HReserveLength.LBRegex = "^([0-9]*)([,][0-9]*)?$";
            this.textBox_HReserveLength.Location = new System.Drawing.Point(72, 90);
            this.textBox_HReserveLength.Name = "textBox_HReserveLength";
            this.textBox_HReserveLength.Size = new System.Drawing.Size(109, 23);
            this.textBox_HReserveLength.TabIndex = 2;
            this.textBox_HReserveLength.Text = "0";
            // 
            // textBox_HStartFrom
            // 
            this.textBox_HStartFrom.LBName = "横筋起步距离";
            this.textBox_HStartFrom.LBRegex = "^([0-9]*)([,][0-9]*)?$";
            this.textBox_HStartFrom.Location = new System.Drawing.Point(72, 53);
            this.textBox_HStartFrom.Name = "textBox_HStartFrom";
            this.textBox_HStartFrom.Size = new System.Drawing.Size(109, 23);
            this.textBox_HStartFrom.TabIndex = 1;
            this.textBox_HStartFrom.Text = "0";
            // 
            // textBox_HLayValue
            // 
            this.textBox_HLayValue.LBName = "横筋配筋信息";
            this.textBox_HLayValue.LBRegex = "";
            this.textBox_HLayValue.Location = new System.Drawing.Point(268, 21);
            this.textBox_HLayValue.Name = "textBox_HLayValue";
            this.textBox_HLayValue.Size = new System.Drawing.Size(79, 23);
            this.textBox_HLayValue.TabIndex = 6;
            this.textBox_HLayValue.Text = "200";
            // 
            // comboBox_HRebarType
            // 
            this.comboBox_HRebarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_HRebarType.FormattingEnabled = true;
            this.comboBox_HRebarType.Location = new System.Drawing.Point(72, 20);
            this.comboBox_HRebarType.Name = "comboBox_HRebarType";
            this.comboBox_HRebarType.Size = new System.Drawing.Size(121, 25);
            this.comboBox_HRebarType.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 17);
            this.label5.TabIndex = 7;
            this.label5.Text = "配筋信息：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 55);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(68, 17);
            this.label10.TabIndex = 8;
            this.label10.Text = "起步距离：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 92);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 17);
            this.label6.TabIndex = 9;
            this.label6.Text = "预留长度：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(7, 127);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(68, 17);
            this.label7.TabIndex = 10;
            this.label7.Text = "弯折长度：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 162);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 17);
            this.label8.TabIndex = 11;
            this.label8.Text = "弯折角度：";
            // 
            // comboBox_HLayType
            // 
            this.comboBox_HLayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_HLayType.FormattingEnabled = true;
            this.comboBox_HLayType.Location = new System.Drawing.Point(199, 20);
            this.comboBox_HLayType.Name = "comboBox_HLayType";
            this.comboBox_HLayType.Size = new System.Drawing.Size(63, 25);
            this.comboBox_HLayType.Sorted = true;
            this.comboBox_HLayType.TabIndex = 5;
            this.comboBox_HLayType.TextChanged += new System.EventHandler(this.comboBox_HLayType_TextChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBox_VRebarType);
            this.groupBox3.Controls.Add(this.textBox_VBendAngle);
            this.groupBox3.Controls.Add(this.textBox_VBendLength);
            this.groupBox3.Controls.Add(this.textBox_VReserveLength);
            this.groupBox3.Controls.Add(this.textBox_VStartFrom);
            this.groupBox3.Controls.Add(this.textBox_VLayValue);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.comboBox_VLayType);
            this.groupBox3.Location = new System.Drawing.Point(3, 205);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(389, 195);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "纵筋";
            // 
            // comboBox_VRebarType
            // 
            this.comboBox_VRebarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_VRebarType.FormattingEnabled = true;
            this.comboBox_VRebarType.Location = new System.Drawing.Point(72, 18);
            this.comboBox_VRebarType.Name = "comboBox_VRebarType";
            this.comboBox_VRebarType.Size = new System.Drawing.Size(121, 25);
            this.comboBox_VRebarType.TabIndex = 0;
            // 
            // textBox_VBendAngle
            // 
            this.textBox_VBendAngle.LBName = "横筋弯折角度";
            this.textBox_VBendAngle.LBRegex = "^([0-9]*[.]{0,1}[0-9]*)$";
            this.textBox_VBendAngle.Location = new System.Drawing.Point(72, 155);
            this.textBox_VBendAngle.Name = "textBox_VBendAngle";
            this.textBox_VBendAngle.Size = new System.Drawing.Size(109, 23);
            this.textBox_VBendAngle.TabIndex = 4;
            this.textBox_VBendAngle.Text = "90";
            // 
            // textBox_VBendLength
            // 
            this.textBox_VBendLength.LBName = "横筋弯折长度";
            this.textBox_VBendLength.LBRegex = "^([0-9]*)$";
            this.textBox_VBendLength.Location = new System.Drawing.Point(72, 121);
            this.textBox_VBendLength.Name = "textBox_VBendLength";
            this.textBox_VBendLength.Size = new System.Drawing.Size(109, 23);
            this.textBox_VBendLength.TabIndex = 3;
            this.textBox_VBendLength.Text = "100";
            // 
            // textBox_VReserveLength
            // 
            this.textBox_VReserveLength.LBName = "横筋预留长度";
            this.textBox_VReserveLength.LBRegex = "^([0-9]*)([,][0-9]*)?$";
            this.textBox_VReserveLength.Location = new System.Drawing.Point(72, 86);
            this.textBox_VReserveLength.Name = "textBox_VReserveLength";
            this.textBox_VReserveLength.Size = new System.Drawing.Size(109, 23);
            this.textBox_VReserveLength.TabIndex = 2;
            this.textBox_VReserveLength.Text = "0";
            // 
            // textBox_VStartFrom
            // 
            this.textBox_VStartFrom.LBName = "横筋起步距离";
            this.textBox_VStartFrom.LBRegex = "^([0-9]*)([,][0-9]*)?$";
            this.textBox_VStartFrom.Location = new System.Drawing.Point(72, 52);
            this.textBox_VStartFrom.Name = "textBox_VStartFrom";
            this.textBox_VStartFrom.Size = new System.Drawing.Size(109, 23);
            this.textBox_VStartFrom.TabIndex = 1;
            this.textBox_VStartFrom.Text = "0";
            // 
            // textBox_VLayValue
            // 
            this.textBox_VLayValue.LBName = "纵筋配筋信息";
            this.textBox_VLayValue.LBRegex = "";
            this.textBox_VLayValue.Location = new System.Drawing.Point(268, 19);
            this.textBox_VLayValue.Name = "textBox_VLayValue";
            this.textBox_VLayValue.Size = new System.Drawing.Size(79, 23);
            this.textBox_VLayValue.TabIndex = 6;
            this.textBox_VLayValue.Text = "200";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 159);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 17);
            this.label4.TabIndex = 11;
            this.label4.Text = "弯折角度：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "配筋信息：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 89);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 17);
            this.label2.TabIndex = 9;
            this.label2.Text = "预留长度：";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 54);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(68, 17);
            this.label9.TabIndex = 8;
            this.label9.Text = "起步距离：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 124);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 17);
            this.label3.TabIndex = 10;
            this.label3.Text = "弯折长度：";
            // 
            // comboBox_VLayType
            // 
            this.comboBox_VLayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_VLayType.FormattingEnabled = true;
            this.comboBox_VLayType.Location = new System.Drawing.Point(199, 18);
            this.comboBox_VLayType.Name = "comboBox_VLayType";
            this.comboBox_VLayType.Size = new System.Drawing.Size(63, 25);
            this.comboBox_VLayType.Sorted = true;
            this.comboBox_VLayType.TabIndex = 5;
            this.comboBox_VLayType.TextChanged += new System.EventHandler(this.comboBox_VLayType_TextChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(398, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(220, 396);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // RebarMeshPlaneForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 435);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RebarMeshPlaneForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "网片钢筋";
            this.Load += new System.EventHandler(this.RebarMeshPlaneForm_Load);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button Ok_button;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBox_VRebarType;
        private System.Windows.Forms.ComboBox comboBox_VLayType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox comboBox_HRebarType;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBox_HLayType;
        private System.Windows.Forms.GroupBox groupBox3;
        private LBControls.LBTextBox textBox_HBendAngle;
        private LBControls.LBTextBox textBox_HBendLength;
        private LBControls.LBTextBox textBox_HReserveLength;
        private LBControls.LBTextBox textBox_HStartFrom;
        private LBControls.LBTextBox textBox_HLayValue;
        private LBControls.LBTextBox textBox_VBendAngle;
        private LBControls.LBTextBox textBox_VBendLength;
        private LBControls.LBTextBox textBox_VReserveLength;
        private LBControls.LBTextBox textBox_VStartFrom;
        private LBControls.LBTextBox textBox_VLayValue;
        private System.Windows.Forms.Label label1;
    }
}
