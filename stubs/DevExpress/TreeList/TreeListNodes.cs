// Stand-in for the DevExpress suite (XtraTreeList), which can't be obtained here: the columns, nodes,
// node operations, event arguments and view info of the TreeList control in TreeList.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        private bool visible = true;
        private int width = 100;
        private RepositoryItem columnEdit;
        internal TreeList TreeList;
        /// <summary>The place among all columns; VisibleIndex counts only the visible ones.</summary>
        internal int Order;

        public string Caption { get; set; }

        public int Width
        {
            get { return width; }
            set { width = value; Changed(); }
        }

        /// <summary>The editor that formats, draws and exports this column's cells.</summary>
        public RepositoryItem ColumnEdit
        {
            get { return columnEdit; }
            set { columnEdit = value; Changed(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Changed(); }
        }

        /// <summary>The position among the visible columns, -1 when hidden; setting it moves the column there.</summary>
        public int VisibleIndex
        {
            get { return TreeList == null || !visible ? -1 : TreeList.Columns.Visible().IndexOf(this); }
            set
            {
                if (value < 0)
                {
                    Visible = false;
                    return;
                }
                if (TreeList != null)
                {
                    List<TreeListColumn> shown = TreeList.Columns.Visible();
                    shown.Remove(this);
                    shown.Insert(Math.Min(value, shown.Count), this);
                    for (int i = 0; i < shown.Count; i++)
                        shown[i].Order = i;
                }
                Visible = true;
            }
        }

        internal int AbsoluteIndex
        {
            get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); }
        }

        private void Changed()
        {
            if (TreeList != null)
                TreeList.LayoutChanged();
        }
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        private readonly TreeList owner;

        internal TreeListColumnCollection(TreeList owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, TreeListColumn item)
        {
            item.TreeList = owner;
            item.Order = Count;
            base.InsertItem(index, item);
            owner.LayoutChanged();
        }

        /// <summary>The visible columns in display order.</summary>
        internal List<TreeListColumn> Visible()
        {
            List<TreeListColumn> shown = new List<TreeListColumn>();
            foreach (TreeListColumn c in this)
                if (c.Visible)
                    shown.Add(c);
            shown.Sort((a, b) => a.Order != b.Order ? a.Order.CompareTo(b.Order) : IndexOf(a).CompareTo(IndexOf(b)));
            return shown;
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly TreeList treeList;
        private readonly TreeListNode parent;
        private readonly TreeListNodes nodes;
        private readonly object[] values;
        private bool selected;
        private bool expanded = true;
        private CheckState checkState;

        internal TreeListNode(TreeList treeList, TreeListNode parent, object[] values)
        {
            this.treeList = treeList;
            this.parent = parent;
            this.values = values;
            nodes = new TreeListNodes(treeList, this);
        }

        public TreeList TreeList
        {
            get { return treeList; }
        }

        public TreeListNodes Nodes
        {
            get { return nodes; }
        }

        internal int Level
        {
            get { return parent == null ? 0 : parent.Level + 1; }
        }

        /// <summary>The cell value of the column (by its index among all columns), null where none was given.</summary>
        public object GetValue(TreeListColumn column)
        {
            int i = column.AbsoluteIndex;
            return i >= 0 && i < values.Length ? values[i] : null;
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; treeList.LayoutChanged(); }
        }

        /// <summary>Setting it changes the tree's selection and raises its SelectionChanged.</summary>
        public bool Selected
        {
            get { return selected; }
            set { treeList.SetSelected(this, value, true); }
        }

        internal void SetSelectedCore(bool value)
        {
            selected = value;
        }

        /// <summary>Setting it raises no event; a click on the node's check box goes through BeforeCheckNode and AfterCheckNode.</summary>
        public CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; treeList.Invalidate(); }
        }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeList treeList;
        private readonly TreeListNode parent;
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parent)
        {
            this.treeList = treeList;
            this.parent = parent;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public TreeListNode this[int index]
        {
            get { return list[index]; }
        }

        /// <summary>Appends a node whose cell values follow the order of the tree's columns.</summary>
        public TreeListNode Add(params object[] values)
        {
            TreeListNode node = new TreeListNode(treeList, parent, values ?? new object[0]);
            list.Add(node);
            treeList.LayoutChanged();
            return node;
        }

        public IEnumerator<TreeListNode> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    /// <summary>Work done on each node by TreeListNodesIterator.DoOperation.</summary>
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }

    public class TreeListNodesIterator
    {
        private readonly TreeList treeList;

        internal TreeListNodesIterator(TreeList treeList)
        {
            this.treeList = treeList;
        }

        /// <summary>Runs the operation on every node, a parent before its children, collapsed ones included.</summary>
        public void DoOperation(TreeListOperation operation)
        {
            Visit(treeList.Nodes, operation);
        }

        private static void Visit(TreeListNodes nodes, TreeListOperation operation)
        {
            foreach (TreeListNode node in new List<TreeListNode>(nodes))
            {
                operation.Execute(node);
                Visit(node.Nodes, operation);
            }
        }
    }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
    /// <summary>A column header as drawn: bounds, caption and caption rectangle.</summary>
    public class ColumnInfo : HeaderObjectInfoArgs
    {
        internal ColumnInfo(TreeListColumn column)
        {
            Column = column;
            Caption = column.Caption;
        }

        public TreeListColumn Column { get; private set; }
    }

    public class ColumnsInfo
    {
        internal readonly List<ColumnInfo> Columns = new List<ColumnInfo>();

        /// <summary>The header of a visible column, null for a hidden one.</summary>
        public ColumnInfo this[TreeListColumn column]
        {
            get { return Columns.Find(c => c.Column == column); }
        }
    }

    /// <summary>A row on screen: its node, and the bounds of the row, its expand button and its check box.</summary>
    public class RowInfo
    {
        internal RowInfo(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
        internal Rectangle Bounds, ButtonBounds;
        public Rectangle CheckBounds { get; internal set; }
        /// <summary>Where the first column's text starts, right of the indent, button and check box.</summary>
        internal int DataLeft;
    }

    public class RowsInfo
    {
        private readonly List<RowInfo> rows = new List<RowInfo>();

        /// <summary>The rows shown now, top to bottom.</summary>
        public List<RowInfo> Rows
        {
            get { return rows; }
        }
    }

    public class TreeListViewInfo
    {
        internal TreeListViewInfo()
        {
            ColumnsInfo = new ColumnsInfo();
            RowsInfo = new RowsInfo();
        }

        public ColumnsInfo ColumnsInfo { get; private set; }
        public RowsInfo RowsInfo { get; private set; }
        internal Rectangle HeaderBounds;
    }
}

