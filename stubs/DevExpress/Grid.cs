// Stand-in for the DevExpress suite (which this project can't obtain): grid control, columns, view options and event types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// A stub of the grid control in which GridControl hosts a read-only DataGridView in virtual
    /// mode and forwards its cell, paint, mouse, selection and width events to MainView, but only
    /// when that view is a GridView. It re-notifies the view whenever DataSource, MainView or a
    /// bound IBindingList changes. Columns and sort infos report caption, width, visibility and
    /// sort changes back to the view that owns their collection; visibility changes are applied
    /// right away only when that view is not between BeginInit and EndInit.
    /// </summary>
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    /// <summary>
    /// Shows the rows of DataSource through its MainView (a GridView), in a DataGridView that the view fills
    /// in virtual mode and paints itself.
    /// </summary>
    public class GridControl : Control, ISupportInitialize
    {
        internal readonly DataGridView Grid = new InnerGrid();
        BaseView mainView;
        object dataSource;
        IBindingList boundList;

        public GridControl()
        {
            RepositoryItems = new RepositoryItemCollection();
            ViewCollection = new List<BaseView>();
            Controls.Add(Grid);
            Size = new Size(400, 200);
            Grid.CellValueNeeded += (s, e) => { if (View != null) View.OnCellValueNeeded(e); };
            Grid.CellPainting += (s, e) => { if (View != null) View.OnCellPainting(e); };
            Grid.RowPostPaint += (s, e) => { if (View != null) View.OnRowPostPaint(e); };
            Grid.CellMouseClick += (s, e) => { if (View != null) View.OnCellMouseClick(e); };
            Grid.CellMouseDoubleClick += (s, e) => { if (View != null) View.OnCellMouseClick(e); };
            Grid.ColumnHeaderMouseClick += (s, e) => { if (View != null) View.OnColumnHeaderMouseClick(e); };
            Grid.SelectionChanged += (s, e) => { if (View != null) View.OnSelectionChanged(); };
            Grid.ColumnWidthChanged += (s, e) => { if (View != null) View.OnGridColumnWidthChanged(e.Column); };
        }

        class InnerGrid : DataGridView
        {
            public InnerGrid()
            {
                DoubleBuffered = true;
                Dock = DockStyle.Fill;
                VirtualMode = true;
                ReadOnly = true;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToResizeRows = false;
                AutoGenerateColumns = false;
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                BackgroundColor = SystemColors.Window;
                BorderStyle = BorderStyle.None;
                EnableHeadersVisualStyles = false;
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                ColumnHeadersHeight = 22;
                RowHeadersWidth = 22;
                StandardTab = true;
            }
        }

        GridView View => mainView as GridView;
        public DefaultBoolean AllowRestoreSelectionAndFocusedRow { get; set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public List<BaseView> ViewCollection { get; private set; }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                    View?.OnDataChanged(true);
                }
            }
        }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (boundList != null)
                    boundList.ListChanged -= OnListChanged;
                dataSource = value;
                boundList = value == null ? null : ListBindingHelper.GetList(value) as IBindingList;
                if (boundList != null)
                    boundList.ListChanged += OnListChanged;
                View?.OnDataChanged(false);
            }
        }

        internal IList List => dataSource == null ? null : ListBindingHelper.GetList(dataSource) as IList;

        internal PropertyDescriptorCollection ItemProperties
        {
            get { return dataSource == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(dataSource); }
        }

        void OnListChanged(object sender, ListChangedEventArgs e) { View?.OnDataChanged(false); }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            Grid.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            View?.SyncView();
        }

        public override void Refresh()
        {
            View?.SyncView();
            base.Refresh();
        }

        public void BeginInit() { }
        public void EndInit() { View?.OnDataChanged(true); }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Like, Equals, Contains }
    public enum FilterPopupMode { Default, List, CheckedList, Date, DateSmart, DateAlt }

    public class OptionsColumn
    {
        public OptionsColumn() { AllowEdit = AllowMove = ShowCaption = ShowInCustomizationForm = TabStop = true; }
        public bool AllowEdit { get; set; }
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowMove { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public bool ReadOnly { get; set; }
        public bool ShowCaption { get; set; }
        public bool ShowInCustomizationForm { get; set; }
        public bool TabStop { get; set; }
    }

    public class OptionsColumnFilter
    {
        public OptionsColumnFilter() { AllowFilter = AllowAutoFilter = true; }
        public bool AllowAutoFilter { get; set; }
        public bool AllowFilter { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    /// <summary>A column of a GridView: a FieldName of the row objects (or unbound data), with its display and sort settings.</summary>
    public class GridColumn
    {
        string caption, fieldName = string.Empty;
        bool visible;
        int visibleIndex = -1, lastVisibleIndex = -1, width = 75;
        ColumnSortOrder sortOrder;
        internal GridView View;

        public string Name { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public RepositoryItem ColumnEdit { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public UnboundColumnType UnboundType { get; set; }

        public string Caption
        {
            get { return caption ?? fieldName; }
            set
            {
                caption = value;
                View?.OnColumnCaptionChanged(this);
            }
        }

        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value ?? string.Empty; }
        }

        public int Width
        {
            get { return width; }
            set
            {
                if (width == value)
                    return;
                width = value;
                View?.OnColumnWidthChanged(this);
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                    return;
                if (View != null && !View.IsInitializing)
                    View.MoveColumn(this, value ? (lastVisibleIndex >= 0 ? lastVisibleIndex : int.MaxValue) : -1);
                else
                {
                    visible = value;
                    if (visible && visibleIndex < 0)
                        visibleIndex = int.MaxValue;
                }
            }
        }

        /// <summary>Position among the visible columns; setting it shows the column there (-1 hides it).</summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                if (View != null && !View.IsInitializing)
                    View.MoveColumn(this, value);
                else
                {
                    visibleIndex = value;
                    visible = value >= 0;
                }
            }
        }

        internal void SetPosition(int index)
        {
            if (visibleIndex >= 0)
                lastVisibleIndex = visibleIndex;
            visibleIndex = index;
            visible = index >= 0;
        }

        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                View?.OnColumnSortChanged(this);
            }
        }

        /// <summary>Position among the sorted (not grouped) columns, -1 when not sorted.</summary>
        public int SortIndex
        {
            get { return View == null ? -1 : View.GetSortIndex(this); }
            set { View?.SetSortIndex(this, value); }
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn c in columns)
                Add(c);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = view;
            base.InsertItem(index, item);
            view.OnColumnsChanged();
            if (item.SortOrder != ColumnSortOrder.None)
                view.OnColumnSortChanged(item);
        }

        protected override void RemoveItem(int index)
        {
            GridColumn c = this[index];
            base.RemoveItem(index);
            c.SortOrder = ColumnSortOrder.None;
            c.View = null;
            view.OnColumnsChanged();
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    /// <summary>The sort order of a view: its columns in sort priority; the first GroupCount of them group the rows.</summary>
    public class GridColumnSortInfoCollection
    {
        internal readonly List<GridColumn> Columns = new List<GridColumn>();

        public void AddRange(GridColumnSortInfo[] infos)
        {
            foreach (GridColumnSortInfo info in infos)
                info.Column.SortOrder = info.SortOrder;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public class BaseView : Component, ISupportInitialize
    {
        int updateCount;

        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        internal bool IsInitializing { get; private set; }
        internal bool IsUpdateLocked => updateCount > 0;
        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                OnEndUpdate();
        }

        internal virtual void OnEndUpdate() { }
        public void BeginInit() { IsInitializing = true; }

        public void EndInit()
        {
            IsInitializing = false;
            OnEndInit();
        }

        internal virtual void OnEndInit() { }
    }

    public class CustomColumnDataEventArgs : EventArgs
    {
        internal CustomColumnDataEventArgs(GridColumn column, object row) { Column = column; Row = row; }
        public GridColumn Column { get; }
        public object Row { get; }
        public object Value { get; set; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        internal CustomColumnSortEventArgs(object value1, object value2, ColumnSortOrder sortOrder) { Value1 = value1; Value2 = value2; SortOrder = sortOrder; }
        public object Value1 { get; }
        public object Value2 { get; }
        public ColumnSortOrder SortOrder { get; }
        /// <summary>The comparison of Value1 with Value2 before the sort direction is applied.</summary>
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class CustomDrawEventArgs : EventArgs
    {
        internal CustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance) { Cache = cache; Bounds = bounds; Appearance = appearance; }
        public GraphicsCache Cache { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
        public Graphics Graphics => Cache.Graphics;
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        internal RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText, GridCellInfo cell)
            : base(cache, bounds, appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
            Cell = cell;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
        public object Cell { get; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class RowObjectCustomDrawEventArgs : CustomDrawEventArgs
    {
        internal RowObjectCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, ObjectInfoArgs info, ObjectPainter painter, int rowHandle)
            : base(cache, bounds, appearance) { Info = info; Painter = painter; RowHandle = rowHandle; }
        public ObjectInfoArgs Info { get; }
        public ObjectPainter Painter { get; }
        public int RowHandle { get; }
    }

    public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Base.Menu
{
    /// <summary>Namespace imported by the energy window; no member of it is used.</summary>
    public class GridViewMenu { }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    /// <summary>Namespace imported by CalrevelGrid; no member of it is used.</summary>
    public class BandedGridView { }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    /// <summary>Namespace imported by CalrevelGrid; no member of it is used.</summary>
    public class LayoutView { }
}

namespace DevExpress.XtraGrid.Localization
{
    /// <summary>Namespace imported by the chart helper; no member of it is used.</summary>
    public class GridLocalizer { }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public class GridOptionsView
    {
        public GridOptionsView() { ColumnAutoWidth = ShowGroupPanel = ShowIndicator = true; }
        public bool ColumnAutoWidth { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
    }

    public class GridViewAppearances
    {
        public AppearanceObject EvenRow { get; } = new AppearanceObject();
        public AppearanceObject OddRow { get; } = new AppearanceObject();
    }

    public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
    {
        internal ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, GridColumn column, GridColumnInfoArgs info, ObjectPainter painter)
            : base(cache, info.Bounds, new AppearanceObject()) { Column = column; Info = info; Painter = painter; }
        public GridColumn Column { get; }
        public GridColumnInfoArgs Info { get; }
        public ObjectPainter Painter { get; }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class RowClickEventArgs : MouseEventArgs
    {
        internal RowClickEventArgs(MouseEventArgs e, int rowHandle) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class RowCellClickEventArgs : RowClickEventArgs
    {
        internal RowCellClickEventArgs(MouseEventArgs e, int rowHandle, GridColumn column) : base(e, rowHandle) { Column = column; }
        public GridColumn Column { get; }
    }

    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        internal RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            Appearance = appearance;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// This stub declares only five hit-test kinds, while the library's enum has many more.
    /// </summary>
    public enum GridHitTest { None, RowCell, Column, GroupRow, EmptyRow }

    /// <summary>
    /// This stub's hit info carries only the hit kind, unlike the library's, which also reports
    /// things such as the row handle and column that were hit.
    /// </summary>
    public class GridHitInfo
    {
        internal GridHitInfo(GridHitTest hitTest) { HitTest = hitTest; }
        public GridHitTest HitTest { get; }
    }

    /// <summary>A data cell being drawn, with the view info of its editor.</summary>
    public class GridCellInfo
    {
        internal GridCellInfo(BaseEditViewInfo viewInfo) { ViewInfo = viewInfo; }
        public BaseEditViewInfo ViewInfo { get; }
    }

    public class GridColumnInfoArgs : HeaderObjectInfoArgs
    {
    }

    /// <summary>A group row being drawn: its column and value, the text shown, and the expand button (empty: none).</summary>
    public class GridGroupRowInfo : ObjectInfoArgs
    {
        internal GridGroupRowInfo(GridColumn column, object editValue, bool expanded) { Column = column; EditValue = editValue; Expanded = expanded; }
        public GridColumn Column { get; }
        public object EditValue { get; }
        internal bool Expanded { get; }
        public string GroupText { get; set; }
        public Rectangle ButtonBounds { get; set; }
        internal Font Font { get; set; }
    }

    public class GridGroupRowPainter : ObjectPainter
    {
        public override void DrawObject(ObjectInfoArgs e)
        {
            GridGroupRowInfo info = (GridGroupRowInfo)e;
            Graphics g = info.Graphics;
            Rectangle b = info.ButtonBounds;
            int textLeft = info.Bounds.Left + 4;
            if (!b.IsEmpty)
            {
                g.FillRectangle(SystemBrushes.Window, b);
                g.DrawRectangle(SystemPens.ControlDark, b);
                int cy = b.Top + b.Height / 2, cx = b.Left + b.Width / 2;
                g.DrawLine(SystemPens.ControlText, b.Left + 2, cy, b.Right - 2, cy);
                if (!info.Expanded)
                    g.DrawLine(SystemPens.ControlText, cx, b.Top + 2, cx, b.Bottom - 2);
                textLeft = b.Right + 6;
            }
            using (Font bold = new Font(info.Font ?? Control.DefaultFont, FontStyle.Bold))
                TextRenderer.DrawText(g, info.GroupText ?? string.Empty, bold, Rectangle.FromLTRB(textLeft, info.Bounds.Top, info.Bounds.Right, info.Bounds.Bottom),
                    SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            g.DrawLine(SystemPens.ControlDark, info.Bounds.Left, info.Bounds.Bottom - 1, info.Bounds.Right, info.Bounds.Bottom - 1);
        }
    }
}
