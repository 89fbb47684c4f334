using LBControls;
namespace IxroBex.ShowDialog.Tunnel
{
    partial class TunnelReinforcementForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TunnelReinforcementForm));
            this.MainGroupBox = new System.Windows.Forms.GroupBox();
            this.SetGroupBox = new System.Windows.Forms.GroupBox();
            this.textBoxA = new LBControls.LBTextBox();
            this.labelA = new System.Windows.Forms.Label();
            this.pictureBoxHXZJJD = new System.Windows.Forms.PictureBox();
            this.comboBoxHXZJJD = new System.Windows.Forms.ComboBox();
            this.labelHXZJJD = new System.Windows.Forms.Label();
            this.ParamGroupBox = new System.Windows.Forms.GroupBox();
            this.textBoxLG = new LBControls.LBTextBox();
            this.textBoxHX = new LBControls.LBTextBox();
            this.textBoxNCYGZX = new LBControls.LBTextBox();
            this.textBoxWCYGZX = new LBControls.LBTextBox();
            this.textBoxNCECZX = new LBControls.LBTextBox();
            this.textBoxWCECZX = new LBControls.LBTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxNCYGZXLX = new System.Windows.Forms.ComboBox();
            this.comboBoxWCYGZXLX = new System.Windows.Forms.ComboBox();
            this.comboBoxNCECZXLX = new System.Windows.Forms.ComboBox();
            this.comboBoxWCECZXLX = new System.Windows.Forms.ComboBox();
            this.comboBoxLG = new System.Windows.Forms.ComboBox();
            this.comboBoxHX = new System.Windows.Forms.ComboBox();
            this.comboBoxNCYGZX = new System.Windows.Forms.ComboBox();
            this.comboBoxWCYGZX = new System.Windows.Forms.ComboBox();
            this.comboBoxNCECZX = new System.Windows.Forms.ComboBox();
            this.comboBoxWCECZX = new System.Windows.Forms.ComboBox();
            this.LGLabel = new System.Windows.Forms.Label();
            this.HXLabel = new System.Windows.Forms.Label();
            this.NCYGZXLabel = new System.Windows.Forms.Label();
            this.WCYGZXLabel = new System.Windows.Forms.Label();
            this.NCECZXLabel = new System.Windows.Forms.Label();
            this.WCECZXLabel = new System.Windows.Forms.Label();
            this.styleGroupBox = new System.Windows.Forms.GroupBox();
            this.pictureBoxStyle = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.MainGroupBox.SuspendLayout();
            this.SetGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHXZJJD)).BeginInit();
            this.ParamGroupBox.SuspendLayout();
            this.styleGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStyle)).BeginInit();
            this.SuspendLayout();
            // 
            // MainGroupBox
            // 
            this.MainGroupBox.Controls.Add(this.SetGroupBox);
            this.MainGroupBox.Controls.Add(this.ParamGroupBox);
            this.MainGroupBox.Controls.Add(this.styleGroupBox);
            this.MainGroupBox.Location = new System.Drawing.Point(2, -5);
            this.MainGroupBox.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.MainGroupBox.Name = "MainGroupBox";
            this.MainGroupBox.Padding = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.MainGroupBox.Size = new System.Drawing.Size(819, 273);
            this.MainGroupBox.TabIndex = 0;
            this.MainGroupBox.TabStop = false;
            // 
            // SetGroupBox
            // 
            this.SetGroupBox.Controls.Add(this.textBoxA);
            this.SetGroupBox.Controls.Add(this.labelA);
            this.SetGroupBox.Controls.Add(this.pictureBoxHXZJJD);
            this.SetGroupBox.Controls.Add(this.comboBoxHXZJJD);
            this.SetGroupBox.Controls.Add(this.labelHXZJJD);
            this.SetGroupBox.Location = new System.Drawing.Point(612, 11);
            this.SetGroupBox.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.SetGroupBox.Name = "SetGroupBox";
            this.SetGroupBox.Padding = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.SetGroupBox.Size = new System.Drawing.Size(199, 257);
            this.SetGroupBox.TabIndex = 1;
            this.SetGroupBox.TabStop = false;
            this.SetGroupBox.Text = "节点设置";
            // 
            // textBoxA
            // 
            this.textBoxA.LBName = "环向主筋A值";
            this.textBoxA.LBRegex = "^([0-9]*)$";
            this.textBoxA.Location = new System.Drawing.Point(32, 54);
            this.textBoxA.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.textBoxA.Name = "textBoxA";
            this.textBoxA.Size = new System.Drawing.Size(58, 23);
            this.textBoxA.TabIndex = 25;
            // 
            // labelA
            // 
            this.labelA.AutoSize = true;
            this.labelA.Location = new System.Drawing.Point(8, 57);
            this.labelA.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelA.Name = "labelA";
            this.labelA.Size = new System.Drawing.Size(25, 17);
            this.labelA.TabIndex = 24;
            this.labelA.Text = "A=";
            // 
            // pictureBoxHXZJJD
            // 
            this.pictureBoxHXZJJD.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBoxHXZJJD.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxHXZJJD.Image")));
            this.pictureBoxHXZJJD.Location = new System.Drawing.Point(10, 79);
            this.pictureBoxHXZJJD.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.pictureBoxHXZJJD.Name = "pictureBoxHXZJJD";
            this.pictureBoxHXZJJD.Size = new System.Drawing.Size(182, 166);
            this.pictureBoxHXZJJD.TabIndex = 23;
            this.pictureBoxHXZJJD.TabStop = false;
            // 
            // comboBoxHXZJJD
            // 
            this.comboBoxHXZJJD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHXZJJD.FormattingEnabled = true;
            this.comboBoxHXZJJD.Items.AddRange(new object[] {
            "节点一",
            "节点二"});
            this.comboBoxHXZJJD.Location = new System.Drawing.Point(95, 23);
            this.comboBoxHXZJJD.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxHXZJJD.Name = "comboBoxHXZJJD";
            this.comboBoxHXZJJD.Size = new System.Drawing.Size(97, 25);
            this.comboBoxHXZJJD.TabIndex = 22;
            this.comboBoxHXZJJD.SelectedIndexChanged += new System.EventHandler(this.comboBoxHXZJJD_SelectedIndexChanged);
            // 
            // labelHXZJJD
            // 
            this.labelHXZJJD.AutoSize = true;
            this.labelHXZJJD.Location = new System.Drawing.Point(7, 27);
            this.labelHXZJJD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.labelHXZJJD.Name = "labelHXZJJD";
            this.labelHXZJJD.Size = new System.Drawing.Size(92, 17);
            this.labelHXZJJD.TabIndex = 22;
            this.labelHXZJJD.Text = "环向主筋节点：";
            // 
            // ParamGroupBox
            // 
            this.ParamGroupBox.Controls.Add(this.textBoxLG);
            this.ParamGroupBox.Controls.Add(this.textBoxHX);
            this.ParamGroupBox.Controls.Add(this.textBoxNCYGZX);
            this.ParamGroupBox.Controls.Add(this.textBoxWCYGZX);
            this.ParamGroupBox.Controls.Add(this.textBoxNCECZX);
            this.ParamGroupBox.Controls.Add(this.textBoxWCECZX);
            this.ParamGroupBox.Controls.Add(this.label2);
            this.ParamGroupBox.Controls.Add(this.label1);
            this.ParamGroupBox.Controls.Add(this.comboBoxNCYGZXLX);
            this.ParamGroupBox.Controls.Add(this.comboBoxWCYGZXLX);
            this.ParamGroupBox.Controls.Add(this.comboBoxNCECZXLX);
            this.ParamGroupBox.Controls.Add(this.comboBoxWCECZXLX);
            this.ParamGroupBox.Controls.Add(this.comboBoxLG);
            this.ParamGroupBox.Controls.Add(this.comboBoxHX);
            this.ParamGroupBox.Controls.Add(this.comboBoxNCYGZX);
            this.ParamGroupBox.Controls.Add(this.comboBoxWCYGZX);
            this.ParamGroupBox.Controls.Add(this.comboBoxNCECZX);
            this.ParamGroupBox.Controls.Add(this.comboBoxWCECZX);
            this.ParamGroupBox.Controls.Add(this.LGLabel);
            this.ParamGroupBox.Controls.Add(this.HXLabel);
            this.ParamGroupBox.Controls.Add(this.NCYGZXLabel);
            this.ParamGroupBox.Controls.Add(this.WCYGZXLabel);
            this.ParamGroupBox.Controls.Add(this.NCECZXLabel);
            this.ParamGroupBox.Controls.Add(this.WCECZXLabel);
            this.ParamGroupBox.Location = new System.Drawing.Point(215, 11);
            this.ParamGroupBox.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.ParamGroupBox.Name = "ParamGroupBox";
            this.ParamGroupBox.Padding = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.ParamGroupBox.Size = new System.Drawing.Size(387, 257);
            this.ParamGroupBox.TabIndex = 1;
            this.ParamGroupBox.TabStop = false;
            this.ParamGroupBox.Text = "输入参数";
            // 
            // textBoxLG
            // 
            this.textBoxLG.LBName = "拉钩筋配筋信息";
            this.textBoxLG.LBRegex = "^([0-9]*)$";
            this.textBoxLG.Location = new System.Drawing.Point(203, 221);
            this.textBoxLG.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.textBoxLG.Name = "textBoxLG";
            this.textBoxLG.ReadOnly = true;
            this.textBoxLG.Size = new System.Drawing.Size(58, 23);
            this.textBoxLG.TabIndex = 21;
            // 
            // textBoxHX
            // 
            this.textBoxHX.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBoxHX.LBName = "环向主筋配筋信息";
            this.textBoxHX.LBRegex = "^([0-9]*)$";
            this.textBoxHX.Location = new System.Drawing.Point(203, 181);
            this.textBoxHX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.textBoxHX.Name = "textBoxHX";
            this.textBoxHX.Size = new System.Drawing.Size(58, 23);
            this.textBoxHX.TabIndex = 20;
            this.textBoxHX.TextChanged += new System.EventHandler(this.textBoxHX_TextChanged);
            // 
            // textBoxNCYGZX
            // 
            this.textBoxNCYGZX.Enabled = false;
            this.textBoxNCYGZX.LBName = "内侧仰拱纵向主筋配筋信息";
            this.textBoxNCYGZX.LBRegex = "^([0-9]*)$";
            this.textBoxNCYGZX.Location = new System.Drawing.Point(318, 142);
            this.textBoxNCYGZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.textBoxNCYGZX.Name = "textBoxNCYGZX";
            this.textBoxNCYGZX.Size = new System.Drawing.Size(58, 23);
            this.textBoxNCYGZX.TabIndex = 24;
            this.textBoxNCYGZX.Visible = false;
            // 
            // textBoxWCYGZX
            // 
            this.textBoxWCYGZX.LBName = "外侧仰拱纵向主筋配筋信息";
            this.textBoxWCYGZX.LBRegex = "^([0-9]*)$";
            this.textBoxWCYGZX.Location = new System.Drawing.Point(318, 103);
            this.textBoxWCYGZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.textBoxWCYGZX.Name = "textBoxWCYGZX";
            this.textBoxWCYGZX.Size = new System.Drawing.Size(58, 23);
            this.textBoxWCYGZX.TabIndex = 24;
            // 
            // textBoxNCECZX
            // 
            this.textBoxNCECZX.Enabled = false;
            this.textBoxNCECZX.LBName = "内侧二衬纵向主筋配筋信息";
            this.textBoxNCECZX.LBRegex = "^([0-9]*)$";
            this.textBoxNCECZX.Location = new System.Drawing.Point(318, 64);
            this.textBoxNCECZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.textBoxNCECZX.Name = "textBoxNCECZX";
            this.textBoxNCECZX.Size = new System.Drawing.Size(58, 23);
            this.textBoxNCECZX.TabIndex = 24;
            this.textBoxNCECZX.Visible = false;
            // 
            // textBoxWCECZX
            // 
            this.textBoxWCECZX.LBName = "外侧二衬纵向主筋配筋信息";
            this.textBoxWCECZX.LBRegex = "^([0-9]*)$";
            this.textBoxWCECZX.Location = new System.Drawing.Point(318, 27);
            this.textBoxWCECZX.Name = "textBoxWCECZX";
            this.textBoxWCECZX.Size = new System.Drawing.Size(58, 23);
            this.textBoxWCECZX.TabIndex = 24;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(178, 222);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(23, 20);
            this.label2.TabIndex = 23;
            this.label2.Text = "@";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(178, 183);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 20);
            this.label1.TabIndex = 22;
            this.label1.Text = "@";
            // 
            // comboBoxNCYGZXLX
            // 
            this.comboBoxNCYGZXLX.DropDownHeight = 50;
            this.comboBoxNCYGZXLX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNCYGZXLX.Enabled = false;
            this.comboBoxNCYGZXLX.FormattingEnabled = true;
            this.comboBoxNCYGZXLX.IntegralHeight = false;
            this.comboBoxNCYGZXLX.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxNCYGZXLX.Location = new System.Drawing.Point(239, 140);
            this.comboBoxNCYGZXLX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxNCYGZXLX.Name = "comboBoxNCYGZXLX";
            this.comboBoxNCYGZXLX.Size = new System.Drawing.Size(75, 25);
            this.comboBoxNCYGZXLX.TabIndex = 15;
            this.comboBoxNCYGZXLX.Visible = false;
            // 
            // comboBoxWCYGZXLX
            // 
            this.comboBoxWCYGZXLX.DropDownHeight = 50;
            this.comboBoxWCYGZXLX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWCYGZXLX.FormattingEnabled = true;
            this.comboBoxWCYGZXLX.IntegralHeight = false;
            this.comboBoxWCYGZXLX.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxWCYGZXLX.Location = new System.Drawing.Point(239, 102);
            this.comboBoxWCYGZXLX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxWCYGZXLX.Name = "comboBoxWCYGZXLX";
            this.comboBoxWCYGZXLX.Size = new System.Drawing.Size(75, 25);
            this.comboBoxWCYGZXLX.TabIndex = 14;
            // 
            // comboBoxNCECZXLX
            // 
            this.comboBoxNCECZXLX.DropDownHeight = 50;
            this.comboBoxNCECZXLX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNCECZXLX.Enabled = false;
            this.comboBoxNCECZXLX.FormattingEnabled = true;
            this.comboBoxNCECZXLX.IntegralHeight = false;
            this.comboBoxNCECZXLX.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxNCECZXLX.Location = new System.Drawing.Point(239, 64);
            this.comboBoxNCECZXLX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxNCECZXLX.Name = "comboBoxNCECZXLX";
            this.comboBoxNCECZXLX.Size = new System.Drawing.Size(75, 25);
            this.comboBoxNCECZXLX.TabIndex = 13;
            this.comboBoxNCECZXLX.Visible = false;
            // 
            // comboBoxWCECZXLX
            // 
            this.comboBoxWCECZXLX.DropDownHeight = 50;
            this.comboBoxWCECZXLX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWCECZXLX.FormattingEnabled = true;
            this.comboBoxWCECZXLX.IntegralHeight = false;
            this.comboBoxWCECZXLX.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxWCECZXLX.Location = new System.Drawing.Point(239, 26);
            this.comboBoxWCECZXLX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxWCECZXLX.Name = "comboBoxWCECZXLX";
            this.comboBoxWCECZXLX.Size = new System.Drawing.Size(75, 25);
            this.comboBoxWCECZXLX.TabIndex = 12;
            // 
            // comboBoxLG
            // 
            this.comboBoxLG.DropDownHeight = 200;
            this.comboBoxLG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLG.FormattingEnabled = true;
            this.comboBoxLG.IntegralHeight = false;
            this.comboBoxLG.Location = new System.Drawing.Point(73, 220);
            this.comboBoxLG.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxLG.Name = "comboBoxLG";
            this.comboBoxLG.Size = new System.Drawing.Size(104, 25);
            this.comboBoxLG.TabIndex = 11;
            // 
            // comboBoxHX
            // 
            this.comboBoxHX.DropDownHeight = 200;
            this.comboBoxHX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHX.FormattingEnabled = true;
            this.comboBoxHX.IntegralHeight = false;
            this.comboBoxHX.Location = new System.Drawing.Point(73, 181);
            this.comboBoxHX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxHX.Name = "comboBoxHX";
            this.comboBoxHX.Size = new System.Drawing.Size(104, 25);
            this.comboBoxHX.TabIndex = 10;
            // 
            // comboBoxNCYGZX
            // 
            this.comboBoxNCYGZX.DropDownHeight = 200;
            this.comboBoxNCYGZX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNCYGZX.FormattingEnabled = true;
            this.comboBoxNCYGZX.IntegralHeight = false;
            this.comboBoxNCYGZX.Location = new System.Drawing.Point(122, 142);
            this.comboBoxNCYGZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxNCYGZX.Name = "comboBoxNCYGZX";
            this.comboBoxNCYGZX.Size = new System.Drawing.Size(108, 25);
            this.comboBoxNCYGZX.TabIndex = 9;
            // 
            // comboBoxWCYGZX
            // 
            this.comboBoxWCYGZX.DropDownHeight = 200;
            this.comboBoxWCYGZX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWCYGZX.FormattingEnabled = true;
            this.comboBoxWCYGZX.IntegralHeight = false;
            this.comboBoxWCYGZX.Location = new System.Drawing.Point(122, 103);
            this.comboBoxWCYGZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxWCYGZX.Name = "comboBoxWCYGZX";
            this.comboBoxWCYGZX.Size = new System.Drawing.Size(108, 25);
            this.comboBoxWCYGZX.TabIndex = 8;
            // 
            // comboBoxNCECZX
            // 
            this.comboBoxNCECZX.DropDownHeight = 200;
            this.comboBoxNCECZX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNCECZX.FormattingEnabled = true;
            this.comboBoxNCECZX.IntegralHeight = false;
            this.comboBoxNCECZX.Location = new System.Drawing.Point(122, 64);
            this.comboBoxNCECZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxNCECZX.Name = "comboBoxNCECZX";
            this.comboBoxNCECZX.Size = new System.Drawing.Size(108, 25);
            this.comboBoxNCECZX.TabIndex = 7;
            // 
            // comboBoxWCECZX
            // 
            this.comboBoxWCECZX.DropDownHeight = 200;
            this.comboBoxWCECZX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWCECZX.FormattingEnabled = true;
            this.comboBoxWCECZX.IntegralHeight = false;
            this.comboBoxWCECZX.Location = new System.Drawing.Point(122, 25);
            this.comboBoxWCECZX.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.comboBoxWCECZX.Name = "comboBoxWCECZX";
            this.comboBoxWCECZX.Size = new System.Drawing.Size(108, 25);
            this.comboBoxWCECZX.TabIndex = 6;
            // 
            // LGLabel
            // 
            this.LGLabel.AutoSize = true;
            this.LGLabel.Location = new System.Drawing.Point(7, 224);
            this.LGLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.LGLabel.Name = "LGLabel";
            this.LGLabel.Size = new System.Drawing.Size(68, 17);
            this.LGLabel.TabIndex = 5;
            this.LGLabel.Text = "拉 钩 筋 ：";
            // 
            // HXLabel
            // 
            this.HXLabel.AutoSize = true;
            this.HXLabel.Location = new System.Drawing.Point(7, 185);
            this.HXLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.HXLabel.Name = "HXLabel";
            this.HXLabel.Size = new System.Drawing.Size(68, 17);
            this.HXLabel.TabIndex = 4;
            this.HXLabel.Text = "环向主筋：";
            // 
            // NCYGZXLabel
            // 
            this.NCYGZXLabel.AutoSize = true;
            this.NCYGZXLabel.Location = new System.Drawing.Point(7, 146);
            this.NCYGZXLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.NCYGZXLabel.Name = "NCYGZXLabel";
            this.NCYGZXLabel.Size = new System.Drawing.Size(116, 17);
            this.NCYGZXLabel.TabIndex = 3;
            this.NCYGZXLabel.Text = "内侧仰拱纵向主筋：";
            // 
            // WCYGZXLabel
            // 
            this.WCYGZXLabel.AutoSize = true;
            this.WCYGZXLabel.Location = new System.Drawing.Point(7, 107);
            this.WCYGZXLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.WCYGZXLabel.Name = "WCYGZXLabel";
            this.WCYGZXLabel.Size = new System.Drawing.Size(116, 17);
            this.WCYGZXLabel.TabIndex = 2;
            this.WCYGZXLabel.Text = "外侧仰拱纵向主筋：";
            // 
            // NCECZXLabel
            // 
            this.NCECZXLabel.AutoSize = true;
            this.NCECZXLabel.Location = new System.Drawing.Point(7, 68);
            this.NCECZXLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.NCECZXLabel.Name = "NCECZXLabel";
            this.NCECZXLabel.Size = new System.Drawing.Size(116, 17);
            this.NCECZXLabel.TabIndex = 1;
            this.NCECZXLabel.Text = "内侧二衬纵向主筋：";
            // 
            // WCECZXLabel
            // 
            this.WCECZXLabel.AutoSize = true;
            this.WCECZXLabel.Location = new System.Drawing.Point(7, 29);
            this.WCECZXLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.WCECZXLabel.Name = "WCECZXLabel";
            this.WCECZXLabel.Size = new System.Drawing.Size(116, 17);
            this.WCECZXLabel.TabIndex = 0;
            this.WCECZXLabel.Text = "外侧二衬纵向主筋：";
            // 
            // styleGroupBox
            // 
            this.styleGroupBox.Controls.Add(this.pictureBoxStyle);
            this.styleGroupBox.Location = new System.Drawing.Point(4, 11);
            this.styleGroupBox.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.styleGroupBox.Name = "styleGroupBox";
            this.styleGroupBox.Padding = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.styleGroupBox.Size = new System.Drawing.Size(202, 257);
            this.styleGroupBox.TabIndex = 0;
            this.styleGroupBox.TabStop = false;
            this.styleGroupBox.Text = "配筋样式";
            // 
            // pictureBoxStyle
            // 
            this.pictureBoxStyle.InitialImage = null;
            this.pictureBoxStyle.Location = new System.Drawing.Point(7, 24);
            this.pictureBoxStyle.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.pictureBoxStyle.Name = "pictureBoxStyle";
            this.pictureBoxStyle.Size = new System.Drawing.Size(190, 221);
            this.pictureBoxStyle.TabIndex = 0;
            this.pictureBoxStyle.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(728, 276);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(86, 33);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(638, 276);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(86, 33);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "确认";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // TunnelReinforcementForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(825, 318);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.MainGroupBox);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TunnelReinforcementForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "配筋参数";
            this.Load += new System.EventHandler(this.TunnelReinforcementForm_Load);
            this.MainGroupBox.ResumeLayout(false);
            this.SetGroupBox.ResumeLayout(false);
            this.SetGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHXZJJD)).EndInit();
            this.ParamGroupBox.ResumeLayout(false);
            this.ParamGroupBox.PerformLayout();
            this.styleGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStyle)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox MainGroupBox;
        private System.Windows.Forms.GroupBox SetGroupBox;
        private System.Windows.Forms.GroupBox ParamGroupBox;
        private System.Windows.Forms.GroupBox styleGroupBox;

        private System.Windows.Forms.Label LGLabel;
        private System.Windows.Forms.Label HXLabel;
        private System.Windows.Forms.Label NCYGZXLabel;
        private System.Windows.Forms.Label WCYGZXLabel;
        private System.Windows.Forms.Label NCECZXLabel;
        private System.Windows.Forms.Label WCECZXLabel;


        private System.Windows.Forms.ComboBox comboBoxNCYGZXLX;
        private System.Windows.Forms.ComboBox comboBoxWCYGZXLX;
        private System.Windows.Forms.ComboBox comboBoxNCECZXLX;
        private System.Windows.Forms.ComboBox comboBoxWCECZXLX;
        private System.Windows.Forms.ComboBox comboBoxLG;
        private System.Windows.Forms.ComboBox comboBoxHX;
        private System.Windows.Forms.ComboBox comboBoxNCYGZX;
        private System.Windows.Forms.ComboBox comboBoxWCYGZX;
        private System.Windows.Forms.ComboBox comboBoxNCECZX;
        private System.Windows.Forms.ComboBox comboBoxWCECZX;
        private System.Windows.Forms.ComboBox comboBoxHXZJJD;
        private System.Windows.Forms.Label labelHXZJJD;
        private System.Windows.Forms.PictureBox pictureBoxStyle;
        private System.Windows.Forms.PictureBox pictureBoxHXZJJD;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelA;
        private LBTextBox textBoxLG;
        private LBTextBox textBoxHX;
        private LBTextBox textBoxNCYGZX;
        private LBTextBox textBoxWCYGZX;
        private LBTextBox textBoxNCECZX;
        private LBTextBox textBoxWCECZX;
        private LBTextBox textBoxA;


    }
}
#endregion
