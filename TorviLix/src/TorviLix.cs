/*
 * Wraps a DevExpress TreeList so that node check boxes and node selection follow each other, and
 * adds an Xlsx export menu item. MakeCalrevelTree creates the wrapper and its TreeExtras, sets
 * view options and hooks the selection, check, mouse-up and header-drawing events. Checking a node
 * changes the selection of that node or its subtree, and each selection change recomputes the
 * check state of every node. The SubSelecting and SelectingAll flags in TreeExtras are set while
 * code selects many nodes in one go. In multi-select mode the first visible header gets a drawn
 * check box, and clicking that spot selects or clears all nodes.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using TorviLix.TreeOperations;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.ViewInfo;
using TorviLix.CustomControls;
using ZalraNo;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using System.Drawing;
using DevExpress.XtraEditors.Repository;

namespace TorviLix
{
    public class CalrevelTree
    {
        /// <summary>
        /// Shared by every wrapper; AddStandardMenuItems sets its TextExportMode to Text before any
        /// export can use it.
        /// </summary>
        static DevExpress.XtraPrinting.XlsxExportOptions xlsxOptions =
               new DevExpress.XtraPrinting.XlsxExportOptions();
        private TreeList tree;
        private TreeExtras extras;

        public TreeList Tree
        {
            get { return tree; }
        }

        public TreeExtras Extras
        {
            get { return extras; }
        }

        /// <summary>
        /// Read when events are wired, to decide whether headers are custom drawn, and on every
        /// mouse-up, to decide whether a header click toggles select-all.
        /// </summary>
        internal bool chkAllHeaderEnabled = true;
        
        /// <summary>
        /// Internal so instances come only from MakeCalrevelTree, which sets tree and extras before
        /// handlers are wired.
        /// </summary>
        internal CalrevelTree()
        {
        }

        public static CalrevelTree MakeCalrevelTree(TreeList tree)
        {
            return MakeCalrevelTree(tree, true);
        }

        public static CalrevelTree MakeCalrevelTree(TreeList tree, bool chkAllHeaderEnabled)
        {
            CalrevelTree mTree = new CalrevelTree();
            mTree.tree = tree;
            mTree.chkAllHeaderEnabled = chkAllHeaderEnabled;
            // Extras must exist before MakeCalrevelTree() runs, because it reads extras.ChkColumns.
            mTree.extras = new TreeExtras(tree);
            mTree.MakeCalrevelTree();
            return mTree;
        }

        internal void MakeCalrevelTree()
        {
            tree.OptionsSelection.EnableAppearanceFocusedCell = false;
            tree.OptionsView.ShowRoot = true;
            tree.OptionsView.ShowIndicator = false;

            tree.SelectionChanged += new EventHandler(CalrevelTree_SelectionChanged);
            tree.BeforeCheckNode += new CheckNodeEventHandler(tree_BeforeCheckNode);
            tree.AfterCheckNode += new NodeEventHandler(CalrevelTree_AfterCheckNode);
            tree.MouseUp += new MouseEventHandler(CalrevelTree_MouseUp);

            // Parents use Indeterminate to mean "whole subtree selected": tree_BeforeCheckNode
            // cycles into it and CheckSelectedInSubTree sets it.
            tree.OptionsBehavior.AllowIndeterminateCheckState = true;

            // The check boxes and the header box appear only in multi-select mode, but the check
            // and selection handlers above are attached either way.
            if (tree.OptionsSelection.MultiSelect)
            {
                tree.OptionsView.ShowCheckBoxes = true;
                if (chkAllHeaderEnabled || extras.ChkColumns.Count > 0)
                    tree.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(CalrevelTree_CustomDrawColumnHeader);
            }
        }

        /// <summary>
        /// Leaves toggle between Unchecked and Checked. Parents cycle Unchecked, Checked,
        /// Indeterminate, back to Unchecked. CalrevelTree_AfterCheckNode reads Checked as "select
        /// this node", Indeterminate as "select the subtree" and Unchecked as "clear the subtree".
        /// </summary>
        private void tree_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            if (e.Node.Nodes.Count == 0)
            {
                e.State = e.PrevState == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked;
            }
            else
            {
                if (e.PrevState == CheckState.Unchecked)
                    e.State = CheckState.Checked;
                else if (e.PrevState == CheckState.Checked)
                    e.State = CheckState.Indeterminate;
                else if (e.PrevState == CheckState.Indeterminate)
                    e.State = CheckState.Unchecked;
            }
        }

        void CalrevelTree_SelectionChanged(object sender, EventArgs e)
        {
            TreeList tree = (TreeList)sender;
            // SelectSubTree sets SubSelecting while it changes selection node by node, so the full
            // recompute is skipped until it finishes.
            if (!this.extras.SubSelecting)
            {
                tree.BeginUpdate();
                foreach (TreeListNode node in tree.Nodes)
                    CheckSelectedInSubTree(node, this);
                tree.EndUpdate();
                // The header box shows whether everything is selected, so the column panel must be
                // repainted after selection changes.
                tree.InvalidateColumnPanel();
            }
        }

        /// <summary>
        /// Sets Selected on the node and all its descendants while SubSelecting is set. It then
        /// flips the node's Selected off and back on, so a selection change happens after the flag
        /// is cleared and the check states are rebuilt once.
        /// </summary>
        public static void SelectSubTree(TreeListNode node, bool selected, CalrevelTree tree)
        {
            node.TreeList.BeginUpdate();
            tree.extras.SubSelecting = true;
            SelectSubTreeInternal(node, selected);
            tree.extras.SubSelecting = false;
            node.Selected = !selected;
            node.Selected = selected;
            node.TreeList.EndUpdate();
        }

        /// <summary>
        /// Post-order recursion: all children are set before their parent.
        /// </summary>
        static void SelectSubTreeInternal(TreeListNode node, bool selected)
        {
            foreach (TreeListNode childNode in node.Nodes) 
                SelectSubTreeInternal(childNode, selected);
            
            node.Selected = selected;
        }

        /// <summary>
        /// Returns true when the node and every descendant are selected. The loop does not stop at
        /// the first unselected child, so every descendant still gets its CheckState. Example: a
        /// selected parent whose two children are one selected and one not gives the children
        /// Checked and Unchecked, the parent Checked, and returns false. With both children
        /// selected the parent becomes Indeterminate. A leaf is never Indeterminate because of the
        /// Nodes.Count test.
        /// </summary>
        static bool CheckSelectedInSubTree(TreeListNode node, CalrevelTree tree)
        {
            bool allSelected = true;

            if (!node.Selected)
                allSelected = false;

            foreach (TreeListNode childNode in node.Nodes)
            {
                bool selected = CheckSelectedInSubTree(childNode, tree);
                if (!selected)
                    allSelected = false;
            }
            if (allSelected && node.Nodes.Count > 0)
                node.CheckState = CheckState.Indeterminate;
            else
                node.CheckState = node.Selected ? CheckState.Checked : CheckState.Unchecked;
            return allSelected;
        }

        /// <summary>
        /// Checked selects only this node. Indeterminate selects its whole subtree and Unchecked
        /// deselects it, both through SelectSubTree.
        /// </summary>
        void CalrevelTree_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (e.Node.CheckState == CheckState.Checked)
                e.Node.Selected = true;
            else
                SelectSubTree(e.Node, e.Node.CheckState == CheckState.Indeterminate, this);
        }

        /// <summary>
        /// Adds one export-to-Xlsx item and stores the tree in its Tag. The click handler casts Tag
        /// back, so Tag must stay a TreeList.
        /// </summary>
        public static void AddStandardMenuItems(ContextMenuStrip menu, TreeList tree)
        {
            xlsxOptions.TextExportMode = DevExpress.XtraPrinting.TextExportMode.Text;

            ToolStripMenuItem tsm;
            menu.Items.Add(tsm = new ToolStripMenuItem());
            tsm.Tag = tree;
            tsm.Image = TorviLix.Properties.Resources.doc_excel_table;
            tsm.Text = string.Format(AppTextsCalrevel.EXPORT_TO_X, "Xlsx");
            tsm.Click += new EventHandler(exportToXlsxToolStripMenuItem_Click);
        }

        private static void exportToXlsxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                TreeList tl = (TreeList)tsmi.Tag;

				SaveFileDialog sfd = new SaveFileDialog();
				sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				sfd.Filter = "Xlsx files|*.xlsx|All files|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // Visible columns edited by a CheckEdit are hidden during the export, which
                    // keeps their check boxes out of the file, and are shown again afterwards.
                    List<TreeListColumn> ceCols = new List<TreeListColumn>();
                    foreach (TreeListColumn col in tl.Columns)
                        if (col.Visible && col.ColumnEdit != null && col.ColumnEdit.EditorTypeName.Equals("CheckEdit"))
                            ceCols.Add(col);

                    foreach (TreeListColumn col in ceCols)
                        col.Visible = false;

                    tl.ExportToXlsx(sfd.FileName, xlsxOptions);

                    foreach (TreeListColumn col in ceCols)
                        col.Visible = true;

                    // Opens the saved file with the program the shell associates with it.
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the dialog through the export to opening the file, is only
                // logged; no message reaches the user.
                ZalraNo.Utils.Logger.Log(ex.ToString());
            }
        }

        /// <summary>
        /// Paints a check box with the repository item's own view info and painter, so it matches
        /// that editor's look. The GraphicsCache made for this call is disposed once drawing ends.
        /// </summary>
        static void DrawCheckBox(Graphics g, RepositoryItemCheckEdit edit, Rectangle r, bool Checked)
        {
            DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo viewInfo = edit.CreateViewInfo() as DevExpress.XtraEditors.ViewInfo.CheckEditViewInfo;
            DevExpress.XtraEditors.Drawing.CheckEditPainter painter = edit.CreatePainter() as DevExpress.XtraEditors.Drawing.CheckEditPainter;
            viewInfo.EditValue = Checked;
            viewInfo.Bounds = r;
            viewInfo.CalcViewInfo(g);
            DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs info = new DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs(viewInfo, new GraphicsCache(g), r);
            painter.Draw(info);
            info.Cache.Dispose();
        }

        void CalrevelTree_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
        {
            if (e.Column != null && e.Column.VisibleIndex == 0 || extras.ChkColumns.Contains(e.Column))
            {
                Rectangle r = e.Bounds;
                // A fixed 12x12 square, 3 pixels in from the header's top-left corner.
                // CalrevelTree_MouseUp hit-tests the same rectangle, so the two must change
                // together.
                Rectangle rBox = new Rectangle(r.Left + 3, e.Bounds.Top + 3, 12, 12);
                ColumnInfo info = (ColumnInfo)e.ObjectArgs;
                r = info.CaptionRect;
                // A caption that starts within 30 pixels of the left edge is moved 15 pixels right
                // so its text does not sit under the box.
                if (r.Left < 30)
                {
                    info.CaptionRect = new Rectangle(
                        new Point(info.CaptionRect.Left + 15, info.CaptionRect.Top)
                        , info.CaptionRect.Size);
                }
                // The default painter draws the header first and the box goes on top; Handled
                // stops the tree from drawing the header again.
                e.Painter.DrawObject(info);
                if (e.Column.VisibleIndex == 0)
                    DrawCheckBox(e.Graphics, Extras.ChkEdit, rBox, IsAllSelected(sender as TreeList));
                else if (extras.ChkColumns.Contains(e.Column))
                    DrawCheckBox(e.Graphics, Extras.ChkEdit, rBox, IsColumnAllChecked(e.Column));
                e.Handled = true;
            }
        }

        private bool IsColumnAllChecked(TreeListColumn treeListColumn)
        {
            return true;
        }

        /// <summary>
        /// True only when at least one node exists and all are selected, such as 5 of 5. With 0 of
        /// 0 it gives false, so an empty tree shows an unchecked box.
        /// </summary>
        private static bool IsAllSelected(TreeList tree)
        {
            return tree.Selection.Count > 0 && tree.Selection.Count == tree.AllNodesCount;
        }

        void CalrevelTree_MouseUp(object sender, MouseEventArgs e)
        {
            TreeList tree = sender as TreeList;
            Point p = new Point(e.X, e.Y);
            TreeListHitInfo info = tree.CalcHitInfo(p);
            if (info.Column != null)
            {
                // The box rectangle comes from the column's header bounds. Only a click inside
                // that 12x12 square of a header toggles the selection; clicks elsewhere, including
                // cells of the column, fall through.
                ColumnInfo cInfo = tree.ViewInfo.ColumnsInfo[info.Column];
                if (chkAllHeaderEnabled)
                {
                    Rectangle r = cInfo.Bounds;
                    Rectangle rBox = new Rectangle(r.Left + 3, cInfo.Bounds.Top + 3, 12, 12);
                    if (rBox.Contains(p))
                    {
                        if (IsAllSelected(tree))
                            tree.Selection.Clear();
                        else
                            SelectAll();
                        // Throwing HideException ends the handler so the tree skips its own
                        // further handling of this mouse-up.
                        throw new DevExpress.Utils.HideException();
                    }
                }
            }
        }

        /// <summary>
        /// Lists the nodes that currently have row info in the view, meaning the rows laid out on
        /// screen, in display order.
        /// </summary>
        public List<TreeListNode> GetVisibleNodes()
        {
            List<TreeListNode> nodes = new List<TreeListNode>();
            foreach (RowInfo info in this.tree.ViewInfo.RowsInfo.Rows)
            {
                nodes.Add(info.Node);
            }
            return nodes;
        }

        /// <summary>
        /// Each call builds a fresh operation, so the returned list holds one full pass of the
        /// NodesIterator.
        /// </summary>
        public List<TreeListNode> GetAllNodes()
        {
            GetAllNodesOperation op = new GetAllNodesOperation();
            tree.NodesIterator.DoOperation(op);
            return op.AllNodes;
        }

        /// <summary>
        /// Selects every node in one batched update while SelectingAll is set. It then flips the
        /// first root node off and on, so a selection change happens after the flag is cleared and
        /// the check states are rebuilt. The SelectionChanged handler checks only SubSelecting, not
        /// SelectingAll.
        /// </summary>
        void SelectAll()
        {
            extras.SelectingAll = true;
            tree.BeginUpdate();
            tree.NodesIterator.DoOperation(new SelectNodeOperation());
            tree.EndUpdate();
            extras.SelectingAll = false;
            if (tree.Nodes.Count > 0)
            {
                tree.Nodes[0].Selected = false;
                tree.Nodes[0].Selected = true;
            }
        }

        public bool SelectingAll
        {
            get { return extras.SelectingAll; }
        }
    }

    /// <summary>
    /// Per-tree state used by CalrevelTree: the check editor used to draw header boxes, the columns
    /// that get a header box, and the flags set during bulk selection.
    /// </summary>
    public class TreeExtras
    {
        private RepositoryItemCheckEdit chkEdit;
        private bool selectingAll = false;
        private bool subSelecting = false;
        private List<TreeListColumn> chkColumns = new List<TreeListColumn>();

        internal TreeExtras(TreeList tree)
        {
            // Registers a new CheckEdit in the tree's repository. The cast expects Add to return a
            // RepositoryItemCheckEdit for that editor name.
            chkEdit = (RepositoryItemCheckEdit)tree.RepositoryItems.Add("CheckEdit");
        }

        internal RepositoryItemCheckEdit ChkEdit
        {
            get { return chkEdit; }
            set { chkEdit = value; }
        }

        public List<TreeListColumn> ChkColumns
        {
            get { return chkColumns; }
            set { chkColumns = value; }
        }

        /// <summary>
        /// Lets callers tell selection changes made by SelectAll or SelectSubTree apart from
        /// changes made by the user.
        /// </summary>
        public bool MultiSelecting
        {
            get { return SelectingAll || SubSelecting; }
        }

        internal bool SelectingAll
        {
            get { return selectingAll; }
            set { selectingAll = value; }
        }

        public bool SubSelecting
        {
            get { return subSelecting; }
            set { subSelecting = value; }
        }
    }
}
