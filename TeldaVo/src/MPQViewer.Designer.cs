namespace TeldaVo {
    partial class MPQViewer {
        /// <summary>
        /// The colour buttons share colorChange_Click and carry distinct Tag strings.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MPQViewer));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonSummary = new System.Windows.Forms.Button();
            this.fileNameLabel = new System.Windows.Forms.Label();
            this.loadDataButton = new System.Windows.Forms.Button();
            this.label131 = new System.Windows.Forms.Label();
            this.textBox_NominalVoltage = new ZalraNo.Utils.NumericTextBox();
            this.rightPanel = new System.Windows.Forms.Panel();
            this.chkCombine_U_I = new System.Windows.Forms.CheckBox();
            this.checkBoxShowFlaggedValues = new System.Windows.Forms.CheckBox();
            this.labelNorm = new System.Windows.Forms.Label();
            this.comboBoxNorm = new System.Windows.Forms.ComboBox();
            this.checkBox_ShowNormLimits = new System.Windows.Forms.CheckBox();
            this.checkBox_ShowMinMaxLines = new System.Windows.Forms.CheckBox();
            this.reDrawButton = new System.Windows.Forms.Button();
            this.unselectAllButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.eventAnalTabPage = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblClass = new System.Windows.Forms.Label();
            this.btnAnalysisProfessional = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox22 = new System.Windows.Forms.GroupBox();
            this.chkAuto = new System.Windows.Forms.CheckBox();
            this.eaCurvCheckBox = new System.Windows.Forms.CheckBox();
            this.eaRmsCheckBox = new System.Windows.Forms.CheckBox();
            this.eaDigitChkBox = new System.Windows.Forms.CheckBox();
            this.ea_PercOfUnom = new System.Windows.Forms.Label();
            this.labelComment = new System.Windows.Forms.Label();
            this.labelOfUnom = new System.Windows.Forms.Label();
            this.ea_nominalVoltageLabel = new System.Windows.Forms.Label();
            this.labelVolt = new System.Windows.Forms.Label();
            this.labelDur = new System.Windows.Forms.Label();
            this.ea_Dir = new System.Windows.Forms.Label();
            this.ea_triggerPhaseLabel = new System.Windows.Forms.Label();
            this.ea_eventTypeLabel = new System.Windows.Forms.Label();
            this.ea_voltage = new System.Windows.Forms.Label();
            this.ea_currEventLabel = new System.Windows.Forms.Label();
            this.ea_Duration = new System.Windows.Forms.Label();
            this.taNextButton = new System.Windows.Forms.Button();
            this.labelPhase = new System.Windows.Forms.Label();
            this.taPreviousButton = new System.Windows.Forms.Button();
            this.btnReportLog = new System.Windows.Forms.Button();
            this.showEventLogbutton = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.vaU1Button = new System.Windows.Forms.Button();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.vaI1Button = new System.Windows.Forms.Button();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.vaI4Button = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.vaU2Button = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.vaU4Button = new System.Windows.Forms.Button();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.vaI2Button = new System.Windows.Forms.Button();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.vaI3Button = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.vaU3Button = new System.Windows.Forms.Button();
            this.powerTabPage = new System.Windows.Forms.TabPage();
            this.button_Energy_new = new System.Windows.Forms.Button();
            this.button_Energy = new System.Windows.Forms.Button();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.poPFTButton = new System.Windows.Forms.Button();
            this.poCosTButton = new System.Windows.Forms.Button();
            this.checkBox27 = new System.Windows.Forms.CheckBox();
            this.checkBox28 = new System.Windows.Forms.CheckBox();
            this.poSTButton = new System.Windows.Forms.Button();
            this.poQTButton = new System.Windows.Forms.Button();
            this.checkBox29 = new System.Windows.Forms.CheckBox();
            this.checkBox30 = new System.Windows.Forms.CheckBox();
            this.checkBox31 = new System.Windows.Forms.CheckBox();
            this.poPTButton = new System.Windows.Forms.Button();
            this.groupBox25 = new System.Windows.Forms.GroupBox();
            this.poPF3Button = new System.Windows.Forms.Button();
            this.poCos3Button = new System.Windows.Forms.Button();
            this.checkBox22 = new System.Windows.Forms.CheckBox();
            this.checkBox23 = new System.Windows.Forms.CheckBox();
            this.poS3Button = new System.Windows.Forms.Button();
            this.poQ3Button = new System.Windows.Forms.Button();
            this.checkBox24 = new System.Windows.Forms.CheckBox();
            this.checkBox25 = new System.Windows.Forms.CheckBox();
            this.checkBox26 = new System.Windows.Forms.CheckBox();
            this.poP3Button = new System.Windows.Forms.Button();
            this.groupBox24 = new System.Windows.Forms.GroupBox();
            this.poPF2Button = new System.Windows.Forms.Button();
            this.poCos2Button = new System.Windows.Forms.Button();
            this.checkBox17 = new System.Windows.Forms.CheckBox();
            this.checkBox18 = new System.Windows.Forms.CheckBox();
            this.poS2Button = new System.Windows.Forms.Button();
            this.poQ2Button = new System.Windows.Forms.Button();
            this.checkBox19 = new System.Windows.Forms.CheckBox();
            this.checkBox20 = new System.Windows.Forms.CheckBox();
            this.checkBox21 = new System.Windows.Forms.CheckBox();
            this.poP2Button = new System.Windows.Forms.Button();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.poPF1Button = new System.Windows.Forms.Button();
            this.poCos1Button = new System.Windows.Forms.Button();
            this.checkBox15 = new System.Windows.Forms.CheckBox();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.poS1Button = new System.Windows.Forms.Button();
            this.poQ1Button = new System.Windows.Forms.Button();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.poP1Button = new System.Windows.Forms.Button();
            this.flickerTabPage = new System.Windows.Forms.TabPage();
            this.groupBox70 = new System.Windows.Forms.GroupBox();
            this.chkU3Ifl = new System.Windows.Forms.CheckBox();
            this.flU3IflBtn = new System.Windows.Forms.Button();
            this.chkU3Pstx = new System.Windows.Forms.CheckBox();
            this.flU3PstxBtn = new System.Windows.Forms.Button();
            this.checkBox137 = new System.Windows.Forms.CheckBox();
            this.flU3PltButton = new System.Windows.Forms.Button();
            this.checkBox138 = new System.Windows.Forms.CheckBox();
            this.flU3PstButton = new System.Windows.Forms.Button();
            this.groupBox71 = new System.Windows.Forms.GroupBox();
            this.chkU1Pstx = new System.Windows.Forms.CheckBox();
            this.flU1PstxBtn = new System.Windows.Forms.Button();
            this.chkU1Ifl = new System.Windows.Forms.CheckBox();
            this.flU1IflBtn = new System.Windows.Forms.Button();
            this.checkBox139 = new System.Windows.Forms.CheckBox();
            this.flU1PstButton = new System.Windows.Forms.Button();
            this.checkBox140 = new System.Windows.Forms.CheckBox();
            this.flU1PltButton = new System.Windows.Forms.Button();
            this.groupBox72 = new System.Windows.Forms.GroupBox();
            this.chkU2Ifl = new System.Windows.Forms.CheckBox();
            this.flU2IflBtn = new System.Windows.Forms.Button();
            this.chkU2Pstx = new System.Windows.Forms.CheckBox();
            this.flU2PstxBtn = new System.Windows.Forms.Button();
            this.checkBox141 = new System.Windows.Forms.CheckBox();
            this.flU2PltButton = new System.Windows.Forms.Button();
            this.checkBox142 = new System.Windows.Forms.CheckBox();
            this.flU2PstButton = new System.Windows.Forms.Button();
            this.harmonicsTabPage = new System.Windows.Forms.TabPage();
            this.btnPowHarmonics = new System.Windows.Forms.Button();
            this.btnInterHarm = new System.Windows.Forms.Button();
            this.btnHarmSliderU = new System.Windows.Forms.Button();
            this.btnIndHarm = new System.Windows.Forms.Button();
            this.groupBox32 = new System.Windows.Forms.GroupBox();
            this.groupBox51 = new System.Windows.Forms.GroupBox();
            this.checkBox113 = new System.Windows.Forms.CheckBox();
            this.hmU1Button = new System.Windows.Forms.Button();
            this.groupBox53 = new System.Windows.Forms.GroupBox();
            this.checkBox115 = new System.Windows.Forms.CheckBox();
            this.hmU2Button = new System.Windows.Forms.Button();
            this.grTHDI3 = new System.Windows.Forms.GroupBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.hmI3Button = new System.Windows.Forms.Button();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.checkBox111 = new System.Windows.Forms.CheckBox();
            this.hmU3Button = new System.Windows.Forms.Button();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.checkBox108 = new System.Windows.Forms.CheckBox();
            this.hmI4Button = new System.Windows.Forms.Button();
            this.groupBox50 = new System.Windows.Forms.GroupBox();
            this.checkBox112 = new System.Windows.Forms.CheckBox();
            this.hmI1Button = new System.Windows.Forms.Button();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.checkBox109 = new System.Windows.Forms.CheckBox();
            this.hmU4Button = new System.Windows.Forms.Button();
            this.groupBox54 = new System.Windows.Forms.GroupBox();
            this.checkBox116 = new System.Windows.Forms.CheckBox();
            this.hmI2Button = new System.Windows.Forms.Button();
            this.harmInPercCheckBox = new System.Windows.Forms.CheckBox();
            this.unbalanceTabPage = new System.Windows.Forms.TabPage();
            this.groupBox60 = new System.Windows.Forms.GroupBox();
            this.checkBox118 = new System.Windows.Forms.CheckBox();
            this.ubZeroButton = new System.Windows.Forms.Button();
            this.groupBox61 = new System.Windows.Forms.GroupBox();
            this.checkBox119 = new System.Windows.Forms.CheckBox();
            this.ubNegButton = new System.Windows.Forms.Button();
            this.groupBox62 = new System.Windows.Forms.GroupBox();
            this.checkBox120 = new System.Windows.Forms.CheckBox();
            this.ubPercButton = new System.Windows.Forms.Button();
            this.groupBox63 = new System.Windows.Forms.GroupBox();
            this.checkBox121 = new System.Windows.Forms.CheckBox();
            this.ubPosButton = new System.Windows.Forms.Button();
            this.voltageCurrentTabPage = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBox84 = new System.Windows.Forms.CheckBox();
            this.checkBox85 = new System.Windows.Forms.CheckBox();
            this.checkBox86 = new System.Windows.Forms.CheckBox();
            this.vcI4Button = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBox87 = new System.Windows.Forms.CheckBox();
            this.checkBox88 = new System.Windows.Forms.CheckBox();
            this.checkBox89 = new System.Windows.Forms.CheckBox();
            this.vcU4Button = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBox90 = new System.Windows.Forms.CheckBox();
            this.checkBox91 = new System.Windows.Forms.CheckBox();
            this.checkBox92 = new System.Windows.Forms.CheckBox();
            this.vcI3Button = new System.Windows.Forms.Button();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.checkBox93 = new System.Windows.Forms.CheckBox();
            this.checkBox94 = new System.Windows.Forms.CheckBox();
            this.checkBox95 = new System.Windows.Forms.CheckBox();
            this.vcU3Button = new System.Windows.Forms.Button();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.checkBox96 = new System.Windows.Forms.CheckBox();
            this.checkBox97 = new System.Windows.Forms.CheckBox();
            this.checkBox98 = new System.Windows.Forms.CheckBox();
            this.vcI1Button = new System.Windows.Forms.Button();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.checkBox99 = new System.Windows.Forms.CheckBox();
            this.checkBox100 = new System.Windows.Forms.CheckBox();
            this.checkBox101 = new System.Windows.Forms.CheckBox();
            this.vcU1Button = new System.Windows.Forms.Button();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.checkBox102 = new System.Windows.Forms.CheckBox();
            this.checkBox103 = new System.Windows.Forms.CheckBox();
            this.checkBox104 = new System.Windows.Forms.CheckBox();
            this.vcU2Button = new System.Windows.Forms.Button();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.checkBox105 = new System.Windows.Forms.CheckBox();
            this.checkBox106 = new System.Windows.Forms.CheckBox();
            this.checkBox107 = new System.Windows.Forms.CheckBox();
            this.vcI2Button = new System.Windows.Forms.Button();
            this.GITabPage = new System.Windows.Forms.TabPage();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.GI_mean3 = new System.Windows.Forms.CheckBox();
            this.GI_mean4 = new System.Windows.Forms.CheckBox();
            this.GI_2_COLOR = new System.Windows.Forms.Button();
            this.GI_3_COLOR = new System.Windows.Forms.Button();
            this.GI_mean2 = new System.Windows.Forms.CheckBox();
            this.GI_1_COLOR = new System.Windows.Forms.Button();
            this.GI_mean1 = new System.Windows.Forms.CheckBox();
            this.GI_4_COLOR = new System.Windows.Forms.Button();
            this.frequencyTabPage = new System.Windows.Forms.TabPage();
            this.groupBox65 = new System.Windows.Forms.GroupBox();
            this.checkBox32 = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tabEnergy = new System.Windows.Forms.TabPage();
            this.btnEnergySummary = new System.Windows.Forms.Button();
            this.grpEnergyReactive = new System.Windows.Forms.GroupBox();
            this.chkReactExp = new System.Windows.Forms.CheckBox();
            this.chkReactImp = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.grpEnergyActive = new System.Windows.Forms.GroupBox();
            this.chkActExp = new System.Windows.Forms.CheckBox();
            this.chkActImp = new System.Windows.Forms.CheckBox();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.picturePanelLogga = new ZalraNo.Utils.PicturePanel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveCommentsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pqdifToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.installLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkAC1Hz = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.rightPanel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.eventAnalTabPage.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox22.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.powerTabPage.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.groupBox25.SuspendLayout();
            this.groupBox24.SuspendLayout();
            this.groupBox23.SuspendLayout();
            this.flickerTabPage.SuspendLayout();
            this.groupBox70.SuspendLayout();
            this.groupBox71.SuspendLayout();
            this.groupBox72.SuspendLayout();
            this.harmonicsTabPage.SuspendLayout();
            this.groupBox32.SuspendLayout();
            this.groupBox51.SuspendLayout();
            this.groupBox53.SuspendLayout();
            this.grTHDI3.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox50.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox54.SuspendLayout();
            this.unbalanceTabPage.SuspendLayout();
            this.groupBox60.SuspendLayout();
            this.groupBox61.SuspendLayout();
            this.groupBox62.SuspendLayout();
            this.groupBox63.SuspendLayout();
            this.voltageCurrentTabPage.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.GITabPage.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.frequencyTabPage.SuspendLayout();
            this.groupBox65.SuspendLayout();
            this.tabEnergy.SuspendLayout();
            this.grpEnergyReactive.SuspendLayout();
            this.grpEnergyActive.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.picturePanelLogga);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.buttonSummary);
            this.panel1.Controls.Add(this.fileNameLabel);
            this.panel1.Controls.Add(this.loadDataButton);
            this.panel1.Controls.Add(this.label131);
            this.panel1.Controls.Add(this.textBox_NominalVoltage);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 628);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(975, 40);
            this.panel1.TabIndex = 120;
            // 
            // picturePanelLogga
            // 
            this.picturePanelLogga.Dock = System.Windows.Forms.DockStyle.Right;
            this.picturePanelLogga.Location = new System.Drawing.Point(832, 0);
            this.picturePanelLogga.Name = "picturePanelLogga";
            this.picturePanelLogga.Size = new System.Drawing.Size(143, 40);
            this.picturePanelLogga.TabIndex = 119;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(665, 12);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 15);
            this.label1.TabIndex = 127;
            this.label1.Text = "Unom:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label1.Visible = false;
            // 
            // buttonSummary
            // 
            this.buttonSummary.Location = new System.Drawing.Point(552, 7);
            this.buttonSummary.Name = "buttonSummary";
            this.buttonSummary.Size = new System.Drawing.Size(75, 23);
            this.buttonSummary.TabIndex = 118;
            this.buttonSummary.Text = "Summary";
            this.buttonSummary.UseVisualStyleBackColor = true;
            this.buttonSummary.Click += new System.EventHandler(this.buttonSummary_Click);
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.fileNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fileNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.fileNameLabel.Location = new System.Drawing.Point(248, 8);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(264, 20);
            this.fileNameLabel.TabIndex = 116;
            this.fileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // loadDataButton
            // 
            this.loadDataButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.loadDataButton.Location = new System.Drawing.Point(12, 6);
            this.loadDataButton.Name = "loadDataButton";
            this.loadDataButton.Size = new System.Drawing.Size(136, 24);
            this.loadDataButton.TabIndex = 114;
            this.loadDataButton.Text = "Load data";
            this.loadDataButton.Click += new System.EventHandler(this.loadDataButton_Click);
            // 
            // label131
            // 
            this.label131.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label131.Location = new System.Drawing.Point(154, 10);
            this.label131.Name = "label131";
            this.label131.Size = new System.Drawing.Size(88, 16);
            this.label131.TabIndex = 115;
            this.label131.Text = "Filename:";
            this.label131.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_NominalVoltage
            // 
            this.textBox_NominalVoltage.Location = new System.Drawing.Point(710, 10);
            this.textBox_NominalVoltage.Name = "textBox_NominalVoltage";
            this.textBox_NominalVoltage.Size = new System.Drawing.Size(0, 20);
            this.textBox_NominalVoltage.TabIndex = 118;
            this.textBox_NominalVoltage.Text = "230";
            this.textBox_NominalVoltage.Visible = false;
            // 
            // rightPanel
            // 
            this.rightPanel.AutoScroll = true;
            this.rightPanel.Controls.Add(this.chkCombine_U_I);
            this.rightPanel.Controls.Add(this.checkBoxShowFlaggedValues);
            this.rightPanel.Controls.Add(this.labelNorm);
            this.rightPanel.Controls.Add(this.comboBoxNorm);
            this.rightPanel.Controls.Add(this.checkBox_ShowNormLimits);
            this.rightPanel.Controls.Add(this.checkBox_ShowMinMaxLines);
            this.rightPanel.Controls.Add(this.reDrawButton);
            this.rightPanel.Controls.Add(this.unselectAllButton);
            this.rightPanel.Controls.Add(this.tabControl1);
            this.rightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightPanel.Location = new System.Drawing.Point(625, 24);
            this.rightPanel.Name = "rightPanel";
            this.rightPanel.Size = new System.Drawing.Size(350, 604);
            this.rightPanel.TabIndex = 121;
            // 
            // chkCombine_U_I
            // 
            this.chkCombine_U_I.Location = new System.Drawing.Point(8, 450);
            this.chkCombine_U_I.Name = "chkCombine_U_I";
            this.chkCombine_U_I.Size = new System.Drawing.Size(208, 20);
            this.chkCombine_U_I.TabIndex = 24;
            this.chkCombine_U_I.Tag = "SHOW_UI_SAME";
            this.chkCombine_U_I.Text = "Show U/I in the same graph";
            this.chkCombine_U_I.UseVisualStyleBackColor = true;
            this.chkCombine_U_I.CheckedChanged += new System.EventHandler(this.chkCombine_U_I_CheckedChanged);
            // 
            // checkBoxShowFlaggedValues
            // 
            this.checkBoxShowFlaggedValues.Checked = true;
            this.checkBoxShowFlaggedValues.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowFlaggedValues.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxShowFlaggedValues.Location = new System.Drawing.Point(8, 430);
            this.checkBoxShowFlaggedValues.Name = "checkBoxShowFlaggedValues";
            this.checkBoxShowFlaggedValues.Size = new System.Drawing.Size(216, 20);
            this.checkBoxShowFlaggedValues.TabIndex = 126;
            this.checkBoxShowFlaggedValues.Tag = "SHOW_FLAGS";
            this.checkBoxShowFlaggedValues.Text = "Show flagged values";
            this.checkBoxShowFlaggedValues.CheckedChanged += new System.EventHandler(this.checkBoxShowFlaggedValues_CheckedChanged);
            // 
            // labelNorm
            // 
            this.labelNorm.Location = new System.Drawing.Point(3, 519);
            this.labelNorm.Name = "labelNorm";
            this.labelNorm.Size = new System.Drawing.Size(45, 17);
            this.labelNorm.TabIndex = 125;
            this.labelNorm.Text = "Norm:";
            this.labelNorm.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxNorm
            // 
            this.comboBoxNorm.FormattingEnabled = true;
            this.comboBoxNorm.Location = new System.Drawing.Point(50, 516);
            this.comboBoxNorm.MaxDropDownItems = 20;
            this.comboBoxNorm.Name = "comboBoxNorm";
            this.comboBoxNorm.Size = new System.Drawing.Size(286, 21);
            this.comboBoxNorm.TabIndex = 124;
            this.comboBoxNorm.SelectedIndexChanged += new System.EventHandler(this.comboBoxNorm_SelectedIndexChanged);
            // 
            // checkBox_ShowNormLimits
            // 
            this.checkBox_ShowNormLimits.Checked = true;
            this.checkBox_ShowNormLimits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowNormLimits.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox_ShowNormLimits.Location = new System.Drawing.Point(8, 490);
            this.checkBox_ShowNormLimits.Name = "checkBox_ShowNormLimits";
            this.checkBox_ShowNormLimits.Size = new System.Drawing.Size(200, 20);
            this.checkBox_ShowNormLimits.TabIndex = 123;
            this.checkBox_ShowNormLimits.Tag = "SHOW_NORM_LIM";
            this.checkBox_ShowNormLimits.Text = "Show norm limits";
            this.checkBox_ShowNormLimits.CheckedChanged += new System.EventHandler(this.checkBox_ShowNormLimits_CheckedChanged);
            // 
            // checkBox_ShowMinMaxLines
            // 
            this.checkBox_ShowMinMaxLines.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox_ShowMinMaxLines.Location = new System.Drawing.Point(8, 470);
            this.checkBox_ShowMinMaxLines.Name = "checkBox_ShowMinMaxLines";
            this.checkBox_ShowMinMaxLines.Size = new System.Drawing.Size(216, 20);
            this.checkBox_ShowMinMaxLines.TabIndex = 120;
            this.checkBox_ShowMinMaxLines.Tag = "SHOW_MIN_MAX";
            this.checkBox_ShowMinMaxLines.Text = "Show min/max lines";
            this.checkBox_ShowMinMaxLines.CheckedChanged += new System.EventHandler(this.checkBox_ShowMinMaxLines_CheckedChanged);
            // 
            // reDrawButton
            // 
            this.reDrawButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.reDrawButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.reDrawButton.Location = new System.Drawing.Point(233, 447);
            this.reDrawButton.Name = "reDrawButton";
            this.reDrawButton.Size = new System.Drawing.Size(103, 24);
            this.reDrawButton.TabIndex = 115;
            this.reDrawButton.Text = "ReDraw";
            this.reDrawButton.Click += new System.EventHandler(this.reDrawButton_Click);
            // 
            // unselectAllButton
            // 
            this.unselectAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.unselectAllButton.Location = new System.Drawing.Point(233, 477);
            this.unselectAllButton.Name = "unselectAllButton";
            this.unselectAllButton.Size = new System.Drawing.Size(103, 24);
            this.unselectAllButton.TabIndex = 114;
            this.unselectAllButton.Text = "Unselect all";
            this.unselectAllButton.Click += new System.EventHandler(this.unselectAllButton_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.eventAnalTabPage);
            this.tabControl1.Controls.Add(this.powerTabPage);
            this.tabControl1.Controls.Add(this.flickerTabPage);
            this.tabControl1.Controls.Add(this.harmonicsTabPage);
            this.tabControl1.Controls.Add(this.unbalanceTabPage);
            this.tabControl1.Controls.Add(this.voltageCurrentTabPage);
            this.tabControl1.Controls.Add(this.GITabPage);
            this.tabControl1.Controls.Add(this.frequencyTabPage);
            this.tabControl1.Controls.Add(this.tabEnergy);
            this.tabControl1.ItemSize = new System.Drawing.Size(200, 18);
            this.tabControl1.Location = new System.Drawing.Point(0, 8);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(345, 416);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.Deselected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Deselected);
            // 
            // eventAnalTabPage
            // 
            this.eventAnalTabPage.Controls.Add(this.groupBox1);
            this.eventAnalTabPage.Controls.Add(this.btnReportLog);
            this.eventAnalTabPage.Controls.Add(this.showEventLogbutton);
            this.eventAnalTabPage.Controls.Add(this.groupBox6);
            this.eventAnalTabPage.Controls.Add(this.groupBox20);
            this.eventAnalTabPage.Controls.Add(this.groupBox9);
            this.eventAnalTabPage.Controls.Add(this.groupBox7);
            this.eventAnalTabPage.Controls.Add(this.groupBox8);
            this.eventAnalTabPage.Controls.Add(this.groupBox21);
            this.eventAnalTabPage.Controls.Add(this.groupBox15);
            this.eventAnalTabPage.Controls.Add(this.groupBox5);
            this.eventAnalTabPage.Location = new System.Drawing.Point(4, 40);
            this.eventAnalTabPage.Name = "eventAnalTabPage";
            this.eventAnalTabPage.Size = new System.Drawing.Size(337, 372);
            this.eventAnalTabPage.TabIndex = 1;
            this.eventAnalTabPage.Text = "Event analysis";
            this.eventAnalTabPage.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.btnAnalysisProfessional);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.groupBox22);
            this.groupBox1.Controls.Add(this.ea_PercOfUnom);
            this.groupBox1.Controls.Add(this.labelComment);
            this.groupBox1.Controls.Add(this.labelOfUnom);
            this.groupBox1.Controls.Add(this.ea_nominalVoltageLabel);
            this.groupBox1.Controls.Add(this.labelVolt);
            this.groupBox1.Controls.Add(this.labelDur);
            this.groupBox1.Controls.Add(this.ea_Dir);
            this.groupBox1.Controls.Add(this.ea_triggerPhaseLabel);
            this.groupBox1.Controls.Add(this.ea_eventTypeLabel);
            this.groupBox1.Controls.Add(this.ea_voltage);
            this.groupBox1.Controls.Add(this.ea_currEventLabel);
            this.groupBox1.Controls.Add(this.ea_Duration);
            this.groupBox1.Controls.Add(this.taNextButton);
            this.groupBox1.Controls.Add(this.labelPhase);
            this.groupBox1.Controls.Add(this.taPreviousButton);
            this.groupBox1.Controls.Add(this.lblClass);
            this.groupBox1.Location = new System.Drawing.Point(6, 142);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(326, 227);
            this.groupBox1.TabIndex = 134;
            this.groupBox1.TabStop = false;
            // 
            // lblClass
            // 
            this.lblClass.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblClass.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClass.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblClass.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblClass.Location = new System.Drawing.Point(14, 175);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(130, 19);
            this.lblClass.TabIndex = 135;
            this.lblClass.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblClass.Visible = false;
            // 
            // btnAnalysisProfessional
            // 
            this.btnAnalysisProfessional.Enabled = false;
            this.btnAnalysisProfessional.Image = global::TeldaVo.Properties.Resources.Professional1;
            this.btnAnalysisProfessional.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAnalysisProfessional.Location = new System.Drawing.Point(14, 197);
            this.btnAnalysisProfessional.Name = "btnAnalysisProfessional";
            this.btnAnalysisProfessional.Size = new System.Drawing.Size(130, 24);
            this.btnAnalysisProfessional.TabIndex = 134;
            this.btnAnalysisProfessional.Text = "Advanced analysis";
            this.btnAnalysisProfessional.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAnalysisProfessional.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAnalysisProfessional.UseVisualStyleBackColor = true;
            this.btnAnalysisProfessional.Visible = false;
            this.btnAnalysisProfessional.Click += new System.EventHandler(this.btnAnalysisProfessional_Click);
            // 
            // label4
            // 
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(146, 165);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 16);
            this.label4.TabIndex = 132;
            this.label4.Text = "Unom";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.chkAC1Hz);
            this.groupBox22.Controls.Add(this.chkAuto);
            this.groupBox22.Controls.Add(this.eaCurvCheckBox);
            this.groupBox22.Controls.Add(this.eaRmsCheckBox);
            this.groupBox22.Controls.Add(this.eaDigitChkBox);
            this.groupBox22.Location = new System.Drawing.Point(14, 40);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(116, 141);
            this.groupBox22.TabIndex = 122;
            this.groupBox22.TabStop = false;
            this.groupBox22.Text = "Display";
            // 
            // chkAuto
            // 
            this.chkAuto.Checked = true;
            this.chkAuto.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAuto.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkAuto.Location = new System.Drawing.Point(13, 23);
            this.chkAuto.Name = "chkAuto";
            this.chkAuto.Size = new System.Drawing.Size(81, 18);
            this.chkAuto.TabIndex = 8;
            this.chkAuto.Text = "Auto";
            this.chkAuto.CheckedChanged += new System.EventHandler(this.chkAuto_CheckedChanged);
            // 
            // eaCurvCheckBox
            // 
            this.eaCurvCheckBox.Enabled = false;
            this.eaCurvCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.eaCurvCheckBox.Location = new System.Drawing.Point(19, 70);
            this.eaCurvCheckBox.Name = "eaCurvCheckBox";
            this.eaCurvCheckBox.Size = new System.Drawing.Size(81, 16);
            this.eaCurvCheckBox.TabIndex = 6;
            this.eaCurvCheckBox.Tag = "EA_CURVE";
            this.eaCurvCheckBox.Text = "Curve";
            // 
            // eaRmsCheckBox
            // 
            this.eaRmsCheckBox.Enabled = false;
            this.eaRmsCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.eaRmsCheckBox.Location = new System.Drawing.Point(19, 48);
            this.eaRmsCheckBox.Name = "eaRmsCheckBox";
            this.eaRmsCheckBox.Size = new System.Drawing.Size(81, 16);
            this.eaRmsCheckBox.TabIndex = 5;
            this.eaRmsCheckBox.Tag = "EA_RMS";
            this.eaRmsCheckBox.Text = "RMS";
            // 
            // eaDigitChkBox
            // 
            this.eaDigitChkBox.Enabled = false;
            this.eaDigitChkBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.eaDigitChkBox.Location = new System.Drawing.Point(19, 92);
            this.eaDigitChkBox.Name = "eaDigitChkBox";
            this.eaDigitChkBox.Size = new System.Drawing.Size(91, 18);
            this.eaDigitChkBox.TabIndex = 7;
            this.eaDigitChkBox.Tag = "EA_DIGIT";
            this.eaDigitChkBox.Text = "Digital inp";
            // 
            // ea_PercOfUnom
            // 
            this.ea_PercOfUnom.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_PercOfUnom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_PercOfUnom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_PercOfUnom.Location = new System.Drawing.Point(223, 116);
            this.ea_PercOfUnom.Name = "ea_PercOfUnom";
            this.ea_PercOfUnom.Size = new System.Drawing.Size(88, 16);
            this.ea_PercOfUnom.TabIndex = 131;
            // 
            // labelComment
            // 
            this.labelComment.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelComment.Location = new System.Drawing.Point(116, 141);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(101, 16);
            this.labelComment.TabIndex = 130;
            this.labelComment.Text = "Trigger phase:";
            this.labelComment.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelOfUnom
            // 
            this.labelOfUnom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelOfUnom.Location = new System.Drawing.Point(116, 117);
            this.labelOfUnom.Name = "labelOfUnom";
            this.labelOfUnom.Size = new System.Drawing.Size(101, 16);
            this.labelOfUnom.TabIndex = 129;
            this.labelOfUnom.Text = "Trigger phase:";
            this.labelOfUnom.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ea_nominalVoltageLabel
            // 
            this.ea_nominalVoltageLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_nominalVoltageLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_nominalVoltageLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_nominalVoltageLabel.Location = new System.Drawing.Point(223, 164);
            this.ea_nominalVoltageLabel.Name = "ea_nominalVoltageLabel";
            this.ea_nominalVoltageLabel.Size = new System.Drawing.Size(88, 16);
            this.ea_nominalVoltageLabel.TabIndex = 45;
            // 
            // labelVolt
            // 
            this.labelVolt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelVolt.Location = new System.Drawing.Point(116, 91);
            this.labelVolt.Name = "labelVolt";
            this.labelVolt.Size = new System.Drawing.Size(101, 16);
            this.labelVolt.TabIndex = 128;
            this.labelVolt.Text = "Trigger phase:";
            this.labelVolt.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelDur
            // 
            this.labelDur.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelDur.Location = new System.Drawing.Point(116, 67);
            this.labelDur.Name = "labelDur";
            this.labelDur.Size = new System.Drawing.Size(101, 16);
            this.labelDur.TabIndex = 127;
            this.labelDur.Text = "Trigger phase:";
            this.labelDur.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ea_Dir
            // 
            this.ea_Dir.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_Dir.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_Dir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_Dir.Location = new System.Drawing.Point(223, 140);
            this.ea_Dir.Name = "ea_Dir";
            this.ea_Dir.Size = new System.Drawing.Size(88, 16);
            this.ea_Dir.TabIndex = 126;
            // 
            // ea_triggerPhaseLabel
            // 
            this.ea_triggerPhaseLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_triggerPhaseLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_triggerPhaseLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_triggerPhaseLabel.Location = new System.Drawing.Point(223, 40);
            this.ea_triggerPhaseLabel.Name = "ea_triggerPhaseLabel";
            this.ea_triggerPhaseLabel.Size = new System.Drawing.Size(88, 16);
            this.ea_triggerPhaseLabel.TabIndex = 47;
            // 
            // ea_eventTypeLabel
            // 
            this.ea_eventTypeLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_eventTypeLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_eventTypeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ea_eventTypeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_eventTypeLabel.Location = new System.Drawing.Point(14, 16);
            this.ea_eventTypeLabel.Name = "ea_eventTypeLabel";
            this.ea_eventTypeLabel.Size = new System.Drawing.Size(203, 16);
            this.ea_eventTypeLabel.TabIndex = 43;
            this.ea_eventTypeLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ea_voltage
            // 
            this.ea_voltage.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_voltage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_voltage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_voltage.Location = new System.Drawing.Point(223, 90);
            this.ea_voltage.Name = "ea_voltage";
            this.ea_voltage.Size = new System.Drawing.Size(88, 16);
            this.ea_voltage.TabIndex = 125;
            // 
            // ea_currEventLabel
            // 
            this.ea_currEventLabel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_currEventLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_currEventLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ea_currEventLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_currEventLabel.Location = new System.Drawing.Point(223, 16);
            this.ea_currEventLabel.Name = "ea_currEventLabel";
            this.ea_currEventLabel.Size = new System.Drawing.Size(88, 16);
            this.ea_currEventLabel.TabIndex = 39;
            this.ea_currEventLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ea_Duration
            // 
            this.ea_Duration.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ea_Duration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ea_Duration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ea_Duration.Location = new System.Drawing.Point(223, 66);
            this.ea_Duration.Name = "ea_Duration";
            this.ea_Duration.Size = new System.Drawing.Size(88, 16);
            this.ea_Duration.TabIndex = 124;
            // 
            // taNextButton
            // 
            this.taNextButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.taNextButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.taNextButton.Location = new System.Drawing.Point(269, 197);
            this.taNextButton.Name = "taNextButton";
            this.taNextButton.Size = new System.Drawing.Size(42, 24);
            this.taNextButton.TabIndex = 117;
            this.taNextButton.Text = ">";
            this.taNextButton.Click += new System.EventHandler(this.taNextButton_Click);
            // 
            // labelPhase
            // 
            this.labelPhase.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPhase.Location = new System.Drawing.Point(116, 42);
            this.labelPhase.Name = "labelPhase";
            this.labelPhase.Size = new System.Drawing.Size(101, 16);
            this.labelPhase.TabIndex = 46;
            this.labelPhase.Text = "Trigger phase:";
            this.labelPhase.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // taPreviousButton
            // 
            this.taPreviousButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.taPreviousButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.taPreviousButton.Location = new System.Drawing.Point(223, 197);
            this.taPreviousButton.Name = "taPreviousButton";
            this.taPreviousButton.Size = new System.Drawing.Size(42, 24);
            this.taPreviousButton.TabIndex = 116;
            this.taPreviousButton.Text = "<";
            this.taPreviousButton.Click += new System.EventHandler(this.taPreviousButton_Click);
            // 
            // btnReportLog
            // 
            this.btnReportLog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReportLog.Image = global::TeldaVo.Properties.Resources.report;
            this.btnReportLog.Location = new System.Drawing.Point(172, 13);
            this.btnReportLog.Name = "btnReportLog";
            this.btnReportLog.Size = new System.Drawing.Size(160, 26);
            this.btnReportLog.TabIndex = 133;
            this.btnReportLog.Text = "Reports";
            this.btnReportLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnReportLog.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnReportLog.UseVisualStyleBackColor = true;
            this.btnReportLog.Click += new System.EventHandler(this.btnReportLog_Click);
            // 
            // showEventLogbutton
            // 
            this.showEventLogbutton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.showEventLogbutton.Image = global::TeldaVo.Properties.Resources.lightning;
            this.showEventLogbutton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.showEventLogbutton.Location = new System.Drawing.Point(6, 13);
            this.showEventLogbutton.Name = "showEventLogbutton";
            this.showEventLogbutton.Size = new System.Drawing.Size(160, 26);
            this.showEventLogbutton.TabIndex = 123;
            this.showEventLogbutton.Text = "Events";
            this.showEventLogbutton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.showEventLogbutton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.showEventLogbutton.Click += new System.EventHandler(this.showEventLogButton_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.checkBox4);
            this.groupBox6.Controls.Add(this.vaU1Button);
            this.groupBox6.Location = new System.Drawing.Point(6, 55);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(75, 40);
            this.groupBox6.TabIndex = 33;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "U1";
            // 
            // checkBox4
            // 
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox4.Location = new System.Drawing.Point(32, 16);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(16, 16);
            this.checkBox4.TabIndex = 5;
            this.checkBox4.Tag = "EA_U1";
            // 
            // vaU1Button
            // 
            this.vaU1Button.BackColor = System.Drawing.Color.Red;
            this.vaU1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaU1Button.Location = new System.Drawing.Point(8, 16);
            this.vaU1Button.Name = "vaU1Button";
            this.vaU1Button.Size = new System.Drawing.Size(16, 16);
            this.vaU1Button.TabIndex = 4;
            this.vaU1Button.Tag = "EA_U1_COLOR";
            this.vaU1Button.UseVisualStyleBackColor = false;
            this.vaU1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.checkBox9);
            this.groupBox20.Controls.Add(this.vaI1Button);
            this.groupBox20.Location = new System.Drawing.Point(6, 96);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(75, 40);
            this.groupBox20.TabIndex = 119;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "I1";
            // 
            // checkBox9
            // 
            this.checkBox9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox9.Location = new System.Drawing.Point(32, 16);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(16, 16);
            this.checkBox9.TabIndex = 5;
            this.checkBox9.Tag = "EA_I1";
            // 
            // vaI1Button
            // 
            this.vaI1Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (255)))), ((int)(((byte) (128)))), ((int)(((byte) (0)))));
            this.vaI1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaI1Button.Location = new System.Drawing.Point(8, 16);
            this.vaI1Button.Name = "vaI1Button";
            this.vaI1Button.Size = new System.Drawing.Size(16, 16);
            this.vaI1Button.TabIndex = 4;
            this.vaI1Button.Tag = "EA_I1_COLOR";
            this.vaI1Button.UseVisualStyleBackColor = false;
            this.vaI1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.checkBox7);
            this.groupBox9.Controls.Add(this.vaI4Button);
            this.groupBox9.Controls.Add(this.label2);
            this.groupBox9.Location = new System.Drawing.Point(250, 96);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(75, 40);
            this.groupBox9.TabIndex = 121;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "I4";
            // 
            // checkBox7
            // 
            this.checkBox7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox7.Location = new System.Drawing.Point(32, 16);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(16, 16);
            this.checkBox7.TabIndex = 5;
            this.checkBox7.Tag = "EA_I4";
            // 
            // vaI4Button
            // 
            this.vaI4Button.BackColor = System.Drawing.Color.Magenta;
            this.vaI4Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaI4Button.Location = new System.Drawing.Point(8, 16);
            this.vaI4Button.Name = "vaI4Button";
            this.vaI4Button.Size = new System.Drawing.Size(16, 16);
            this.vaI4Button.TabIndex = 4;
            this.vaI4Button.Tag = "EA_I4_COLOR";
            this.vaI4Button.UseVisualStyleBackColor = false;
            this.vaI4Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(-214, -5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 16);
            this.label2.TabIndex = 36;
            this.label2.Text = "Events in file:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.label2.Visible = false;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.checkBox5);
            this.groupBox7.Controls.Add(this.vaU2Button);
            this.groupBox7.Location = new System.Drawing.Point(88, 55);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(75, 40);
            this.groupBox7.TabIndex = 32;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "U2";
            // 
            // checkBox5
            // 
            this.checkBox5.Checked = true;
            this.checkBox5.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox5.Location = new System.Drawing.Point(32, 16);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(16, 16);
            this.checkBox5.TabIndex = 5;
            this.checkBox5.Tag = "EA_U2";
            // 
            // vaU2Button
            // 
            this.vaU2Button.BackColor = System.Drawing.Color.Green;
            this.vaU2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaU2Button.Location = new System.Drawing.Point(8, 16);
            this.vaU2Button.Name = "vaU2Button";
            this.vaU2Button.Size = new System.Drawing.Size(16, 16);
            this.vaU2Button.TabIndex = 4;
            this.vaU2Button.Tag = "EA_U2_COLOR";
            this.vaU2Button.UseVisualStyleBackColor = false;
            this.vaU2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.checkBox6);
            this.groupBox8.Controls.Add(this.vaU4Button);
            this.groupBox8.Location = new System.Drawing.Point(250, 55);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(75, 40);
            this.groupBox8.TabIndex = 35;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "U4";
            // 
            // checkBox6
            // 
            this.checkBox6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox6.Location = new System.Drawing.Point(32, 16);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(16, 16);
            this.checkBox6.TabIndex = 5;
            this.checkBox6.Tag = "EA_U4";
            // 
            // vaU4Button
            // 
            this.vaU4Button.BackColor = System.Drawing.Color.Purple;
            this.vaU4Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaU4Button.Location = new System.Drawing.Point(8, 16);
            this.vaU4Button.Name = "vaU4Button";
            this.vaU4Button.Size = new System.Drawing.Size(16, 16);
            this.vaU4Button.TabIndex = 4;
            this.vaU4Button.Tag = "EA_U4_COLOR";
            this.vaU4Button.UseVisualStyleBackColor = false;
            this.vaU4Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.checkBox10);
            this.groupBox21.Controls.Add(this.vaI2Button);
            this.groupBox21.Location = new System.Drawing.Point(88, 96);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(75, 40);
            this.groupBox21.TabIndex = 118;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "I2";
            // 
            // checkBox10
            // 
            this.checkBox10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox10.Location = new System.Drawing.Point(32, 16);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(16, 16);
            this.checkBox10.TabIndex = 5;
            this.checkBox10.Tag = "EA_I2";
            // 
            // vaI2Button
            // 
            this.vaI2Button.BackColor = System.Drawing.Color.Lime;
            this.vaI2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaI2Button.Location = new System.Drawing.Point(8, 16);
            this.vaI2Button.Name = "vaI2Button";
            this.vaI2Button.Size = new System.Drawing.Size(16, 16);
            this.vaI2Button.TabIndex = 4;
            this.vaI2Button.Tag = "EA_I2_COLOR";
            this.vaI2Button.UseVisualStyleBackColor = false;
            this.vaI2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.checkBox8);
            this.groupBox15.Controls.Add(this.vaI3Button);
            this.groupBox15.Location = new System.Drawing.Point(169, 96);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(75, 40);
            this.groupBox15.TabIndex = 120;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "I3";
            // 
            // checkBox8
            // 
            this.checkBox8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox8.Location = new System.Drawing.Point(32, 16);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(16, 16);
            this.checkBox8.TabIndex = 5;
            this.checkBox8.Tag = "EA_I3";
            // 
            // vaI3Button
            // 
            this.vaI3Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (0)))), ((int)(((byte) (192)))), ((int)(((byte) (192)))));
            this.vaI3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaI3Button.Location = new System.Drawing.Point(8, 16);
            this.vaI3Button.Name = "vaI3Button";
            this.vaI3Button.Size = new System.Drawing.Size(16, 16);
            this.vaI3Button.TabIndex = 4;
            this.vaI3Button.Tag = "EA_I3_COLOR";
            this.vaI3Button.UseVisualStyleBackColor = false;
            this.vaI3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.checkBox1);
            this.groupBox5.Controls.Add(this.vaU3Button);
            this.groupBox5.Location = new System.Drawing.Point(169, 55);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(75, 40);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "U3";
            // 
            // checkBox1
            // 
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox1.Location = new System.Drawing.Point(32, 16);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(16, 16);
            this.checkBox1.TabIndex = 5;
            this.checkBox1.Tag = "EA_U3";
            // 
            // vaU3Button
            // 
            this.vaU3Button.BackColor = System.Drawing.Color.Blue;
            this.vaU3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vaU3Button.Location = new System.Drawing.Point(8, 16);
            this.vaU3Button.Name = "vaU3Button";
            this.vaU3Button.Size = new System.Drawing.Size(16, 16);
            this.vaU3Button.TabIndex = 4;
            this.vaU3Button.Tag = "EA_U3_COLOR";
            this.vaU3Button.UseVisualStyleBackColor = false;
            this.vaU3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // powerTabPage
            // 
            this.powerTabPage.Controls.Add(this.button_Energy_new);
            this.powerTabPage.Controls.Add(this.button_Energy);
            this.powerTabPage.Controls.Add(this.groupBox26);
            this.powerTabPage.Controls.Add(this.groupBox25);
            this.powerTabPage.Controls.Add(this.groupBox24);
            this.powerTabPage.Controls.Add(this.groupBox23);
            this.powerTabPage.Location = new System.Drawing.Point(4, 40);
            this.powerTabPage.Name = "powerTabPage";
            this.powerTabPage.Size = new System.Drawing.Size(337, 372);
            this.powerTabPage.TabIndex = 7;
            this.powerTabPage.Text = "Power";
            // 
            // button_Energy_new
            // 
            this.button_Energy_new.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button_Energy_new.Location = new System.Drawing.Point(129, 313);
            this.button_Energy_new.Name = "button_Energy_new";
            this.button_Energy_new.Size = new System.Drawing.Size(75, 23);
            this.button_Energy_new.TabIndex = 23;
            this.button_Energy_new.Text = "Energy";
            this.button_Energy_new.Visible = false;
            // 
            // button_Energy
            // 
            this.button_Energy.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.button_Energy.Enabled = false;
            this.button_Energy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_Energy.ImageIndex = 0;
            this.button_Energy.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button_Energy.Location = new System.Drawing.Point(40, 33);
            this.button_Energy.Name = "button_Energy";
            this.button_Energy.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.button_Energy.Size = new System.Drawing.Size(0, 1);
            this.button_Energy.TabIndex = 0;
            this.button_Energy.Visible = false;
            // 
            // groupBox26
            // 
            this.groupBox26.Controls.Add(this.poPFTButton);
            this.groupBox26.Controls.Add(this.poCosTButton);
            this.groupBox26.Controls.Add(this.checkBox27);
            this.groupBox26.Controls.Add(this.checkBox28);
            this.groupBox26.Controls.Add(this.poSTButton);
            this.groupBox26.Controls.Add(this.poQTButton);
            this.groupBox26.Controls.Add(this.checkBox29);
            this.groupBox26.Controls.Add(this.checkBox30);
            this.groupBox26.Controls.Add(this.checkBox31);
            this.groupBox26.Controls.Add(this.poPTButton);
            this.groupBox26.Location = new System.Drawing.Point(174, 163);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(120, 144);
            this.groupBox26.TabIndex = 22;
            this.groupBox26.TabStop = false;
            // 
            // poPFTButton
            // 
            this.poPFTButton.BackColor = System.Drawing.Color.DarkMagenta;
            this.poPFTButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poPFTButton.Location = new System.Drawing.Point(8, 112);
            this.poPFTButton.Name = "poPFTButton";
            this.poPFTButton.Size = new System.Drawing.Size(16, 16);
            this.poPFTButton.TabIndex = 13;
            this.poPFTButton.Tag = "PO_PFT_COLOR";
            this.poPFTButton.UseVisualStyleBackColor = false;
            this.poPFTButton.Visible = false;
            this.poPFTButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poCosTButton
            // 
            this.poCosTButton.BackColor = System.Drawing.Color.DarkViolet;
            this.poCosTButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poCosTButton.Location = new System.Drawing.Point(8, 88);
            this.poCosTButton.Name = "poCosTButton";
            this.poCosTButton.Size = new System.Drawing.Size(16, 16);
            this.poCosTButton.TabIndex = 12;
            this.poCosTButton.Tag = "PO_COST_COLOR";
            this.poCosTButton.UseVisualStyleBackColor = false;
            this.poCosTButton.Visible = false;
            this.poCosTButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox27
            // 
            this.checkBox27.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox27.Location = new System.Drawing.Point(40, 112);
            this.checkBox27.Name = "checkBox27";
            this.checkBox27.Size = new System.Drawing.Size(56, 16);
            this.checkBox27.TabIndex = 11;
            this.checkBox27.Tag = "PO_PFT";
            this.checkBox27.Text = "PF tot";
            this.checkBox27.Visible = false;
            // 
            // checkBox28
            // 
            this.checkBox28.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox28.Location = new System.Drawing.Point(40, 88);
            this.checkBox28.Name = "checkBox28";
            this.checkBox28.Size = new System.Drawing.Size(72, 16);
            this.checkBox28.TabIndex = 10;
            this.checkBox28.Tag = "PO_COST";
            this.checkBox28.Text = "cos φ tot";
            this.checkBox28.Visible = false;
            // 
            // poSTButton
            // 
            this.poSTButton.BackColor = System.Drawing.Color.Magenta;
            this.poSTButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poSTButton.Location = new System.Drawing.Point(8, 64);
            this.poSTButton.Name = "poSTButton";
            this.poSTButton.Size = new System.Drawing.Size(16, 16);
            this.poSTButton.TabIndex = 9;
            this.poSTButton.Tag = "PO_ST_COLOR";
            this.poSTButton.UseVisualStyleBackColor = false;
            this.poSTButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poQTButton
            // 
            this.poQTButton.BackColor = System.Drawing.Color.DarkMagenta;
            this.poQTButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poQTButton.Location = new System.Drawing.Point(8, 40);
            this.poQTButton.Name = "poQTButton";
            this.poQTButton.Size = new System.Drawing.Size(16, 16);
            this.poQTButton.TabIndex = 8;
            this.poQTButton.Tag = "PO_QT_COLOR";
            this.poQTButton.UseVisualStyleBackColor = false;
            this.poQTButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox29
            // 
            this.checkBox29.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox29.Location = new System.Drawing.Point(40, 64);
            this.checkBox29.Name = "checkBox29";
            this.checkBox29.Size = new System.Drawing.Size(56, 16);
            this.checkBox29.TabIndex = 7;
            this.checkBox29.Tag = "PO_ST";
            this.checkBox29.Text = "S tot";
            // 
            // checkBox30
            // 
            this.checkBox30.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox30.Location = new System.Drawing.Point(40, 40);
            this.checkBox30.Name = "checkBox30";
            this.checkBox30.Size = new System.Drawing.Size(56, 16);
            this.checkBox30.TabIndex = 6;
            this.checkBox30.Tag = "PO_QT";
            this.checkBox30.Text = "Q tot";
            // 
            // checkBox31
            // 
            this.checkBox31.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox31.Location = new System.Drawing.Point(40, 16);
            this.checkBox31.Name = "checkBox31";
            this.checkBox31.Size = new System.Drawing.Size(56, 16);
            this.checkBox31.TabIndex = 5;
            this.checkBox31.Tag = "PO_PT";
            this.checkBox31.Text = "P tot";
            // 
            // poPTButton
            // 
            this.poPTButton.BackColor = System.Drawing.Color.DarkViolet;
            this.poPTButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poPTButton.Location = new System.Drawing.Point(8, 16);
            this.poPTButton.Name = "poPTButton";
            this.poPTButton.Size = new System.Drawing.Size(16, 16);
            this.poPTButton.TabIndex = 4;
            this.poPTButton.Tag = "PO_PT_COLOR";
            this.poPTButton.UseVisualStyleBackColor = false;
            this.poPTButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox25
            // 
            this.groupBox25.Controls.Add(this.poPF3Button);
            this.groupBox25.Controls.Add(this.poCos3Button);
            this.groupBox25.Controls.Add(this.checkBox22);
            this.groupBox25.Controls.Add(this.checkBox23);
            this.groupBox25.Controls.Add(this.poS3Button);
            this.groupBox25.Controls.Add(this.poQ3Button);
            this.groupBox25.Controls.Add(this.checkBox24);
            this.groupBox25.Controls.Add(this.checkBox25);
            this.groupBox25.Controls.Add(this.checkBox26);
            this.groupBox25.Controls.Add(this.poP3Button);
            this.groupBox25.Location = new System.Drawing.Point(54, 163);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(112, 144);
            this.groupBox25.TabIndex = 21;
            this.groupBox25.TabStop = false;
            // 
            // poPF3Button
            // 
            this.poPF3Button.BackColor = System.Drawing.Color.DarkBlue;
            this.poPF3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poPF3Button.Location = new System.Drawing.Point(8, 112);
            this.poPF3Button.Name = "poPF3Button";
            this.poPF3Button.Size = new System.Drawing.Size(16, 16);
            this.poPF3Button.TabIndex = 13;
            this.poPF3Button.Tag = "PO_PF3_COLOR";
            this.poPF3Button.UseVisualStyleBackColor = false;
            this.poPF3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poCos3Button
            // 
            this.poCos3Button.BackColor = System.Drawing.Color.Blue;
            this.poCos3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poCos3Button.Location = new System.Drawing.Point(8, 88);
            this.poCos3Button.Name = "poCos3Button";
            this.poCos3Button.Size = new System.Drawing.Size(16, 16);
            this.poCos3Button.TabIndex = 12;
            this.poCos3Button.Tag = "PO_COS3_COLOR";
            this.poCos3Button.UseVisualStyleBackColor = false;
            this.poCos3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox22
            // 
            this.checkBox22.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox22.Location = new System.Drawing.Point(40, 112);
            this.checkBox22.Name = "checkBox22";
            this.checkBox22.Size = new System.Drawing.Size(56, 16);
            this.checkBox22.TabIndex = 11;
            this.checkBox22.Tag = "PO_PF3";
            this.checkBox22.Text = "PF3";
            // 
            // checkBox23
            // 
            this.checkBox23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox23.Location = new System.Drawing.Point(40, 88);
            this.checkBox23.Name = "checkBox23";
            this.checkBox23.Size = new System.Drawing.Size(64, 16);
            this.checkBox23.TabIndex = 10;
            this.checkBox23.Tag = "PO_COS3";
            this.checkBox23.Text = "cos φ 3";
            // 
            // poS3Button
            // 
            this.poS3Button.BackColor = System.Drawing.Color.CornflowerBlue;
            this.poS3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poS3Button.Location = new System.Drawing.Point(8, 64);
            this.poS3Button.Name = "poS3Button";
            this.poS3Button.Size = new System.Drawing.Size(16, 16);
            this.poS3Button.TabIndex = 9;
            this.poS3Button.Tag = "PO_S3_COLOR";
            this.poS3Button.UseVisualStyleBackColor = false;
            this.poS3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poQ3Button
            // 
            this.poQ3Button.BackColor = System.Drawing.Color.DarkBlue;
            this.poQ3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poQ3Button.Location = new System.Drawing.Point(8, 40);
            this.poQ3Button.Name = "poQ3Button";
            this.poQ3Button.Size = new System.Drawing.Size(16, 16);
            this.poQ3Button.TabIndex = 8;
            this.poQ3Button.Tag = "PO_Q3_COLOR";
            this.poQ3Button.UseVisualStyleBackColor = false;
            this.poQ3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox24
            // 
            this.checkBox24.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox24.Location = new System.Drawing.Point(40, 64);
            this.checkBox24.Name = "checkBox24";
            this.checkBox24.Size = new System.Drawing.Size(56, 16);
            this.checkBox24.TabIndex = 7;
            this.checkBox24.Tag = "PO_S3";
            this.checkBox24.Text = "S3";
            // 
            // checkBox25
            // 
            this.checkBox25.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox25.Location = new System.Drawing.Point(40, 40);
            this.checkBox25.Name = "checkBox25";
            this.checkBox25.Size = new System.Drawing.Size(56, 16);
            this.checkBox25.TabIndex = 6;
            this.checkBox25.Tag = "PO_Q3";
            this.checkBox25.Text = "Q3";
            // 
            // checkBox26
            // 
            this.checkBox26.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox26.Location = new System.Drawing.Point(40, 16);
            this.checkBox26.Name = "checkBox26";
            this.checkBox26.Size = new System.Drawing.Size(56, 16);
            this.checkBox26.TabIndex = 5;
            this.checkBox26.Tag = "PO_P3";
            this.checkBox26.Text = "P3";
            // 
            // poP3Button
            // 
            this.poP3Button.BackColor = System.Drawing.Color.Blue;
            this.poP3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poP3Button.Location = new System.Drawing.Point(8, 16);
            this.poP3Button.Name = "poP3Button";
            this.poP3Button.Size = new System.Drawing.Size(16, 16);
            this.poP3Button.TabIndex = 4;
            this.poP3Button.Tag = "PO_P3_COLOR";
            this.poP3Button.UseVisualStyleBackColor = false;
            this.poP3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox24
            // 
            this.groupBox24.Controls.Add(this.poPF2Button);
            this.groupBox24.Controls.Add(this.poCos2Button);
            this.groupBox24.Controls.Add(this.checkBox17);
            this.groupBox24.Controls.Add(this.checkBox18);
            this.groupBox24.Controls.Add(this.poS2Button);
            this.groupBox24.Controls.Add(this.poQ2Button);
            this.groupBox24.Controls.Add(this.checkBox19);
            this.groupBox24.Controls.Add(this.checkBox20);
            this.groupBox24.Controls.Add(this.checkBox21);
            this.groupBox24.Controls.Add(this.poP2Button);
            this.groupBox24.Location = new System.Drawing.Point(174, 11);
            this.groupBox24.Name = "groupBox24";
            this.groupBox24.Size = new System.Drawing.Size(120, 144);
            this.groupBox24.TabIndex = 20;
            this.groupBox24.TabStop = false;
            // 
            // poPF2Button
            // 
            this.poPF2Button.BackColor = System.Drawing.Color.DarkGreen;
            this.poPF2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poPF2Button.Location = new System.Drawing.Point(8, 112);
            this.poPF2Button.Name = "poPF2Button";
            this.poPF2Button.Size = new System.Drawing.Size(16, 16);
            this.poPF2Button.TabIndex = 13;
            this.poPF2Button.Tag = "PO_PF2_COLOR";
            this.poPF2Button.UseVisualStyleBackColor = false;
            this.poPF2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poCos2Button
            // 
            this.poCos2Button.BackColor = System.Drawing.Color.Green;
            this.poCos2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poCos2Button.Location = new System.Drawing.Point(8, 88);
            this.poCos2Button.Name = "poCos2Button";
            this.poCos2Button.Size = new System.Drawing.Size(16, 16);
            this.poCos2Button.TabIndex = 12;
            this.poCos2Button.Tag = "PO_COS2_COLOR";
            this.poCos2Button.UseVisualStyleBackColor = false;
            this.poCos2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox17
            // 
            this.checkBox17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox17.Location = new System.Drawing.Point(40, 112);
            this.checkBox17.Name = "checkBox17";
            this.checkBox17.Size = new System.Drawing.Size(56, 16);
            this.checkBox17.TabIndex = 11;
            this.checkBox17.Tag = "PO_PF2";
            this.checkBox17.Text = "PF2";
            // 
            // checkBox18
            // 
            this.checkBox18.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox18.Location = new System.Drawing.Point(40, 88);
            this.checkBox18.Name = "checkBox18";
            this.checkBox18.Size = new System.Drawing.Size(64, 16);
            this.checkBox18.TabIndex = 10;
            this.checkBox18.Tag = "PO_COS2";
            this.checkBox18.Text = "cos φ 2";
            // 
            // poS2Button
            // 
            this.poS2Button.BackColor = System.Drawing.Color.LightGreen;
            this.poS2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poS2Button.Location = new System.Drawing.Point(8, 64);
            this.poS2Button.Name = "poS2Button";
            this.poS2Button.Size = new System.Drawing.Size(16, 16);
            this.poS2Button.TabIndex = 9;
            this.poS2Button.Tag = "PO_S2_COLOR";
            this.poS2Button.UseVisualStyleBackColor = false;
            this.poS2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poQ2Button
            // 
            this.poQ2Button.BackColor = System.Drawing.Color.DarkGreen;
            this.poQ2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poQ2Button.Location = new System.Drawing.Point(8, 40);
            this.poQ2Button.Name = "poQ2Button";
            this.poQ2Button.Size = new System.Drawing.Size(16, 16);
            this.poQ2Button.TabIndex = 8;
            this.poQ2Button.Tag = "PO_Q2_COLOR";
            this.poQ2Button.UseVisualStyleBackColor = false;
            this.poQ2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox19
            // 
            this.checkBox19.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox19.Location = new System.Drawing.Point(40, 64);
            this.checkBox19.Name = "checkBox19";
            this.checkBox19.Size = new System.Drawing.Size(56, 16);
            this.checkBox19.TabIndex = 7;
            this.checkBox19.Tag = "PO_S2";
            this.checkBox19.Text = "S2";
            // 
            // checkBox20
            // 
            this.checkBox20.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox20.Location = new System.Drawing.Point(40, 40);
            this.checkBox20.Name = "checkBox20";
            this.checkBox20.Size = new System.Drawing.Size(56, 16);
            this.checkBox20.TabIndex = 6;
            this.checkBox20.Tag = "PO_Q2";
            this.checkBox20.Text = "Q2";
            // 
            // checkBox21
            // 
            this.checkBox21.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox21.Location = new System.Drawing.Point(40, 16);
            this.checkBox21.Name = "checkBox21";
            this.checkBox21.Size = new System.Drawing.Size(56, 16);
            this.checkBox21.TabIndex = 5;
            this.checkBox21.Tag = "PO_P2";
            this.checkBox21.Text = "P2";
            // 
            // poP2Button
            // 
            this.poP2Button.BackColor = System.Drawing.Color.Green;
            this.poP2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poP2Button.Location = new System.Drawing.Point(8, 16);
            this.poP2Button.Name = "poP2Button";
            this.poP2Button.Size = new System.Drawing.Size(16, 16);
            this.poP2Button.TabIndex = 4;
            this.poP2Button.Tag = "PO_P2_COLOR";
            this.poP2Button.UseVisualStyleBackColor = false;
            this.poP2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.poPF1Button);
            this.groupBox23.Controls.Add(this.poCos1Button);
            this.groupBox23.Controls.Add(this.checkBox15);
            this.groupBox23.Controls.Add(this.checkBox16);
            this.groupBox23.Controls.Add(this.poS1Button);
            this.groupBox23.Controls.Add(this.poQ1Button);
            this.groupBox23.Controls.Add(this.checkBox11);
            this.groupBox23.Controls.Add(this.checkBox13);
            this.groupBox23.Controls.Add(this.checkBox14);
            this.groupBox23.Controls.Add(this.poP1Button);
            this.groupBox23.Location = new System.Drawing.Point(54, 11);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(112, 144);
            this.groupBox23.TabIndex = 19;
            this.groupBox23.TabStop = false;
            // 
            // poPF1Button
            // 
            this.poPF1Button.BackColor = System.Drawing.Color.DarkRed;
            this.poPF1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poPF1Button.Location = new System.Drawing.Point(8, 112);
            this.poPF1Button.Name = "poPF1Button";
            this.poPF1Button.Size = new System.Drawing.Size(16, 16);
            this.poPF1Button.TabIndex = 13;
            this.poPF1Button.Tag = "PO_PF1_COLOR";
            this.poPF1Button.UseVisualStyleBackColor = false;
            this.poPF1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poCos1Button
            // 
            this.poCos1Button.BackColor = System.Drawing.Color.Red;
            this.poCos1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poCos1Button.Location = new System.Drawing.Point(8, 88);
            this.poCos1Button.Name = "poCos1Button";
            this.poCos1Button.Size = new System.Drawing.Size(16, 16);
            this.poCos1Button.TabIndex = 12;
            this.poCos1Button.Tag = "PO_COS1_COLOR";
            this.poCos1Button.UseVisualStyleBackColor = false;
            this.poCos1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox15
            // 
            this.checkBox15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox15.Location = new System.Drawing.Point(40, 112);
            this.checkBox15.Name = "checkBox15";
            this.checkBox15.Size = new System.Drawing.Size(56, 16);
            this.checkBox15.TabIndex = 11;
            this.checkBox15.Tag = "PO_PF1";
            this.checkBox15.Text = "PF1";
            // 
            // checkBox16
            // 
            this.checkBox16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox16.Location = new System.Drawing.Point(40, 88);
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.Size = new System.Drawing.Size(64, 16);
            this.checkBox16.TabIndex = 10;
            this.checkBox16.Tag = "PO_COS1";
            this.checkBox16.Text = "cos φ 1";
            // 
            // poS1Button
            // 
            this.poS1Button.BackColor = System.Drawing.Color.Salmon;
            this.poS1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poS1Button.Location = new System.Drawing.Point(8, 64);
            this.poS1Button.Name = "poS1Button";
            this.poS1Button.Size = new System.Drawing.Size(16, 16);
            this.poS1Button.TabIndex = 9;
            this.poS1Button.Tag = "PO_S1_COLOR";
            this.poS1Button.UseVisualStyleBackColor = false;
            this.poS1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // poQ1Button
            // 
            this.poQ1Button.BackColor = System.Drawing.Color.DarkRed;
            this.poQ1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poQ1Button.Location = new System.Drawing.Point(8, 40);
            this.poQ1Button.Name = "poQ1Button";
            this.poQ1Button.Size = new System.Drawing.Size(16, 16);
            this.poQ1Button.TabIndex = 8;
            this.poQ1Button.Tag = "PO_Q1_COLOR";
            this.poQ1Button.UseVisualStyleBackColor = false;
            this.poQ1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox11
            // 
            this.checkBox11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox11.Location = new System.Drawing.Point(40, 64);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new System.Drawing.Size(56, 16);
            this.checkBox11.TabIndex = 7;
            this.checkBox11.Tag = "PO_S1";
            this.checkBox11.Text = "S1";
            // 
            // checkBox13
            // 
            this.checkBox13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox13.Location = new System.Drawing.Point(40, 40);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new System.Drawing.Size(56, 16);
            this.checkBox13.TabIndex = 6;
            this.checkBox13.Tag = "PO_Q1";
            this.checkBox13.Text = "Q1";
            // 
            // checkBox14
            // 
            this.checkBox14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox14.Location = new System.Drawing.Point(40, 16);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new System.Drawing.Size(56, 16);
            this.checkBox14.TabIndex = 5;
            this.checkBox14.Tag = "PO_P1";
            this.checkBox14.Text = "P1";
            // 
            // poP1Button
            // 
            this.poP1Button.BackColor = System.Drawing.Color.Red;
            this.poP1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.poP1Button.Location = new System.Drawing.Point(8, 16);
            this.poP1Button.Name = "poP1Button";
            this.poP1Button.Size = new System.Drawing.Size(16, 16);
            this.poP1Button.TabIndex = 4;
            this.poP1Button.Tag = "PO_P1_COLOR";
            this.poP1Button.UseVisualStyleBackColor = false;
            this.poP1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // flickerTabPage
            // 
            this.flickerTabPage.Controls.Add(this.groupBox70);
            this.flickerTabPage.Controls.Add(this.groupBox71);
            this.flickerTabPage.Controls.Add(this.groupBox72);
            this.flickerTabPage.Location = new System.Drawing.Point(4, 40);
            this.flickerTabPage.Name = "flickerTabPage";
            this.flickerTabPage.Size = new System.Drawing.Size(337, 372);
            this.flickerTabPage.TabIndex = 4;
            this.flickerTabPage.Text = "Flicker";
            this.flickerTabPage.Visible = false;
            // 
            // groupBox70
            // 
            this.groupBox70.Controls.Add(this.chkU3Ifl);
            this.groupBox70.Controls.Add(this.flU3IflBtn);
            this.groupBox70.Controls.Add(this.chkU3Pstx);
            this.groupBox70.Controls.Add(this.flU3PstxBtn);
            this.groupBox70.Controls.Add(this.checkBox137);
            this.groupBox70.Controls.Add(this.flU3PltButton);
            this.groupBox70.Controls.Add(this.checkBox138);
            this.groupBox70.Controls.Add(this.flU3PstButton);
            this.groupBox70.Location = new System.Drawing.Point(64, 145);
            this.groupBox70.Name = "groupBox70";
            this.groupBox70.Size = new System.Drawing.Size(224, 61);
            this.groupBox70.TabIndex = 25;
            this.groupBox70.TabStop = false;
            this.groupBox70.Text = "U3";
            // 
            // chkU3Ifl
            // 
            this.chkU3Ifl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkU3Ifl.Location = new System.Drawing.Point(144, 38);
            this.chkU3Ifl.Name = "chkU3Ifl";
            this.chkU3Ifl.Size = new System.Drawing.Size(56, 16);
            this.chkU3Ifl.TabIndex = 11;
            this.chkU3Ifl.Tag = "FL_U3_IFL";
            this.chkU3Ifl.Text = "Ifl";
            // 
            // flU3IflBtn
            // 
            this.flU3IflBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (0)))), ((int)(((byte) (64)))), ((int)(((byte) (64)))));
            this.flU3IflBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU3IflBtn.Location = new System.Drawing.Point(112, 38);
            this.flU3IflBtn.Name = "flU3IflBtn";
            this.flU3IflBtn.Size = new System.Drawing.Size(16, 16);
            this.flU3IflBtn.TabIndex = 10;
            this.flU3IflBtn.Tag = "FL_U3_IFL_COLOR";
            this.flU3IflBtn.UseVisualStyleBackColor = false;
            this.flU3IflBtn.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // chkU3Pstx
            // 
            this.chkU3Pstx.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkU3Pstx.Location = new System.Drawing.Point(40, 38);
            this.chkU3Pstx.Name = "chkU3Pstx";
            this.chkU3Pstx.Size = new System.Drawing.Size(56, 16);
            this.chkU3Pstx.TabIndex = 9;
            this.chkU3Pstx.Tag = "FL_U3_PSTX";
            this.chkU3Pstx.Text = "Pstx";
            // 
            // flU3PstxBtn
            // 
            this.flU3PstxBtn.BackColor = System.Drawing.Color.LightSlateGray;
            this.flU3PstxBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU3PstxBtn.Location = new System.Drawing.Point(8, 38);
            this.flU3PstxBtn.Name = "flU3PstxBtn";
            this.flU3PstxBtn.Size = new System.Drawing.Size(16, 16);
            this.flU3PstxBtn.TabIndex = 8;
            this.flU3PstxBtn.Tag = "FL_U3_PSTX_COLOR";
            this.flU3PstxBtn.UseVisualStyleBackColor = false;
            this.flU3PstxBtn.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox137
            // 
            this.checkBox137.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox137.Location = new System.Drawing.Point(144, 16);
            this.checkBox137.Name = "checkBox137";
            this.checkBox137.Size = new System.Drawing.Size(56, 16);
            this.checkBox137.TabIndex = 7;
            this.checkBox137.Tag = "FL_U3_PLT";
            this.checkBox137.Text = "Plt";
            // 
            // flU3PltButton
            // 
            this.flU3PltButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (0)))), ((int)(((byte) (192)))), ((int)(((byte) (192)))));
            this.flU3PltButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU3PltButton.Location = new System.Drawing.Point(112, 16);
            this.flU3PltButton.Name = "flU3PltButton";
            this.flU3PltButton.Size = new System.Drawing.Size(16, 16);
            this.flU3PltButton.TabIndex = 6;
            this.flU3PltButton.Tag = "FL_U3_PLT_COLOR";
            this.flU3PltButton.UseVisualStyleBackColor = false;
            this.flU3PltButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox138
            // 
            this.checkBox138.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox138.Location = new System.Drawing.Point(40, 16);
            this.checkBox138.Name = "checkBox138";
            this.checkBox138.Size = new System.Drawing.Size(56, 16);
            this.checkBox138.TabIndex = 5;
            this.checkBox138.Tag = "FL_U3_PST";
            this.checkBox138.Text = "Pst";
            // 
            // flU3PstButton
            // 
            this.flU3PstButton.BackColor = System.Drawing.Color.Blue;
            this.flU3PstButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU3PstButton.Location = new System.Drawing.Point(8, 16);
            this.flU3PstButton.Name = "flU3PstButton";
            this.flU3PstButton.Size = new System.Drawing.Size(16, 16);
            this.flU3PstButton.TabIndex = 4;
            this.flU3PstButton.Tag = "FL_U3_PST_COLOR";
            this.flU3PstButton.UseVisualStyleBackColor = false;
            this.flU3PstButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox71
            // 
            this.groupBox71.Controls.Add(this.chkU1Pstx);
            this.groupBox71.Controls.Add(this.flU1PstxBtn);
            this.groupBox71.Controls.Add(this.chkU1Ifl);
            this.groupBox71.Controls.Add(this.flU1IflBtn);
            this.groupBox71.Controls.Add(this.checkBox139);
            this.groupBox71.Controls.Add(this.flU1PstButton);
            this.groupBox71.Controls.Add(this.checkBox140);
            this.groupBox71.Controls.Add(this.flU1PltButton);
            this.groupBox71.Location = new System.Drawing.Point(64, 11);
            this.groupBox71.Name = "groupBox71";
            this.groupBox71.Size = new System.Drawing.Size(224, 61);
            this.groupBox71.TabIndex = 24;
            this.groupBox71.TabStop = false;
            this.groupBox71.Text = "U1";
            // 
            // chkU1Pstx
            // 
            this.chkU1Pstx.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkU1Pstx.Location = new System.Drawing.Point(40, 38);
            this.chkU1Pstx.Name = "chkU1Pstx";
            this.chkU1Pstx.Size = new System.Drawing.Size(56, 16);
            this.chkU1Pstx.TabIndex = 8;
            this.chkU1Pstx.Tag = "FL_U1_PSTX";
            this.chkU1Pstx.Text = "Pstx";
            // 
            // flU1PstxBtn
            // 
            this.flU1PstxBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (192)))), ((int)(((byte) (0)))), ((int)(((byte) (0)))));
            this.flU1PstxBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU1PstxBtn.Location = new System.Drawing.Point(8, 38);
            this.flU1PstxBtn.Name = "flU1PstxBtn";
            this.flU1PstxBtn.Size = new System.Drawing.Size(16, 16);
            this.flU1PstxBtn.TabIndex = 7;
            this.flU1PstxBtn.Tag = "FL_U1_PSTX_COLOR";
            this.flU1PstxBtn.UseVisualStyleBackColor = false;
            this.flU1PstxBtn.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // chkU1Ifl
            // 
            this.chkU1Ifl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkU1Ifl.Location = new System.Drawing.Point(145, 38);
            this.chkU1Ifl.Name = "chkU1Ifl";
            this.chkU1Ifl.Size = new System.Drawing.Size(56, 16);
            this.chkU1Ifl.TabIndex = 9;
            this.chkU1Ifl.Tag = "FL_U1_IFL";
            this.chkU1Ifl.Text = "Ifl";
            // 
            // flU1IflBtn
            // 
            this.flU1IflBtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (255)))), ((int)(((byte) (128)))), ((int)(((byte) (128)))));
            this.flU1IflBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU1IflBtn.Location = new System.Drawing.Point(112, 38);
            this.flU1IflBtn.Name = "flU1IflBtn";
            this.flU1IflBtn.Size = new System.Drawing.Size(16, 16);
            this.flU1IflBtn.TabIndex = 6;
            this.flU1IflBtn.Tag = "FL_U1_IFL_COLOR";
            this.flU1IflBtn.UseVisualStyleBackColor = false;
            this.flU1IflBtn.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox139
            // 
            this.checkBox139.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox139.Location = new System.Drawing.Point(40, 16);
            this.checkBox139.Name = "checkBox139";
            this.checkBox139.Size = new System.Drawing.Size(56, 16);
            this.checkBox139.TabIndex = 5;
            this.checkBox139.Tag = "FL_U1_PST";
            this.checkBox139.Text = "Pst";
            // 
            // flU1PstButton
            // 
            this.flU1PstButton.BackColor = System.Drawing.Color.Red;
            this.flU1PstButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU1PstButton.Location = new System.Drawing.Point(8, 16);
            this.flU1PstButton.Name = "flU1PstButton";
            this.flU1PstButton.Size = new System.Drawing.Size(16, 16);
            this.flU1PstButton.TabIndex = 4;
            this.flU1PstButton.Tag = "FL_U1_PST_COLOR";
            this.flU1PstButton.UseVisualStyleBackColor = false;
            this.flU1PstButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox140
            // 
            this.checkBox140.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox140.Location = new System.Drawing.Point(145, 16);
            this.checkBox140.Name = "checkBox140";
            this.checkBox140.Size = new System.Drawing.Size(56, 16);
            this.checkBox140.TabIndex = 5;
            this.checkBox140.Tag = "FL_U1_PLT";
            this.checkBox140.Text = "Plt";
            // 
            // flU1PltButton
            // 
            this.flU1PltButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (255)))), ((int)(((byte) (128)))), ((int)(((byte) (0)))));
            this.flU1PltButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU1PltButton.Location = new System.Drawing.Point(112, 16);
            this.flU1PltButton.Name = "flU1PltButton";
            this.flU1PltButton.Size = new System.Drawing.Size(16, 16);
            this.flU1PltButton.TabIndex = 4;
            this.flU1PltButton.Tag = "FL_U1_PLT_COLOR";
            this.flU1PltButton.UseVisualStyleBackColor = false;
            this.flU1PltButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox72
            // 
            this.groupBox72.Controls.Add(this.chkU2Ifl);
            this.groupBox72.Controls.Add(this.flU2IflBtn);
            this.groupBox72.Controls.Add(this.chkU2Pstx);
            this.groupBox72.Controls.Add(this.flU2PstxBtn);
            this.groupBox72.Controls.Add(this.checkBox141);
            this.groupBox72.Controls.Add(this.flU2PltButton);
            this.groupBox72.Controls.Add(this.checkBox142);
            this.groupBox72.Controls.Add(this.flU2PstButton);
            this.groupBox72.Location = new System.Drawing.Point(64, 78);
            this.groupBox72.Name = "groupBox72";
            this.groupBox72.Size = new System.Drawing.Size(224, 61);
            this.groupBox72.TabIndex = 23;
            this.groupBox72.TabStop = false;
            this.groupBox72.Text = "U2";
            // 
            // chkU2Ifl
            // 
            this.chkU2Ifl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkU2Ifl.Location = new System.Drawing.Point(144, 38);
            this.chkU2Ifl.Name = "chkU2Ifl";
            this.chkU2Ifl.Size = new System.Drawing.Size(56, 16);
            this.chkU2Ifl.TabIndex = 11;
            this.chkU2Ifl.Tag = "FL_U2_IFL";
            this.chkU2Ifl.Text = "Ifl";
            // 
            // flU2IflBtn
            // 
            this.flU2IflBtn.BackColor = System.Drawing.Color.OliveDrab;
            this.flU2IflBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU2IflBtn.Location = new System.Drawing.Point(112, 38);
            this.flU2IflBtn.Name = "flU2IflBtn";
            this.flU2IflBtn.Size = new System.Drawing.Size(16, 16);
            this.flU2IflBtn.TabIndex = 10;
            this.flU2IflBtn.Tag = "FL_U2_IFL_COLOR";
            this.flU2IflBtn.UseVisualStyleBackColor = false;
            this.flU2IflBtn.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // chkU2Pstx
            // 
            this.chkU2Pstx.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkU2Pstx.Location = new System.Drawing.Point(40, 38);
            this.chkU2Pstx.Name = "chkU2Pstx";
            this.chkU2Pstx.Size = new System.Drawing.Size(56, 16);
            this.chkU2Pstx.TabIndex = 9;
            this.chkU2Pstx.Tag = "FL_U2_PSTX";
            this.chkU2Pstx.Text = "Pstx";
            // 
            // flU2PstxBtn
            // 
            this.flU2PstxBtn.BackColor = System.Drawing.Color.LightGreen;
            this.flU2PstxBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU2PstxBtn.Location = new System.Drawing.Point(8, 38);
            this.flU2PstxBtn.Name = "flU2PstxBtn";
            this.flU2PstxBtn.Size = new System.Drawing.Size(16, 16);
            this.flU2PstxBtn.TabIndex = 8;
            this.flU2PstxBtn.Tag = "FL_U2_PSTX_COLOR";
            this.flU2PstxBtn.UseVisualStyleBackColor = false;
            this.flU2PstxBtn.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox141
            // 
            this.checkBox141.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox141.Location = new System.Drawing.Point(144, 16);
            this.checkBox141.Name = "checkBox141";
            this.checkBox141.Size = new System.Drawing.Size(56, 16);
            this.checkBox141.TabIndex = 7;
            this.checkBox141.Tag = "FL_U2_PLT";
            this.checkBox141.Text = "Plt";
            // 
            // flU2PltButton
            // 
            this.flU2PltButton.BackColor = System.Drawing.Color.Lime;
            this.flU2PltButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU2PltButton.Location = new System.Drawing.Point(112, 16);
            this.flU2PltButton.Name = "flU2PltButton";
            this.flU2PltButton.Size = new System.Drawing.Size(16, 16);
            this.flU2PltButton.TabIndex = 6;
            this.flU2PltButton.Tag = "FL_U2_PLT_COLOR";
            this.flU2PltButton.UseVisualStyleBackColor = false;
            this.flU2PltButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // checkBox142
            // 
            this.checkBox142.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox142.Location = new System.Drawing.Point(40, 16);
            this.checkBox142.Name = "checkBox142";
            this.checkBox142.Size = new System.Drawing.Size(56, 16);
            this.checkBox142.TabIndex = 5;
            this.checkBox142.Tag = "FL_U2_PST";
            this.checkBox142.Text = "Pst";
            // 
            // flU2PstButton
            // 
            this.flU2PstButton.BackColor = System.Drawing.Color.Green;
            this.flU2PstButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.flU2PstButton.Location = new System.Drawing.Point(8, 16);
            this.flU2PstButton.Name = "flU2PstButton";
            this.flU2PstButton.Size = new System.Drawing.Size(16, 16);
            this.flU2PstButton.TabIndex = 4;
            this.flU2PstButton.Tag = "FL_U2_PST_COLOR";
            this.flU2PstButton.UseVisualStyleBackColor = false;
            this.flU2PstButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // harmonicsTabPage
            // 
            this.harmonicsTabPage.Controls.Add(this.btnPowHarmonics);
            this.harmonicsTabPage.Controls.Add(this.btnInterHarm);
            this.harmonicsTabPage.Controls.Add(this.btnHarmSliderU);
            this.harmonicsTabPage.Controls.Add(this.btnIndHarm);
            this.harmonicsTabPage.Controls.Add(this.groupBox32);
            this.harmonicsTabPage.Controls.Add(this.harmInPercCheckBox);
            this.harmonicsTabPage.Location = new System.Drawing.Point(4, 40);
            this.harmonicsTabPage.Name = "harmonicsTabPage";
            this.harmonicsTabPage.Size = new System.Drawing.Size(337, 372);
            this.harmonicsTabPage.TabIndex = 3;
            this.harmonicsTabPage.Text = "Harmonics";
            this.harmonicsTabPage.Visible = false;
            // 
            // btnPowHarmonics
            // 
            this.btnPowHarmonics.Location = new System.Drawing.Point(17, 322);
            this.btnPowHarmonics.Name = "btnPowHarmonics";
            this.btnPowHarmonics.Size = new System.Drawing.Size(164, 23);
            this.btnPowHarmonics.TabIndex = 35;
            this.btnPowHarmonics.Text = "Power harmonics";
            this.btnPowHarmonics.UseVisualStyleBackColor = true;
            this.btnPowHarmonics.Click += new System.EventHandler(this.btnPowHarmonics_Click);
            // 
            // btnInterHarm
            // 
            this.btnInterHarm.Location = new System.Drawing.Point(17, 293);
            this.btnInterHarm.Name = "btnInterHarm";
            this.btnInterHarm.Size = new System.Drawing.Size(164, 23);
            this.btnInterHarm.TabIndex = 34;
            this.btnInterHarm.Text = "Interharmonics";
            this.btnInterHarm.UseVisualStyleBackColor = true;
            this.btnInterHarm.Click += new System.EventHandler(this.btnInterHarm_Click);
            // 
            // btnHarmSliderU
            // 
            this.btnHarmSliderU.Enabled = false;
            this.btnHarmSliderU.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHarmSliderU.Location = new System.Drawing.Point(17, 245);
            this.btnHarmSliderU.Name = "btnHarmSliderU";
            this.btnHarmSliderU.Size = new System.Drawing.Size(164, 23);
            this.btnHarmSliderU.TabIndex = 33;
            this.btnHarmSliderU.Text = "U";
            this.btnHarmSliderU.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHarmSliderU.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHarmSliderU.UseVisualStyleBackColor = true;
            this.btnHarmSliderU.Visible = false;
            this.btnHarmSliderU.Click += new System.EventHandler(this.btnHarmSlider_Click);
            // 
            // btnIndHarm
            // 
            this.btnIndHarm.Location = new System.Drawing.Point(17, 156);
            this.btnIndHarm.Name = "btnIndHarm";
            this.btnIndHarm.Size = new System.Drawing.Size(164, 23);
            this.btnIndHarm.TabIndex = 32;
            this.btnIndHarm.Text = "button2";
            this.btnIndHarm.UseVisualStyleBackColor = true;
            this.btnIndHarm.Click += new System.EventHandler(this.btnIndHarm_Click);
            // 
            // groupBox32
            // 
            this.groupBox32.Controls.Add(this.groupBox51);
            this.groupBox32.Controls.Add(this.groupBox53);
            this.groupBox32.Controls.Add(this.grTHDI3);
            this.groupBox32.Controls.Add(this.groupBox19);
            this.groupBox32.Controls.Add(this.groupBox16);
            this.groupBox32.Controls.Add(this.groupBox50);
            this.groupBox32.Controls.Add(this.groupBox17);
            this.groupBox32.Controls.Add(this.groupBox54);
            this.groupBox32.Location = new System.Drawing.Point(17, 24);
            this.groupBox32.Name = "groupBox32";
            this.groupBox32.Size = new System.Drawing.Size(309, 105);
            this.groupBox32.TabIndex = 31;
            this.groupBox32.TabStop = false;
            this.groupBox32.Text = "THD";
            // 
            // groupBox51
            // 
            this.groupBox51.Controls.Add(this.checkBox113);
            this.groupBox51.Controls.Add(this.hmU1Button);
            this.groupBox51.Location = new System.Drawing.Point(42, 10);
            this.groupBox51.Name = "groupBox51";
            this.groupBox51.Size = new System.Drawing.Size(58, 40);
            this.groupBox51.TabIndex = 24;
            this.groupBox51.TabStop = false;
            this.groupBox51.Text = "U1";
            // 
            // checkBox113
            // 
            this.checkBox113.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox113.Location = new System.Drawing.Point(30, 16);
            this.checkBox113.Name = "checkBox113";
            this.checkBox113.Size = new System.Drawing.Size(18, 16);
            this.checkBox113.TabIndex = 5;
            this.checkBox113.Tag = "HM_U1_THD";
            // 
            // hmU1Button
            // 
            this.hmU1Button.BackColor = System.Drawing.Color.Red;
            this.hmU1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmU1Button.Location = new System.Drawing.Point(8, 16);
            this.hmU1Button.Name = "hmU1Button";
            this.hmU1Button.Size = new System.Drawing.Size(16, 16);
            this.hmU1Button.TabIndex = 4;
            this.hmU1Button.Tag = "HM_U1_COLOR";
            this.hmU1Button.UseVisualStyleBackColor = false;
            this.hmU1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox53
            // 
            this.groupBox53.Controls.Add(this.checkBox115);
            this.groupBox53.Controls.Add(this.hmU2Button);
            this.groupBox53.Location = new System.Drawing.Point(106, 10);
            this.groupBox53.Name = "groupBox53";
            this.groupBox53.Size = new System.Drawing.Size(58, 40);
            this.groupBox53.TabIndex = 23;
            this.groupBox53.TabStop = false;
            this.groupBox53.Text = "U2";
            // 
            // checkBox115
            // 
            this.checkBox115.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox115.Location = new System.Drawing.Point(30, 16);
            this.checkBox115.Name = "checkBox115";
            this.checkBox115.Size = new System.Drawing.Size(18, 16);
            this.checkBox115.TabIndex = 5;
            this.checkBox115.Tag = "HM_U2_THD";
            // 
            // hmU2Button
            // 
            this.hmU2Button.BackColor = System.Drawing.Color.Green;
            this.hmU2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmU2Button.Location = new System.Drawing.Point(8, 16);
            this.hmU2Button.Name = "hmU2Button";
            this.hmU2Button.Size = new System.Drawing.Size(16, 16);
            this.hmU2Button.TabIndex = 4;
            this.hmU2Button.Tag = "HM_U2_COLOR";
            this.hmU2Button.UseVisualStyleBackColor = false;
            this.hmU2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // grTHDI3
            // 
            this.grTHDI3.Controls.Add(this.checkBox2);
            this.grTHDI3.Controls.Add(this.hmI3Button);
            this.grTHDI3.Location = new System.Drawing.Point(171, 56);
            this.grTHDI3.Name = "grTHDI3";
            this.grTHDI3.Size = new System.Drawing.Size(58, 40);
            this.grTHDI3.TabIndex = 28;
            this.grTHDI3.TabStop = false;
            this.grTHDI3.Text = "I3";
            // 
            // checkBox2
            // 
            this.checkBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox2.Location = new System.Drawing.Point(30, 16);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(18, 16);
            this.checkBox2.TabIndex = 5;
            this.checkBox2.Tag = "HM_I3_THD";
            // 
            // hmI3Button
            // 
            this.hmI3Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (0)))), ((int)(((byte) (192)))), ((int)(((byte) (192)))));
            this.hmI3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmI3Button.Location = new System.Drawing.Point(8, 15);
            this.hmI3Button.Name = "hmI3Button";
            this.hmI3Button.Size = new System.Drawing.Size(16, 16);
            this.hmI3Button.TabIndex = 4;
            this.hmI3Button.Tag = "HM_I3_COLOR";
            this.hmI3Button.UseVisualStyleBackColor = false;
            this.hmI3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.checkBox111);
            this.groupBox19.Controls.Add(this.hmU3Button);
            this.groupBox19.Location = new System.Drawing.Point(171, 10);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(58, 40);
            this.groupBox19.TabIndex = 26;
            this.groupBox19.TabStop = false;
            this.groupBox19.Text = "U3";
            // 
            // checkBox111
            // 
            this.checkBox111.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox111.Location = new System.Drawing.Point(30, 16);
            this.checkBox111.Name = "checkBox111";
            this.checkBox111.Size = new System.Drawing.Size(18, 16);
            this.checkBox111.TabIndex = 5;
            this.checkBox111.Tag = "HM_U3_THD";
            // 
            // hmU3Button
            // 
            this.hmU3Button.BackColor = System.Drawing.Color.Blue;
            this.hmU3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmU3Button.Location = new System.Drawing.Point(8, 16);
            this.hmU3Button.Name = "hmU3Button";
            this.hmU3Button.Size = new System.Drawing.Size(16, 16);
            this.hmU3Button.TabIndex = 4;
            this.hmU3Button.Tag = "HM_U3_COLOR";
            this.hmU3Button.UseVisualStyleBackColor = false;
            this.hmU3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.checkBox108);
            this.groupBox16.Controls.Add(this.hmI4Button);
            this.groupBox16.Location = new System.Drawing.Point(235, 56);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(58, 40);
            this.groupBox16.TabIndex = 29;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "I4";
            // 
            // checkBox108
            // 
            this.checkBox108.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox108.Location = new System.Drawing.Point(31, 16);
            this.checkBox108.Name = "checkBox108";
            this.checkBox108.Size = new System.Drawing.Size(18, 16);
            this.checkBox108.TabIndex = 5;
            this.checkBox108.Tag = "HM_I4_THD";
            // 
            // hmI4Button
            // 
            this.hmI4Button.BackColor = System.Drawing.Color.Magenta;
            this.hmI4Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmI4Button.Location = new System.Drawing.Point(8, 16);
            this.hmI4Button.Name = "hmI4Button";
            this.hmI4Button.Size = new System.Drawing.Size(16, 16);
            this.hmI4Button.TabIndex = 4;
            this.hmI4Button.Tag = "HM_I4_COLOR";
            this.hmI4Button.UseVisualStyleBackColor = false;
            this.hmI4Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox50
            // 
            this.groupBox50.Controls.Add(this.checkBox112);
            this.groupBox50.Controls.Add(this.hmI1Button);
            this.groupBox50.Location = new System.Drawing.Point(42, 56);
            this.groupBox50.Name = "groupBox50";
            this.groupBox50.Size = new System.Drawing.Size(58, 40);
            this.groupBox50.TabIndex = 25;
            this.groupBox50.TabStop = false;
            this.groupBox50.Text = "I1";
            // 
            // checkBox112
            // 
            this.checkBox112.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox112.Location = new System.Drawing.Point(30, 16);
            this.checkBox112.Name = "checkBox112";
            this.checkBox112.Size = new System.Drawing.Size(18, 16);
            this.checkBox112.TabIndex = 5;
            this.checkBox112.Tag = "HM_I1_THD";
            // 
            // hmI1Button
            // 
            this.hmI1Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (255)))), ((int)(((byte) (128)))), ((int)(((byte) (0)))));
            this.hmI1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmI1Button.Location = new System.Drawing.Point(8, 16);
            this.hmI1Button.Name = "hmI1Button";
            this.hmI1Button.Size = new System.Drawing.Size(16, 16);
            this.hmI1Button.TabIndex = 4;
            this.hmI1Button.Tag = "HM_I1_COLOR";
            this.hmI1Button.UseVisualStyleBackColor = false;
            this.hmI1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.checkBox109);
            this.groupBox17.Controls.Add(this.hmU4Button);
            this.groupBox17.Location = new System.Drawing.Point(235, 10);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(58, 40);
            this.groupBox17.TabIndex = 28;
            this.groupBox17.TabStop = false;
            this.groupBox17.Text = "U4";
            // 
            // checkBox109
            // 
            this.checkBox109.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox109.Location = new System.Drawing.Point(30, 16);
            this.checkBox109.Name = "checkBox109";
            this.checkBox109.Size = new System.Drawing.Size(18, 16);
            this.checkBox109.TabIndex = 5;
            this.checkBox109.Tag = "HM_U4_THD";
            // 
            // hmU4Button
            // 
            this.hmU4Button.BackColor = System.Drawing.Color.Purple;
            this.hmU4Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmU4Button.Location = new System.Drawing.Point(8, 16);
            this.hmU4Button.Name = "hmU4Button";
            this.hmU4Button.Size = new System.Drawing.Size(16, 16);
            this.hmU4Button.TabIndex = 4;
            this.hmU4Button.Tag = "HM_U4_COLOR";
            this.hmU4Button.UseVisualStyleBackColor = false;
            this.hmU4Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox54
            // 
            this.groupBox54.Controls.Add(this.checkBox116);
            this.groupBox54.Controls.Add(this.hmI2Button);
            this.groupBox54.Location = new System.Drawing.Point(106, 56);
            this.groupBox54.Name = "groupBox54";
            this.groupBox54.Size = new System.Drawing.Size(58, 40);
            this.groupBox54.TabIndex = 22;
            this.groupBox54.TabStop = false;
            this.groupBox54.Text = "I2";
            // 
            // checkBox116
            // 
            this.checkBox116.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox116.Location = new System.Drawing.Point(31, 16);
            this.checkBox116.Name = "checkBox116";
            this.checkBox116.Size = new System.Drawing.Size(18, 16);
            this.checkBox116.TabIndex = 5;
            this.checkBox116.Tag = "HM_I2_THD";
            // 
            // hmI2Button
            // 
            this.hmI2Button.BackColor = System.Drawing.Color.Lime;
            this.hmI2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hmI2Button.Location = new System.Drawing.Point(8, 16);
            this.hmI2Button.Name = "hmI2Button";
            this.hmI2Button.Size = new System.Drawing.Size(16, 16);
            this.hmI2Button.TabIndex = 4;
            this.hmI2Button.Tag = "HM_I2_COLOR";
            this.hmI2Button.UseVisualStyleBackColor = false;
            this.hmI2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // harmInPercCheckBox
            // 
            this.harmInPercCheckBox.Checked = true;
            this.harmInPercCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.harmInPercCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.harmInPercCheckBox.Location = new System.Drawing.Point(17, 195);
            this.harmInPercCheckBox.Name = "harmInPercCheckBox";
            this.harmInPercCheckBox.Size = new System.Drawing.Size(309, 24);
            this.harmInPercCheckBox.TabIndex = 30;
            this.harmInPercCheckBox.Text = "Harmonics in perc. of fundamental (%)";
            this.harmInPercCheckBox.CheckedChanged += new System.EventHandler(this.harmInPercCheckBox_CheckedChanged);
            // 
            // unbalanceTabPage
            // 
            this.unbalanceTabPage.Controls.Add(this.groupBox60);
            this.unbalanceTabPage.Controls.Add(this.groupBox61);
            this.unbalanceTabPage.Controls.Add(this.groupBox62);
            this.unbalanceTabPage.Controls.Add(this.groupBox63);
            this.unbalanceTabPage.Location = new System.Drawing.Point(4, 40);
            this.unbalanceTabPage.Name = "unbalanceTabPage";
            this.unbalanceTabPage.Size = new System.Drawing.Size(337, 372);
            this.unbalanceTabPage.TabIndex = 5;
            this.unbalanceTabPage.Text = "Unbalance";
            this.unbalanceTabPage.Visible = false;
            // 
            // groupBox60
            // 
            this.groupBox60.Controls.Add(this.checkBox118);
            this.groupBox60.Controls.Add(this.ubZeroButton);
            this.groupBox60.Location = new System.Drawing.Point(66, 179);
            this.groupBox60.Name = "groupBox60";
            this.groupBox60.Size = new System.Drawing.Size(132, 40);
            this.groupBox60.TabIndex = 29;
            this.groupBox60.TabStop = false;
            this.groupBox60.Text = "Ub0 (zero)";
            // 
            // checkBox118
            // 
            this.checkBox118.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox118.Location = new System.Drawing.Point(38, 16);
            this.checkBox118.Name = "checkBox118";
            this.checkBox118.Size = new System.Drawing.Size(56, 16);
            this.checkBox118.TabIndex = 5;
            this.checkBox118.Tag = "UB_ZERO";
            // 
            // ubZeroButton
            // 
            this.ubZeroButton.BackColor = System.Drawing.Color.Yellow;
            this.ubZeroButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ubZeroButton.Location = new System.Drawing.Point(8, 16);
            this.ubZeroButton.Name = "ubZeroButton";
            this.ubZeroButton.Size = new System.Drawing.Size(16, 16);
            this.ubZeroButton.TabIndex = 4;
            this.ubZeroButton.Tag = "UB_ZERO_COLOR";
            this.ubZeroButton.UseVisualStyleBackColor = false;
            this.ubZeroButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox61
            // 
            this.groupBox61.Controls.Add(this.checkBox119);
            this.groupBox61.Controls.Add(this.ubNegButton);
            this.groupBox61.Location = new System.Drawing.Point(64, 123);
            this.groupBox61.Name = "groupBox61";
            this.groupBox61.Size = new System.Drawing.Size(132, 40);
            this.groupBox61.TabIndex = 28;
            this.groupBox61.TabStop = false;
            this.groupBox61.Text = "Ub- (neg)";
            // 
            // checkBox119
            // 
            this.checkBox119.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox119.Location = new System.Drawing.Point(40, 16);
            this.checkBox119.Name = "checkBox119";
            this.checkBox119.Size = new System.Drawing.Size(56, 16);
            this.checkBox119.TabIndex = 5;
            this.checkBox119.Tag = "UB_NEG";
            // 
            // ubNegButton
            // 
            this.ubNegButton.BackColor = System.Drawing.Color.Blue;
            this.ubNegButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ubNegButton.Location = new System.Drawing.Point(8, 16);
            this.ubNegButton.Name = "ubNegButton";
            this.ubNegButton.Size = new System.Drawing.Size(16, 16);
            this.ubNegButton.TabIndex = 4;
            this.ubNegButton.Tag = "UB_NEG_COLOR";
            this.ubNegButton.UseVisualStyleBackColor = false;
            this.ubNegButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox62
            // 
            this.groupBox62.Controls.Add(this.checkBox120);
            this.groupBox62.Controls.Add(this.ubPercButton);
            this.groupBox62.Location = new System.Drawing.Point(64, 11);
            this.groupBox62.Name = "groupBox62";
            this.groupBox62.Size = new System.Drawing.Size(132, 40);
            this.groupBox62.TabIndex = 27;
            this.groupBox62.TabStop = false;
            this.groupBox62.Text = "Ub (%)";
            // 
            // checkBox120
            // 
            this.checkBox120.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox120.Location = new System.Drawing.Point(40, 16);
            this.checkBox120.Name = "checkBox120";
            this.checkBox120.Size = new System.Drawing.Size(56, 16);
            this.checkBox120.TabIndex = 5;
            this.checkBox120.Tag = "UB_PERC";
            // 
            // ubPercButton
            // 
            this.ubPercButton.BackColor = System.Drawing.Color.Red;
            this.ubPercButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ubPercButton.Location = new System.Drawing.Point(8, 16);
            this.ubPercButton.Name = "ubPercButton";
            this.ubPercButton.Size = new System.Drawing.Size(16, 16);
            this.ubPercButton.TabIndex = 4;
            this.ubPercButton.Tag = "UB_PERC_COLOR";
            this.ubPercButton.UseVisualStyleBackColor = false;
            this.ubPercButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox63
            // 
            this.groupBox63.Controls.Add(this.checkBox121);
            this.groupBox63.Controls.Add(this.ubPosButton);
            this.groupBox63.Location = new System.Drawing.Point(64, 67);
            this.groupBox63.Name = "groupBox63";
            this.groupBox63.Size = new System.Drawing.Size(132, 40);
            this.groupBox63.TabIndex = 26;
            this.groupBox63.TabStop = false;
            this.groupBox63.Text = "Ub+ (pos)";
            // 
            // checkBox121
            // 
            this.checkBox121.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox121.Location = new System.Drawing.Point(40, 16);
            this.checkBox121.Name = "checkBox121";
            this.checkBox121.Size = new System.Drawing.Size(56, 16);
            this.checkBox121.TabIndex = 5;
            this.checkBox121.Tag = "UB_POS";
            // 
            // ubPosButton
            // 
            this.ubPosButton.BackColor = System.Drawing.Color.Green;
            this.ubPosButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.ubPosButton.Location = new System.Drawing.Point(8, 16);
            this.ubPosButton.Name = "ubPosButton";
            this.ubPosButton.Size = new System.Drawing.Size(16, 16);
            this.ubPosButton.TabIndex = 4;
            this.ubPosButton.Tag = "UB_POS_COLOR";
            this.ubPosButton.UseVisualStyleBackColor = false;
            this.ubPosButton.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // voltageCurrentTabPage
            // 
            this.voltageCurrentTabPage.Controls.Add(this.groupBox2);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox3);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox4);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox10);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox11);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox12);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox13);
            this.voltageCurrentTabPage.Controls.Add(this.groupBox14);
            this.voltageCurrentTabPage.Location = new System.Drawing.Point(4, 40);
            this.voltageCurrentTabPage.Name = "voltageCurrentTabPage";
            this.voltageCurrentTabPage.Size = new System.Drawing.Size(337, 372);
            this.voltageCurrentTabPage.TabIndex = 2;
            this.voltageCurrentTabPage.Text = "Voltage/Current";
            this.voltageCurrentTabPage.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBox84);
            this.groupBox2.Controls.Add(this.checkBox85);
            this.groupBox2.Controls.Add(this.checkBox86);
            this.groupBox2.Controls.Add(this.vcI4Button);
            this.groupBox2.Location = new System.Drawing.Point(158, 257);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(104, 80);
            this.groupBox2.TabIndex = 23;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "I4";
            // 
            // checkBox84
            // 
            this.checkBox84.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox84.Location = new System.Drawing.Point(40, 58);
            this.checkBox84.Name = "checkBox84";
            this.checkBox84.Size = new System.Drawing.Size(56, 20);
            this.checkBox84.TabIndex = 7;
            this.checkBox84.Tag = "VC_I4_MAX";
            this.checkBox84.Text = "max";
            // 
            // checkBox85
            // 
            this.checkBox85.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox85.Location = new System.Drawing.Point(40, 36);
            this.checkBox85.Name = "checkBox85";
            this.checkBox85.Size = new System.Drawing.Size(56, 20);
            this.checkBox85.TabIndex = 6;
            this.checkBox85.Tag = "VC_I4_MIN";
            this.checkBox85.Text = "min";
            // 
            // checkBox86
            // 
            this.checkBox86.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox86.Location = new System.Drawing.Point(40, 12);
            this.checkBox86.Name = "checkBox86";
            this.checkBox86.Size = new System.Drawing.Size(56, 20);
            this.checkBox86.TabIndex = 5;
            this.checkBox86.Tag = "VC_I4_AVG";
            this.checkBox86.Text = "avg";
            // 
            // vcI4Button
            // 
            this.vcI4Button.BackColor = System.Drawing.Color.Magenta;
            this.vcI4Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcI4Button.Location = new System.Drawing.Point(8, 16);
            this.vcI4Button.Name = "vcI4Button";
            this.vcI4Button.Size = new System.Drawing.Size(16, 16);
            this.vcI4Button.TabIndex = 4;
            this.vcI4Button.Tag = "VC_I4_COLOR";
            this.vcI4Button.UseVisualStyleBackColor = false;
            this.vcI4Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBox87);
            this.groupBox3.Controls.Add(this.checkBox88);
            this.groupBox3.Controls.Add(this.checkBox89);
            this.groupBox3.Controls.Add(this.vcU4Button);
            this.groupBox3.Location = new System.Drawing.Point(46, 257);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(104, 80);
            this.groupBox3.TabIndex = 22;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "U4";
            // 
            // checkBox87
            // 
            this.checkBox87.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox87.Location = new System.Drawing.Point(40, 58);
            this.checkBox87.Name = "checkBox87";
            this.checkBox87.Size = new System.Drawing.Size(56, 20);
            this.checkBox87.TabIndex = 7;
            this.checkBox87.Tag = "VC_U4_MAX";
            this.checkBox87.Text = "max";
            // 
            // checkBox88
            // 
            this.checkBox88.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox88.Location = new System.Drawing.Point(40, 35);
            this.checkBox88.Name = "checkBox88";
            this.checkBox88.Size = new System.Drawing.Size(56, 20);
            this.checkBox88.TabIndex = 6;
            this.checkBox88.Tag = "VC_U4_MIN";
            this.checkBox88.Text = "min";
            // 
            // checkBox89
            // 
            this.checkBox89.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox89.Location = new System.Drawing.Point(40, 12);
            this.checkBox89.Name = "checkBox89";
            this.checkBox89.Size = new System.Drawing.Size(56, 20);
            this.checkBox89.TabIndex = 5;
            this.checkBox89.Tag = "VC_U4_AVG";
            this.checkBox89.Text = "avg";
            // 
            // vcU4Button
            // 
            this.vcU4Button.BackColor = System.Drawing.Color.Purple;
            this.vcU4Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcU4Button.Location = new System.Drawing.Point(8, 16);
            this.vcU4Button.Name = "vcU4Button";
            this.vcU4Button.Size = new System.Drawing.Size(16, 16);
            this.vcU4Button.TabIndex = 4;
            this.vcU4Button.Tag = "VC_U4_COLOR";
            this.vcU4Button.UseVisualStyleBackColor = false;
            this.vcU4Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBox90);
            this.groupBox4.Controls.Add(this.checkBox91);
            this.groupBox4.Controls.Add(this.checkBox92);
            this.groupBox4.Controls.Add(this.vcI3Button);
            this.groupBox4.Location = new System.Drawing.Point(158, 172);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(104, 80);
            this.groupBox4.TabIndex = 21;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "I3";
            // 
            // checkBox90
            // 
            this.checkBox90.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox90.Location = new System.Drawing.Point(40, 58);
            this.checkBox90.Name = "checkBox90";
            this.checkBox90.Size = new System.Drawing.Size(56, 20);
            this.checkBox90.TabIndex = 7;
            this.checkBox90.Tag = "VC_I3_MAX";
            this.checkBox90.Text = "max";
            // 
            // checkBox91
            // 
            this.checkBox91.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox91.Location = new System.Drawing.Point(40, 35);
            this.checkBox91.Name = "checkBox91";
            this.checkBox91.Size = new System.Drawing.Size(56, 20);
            this.checkBox91.TabIndex = 6;
            this.checkBox91.Tag = "VC_I3_MIN";
            this.checkBox91.Text = "min";
            // 
            // checkBox92
            // 
            this.checkBox92.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox92.Location = new System.Drawing.Point(40, 12);
            this.checkBox92.Name = "checkBox92";
            this.checkBox92.Size = new System.Drawing.Size(56, 20);
            this.checkBox92.TabIndex = 5;
            this.checkBox92.Tag = "VC_I3_AVG";
            this.checkBox92.Text = "avg";
            // 
            // vcI3Button
            // 
            this.vcI3Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (0)))), ((int)(((byte) (192)))), ((int)(((byte) (192)))));
            this.vcI3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcI3Button.Location = new System.Drawing.Point(8, 16);
            this.vcI3Button.Name = "vcI3Button";
            this.vcI3Button.Size = new System.Drawing.Size(16, 16);
            this.vcI3Button.TabIndex = 4;
            this.vcI3Button.Tag = "VC_I3_COLOR";
            this.vcI3Button.UseVisualStyleBackColor = false;
            this.vcI3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.checkBox93);
            this.groupBox10.Controls.Add(this.checkBox94);
            this.groupBox10.Controls.Add(this.checkBox95);
            this.groupBox10.Controls.Add(this.vcU3Button);
            this.groupBox10.Location = new System.Drawing.Point(46, 172);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(104, 80);
            this.groupBox10.TabIndex = 20;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "U3";
            // 
            // checkBox93
            // 
            this.checkBox93.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox93.Location = new System.Drawing.Point(40, 58);
            this.checkBox93.Name = "checkBox93";
            this.checkBox93.Size = new System.Drawing.Size(56, 20);
            this.checkBox93.TabIndex = 7;
            this.checkBox93.Tag = "VC_U3_MAX";
            this.checkBox93.Text = "max";
            // 
            // checkBox94
            // 
            this.checkBox94.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox94.Location = new System.Drawing.Point(40, 36);
            this.checkBox94.Name = "checkBox94";
            this.checkBox94.Size = new System.Drawing.Size(56, 20);
            this.checkBox94.TabIndex = 6;
            this.checkBox94.Tag = "VC_U3_MIN";
            this.checkBox94.Text = "min";
            // 
            // checkBox95
            // 
            this.checkBox95.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox95.Location = new System.Drawing.Point(40, 12);
            this.checkBox95.Name = "checkBox95";
            this.checkBox95.Size = new System.Drawing.Size(56, 20);
            this.checkBox95.TabIndex = 5;
            this.checkBox95.Tag = "VC_U3_AVG";
            this.checkBox95.Text = "avg";
            // 
            // vcU3Button
            // 
            this.vcU3Button.BackColor = System.Drawing.Color.Blue;
            this.vcU3Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcU3Button.Location = new System.Drawing.Point(8, 16);
            this.vcU3Button.Name = "vcU3Button";
            this.vcU3Button.Size = new System.Drawing.Size(16, 16);
            this.vcU3Button.TabIndex = 4;
            this.vcU3Button.Tag = "VC_U3_COLOR";
            this.vcU3Button.UseVisualStyleBackColor = false;
            this.vcU3Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.checkBox96);
            this.groupBox11.Controls.Add(this.checkBox97);
            this.groupBox11.Controls.Add(this.checkBox98);
            this.groupBox11.Controls.Add(this.vcI1Button);
            this.groupBox11.Location = new System.Drawing.Point(158, 3);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(104, 80);
            this.groupBox11.TabIndex = 19;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "I1";
            // 
            // checkBox96
            // 
            this.checkBox96.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox96.Location = new System.Drawing.Point(40, 58);
            this.checkBox96.Name = "checkBox96";
            this.checkBox96.Size = new System.Drawing.Size(56, 20);
            this.checkBox96.TabIndex = 7;
            this.checkBox96.Tag = "VC_I1_MAX";
            this.checkBox96.Text = "max";
            // 
            // checkBox97
            // 
            this.checkBox97.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox97.Location = new System.Drawing.Point(40, 35);
            this.checkBox97.Name = "checkBox97";
            this.checkBox97.Size = new System.Drawing.Size(56, 20);
            this.checkBox97.TabIndex = 6;
            this.checkBox97.Tag = "VC_I1_MIN";
            this.checkBox97.Text = "min";
            // 
            // checkBox98
            // 
            this.checkBox98.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox98.Location = new System.Drawing.Point(40, 12);
            this.checkBox98.Name = "checkBox98";
            this.checkBox98.Size = new System.Drawing.Size(56, 20);
            this.checkBox98.TabIndex = 5;
            this.checkBox98.Tag = "VC_I1_AVG";
            this.checkBox98.Text = "avg";
            // 
            // vcI1Button
            // 
            this.vcI1Button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte) (255)))), ((int)(((byte) (128)))), ((int)(((byte) (0)))));
            this.vcI1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcI1Button.Location = new System.Drawing.Point(8, 16);
            this.vcI1Button.Name = "vcI1Button";
            this.vcI1Button.Size = new System.Drawing.Size(16, 16);
            this.vcI1Button.TabIndex = 4;
            this.vcI1Button.Tag = "VC_I1_COLOR";
            this.vcI1Button.UseVisualStyleBackColor = false;
            this.vcI1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.checkBox99);
            this.groupBox12.Controls.Add(this.checkBox100);
            this.groupBox12.Controls.Add(this.checkBox101);
            this.groupBox12.Controls.Add(this.vcU1Button);
            this.groupBox12.Location = new System.Drawing.Point(46, 3);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(104, 80);
            this.groupBox12.TabIndex = 18;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "U1";
            // 
            // checkBox99
            // 
            this.checkBox99.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox99.Location = new System.Drawing.Point(40, 59);
            this.checkBox99.Name = "checkBox99";
            this.checkBox99.Size = new System.Drawing.Size(56, 20);
            this.checkBox99.TabIndex = 7;
            this.checkBox99.Tag = "VC_U1_MAX";
            this.checkBox99.Text = "max";
            // 
            // checkBox100
            // 
            this.checkBox100.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox100.Location = new System.Drawing.Point(40, 36);
            this.checkBox100.Name = "checkBox100";
            this.checkBox100.Size = new System.Drawing.Size(56, 20);
            this.checkBox100.TabIndex = 6;
            this.checkBox100.Tag = "VC_U1_MIN";
            this.checkBox100.Text = "min";
            // 
            // checkBox101
            // 
            this.checkBox101.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox101.Location = new System.Drawing.Point(40, 12);
            this.checkBox101.Name = "checkBox101";
            this.checkBox101.Size = new System.Drawing.Size(56, 20);
            this.checkBox101.TabIndex = 5;
            this.checkBox101.Tag = "VC_U1_AVG";
            this.checkBox101.Text = "avg";
            // 
            // vcU1Button
            // 
            this.vcU1Button.BackColor = System.Drawing.Color.Red;
            this.vcU1Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcU1Button.Location = new System.Drawing.Point(8, 16);
            this.vcU1Button.Name = "vcU1Button";
            this.vcU1Button.Size = new System.Drawing.Size(16, 16);
            this.vcU1Button.TabIndex = 4;
            this.vcU1Button.Tag = "VC_U1_COLOR";
            this.vcU1Button.UseVisualStyleBackColor = false;
            this.vcU1Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox13
            // 
            this.groupBox13.Controls.Add(this.checkBox102);
            this.groupBox13.Controls.Add(this.checkBox103);
            this.groupBox13.Controls.Add(this.checkBox104);
            this.groupBox13.Controls.Add(this.vcU2Button);
            this.groupBox13.Location = new System.Drawing.Point(46, 88);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(104, 80);
            this.groupBox13.TabIndex = 17;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "U2";
            // 
            // checkBox102
            // 
            this.checkBox102.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox102.Location = new System.Drawing.Point(40, 58);
            this.checkBox102.Name = "checkBox102";
            this.checkBox102.Size = new System.Drawing.Size(56, 20);
            this.checkBox102.TabIndex = 7;
            this.checkBox102.Tag = "VC_U2_MAX";
            this.checkBox102.Text = "max";
            // 
            // checkBox103
            // 
            this.checkBox103.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox103.Location = new System.Drawing.Point(40, 35);
            this.checkBox103.Name = "checkBox103";
            this.checkBox103.Size = new System.Drawing.Size(56, 20);
            this.checkBox103.TabIndex = 6;
            this.checkBox103.Tag = "VC_U2_MIN";
            this.checkBox103.Text = "min";
            // 
            // checkBox104
            // 
            this.checkBox104.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox104.Location = new System.Drawing.Point(40, 12);
            this.checkBox104.Name = "checkBox104";
            this.checkBox104.Size = new System.Drawing.Size(56, 20);
            this.checkBox104.TabIndex = 5;
            this.checkBox104.Tag = "VC_U2_AVG";
            this.checkBox104.Text = "avg";
            // 
            // vcU2Button
            // 
            this.vcU2Button.BackColor = System.Drawing.Color.Green;
            this.vcU2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcU2Button.Location = new System.Drawing.Point(8, 16);
            this.vcU2Button.Name = "vcU2Button";
            this.vcU2Button.Size = new System.Drawing.Size(16, 16);
            this.vcU2Button.TabIndex = 4;
            this.vcU2Button.Tag = "VC_U2_COLOR";
            this.vcU2Button.UseVisualStyleBackColor = false;
            this.vcU2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.checkBox105);
            this.groupBox14.Controls.Add(this.checkBox106);
            this.groupBox14.Controls.Add(this.checkBox107);
            this.groupBox14.Controls.Add(this.vcI2Button);
            this.groupBox14.Location = new System.Drawing.Point(158, 88);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(104, 80);
            this.groupBox14.TabIndex = 16;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "I2";
            // 
            // checkBox105
            // 
            this.checkBox105.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox105.Location = new System.Drawing.Point(40, 58);
            this.checkBox105.Name = "checkBox105";
            this.checkBox105.Size = new System.Drawing.Size(56, 20);
            this.checkBox105.TabIndex = 7;
            this.checkBox105.Tag = "VC_I2_MAX";
            this.checkBox105.Text = "max";
            // 
            // checkBox106
            // 
            this.checkBox106.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox106.Location = new System.Drawing.Point(40, 36);
            this.checkBox106.Name = "checkBox106";
            this.checkBox106.Size = new System.Drawing.Size(56, 20);
            this.checkBox106.TabIndex = 6;
            this.checkBox106.Tag = "VC_I2_MIN";
            this.checkBox106.Text = "min";
            // 
            // checkBox107
            // 
            this.checkBox107.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox107.Location = new System.Drawing.Point(40, 12);
            this.checkBox107.Name = "checkBox107";
            this.checkBox107.Size = new System.Drawing.Size(56, 20);
            this.checkBox107.TabIndex = 5;
            this.checkBox107.Tag = "VC_I2_AVG";
            this.checkBox107.Text = "avg";
            // 
            // vcI2Button
            // 
            this.vcI2Button.BackColor = System.Drawing.Color.Lime;
            this.vcI2Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.vcI2Button.Location = new System.Drawing.Point(8, 16);
            this.vcI2Button.Name = "vcI2Button";
            this.vcI2Button.Size = new System.Drawing.Size(16, 16);
            this.vcI2Button.TabIndex = 4;
            this.vcI2Button.Tag = "VC_I2_COLOR";
            this.vcI2Button.UseVisualStyleBackColor = false;
            this.vcI2Button.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // GITabPage
            // 
            this.GITabPage.Controls.Add(this.groupBox18);
            this.GITabPage.Location = new System.Drawing.Point(4, 40);
            this.GITabPage.Name = "GITabPage";
            this.GITabPage.Size = new System.Drawing.Size(337, 372);
            this.GITabPage.TabIndex = 8;
            this.GITabPage.Text = "General inp.";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.GI_mean3);
            this.groupBox18.Controls.Add(this.GI_mean4);
            this.groupBox18.Controls.Add(this.GI_2_COLOR);
            this.groupBox18.Controls.Add(this.GI_3_COLOR);
            this.groupBox18.Controls.Add(this.GI_mean2);
            this.groupBox18.Controls.Add(this.GI_1_COLOR);
            this.groupBox18.Controls.Add(this.GI_mean1);
            this.groupBox18.Controls.Add(this.GI_4_COLOR);
            this.groupBox18.Location = new System.Drawing.Point(81, 25);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(114, 121);
            this.groupBox18.TabIndex = 7;
            this.groupBox18.TabStop = false;
            // 
            // GI_mean3
            // 
            this.GI_mean3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_mean3.Location = new System.Drawing.Point(40, 62);
            this.GI_mean3.Name = "GI_mean3";
            this.GI_mean3.Size = new System.Drawing.Size(64, 24);
            this.GI_mean3.TabIndex = 0;
            this.GI_mean3.Tag = "GI_mean3";
            this.GI_mean3.Text = "Input 3";
            // 
            // GI_mean4
            // 
            this.GI_mean4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_mean4.Location = new System.Drawing.Point(40, 86);
            this.GI_mean4.Name = "GI_mean4";
            this.GI_mean4.Size = new System.Drawing.Size(69, 24);
            this.GI_mean4.TabIndex = 0;
            this.GI_mean4.Tag = "GI_mean4";
            this.GI_mean4.Text = "Input 4";
            // 
            // GI_2_COLOR
            // 
            this.GI_2_COLOR.BackColor = System.Drawing.Color.Lime;
            this.GI_2_COLOR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_2_COLOR.Location = new System.Drawing.Point(9, 41);
            this.GI_2_COLOR.Name = "GI_2_COLOR";
            this.GI_2_COLOR.Size = new System.Drawing.Size(16, 16);
            this.GI_2_COLOR.TabIndex = 5;
            this.GI_2_COLOR.Tag = "GI_2_COLOR";
            this.GI_2_COLOR.UseVisualStyleBackColor = false;
            this.GI_2_COLOR.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // GI_3_COLOR
            // 
            this.GI_3_COLOR.BackColor = System.Drawing.Color.Blue;
            this.GI_3_COLOR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_3_COLOR.Location = new System.Drawing.Point(9, 65);
            this.GI_3_COLOR.Name = "GI_3_COLOR";
            this.GI_3_COLOR.Size = new System.Drawing.Size(16, 16);
            this.GI_3_COLOR.TabIndex = 5;
            this.GI_3_COLOR.Tag = "GI_3_COLOR";
            this.GI_3_COLOR.UseVisualStyleBackColor = false;
            this.GI_3_COLOR.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // GI_mean2
            // 
            this.GI_mean2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_mean2.Location = new System.Drawing.Point(40, 38);
            this.GI_mean2.Name = "GI_mean2";
            this.GI_mean2.Size = new System.Drawing.Size(69, 24);
            this.GI_mean2.TabIndex = 0;
            this.GI_mean2.Tag = "GI_mean2";
            this.GI_mean2.Text = "Input 2";
            // 
            // GI_1_COLOR
            // 
            this.GI_1_COLOR.BackColor = System.Drawing.Color.Red;
            this.GI_1_COLOR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_1_COLOR.Location = new System.Drawing.Point(9, 17);
            this.GI_1_COLOR.Name = "GI_1_COLOR";
            this.GI_1_COLOR.Size = new System.Drawing.Size(16, 16);
            this.GI_1_COLOR.TabIndex = 5;
            this.GI_1_COLOR.Tag = "GI_1_COLOR";
            this.GI_1_COLOR.UseVisualStyleBackColor = false;
            this.GI_1_COLOR.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // GI_mean1
            // 
            this.GI_mean1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_mean1.Location = new System.Drawing.Point(40, 14);
            this.GI_mean1.Name = "GI_mean1";
            this.GI_mean1.Size = new System.Drawing.Size(69, 24);
            this.GI_mean1.TabIndex = 0;
            this.GI_mean1.Tag = "GI_mean1";
            this.GI_mean1.Text = "Input 1";
            // 
            // GI_4_COLOR
            // 
            this.GI_4_COLOR.BackColor = System.Drawing.Color.Goldenrod;
            this.GI_4_COLOR.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.GI_4_COLOR.Location = new System.Drawing.Point(9, 89);
            this.GI_4_COLOR.Name = "GI_4_COLOR";
            this.GI_4_COLOR.Size = new System.Drawing.Size(16, 16);
            this.GI_4_COLOR.TabIndex = 6;
            this.GI_4_COLOR.Tag = "GI_4_COLOR";
            this.GI_4_COLOR.UseVisualStyleBackColor = false;
            this.GI_4_COLOR.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // frequencyTabPage
            // 
            this.frequencyTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.frequencyTabPage.Controls.Add(this.groupBox65);
            this.frequencyTabPage.Location = new System.Drawing.Point(4, 40);
            this.frequencyTabPage.Name = "frequencyTabPage";
            this.frequencyTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.frequencyTabPage.Size = new System.Drawing.Size(337, 372);
            this.frequencyTabPage.TabIndex = 9;
            this.frequencyTabPage.Text = "Frequency";
            // 
            // groupBox65
            // 
            this.groupBox65.Controls.Add(this.checkBox32);
            this.groupBox65.Controls.Add(this.button1);
            this.groupBox65.Location = new System.Drawing.Point(44, 20);
            this.groupBox65.Name = "groupBox65";
            this.groupBox65.Size = new System.Drawing.Size(185, 50);
            this.groupBox65.TabIndex = 28;
            this.groupBox65.TabStop = false;
            this.groupBox65.Text = "Frequency avg (Hz)";
            // 
            // checkBox32
            // 
            this.checkBox32.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBox32.Location = new System.Drawing.Point(35, 19);
            this.checkBox32.Name = "checkBox32";
            this.checkBox32.Size = new System.Drawing.Size(56, 16);
            this.checkBox32.TabIndex = 5;
            this.checkBox32.Tag = "FR_U1";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Black;
            this.button1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button1.Location = new System.Drawing.Point(13, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(16, 16);
            this.button1.TabIndex = 4;
            this.button1.Tag = "FR_U1_COLOR";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // tabEnergy
            // 
            this.tabEnergy.Controls.Add(this.btnEnergySummary);
            this.tabEnergy.Controls.Add(this.grpEnergyReactive);
            this.tabEnergy.Controls.Add(this.grpEnergyActive);
            this.tabEnergy.Location = new System.Drawing.Point(4, 40);
            this.tabEnergy.Name = "tabEnergy";
            this.tabEnergy.Padding = new System.Windows.Forms.Padding(3);
            this.tabEnergy.Size = new System.Drawing.Size(337, 372);
            this.tabEnergy.TabIndex = 10;
            this.tabEnergy.Text = "tabEnergy";
            this.tabEnergy.UseVisualStyleBackColor = true;
            // 
            // btnEnergySummary
            // 
            this.btnEnergySummary.Location = new System.Drawing.Point(81, 184);
            this.btnEnergySummary.Name = "btnEnergySummary";
            this.btnEnergySummary.Size = new System.Drawing.Size(164, 23);
            this.btnEnergySummary.TabIndex = 33;
            this.btnEnergySummary.Text = "button6";
            this.btnEnergySummary.UseVisualStyleBackColor = true;
            this.btnEnergySummary.Click += new System.EventHandler(this.btnEnergySummary_Click);
            // 
            // grpEnergyReactive
            // 
            this.grpEnergyReactive.Controls.Add(this.chkReactExp);
            this.grpEnergyReactive.Controls.Add(this.chkReactImp);
            this.grpEnergyReactive.Controls.Add(this.button2);
            this.grpEnergyReactive.Controls.Add(this.button3);
            this.grpEnergyReactive.Location = new System.Drawing.Point(16, 93);
            this.grpEnergyReactive.Name = "grpEnergyReactive";
            this.grpEnergyReactive.Size = new System.Drawing.Size(302, 56);
            this.grpEnergyReactive.TabIndex = 32;
            this.grpEnergyReactive.TabStop = false;
            this.grpEnergyReactive.Text = "Reactive";
            // 
            // chkReactExp
            // 
            this.chkReactExp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkReactExp.Location = new System.Drawing.Point(186, 29);
            this.chkReactExp.Name = "chkReactExp";
            this.chkReactExp.Size = new System.Drawing.Size(110, 16);
            this.chkReactExp.TabIndex = 5;
            this.chkReactExp.Tag = "EN_R_E";
            // 
            // chkReactImp
            // 
            this.chkReactImp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkReactImp.Location = new System.Drawing.Point(46, 29);
            this.chkReactImp.Name = "chkReactImp";
            this.chkReactImp.Size = new System.Drawing.Size(112, 16);
            this.chkReactImp.TabIndex = 5;
            this.chkReactImp.Tag = "EN_R_I";
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.Yellow;
            this.button2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button2.Location = new System.Drawing.Point(164, 28);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(16, 16);
            this.button2.TabIndex = 4;
            this.button2.Tag = "EN_R_E_COLOR";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.Blue;
            this.button3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button3.Location = new System.Drawing.Point(24, 28);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(16, 16);
            this.button3.TabIndex = 4;
            this.button3.Tag = "EN_R_I_COLOR";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // grpEnergyActive
            // 
            this.grpEnergyActive.Controls.Add(this.chkActExp);
            this.grpEnergyActive.Controls.Add(this.chkActImp);
            this.grpEnergyActive.Controls.Add(this.button5);
            this.grpEnergyActive.Controls.Add(this.button4);
            this.grpEnergyActive.Location = new System.Drawing.Point(16, 22);
            this.grpEnergyActive.Name = "grpEnergyActive";
            this.grpEnergyActive.Size = new System.Drawing.Size(302, 56);
            this.grpEnergyActive.TabIndex = 31;
            this.grpEnergyActive.TabStop = false;
            this.grpEnergyActive.Text = "Active";
            // 
            // chkActExp
            // 
            this.chkActExp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkActExp.Location = new System.Drawing.Point(186, 29);
            this.chkActExp.Name = "chkActExp";
            this.chkActExp.Size = new System.Drawing.Size(110, 16);
            this.chkActExp.TabIndex = 5;
            this.chkActExp.Tag = "EN_A_E";
            // 
            // chkActImp
            // 
            this.chkActImp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkActImp.Location = new System.Drawing.Point(46, 29);
            this.chkActImp.Name = "chkActImp";
            this.chkActImp.Size = new System.Drawing.Size(112, 16);
            this.chkActImp.TabIndex = 5;
            this.chkActImp.Tag = "EN_A_I";
            // 
            // button5
            // 
            this.button5.BackColor = System.Drawing.Color.Green;
            this.button5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button5.Location = new System.Drawing.Point(164, 28);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(16, 16);
            this.button5.TabIndex = 4;
            this.button5.Tag = "EN_A_E_COLOR";
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.Red;
            this.button4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.button4.Location = new System.Drawing.Point(24, 28);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(16, 16);
            this.button4.TabIndex = 4;
            this.button4.Tag = "EN_A_I_COLOR";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.colorChange_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{
                                                                                        this.fileToolStripMenuItem, 
                                                                                        this.settingsToolStripMenuItem, this.toolsToolStripMenuItem, this.helpToolStripMenuItem
                                                                                    });
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(975, 24);
            this.menuStrip1.TabIndex = 122;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
                                                                                                           this.saveCommentsToolStripMenuItem, 
                                                                                                           this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // saveCommentsToolStripMenuItem
            // 
            this.saveCommentsToolStripMenuItem.Name = "saveCommentsToolStripMenuItem";
            this.saveCommentsToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.saveCommentsToolStripMenuItem.Text = "Save comments";
            this.saveCommentsToolStripMenuItem.Click += new System.EventHandler(this.saveCommentsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
                                                                                                               this.languageToolStripMenuItem, 
                                                                                                               this.settingsToolStripMenuItem1});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(126, 22);
            this.languageToolStripMenuItem.Text = "Language";
            this.languageToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(126, 22);
            this.settingsToolStripMenuItem1.Text = "Settings";
            this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
                                                                                                           this.generateReportToolStripMenuItem, 
                                                                                                           this.pqdifToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            this.toolsToolStripMenuItem.Visible = false;
            // 
            // generateReportToolStripMenuItem
            // 
            this.generateReportToolStripMenuItem.Name = "generateReportToolStripMenuItem";
            this.generateReportToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.generateReportToolStripMenuItem.Text = "Generate report";
            this.generateReportToolStripMenuItem.Visible = false;
            this.generateReportToolStripMenuItem.Click += new System.EventHandler(this.generateReportToolStripMenuItem_Click);
            // 
            // pqdifToolStripMenuItem
            // 
            this.pqdifToolStripMenuItem.Name = "pqdifToolStripMenuItem";
            this.pqdifToolStripMenuItem.Size = new System.Drawing.Size(156, 22);
            this.pqdifToolStripMenuItem.Text = "pqdif";
            this.pqdifToolStripMenuItem.Visible = false;
            this.pqdifToolStripMenuItem.Click += new System.EventHandler(this.pqdifToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{
                                                                                                           this.installLicenseToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(42, 20);
            this.helpToolStripMenuItem.Text = "help";
            this.helpToolStripMenuItem.Visible = false;
            // 
            // installLicenseToolStripMenuItem
            // 
            this.installLicenseToolStripMenuItem.Name = "installLicenseToolStripMenuItem";
            this.installLicenseToolStripMenuItem.Size = new System.Drawing.Size(144, 22);
            this.installLicenseToolStripMenuItem.Text = "installLicense";
            this.installLicenseToolStripMenuItem.Click += new System.EventHandler(this.installLicenseToolStripMenuItem_Click);
            // 
            // chkAC1Hz
            // 
            this.chkAC1Hz.Enabled = false;
            this.chkAC1Hz.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkAC1Hz.Location = new System.Drawing.Point(19, 116);
            this.chkAC1Hz.Name = "chkAC1Hz";
            this.chkAC1Hz.Size = new System.Drawing.Size(91, 18);
            this.chkAC1Hz.TabIndex = 9;
            this.chkAC1Hz.Tag = "EA_AC1HZ";
            this.chkAC1Hz.Text = "AC 1 Hz";
            this.chkAC1Hz.Visible = false;
            // 
            // MPQViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(975, 668);
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MPQViewer";
            this.Text = "Calrevel PQ Viewer";
            this.Load += new System.EventHandler(this.AnalyzeForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MPQViewer_KeyDown);
            this.Resize += new System.EventHandler(this.AnalyzeForm_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.rightPanel.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.eventAnalTabPage.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox22.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox20.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox21.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.powerTabPage.ResumeLayout(false);
            this.groupBox26.ResumeLayout(false);
            this.groupBox25.ResumeLayout(false);
            this.groupBox24.ResumeLayout(false);
            this.groupBox23.ResumeLayout(false);
            this.flickerTabPage.ResumeLayout(false);
            this.groupBox70.ResumeLayout(false);
            this.groupBox71.ResumeLayout(false);
            this.groupBox72.ResumeLayout(false);
            this.harmonicsTabPage.ResumeLayout(false);
            this.groupBox32.ResumeLayout(false);
            this.groupBox51.ResumeLayout(false);
            this.groupBox53.ResumeLayout(false);
            this.grTHDI3.ResumeLayout(false);
            this.groupBox19.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.groupBox50.ResumeLayout(false);
            this.groupBox17.ResumeLayout(false);
            this.groupBox54.ResumeLayout(false);
            this.unbalanceTabPage.ResumeLayout(false);
            this.groupBox60.ResumeLayout(false);
            this.groupBox61.ResumeLayout(false);
            this.groupBox62.ResumeLayout(false);
            this.groupBox63.ResumeLayout(false);
            this.voltageCurrentTabPage.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.groupBox13.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.GITabPage.ResumeLayout(false);
            this.groupBox18.ResumeLayout(false);
            this.frequencyTabPage.ResumeLayout(false);
            this.groupBox65.ResumeLayout(false);
            this.tabEnergy.ResumeLayout(false);
            this.grpEnergyReactive.ResumeLayout(false);
            this.grpEnergyActive.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
