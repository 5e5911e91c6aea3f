namespace TorviLix.CustomControls
{
    public partial class LtdNavBar
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.PanelControl pnlControlArea;
        private DevExpress.XtraEditors.CheckedComboBoxEdit cmb1;
        private DevExpress.XtraEditors.CheckedComboBoxEdit cmb2;
        private DevExpress.XtraEditors.CheckedComboBoxEdit cmb3;
        private DevExpress.XtraEditors.CheckEdit chkEnabled;
        private DevExpress.XtraEditors.SimpleButton btn1;
        private DevExpress.XtraEditors.CheckEdit chk1;
        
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
            this.pnlControlArea = new DevExpress.XtraEditors.PanelControl();
            this.cmb1 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.cmb2 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.cmb3 = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.chkEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.btn1 = new DevExpress.XtraEditors.SimpleButton();
            this.chk1 = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlControlArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk1.Properties)).BeginInit();
            // 
            // pnlControlArea
            // 
            this.pnlControlArea.Location = new System.Drawing.Point(0, 0);
            this.pnlControlArea.Name = "pnlControlArea";
            this.pnlControlArea.Size = new System.Drawing.Size(200, 100);
            this.pnlControlArea.TabIndex = 0;
            // 
            // cmb1
            // 
            this.cmb1.Location = new System.Drawing.Point(0, 0);
            this.cmb1.Name = "cmb1";
            this.cmb1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb1.Size = new System.Drawing.Size(100, 20);
            this.cmb1.TabIndex = 0;
            // 
            // cmb2
            // 
            this.cmb2.Location = new System.Drawing.Point(0, 0);
            this.cmb2.Name = "cmb2";
            this.cmb2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb2.Size = new System.Drawing.Size(100, 20);
            this.cmb2.TabIndex = 0;
            // 
            // cmb3
            // 
            this.cmb3.Location = new System.Drawing.Point(0, 0);
            this.cmb3.Name = "cmb3";
            this.cmb3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb3.Size = new System.Drawing.Size(100, 20);
            this.cmb3.TabIndex = 0;
            // 
            // chkEnabled
            // 
            this.chkEnabled.Location = new System.Drawing.Point(0, 0);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Properties.Caption = "checkEdit1";
            this.chkEnabled.Size = new System.Drawing.Size(75, 19);
            this.chkEnabled.TabIndex = 0;
            // 
            // btn1
            // 
            this.btn1.Location = new System.Drawing.Point(0, 0);
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(75, 23);
            this.btn1.TabIndex = 0;
            this.btn1.Text = "simpleButton1";
            // 
            // chk1
            // 
            this.chk1.Location = new System.Drawing.Point(0, 0);
            this.chk1.Name = "chk1";
            this.chk1.Properties.Caption = "checkEdit1";
            this.chk1.Size = new System.Drawing.Size(75, 19);
            this.chk1.TabIndex = 0;
            ((System.ComponentModel.ISupportInitialize)(this.pnlControlArea)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk1.Properties)).EndInit();

        }
    }
}
