namespace TeldaVo {
    using System;
    
    
    /// <summary>
    ///Represents the Energy class.
    ///</summary>
    public partial class Energy : System.Windows.Forms.Form {
        
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Energy));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.txtReactExp = new DevExpress.XtraEditors.TextEdit();
            this.txtActiveExp = new DevExpress.XtraEditors.TextEdit();
            this.txtActiveImp = new DevExpress.XtraEditors.TextEdit();
            this.gridControlEnergyVals = new DevExpress.XtraGrid.GridControl();
            this.menuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gridEnergyVals = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.dateEditEnergyVals = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.colActiveImported1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colActiveExported1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReactiveImported1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReactiveExported1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.txtReactive = new DevExpress.XtraEditors.TextEdit();
            this.cmbPeriod = new DevExpress.XtraEditors.ComboBoxEdit();
            this.memoEdit1 = new DevExpress.XtraEditors.MemoEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcGrid = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcgEnergyResult = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lcActiveImp = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcReactive = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcActiveExp = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcReactExp = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcPeriod = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.energyPerTimeSpanViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtReactExp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveExp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveImp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEnergyVals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridEnergyVals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnergyVals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnergyVals.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReactive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPeriod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgEnergyResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcActiveImp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcReactive)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcActiveExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcReactExp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.energyPerTimeSpanViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.txtReactExp);
            this.layoutControl1.Controls.Add(this.txtActiveExp);
            this.layoutControl1.Controls.Add(this.txtActiveImp);
            this.layoutControl1.Controls.Add(this.gridControlEnergyVals);
            this.layoutControl1.Controls.Add(this.txtReactive);
            this.layoutControl1.Controls.Add(this.cmbPeriod);
            this.layoutControl1.Controls.Add(this.memoEdit1);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(700, 228, 250, 350);
            this.layoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            // 
            // txtReactExp
            // 
            resources.ApplyResources(this.txtReactExp, "txtReactExp");
            this.txtReactExp.Name = "txtReactExp";
            this.txtReactExp.Properties.DisplayFormat.FormatString = "Wh";
            this.txtReactExp.Properties.ReadOnly = true;
            this.txtReactExp.StyleController = this.layoutControl1;
            // 
            // txtActiveExp
            // 
            resources.ApplyResources(this.txtActiveExp, "txtActiveExp");
            this.txtActiveExp.Name = "txtActiveExp";
            this.txtActiveExp.Properties.DisplayFormat.FormatString = "Wh";
            this.txtActiveExp.Properties.ReadOnly = true;
            this.txtActiveExp.StyleController = this.layoutControl1;
            // 
            // txtActiveImp
            // 
            resources.ApplyResources(this.txtActiveImp, "txtActiveImp");
            this.txtActiveImp.Name = "txtActiveImp";
            this.txtActiveImp.Properties.DisplayFormat.FormatString = "Wh";
            this.txtActiveImp.Properties.ReadOnly = true;
            this.txtActiveImp.StyleController = this.layoutControl1;
            // 
            // gridControlEnergyVals
            // 
            this.gridControlEnergyVals.ContextMenuStrip = this.menuGrid;
            this.gridControlEnergyVals.DataSource = this.energyPerTimeSpanViewBindingSource;
            resources.ApplyResources(this.gridControlEnergyVals, "gridControlEnergyVals");
            this.gridControlEnergyVals.MainView = this.gridEnergyVals;
            this.gridControlEnergyVals.Name = "gridControlEnergyVals";
            this.gridControlEnergyVals.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.dateEditEnergyVals});
            this.gridControlEnergyVals.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridEnergyVals});
            // 
            // menuGrid
            // 
            this.menuGrid.Name = "menuGrid";
            resources.ApplyResources(this.menuGrid, "menuGrid");
            // 
            // gridEnergyVals
            // 
            this.gridEnergyVals.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTo,
            this.colActiveImported1,
            this.colActiveExported1,
            this.colReactiveImported1,
            this.colReactiveExported1});
            this.gridEnergyVals.GridControl = this.gridControlEnergyVals;
            this.gridEnergyVals.Name = "gridEnergyVals";
            this.gridEnergyVals.OptionsSelection.MultiSelect = true;
            this.gridEnergyVals.OptionsView.ShowGroupPanel = false;
            // 
            // colTo
            // 
            this.colTo.ColumnEdit = this.dateEditEnergyVals;
            this.colTo.DisplayFormat.FormatString = "d";
            this.colTo.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colTo.FieldName = "To";
            this.colTo.Name = "colTo";
            this.colTo.OptionsColumn.AllowEdit = false;
            this.colTo.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colTo, "colTo");
            // 
            // dateEditEnergyVals
            // 
            resources.ApplyResources(this.dateEditEnergyVals, "dateEditEnergyVals");
            this.dateEditEnergyVals.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("dateEditEnergyVals.Buttons"))))});
            this.dateEditEnergyVals.Name = "dateEditEnergyVals";
            this.dateEditEnergyVals.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // colActiveImported1
            // 
            this.colActiveImported1.FieldName = "ActiveImported";
            this.colActiveImported1.Name = "colActiveImported1";
            this.colActiveImported1.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colActiveImported1, "colActiveImported1");
            // 
            // colActiveExported1
            // 
            this.colActiveExported1.FieldName = "ActiveExported";
            this.colActiveExported1.Name = "colActiveExported1";
            this.colActiveExported1.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colActiveExported1, "colActiveExported1");
            // 
            // colReactiveImported1
            // 
            this.colReactiveImported1.FieldName = "ReactiveImported";
            this.colReactiveImported1.Name = "colReactiveImported1";
            this.colReactiveImported1.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colReactiveImported1, "colReactiveImported1");
            // 
            // colReactiveExported1
            // 
            this.colReactiveExported1.FieldName = "ReactiveExported";
            this.colReactiveExported1.Name = "colReactiveExported1";
            this.colReactiveExported1.OptionsColumn.ReadOnly = true;
            resources.ApplyResources(this.colReactiveExported1, "colReactiveExported1");
            // 
            // txtReactive
            // 
            resources.ApplyResources(this.txtReactive, "txtReactive");
            this.txtReactive.Name = "txtReactive";
            this.txtReactive.Properties.DisplayFormat.FormatString = "VArh";
            this.txtReactive.Properties.ReadOnly = true;
            this.txtReactive.StyleController = this.layoutControl1;
            // 
            // cmbPeriod
            // 
            resources.ApplyResources(this.cmbPeriod, "cmbPeriod");
            this.cmbPeriod.Name = "cmbPeriod";
            this.cmbPeriod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cmbPeriod.Properties.Buttons"))))});
            this.cmbPeriod.StyleController = this.layoutControl1;
            // 
            // memoEdit1
            // 
            resources.ApplyResources(this.memoEdit1, "memoEdit1");
            this.memoEdit1.Name = "memoEdit1";
            this.memoEdit1.Properties.ReadOnly = true;
            this.memoEdit1.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.memoEdit1.StyleController = this.layoutControl1;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.AppearanceItemCaption.Options.UseTextOptions = true;
            this.layoutControlGroup1.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcGrid,
            this.lcgEnergyResult,
            this.emptySpaceItem2,
            this.layoutControlItem1,
            this.lcPeriod,
            this.emptySpaceItem3});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(757, 542);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // lcGrid
            // 
            this.lcGrid.Control = this.gridControlEnergyVals;
            resources.ApplyResources(this.lcGrid, "lcGrid");
            this.lcGrid.Location = new System.Drawing.Point(166, 0);
            this.lcGrid.Name = "lcGrid";
            this.lcGrid.Size = new System.Drawing.Size(571, 439);
            this.lcGrid.TextLocation = DevExpress.Utils.Locations.Top;
            this.lcGrid.TextSize = new System.Drawing.Size(0, 0);
            this.lcGrid.TextToControlDistance = 0;
            this.lcGrid.TextVisible = false;
            // 
            // lcgEnergyResult
            // 
            resources.ApplyResources(this.lcgEnergyResult, "lcgEnergyResult");
            this.lcgEnergyResult.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lcActiveImp,
            this.lcReactive,
            this.lcActiveExp,
            this.lcReactExp});
            this.lcgEnergyResult.Location = new System.Drawing.Point(0, 439);
            this.lcgEnergyResult.Name = "lcgEnergyResult";
            this.lcgEnergyResult.Size = new System.Drawing.Size(737, 83);
            // 
            // lcActiveImp
            // 
            this.lcActiveImp.Control = this.txtActiveImp;
            resources.ApplyResources(this.lcActiveImp, "lcActiveImp");
            this.lcActiveImp.Location = new System.Drawing.Point(0, 0);
            this.lcActiveImp.MaxSize = new System.Drawing.Size(0, 24);
            this.lcActiveImp.MinSize = new System.Drawing.Size(151, 24);
            this.lcActiveImp.Name = "lcActiveImp";
            this.lcActiveImp.Size = new System.Drawing.Size(184, 40);
            this.lcActiveImp.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.lcActiveImp.TextLocation = DevExpress.Utils.Locations.Top;
            this.lcActiveImp.TextSize = new System.Drawing.Size(55, 13);
            // 
            // lcReactive
            // 
            this.lcReactive.Control = this.txtReactive;
            resources.ApplyResources(this.lcReactive, "lcReactive");
            this.lcReactive.Location = new System.Drawing.Point(354, 0);
            this.lcReactive.Name = "lcReactive";
            this.lcReactive.Size = new System.Drawing.Size(175, 40);
            this.lcReactive.TextLocation = DevExpress.Utils.Locations.Top;
            this.lcReactive.TextSize = new System.Drawing.Size(55, 13);
            // 
            // lcActiveExp
            // 
            this.lcActiveExp.Control = this.txtActiveExp;
            resources.ApplyResources(this.lcActiveExp, "lcActiveExp");
            this.lcActiveExp.Location = new System.Drawing.Point(184, 0);
            this.lcActiveExp.Name = "lcActiveExp";
            this.lcActiveExp.Size = new System.Drawing.Size(170, 40);
            this.lcActiveExp.TextLocation = DevExpress.Utils.Locations.Top;
            this.lcActiveExp.TextSize = new System.Drawing.Size(55, 13);
            // 
            // lcReactExp
            // 
            this.lcReactExp.Control = this.txtReactExp;
            resources.ApplyResources(this.lcReactExp, "lcReactExp");
            this.lcReactExp.Location = new System.Drawing.Point(529, 0);
            this.lcReactExp.Name = "lcReactExp";
            this.lcReactExp.Size = new System.Drawing.Size(184, 40);
            this.lcReactExp.TextLocation = DevExpress.Utils.Locations.Top;
            this.lcReactExp.TextSize = new System.Drawing.Size(55, 13);
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem2, "emptySpaceItem2");
            this.emptySpaceItem2.Location = new System.Drawing.Point(0, 35);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(166, 57);
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.memoEdit1;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 92);
            this.layoutControlItem1.MaxSize = new System.Drawing.Size(220, 0);
            this.layoutControlItem1.MinSize = new System.Drawing.Size(20, 50);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            this.layoutControlItem1.Size = new System.Drawing.Size(166, 347);
            this.layoutControlItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // lcPeriod
            // 
            this.lcPeriod.AppearanceItemCaption.Options.UseTextOptions = true;
            this.lcPeriod.AppearanceItemCaption.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lcPeriod.Control = this.cmbPeriod;
            resources.ApplyResources(this.lcPeriod, "lcPeriod");
            this.lcPeriod.Location = new System.Drawing.Point(0, 0);
            this.lcPeriod.Name = "lcPeriod";
            this.lcPeriod.Size = new System.Drawing.Size(166, 24);
            this.lcPeriod.TextSize = new System.Drawing.Size(55, 13);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            resources.ApplyResources(this.emptySpaceItem3, "emptySpaceItem3");
            this.emptySpaceItem3.Location = new System.Drawing.Point(0, 24);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(166, 11);
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.ImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("printableComponentLink1.ImageCollection.ImageStream")));
            this.printableComponentLink1.Margins = new System.Drawing.Printing.Margins(80, 80, 60, 80);
            this.printableComponentLink1.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.printableComponentLink1.PrintingSystem = this.printingSystem1;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // energyPerTimeSpanViewBindingSource
            // 
            this.energyPerTimeSpanViewBindingSource.DataSource = typeof(TeldaVo.ViewObjects.EnergyPerTimeSpanView);
            // 
            // Energy
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Energy";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtReactExp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveExp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtActiveImp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlEnergyVals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridEnergyVals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnergyVals.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEditEnergyVals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReactive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPeriod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgEnergyResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcActiveImp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcReactive)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcActiveExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcReactExp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.energyPerTimeSpanViewBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.TextEdit txtReactExp;
        private DevExpress.XtraEditors.TextEdit txtActiveExp;
        private DevExpress.XtraEditors.TextEdit txtActiveImp;
        private DevExpress.XtraGrid.GridControl gridControlEnergyVals;
        private DevExpress.XtraGrid.Views.Grid.GridView gridEnergyVals;
        private DevExpress.XtraGrid.Columns.GridColumn colTo;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit dateEditEnergyVals;
        private DevExpress.XtraGrid.Columns.GridColumn colActiveImported1;
        private DevExpress.XtraGrid.Columns.GridColumn colActiveExported1;
        private DevExpress.XtraGrid.Columns.GridColumn colReactiveImported1;
        private DevExpress.XtraGrid.Columns.GridColumn colReactiveExported1;
        private DevExpress.XtraEditors.TextEdit txtReactive;
        private DevExpress.XtraEditors.ComboBoxEdit cmbPeriod;
        private DevExpress.XtraEditors.MemoEdit memoEdit1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem lcGrid;
        private DevExpress.XtraLayout.LayoutControlGroup lcgEnergyResult;
        private DevExpress.XtraLayout.LayoutControlItem lcActiveImp;
        private DevExpress.XtraLayout.LayoutControlItem lcReactive;
        private DevExpress.XtraLayout.LayoutControlItem lcActiveExp;
        private DevExpress.XtraLayout.LayoutControlItem lcReactExp;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem lcPeriod;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private System.Windows.Forms.ContextMenuStrip menuGrid;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
		private System.Windows.Forms.BindingSource energyPerTimeSpanViewBindingSource;
    }
}
