/*
 * Builds one demo window from hard-coded values, with no meter or file involved. The constructor
 * fills the left panel with five LtdNavBar groups, adding each group to the bar before calling its
 * InitContainer. It then adds the tree and grid pages made by MakeTreePage and MakeGridPage.
 * ShowPicked writes each group's current ChannelSelection into the text box, at start and on every
 * button click. The tree page wraps its TreeList with CalrevelTree only after the columns and
 * nodes exist, and the grid page wraps its GridView with CalrevelGrid after the data source is set
 * and before the sort order is applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using TorviLix;
using TorviLix.CustomControls;
using ZalraNo.Model.Event;

namespace TorviLixExample
{
    /// <summary>
    /// TorviLix's controls on made-up data. Left: LtdNavBar groups in a nav bar, where the long-time-data channels
    /// to plot are picked ("Show picked channels" lists them). Right: a CalrevelTree, whose check boxes follow the
    /// selection (the header box selects all; right-click exports to .xlsx; "Collect all nodes" runs TreeOperations),
    /// and a CalrevelGrid, which sorts NaN last and prints or exports NaN as "NaN" (right-click Print/Export).
    /// </summary>
    class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment for its COM-based parts, such as the
        /// clipboard and file dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }

    class ExampleForm : Form
    {
        readonly NavBarControl navBar = new NavBarControl { Dock = DockStyle.Fill };
        readonly TextBox picked = new TextBox { Dock = DockStyle.Bottom, Multiline = true, ReadOnly = true, Height = 110, ScrollBars = ScrollBars.Vertical };
        readonly TreeList tree = new TreeList { Dock = DockStyle.Fill };
        readonly Label treeStatus = new Label { Dock = DockStyle.Bottom, Height = 40 };
        /// <summary>
        /// This is kept as a field because the "Collect all nodes" handler uses it after
        /// MakeTreePage has returned.
        /// </summary>
        CalrevelTree calrevelTree;

        /// <summary>
        /// The class and its properties are public so the grid columns can bind to Time, Type,
        /// Duration and Voltage through FieldName. NaN stands for a missing reading.
        /// </summary>
        public class EventRow
        {
            public DateTime Time { get; set; }
            public string Type { get; set; }
            public double Duration { get; set; }
            public double Voltage { get; set; }
        }

        public ExampleForm()
        {
            Text = "TorviLix controls";
            Size = new Size(1100, 640);

            Panel left = new Panel { Dock = DockStyle.Left, Width = 450 };
            Button show = new Button { Dock = DockStyle.Bottom, Text = "Show picked channels" };
            show.Click += delegate { ShowPicked(); };
            // Docking is laid out from the last added control back to the first. picked therefore
            // takes the bottom edge, the button sits above it, and navBar, added first, fills what
            // is left.
            left.Controls.Add(navBar);
            left.Controls.Add(show);
            left.Controls.Add(picked);
            // One group is made per long-time-data type; the bar starts empty, so Groups[0] below
            // is the voltage group.
            foreach (LongTimeData.LtdType type in new[] { LongTimeData.LtdType.VOLTAGE, LongTimeData.LtdType.CURRENT, LongTimeData.LtdType.FREQUENCY,
                LongTimeData.LtdType.IND_HARM_U, LongTimeData.LtdType.POWER_P_Q_S })
            {
                LtdNavBar group = new LtdNavBar(type);
                navBar.Groups.Add(group);
                group.InitContainer();
            }
            ((LtdNavBar)navBar.Groups[0]).AddCheck("Min/max band");

            TabControl tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(MakeTreePage());
            tabs.TabPages.Add(MakeGridPage());
            Controls.Add(tabs);
            Controls.Add(left);
            // Called once here so the text box shows the initial selection before any click.
            ShowPicked();
        }

        void ShowPicked()
        {
            List<string> lines = new List<string>();
            foreach (LtdNavBar group in navBar.Groups.OfType<LtdNavBar>())
            {
                ChannelSelection s = group.GetSelectedChannelNames();
                // Each line is "[x] " or "[ ] " depending on Enabled, then the caption and the
                // main channels separated by spaces. " | " and the subtypes follow only when
                // UseSubtypes is set, and " | " and the extra channels only when there are any.
                lines.Add((group.Enabled ? "[x] " : "[ ] ") + group.Caption + ": " + string.Join(" ", s.MainChannels)
                    + (s.UseSubtypes ? " | " + string.Join(" ", s.SubTypes) : "") + (s.ExtraChannels.Count > 0 ? " | " + string.Join(" ", s.ExtraChannels) : ""));
            }
            picked.Text = string.Join(Environment.NewLine, lines);
        }

        TabPage MakeTreePage()
        {
            TreeListColumn value = new TreeListColumn { Caption = "Value", Width = 120 };
            tree.Columns.Add(new TreeListColumn { Caption = "Channel", Width = 200 });
            tree.Columns.Add(value);
            tree.Columns.Add(new TreeListColumn { Caption = "Unit", Width = 60 });
            // Only the Value column gets the exportable editor; it holds the numbers, including
            // the NaN for I3.
            ExportableRepositoryItem.Apply(value);
            // Multi-select lets the status label count more than one selected node.
            tree.OptionsSelection.MultiSelect = true;
            AddGroup("Voltage", "V", new[] { "U1", "U2", "U3" }, new[] { 230.4, 229.8, 231.1 });
            AddGroup("Current", "A", new[] { "I1", "I2", "I3" }, new[] { 12.5, 11.9, double.NaN });
            AddGroup("Frequency", "Hz", new[] { "f" }, new[] { 50.01 });
            TreeListNode harmonics = AddGroup("Harmonics U1", "%", new[] { "H3", "H5", "H7" }, new[] { 1.2, 2.4, 0.8 });
            // Harmonics starts collapsed, so its three channel rows are hidden at start.
            harmonics.Expanded = false;

            // The wrapper is made only after the columns and all 14 nodes (4 groups and 10
            // channels) are in the tree.
            calrevelTree = CalrevelTree.MakeCalrevelTree(tree);
            tree.ContextMenuStrip = new ContextMenuStrip();
            CalrevelTree.AddStandardMenuItems(tree.ContextMenuStrip, tree);
            // The handler is attached before the selection below so that the label can reflect it.
            // With U2 selected the label reads "1 of 14 nodes selected".
            tree.SelectionChanged += delegate { treeStatus.Text = tree.Selection.Count + " of " + tree.AllNodesCount + " nodes selected"; };
            // Nodes[0].Nodes[1] is U2, the second channel of the Voltage group.
            tree.Nodes[0].Nodes[1].Selected = true;

            Button collect = new Button { Dock = DockStyle.Bottom, Text = "Collect all nodes" };
            collect.Click += delegate
            {
                // Lists each node's text in the Channel column, the first column.
                treeStatus.Text = "All nodes: " + string.Join(", ", calrevelTree.GetAllNodes().Select(n => n.GetValue(tree.Columns[0])))
                    + Environment.NewLine + "Shown rows: " + calrevelTree.GetVisibleNodes().Count;
            };
            TabPage page = new TabPage("CalrevelTree");
            // The tree is added first so it fills the page. The button, added last, docks at the
            // very bottom with the status label above it.
            page.Controls.Add(tree);
            page.Controls.Add(treeStatus);
            page.Controls.Add(collect);
            return page;
        }

        TreeListNode AddGroup(string name, string unit, string[] channels, double[] values)
        {
            // The three values fill the Channel, Value and Unit columns; group rows have no value
            // or unit.
            TreeListNode parent = tree.Nodes.Add(name, null, null);
            for (int i = 0; i < channels.Length; i++)
                parent.Nodes.Add(channels[i], values[i], unit);
            return parent;
        }

        TabPage MakeGridPage()
        {
            GridControl grid = new GridControl { Dock = DockStyle.Fill };
            GridView view = new GridView();
            grid.MainView = view;
            // Custom sort mode is set only on the two columns that hold NaN values.
            GridColumn duration = new GridColumn { FieldName = "Duration", Caption = "Duration (s)", Visible = true, SortMode = ColumnSortMode.Custom };
            GridColumn voltage = new GridColumn { FieldName = "Voltage", Caption = "Voltage (V)", Visible = true, SortMode = ColumnSortMode.Custom };
            view.Columns.AddRange(new[]
            {
                new GridColumn { FieldName = "Time", Caption = "Time", Visible = true, Width = 140 },
                new GridColumn { FieldName = "Type", Caption = "Type", Visible = true },
                duration, voltage
            });
            ExportableRepositoryItem.Apply(duration);
            ExportableRepositoryItem.Apply(voltage);
            // The fixed start gives rows at 08:00, 08:42, 11:00, 13:00 and 15:00 on the same day.
            DateTime t0 = new DateTime(2024, 3, 1, 8, 0, 0);
            grid.DataSource = new List<EventRow>
            {
                new EventRow { Time = t0, Type = "Dip", Duration = 0.12, Voltage = 181.2 },
                new EventRow { Time = t0.AddMinutes(42), Type = "Swell", Duration = 0.04, Voltage = 254.9 },
                new EventRow { Time = t0.AddHours(3), Type = "Interruption", Duration = 61.5, Voltage = double.NaN },
                new EventRow { Time = t0.AddHours(5), Type = "Transient", Duration = double.NaN, Voltage = 402.0 },
                new EventRow { Time = t0.AddHours(7), Type = "Dip", Duration = 0.3, Voltage = 195.6 },
            };
            // The grid is wrapped after its columns and data source are in place.
            CalrevelGrid calrevelGrid = CalrevelGrid.MakeCalrevelGrid(view);
            PrintableComponentLink link = new PrintableComponentLink(new Container()) { PrintingSystem = new PrintingSystem(), Landscape = true };
            calrevelGrid.AddStandardMenuItems(link, null, null, "Events demo.mpq", "Demo company");
            // The sort is set last. Ascending durations 0.04, 0.12, 0.3 and 61.5 put the Swell
            // first and the Interruption after the two Dips; where the Transient's NaN lands is
            // left to the custom sort.
            duration.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

            TabPage page = new TabPage("CalrevelGrid");
            page.Controls.Add(grid);
            return page;
        }
    }
}
