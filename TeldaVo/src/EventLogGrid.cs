/*
 * Shows the events of the loaded meter file in a DevExpress grid, with a panel of caption/value
 * label pairs below it for the event that is picked. ReBind refills eventViewBindingSource from
 * AnalyzeControler.Mpq, keeping only events whose type is in the shown-types list, and rebuilds
 * the grid's context menu. A row click or SelectEvent resolves an Event and passes it to
 * ShowEventInformation, which opens it in the main form and then runs OpenEventInfo. OpenEventInfo
 * builds two 14-entry arrays of captions and values, and UpdateEventView writes them into the
 * labels through the two hashtables. Closing the form only hides it, so one instance is reused
 * across loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZalraNo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using TeldaVo.ViewObjects;
using System.ComponentModel;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;
using ZalraNo.Utils;
using TorviLix.CustomControls;

using TeldaVo.Utils;
using TorviLix;
using DevExpress.XtraGrid.Views.Grid;
using System.Drawing.Printing;
using System.Drawing;


namespace TeldaVo
{
    /// <summary>
    /// The grid and binding source hold the listed rows, while the two hashtables give index-based
    /// access to the 24 detail labels that OpenEventInfo fills.
    /// </summary>
    public class EventLogGrid : Form
    {
        /// <summary>
        /// Receives OpenEvent for every event shown here, before the detail panel is filled.
        /// </summary>
        MPQViewer mainForm;
        /// <summary>
        /// Event type codes compared with Event.EventType through Contains in ReBind; it is
        /// replaced on each rebind, not merged.
        /// </summary>
        List<string> shownEventTypes = new List<string>();
        /// <summary>
        /// Public caption-label lookup keyed "label_2" to "label_13"; UpdateEventView casts each
        /// value to Label, so only Label objects may be stored.
        /// </summary>
        public Hashtable LabelHashtable = new Hashtable();
        public Hashtable LabelDataHashtable = new Hashtable();
        /// <summary>
        /// Read and then reset to false by contextMenuEventLog_Closing, so a true value affects
        /// exactly one menu close.
        /// </summary>
        private bool cancelClose = false;
        /// <summary>
        /// Wrapper over gridViewEvents, created in the constructor; ReBind calls it to add the
        /// standard menu items, so ReBind relies on the constructor having run.
        /// </summary>
        private CalrevelGrid mGrid;
        /// <summary>
        /// Holds one image at index 0 and is handed to gridViewEvents.Images at the end of the
        /// constructor.
        /// </summary>
        ImageList images = new ImageList();


        public EventLogGrid( MPQViewer mainForm )
        {
            images.Images.Add( Properties.Resources.lightning );

            this.mainForm = mainForm;

            // The label and column fields are null until this call, so the hashtable and caption
            // setup below must come after it, or the Text assignments would throw
            // NullReferenceException.
            InitializeComponent();
            Icon = Properties.Resources.Calrevel;
            if ( FormUtils.CAMode )
            {
                Icon = Properties.Resources.CAIxralin;
            }

            // IPP mode is checked last, so it wins over CA mode; ReBind picks the sensor text in
            // the same order.
            if ( FormUtils.BELRANIXMode )
            {
                Icon = null;

            }
            // First read of the shown types; ReBind reads them again, so this value only matters
            // until the first rebind.
            shownEventTypes = AnalyzeControler.GetShownEventsThisMeter();

            // The keys must be exactly "label_" + n and "label_data_" + n, because UpdateEventView
            // builds them that way.
            LabelHashtable.Add( "label_2", label_2 );
            LabelHashtable.Add( "label_3", label_3 );
            LabelHashtable.Add( "label_4", label_4 );
            LabelHashtable.Add( "label_5", label_5 );
            LabelHashtable.Add( "label_6", label_6 );
            LabelHashtable.Add( "label_7", label_7 );
            LabelHashtable.Add( "label_8", label_8 );
            LabelHashtable.Add( "label_9", label_9 );
            LabelHashtable.Add( "label_10", label_10 );
            LabelHashtable.Add( "label_11", label_11 );
            LabelHashtable.Add( "label_12", label_12 );
            LabelHashtable.Add( "label_13", label_13 );

            LabelDataHashtable.Add( "label_data_2", label_data_2 );
            LabelDataHashtable.Add( "label_data_3", label_data_3 );
            LabelDataHashtable.Add( "label_data_4", label_data_4 );
            LabelDataHashtable.Add( "label_data_5", label_data_5 );
            LabelDataHashtable.Add( "label_data_6", label_data_6 );
            LabelDataHashtable.Add( "label_data_7", label_data_7 );
            LabelDataHashtable.Add( "label_data_8", label_data_8 );
            LabelDataHashtable.Add( "label_data_9", label_data_9 );
            LabelDataHashtable.Add( "label_data_10", label_data_10 );
            LabelDataHashtable.Add( "label_data_11", label_data_11 );
            LabelDataHashtable.Add( "label_data_12", label_data_12 );
            LabelDataHashtable.Add( "label_data_13", label_data_13 );

            // This blanks the designer placeholder texts, so the detail panel starts empty until
            // an event is opened.
            foreach ( Label l in LabelHashtable.Values )
            {
                l.Text = string.Empty;
            }

            foreach ( Label l in LabelDataHashtable.Values )
            {
                l.Text = string.Empty;
            }

           

            // Runtime captions replace the designer captions, so the designer texts never reach
            // the user.
            colTime.Caption = AppTextsCalrevel.TIME_AS_POINT;
            colType.Caption = AppTextsCalrevel.EVENT_TYPE;
            colPhase.Caption = AppTextsCalrevel.PHASE;
            colDuration.Caption = AppTextsCalrevel.DURATION;
            colVoltage.Caption = AppTextsCalrevel.VOLTAGE;
            colPercentageOfUnom.Caption = AppTextsCalrevel.PERCENT_OF_UNOM;
            colDirection.Caption = AppTextsCalrevel.DIRECTION;
            
            // This uses the same text key as the data/graph caption in the detail panel, so the
            // grid column and the detail row read the same.
            colData.Caption = AppTexts.GetText( "default_label_13", "Data/graph" );
            colEventNo.Caption = AppTexts.GetText( "default_label_0", "Event no" );

            // This overrides the designer's MultiSelect = true, so a click selects one row and
            // GetSelectedRows returns at most that row.
            gridViewEvents.OptionsSelection.MultiSelect = false;

            // Kept in mGrid so that ReBind can rebuild the context menu for this same view on
            // every load.
            mGrid = CalrevelGrid.MakeCalrevelGrid( gridViewEvents );
            // Row clicks are wired here rather than in InitializeComponent, so the handler exists
            // only for forms built through this constructor.
            gridViewEvents.RowClick += new RowClickEventHandler( gridViewEvents_RowClick );

            // The designer sets FormatType.Custom on these columns, so these formatter objects
            // decide the displayed text, while sorting and filtering still see the raw cell
            // values.
            colDuration.DisplayFormat.Format = new ZalraNo.Utils.SecondsToTimeFormatter();
            colVoltage.DisplayFormat.Format = new ZalraNo.Utils.DoubleToUnitStringFormatter();
            colTime.DisplayFormat.Format = new ZalraNo.Utils.DateTimeWithMilliSecFormatter();

            colPercentageOfUnom.DisplayFormat.Format = new ZalraNo.Utils.PercentStringFormatter();

            // These three columns use DevExpress custom sort mode, so their order comes from a
            // custom comparison rather than the grid's default comparison of the values.
            colDuration.SortMode = colVoltage.SortMode = colPercentageOfUnom.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;


            ExportableRepositoryItem.Apply( colDuration );
            ExportableRepositoryItem.Apply( colVoltage );
            ExportableRepositoryItem.Apply( colPercentageOfUnom );


            // The view gets the image list only after all column setup is done.
            gridViewEvents.Images = images;

        }

        void gridViewEvents_RowClick( object sender, RowClickEventArgs e )
        {
            // Clicks counts single and double clicks alike, so both open the event, and a double
            // click runs the handler again.
            if ( e.Clicks > 0 )
            {

                // With MultiSelect off, this returns the clicked row alone, or an empty array when
                // nothing is selected.
                int[] selectedRows = gridViewEvents.GetSelectedRows();

                // A negative handle is not a data row, so it is ignored.
                if ( ( selectedRows.Length > 0 ) && ( selectedRows[0] >= 0 ) )
                {
                    // Selected rows are view row handles, which follow the grid's current sort.
                    // They must be mapped back to the binding source index before indexing
                    // eventViewBindingSource.
                    int idx = gridViewEvents.GetDataSourceRowIndex( selectedRows[0] );
                    // Every entry is an EventView added by ReBind, so the cast holds as long as
                    // nothing else adds items to the binding source.
                    EventView eventView = ( EventView )eventViewBindingSource[idx];
                    ShowEventInformation( eventView.GetEvent() );
                }
            }
        }

        /// <summary>
        /// components owns the context menu, the binding source and the printing objects that were
        /// created with it, so they are disposed here together.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: a bottom panel of 12 right-aligned captions and 12 bordered value
        /// labels in a left and a right column, and a grid filling the rest, bound to
        /// eventViewBindingSource typed as EventView. The FieldName of each data column must match
        /// an EventView property name, or that column stays empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventLogGrid));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_2 = new System.Windows.Forms.Label();
            this.label_3 = new System.Windows.Forms.Label();
            this.label_4 = new System.Windows.Forms.Label();
            this.label_5 = new System.Windows.Forms.Label();
            this.label_6 = new System.Windows.Forms.Label();
            this.label_7 = new System.Windows.Forms.Label();
            this.label_8 = new System.Windows.Forms.Label();
            this.label_9 = new System.Windows.Forms.Label();
            this.label_10 = new System.Windows.Forms.Label();
            this.label_11 = new System.Windows.Forms.Label();
            this.label_12 = new System.Windows.Forms.Label();
            this.label_13 = new System.Windows.Forms.Label();
            this.label_data_2 = new System.Windows.Forms.Label();
            this.label_data_3 = new System.Windows.Forms.Label();
            this.label_data_4 = new System.Windows.Forms.Label();
            this.label_data_5 = new System.Windows.Forms.Label();
            this.label_data_6 = new System.Windows.Forms.Label();
            this.label_data_7 = new System.Windows.Forms.Label();
            this.label_data_8 = new System.Windows.Forms.Label();
            this.label_data_9 = new System.Windows.Forms.Label();
            this.label_data_10 = new System.Windows.Forms.Label();
            this.label_data_11 = new System.Windows.Forms.Label();
            this.label_data_12 = new System.Windows.Forms.Label();
            this.label_data_13 = new System.Windows.Forms.Label();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.gridEvents = new DevExpress.XtraGrid.GridControl();
            this.menuEventGrid = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.eventViewBindingSource = new System.Windows.Forms.BindingSource( this.components );
            this.gridViewEvents = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLightning = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPhase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDuration = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colVoltage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPercentageOfUnom = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDirection = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colData = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEventNo = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.panel1.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize )( this.gridEvents ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.eventViewBindingSource ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.gridViewEvents ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.repositoryItemCheckEdit1 ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.repositoryItemMemoExEdit1 ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.gridView2 ) ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.printingSystem1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.label_2 );
            this.panel1.Controls.Add( this.label_3 );
            this.panel1.Controls.Add( this.label_4 );
            this.panel1.Controls.Add( this.label_5 );
            this.panel1.Controls.Add( this.label_6 );
            this.panel1.Controls.Add( this.label_7 );
            this.panel1.Controls.Add( this.label_8 );
            this.panel1.Controls.Add( this.label_9 );
            this.panel1.Controls.Add( this.label_10 );
            this.panel1.Controls.Add( this.label_11 );
            this.panel1.Controls.Add( this.label_12 );
            this.panel1.Controls.Add( this.label_13 );
            this.panel1.Controls.Add( this.label_data_2 );
            this.panel1.Controls.Add( this.label_data_3 );
            this.panel1.Controls.Add( this.label_data_4 );
            this.panel1.Controls.Add( this.label_data_5 );
            this.panel1.Controls.Add( this.label_data_6 );
            this.panel1.Controls.Add( this.label_data_7 );
            this.panel1.Controls.Add( this.label_data_8 );
            this.panel1.Controls.Add( this.label_data_9 );
            this.panel1.Controls.Add( this.label_data_10 );
            this.panel1.Controls.Add( this.label_data_11 );
            this.panel1.Controls.Add( this.label_data_12 );
            this.panel1.Controls.Add( this.label_data_13 );
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point( 0, 236 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 772, 181 );
            this.panel1.TabIndex = 2;
            // 
            // label_2
            // 
            this.label_2.Location = new System.Drawing.Point( 12, 13 );
            this.label_2.Name = "label_2";
            this.label_2.Size = new System.Drawing.Size( 151, 16 );
            this.label_2.TabIndex = 19;
            this.label_2.Text = "label_2";
            this.label_2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_3
            // 
            this.label_3.Location = new System.Drawing.Point( 12, 37 );
            this.label_3.Name = "label_3";
            this.label_3.Size = new System.Drawing.Size( 151, 16 );
            this.label_3.TabIndex = 16;
            this.label_3.Text = "label_3";
            this.label_3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_4
            // 
            this.label_4.Location = new System.Drawing.Point( 12, 61 );
            this.label_4.Name = "label_4";
            this.label_4.Size = new System.Drawing.Size( 151, 16 );
            this.label_4.TabIndex = 17;
            this.label_4.Text = "label_4";
            this.label_4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_5
            // 
            this.label_5.Location = new System.Drawing.Point( 12, 85 );
            this.label_5.Name = "label_5";
            this.label_5.Size = new System.Drawing.Size( 151, 16 );
            this.label_5.TabIndex = 18;
            this.label_5.Text = "label_5";
            this.label_5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_6
            // 
            this.label_6.Location = new System.Drawing.Point( 12, 109 );
            this.label_6.Name = "label_6";
            this.label_6.Size = new System.Drawing.Size( 151, 16 );
            this.label_6.TabIndex = 27;
            this.label_6.Text = "label_6";
            this.label_6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_7
            // 
            this.label_7.Location = new System.Drawing.Point( 12, 133 );
            this.label_7.Name = "label_7";
            this.label_7.Size = new System.Drawing.Size( 151, 16 );
            this.label_7.TabIndex = 28;
            this.label_7.Text = "label_7";
            this.label_7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_8
            // 
            this.label_8.Location = new System.Drawing.Point( 12, 153 );
            this.label_8.Name = "label_8";
            this.label_8.Size = new System.Drawing.Size( 151, 16 );
            this.label_8.TabIndex = 29;
            this.label_8.Text = "label_8";
            this.label_8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_9
            // 
            this.label_9.Location = new System.Drawing.Point( 364, 13 );
            this.label_9.Name = "label_9";
            this.label_9.Size = new System.Drawing.Size( 151, 17 );
            this.label_9.TabIndex = 26;
            this.label_9.Text = "label_9";
            this.label_9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_10
            // 
            this.label_10.Location = new System.Drawing.Point( 364, 37 );
            this.label_10.Name = "label_10";
            this.label_10.Size = new System.Drawing.Size( 151, 16 );
            this.label_10.TabIndex = 23;
            this.label_10.Text = "label_10";
            this.label_10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_11
            // 
            this.label_11.Location = new System.Drawing.Point( 364, 58 );
            this.label_11.Name = "label_11";
            this.label_11.Size = new System.Drawing.Size( 151, 16 );
            this.label_11.TabIndex = 24;
            this.label_11.Text = "label_11";
            this.label_11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_12
            // 
            this.label_12.Location = new System.Drawing.Point( 364, 82 );
            this.label_12.Name = "label_12";
            this.label_12.Size = new System.Drawing.Size( 151, 16 );
            this.label_12.TabIndex = 25;
            this.label_12.Text = "label_12";
            this.label_12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_13
            // 
            this.label_13.Location = new System.Drawing.Point( 364, 106 );
            this.label_13.Name = "label_13";
            this.label_13.Size = new System.Drawing.Size( 151, 16 );
            this.label_13.TabIndex = 20;
            this.label_13.Text = "label_13";
            this.label_13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_data_2
            // 
            this.label_data_2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_2.Location = new System.Drawing.Point( 179, 13 );
            this.label_data_2.Name = "label_data_2";
            this.label_data_2.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_2.TabIndex = 5;
            this.label_data_2.Text = "label_data_2";
            this.label_data_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_3
            // 
            this.label_data_3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_3.Location = new System.Drawing.Point( 179, 37 );
            this.label_data_3.Name = "label_data_3";
            this.label_data_3.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_3.TabIndex = 2;
            this.label_data_3.Text = "label_data_3";
            this.label_data_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_4
            // 
            this.label_data_4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_4.Location = new System.Drawing.Point( 179, 61 );
            this.label_data_4.Name = "label_data_4";
            this.label_data_4.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_4.TabIndex = 3;
            this.label_data_4.Text = "label_data_4";
            this.label_data_4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_5
            // 
            this.label_data_5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_5.Location = new System.Drawing.Point( 179, 85 );
            this.label_data_5.Name = "label_data_5";
            this.label_data_5.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_5.TabIndex = 4;
            this.label_data_5.Text = "label_data_5";
            this.label_data_5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_6
            // 
            this.label_data_6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_6.Location = new System.Drawing.Point( 179, 109 );
            this.label_data_6.Name = "label_data_6";
            this.label_data_6.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_6.TabIndex = 13;
            this.label_data_6.Text = "label_data_6";
            this.label_data_6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_7
            // 
            this.label_data_7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_7.Location = new System.Drawing.Point( 179, 133 );
            this.label_data_7.Name = "label_data_7";
            this.label_data_7.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_7.TabIndex = 14;
            this.label_data_7.Text = "label_data_7";
            this.label_data_7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_8
            // 
            this.label_data_8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_8.Location = new System.Drawing.Point( 179, 153 );
            this.label_data_8.Name = "label_data_8";
            this.label_data_8.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_8.TabIndex = 15;
            this.label_data_8.Text = "label_data_8";
            this.label_data_8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_9
            // 
            this.label_data_9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_9.Location = new System.Drawing.Point( 531, 13 );
            this.label_data_9.Name = "label_data_9";
            this.label_data_9.Size = new System.Drawing.Size( 179, 17 );
            this.label_data_9.TabIndex = 12;
            this.label_data_9.Text = "label_data_9";
            this.label_data_9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_10
            // 
            this.label_data_10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_10.Location = new System.Drawing.Point( 531, 37 );
            this.label_data_10.Name = "label_data_10";
            this.label_data_10.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_10.TabIndex = 9;
            this.label_data_10.Text = "label_data_10";
            this.label_data_10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_11
            // 
            this.label_data_11.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_11.Location = new System.Drawing.Point( 531, 58 );
            this.label_data_11.Name = "label_data_11";
            this.label_data_11.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_11.TabIndex = 10;
            this.label_data_11.Text = "label_data_11";
            this.label_data_11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_12
            // 
            this.label_data_12.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_12.Location = new System.Drawing.Point( 531, 82 );
            this.label_data_12.Name = "label_data_12";
            this.label_data_12.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_12.TabIndex = 11;
            this.label_data_12.Text = "label_data_12";
            this.label_data_12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_data_13
            // 
            this.label_data_13.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_data_13.Location = new System.Drawing.Point( 531, 106 );
            this.label_data_13.Name = "label_data_13";
            this.label_data_13.Size = new System.Drawing.Size( 179, 16 );
            this.label_data_13.TabIndex = 6;
            this.label_data_13.Text = "label_data_13";
            this.label_data_13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add( this.gridEvents );
            this.panelContainer.Controls.Add( this.panel1 );
            this.panelContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContainer.Location = new System.Drawing.Point( 10, 10 );
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size( 772, 417 );
            this.panelContainer.TabIndex = 3;
            // 
            // gridEvents
            // 
            this.gridEvents.AllowRestoreSelectionAndFocusedRow = DevExpress.Utils.DefaultBoolean.False;
            this.gridEvents.ContextMenuStrip = this.menuEventGrid;
            this.gridEvents.DataSource = this.eventViewBindingSource;
            this.gridEvents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEvents.Location = new System.Drawing.Point( 0, 0 );
            this.gridEvents.MainView = this.gridViewEvents;
            this.gridEvents.Name = "gridEvents";
            this.gridEvents.RepositoryItems.AddRange( new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemMemoExEdit1} );
            this.gridEvents.Size = new System.Drawing.Size( 772, 236 );
            this.gridEvents.TabIndex = 7;
            this.gridEvents.ViewCollection.AddRange( new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewEvents,
            this.gridView2});
            // 
            // menuEventGrid
            // 
            this.menuEventGrid.Name = "menuEventGrid";
            this.menuEventGrid.Size = new System.Drawing.Size( 61, 4 );
            // 
            // eventViewBindingSource
            // 
            this.eventViewBindingSource.DataSource = typeof( TeldaVo.ViewObjects.EventView );
            // 
            // gridViewEvents
            // 
            this.gridViewEvents.BestFitMaxRowCount = 50;
            this.gridViewEvents.Columns.AddRange( new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLightning,
            this.colTime,
            this.colType,
            this.colPhase,
            this.colDuration,
            this.colVoltage,
            this.colPercentageOfUnom,
            this.colDirection,
            this.colData,
            this.colEventNo});
            this.gridViewEvents.GridControl = this.gridEvents;
            this.gridViewEvents.Name = "gridViewEvents";
            this.gridViewEvents.OptionsBehavior.Editable = false;
            this.gridViewEvents.OptionsBehavior.ReadOnly = true;
            this.gridViewEvents.OptionsSelection.MultiSelect = true;
            this.gridViewEvents.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            // 
            // colLightning
            // 
            this.colLightning.ColumnEdit = this.repositoryItemCheckEdit1;
            this.colLightning.Name = "colLightning";
            this.colLightning.OptionsColumn.AllowEdit = false;
            this.colLightning.OptionsColumn.ReadOnly = true;
            this.colLightning.OptionsFilter.AllowAutoFilter = false;
            this.colLightning.OptionsFilter.AllowFilter = false;
            this.colLightning.Visible = true;
            this.colLightning.VisibleIndex = 0;
            this.colLightning.Width = 20;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.Appearance.Image = global::TeldaVo.Properties.Resources.lightning;
            this.repositoryItemCheckEdit1.Appearance.Options.UseImage = true;
            this.repositoryItemCheckEdit1.AppearanceDisabled.Image = global::TeldaVo.Properties.Resources.lightning;
            this.repositoryItemCheckEdit1.AppearanceDisabled.Options.UseImage = true;
            this.repositoryItemCheckEdit1.AppearanceFocused.Image = global::TeldaVo.Properties.Resources.lightning;
            this.repositoryItemCheckEdit1.AppearanceFocused.Options.UseImage = true;
            this.repositoryItemCheckEdit1.AppearanceReadOnly.Image = global::TeldaVo.Properties.Resources.lightning;
            this.repositoryItemCheckEdit1.AppearanceReadOnly.Options.UseImage = true;
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
            this.repositoryItemCheckEdit1.PictureChecked = global::TeldaVo.Properties.Resources.lightning;
            this.repositoryItemCheckEdit1.PictureGrayed = global::TeldaVo.Properties.Resources.lightning;
            this.repositoryItemCheckEdit1.PictureUnchecked = global::TeldaVo.Properties.Resources.lightning;
            // 
            // colTime
            // 
            this.colTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colTime.FieldName = "Time";
            this.colTime.Name = "colTime";
            this.colTime.OptionsColumn.AllowEdit = false;
            this.colTime.OptionsColumn.ReadOnly = true;
            this.colTime.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.Date;
            this.colTime.Visible = true;
            this.colTime.VisibleIndex = 1;
            this.colTime.Width = 63;
            // 
            // colType
            // 
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.AllowEdit = false;
            this.colType.OptionsColumn.ReadOnly = true;
            this.colType.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.colType.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colType.Visible = true;
            this.colType.VisibleIndex = 2;
            this.colType.Width = 63;
            // 
            // colPhase
            // 
            this.colPhase.FieldName = "Phase";
            this.colPhase.Name = "colPhase";
            this.colPhase.OptionsColumn.AllowEdit = false;
            this.colPhase.OptionsColumn.ReadOnly = true;
            this.colPhase.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colPhase.Visible = true;
            this.colPhase.VisibleIndex = 3;
            this.colPhase.Width = 63;
            // 
            // colDuration
            // 
            this.colDuration.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDuration.FieldName = "Duration";
            this.colDuration.Name = "colDuration";
            this.colDuration.OptionsColumn.AllowEdit = false;
            this.colDuration.OptionsColumn.ReadOnly = true;
            this.colDuration.Visible = true;
            this.colDuration.VisibleIndex = 4;
            this.colDuration.Width = 63;
            // 
            // colVoltage
            // 
            this.colVoltage.DisplayFormat.FormatString = "V";
            this.colVoltage.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colVoltage.FieldName = "Voltage";
            this.colVoltage.Name = "colVoltage";
            this.colVoltage.OptionsColumn.AllowEdit = false;
            this.colVoltage.OptionsColumn.ReadOnly = true;
            this.colVoltage.Visible = true;
            this.colVoltage.VisibleIndex = 5;
            this.colVoltage.Width = 63;
            // 
            // colPercentageOfUnom
            // 
            this.colPercentageOfUnom.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colPercentageOfUnom.FieldName = "PercentageOfUnom";
            this.colPercentageOfUnom.Name = "colPercentageOfUnom";
            this.colPercentageOfUnom.OptionsColumn.AllowEdit = false;
            this.colPercentageOfUnom.OptionsColumn.ReadOnly = true;
            this.colPercentageOfUnom.Visible = true;
            this.colPercentageOfUnom.VisibleIndex = 6;
            this.colPercentageOfUnom.Width = 63;
            // 
            // colDirection
            // 
            this.colDirection.FieldName = "Direction";
            this.colDirection.Name = "colDirection";
            this.colDirection.OptionsColumn.AllowEdit = false;
            this.colDirection.OptionsColumn.ReadOnly = true;
            this.colDirection.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
            this.colDirection.Visible = true;
            this.colDirection.VisibleIndex = 7;
            this.colDirection.Width = 63;
            // 
            // colData
            // 
            this.colData.Caption = "Data";
            this.colData.FieldName = "DisplayHasData";
            this.colData.Name = "colData";
            this.colData.Visible = true;
            this.colData.VisibleIndex = 8;
            // 
            // colEventNo
            // 
            this.colEventNo.Caption = "Event no";
            this.colEventNo.FieldName = "EventNo";
            this.colEventNo.Name = "colEventNo";
            this.colEventNo.Visible = true;
            this.colEventNo.VisibleIndex = 9;
            // 
            // repositoryItemMemoExEdit1
            // 
            this.repositoryItemMemoExEdit1.AutoHeight = false;
            this.repositoryItemMemoExEdit1.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)} );
            this.repositoryItemMemoExEdit1.MaxLength = 128;
            this.repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
            this.repositoryItemMemoExEdit1.ShowIcon = false;
            // 
            // gridView2
            // 
            this.gridView2.GridControl = this.gridEvents;
            this.gridView2.Name = "gridView2";
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange( new object[] {
            this.printableComponentLink1} );
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.ImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("printableComponentLink1.ImageCollection.ImageStream")));
            this.printableComponentLink1.Landscape = true;
            this.printableComponentLink1.Margins = new System.Drawing.Printing.Margins(80, 80, 60, 80);
            this.printableComponentLink1.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.printableComponentLink1.PrintingSystem = this.printingSystem1;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // EventLogGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 792, 437 );
            this.Controls.Add( this.panelContainer );
            this.Name = "EventLogGrid";
            this.Padding = new System.Windows.Forms.Padding( 10 );
            this.Text = "EventLogGrid";
            this.panel1.ResumeLayout( false );
            this.panelContainer.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )( this.gridEvents ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.eventViewBindingSource ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.gridViewEvents ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.repositoryItemCheckEdit1 ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.repositoryItemMemoExEdit1 ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.gridView2 ) ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )( this.printingSystem1 ) ).EndInit();
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// Container passed to the menu, binding source and printing components in
        /// InitializeComponent; disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_2;
        private System.Windows.Forms.Label label_3;
        private System.Windows.Forms.Label label_4;
        private System.Windows.Forms.Label label_5;
        private System.Windows.Forms.Label label_6;
        private System.Windows.Forms.Label label_7;
        private System.Windows.Forms.Label label_8;
        private System.Windows.Forms.Label label_9;
        private System.Windows.Forms.Label label_10;
        private System.Windows.Forms.Label label_11;
        private System.Windows.Forms.Label label_12;
        private System.Windows.Forms.Label label_13;
        private System.Windows.Forms.Label label_data_2;
        private System.Windows.Forms.Label label_data_3;
        private System.Windows.Forms.Label label_data_4;
        private System.Windows.Forms.Label label_data_5;
        private System.Windows.Forms.Label label_data_6;
        private System.Windows.Forms.Label label_data_7;
        private System.Windows.Forms.Label label_data_8;
        private System.Windows.Forms.Label label_data_9;
        private System.Windows.Forms.Label label_data_10;
        private System.Windows.Forms.Label label_data_11;
        private System.Windows.Forms.Label label_data_12;
        private System.Windows.Forms.Label label_data_13;
        private System.Windows.Forms.Panel panelContainer;
        private DevExpress.XtraGrid.GridControl gridEvents;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewEvents;
        private DevExpress.XtraGrid.Columns.GridColumn colLightning;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn colTime;
        private DevExpress.XtraGrid.Columns.GridColumn colType;
        private DevExpress.XtraGrid.Columns.GridColumn colPhase;
        private DevExpress.XtraGrid.Columns.GridColumn colDuration;
        private DevExpress.XtraGrid.Columns.GridColumn colVoltage;
        private DevExpress.XtraGrid.Columns.GridColumn colPercentageOfUnom;
        private DevExpress.XtraGrid.Columns.GridColumn colDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private System.Windows.Forms.BindingSource eventViewBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colData;
        private DevExpress.XtraGrid.Columns.GridColumn colEventNo;
        private System.Windows.Forms.ContextMenuStrip menuEventGrid;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;


        /// <summary>
        /// Closing is always cancelled and the form is only hidden, so the same instance, its
        /// binding source and its menu survive and can be shown again. The Dispose override is
        /// therefore never reached through a user close.
        /// </summary>
        protected override void OnClosing( System.ComponentModel.CancelEventArgs e )
        {
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// The flag cancels a single close of the menu and is then reset, so the next close goes
        /// through.
        /// </summary>
        private void contextMenuEventLog_Closing( object sender, ToolStripDropDownClosingEventArgs e )
        {
            if ( cancelClose )
            {
                e.Cancel = true;
            }
            cancelClose = false;

        }

        /// <summary>
        /// Refills the grid from the currently loaded file and updates the title and context menu;
        /// it must be called again after each load, because nothing else adds rows.
        /// </summary>
        public void ReBind()
        {
            // Without a loaded file nothing changes: the grid keeps its rows and the title is left
            // as it was.
            if (AnalyzeControler.Mpq != null)
            {
                // Clearing first keeps repeated rebinds from duplicating rows.
                eventViewBindingSource.Clear();
                Text = AppTextsCalrevel.EVENTS + " " + AnalyzeControler.Mpq.UnitName;

                // The shown types are read again on every rebind, so only events of types
                // currently enabled for this meter are listed.
                shownEventTypes = AnalyzeControler.GetShownEventsThisMeter();
                foreach (Event e in AnalyzeControler.Mpq.Events.Values)
                {
                    if (shownEventTypes.Contains(e.EventType))
                    {
                        // Each kept event is wrapped in a new EventView, so grid rows never share
                        // view objects across rebinds.
                        eventViewBindingSource.Add(new EventView(e));
                    }
                }
                // Redraws the grid after the binding source changes.
                gridEvents.Refresh();

                string sensorText = (FormUtils.CAMode) ? "CA Ixralin" : "Calrevel Sweden AB";
                if (FormUtils.BELRANIXMode) sensorText = "IPP";

                // Each load adds the Print/Export item again, so the previous file's item goes first.
                menuEventGrid.Items.Clear();
                // The menu title uses the file name, while the window title above uses the unit
                // name.
                mGrid.AddStandardMenuItems(menuEventGrid, gridViewEvents, printableComponentLink1, colLightning, AppTextsCalrevel.EVENTS + " " + AnalyzeControler.FileName, sensorText);

            }

        }


        /// <summary>
        /// Empties the rows only; the window title, the context menu and the detail labels keep
        /// their last contents.
        /// </summary>
        public void Clear()
        {
            eventViewBindingSource.Clear();
            gridEvents.Refresh();
        }

        /// <summary>
        /// The main view is opened first, and then the detail panel below the grid is filled.
        /// </summary>
        private void ShowEventInformation( Event ev )
        {
            mainForm.OpenEvent( ev );
            OpenEventInfo( ev );
        }

        /// <summary>
        /// Builds captions and values for rows 2 to 13 and writes them in one UpdateEventView call
        /// at the end, so an exception partway leaves the panel unchanged and goes to HandleError.
        /// A null event does nothing.
        /// </summary>
        public void OpenEventInfo( Event ev )
        {
            try
            {
                if ( ev != null )
                {

                    // Both arrays have 14 entries so that indices 2 to 13 line up with
                    // label_2..label_13 and label_data_2..label_data_13; indices 0 and 1 are never
                    // shown.
                    string[] labels = new string[ 14];
                    string[] data = new string[ 14];
                    for ( int j = 0; j < 14; j++ )
                    {
                        // Every entry starts as empty text, so the Equals checks below never see
                        // null.
                        labels[j] = data[j] = string.Empty;
                    }
                    ev.GetScaleFactor();

                    // Row 2 uses plain ToString without Parser.NfiView, unlike rows 3 to 11; the
                    // trigger steps below may replace it.
                    data[2] = ev.F0.ToString();

                    // Row 3 shows the duration text when the event has one, and F1 otherwise.
                    if ( ev.HasDuration )
                    {
                        data[3] = ev.DisplayDuration;
                    }
                    else
                    {
                        data[3] = ev.F1.ToString( Parser.NfiView );
                    }

                    // Rows 4 to 11 take F2 to F9 in order, so data[j] holds F(j - 2); for example,
                    // row 9 is F7.
                    data[4] = ev.F2.ToString( Parser.NfiView );
                    data[5] = ev.F3.ToString( Parser.NfiView );
                    data[6] = ev.F4.ToString( Parser.NfiView );
                    data[7] = ev.F5.ToString( Parser.NfiView );
                    data[8] = ev.F6.ToString( Parser.NfiView );
                    data[9] = ev.F7.ToString( Parser.NfiView );
                    data[10] = ev.F8.ToString( Parser.NfiView );
                    data[11] = ev.F9.ToString( Parser.NfiView );

                    // Only the listed types get a row 12 caption; for the rest labels[12] stays
                    // empty, so the renaming loop blanks row 12 unless a per-type key supplies a
                    // caption.
                    switch ( ev.EventType )
                    {
                        case "000": 
                        case "010":
                        case "020":
                        case "021":
                        case "025":
                        case "030":
                            //Slidingreference
                            labels[12] = AppTextsCalrevel.SLIDING_REFERENCE;
                            // S1 equal to 1 means sliding reference is on; any other value shows
                            // no.
                            if ( ev.S1.Equals( 1 ) )
                            {
                                data[12] = AppTextsCalrevel.YES;
                            }
                            else
                            {
                                data[12] = AppTextsCalrevel.NO;
                            }
                            break;
                    }

                    // The trigger caption is set before the renaming loop, so a per-type text key
                    // can still replace it.
                    if ( ev.HasTrigPhase )
                    {
                        labels[2] = AppTexts.GetText( "default_label_2", "Trig phase" );
                        data[2] = ev.DisplayTrigPhase;
                    }
                    else if ( ev.HasDigitalTrigPhase )
                    {
                        labels[2] = AppTexts.GetText( "DIGITAL_TRIG_CHANNEL", "Trig channel" );
                        data[2] = ev.DisplayTrigPhase;
                    }

                    // Types "201" and "300" get no data/graph row; their caption stays empty, so
                    // the renaming loop also clears its value unless a per-type key supplies a
                    // caption.
                    if ( !ev.EventType.Equals( "201" ) && !ev.EventType.Equals( "300" ) )
                    {
                        labels[13] = AppTexts.GetText( "default_label_13", "Data/graph" );

                        // Row 13 is a yes/no flag taken from HasData.
                        if ( ev.HasData )
                        {
                            data[13] = AppTextsCalrevel.YES;
                        }
                        else
                        {
                            data[13] = AppTextsCalrevel.NO;
                        }
                    }

                    // Row 9 holds F7. For events with a direction, 2 becomes downstream and 1
                    // upstream; any other value keeps the number.
                    if ( ev.HasDirection )
                    {
                        if ( ev.F7.Equals( 2 ) )
                        {
                            data[9] = AppTextsCalrevel.DOWNSTREAM;
                        }
                        else if ( ev.F7.Equals( 1 ) )
                        {
                            data[9] = AppTextsCalrevel.UPSTREAM;
                        }
                    }

                    // For type "051" rows 2 to 11 are pass/fail flags: exactly "0" means passed,
                    // and anything else means failed, including empty text. This step runs after
                    // the trigger and direction steps, so it also replaces their text.
                    if ( ev.EventType.Equals( "051" ) )
                    {
                        // Rows 12 and 13 lie outside this loop, so the sliding-reference and
                        // data/graph rows keep their yes/no text.
                        for ( int j = 2; j < 12; j++ )
                        {
                            if ( data[j].Equals( "0" ) )
                            {
                                data[j] = AppTextsCalrevel.REPORT_PASSED;
                            }
                            else
                            {
                                data[j] = AppTextsCalrevel.REPORT_FAILED;
                            }
                        }
                    }

                    // rename labels
                    for ( int j = 2; j < 14; j++ )
                    {
                        // The current caption is the fallback for a per-type key; for example,
                        // type "051" and j = 4 look up "051_label_4" and keep labels[4] if that
                        // key has no text.
                        labels[j] = AppTexts.GetText( ev.EventType + "_label_" + j, labels[j] );

                        // Rows 4 to 11 start with empty captions, so their F values are blanked
                        // unless a per-type key gives them a caption; for example, an event with
                        // no "<type>_label_6" text shows nothing in row 6.
                        if ( labels[j].Equals( string.Empty ) )
                        {
                            data[j] = string.Empty;
                        }
                    }

                    // This runs after the renaming loop, so for events with a duration the caption
                    // of row 3 is always the duration text, whatever the per-type key says.
                    if ( ev.HasDuration )
                    {
                        labels[3] = AppTextsCalrevel.DURATION;
                    }

                    // Both arrays have length 14, so UpdateEventView visits indices 0 to 13.
                    UpdateEventView( labels, data );

                }
            }
            catch ( Exception ex )
            {
                FormControler.GetInstance().HandleError( "Failed to render event details information ", ex );
            }
        }

        /// <summary>
        /// Entry i of labels goes to label_i and entry i of data to label_data_i. Only indices 2 to
        /// 13 have labels, so for 0 and 1 the lookup yields null, the Text assignment throws, and
        /// the empty catch skips them. Any other index without a label is skipped the same way.
        /// </summary>
        public void UpdateEventView( string[] labels, string[] data )
        {

            // The caption loop is bounded by labels.Length alone, so a shorter array updates only
            // the first labels and leaves the rest unchanged.
            int nrOfLabels = labels.Length;

            for ( int i = 0; i < nrOfLabels; i++ )
            {
                try
                {
                    Label l = ( Label )LabelHashtable["label_" + i];
                    l.Text = labels[i];
                }
                catch
                {   
                }
            }

            // The value loop uses its own length, so the two arrays may differ in size.
            nrOfLabels = data.Length;

            for ( int i = 0; i < nrOfLabels; i++ )
            {
                try
                {
                    Label l = ( Label )LabelDataHashtable["label_data_" + i];
                    l.Text = data[i];
                }
                catch
                {
                }
            }

        }


        // <summary>
        // Search for the event in the gridcontrol, then select row and show information in event window.
        // </summary>
        // <param name="ev">The Event object</param>
        public void SelectEvent( Event ev )
        {
            try
            {

                // -1 stands for no match; it is still used to set focus below.
                int row = -1;
                Event foundEvent = null;
                // A null event skips the search, so row stays -1 and nothing is shown.
                if ( ev != null )
                {
                    // Events are matched by EventId, not by reference. Here i is a binding source
                    // index and is turned into a view row handle below, because sorting changes
                    // the row order.
                    for ( int i = 0; i < eventViewBindingSource.Count; i++ )
                    {
                        EventView eventView = ( EventView )eventViewBindingSource[i];
                        Event listedEvent = eventView.GetEvent();
                        // The first entry with the same EventId wins; later entries with that id
                        // are never selected.
                        if ( listedEvent.EventId == ev.EventId )
                        {
                            // row is a binding source index and is converted to a view row handle
                            // below.
                            row = i;
                            foundEvent = listedEvent;
                            break;
                        }
                    }
                }


                // Focus is moved even when no event matched and row is still -1. The detail panel
                // and main view are updated only on a match.
                gridViewEvents.FocusedRowHandle = gridViewEvents.GetRowHandle( row );


                // Only a matched event opens the main view and fills the detail panel; otherwise
                // the panel keeps its previous contents.
                if ( foundEvent != null )
                {
                    ShowEventInformation( foundEvent );
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
