/*
 * Shows the reports stored in the loaded measurement file as a grouped, read-only DevExpress grid
 * window. ReBind builds ReportHeaderAndData rows from the events in AnalyzeControler.Mpq into a
 * binding source that the grid is bound to. Three unbound columns are filled per row on demand: a
 * picture, a button text, and a Boolean that marks the newest reports. The grid is grouped on that
 * Boolean, and custom-draw handlers relabel the groups, blank that column's header and copy the
 * button text onto each row's button. Clicking a row's button calls
 * AnalyzeControler.GenerateRtfReport for the focused row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZalraNo.Utils;
using ZalraNo;
using ZalraNo.Model.Event;
using TeldaVo.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using System.Drawing.Drawing2D;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors;

namespace TeldaVo
{
  public class ReportLogGrid : Form
  {
    /// <summary>
    /// Holds the binding source and context menu that are created with it, so both are released
    /// when Dispose runs with disposing set.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStripMenuItem filterToolStripMenuItem;
    private System.Windows.Forms.Panel panelContainer;
    private DevExpress.XtraGrid.GridControl gridControl1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraGrid.Columns.GridColumn colDisplayLocation;
    private DevExpress.XtraGrid.Columns.GridColumn colEventHeader;
    private DevExpress.XtraGrid.Columns.GridColumn colFrequency;
    private DevExpress.XtraGrid.Columns.GridColumn colIndividualHarmonics;
    private DevExpress.XtraGrid.Columns.GridColumn colIsComplete7Days;
    private DevExpress.XtraGrid.Columns.GridColumn colLocationName;
    private DevExpress.XtraGrid.Columns.GridColumn colMeter;
    private DevExpress.XtraGrid.Columns.GridColumn colNorm;
    private DevExpress.XtraGrid.Columns.GridColumn colPlt;
    private DevExpress.XtraGrid.Columns.GridColumn colPst;
    private DevExpress.XtraGrid.Columns.GridColumn colReportData;
    private DevExpress.XtraGrid.Columns.GridColumn colReportEnd;
    private DevExpress.XtraGrid.Columns.GridColumn colReportStart;
    private DevExpress.XtraGrid.Columns.GridColumn colResult;
    private DevExpress.XtraGrid.Columns.GridColumn colTHD;
    private DevExpress.XtraGrid.Columns.GridColumn colTime;
    private DevExpress.XtraGrid.Columns.GridColumn colType;
    private DevExpress.XtraGrid.Columns.GridColumn colUnbalance;
    private DevExpress.XtraGrid.Columns.GridColumn colVoltageVariations;
    private DevExpress.XtraGrid.Columns.GridColumn colReportButton;
    private DevExpress.XtraGrid.Columns.GridColumn colPic;
    private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
    private System.Windows.Forms.BindingSource reportListBindingSource;
    private System.Windows.Forms.ContextMenuStrip contextMenuEventLog;
    private System.Windows.Forms.ToolStripMenuItem filterToolStripMenuItem1;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
    private DevExpress.XtraGrid.Columns.GridColumn colLatestReport;
    private MPQViewer mainForm;

    /// <summary>
    /// Only the components container is disposed here; the panel and grid are disposed by the base
    /// Form through its Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.filterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.panelContainer = new System.Windows.Forms.Panel();
      this.gridControl1 = new DevExpress.XtraGrid.GridControl();
      this.reportListBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colDisplayLocation = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colEventHeader = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colFrequency = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colIndividualHarmonics = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colIsComplete7Days = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colLocationName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colMeter = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colNorm = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colPlt = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colPst = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colReportData = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colReportEnd = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colReportStart = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colResult = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colTHD = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colUnbalance = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colVoltageVariations = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colReportButton = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
      this.colPic = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
      this.colLatestReport = new DevExpress.XtraGrid.Columns.GridColumn();
      this.contextMenuEventLog = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.filterToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.panelContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.reportListBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
      this.contextMenuEventLog.SuspendLayout();
      this.SuspendLayout();
      // 
      // filterToolStripMenuItem
      // 
      this.filterToolStripMenuItem.Name = "filterToolStripMenuItem";
      this.filterToolStripMenuItem.Size = new System.Drawing.Size(98, 22);
      this.filterToolStripMenuItem.Text = "filter";
      // 
      // panelContainer
      // 
      this.panelContainer.Controls.Add(this.gridControl1);
      this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelContainer.Location = new System.Drawing.Point(10, 10);
      this.panelContainer.Name = "panelContainer";
      this.panelContainer.Size = new System.Drawing.Size(1048, 528);
      this.panelContainer.TabIndex = 3;
      // 
      // gridControl1
      // 
      this.gridControl1.DataSource = this.reportListBindingSource;
      this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridControl1.Location = new System.Drawing.Point(0, 0);
      this.gridControl1.MainView = this.gridView1;
      this.gridControl1.Name = "gridControl1";
      this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemPictureEdit1,
            this.repositoryItemButtonEdit1});
      this.gridControl1.Size = new System.Drawing.Size(1048, 528);
      this.gridControl1.TabIndex = 2;
      this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
      // 
      // reportListBindingSource
      // 
      this.reportListBindingSource.DataSource = new ZalraNo.Model.Event.ReportList();
      // 
      // gridView1
      // 
      this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colDisplayLocation,
            this.colEventHeader,
            this.colFrequency,
            this.colIndividualHarmonics,
            this.colIsComplete7Days,
            this.colLocationName,
            this.colMeter,
            this.colNorm,
            this.colPlt,
            this.colPst,
            this.colReportData,
            this.colReportEnd,
            this.colReportStart,
            this.colResult,
            this.colTHD,
            this.colTime,
            this.colType,
            this.colUnbalance,
            this.colVoltageVariations,
            this.colReportButton,
            this.colPic,
            this.colLatestReport});
      this.gridView1.CustomizationFormBounds = new System.Drawing.Rectangle(892, 526, 216, 178);
      this.gridView1.GridControl = this.gridControl1;
      this.gridView1.GroupCount = 1;
      this.gridView1.Name = "gridView1";
      this.gridView1.OptionsBehavior.Editable = false;
      this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridView1.OptionsView.ShowIndicator = false;
      this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colLatestReport, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDisplayLocation, DevExpress.Data.ColumnSortOrder.Descending)});
      // 
      // colDisplayLocation
      // 
      this.colDisplayLocation.FieldName = "DisplayLocation";
      this.colDisplayLocation.Name = "colDisplayLocation";
      this.colDisplayLocation.OptionsColumn.ReadOnly = true;
      this.colDisplayLocation.Width = 80;
      // 
      // colEventHeader
      // 
      this.colEventHeader.FieldName = "EventHeader";
      this.colEventHeader.Name = "colEventHeader";
      this.colEventHeader.OptionsColumn.ReadOnly = true;
      this.colEventHeader.Width = 59;
      // 
      // colFrequency
      // 
      this.colFrequency.FieldName = "Frequency";
      this.colFrequency.Name = "colFrequency";
      this.colFrequency.OptionsColumn.ReadOnly = true;
      this.colFrequency.Visible = true;
      this.colFrequency.VisibleIndex = 3;
      this.colFrequency.Width = 88;
      // 
      // colIndividualHarmonics
      // 
      this.colIndividualHarmonics.FieldName = "IndividualHarmonics";
      this.colIndividualHarmonics.Name = "colIndividualHarmonics";
      this.colIndividualHarmonics.OptionsColumn.ReadOnly = true;
      this.colIndividualHarmonics.Visible = true;
      this.colIndividualHarmonics.VisibleIndex = 7;
      this.colIndividualHarmonics.Width = 88;
      // 
      // colIsComplete7Days
      // 
      this.colIsComplete7Days.FieldName = "IsComplete7Days";
      this.colIsComplete7Days.Name = "colIsComplete7Days";
      this.colIsComplete7Days.OptionsColumn.ReadOnly = true;
      this.colIsComplete7Days.Width = 73;
      // 
      // colLocationName
      // 
      this.colLocationName.FieldName = "LocationName";
      this.colLocationName.Name = "colLocationName";
      this.colLocationName.Width = 47;
      // 
      // colMeter
      // 
      this.colMeter.FieldName = "Meter";
      this.colMeter.Name = "colMeter";
      this.colMeter.Width = 47;
      // 
      // colNorm
      // 
      this.colNorm.FieldName = "Norm";
      this.colNorm.Name = "colNorm";
      this.colNorm.OptionsColumn.ReadOnly = true;
      this.colNorm.Visible = true;
      this.colNorm.VisibleIndex = 2;
      this.colNorm.Width = 86;
      // 
      // colPlt
      // 
      this.colPlt.FieldName = "Plt";
      this.colPlt.Name = "colPlt";
      this.colPlt.OptionsColumn.ReadOnly = true;
      this.colPlt.Visible = true;
      this.colPlt.VisibleIndex = 8;
      this.colPlt.Width = 87;
      // 
      // colPst
      // 
      this.colPst.FieldName = "Pst";
      this.colPst.Name = "colPst";
      this.colPst.OptionsColumn.ReadOnly = true;
      this.colPst.Visible = true;
      this.colPst.VisibleIndex = 9;
      this.colPst.Width = 86;
      // 
      // colReportData
      // 
      this.colReportData.FieldName = "ReportData";
      this.colReportData.Name = "colReportData";
      this.colReportData.OptionsColumn.ReadOnly = true;
      this.colReportData.Width = 47;
      // 
      // colReportEnd
      // 
      this.colReportEnd.FieldName = "ReportEnd";
      this.colReportEnd.Name = "colReportEnd";
      this.colReportEnd.OptionsColumn.ReadOnly = true;
      this.colReportEnd.Width = 47;
      // 
      // colReportStart
      // 
      this.colReportStart.FieldName = "ReportStart";
      this.colReportStart.Name = "colReportStart";
      this.colReportStart.OptionsColumn.ReadOnly = true;
      this.colReportStart.Width = 47;
      // 
      // colResult
      // 
      this.colResult.FieldName = "Result";
      this.colResult.Name = "colResult";
      this.colResult.OptionsColumn.ReadOnly = true;
      this.colResult.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
      this.colResult.Visible = true;
      this.colResult.VisibleIndex = 10;
      this.colResult.Width = 88;
      // 
      // colTHD
      // 
      this.colTHD.FieldName = "THD";
      this.colTHD.Name = "colTHD";
      this.colTHD.OptionsColumn.ReadOnly = true;
      this.colTHD.Visible = true;
      this.colTHD.VisibleIndex = 6;
      this.colTHD.Width = 85;
      // 
      // colTime
      // 
      this.colTime.FieldName = "Time";
      this.colTime.Name = "colTime";
      this.colTime.OptionsColumn.ReadOnly = true;
      this.colTime.Visible = true;
      this.colTime.VisibleIndex = 1;
      this.colTime.Width = 96;
      // 
      // colType
      // 
      this.colType.FieldName = "Type";
      this.colType.Name = "colType";
      this.colType.OptionsColumn.ReadOnly = true;
      this.colType.Width = 47;
      // 
      // colUnbalance
      // 
      this.colUnbalance.FieldName = "Unbalance";
      this.colUnbalance.Name = "colUnbalance";
      this.colUnbalance.OptionsColumn.ReadOnly = true;
      this.colUnbalance.Visible = true;
      this.colUnbalance.VisibleIndex = 5;
      this.colUnbalance.Width = 88;
      // 
      // colVoltageVariations
      // 
      this.colVoltageVariations.FieldName = "VoltageVariations";
      this.colVoltageVariations.Name = "colVoltageVariations";
      this.colVoltageVariations.OptionsColumn.ReadOnly = true;
      this.colVoltageVariations.Visible = true;
      this.colVoltageVariations.VisibleIndex = 4;
      this.colVoltageVariations.Width = 85;
      // 
      // colReportButton
      // 
      this.colReportButton.ColumnEdit = this.repositoryItemButtonEdit1;
      this.colReportButton.FieldName = "colReportButton";
      this.colReportButton.Name = "colReportButton";
      this.colReportButton.OptionsColumn.ShowCaption = false;
      this.colReportButton.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
      this.colReportButton.UnboundType = DevExpress.Data.UnboundColumnType.Object;
      this.colReportButton.Visible = true;
      this.colReportButton.VisibleIndex = 11;
      this.colReportButton.Width = 113;
      // 
      // repositoryItemButtonEdit1
      // 
      this.repositoryItemButtonEdit1.AutoHeight = false;
      this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)});
      this.repositoryItemButtonEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Style3D;
      this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
      this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // colPic
      // 
      this.colPic.ColumnEdit = this.repositoryItemPictureEdit1;
      this.colPic.FieldName = "colPic";
      this.colPic.Name = "colPic";
      this.colPic.OptionsColumn.ShowCaption = false;
      this.colPic.UnboundType = DevExpress.Data.UnboundColumnType.Object;
      this.colPic.Visible = true;
      this.colPic.VisibleIndex = 0;
      this.colPic.Width = 41;
      // 
      // repositoryItemPictureEdit1
      // 
      this.repositoryItemPictureEdit1.Appearance.Image = global::TeldaVo.Properties.Resources.report;
      this.repositoryItemPictureEdit1.Appearance.Options.UseImage = true;
      this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
      this.repositoryItemPictureEdit1.ShowMenu = false;
      // 
      // colLatestReport
      // 
      this.colLatestReport.Caption = "isLatest";
      this.colLatestReport.FieldName = "colLatestReport";
      this.colLatestReport.Name = "colLatestReport";
      this.colLatestReport.OptionsColumn.AllowEdit = false;
      this.colLatestReport.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.True;
      this.colLatestReport.OptionsColumn.AllowMove = false;
      this.colLatestReport.OptionsColumn.ShowCaption = false;
      this.colLatestReport.OptionsColumn.ShowInCustomizationForm = false;
      this.colLatestReport.OptionsColumn.TabStop = false;
      this.colLatestReport.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
      // 
      // contextMenuEventLog
      // 
      this.contextMenuEventLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterToolStripMenuItem1});
      this.contextMenuEventLog.Name = "contextMenuStrip1";
      this.contextMenuEventLog.Size = new System.Drawing.Size(99, 26);
      // 
      // filterToolStripMenuItem1
      // 
      this.filterToolStripMenuItem1.Name = "filterToolStripMenuItem1";
      this.filterToolStripMenuItem1.Size = new System.Drawing.Size(98, 22);
      this.filterToolStripMenuItem1.Text = "filter";
      // 
      // ReportLogGrid
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1068, 548);
      this.ContextMenuStrip = this.contextMenuEventLog;
      this.Controls.Add(this.panelContainer);
      this.Name = "ReportLogGrid";
      this.Padding = new System.Windows.Forms.Padding(10);
      this.Text = "EventLogGrid";
      this.panelContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.reportListBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
      this.contextMenuEventLog.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    public ReportLogGrid(MPQViewer mainForm)
    {
      this.mainForm = mainForm;
      // This must run before every statement below, because all the column, grid and menu fields
      // are created inside it.
      InitializeComponent();

      /////////////////// Set the product icon
      Icon = TeldaVo.Properties.Resources.Calrevel;
      // IPP mode overrides CA mode, which overrides the default icon, so the order of these checks
      // matters.
      if (FormUtils.CAMode)
      {
        Icon = TeldaVo.Properties.Resources.CAIxralin;
      }

      if (FormUtils.BELRANIXMode)
      {
        Icon = null;
      }

      // The context menu stays attached to the form but is disabled, so its filter item cannot be
      // chosen.
      contextMenuEventLog.Enabled = false;

      // The bold font is derived from the grid's own font, so it keeps the grid's family and size.
      colResult.AppearanceCell.Font = new Font(gridControl1.Font, FontStyle.Bold);

      colTime.Caption = AppTextsCalrevel.TIME_AS_POINT;
      colNorm.Caption = AppTextsCalrevel.NORM;
      colFrequency.Caption = AppTextsCalrevel.FREQUENCY;
      colVoltageVariations.Caption = AppTextsCalrevel.VOLTAGE_VARIATIONS;
      colUnbalance.Caption = AppTextsCalrevel.UNBALANCE;
      colTHD.Caption = AppTextsCalrevel.THD;
      colIndividualHarmonics.Caption = AppTextsCalrevel.IND_HARM_SHORT;
      // Plt and Pst use fixed literals, while every other caption comes from the AppTextsCalrevel
      // text table.
      colPlt.Caption = "Plt";
      colPst.Caption = "Pst";
      colResult.Caption = AppTextsCalrevel.RESULT;
      colReportButton.Caption = string.Empty;
      colPic.Caption = string.Empty;

      colReportButton.ShowButtonMode = ShowButtonModeEnum.ShowAlways;

      // Time cells are formatted by a custom formatter object rather than by a format string.
      colTime.DisplayFormat.Format = new DateTime_End7Days_Formatter(); 

      // With Time at sort index 0 and descending, the newest reports come first inside each group.
      // The groups themselves follow colLatestReport, which the designer sorts descending, so the
      // true (latest) group sorts above the false one.
      colTime.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
      colTime.SortIndex = 0;

      filterToolStripMenuItem.Text = AppTextsCalrevel.FILTER_BY;

      // Even and odd rows get the same colour, so the rows have no alternating stripes.
      gridView1.Appearance.EvenRow.BackColor = CalrevelLook.Lighter;
      gridView1.Appearance.OddRow.BackColor = CalrevelLook.Lighter;
      gridView1.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(gridView1_RowCellStyle);
      gridView1.CustomUnboundColumnData += new CustomColumnDataEventHandler(gridView1_CustomUnboundColumnData);
      gridView1.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);
      gridView1.CustomDrawGroupRow += new RowObjectCustomDrawEventHandler(gridView1_CustomDrawGroupRow);
      gridView1.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(gridView1_CustomDrawColumnHeader);
      gridView1.ShownEditor += new EventHandler(gridView1_ShownEditor);
      gridView1.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(gridView1_RowCellClick);

      // With auto width, columns are stretched to fill the grid's width, and BestFitColumns then
      // sizes them against their contents within that width.
      gridView1.OptionsView.ColumnAutoWidth = true;
      gridView1.BestFitColumns();
    }

    void gridView1_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
    {

      // The grouping column's header is painted empty, and sorting, grouping and filtering on it
      // are switched off each time it is drawn.
      if (e.Column == colLatestReport)
      {
        //in order to not see combobox header, we draw empty background and erase text
        Rectangle r = e.Info.Bounds;
        // A transparent pen leaves no visible mark; it is setting Handled that stops the default
        // header painting and leaves the header blank.
        e.Graphics.DrawRectangle(new Pen(Color.Transparent), r);
        e.Handled = true;

        e.Column.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
        e.Column.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
        e.Column.OptionsFilter.AllowFilter = false;
      }
      else
      {
        // The button and picture columns keep the default header drawing, and their captions are
        // empty.
        if (e.Column != colReportButton && e.Column!= colPic)
        {
          ////////////////// Set to force filter button in first column
          foreach (DevExpress.Utils.Drawing.DrawElementInfo inf in e.Info.InnerElements)
          {
            // The header's inner elements are forced visible, and those in the normal state are
            // shown disabled. The bounds are then recalculated so the layout matches the changed
            // visibility.
            if (inf.ElementInfo.State == ObjectState.Normal) inf.ElementInfo.State = DevExpress.Utils.Drawing.ObjectState.Disabled;
            inf.Visible = true;
          }
          e.Painter.CalcObjectBounds(e.Info);  
        }
      }

      // This refits the widths of all columns every time the button column's header is painted,
      // not only once.
      if (e.Column == colReportButton)
      {
        gridView1.BestFitColumns();
      }
    }

    void gridView1_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e)
    {
      GridView view = sender as GridView;
      GridGroupRowInfo info = e.Info as GridGroupRowInfo;
      // Group rows for any other column are left to the default drawing.
      if (info.Column == colLatestReport)
      {
        // The cast relies on colLatestReport being an unbound Boolean column filled by
        // gridView1_CustomUnboundColumnData.
        if ((bool)info.EditValue)
        {
          // The latest group is kept expanded and loses its expand button, so it cannot be
          // collapsed. The earlier-reports group keeps default drawing with only its text
          // replaced.
          view.ExpandGroupRow(e.RowHandle);

          info.ButtonBounds = Rectangle.Empty;

          info.GroupText = AppTextsCalrevel.LATEST_REPORT;
          // The background is filled first, and then the painter draws the row with the replaced
          // text and no expand button. Handled then skips the default drawing, which would
          // otherwise paint the row a second time.
          e.Info.Paint.FillRectangle(e.Graphics, e.Appearance.GetBackBrush(e.Cache), e.Bounds);
          e.Painter.DrawObject(e.Info);
          e.Handled = true;
        }
        else
        {
          // Handled is not set here, so the default painter draws this row, including its expand
          // button.
          info.GroupText = AppTexts_TeldaVo.EARLIER_REPORTS;
        }
      }
    }

    void gridView1_RowCellClick(object sender, DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs e)
    {
      if (e.Column == colReportButton)
      {
        // The cast assumes every row is a ReportHeaderAndData, which holds because ReBind adds
        // only that type.
        ReportHeaderAndData report = (ReportHeaderAndData)gridView1.GetFocusedRow();
        try
        {
          // The wait cursor is set before report generation starts, so it stays visible for the
          // whole call.
          this.Cursor = Cursors.WaitCursor;
          AnalyzeControler.GenerateRtfReport(report);
        }
        catch(Exception exc)
        {
          // A failure is passed to the shared error handler with a fixed message, and the grid
          // window stays open.
          FormControler.GetInstance().HandleError("Failed to generate report", exc);
        }
        finally
        {
          // The cursor is restored in finally, so it also comes back after a failed report.
          this.Cursor = Cursors.Default;
        }
      }
    }

    void gridView1_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
    {
      // The grid asks for these values per row and per column whenever it needs them; none of them
      // are stored on the report objects.
      if (e.Column == colPic)
      {
        e.Column.Caption = "";
        // The cell value is the same image that the picture repository item also sets as its
        // appearance image.
        e.Value = TeldaVo.Properties.Resources.report;
      }
      else if (e.Column == colReportButton)
      {
        e.Column.Caption = "";
        // This text becomes the button caption through gridView1_CustomDrawCell and
        // gridView1_ShownEditor.
        e.Value = AppTextsCalrevel.GENERATE_REPORT;
      }
      else if (e.Column == colLatestReport)
      {
        e.Column.Caption = "*";

        // A report is flagged latest when no listed report has a later Time, so reports sharing
        // the newest Time are all flagged. Example: times 10:00, 12:00 and 12:00 flag both 12:00
        // rows. Each row scans the whole list, so the cost grows with the square of the report
        // count.
        ReportHeaderAndData thisReport = (ReportHeaderAndData)e.Row;
        bool latestReport = true;
        // The scan runs over the binding source's current list, so the flags follow whatever rows
        // ReBind kept.
        foreach (ReportHeaderAndData otherReport in reportListBindingSource.List)
        {
          if (otherReport.Time > thisReport.Time)
          {
            latestReport = false;
            break;
          }

        }
        e.Value = latestReport;
      }

    }

    void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
      // Only string cells are coloured, by whether they start with the failed or passed text. The
      // focused row uses lighter colours so the text stays readable on the selection highlight.
      if (e.CellValue != null && e.CellValue.GetType().Equals(typeof(string)) && ((string)e.CellValue).StartsWith(AppTextsCalrevel.REPORT_FAILED))
      {
        e.Appearance.ForeColor = gridView1.FocusedRowHandle == e.RowHandle ? Color.LightSalmon : Color.DarkRed;
      }
      else if (e.CellValue != null && e.CellValue.GetType().Equals(typeof(string)) && ((string)e.CellValue).StartsWith(AppTextsCalrevel.REPORT_PASSED))
      {
        e.Appearance.ForeColor = gridView1.FocusedRowHandle == e.RowHandle ? Color.White : Color.DarkGreen;
      }
      else
      {
        e.Appearance.ForeColor = gridView1.FocusedRowHandle == e.RowHandle ? Color.White : Color.Black;
      }
    }

    void gridView1_BeforeLoadLayout(object sender, DevExpress.Utils.LayoutAllowEventArgs e)
    {
    }

    /// <summary>
    /// Only the sort direction of Time is reset; its sort index and the other sorted columns are
    /// left as they are.
    /// </summary>
    public void SortDefault()
    {
      colTime.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
    }


    void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
      //Development Express had a free style usage problem with GridView 
      if (e.Column == colReportButton)
      {
        // The text editor is disabled, so the unbound text (GENERATE_REPORT) is shown as the
        // button caption instead.
        DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo info = (DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo)((GridCellInfo)e.Cell).ViewInfo;
        // RightButtons[0] is the single Glyph button that the designer adds to
        // repositoryItemButtonEdit1.
        info.RightButtons[0].Button.Caption = e.DisplayText;
      }
    }

    void gridView1_ShownEditor(object sender, EventArgs e)
    {
      DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)sender;
      if (view.FocusedColumn == colReportButton)
      {
        // The cast relies on the button column using repositoryItemButtonEdit1 as its editor.
        DevExpress.XtraEditors.ButtonEdit editor = (DevExpress.XtraEditors.ButtonEdit)view.ActiveEditor;
        // The same caption is copied onto the editor that appears when the cell is focused, so the
        // button looks the same as when drawn.
        editor.Properties.Buttons[0].Caption = view.GetFocusedDisplayText();
      }
    }


    /// <summary>
    /// Rebuilds the report list from the currently loaded measurement file. The grid is then
    /// rebound, so the latest-report flags and the grouping are worked out again from the new list.
    /// </summary>
    public void ReBind()
    {
      // With no measurement file loaded, the previous list is left unchanged.
      if (AnalyzeControler.Mpq != null)
      {
        // The grid is detached while the list is refilled, then reattached once the list is
        // complete.
        gridControl1.DataSource = null;
        reportListBindingSource.Clear();
        // The window title is the REPORTS text followed by the loaded unit's name.
        this.Text = AppTextsCalrevel.REPORTS + " " + AnalyzeControler.Mpq.UnitName;
        foreach (Event evt in AnalyzeControler.Mpq.Events.Values)
        {

          // Only events marked as reports that also have stored report data are listed.
          if (evt.IsReport && AnalyzeControler.Mpq.Reports.ContainsKey(evt.EventId))
          {
            // Each row pairs the event with its report data, looked up by the same EventId that
            // was just checked.
            reportListBindingSource.Add(new ReportHeaderAndData(evt, AnalyzeControler.Mpq.Reports[evt.EventId]));
          }
        }

        // If at least one report covers a complete 7 days, every incomplete report is removed
        // afterwards. If none is complete, all reports stay listed. Example: two complete reports
        // and three incomplete ones leave two rows, while three incomplete ones alone leave three
        // rows.
        bool some7dayReports = false;
        List<ReportHeaderAndData> incompleteReports = new List<ReportHeaderAndData>();
        // The incomplete reports are collected first and removed only after
        // this loop ends, because changing the binding source while enumerating it would break the
        // enumeration.
        foreach (ReportHeaderAndData rep in reportListBindingSource)
        {
          if (rep.IsComplete7Days)
          {
            some7dayReports = true;
          }
          else
          {
            incompleteReports.Add(rep);
          }
        }

        if (some7dayReports)
        {
          foreach (ReportHeaderAndData rep in incompleteReports)
          {
            reportListBindingSource.Remove(rep);
          }
        }

        // Reattaching the data source makes the grid read the refilled list, and Refresh repaints
        // it.
        gridControl1.DataSource = reportListBindingSource;
        gridControl1.Refresh();
      }
    }
    /// <summary>
    /// Unlike ReBind, this empties the list without detaching the grid, and it leaves the window
    /// title unchanged.
    /// </summary>
    public void Clear()
    {
      reportListBindingSource.Clear();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      // Closing only hides the window, so the same instance and its bindings are kept for the next
      // time it is shown.
      e.Cancel = true;
      Hide();
    }

  }
}
