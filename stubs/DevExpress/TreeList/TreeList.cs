// Stand-in for the DevExpress suite (XtraTreeList), which can't be obtained here: a tree of rows with
// columns, drawn on a System.Windows.Forms control. It has expand buttons, node check boxes, single or
// multiple selection, custom-drawn column headers and an export to .xlsx. Only what this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control
    {
        /// <summary>
        /// Header and row heights are fixed here, whereas the DevExpress TreeList works them out
        /// from the appearance fonts unless its ColumnPanelRowHeight or RowHeight is set.
        /// </summary>
        private const int HeaderHeight = 22, RowHeight = 20, LevelIndent = 18, CheckWidth = 18;
        private readonly TreeListColumnCollection columns;
        private readonly TreeListNodes nodes;
        private readonly TreeListMultiSelection selection;
        private readonly RepositoryItemCollection repositoryItems = new RepositoryItemCollection();
        private readonly RepositoryItemTextEdit defaultEdit = new RepositoryItemTextEdit();
        private readonly HeaderObjectPainter headerPainter = new HeaderObjectPainter();
        private readonly VScrollBar vScroll = new VScrollBar { Dock = DockStyle.Right, Visible = false };
        private TreeListViewInfo viewInfo;
        private bool viewInfoValid;
        private TreeListNode focusedNode;
        private int lockUpdate;

        public TreeList()
        {
            columns = new TreeListColumnCollection(this);
            nodes = new TreeListNodes(this, null);
            selection = new TreeListMultiSelection(this);
            NodesIterator = new TreeListNodesIterator(this);
            OptionsBehavior = new TreeListOptionsBehavior();
            OptionsSelection = new TreeListOptionsSelection();
            OptionsView = new TreeListOptionsView(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            vScroll.ValueChanged += delegate { LayoutChanged(); };
            Controls.Add(vScroll);
        }

        public event EventHandler SelectionChanged;
        /// <summary>Raised when a click on a check box is about to change it; the handler may pick the new state.</summary>
        public event CheckNodeEventHandler BeforeCheckNode;
        public event NodeEventHandler AfterCheckNode;
        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;

        public TreeListColumnCollection Columns
        {
            get { return columns; }
        }

        /// <summary>The root nodes.</summary>
        public TreeListNodes Nodes
        {
            get { return nodes; }
        }

        public TreeListMultiSelection Selection
        {
            get { return selection; }
        }

        public RepositoryItemCollection RepositoryItems
        {
            get { return repositoryItems; }
        }

        public TreeListNodesIterator NodesIterator { get; private set; }
        public TreeListOptionsBehavior OptionsBehavior { get; private set; }
        public TreeListOptionsSelection OptionsSelection { get; private set; }
        public TreeListOptionsView OptionsView { get; private set; }

        public int AllNodesCount
        {
            get { return AllNodes().Count; }
        }

        public TreeListViewInfo ViewInfo
        {
            get
            {
                if (!viewInfoValid)
                    CalcViewInfo();
                return viewInfo;
            }
        }

        /// <summary>Holds back repainting until the matching EndUpdate.</summary>
        public void BeginUpdate()
        {
            lockUpdate++;
        }

        public void EndUpdate()
        {
            if (lockUpdate > 0 && --lockUpdate == 0)
                LayoutChanged();
        }

        public void InvalidateColumnPanel()
        {
            Invalidate(ViewInfo.HeaderBounds);
        }

        internal void LayoutChanged()
        {
            viewInfoValid = false;
            if (lockUpdate == 0)
                Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutChanged();
        }

        internal List<TreeListNode> AllNodes()
        {
            List<TreeListNode> all = new List<TreeListNode>();
            AddNodes(all, nodes, false);
            return all;
        }

        /// <summary>The nodes in display order, those under collapsed parents left out.</summary>
        private List<TreeListNode> VisibleNodes()
        {
            List<TreeListNode> shown = new List<TreeListNode>();
            AddNodes(shown, nodes, true);
            return shown;
        }

        private static void AddNodes(List<TreeListNode> list, TreeListNodes level, bool expandedOnly)
        {
            foreach (TreeListNode node in level)
            {
                list.Add(node);
                if (!expandedOnly || node.Expanded)
                    AddNodes(list, node.Nodes, expandedOnly);
            }
        }

        internal void SetSelected(TreeListNode node, bool value, bool raise)
        {
            if (node.Selected == value)
                return;
            if (value && !OptionsSelection.MultiSelect)
            {
                foreach (TreeListNode n in selection.List)
                    n.SetSelectedCore(false);
                selection.List.Clear();
            }
            node.SetSelectedCore(value);
            if (value)
                selection.List.Add(node);
            else
                selection.List.Remove(node);
            Invalidate();
            if (raise)
                OnSelectionChanged();
        }

        /// <summary>Makes these nodes (none for null) the whole selection and raises SelectionChanged once.</summary>
        internal void SelectOnly(IEnumerable<TreeListNode> selected)
        {
            foreach (TreeListNode n in selection.List)
                n.SetSelectedCore(false);
            selection.List.Clear();
            if (selected != null)
                foreach (TreeListNode n in selected)
                    SetSelected(n, true, false);
            Invalidate();
            OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        private void CalcViewInfo()
        {
            TreeListViewInfo vi = new TreeListViewInfo();
            List<TreeListNode> shown = VisibleNodes();
            int fit = Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight);
            bool scroll = shown.Count > fit;
            vScroll.Visible = scroll;
            if (scroll)
            {
                vScroll.Maximum = shown.Count - 1;
                vScroll.LargeChange = fit;
                vScroll.Value = Math.Min(vScroll.Value, shown.Count - fit);
            }
            else
                vScroll.Value = 0;
            int width = ClientSize.Width - (scroll ? vScroll.Width : 0);
            vi.HeaderBounds = new Rectangle(0, 0, width, HeaderHeight);

            // Columns keep their widths; the last one also takes the room left on the right.
            List<TreeListColumn> cols = columns.Visible();
            int x = 0;
            for (int i = 0; i < cols.Count; i++)
            {
                int w = i == cols.Count - 1 ? Math.Max(cols[i].Width, width - x) : cols[i].Width;
                ColumnInfo ci = new ColumnInfo(cols[i]);
                ci.Bounds = new Rectangle(x, 0, w, HeaderHeight);
                headerPainter.CalcObjectBounds(ci);
                vi.ColumnsInfo.Columns.Add(ci);
                x += w;
            }

            int y = HeaderHeight;
            for (int i = vScroll.Value; i < shown.Count && y < ClientSize.Height; i++, y += RowHeight)
            {
                TreeListNode node = shown[i];
                RowInfo ri = new RowInfo(node);
                ri.Bounds = new Rectangle(0, y, width, RowHeight);
                int left = node.Level * LevelIndent + (OptionsView.ShowRoot ? LevelIndent : 0);
                if (node.Nodes.Count > 0 && left > 0)
                    ri.ButtonBounds = new Rectangle(left - LevelIndent + 4, y + (RowHeight - 9) / 2, 9, 9);
                if (OptionsView.ShowCheckBoxes)
                {
                    ri.CheckBounds = new Rectangle(left + 2, y + (RowHeight - 13) / 2, 13, 13);
                    left += CheckWidth;
                }
                ri.DataLeft = left;
                vi.RowsInfo.Rows.Add(ri);
            }
            viewInfo = vi;
            viewInfoValid = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TreeListViewInfo vi = ViewInfo;
            Graphics g = e.Graphics;
            using (GraphicsCache cache = new GraphicsCache(g))
            {
                g.FillRectangle(SystemBrushes.Control, vi.HeaderBounds);
                foreach (ColumnInfo ci in vi.ColumnsInfo.Columns)
                {
                    ci.Cache = cache;
                    ci.State = ObjectState.Normal;
                    headerPainter.CalcObjectBounds(ci);
                    CustomDrawColumnHeaderEventArgs args = new CustomDrawColumnHeaderEventArgs(ci.Column, g, ci, headerPainter);
                    if (CustomDrawColumnHeader != null)
                        CustomDrawColumnHeader(this, args);
                    if (!args.Handled)
                        headerPainter.DrawObject(ci);
                }
                foreach (RowInfo ri in vi.RowsInfo.Rows)
                    DrawRow(g, cache, vi, ri);
            }
        }

        private void DrawRow(Graphics g, GraphicsCache cache, TreeListViewInfo vi, RowInfo ri)
        {
            TreeListNode node = ri.Node;
            if (node.Selected)
                g.FillRectangle(SystemBrushes.Highlight, ri.Bounds);
            if (!ri.ButtonBounds.IsEmpty)
            {
                Rectangle b = ri.ButtonBounds;
                g.FillRectangle(SystemBrushes.Window, b);
                g.DrawRectangle(SystemPens.ControlDark, b);
                g.DrawLine(SystemPens.ControlText, b.Left + 2, b.Top + 4, b.Right - 2, b.Top + 4);
                if (!node.Expanded)
                    g.DrawLine(SystemPens.ControlText, b.Left + 4, b.Top + 2, b.Left + 4, b.Bottom - 2);
            }
            if (!ri.CheckBounds.IsEmpty)
            {
                if (node.CheckState == CheckState.Indeterminate)
                    ControlPaint.DrawMixedCheckBox(g, ri.CheckBounds, ButtonState.Checked);
                else
                    ControlPaint.DrawCheckBox(g, ri.CheckBounds, node.CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal);
            }
            for (int i = 0; i < vi.ColumnsInfo.Columns.Count; i++)
            {
                ColumnInfo ci = vi.ColumnsInfo.Columns[i];
                Rectangle cell = Rectangle.FromLTRB(i == 0 ? Math.Max(ci.Bounds.Left, ri.DataLeft) : ci.Bounds.Left, ri.Bounds.Top, ci.Bounds.Right, ri.Bounds.Bottom);
                RepositoryItem item = ci.Column.ColumnEdit ?? defaultEdit;
                object value = node.GetValue(ci.Column);
                BaseEditViewInfo evi = item.CreateViewInfo();
                evi.EditValue = value;
                evi.DisplayText = item.GetDisplayText(null, value);
                evi.Bounds = cell;
                if (node.Selected)
                    evi.Appearance.ForeColor = SystemColors.HighlightText;
                evi.CalcViewInfo(g);
                item.CreatePainter().Draw(new ControlGraphicsInfoArgs(evi, cache, cell));
            }
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            TreeListViewInfo vi = ViewInfo;
            TreeListColumn col = null;
            foreach (ColumnInfo ci in vi.ColumnsInfo.Columns)
                if (pt.X >= ci.Bounds.Left && pt.X < ci.Bounds.Right)
                    col = ci.Column;
            if (vi.HeaderBounds.Contains(pt))
                return new TreeListHitInfo(col, null, false, false);
            foreach (RowInfo ri in vi.RowsInfo.Rows)
            {
                if (ri.Bounds.Contains(pt))
                {
                    bool inButton = !ri.ButtonBounds.IsEmpty && Rectangle.Inflate(ri.ButtonBounds, 3, 3).Contains(pt);
                    return new TreeListHitInfo(col, ri.Node, inButton, ri.CheckBounds.Contains(pt));
                }
            }
            return new TreeListHitInfo(null, null, false, false);
        }

        /// <summary>
        /// A click on an expand button folds the node, one on a check box changes its check state, and one on a
        /// row selects it (Ctrl adds or removes it, Shift selects a range when MultiSelect is on).
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // In this stub only the mouse moves focus and selection, while the DevExpress TreeList
            // also moves the focused node and selects with the arrow keys.
            base.OnMouseDown(e);
            Focus();
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            if (e.Button != MouseButtons.Left || hit.Node == null)
                return;
            if (hit.InButton)
                hit.Node.Expanded = !hit.Node.Expanded;
            else if (hit.InCheckBox)
                ChangeCheckState(hit.Node);
            else
            {
                bool multi = OptionsSelection.MultiSelect;
                if (multi && (ModifierKeys & Keys.Control) != 0)
                    hit.Node.Selected = !hit.Node.Selected;
                else if (multi && (ModifierKeys & Keys.Shift) != 0 && focusedNode != null)
                {
                    List<TreeListNode> shown = VisibleNodes();
                    int a = shown.IndexOf(focusedNode), b = shown.IndexOf(hit.Node);
                    SelectOnly(shown.GetRange(Math.Min(a, b), Math.Abs(a - b) + 1));
                }
                else
                    SelectOnly(new[] { hit.Node });
                focusedNode = hit.Node;
            }
        }

        private void ChangeCheckState(TreeListNode node)
        {
            CheckState prev = node.CheckState;
            CheckState next = prev == CheckState.Unchecked ? CheckState.Checked
                : prev == CheckState.Checked && OptionsBehavior.AllowIndeterminateCheckState ? CheckState.Indeterminate : CheckState.Unchecked;
            CheckNodeEventArgs args = new CheckNodeEventArgs(node, prev, next);
            if (BeforeCheckNode != null)
                BeforeCheckNode(this, args);
            node.CheckState = args.State;
            if (AfterCheckNode != null)
                AfterCheckNode(this, new NodeEventArgs(node));
        }

        /// <summary>A MouseUp handler may throw HideException to take the click for itself; it is caught here.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            try
            {
                base.OnMouseUp(e);
            }
            catch (HideException)
            {
            }
        }

        /// <summary>
        /// Writes the visible columns of every node (collapsed ones too, in tree order) to an .xlsx workbook, under a
        /// row of captions. A column's editor gives the cell text through GetBrick; numbers stay numbers unless the
        /// text export mode is Text. The first column's text is indented two spaces a level.
        /// </summary>
        public void ExportToXlsx(string filePath, XlsxExportOptions options)
        {
            bool asText = options != null && options.TextExportMode == TextExportMode.Text;
            List<TreeListColumn> cols = columns.Visible();
            List<object[]> rows = new List<object[]>();
            rows.Add(cols.ConvertAll(c => (object)c.Caption).ToArray());
            foreach (TreeListNode node in AllNodes())
            {
                object[] cells = new object[cols.Count];
                for (int i = 0; i < cols.Count; i++)
                {
                    object value = node.GetValue(cols[i]);
                    string text = cols[i].ColumnEdit != null
                        ? cols[i].ColumnEdit.GetBrick(new XtraEditors.PrintCellHelperInfo { EditValue = value }).Text
                        : defaultEdit.GetDisplayText(null, value);
                    cells[i] = !asText && XlsxWriter.IsNumber(value) ? value : (i == 0 ? new string(' ', 2 * node.Level) : "") + text;
                }
                rows.Add(cells);
            }
            XlsxWriter.Write(filePath, rows);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (vScroll.Visible)
                vScroll.Value = Math.Max(0, Math.Min(vScroll.Maximum - vScroll.LargeChange + 1, vScroll.Value - e.Delta / 40));
        }
    }
}
