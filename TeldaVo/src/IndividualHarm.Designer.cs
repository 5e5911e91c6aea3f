namespace TeldaVo
{
    partial class IndividualHarm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndividualHarm));
            this.pTable = new System.Windows.Forms.Panel();
            this.btnUncheckAll = new System.Windows.Forms.Button();
            this.btnUncheckI = new System.Windows.Forms.Button();
            this.btnUncheckU = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtMaxEven = new System.Windows.Forms.TextBox();
            this.txtMaxOdd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCheckEven = new System.Windows.Forms.Button();
            this.btnCheckOdd = new System.Windows.Forms.Button();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.txtMax_All = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chekShowU = new System.Windows.Forms.CheckBox();
            this.chkShowI = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pTable
            // 
            this.pTable.AutoScroll = true;
            this.pTable.AutoSize = true;
            this.pTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pTable.Location = new System.Drawing.Point(19, 100);
            this.pTable.Name = "pTable";
            this.pTable.Size = new System.Drawing.Size(454, 568);
            this.pTable.TabIndex = 0;
            // 
            // btnUncheckAll
            // 
            this.btnUncheckAll.Location = new System.Drawing.Point(341, 9);
            this.btnUncheckAll.Name = "btnUncheckAll";
            this.btnUncheckAll.Size = new System.Drawing.Size(132, 23);
            this.btnUncheckAll.TabIndex = 1;
            this.btnUncheckAll.Text = "Uncheck all";
            this.btnUncheckAll.UseVisualStyleBackColor = true;
            this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
            // 
            // btnUncheckI
            // 
            this.btnUncheckI.Location = new System.Drawing.Point(476, 65);
            this.btnUncheckI.Name = "btnUncheckI";
            this.btnUncheckI.Size = new System.Drawing.Size(13, 23);
            this.btnUncheckI.TabIndex = 2;
            this.btnUncheckI.Text = "I";
            this.btnUncheckI.UseVisualStyleBackColor = true;
            this.btnUncheckI.Visible = false;
            this.btnUncheckI.Click += new System.EventHandler(this.btnUncheckI_Click);
            // 
            // btnUncheckU
            // 
            this.btnUncheckU.Location = new System.Drawing.Point(458, 65);
            this.btnUncheckU.Name = "btnUncheckU";
            this.btnUncheckU.Size = new System.Drawing.Size(12, 23);
            this.btnUncheckU.TabIndex = 3;
            this.btnUncheckU.Text = "U";
            this.btnUncheckU.UseVisualStyleBackColor = true;
            this.btnUncheckU.Visible = false;
            this.btnUncheckU.Click += new System.EventHandler(this.btnUncheckU_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(141, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "2, 4, ..., ";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(437, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Uncheck:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            // 
            // txtMaxEven
            // 
            this.txtMaxEven.Location = new System.Drawing.Point(183, 11);
            this.txtMaxEven.Name = "txtMaxEven";
            this.txtMaxEven.Size = new System.Drawing.Size(24, 20);
            this.txtMaxEven.TabIndex = 6;
            this.txtMaxEven.Text = "10";
            this.txtMaxEven.TextChanged += new System.EventHandler(this.txtMaxEven_TextChanged);
            // 
            // txtMaxOdd
            // 
            this.txtMaxOdd.Location = new System.Drawing.Point(183, 40);
            this.txtMaxOdd.Name = "txtMaxOdd";
            this.txtMaxOdd.Size = new System.Drawing.Size(24, 20);
            this.txtMaxOdd.TabIndex = 8;
            this.txtMaxOdd.Text = "11";
            this.txtMaxOdd.TextChanged += new System.EventHandler(this.txtMaxOdd_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(141, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "3, 5, ..., ";
            // 
            // btnCheckEven
            // 
            this.btnCheckEven.Location = new System.Drawing.Point(22, 9);
            this.btnCheckEven.Name = "btnCheckEven";
            this.btnCheckEven.Size = new System.Drawing.Size(113, 23);
            this.btnCheckEven.TabIndex = 9;
            this.btnCheckEven.Text = "button4";
            this.btnCheckEven.UseVisualStyleBackColor = true;
            this.btnCheckEven.Click += new System.EventHandler(this.btnCheckEven_Click);
            // 
            // btnCheckOdd
            // 
            this.btnCheckOdd.Location = new System.Drawing.Point(22, 38);
            this.btnCheckOdd.Name = "btnCheckOdd";
            this.btnCheckOdd.Size = new System.Drawing.Size(113, 23);
            this.btnCheckOdd.TabIndex = 10;
            this.btnCheckOdd.Text = "button5";
            this.btnCheckOdd.UseVisualStyleBackColor = true;
            this.btnCheckOdd.Click += new System.EventHandler(this.btnCheckOdd_Click);
            // 
            // btnCheckAll
            // 
            this.btnCheckAll.Location = new System.Drawing.Point(22, 67);
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Size = new System.Drawing.Size(113, 23);
            this.btnCheckAll.TabIndex = 13;
            this.btnCheckAll.Text = "button5";
            this.btnCheckAll.UseVisualStyleBackColor = true;
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            // 
            // txtMax_All
            // 
            this.txtMax_All.Location = new System.Drawing.Point(183, 69);
            this.txtMax_All.Name = "txtMax_All";
            this.txtMax_All.Size = new System.Drawing.Size(24, 20);
            this.txtMax_All.TabIndex = 12;
            this.txtMax_All.Text = "10";
            this.txtMax_All.TextChanged += new System.EventHandler(this.txtMax_All_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(141, 72);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "2, 3, ..., ";
            // 
            // chekShowU
            // 
            this.chekShowU.AutoSize = true;
            this.chekShowU.Checked = true;
            this.chekShowU.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chekShowU.Location = new System.Drawing.Point(224, 13);
            this.chekShowU.Name = "chekShowU";
            this.chekShowU.Size = new System.Drawing.Size(34, 17);
            this.chekShowU.TabIndex = 14;
            this.chekShowU.Text = "U";
            this.chekShowU.UseVisualStyleBackColor = true;
            this.chekShowU.CheckedChanged += new System.EventHandler(this.chekShowU_CheckedChanged);
            // 
            // chkShowI
            // 
            this.chkShowI.AutoSize = true;
            this.chkShowI.Checked = true;
            this.chkShowI.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowI.Location = new System.Drawing.Point(224, 34);
            this.chkShowI.Name = "chkShowI";
            this.chkShowI.Size = new System.Drawing.Size(29, 17);
            this.chkShowI.TabIndex = 15;
            this.chkShowI.Text = "I";
            this.chkShowI.UseVisualStyleBackColor = true;
            this.chkShowI.CheckedChanged += new System.EventHandler(this.chkShowI_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(392, 67);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(81, 23);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "button5";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // IndividualHarm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 687);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.chkShowI);
            this.Controls.Add(this.chekShowU);
            this.Controls.Add(this.btnUncheckAll);
            this.Controls.Add(this.btnCheckAll);
            this.Controls.Add(this.txtMax_All);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnCheckOdd);
            this.Controls.Add(this.btnCheckEven);
            this.Controls.Add(this.txtMaxOdd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtMaxEven);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnUncheckU);
            this.Controls.Add(this.btnUncheckI);
            this.Controls.Add(this.pTable);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(500, 1500);
            this.MinimumSize = new System.Drawing.Size(500, 150);
            this.Name = "IndividualHarm";
            this.Padding = new System.Windows.Forms.Padding(19, 100, 19, 19);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "IndividualHarm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pTable;
        private System.Windows.Forms.Button btnUncheckAll;
        private System.Windows.Forms.Button btnUncheckI;
        private System.Windows.Forms.Button btnUncheckU;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtMaxEven;
        private System.Windows.Forms.TextBox txtMaxOdd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCheckEven;
        private System.Windows.Forms.Button btnCheckOdd;
        private System.Windows.Forms.Button btnCheckAll;
        private System.Windows.Forms.TextBox txtMax_All;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chekShowU;
        private System.Windows.Forms.CheckBox chkShowI;
        private System.Windows.Forms.Button btnClose;
    }
}
