// Stand-in for the DevExpress suite (which this project can't obtain): the grid view, which sorts, groups and draws the rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// Rows of the grid's data source, sorted by SortInfo and grouped by its first GroupCount columns.
    /// A data row's handle is its position in that order (0, 1, ...); group rows have handles -1, -2, ...
    /// Group rows start collapsed; a click on one with an expand button toggles it.
    /// </summary>
    public class GridView : BaseView
    {
        public const int InvalidRowHandle = int.MinValue;

        class GroupRow
        {
            public object Value;
            public int First, Count;
            public bool Collapsible = true;
        }

        static readonly RepositoryItem defaultEdit = new RepositoryItemTextEdit();
        static readonly object nullKey = new object();
        static readonly HeaderObjectPainter headerPainter = new HeaderObjectPainter();
        static readonly GridGroupRowPainter groupPainter = new GridGroupRowPainter();
        readonly GridColumnSortInfoCollection sortInfo = new GridColumnSortInfoCollection();
        readonly Dictionary<object, bool> expanded = new Dictionary<object, bool>();
        List<int> dataOrder = new List<int>();
        int[] handleOfListIndex = new int[0];
        List<GroupRow> groups = new List<GroupRow>();
        List<int> display = new List<int>();
        IList list;
        PropertyDescriptorCollection props = PropertyDescriptorCollection.Empty;
        int groupCount;
        bool modelDirty = true, columnsDirty = true, displayDirty = true, syncPosted, building, painting, bestFitPosted;

        public GridView() { Columns = new GridColumnCollection(this); }

        public event CustomColumnSortEventHandler CustomColumnSort;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event RowCellClickEventHandler RowCellClick;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowClickEventHandler RowClick;
        public event SelectionChangedEventHandler SelectionChanged;
        /// <summary>Never raised: the cells are not edited in place.</summary>
        public event EventHandler ShownEditor;

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo => sortInfo;
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public int BestFitMaxRowCount { get; set; } = -1;
        public Rectangle CustomizationFormBounds { get; set; }
        public object Images { get; set; }
        /// <summary>
        /// Always null in this stub, because cells are never edited in place; in DevExpress this
        /// returns the in-place editor while a cell is being edited.
        /// </summary>
        public BaseEdit ActiveEditor => null;

        public int GroupCount
        {
            get { return groupCount; }
            set
            {
                groupCount = value;
                OnDataChanged(true);
            }
        }

        DataGridView Dgv => GridControl != null && GridControl.MainView == this ? GridControl.Grid : null;

        int EffectiveGroupCount => Math.Min(groupCount, sortInfo.Columns.Count);

        bool IsGrouped(GridColumn c)
        {
            int i = sortInfo.Columns.IndexOf(c);
            return i >= 0 && i < EffectiveGroupCount;
        }

        /// <summary>The columns shown, in VisibleIndex order; grouped columns are left out.</summary>
        internal List<GridColumn> VisibleColumns => OrderedVisible().Where(c => !IsGrouped(c)).ToList();

        List<GridColumn> OrderedVisible()
        {
            return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => Columns.IndexOf(c)).ToList();
        }

        // ---- column and sort bookkeeping ----

        internal void OnColumnsChanged()
        {
            columnsDirty = true;
            OnDataChanged(false);
        }

        internal void MoveColumn(GridColumn c, int index)
        {
            List<GridColumn> order = OrderedVisible();
            order.Remove(c);
            if (index >= 0)
                order.Insert(Math.Min(index, order.Count), c);
            else
                c.SetPosition(-1);
            for (int i = 0; i < order.Count; i++)
                order[i].SetPosition(i);
            columnsDirty = true;
            ScheduleSync();
        }

        internal override void OnEndInit()
        {
            List<GridColumn> order = OrderedVisible();
            for (int i = 0; i < order.Count; i++)
                order[i].SetPosition(i);
            OnColumnsChanged();
        }

        internal override void OnEndUpdate() { SyncView(); }

        internal void OnColumnCaptionChanged(GridColumn c)
        {
            DataGridViewColumn dc = DgvColumn(c);
            if (dc != null && dc.HeaderText != c.Caption)
                dc.HeaderText = c.Caption;
        }

        internal void OnColumnWidthChanged(GridColumn c)
        {
            DataGridViewColumn dc = DgvColumn(c);
            if (dc == null)
                return;
            if (OptionsView.ColumnAutoWidth)
                dc.FillWeight = Math.Max(1, c.Width);
            else
                dc.Width = Math.Max(dc.MinimumWidth, c.Width);
        }

        internal void OnGridColumnWidthChanged(DataGridViewColumn dc)
        {
            GridColumn c = dc.Tag as GridColumn;
            if (c != null && !OptionsView.ColumnAutoWidth && !building)
                c.Width = dc.Width;
        }

        DataGridViewColumn DgvColumn(GridColumn c)
        {
            DataGridView dgv = Dgv;
            if (dgv == null)
                return null;
            foreach (DataGridViewColumn dc in dgv.Columns)
                if (dc.Tag == c)
                    return dc;
            return null;
        }

        internal void OnColumnSortChanged(GridColumn c)
        {
            List<GridColumn> sorted = sortInfo.Columns;
            if (c.SortOrder == ColumnSortOrder.None)
                sorted.Remove(c);
            else if (!sorted.Contains(c))
                sorted.Add(c);
            OnDataChanged(true);
        }

        internal int GetSortIndex(GridColumn c)
        {
            int i = sortInfo.Columns.IndexOf(c);
            return i < EffectiveGroupCount ? i : i - EffectiveGroupCount;
        }

        internal void SetSortIndex(GridColumn c, int index)
        {
            List<GridColumn> sorted = sortInfo.Columns;
            sorted.Remove(c);
            if (index < 0)
            {
                c.SortOrder = ColumnSortOrder.None;
                return;
            }
            if (c.SortOrder == ColumnSortOrder.None)
                c.SortOrder = ColumnSortOrder.Ascending;
            sorted.Remove(c);
            sorted.Insert(Math.Min(EffectiveGroupCount + index, sorted.Count), c);
            OnDataChanged(true);
        }

        // ---- the row model ----

        internal void OnDataChanged(bool columnsToo)
        {
            modelDirty = true;
            if (columnsToo)
                columnsDirty = true;
            ScheduleSync();
        }

        void ScheduleSync()
        {
            DataGridView dgv = Dgv;
            if (dgv == null || syncPosted || IsInitializing || !dgv.IsHandleCreated)
                return;
            syncPosted = true;
            dgv.BeginInvoke((MethodInvoker)delegate { syncPosted = false; SyncView(); });
        }

        void EnsureModel()
        {
            if (!modelDirty || building || GridControl == null)
                return;
            building = true;
            try
            {
                list = GridControl.List;
                props = GridControl.ItemProperties;
                int n = list == null ? 0 : list.Count;
                List<GridColumn> sortCols = sortInfo.Columns.ToList();
                object[][] keys = new object[n][];
                for (int i = 0; i < n; i++)
                {
                    keys[i] = new object[sortCols.Count];
                    for (int k = 0; k < sortCols.Count; k++)
                        keys[i][k] = ListValue(i, sortCols[k]);
                }
                List<int> order = Enumerable.Range(0, n).ToList();
                order.Sort((a, b) =>
                {
                    for (int k = 0; k < sortCols.Count; k++)
                    {
                        int r = CompareValues(sortCols[k], keys[a][k], keys[b][k]);
                        if (r != 0)
                            return r;
                    }
                    return a.CompareTo(b);
                });
                dataOrder = order;
                handleOfListIndex = new int[n];
                for (int h = 0; h < n; h++)
                    handleOfListIndex[order[h]] = h;
                groups = new List<GroupRow>();
                if (EffectiveGroupCount > 0)
                {
                    for (int h = 0; h < n; h++)
                    {
                        // Groups are formed only from the first sort column. Any GroupCount above
                        // one still gives a single level of group rows here, whereas DevExpress
                        // nests one level of group rows for each grouped column.
                        object v = keys[order[h]][0];
                        if (groups.Count == 0 || !Equals(groups[groups.Count - 1].Value, v))
                            groups.Add(new GroupRow { Value = v, First = h });
                        groups[groups.Count - 1].Count++;
                    }
                }
                modelDirty = false;
                displayDirty = true;
            }
            finally
            {
                building = false;
            }
        }

        int CompareValues(GridColumn c, object v1, object v2)
        {
            int r = 0;
            bool handled = false;
            if (c.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
            {
                CustomColumnSortEventArgs e = new CustomColumnSortEventArgs(v1, v2, c.SortOrder);
                CustomColumnSort(this, e);
                handled = e.Handled;
                r = e.Result;
            }
            if (!handled)
                r = DefaultCompare(v1, v2);
            return c.SortOrder == ColumnSortOrder.Descending ? -r : r;
        }

        static int DefaultCompare(object v1, object v2)
        {
            if (v1 == null || v1 is DBNull)
                return v2 == null || v2 is DBNull ? 0 : -1;
            if (v2 == null || v2 is DBNull)
                return 1;
            if (v1 is IComparable && v1.GetType() == v2.GetType())
                return ((IComparable)v1).CompareTo(v2);
            return string.Compare(v1.ToString(), v2.ToString(), StringComparison.CurrentCulture);
        }

        /// <summary>A cell value by list position: the row's FieldName property, or CustomUnboundColumnData.</summary>
        object ListValue(int listIndex, GridColumn c)
        {
            object row = list[listIndex];
            if (c.UnboundType != UnboundColumnType.Bound)
            {
                CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(c, row);
                CustomUnboundColumnData?.Invoke(this, e);
                return e.Value;
            }
            PropertyDescriptor pd = c.FieldName.Length == 0 ? null : props.Find(c.FieldName, false);
            return pd == null || row == null ? null : pd.GetValue(row);
        }

        object ValueAt(int rowHandle, GridColumn c)
        {
            if (rowHandle < 0 || rowHandle >= dataOrder.Count || list == null || dataOrder[rowHandle] >= list.Count)
                return null;
            return ListValue(dataOrder[rowHandle], c);
        }

        static RepositoryItem Edit(GridColumn c) { return c.ColumnEdit ?? defaultEdit; }

        string DisplayTextAt(int rowHandle, GridColumn c) { return Edit(c).GetDisplayText(c.DisplayFormat, ValueAt(rowHandle, c)); }

        string DefaultGroupText(GroupRow g)
        {
            GridColumn c = sortInfo.Columns[0];
            return c.Caption + ": " + Edit(c).GetDisplayText(c.DisplayFormat, g.Value);
        }

        bool IsExpanded(GroupRow g)
        {
            bool e;
            return expanded.TryGetValue(g.Value ?? nullKey, out e) && e;
        }

        // ---- public row access ----

        public int GetDataSourceRowIndex(int rowHandle)
        {
            EnsureModel();
            return rowHandle >= 0 && rowHandle < dataOrder.Count ? dataOrder[rowHandle] : InvalidRowHandle;
        }

        public int GetRowHandle(int dataSourceIndex)
        {
            EnsureModel();
            return dataSourceIndex >= 0 && dataSourceIndex < handleOfListIndex.Length ? handleOfListIndex[dataSourceIndex] : InvalidRowHandle;
        }

        public object GetRow(int rowHandle)
        {
            EnsureModel();
            return rowHandle >= 0 && rowHandle < dataOrder.Count && dataOrder[rowHandle] < list.Count ? list[dataOrder[rowHandle]] : null;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            EnsureModel();
            return ValueAt(rowHandle, column);
        }

        public object GetFocusedRow() { return GetRow(FocusedRowHandle); }

        public string GetFocusedDisplayText()
        {
            GridColumn c = FocusedColumn;
            return c == null ? string.Empty : DisplayTextAt(FocusedRowHandle, c);
        }

        public int FocusedRowHandle
        {
            get
            {
                SyncView();
                DataGridView dgv = Dgv;
                int d = dgv == null || dgv.CurrentCell == null ? -1 : dgv.CurrentCell.RowIndex;
                return d >= 0 && d < display.Count ? display[d] : InvalidRowHandle;
            }
            set
            {
                SyncView();
                if (value >= 0 && value < dataOrder.Count && display.IndexOf(value) < 0)
                {
                    foreach (GroupRow g in groups)
                        if (value >= g.First && value < g.First + g.Count)
                            expanded[g.Value ?? nullKey] = true;
                    displayDirty = true;
                    SyncView();
                }
                FocusDisplayRow(display.IndexOf(value));
            }
        }

        public GridColumn FocusedColumn
        {
            get
            {
                DataGridView dgv = Dgv;
                return dgv == null || dgv.CurrentCell == null ? null : dgv.Columns[dgv.CurrentCell.ColumnIndex].Tag as GridColumn;
            }
            set
            {
                DataGridViewColumn dc = DgvColumn(value);
                DataGridView dgv = Dgv;
                if (dc != null && dgv.CurrentCell != null)
                    dgv.CurrentCell = dgv[dc.Index, dgv.CurrentCell.RowIndex];
            }
        }

        /// <summary>The handles of the selected rows, in display order.</summary>
        public int[] GetSelectedRows()
        {
            SyncView();
            DataGridView dgv = Dgv;
            if (dgv == null)
                return new int[0];
            return dgv.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Where(i => i < display.Count)
                .OrderBy(i => i).Select(i => display[i]).ToArray();
        }

        public void ExpandGroupRow(int rowHandle)
        {
            EnsureModel();
            int g = -rowHandle - 1;
            if (g < 0 || g >= groups.Count || IsExpanded(groups[g]))
                return;
            expanded[groups[g].Value ?? nullKey] = true;
            displayDirty = true;
            ScheduleSync();
        }

        /// <summary>
        /// This stub reports only column headers, group rows, data cells and empty space, and
        /// returns None for everything else. DevExpress also tells apart other areas, such as the
        /// row indicator and column edges.
        /// </summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            DataGridView.HitTestInfo hit = Dgv == null ? DataGridView.HitTestInfo.Nowhere : Dgv.HitTest(pt.X, pt.Y);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                return new GridHitInfo(GridHitTest.Column);
            if (hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex < display.Count)
                return new GridHitInfo(display[hit.RowIndex] < 0 ? GridHitTest.GroupRow : GridHitTest.RowCell);
            return new GridHitInfo(hit.Type == DataGridViewHitTestType.None ? GridHitTest.EmptyRow : GridHitTest.None);
        }

        /// <summary>Sets each shown column's width to fit its caption and the texts of its first BestFitMaxRowCount rows.</summary>
        public void BestFitColumns()
        {
            DataGridView dgv = Dgv;
            if (dgv == null)
                return;
            if (painting)
            {
                if (!bestFitPosted && dgv.IsHandleCreated)
                {
                    bestFitPosted = true;
                    dgv.BeginInvoke((MethodInvoker)delegate { bestFitPosted = false; BestFitColumns(); });
                }
                return;
            }
            EnsureModel();
            int rows = BestFitMaxRowCount < 0 ? dataOrder.Count : Math.Min(BestFitMaxRowCount, dataOrder.Count);
            foreach (GridColumn c in VisibleColumns)
            {
                int w = TextRenderer.MeasureText(c.OptionsColumn.ShowCaption ? c.Caption : string.Empty, dgv.Font).Width + 24;
                bool picture = c.ColumnEdit is RepositoryItemPictureEdit || c.ColumnEdit is RepositoryItemCheckEdit;
                for (int h = 0; h < rows && !picture; h++)
                    w = Math.Max(w, TextRenderer.MeasureText(DisplayTextAt(h, c), c.AppearanceCell.Font ?? dgv.Font).Width + 12);
                c.Width = w;
            }
        }

        // ---- the DataGridView ----

        /// <summary>Brings the DataGridView up to date: options, columns, then the rows in display order.</summary>
        internal void SyncView()
        {
            DataGridView dgv = Dgv;
            if (dgv == null || IsInitializing || IsUpdateLocked || building || painting)
                return;
            dgv.MultiSelect = OptionsSelection.MultiSelect;
            dgv.RowHeadersVisible = OptionsView.ShowIndicator;
            dgv.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            EnsureModel();
            if (!columnsDirty && !displayDirty)
                return;
            int focused = FocusedRowHandleRaw(dgv);
            building = true;
            try
            {
                if (columnsDirty)
                {
                    dgv.RowCount = 0;
                    dgv.Columns.Clear();
                    foreach (GridColumn c in VisibleColumns)
                    {
                        dgv.Columns.Add(new DataGridViewTextBoxColumn
                        {
                            Tag = c,
                            HeaderText = c.Caption,
                            SortMode = DataGridViewColumnSortMode.NotSortable,
                            MinimumWidth = 5,
                            FillWeight = Math.Max(1, c.Width),
                            Width = Math.Max(5, c.Width)
                        });
                    }
                    columnsDirty = false;
                }
                display = new List<int>();
                if (groups.Count == 0)
                    display.AddRange(dataOrder.Select((li, h) => h));
                for (int g = 0; g < groups.Count; g++)
                {
                    display.Add(-g - 1);
                    if (IsExpanded(groups[g]))
                        display.AddRange(Enumerable.Range(groups[g].First, groups[g].Count));
                }
                displayDirty = false;
                dgv.RowCount = 0;
                if (dgv.Columns.Count > 0)
                    dgv.RowCount = display.Count;
            }
            finally
            {
                building = false;
            }
            int d = display.IndexOf(focused);
            FocusDisplayRow(d >= 0 ? d : 0);
            dgv.Invalidate();
        }

        int FocusedRowHandleRaw(DataGridView dgv)
        {
            int d = dgv.CurrentCell == null ? -1 : dgv.CurrentCell.RowIndex;
            return d >= 0 && d < display.Count && dgv.RowCount == display.Count ? display[d] : InvalidRowHandle;
        }

        void FocusDisplayRow(int d)
        {
            DataGridView dgv = Dgv;
            if (dgv == null)
                return;
            building = true;
            try
            {
                dgv.ClearSelection();
                if (d >= 0 && d < dgv.RowCount && dgv.Columns.Count > 0)
                {
                    dgv.CurrentCell = dgv[dgv.CurrentCell == null ? 0 : dgv.CurrentCell.ColumnIndex, d];
                    dgv.Rows[d].Selected = true;
                }
                else
                    dgv.CurrentCell = null;
            }
            finally
            {
                building = false;
            }
            OnSelectionChanged();
        }

        internal void OnSelectionChanged()
        {
            if (!building)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
        }

        internal void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= display.Count || e.ColumnIndex < 0)
                return;
            int h = display[e.RowIndex];
            GridColumn c = (GridColumn)Dgv.Columns[e.ColumnIndex].Tag;
            e.Value = h >= 0 ? DisplayTextAt(h, c) : string.Empty;
        }

        internal void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex < 0 || (e.RowIndex >= 0 && e.RowIndex >= display.Count))
                return;
            GridColumn c = (GridColumn)Dgv.Columns[e.ColumnIndex].Tag;
            painting = true;
            try
            {
                using (GraphicsCache cache = new GraphicsCache(e.Graphics))
                {
                    if (e.RowIndex < 0)
                        PaintHeader(e, c, cache);
                    else if (display[e.RowIndex] >= 0)
                        PaintCell(e, c, display[e.RowIndex], cache);
                }
            }
            finally
            {
                painting = false;
            }
            e.Handled = true;
        }

        void PaintHeader(DataGridViewCellPaintingEventArgs e, GridColumn c, GraphicsCache cache)
        {
            GridColumnInfoArgs info = new GridColumnInfoArgs
            {
                Bounds = e.CellBounds,
                Cache = cache,
                Caption = c.OptionsColumn.ShowCaption ? c.Caption : string.Empty,
                Font = Dgv.ColumnHeadersDefaultCellStyle.Font ?? Dgv.Font
            };
            info.InnerElements.Add(new DrawElementInfo(new SortedShapeObjectInfoArgs { SortOrder = c.SortOrder }) { Visible = c.SortOrder != ColumnSortOrder.None });
            headerPainter.CalcObjectBounds(info);
            e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
            ColumnHeaderCustomDrawEventArgs args = new ColumnHeaderCustomDrawEventArgs(cache, c, info, headerPainter);
            CustomDrawColumnHeader?.Invoke(this, args);
            if (!args.Handled)
                headerPainter.DrawObject(info);
        }

        void PaintCell(DataGridViewCellPaintingEventArgs e, GridColumn c, int h, GraphicsCache cache)
        {
            object value = ValueAt(h, c);
            RepositoryItem item = Edit(c);
            BaseEditViewInfo vi = item.CreateViewInfo();
            AppearanceObject app = vi.Appearance;
            // The EvenRow and OddRow back colors apply here whenever they are set. DevExpress uses
            // them only when OptionsView.EnableAppearanceEvenRow or EnableAppearanceOddRow is
            // turned on.
            AppearanceObject rowApp = h % 2 == 0 ? Appearance.EvenRow : Appearance.OddRow;
            app.BackColor = !c.AppearanceCell.BackColor.IsEmpty ? c.AppearanceCell.BackColor : !rowApp.BackColor.IsEmpty ? rowApp.BackColor : e.CellStyle.BackColor;
            app.ForeColor = !c.AppearanceCell.ForeColor.IsEmpty ? c.AppearanceCell.ForeColor : app.ForeColor;
            app.Font = c.AppearanceCell.Font ?? app.Font ?? e.CellStyle.Font;
            Color fore = app.ForeColor;
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(h, c, value, app));
            if ((e.State & DataGridViewElementStates.Selected) != 0)
            {
                app.BackColor = e.CellStyle.SelectionBackColor;
                if (app.ForeColor == fore)
                    app.ForeColor = e.CellStyle.SelectionForeColor;
            }
            vi.EditValue = value;
            vi.DisplayText = e.FormattedValue as string ?? string.Empty;
            vi.Bounds = e.CellBounds;
            RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(cache, e.CellBounds, app, h, c, value, vi.DisplayText, new GridCellInfo(vi));
            CustomDrawCell?.Invoke(this, args);
            if (args.Handled)
                return;
            e.Graphics.FillRectangle(app.GetBackBrush(cache), e.CellBounds);
            vi.DisplayText = args.DisplayText;
            // Editor buttons are drawn only when the column asks to show them always.
            BaseEditPainter painter = item is RepositoryItemButtonEdit && c.ShowButtonMode != ShowButtonModeEnum.ShowAlways ? new BaseEditPainter() : item.CreatePainter();
            painter.Draw(new ControlGraphicsInfoArgs(vi, cache, Rectangle.FromLTRB(e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1)));
            using (Pen p = new Pen(Dgv.GridColor))
            {
                e.Graphics.DrawLine(p, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                e.Graphics.DrawLine(p, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
            }
        }

        internal void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            if (e.RowIndex >= display.Count || display[e.RowIndex] >= 0 || -display[e.RowIndex] - 1 >= groups.Count)
                return;
            int h = display[e.RowIndex];
            GroupRow g = groups[-h - 1];
            Rectangle b = e.RowBounds;
            painting = true;
            try
            {
                using (GraphicsCache cache = new GraphicsCache(e.Graphics))
                {
                    GridGroupRowInfo info = new GridGroupRowInfo(sortInfo.Columns[0], g.Value, IsExpanded(g))
                    {
                        Bounds = b,
                        Cache = cache,
                        Font = Dgv.Font,
                        GroupText = DefaultGroupText(g),
                        ButtonBounds = new Rectangle(b.Left + 4, b.Top + (b.Height - 9) / 2, 9, 9)
                    };
                    AppearanceObject app = new AppearanceObject { BackColor = SystemColors.ControlLight };
                    RowObjectCustomDrawEventArgs args = new RowObjectCustomDrawEventArgs(cache, b, app, info, groupPainter, h);
                    CustomDrawGroupRow?.Invoke(this, args);
                    g.Collapsible = !info.ButtonBounds.IsEmpty;
                    if (!args.Handled)
                    {
                        e.Graphics.FillRectangle(app.GetBackBrush(cache), b);
                        groupPainter.DrawObject(info);
                    }
                }
            }
            finally
            {
                painting = false;
            }
        }

        internal void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            DataGridView dgv = Dgv;
            if (e.RowIndex < 0 || e.RowIndex >= display.Count)
                return;
            int h = display[e.RowIndex];
            Rectangle cell = e.ColumnIndex >= 0 ? dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false) : dgv.GetRowDisplayRectangle(e.RowIndex, false);
            MouseEventArgs m = new MouseEventArgs(e.Button, e.Clicks, cell.X + e.X, cell.Y + e.Y, e.Delta);
            GridColumn c = e.ColumnIndex >= 0 ? dgv.Columns[e.ColumnIndex].Tag as GridColumn : null;
            if (h >= 0 && c != null && RowCellClick != null)
                RowCellClick(this, new RowCellClickEventArgs(m, h, c));
            RowClick?.Invoke(this, new RowClickEventArgs(m, h));
            if (h < 0 && -h - 1 < groups.Count && e.Clicks == 1 && e.Button == MouseButtons.Left && groups[-h - 1].Collapsible)
            {
                GroupRow g = groups[-h - 1];
                expanded[g.Value ?? nullKey] = !IsExpanded(g);
                displayDirty = true;
                dgv.BeginInvoke((MethodInvoker)delegate { SyncView(); FocusedRowHandle = h; });
            }
        }

        internal void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            GridColumn c = e.ColumnIndex >= 0 ? Dgv.Columns[e.ColumnIndex].Tag as GridColumn : null;
            if (c == null || e.Button != MouseButtons.Left || c.OptionsColumn.AllowSort == DefaultBoolean.False)
                return;
            // A click always makes this the only sort column after the grouped ones and ignores
            // Shift. In DevExpress, Shift+click adds the column to the existing sort instead of
            // replacing it.
            ColumnSortOrder next = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            foreach (GridColumn s in sortInfo.Columns.Skip(EffectiveGroupCount).ToList())
                if (s != c)
                    s.SortOrder = ColumnSortOrder.None;
            c.SortOrder = next;
            SyncView();
        }

        // ---- printing ----

        /// <summary>The shown columns and every row (group rows as a text line) as printed and exported texts and values.</summary>
        internal PrintTable CreatePrintTable()
        {
            EnsureModel();
            List<GridColumn> cols = VisibleColumns;
            PrintTable t = new PrintTable
            {
                Captions = cols.Select(c => c.Caption).ToArray(),
                Widths = cols.Select(c => c.Width).ToArray(),
                Font = GridControl.Font
            };
            IEnumerable<GroupRow> parts = groups.Count > 0 ? (IEnumerable<GroupRow>)groups : new[] { new GroupRow { First = 0, Count = dataOrder.Count } };
            foreach (GroupRow g in parts)
            {
                if (groups.Count > 0)
                    t.Rows.Add(new PrintRow { GroupText = DefaultGroupText(g) });
                for (int h = g.First; h < g.First + g.Count; h++)
                {
                    object[] values = cols.Select(c => ValueAt(h, c)).ToArray();
                    string[] texts = cols.Select((c, i) => Edit(c).GetBrick(new PrintCellHelperInfo { EditValue = values[i], Format = c.DisplayFormat }).Text).ToArray();
                    t.Rows.Add(new PrintRow { Values = values, Texts = texts });
                }
            }
            return t;
        }
    }
}
