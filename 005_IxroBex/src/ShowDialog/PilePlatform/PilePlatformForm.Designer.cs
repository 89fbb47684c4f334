namespace IxroBex.ShowDialog.PilePlatform
{
    partial class PilePlatformForm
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
            this.groupBoxMain = new System.Windows.Forms.GroupBox();
            this.labelZJStyle = new System.Windows.Forms.Label();
            this.comboBoxZJStyle = new System.Windows.Forms.ComboBox();
            this.labelMainLayout = new System.Windows.Forms.Label();
            this.comboBoxMainLayout = new System.Windows.Forms.ComboBox();
            this.textBoxMainLayoutValue = new LBControls.LBTextBox();
            this.labelTopLength = new System.Windows.Forms.Label();
            this.textBoxTopLength = new LBControls.LBTextBox();
            this.labelTopLevelLength = new System.Windows.Forms.Label();
            this.textBoxTopLevelLength = new LBControls.LBTextBox();
            this.labelMainHeadType = new System.Windows.Forms.Label();
            this.labelMainHeadLength = new System.Windows.Forms.Label();
            this.labelMainHeadBotLength = new System.Windows.Forms.Label();
            this.labelMainHeadBotLevelLength = new System.Windows.Forms.Label();
            this.labelMainRebar1 = new System.Windows.Forms.Label();
            this.comboBoxMainType1 = new System.Windows.Forms.ComboBox();
            this.textBoxRebarLength1 = new LBControls.LBTextBox();
            this.textBoxBotLength1 = new LBControls.LBTextBox();
            this.textBoxBotLevelLength1 = new LBControls.LBTextBox();
            this.labelMainRebar2 = new System.Windows.Forms.Label();
            this.comboBoxMainType2 = new System.Windows.Forms.ComboBox();
            this.textBoxRebarLength2 = new LBControls.LBTextBox();
            this.textBoxBotLength2 = new LBControls.LBTextBox();
            this.textBoxBotLevelLength2 = new LBControls.LBTextBox();
            this.labelMainRebar3 = new System.Windows.Forms.Label();
            this.comboBoxMainType3 = new System.Windows.Forms.ComboBox();
            this.textBoxRebarLength3 = new LBControls.LBTextBox();
            this.textBoxBotLength3 = new LBControls.LBTextBox();
            this.textBoxBotLevelLength3 = new LBControls.LBTextBox();
            this.groupBoxHelix = new System.Windows.Forms.GroupBox();
            this.labelHelixType = new System.Windows.Forms.Label();
            this.comboBoxHelixType = new System.Windows.Forms.ComboBox();
            this.labelHelixStyle = new System.Windows.Forms.Label();
            this.comboBoxHelixStyle = new System.Windows.Forms.ComboBox();
            this.labelTopOrBotHeight = new System.Windows.Forms.Label();
            this.textBoxTopOrBotHeight = new LBControls.LBTextBox();
            this.labelTopOrBotIntervel = new System.Windows.Forms.Label();
            this.textBoxTopOrBotIntervel = new LBControls.LBTextBox();
            this.labelMidHeight = new System.Windows.Forms.Label();
            this.textBoxMidHeight = new LBControls.LBTextBox();
            this.labelMidIntervel = new System.Windows.Forms.Label();
            this.textBoxMidIntervel = new LBControls.LBTextBox();
            this.groupBoxOther = new System.Windows.Forms.GroupBox();
            this.labelOtherHeadType = new System.Windows.Forms.Label();
            this.labelOtherHeadSpacing = new System.Windows.Forms.Label();
            this.labelOtherHeadSize = new System.Windows.Forms.Label();
            this.labelReinforcing = new System.Windows.Forms.Label();
            this.comboBoxReinforcingType = new System.Windows.Forms.ComboBox();
            this.textBoxReinforcingSpacing = new LBControls.LBTextBox();
            this.textBoxReinforcingSize = new LBControls.LBTextBox();
            this.labelTMDW = new System.Windows.Forms.Label();
            this.comboBoxTMDWType = new System.Windows.Forms.ComboBox();
            this.textBoxTMDWSpacing = new LBControls.LBTextBox();
            this.textBoxTMDWSize = new LBControls.LBTextBox();
            this.labelDBDW = new System.Windows.Forms.Label();
            this.comboBoxDBDWType = new System.Windows.Forms.ComboBox();
            this.textBoxDBDWSpacing = new LBControls.LBTextBox();
            this.textBoxDBDWSize = new LBControls.LBTextBox();
            this.labelBraced = new System.Windows.Forms.Label();
            this.comboBoxBracedType = new System.Windows.Forms.ComboBox();
            this.textBoxBracedSpacing = new LBControls.LBTextBox();
            this.groupBoxLocal = new System.Windows.Forms.GroupBox();
            this.labelLocalType = new System.Windows.Forms.Label();
            this.comboBoxLocalType = new System.Windows.Forms.ComboBox();
            this.labelLocalValue = new System.Windows.Forms.Label();
            this.textBoxLocalValue = new LBControls.LBTextBox();
            this.labelParamA = new System.Windows.Forms.Label();
            this.textBoxParamA = new LBControls.LBTextBox();
            this.labelParamB = new System.Windows.Forms.Label();
            this.textBoxParamB = new LBControls.LBTextBox();
            this.labelParamC = new System.Windows.Forms.Label();
            this.textBoxParamC = new LBControls.LBTextBox();
            this.labelParamD = new System.Windows.Forms.Label();
            this.textBoxParamD = new LBControls.LBTextBox();
            this.labelParamE = new System.Windows.Forms.Label();
            this.textBoxParamE = new LBControls.LBTextBox();
            this.labelParamF = new System.Windows.Forms.Label();
            this.textBoxParamF = new LBControls.LBTextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxMain.SuspendLayout();
            this.groupBoxHelix.SuspendLayout();
            this.groupBoxOther.SuspendLayout();
            this.groupBoxLocal.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.Controls.Add(this.labelZJStyle);
            this.groupBoxMain.Controls.Add(this.comboBoxZJStyle);
            this.groupBoxMain.Controls.Add(this.labelMainLayout);
            this.groupBoxMain.Controls.Add(this.comboBoxMainLayout);
            this.groupBoxMain.Controls.Add(this.textBoxMainLayoutValue);
            this.groupBoxMain.Controls.Add(this.labelTopLength);
            this.groupBoxMain.Controls.Add(this.textBoxTopLength);
            this.groupBoxMain.Controls.Add(this.labelTopLevelLength);
            this.groupBoxMain.Controls.Add(this.textBoxTopLevelLength);
            this.groupBoxMain.Controls.Add(this.labelMainHeadType);
            this.groupBoxMain.Controls.Add(this.labelMainHeadLength);
            this.groupBoxMain.Controls.Add(this.labelMainHeadBotLength);
            this.groupBoxMain.Controls.Add(this.labelMainHeadBotLevelLength);
            this.groupBoxMain.Controls.Add(this.labelMainRebar1);
            this.groupBoxMain.Controls.Add(this.comboBoxMainType1);
            this.groupBoxMain.Controls.Add(this.textBoxRebarLength1);
            this.groupBoxMain.Controls.Add(this.textBoxBotLength1);
            this.groupBoxMain.Controls.Add(this.textBoxBotLevelLength1);
            this.groupBoxMain.Controls.Add(this.labelMainRebar2);
            this.groupBoxMain.Controls.Add(this.comboBoxMainType2);
            this.groupBoxMain.Controls.Add(this.textBoxRebarLength2);
            this.groupBoxMain.Controls.Add(this.textBoxBotLength2);
            this.groupBoxMain.Controls.Add(this.textBoxBotLevelLength2);
            this.groupBoxMain.Controls.Add(this.labelMainRebar3);
            this.groupBoxMain.Controls.Add(this.comboBoxMainType3);
            this.groupBoxMain.Controls.Add(this.textBoxRebarLength3);
            this.groupBoxMain.Controls.Add(this.textBoxBotLength3);
            this.groupBoxMain.Controls.Add(this.textBoxBotLevelLength3);
            this.groupBoxMain.Location = new System.Drawing.Point(8, 8);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Size = new System.Drawing.Size(560, 232);
            this.groupBoxMain.TabIndex = 0;
            this.groupBoxMain.TabStop = false;
            this.groupBoxMain.Text = "主筋";
            // 
            // labelZJStyle
            // 
            this.labelZJStyle.AutoSize = true;
            this.labelZJStyle.Location = new System.Drawing.Point(10, 28);
            this.labelZJStyle.Name = "labelZJStyle";
            this.labelZJStyle.Size = new System.Drawing.Size(74, 17);
            this.labelZJStyle.TabIndex = 0;
            this.labelZJStyle.Text = "主筋样式：";
            // 
            // comboBoxZJStyle
            // 
            this.comboBoxZJStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxZJStyle.FormattingEnabled = true;
            this.comboBoxZJStyle.Items.AddRange(new object[] {
            "Ⅰ式",
            "Ⅱ式",
            "Ⅲ式"});
            this.comboBoxZJStyle.Location = new System.Drawing.Point(80, 25);
            this.comboBoxZJStyle.Name = "comboBoxZJStyle";
            this.comboBoxZJStyle.Size = new System.Drawing.Size(100, 25);
            this.comboBoxZJStyle.TabIndex = 1;
            this.comboBoxZJStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxZJStyle_SelectedIndexChanged);
            // 
            // labelMainLayout
            // 
            this.labelMainLayout.AutoSize = true;
            this.labelMainLayout.Location = new System.Drawing.Point(200, 28);
            this.labelMainLayout.Name = "labelMainLayout";
            this.labelMainLayout.Size = new System.Drawing.Size(74, 17);
            this.labelMainLayout.TabIndex = 2;
            this.labelMainLayout.Text = "布置方式：";
            // 
            // comboBoxMainLayout
            // 
            this.comboBoxMainLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMainLayout.FormattingEnabled = true;
            this.comboBoxMainLayout.Items.AddRange(new object[] {
            "按间距",
            "按数量"});
            this.comboBoxMainLayout.Location = new System.Drawing.Point(270, 25);
            this.comboBoxMainLayout.Name = "comboBoxMainLayout";
            this.comboBoxMainLayout.Size = new System.Drawing.Size(100, 25);
            this.comboBoxMainLayout.TabIndex = 3;
            // 
            // textBoxMainLayoutValue
            // 
            this.textBoxMainLayoutValue.LBName = "主筋布置值";
            this.textBoxMainLayoutValue.LBRegex = "^[0-9]*$";
            this.textBoxMainLayoutValue.Location = new System.Drawing.Point(380, 25);
            this.textBoxMainLayoutValue.Name = "textBoxMainLayoutValue";
            this.textBoxMainLayoutValue.Size = new System.Drawing.Size(100, 23);
            this.textBoxMainLayoutValue.TabIndex = 4;
            // 
            // labelTopLength
            // 
            this.labelTopLength.AutoSize = true;
            this.labelTopLength.Location = new System.Drawing.Point(10, 63);
            this.labelTopLength.Name = "labelTopLength";
            this.labelTopLength.Size = new System.Drawing.Size(74, 17);
            this.labelTopLength.TabIndex = 5;
            this.labelTopLength.Text = "顶部弯折：";
            // 
            // textBoxTopLength
            // 
            this.textBoxTopLength.LBName = "主筋顶部弯折长度";
            this.textBoxTopLength.LBRegex = "^[0-9]*$";
            this.textBoxTopLength.Location = new System.Drawing.Point(80, 60);
            this.textBoxTopLength.Name = "textBoxTopLength";
            this.textBoxTopLength.Size = new System.Drawing.Size(100, 23);
            this.textBoxTopLength.TabIndex = 6;
            // 
            // labelTopLevelLength
            // 
            this.labelTopLevelLength.AutoSize = true;
            this.labelTopLevelLength.Location = new System.Drawing.Point(200, 63);
            this.labelTopLevelLength.Name = "labelTopLevelLength";
            this.labelTopLevelLength.Size = new System.Drawing.Size(74, 17);
            this.labelTopLevelLength.TabIndex = 7;
            this.labelTopLevelLength.Text = "顶部水平：";
            // 
            // textBoxTopLevelLength
            // 
            this.textBoxTopLevelLength.LBName = "主筋顶部水平长度";
            this.textBoxTopLevelLength.LBRegex = "^[0-9]*$";
            this.textBoxTopLevelLength.Location = new System.Drawing.Point(270, 60);
            this.textBoxTopLevelLength.Name = "textBoxTopLevelLength";
            this.textBoxTopLevelLength.Size = new System.Drawing.Size(100, 23);
            this.textBoxTopLevelLength.TabIndex = 8;
            // 
            // labelMainHeadType
            // 
            this.labelMainHeadType.AutoSize = true;
            this.labelMainHeadType.Location = new System.Drawing.Point(80, 95);
            this.labelMainHeadType.Name = "labelMainHeadType";
            this.labelMainHeadType.Size = new System.Drawing.Size(60, 17);
            this.labelMainHeadType.TabIndex = 9;
            this.labelMainHeadType.Text = "钢筋规格";
            // 
            // labelMainHeadLength
            // 
            this.labelMainHeadLength.AutoSize = true;
            this.labelMainHeadLength.Location = new System.Drawing.Point(200, 95);
            this.labelMainHeadLength.Name = "labelMainHeadLength";
            this.labelMainHeadLength.Size = new System.Drawing.Size(60, 17);
            this.labelMainHeadLength.TabIndex = 10;
            this.labelMainHeadLength.Text = "钢筋长度";
            // 
            // labelMainHeadBotLength
            // 
            this.labelMainHeadBotLength.AutoSize = true;
            this.labelMainHeadBotLength.Location = new System.Drawing.Point(310, 95);
            this.labelMainHeadBotLength.Name = "labelMainHeadBotLength";
            this.labelMainHeadBotLength.Size = new System.Drawing.Size(60, 17);
            this.labelMainHeadBotLength.TabIndex = 11;
            this.labelMainHeadBotLength.Text = "底部弯折";
            // 
            // labelMainHeadBotLevelLength
            // 
            this.labelMainHeadBotLevelLength.AutoSize = true;
            this.labelMainHeadBotLevelLength.Location = new System.Drawing.Point(420, 95);
            this.labelMainHeadBotLevelLength.Name = "labelMainHeadBotLevelLength";
            this.labelMainHeadBotLevelLength.Size = new System.Drawing.Size(60, 17);
            this.labelMainHeadBotLevelLength.TabIndex = 12;
            this.labelMainHeadBotLevelLength.Text = "底部水平";
            // 
            // labelMainRebar1
            // 
            this.labelMainRebar1.AutoSize = true;
            this.labelMainRebar1.Location = new System.Drawing.Point(10, 123);
            this.labelMainRebar1.Name = "labelMainRebar1";
            this.labelMainRebar1.Size = new System.Drawing.Size(60, 17);
            this.labelMainRebar1.TabIndex = 13;
            this.labelMainRebar1.Text = "规格一：";
            // 
            // comboBoxMainType1
            // 
            this.comboBoxMainType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMainType1.FormattingEnabled = true;
            this.comboBoxMainType1.Location = new System.Drawing.Point(80, 120);
            this.comboBoxMainType1.Name = "comboBoxMainType1";
            this.comboBoxMainType1.Size = new System.Drawing.Size(110, 25);
            this.comboBoxMainType1.TabIndex = 14;
            // 
            // textBoxRebarLength1
            // 
            this.textBoxRebarLength1.LBName = "主筋规格一长度";
            this.textBoxRebarLength1.LBRegex = "^[0-9]*$";
            this.textBoxRebarLength1.Location = new System.Drawing.Point(200, 120);
            this.textBoxRebarLength1.Name = "textBoxRebarLength1";
            this.textBoxRebarLength1.Size = new System.Drawing.Size(100, 23);
            this.textBoxRebarLength1.TabIndex = 15;
            // 
            // textBoxBotLength1
            // 
            this.textBoxBotLength1.LBName = "主筋规格一底部弯折";
            this.textBoxBotLength1.LBRegex = "^[0-9]*$";
            this.textBoxBotLength1.Location = new System.Drawing.Point(310, 120);
            this.textBoxBotLength1.Name = "textBoxBotLength1";
            this.textBoxBotLength1.Size = new System.Drawing.Size(100, 23);
            this.textBoxBotLength1.TabIndex = 16;
            // 
            // textBoxBotLevelLength1
            // 
            this.textBoxBotLevelLength1.LBName = "主筋规格一底部水平";
            this.textBoxBotLevelLength1.LBRegex = "^[0-9]*$";
            this.textBoxBotLevelLength1.Location = new System.Drawing.Point(420, 120);
            this.textBoxBotLevelLength1.Name = "textBoxBotLevelLength1";
            this.textBoxBotLevelLength1.Size = new System.Drawing.Size(100, 23);
            this.textBoxBotLevelLength1.TabIndex = 17;
            // 
            // labelMainRebar2
            // 
            this.labelMainRebar2.AutoSize = true;
            this.labelMainRebar2.Location = new System.Drawing.Point(10, 158);
            this.labelMainRebar2.Name = "labelMainRebar2";
            this.labelMainRebar2.Size = new System.Drawing.Size(60, 17);
            this.labelMainRebar2.TabIndex = 18;
            this.labelMainRebar2.Text = "规格二：";
            // 
            // comboBoxMainType2
            // 
            this.comboBoxMainType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMainType2.FormattingEnabled = true;
            this.comboBoxMainType2.Location = new System.Drawing.Point(80, 155);
            this.comboBoxMainType2.Name = "comboBoxMainType2";
            this.comboBoxMainType2.Size = new System.Drawing.Size(110, 25);
            this.comboBoxMainType2.TabIndex = 19;
            // 
            // textBoxRebarLength2
            // 
            this.textBoxRebarLength2.LBName = "主筋规格二长度";
            this.textBoxRebarLength2.LBRegex = "^[0-9]*$";
            this.textBoxRebarLength2.Location = new System.Drawing.Point(200, 155);
            this.textBoxRebarLength2.Name = "textBoxRebarLength2";
            this.textBoxRebarLength2.Size = new System.Drawing.Size(100, 23);
            this.textBoxRebarLength2.TabIndex = 20;
            // 
            // textBoxBotLength2
            // 
            this.textBoxBotLength2.LBName = "主筋规格二底部弯折";
            this.textBoxBotLength2.LBRegex = "^[0-9]*$";
            this.textBoxBotLength2.Location = new System.Drawing.Point(310, 155);
            this.textBoxBotLength2.Name = "textBoxBotLength2";
            this.textBoxBotLength2.Size = new System.Drawing.Size(100, 23);
            this.textBoxBotLength2.TabIndex = 21;
            // 
            // textBoxBotLevelLength2
            // 
            this.textBoxBotLevelLength2.LBName = "主筋规格二底部水平";
            this.textBoxBotLevelLength2.LBRegex = "^[0-9]*$";
            this.textBoxBotLevelLength2.Location = new System.Drawing.Point(420, 155);
            this.textBoxBotLevelLength2.Name = "textBoxBotLevelLength2";
            this.textBoxBotLevelLength2.Size = new System.Drawing.Size(100, 23);
            this.textBoxBotLevelLength2.TabIndex = 22;
            // 
            // labelMainRebar3
            // 
            this.labelMainRebar3.AutoSize = true;
            this.labelMainRebar3.Location = new System.Drawing.Point(10, 193);
            this.labelMainRebar3.Name = "labelMainRebar3";
            this.labelMainRebar3.Size = new System.Drawing.Size(60, 17);
            this.labelMainRebar3.TabIndex = 23;
            this.labelMainRebar3.Text = "规格三：";
            // 
            // comboBoxMainType3
            // 
            this.comboBoxMainType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMainType3.FormattingEnabled = true;
            this.comboBoxMainType3.Location = new System.Drawing.Point(80, 190);
            this.comboBoxMainType3.Name = "comboBoxMainType3";
            this.comboBoxMainType3.Size = new System.Drawing.Size(110, 25);
            this.comboBoxMainType3.TabIndex = 24;
            // 
            // textBoxRebarLength3
            // 
            this.textBoxRebarLength3.LBName = "主筋规格三长度";
            this.textBoxRebarLength3.LBRegex = "^[0-9]*$";
            this.textBoxRebarLength3.Location = new System.Drawing.Point(200, 190);
            this.textBoxRebarLength3.Name = "textBoxRebarLength3";
            this.textBoxRebarLength3.Size = new System.Drawing.Size(100, 23);
            this.textBoxRebarLength3.TabIndex = 25;
            // 
            // textBoxBotLength3
            // 
            this.textBoxBotLength3.LBName = "主筋规格三底部弯折";
            this.textBoxBotLength3.LBRegex = "^[0-9]*$";
            this.textBoxBotLength3.Location = new System.Drawing.Point(310, 190);
            this.textBoxBotLength3.Name = "textBoxBotLength3";
            this.textBoxBotLength3.Size = new System.Drawing.Size(100, 23);
            this.textBoxBotLength3.TabIndex = 26;
            // 
            // textBoxBotLevelLength3
            // 
            this.textBoxBotLevelLength3.LBName = "主筋规格三底部水平";
            this.textBoxBotLevelLength3.LBRegex = "^[0-9]*$";
            this.textBoxBotLevelLength3.Location = new System.Drawing.Point(420, 190);
            this.textBoxBotLevelLength3.Name = "textBoxBotLevelLength3";
            this.textBoxBotLevelLength3.Size = new System.Drawing.Size(100, 23);
            this.textBoxBotLevelLength3.TabIndex = 27;
            // 
            // groupBoxHelix
            // 
            this.groupBoxHelix.Controls.Add(this.labelHelixType);
            this.groupBoxHelix.Controls.Add(this.comboBoxHelixType);
            this.groupBoxHelix.Controls.Add(this.labelHelixStyle);
            this.groupBoxHelix.Controls.Add(this.comboBoxHelixStyle);
            this.groupBoxHelix.Controls.Add(this.labelTopOrBotHeight);
            this.groupBoxHelix.Controls.Add(this.textBoxTopOrBotHeight);
            this.groupBoxHelix.Controls.Add(this.labelTopOrBotIntervel);
            this.groupBoxHelix.Controls.Add(this.textBoxTopOrBotIntervel);
            this.groupBoxHelix.Controls.Add(this.labelMidHeight);
            this.groupBoxHelix.Controls.Add(this.textBoxMidHeight);
            this.groupBoxHelix.Controls.Add(this.labelMidIntervel);
            this.groupBoxHelix.Controls.Add(this.textBoxMidIntervel);
            this.groupBoxHelix.Location = new System.Drawing.Point(576, 8);
            this.groupBoxHelix.Name = "groupBoxHelix";
            this.groupBoxHelix.Size = new System.Drawing.Size(310, 232);
            this.groupBoxHelix.TabIndex = 1;
            this.groupBoxHelix.TabStop = false;
            this.groupBoxHelix.Text = "螺旋箍筋";
            // 
            // labelHelixType
            // 
            this.labelHelixType.AutoSize = true;
            this.labelHelixType.Location = new System.Drawing.Point(10, 25);
            this.labelHelixType.Name = "labelHelixType";
            this.labelHelixType.Size = new System.Drawing.Size(74, 17);
            this.labelHelixType.TabIndex = 0;
            this.labelHelixType.Text = "钢筋规格：";
            // 
            // comboBoxHelixType
            // 
            this.comboBoxHelixType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHelixType.FormattingEnabled = true;
            this.comboBoxHelixType.Location = new System.Drawing.Point(100, 22);
            this.comboBoxHelixType.Name = "comboBoxHelixType";
            this.comboBoxHelixType.Size = new System.Drawing.Size(190, 25);
            this.comboBoxHelixType.TabIndex = 1;
            // 
            // labelHelixStyle
            // 
            this.labelHelixStyle.AutoSize = true;
            this.labelHelixStyle.Location = new System.Drawing.Point(10, 59);
            this.labelHelixStyle.Name = "labelHelixStyle";
            this.labelHelixStyle.Size = new System.Drawing.Size(46, 17);
            this.labelHelixStyle.TabIndex = 2;
            this.labelHelixStyle.Text = "分段：";
            // 
            // comboBoxHelixStyle
            // 
            this.comboBoxHelixStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHelixStyle.FormattingEnabled = true;
            this.comboBoxHelixStyle.Items.AddRange(new object[] {
            "一段",
            "两段",
            "三段"});
            this.comboBoxHelixStyle.Location = new System.Drawing.Point(100, 56);
            this.comboBoxHelixStyle.Name = "comboBoxHelixStyle";
            this.comboBoxHelixStyle.Size = new System.Drawing.Size(190, 25);
            this.comboBoxHelixStyle.TabIndex = 3;
            // 
            // labelTopOrBotHeight
            // 
            this.labelTopOrBotHeight.AutoSize = true;
            this.labelTopOrBotHeight.Location = new System.Drawing.Point(10, 93);
            this.labelTopOrBotHeight.Name = "labelTopOrBotHeight";
            this.labelTopOrBotHeight.Size = new System.Drawing.Size(88, 17);
            this.labelTopOrBotHeight.TabIndex = 4;
            this.labelTopOrBotHeight.Text = "加密区高度：";
            // 
            // textBoxTopOrBotHeight
            // 
            this.textBoxTopOrBotHeight.LBName = "螺旋箍筋加密区高度";
            this.textBoxTopOrBotHeight.LBRegex = "^[0-9]*$";
            this.textBoxTopOrBotHeight.Location = new System.Drawing.Point(100, 90);
            this.textBoxTopOrBotHeight.Name = "textBoxTopOrBotHeight";
            this.textBoxTopOrBotHeight.Size = new System.Drawing.Size(190, 23);
            this.textBoxTopOrBotHeight.TabIndex = 5;
            // 
            // labelTopOrBotIntervel
            // 
            this.labelTopOrBotIntervel.AutoSize = true;
            this.labelTopOrBotIntervel.Location = new System.Drawing.Point(10, 127);
            this.labelTopOrBotIntervel.Name = "labelTopOrBotIntervel";
            this.labelTopOrBotIntervel.Size = new System.Drawing.Size(88, 17);
            this.labelTopOrBotIntervel.TabIndex = 6;
            this.labelTopOrBotIntervel.Text = "加密区间距：";
            // 
            // textBoxTopOrBotIntervel
            // 
            this.textBoxTopOrBotIntervel.LBName = "螺旋箍筋加密区间距";
            this.textBoxTopOrBotIntervel.LBRegex = "^[0-9]*$";
            this.textBoxTopOrBotIntervel.Location = new System.Drawing.Point(100, 124);
            this.textBoxTopOrBotIntervel.Name = "textBoxTopOrBotIntervel";
            this.textBoxTopOrBotIntervel.Size = new System.Drawing.Size(190, 23);
            this.textBoxTopOrBotIntervel.TabIndex = 7;
            // 
            // labelMidHeight
            // 
            this.labelMidHeight.AutoSize = true;
            this.labelMidHeight.Location = new System.Drawing.Point(10, 161);
            this.labelMidHeight.Name = "labelMidHeight";
            this.labelMidHeight.Size = new System.Drawing.Size(74, 17);
            this.labelMidHeight.TabIndex = 8;
            this.labelMidHeight.Text = "中部高度：";
            // 
            // textBoxMidHeight
            // 
            this.textBoxMidHeight.LBName = "螺旋箍筋中部高度";
            this.textBoxMidHeight.LBRegex = "^[0-9]*$";
            this.textBoxMidHeight.Location = new System.Drawing.Point(100, 158);
            this.textBoxMidHeight.Name = "textBoxMidHeight";
            this.textBoxMidHeight.Size = new System.Drawing.Size(190, 23);
            this.textBoxMidHeight.TabIndex = 9;
            // 
            // labelMidIntervel
            // 
            this.labelMidIntervel.AutoSize = true;
            this.labelMidIntervel.Location = new System.Drawing.Point(10, 195);
            this.labelMidIntervel.Name = "labelMidIntervel";
            this.labelMidIntervel.Size = new System.Drawing.Size(74, 17);
            this.labelMidIntervel.TabIndex = 10;
            this.labelMidIntervel.Text = "中部间距：";
            // 
            // textBoxMidIntervel
            // 
            this.textBoxMidIntervel.LBName = "螺旋箍筋中部间距";
            this.textBoxMidIntervel.LBRegex = "^[0-9]*$";
            this.textBoxMidIntervel.Location = new System.Drawing.Point(100, 192);
            this.textBoxMidIntervel.Name = "textBoxMidIntervel";
            this.textBoxMidIntervel.Size = new System.Drawing.Size(190, 23);
            this.textBoxMidIntervel.TabIndex = 11;
            // 
            // groupBoxOther
            // 
            this.groupBoxOther.Controls.Add(this.labelOtherHeadType);
            this.groupBoxOther.Controls.Add(this.labelOtherHeadSpacing);
            this.groupBoxOther.Controls.Add(this.labelOtherHeadSize);
            this.groupBoxOther.Controls.Add(this.labelReinforcing);
            this.groupBoxOther.Controls.Add(this.comboBoxReinforcingType);
            this.groupBoxOther.Controls.Add(this.textBoxReinforcingSpacing);
            this.groupBoxOther.Controls.Add(this.textBoxReinforcingSize);
            this.groupBoxOther.Controls.Add(this.labelTMDW);
            this.groupBoxOther.Controls.Add(this.comboBoxTMDWType);
            this.groupBoxOther.Controls.Add(this.textBoxTMDWSpacing);
            this.groupBoxOther.Controls.Add(this.textBoxTMDWSize);
            this.groupBoxOther.Controls.Add(this.labelDBDW);
            this.groupBoxOther.Controls.Add(this.comboBoxDBDWType);
            this.groupBoxOther.Controls.Add(this.textBoxDBDWSpacing);
            this.groupBoxOther.Controls.Add(this.textBoxDBDWSize);
            this.groupBoxOther.Controls.Add(this.labelBraced);
            this.groupBoxOther.Controls.Add(this.comboBoxBracedType);
            this.groupBoxOther.Controls.Add(this.textBoxBracedSpacing);
            this.groupBoxOther.Location = new System.Drawing.Point(8, 248);
            this.groupBoxOther.Name = "groupBoxOther";
            this.groupBoxOther.Size = new System.Drawing.Size(560, 190);
            this.groupBoxOther.TabIndex = 2;
            this.groupBoxOther.TabStop = false;
            this.groupBoxOther.Text = "其他钢筋";
            // 
            // labelOtherHeadType
            // 
            this.labelOtherHeadType.AutoSize = true;
            this.labelOtherHeadType.Location = new System.Drawing.Point(80, 23);
            this.labelOtherHeadType.Name = "labelOtherHeadType";
            this.labelOtherHeadType.Size = new System.Drawing.Size(60, 17);
            this.labelOtherHeadType.TabIndex = 0;
            this.labelOtherHeadType.Text = "钢筋规格";
            // 
            // labelOtherHeadSpacing
            // 
            this.labelOtherHeadSpacing.AutoSize = true;
            this.labelOtherHeadSpacing.Location = new System.Drawing.Point(200, 23);
            this.labelOtherHeadSpacing.Name = "labelOtherHeadSpacing";
            this.labelOtherHeadSpacing.Size = new System.Drawing.Size(60, 17);
            this.labelOtherHeadSpacing.TabIndex = 1;
            this.labelOtherHeadSpacing.Text = "分布间距";
            // 
            // labelOtherHeadSize
            // 
            this.labelOtherHeadSize.AutoSize = true;
            this.labelOtherHeadSize.Location = new System.Drawing.Point(310, 23);
            this.labelOtherHeadSize.Name = "labelOtherHeadSize";
            this.labelOtherHeadSize.Size = new System.Drawing.Size(60, 17);
            this.labelOtherHeadSize.TabIndex = 2;
            this.labelOtherHeadSize.Text = "搭接长度";
            // 
            // labelReinforcing
            // 
            this.labelReinforcing.AutoSize = true;
            this.labelReinforcing.Location = new System.Drawing.Point(10, 48);
            this.labelReinforcing.Name = "labelReinforcing";
            this.labelReinforcing.Size = new System.Drawing.Size(70, 17);
            this.labelReinforcing.TabIndex = 3;
            this.labelReinforcing.Text = "拉筋：";
            // 
            // comboBoxReinforcingType
            // 
            this.comboBoxReinforcingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxReinforcingType.FormattingEnabled = true;
            this.comboBoxReinforcingType.Location = new System.Drawing.Point(80, 45);
            this.comboBoxReinforcingType.Name = "comboBoxReinforcingType";
            this.comboBoxReinforcingType.Size = new System.Drawing.Size(110, 25);
            this.comboBoxReinforcingType.TabIndex = 4;
            // 
            // textBoxReinforcingSpacing
            // 
            this.textBoxReinforcingSpacing.LBName = "拉筋分布间距";
            this.textBoxReinforcingSpacing.LBRegex = "^[0-9]*$";
            this.textBoxReinforcingSpacing.Location = new System.Drawing.Point(200, 45);
            this.textBoxReinforcingSpacing.Name = "textBoxReinforcingSpacing";
            this.textBoxReinforcingSpacing.Size = new System.Drawing.Size(100, 23);
            this.textBoxReinforcingSpacing.TabIndex = 5;
            // 
            // textBoxReinforcingSize
            // 
            this.textBoxReinforcingSize.LBName = "拉筋搭接长度";
            this.textBoxReinforcingSize.LBRegex = "^[0-9]*$";
            this.textBoxReinforcingSize.Location = new System.Drawing.Point(310, 45);
            this.textBoxReinforcingSize.Name = "textBoxReinforcingSize";
            this.textBoxReinforcingSize.Size = new System.Drawing.Size(100, 23);
            this.textBoxReinforcingSize.TabIndex = 6;
            // 
            // labelTMDW
            // 
            this.labelTMDW.AutoSize = true;
            this.labelTMDW.Location = new System.Drawing.Point(10, 83);
            this.labelTMDW.Name = "labelTMDW";
            this.labelTMDW.Size = new System.Drawing.Size(70, 17);
            this.labelTMDW.TabIndex = 7;
            this.labelTMDW.Text = "顶面环筋：";
            // 
            // comboBoxTMDWType
            // 
            this.comboBoxTMDWType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTMDWType.FormattingEnabled = true;
            this.comboBoxTMDWType.Location = new System.Drawing.Point(80, 80);
            this.comboBoxTMDWType.Name = "comboBoxTMDWType";
            this.comboBoxTMDWType.Size = new System.Drawing.Size(110, 25);
            this.comboBoxTMDWType.TabIndex = 8;
            // 
            // textBoxTMDWSpacing
            // 
            this.textBoxTMDWSpacing.LBName = "顶面环筋分布间距";
            this.textBoxTMDWSpacing.LBRegex = "^[0-9]*$";
            this.textBoxTMDWSpacing.Location = new System.Drawing.Point(200, 80);
            this.textBoxTMDWSpacing.Name = "textBoxTMDWSpacing";
            this.textBoxTMDWSpacing.Size = new System.Drawing.Size(100, 23);
            this.textBoxTMDWSpacing.TabIndex = 9;
            // 
            // textBoxTMDWSize
            // 
            this.textBoxTMDWSize.LBName = "顶面环筋搭接长度";
            this.textBoxTMDWSize.LBRegex = "^[0-9]*$";
            this.textBoxTMDWSize.Location = new System.Drawing.Point(310, 80);
            this.textBoxTMDWSize.Name = "textBoxTMDWSize";
            this.textBoxTMDWSize.Size = new System.Drawing.Size(100, 23);
            this.textBoxTMDWSize.TabIndex = 10;
            // 
            // labelDBDW
            // 
            this.labelDBDW.AutoSize = true;
            this.labelDBDW.Location = new System.Drawing.Point(10, 118);
            this.labelDBDW.Name = "labelDBDW";
            this.labelDBDW.Size = new System.Drawing.Size(70, 17);
            this.labelDBDW.TabIndex = 11;
            this.labelDBDW.Text = "抱箍筋：";
            // 
            // comboBoxDBDWType
            // 
            this.comboBoxDBDWType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDBDWType.FormattingEnabled = true;
            this.comboBoxDBDWType.Location = new System.Drawing.Point(80, 115);
            this.comboBoxDBDWType.Name = "comboBoxDBDWType";
            this.comboBoxDBDWType.Size = new System.Drawing.Size(110, 25);
            this.comboBoxDBDWType.TabIndex = 12;
            // 
            // textBoxDBDWSpacing
            // 
            this.textBoxDBDWSpacing.LBName = "抱箍筋分布间距";
            this.textBoxDBDWSpacing.LBRegex = "^[0-9]*$";
            this.textBoxDBDWSpacing.Location = new System.Drawing.Point(200, 115);
            this.textBoxDBDWSpacing.Name = "textBoxDBDWSpacing";
            this.textBoxDBDWSpacing.Size = new System.Drawing.Size(100, 23);
            this.textBoxDBDWSpacing.TabIndex = 13;
            // 
            // textBoxDBDWSize
            // 
            this.textBoxDBDWSize.LBName = "抱箍筋搭接长度";
            this.textBoxDBDWSize.LBRegex = "^[0-9]*$";
            this.textBoxDBDWSize.Location = new System.Drawing.Point(310, 115);
            this.textBoxDBDWSize.Name = "textBoxDBDWSize";
            this.textBoxDBDWSize.Size = new System.Drawing.Size(100, 23);
            this.textBoxDBDWSize.TabIndex = 14;
            // 
            // labelBraced
            // 
            this.labelBraced.AutoSize = true;
            this.labelBraced.Location = new System.Drawing.Point(10, 153);
            this.labelBraced.Name = "labelBraced";
            this.labelBraced.Size = new System.Drawing.Size(70, 17);
            this.labelBraced.TabIndex = 15;
            this.labelBraced.Text = "斜筋：";
            // 
            // comboBoxBracedType
            // 
            this.comboBoxBracedType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBracedType.FormattingEnabled = true;
            this.comboBoxBracedType.Location = new System.Drawing.Point(80, 150);
            this.comboBoxBracedType.Name = "comboBoxBracedType";
            this.comboBoxBracedType.Size = new System.Drawing.Size(110, 25);
            this.comboBoxBracedType.TabIndex = 16;
            // 
            // textBoxBracedSpacing
            // 
            this.textBoxBracedSpacing.LBName = "斜筋分布间距";
            this.textBoxBracedSpacing.LBRegex = "^[0-9]*$";
            this.textBoxBracedSpacing.Location = new System.Drawing.Point(200, 150);
            this.textBoxBracedSpacing.Name = "textBoxBracedSpacing";
            this.textBoxBracedSpacing.Size = new System.Drawing.Size(100, 23);
            this.textBoxBracedSpacing.TabIndex = 17;
            // 
            // groupBoxLocal
            // 
            this.groupBoxLocal.Controls.Add(this.labelLocalType);
            this.groupBoxLocal.Controls.Add(this.comboBoxLocalType);
            this.groupBoxLocal.Controls.Add(this.labelLocalValue);
            this.groupBoxLocal.Controls.Add(this.textBoxLocalValue);
            this.groupBoxLocal.Controls.Add(this.labelParamA);
            this.groupBoxLocal.Controls.Add(this.textBoxParamA);
            this.groupBoxLocal.Controls.Add(this.labelParamB);
            this.groupBoxLocal.Controls.Add(this.textBoxParamB);
            this.groupBoxLocal.Controls.Add(this.labelParamC);
            this.groupBoxLocal.Controls.Add(this.textBoxParamC);
            this.groupBoxLocal.Controls.Add(this.labelParamD);
            this.groupBoxLocal.Controls.Add(this.textBoxParamD);
            this.groupBoxLocal.Controls.Add(this.labelParamE);
            this.groupBoxLocal.Controls.Add(this.textBoxParamE);
            this.groupBoxLocal.Controls.Add(this.labelParamF);
            this.groupBoxLocal.Controls.Add(this.textBoxParamF);
            this.groupBoxLocal.Location = new System.Drawing.Point(576, 248);
            this.groupBoxLocal.Name = "groupBoxLocal";
            this.groupBoxLocal.Size = new System.Drawing.Size(310, 190);
            this.groupBoxLocal.TabIndex = 3;
            this.groupBoxLocal.TabStop = false;
            this.groupBoxLocal.Text = "局部钢筋";
            // 
            // labelLocalType
            // 
            this.labelLocalType.AutoSize = true;
            this.labelLocalType.Location = new System.Drawing.Point(10, 28);
            this.labelLocalType.Name = "labelLocalType";
            this.labelLocalType.Size = new System.Drawing.Size(74, 17);
            this.labelLocalType.TabIndex = 0;
            this.labelLocalType.Text = "钢筋规格：";
            // 
            // comboBoxLocalType
            // 
            this.comboBoxLocalType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLocalType.FormattingEnabled = true;
            this.comboBoxLocalType.Location = new System.Drawing.Point(100, 25);
            this.comboBoxLocalType.Name = "comboBoxLocalType";
            this.comboBoxLocalType.Size = new System.Drawing.Size(190, 25);
            this.comboBoxLocalType.TabIndex = 1;
            // 
            // labelLocalValue
            // 
            this.labelLocalValue.AutoSize = true;
            this.labelLocalValue.Location = new System.Drawing.Point(10, 63);
            this.labelLocalValue.Name = "labelLocalValue";
            this.labelLocalValue.Size = new System.Drawing.Size(60, 17);
            this.labelLocalValue.TabIndex = 2;
            this.labelLocalValue.Text = "分布值：";
            // 
            // textBoxLocalValue
            // 
            this.textBoxLocalValue.LBName = "局部钢筋分布值";
            this.textBoxLocalValue.LBRegex = "^[0-9]*[@]?[0-9]*$";
            this.textBoxLocalValue.Location = new System.Drawing.Point(100, 60);
            this.textBoxLocalValue.Name = "textBoxLocalValue";
            this.textBoxLocalValue.Size = new System.Drawing.Size(190, 23);
            this.textBoxLocalValue.TabIndex = 3;
            // 
            // labelParamA
            // 
            this.labelParamA.AutoSize = true;
            this.labelParamA.Location = new System.Drawing.Point(10, 103);
            this.labelParamA.Name = "labelParamA";
            this.labelParamA.Size = new System.Drawing.Size(24, 17);
            this.labelParamA.TabIndex = 4;
            this.labelParamA.Text = "A：";
            // 
            // textBoxParamA
            // 
            this.textBoxParamA.LBName = "局部钢筋参数A";
            this.textBoxParamA.LBRegex = "^[0-9]*$";
            this.textBoxParamA.Location = new System.Drawing.Point(36, 100);
            this.textBoxParamA.Name = "textBoxParamA";
            this.textBoxParamA.Size = new System.Drawing.Size(64, 23);
            this.textBoxParamA.TabIndex = 5;
            // 
            // labelParamB
            // 
            this.labelParamB.AutoSize = true;
            this.labelParamB.Location = new System.Drawing.Point(110, 103);
            this.labelParamB.Name = "labelParamB";
            this.labelParamB.Size = new System.Drawing.Size(24, 17);
            this.labelParamB.TabIndex = 6;
            this.labelParamB.Text = "B：";
            // 
            // textBoxParamB
            // 
            this.textBoxParamB.LBName = "局部钢筋参数B";
            this.textBoxParamB.LBRegex = "^[0-9]*$";
            this.textBoxParamB.Location = new System.Drawing.Point(136, 100);
            this.textBoxParamB.Name = "textBoxParamB";
            this.textBoxParamB.Size = new System.Drawing.Size(64, 23);
            this.textBoxParamB.TabIndex = 7;
            // 
            // labelParamC
            // 
            this.labelParamC.AutoSize = true;
            this.labelParamC.Location = new System.Drawing.Point(210, 103);
            this.labelParamC.Name = "labelParamC";
            this.labelParamC.Size = new System.Drawing.Size(24, 17);
            this.labelParamC.TabIndex = 8;
            this.labelParamC.Text = "C：";
            // 
            // textBoxParamC
            // 
            this.textBoxParamC.LBName = "局部钢筋参数C";
            this.textBoxParamC.LBRegex = "^[0-9]*$";
            this.textBoxParamC.Location = new System.Drawing.Point(236, 100);
            this.textBoxParamC.Name = "textBoxParamC";
            this.textBoxParamC.Size = new System.Drawing.Size(64, 23);
            this.textBoxParamC.TabIndex = 9;
            // 
            // labelParamD
            // 
            this.labelParamD.AutoSize = true;
            this.labelParamD.Location = new System.Drawing.Point(10, 138);
            this.labelParamD.Name = "labelParamD";
            this.labelParamD.Size = new System.Drawing.Size(24, 17);
            this.labelParamD.TabIndex = 10;
            this.labelParamD.Text = "D：";
            // 
            // textBoxParamD
            // 
            this.textBoxParamD.LBName = "局部钢筋参数D";
            this.textBoxParamD.LBRegex = "^[0-9]*$";
            this.textBoxParamD.Location = new System.Drawing.Point(36, 135);
            this.textBoxParamD.Name = "textBoxParamD";
            this.textBoxParamD.Size = new System.Drawing.Size(64, 23);
            this.textBoxParamD.TabIndex = 11;
            // 
            // labelParamE
            // 
            this.labelParamE.AutoSize = true;
            this.labelParamE.Location = new System.Drawing.Point(110, 138);
            this.labelParamE.Name = "labelParamE";
            this.labelParamE.Size = new System.Drawing.Size(24, 17);
            this.labelParamE.TabIndex = 12;
            this.labelParamE.Text = "E：";
            // 
            // textBoxParamE
            // 
            this.textBoxParamE.LBName = "局部钢筋参数E";
            this.textBoxParamE.LBRegex = "^[0-9]*$";
            this.textBoxParamE.Location = new System.Drawing.Point(136, 135);
            this.textBoxParamE.Name = "textBoxParamE";
            this.textBoxParamE.Size = new System.Drawing.Size(64, 23);
            this.textBoxParamE.TabIndex = 13;
            // 
            // labelParamF
            // 
            this.labelParamF.AutoSize = true;
            this.labelParamF.Location = new System.Drawing.Point(210, 138);
            this.labelParamF.Name = "labelParamF";
            this.labelParamF.Size = new System.Drawing.Size(24, 17);
            this.labelParamF.TabIndex = 14;
            this.labelParamF.Text = "F：";
            // 
            // textBoxParamF
            // 
            this.textBoxParamF.LBName = "局部钢筋参数F";
            this.textBoxParamF.LBRegex = "^[0-9]*$";
            this.textBoxParamF.Location = new System.Drawing.Point(236, 135);
            this.textBoxParamF.Name = "textBoxParamF";
            this.textBoxParamF.Size = new System.Drawing.Size(64, 23);
            this.textBoxParamF.TabIndex = 15;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(716, 448);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 27);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(806, 448);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 27);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // PilePlatformForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(894, 486);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxLocal);
            this.Controls.Add(this.groupBoxOther);
            this.Controls.Add(this.groupBoxHelix);
            this.Controls.Add(this.groupBoxMain);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PilePlatformForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "桩配筋";
            this.Load += new System.EventHandler(this.PilePlatformForm_Load);
            this.groupBoxMain.ResumeLayout(false);
            this.groupBoxMain.PerformLayout();
            this.groupBoxHelix.ResumeLayout(false);
            this.groupBoxHelix.PerformLayout();
            this.groupBoxOther.ResumeLayout(false);
            this.groupBoxOther.PerformLayout();
            this.groupBoxLocal.ResumeLayout(false);
            this.groupBoxLocal.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxMain;
        private System.Windows.Forms.Label labelZJStyle;
        private System.Windows.Forms.ComboBox comboBoxZJStyle;
        private System.Windows.Forms.Label labelMainLayout;
        private System.Windows.Forms.ComboBox comboBoxMainLayout;
        private LBControls.LBTextBox textBoxMainLayoutValue;
        private System.Windows.Forms.Label labelTopLength;
        private LBControls.LBTextBox textBoxTopLength;
        private System.Windows.Forms.Label labelTopLevelLength;
        private LBControls.LBTextBox textBoxTopLevelLength;
        private System.Windows.Forms.Label labelMainHeadType;
        private System.Windows.Forms.Label labelMainHeadLength;
        private System.Windows.Forms.Label labelMainHeadBotLength;
        private System.Windows.Forms.Label labelMainHeadBotLevelLength;
        private System.Windows.Forms.Label labelMainRebar1;
        private System.Windows.Forms.ComboBox comboBoxMainType1;
        private LBControls.LBTextBox textBoxRebarLength1;
        private LBControls.LBTextBox textBoxBotLength1;
        private LBControls.LBTextBox textBoxBotLevelLength1;
        private System.Windows.Forms.Label labelMainRebar2;
        private System.Windows.Forms.ComboBox comboBoxMainType2;
        private LBControls.LBTextBox textBoxRebarLength2;
        private LBControls.LBTextBox textBoxBotLength2;
        private LBControls.LBTextBox textBoxBotLevelLength2;
        private System.Windows.Forms.Label labelMainRebar3;
        private System.Windows.Forms.ComboBox comboBoxMainType3;
        private LBControls.LBTextBox textBoxRebarLength3;
        private LBControls.LBTextBox textBoxBotLength3;
        private LBControls.LBTextBox textBoxBotLevelLength3;
        private System.Windows.Forms.GroupBox groupBoxHelix;
        private System.Windows.Forms.Label labelHelixType;
        private System.Windows.Forms.ComboBox comboBoxHelixType;
        private System.Windows.Forms.Label labelHelixStyle;
        private System.Windows.Forms.ComboBox comboBoxHelixStyle;
        private System.Windows.Forms.Label labelTopOrBotHeight;
        private LBControls.LBTextBox textBoxTopOrBotHeight;
        private System.Windows.Forms.Label labelTopOrBotIntervel;
        private LBControls.LBTextBox textBoxTopOrBotIntervel;
        private System.Windows.Forms.Label labelMidHeight;
        private LBControls.LBTextBox textBoxMidHeight;
        private System.Windows.Forms.Label labelMidIntervel;
        private LBControls.LBTextBox textBoxMidIntervel;
        private System.Windows.Forms.GroupBox groupBoxOther;
        private System.Windows.Forms.Label labelOtherHeadType;
        private System.Windows.Forms.Label labelOtherHeadSpacing;
        private System.Windows.Forms.Label labelOtherHeadSize;
        private System.Windows.Forms.Label labelReinforcing;
        private System.Windows.Forms.ComboBox comboBoxReinforcingType;
        private LBControls.LBTextBox textBoxReinforcingSpacing;
        private LBControls.LBTextBox textBoxReinforcingSize;
        private System.Windows.Forms.Label labelTMDW;
        private System.Windows.Forms.ComboBox comboBoxTMDWType;
        private LBControls.LBTextBox textBoxTMDWSpacing;
        private LBControls.LBTextBox textBoxTMDWSize;
        private System.Windows.Forms.Label labelDBDW;
        private System.Windows.Forms.ComboBox comboBoxDBDWType;
        private LBControls.LBTextBox textBoxDBDWSpacing;
        private LBControls.LBTextBox textBoxDBDWSize;
        private System.Windows.Forms.Label labelBraced;
        private System.Windows.Forms.ComboBox comboBoxBracedType;
        private LBControls.LBTextBox textBoxBracedSpacing;
        private System.Windows.Forms.GroupBox groupBoxLocal;
        private System.Windows.Forms.Label labelLocalType;
        private System.Windows.Forms.ComboBox comboBoxLocalType;
        private System.Windows.Forms.Label labelLocalValue;
        private LBControls.LBTextBox textBoxLocalValue;
        private System.Windows.Forms.Label labelParamA;
        private LBControls.LBTextBox textBoxParamA;
        private System.Windows.Forms.Label labelParamB;
        private LBControls.LBTextBox textBoxParamB;
        private System.Windows.Forms.Label labelParamC;
        private LBControls.LBTextBox textBoxParamC;
        private System.Windows.Forms.Label labelParamD;
        private LBControls.LBTextBox textBoxParamD;
        private System.Windows.Forms.Label labelParamE;
        private LBControls.LBTextBox textBoxParamE;
        private System.Windows.Forms.Label labelParamF;
        private LBControls.LBTextBox textBoxParamF;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