namespace DevExpress.XtraTreeList
{
    public class CheckNodeEventArgs : EventArgs
    {
        internal CheckNodeEventArgs(TreeListNode node, CheckState prevState, CheckState state)
        {
            Node = node;
            PrevState = prevState;
            State = state;
        }

        public TreeListNode Node { get; private set; }
        public CheckState PrevState { get; private set; }
        /// <summary>The state the node gets; a handler may change it.</summary>
        public CheckState State { get; set; }
    }

    public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeListNode node)
        {
            Node = node;
        }

        public TreeListNode Node { get; private set; }
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class CustomDrawColumnHeaderEventArgs : EventArgs
    {
        internal CustomDrawColumnHeaderEventArgs(TreeListColumn column, Graphics graphics, ObjectInfoArgs objectArgs, ObjectPainter painter)
        {
            Column = column;
            Graphics = graphics;
            ObjectArgs = objectArgs;
            Bounds = objectArgs.Bounds;
            Painter = painter;
        }

        public TreeListColumn Column { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Graphics Graphics { get; private set; }
        /// <summary>The header's ColumnInfo.</summary>
        public ObjectInfoArgs ObjectArgs { get; private set; }
        public ObjectPainter Painter { get; private set; }
        /// <summary>Set when the handler has drawn the header itself.</summary>
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(TreeListColumn column, TreeListNode node, bool inButton, bool inCheckBox)
        {
            Column = column;
            Node = node;
            InButton = inButton;
            InCheckBox = inCheckBox;
        }

        /// <summary>The column of the header or cell under the point.</summary>
        public TreeListColumn Column { get; private set; }
        internal TreeListNode Node;
        internal bool InButton, InCheckBox;
    }

    /// <summary>The selected nodes, in the order they were selected.</summary>
    public class TreeListMultiSelection
    {
        private readonly TreeList treeList;
        internal readonly List<TreeListNode> List = new List<TreeListNode>();

        internal TreeListMultiSelection(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>Unselects every node and raises SelectionChanged once.</summary>
        public void Clear()
        {
            treeList.SelectOnly(null);
        }
    }

    public class TreeListOptionsBehavior
    {
        public bool AllowIndeterminateCheckState { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public class TreeListOptionsView
    {
        private readonly TreeList treeList;
        private bool showCheckBoxes;
        private bool showRoot = true;

        internal TreeListOptionsView(TreeList treeList)
        {
            this.treeList = treeList;
        }

        public bool ShowCheckBoxes
        {
            get { return showCheckBoxes; }
            set { showCheckBoxes = value; treeList.LayoutChanged(); }
        }

        /// <summary>Whether root nodes get the indent and expand buttons of tree lines.</summary>
        public bool ShowRoot
        {
            get { return showRoot; }
            set { showRoot = value; treeList.LayoutChanged(); }
        }

        /// <summary>Kept only; this stand-in draws no row indicator.</summary>
        public bool ShowIndicator { get; set; }
    }
}
