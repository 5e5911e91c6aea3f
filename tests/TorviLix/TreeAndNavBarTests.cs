/*
 * Tests CalrevelTree's coupling of check boxes and selection, its node lists and its xlsx export
 * on a small DevExpress tree, and LtdNavBar's channel pickers for several long-time data types.
 * TestTree calls the protected mouse and paint handlers directly, so tests can click at pixel
 * positions and render the tree without showing a window. Check-box and header positions come from
 * the tree's view info. The export test answers the modal save dialog through
 * ViewerHarness.WhileModal and reads the sheet XML straight out of the .xlsx zip. As part of the
 * WinForms collection, these tests don't run in parallel with other tests in it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraNavBar;
using TorviLix;
using TorviLix.CustomControls;
using Tests.Viewer;
using Xunit;
using ZalraNo;
using ZalraNo.Model.Event;

namespace Tests.TorviLix
{
    [Collection("WinForms")]
    public class TreeAndNavBarTests
    {
        /// <summary>A tree list whose clicks and painting a test can drive.</summary>
        class TestTree : TreeList
        {
            public void ClickAt(Point p)
            {
                // A down and an up at the same point make one left click, with a click count of 1
                // and no wheel delta.
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }

            public Bitmap Paint()
            {
                // The bitmap has the tree's current size, so two paints can be compared pixel by
                // pixel.
                Bitmap bmp = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(bmp))
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
                return bmp;
            }
        }

        // Voltage (U1, U2) and Current (I1): two parents with leaves.
        static TestTree MakeTree()
        {
            // MultiSelect lets the check boxes map onto several selected nodes at once. The
            // 150-wide first column holds the names, and its header holds the select-all box.
            TestTree tree = new TestTree { Size = new Size(400, 300) };
            tree.OptionsSelection.MultiSelect = true;
            tree.Columns.Add(new TreeListColumn { Caption = "Channel", Width = 150 });
            tree.Columns.Add(new TreeListColumn { Caption = "Value" });
            TreeListNode voltage = tree.Nodes.Add("Voltage", null);
            voltage.Nodes.Add("U1", 230.5);
            voltage.Nodes.Add("U2", 229.5);
            tree.Nodes.Add("Current", null).Nodes.Add("I1", 5.25);
            return tree;
        }

        static void ClickCheckBox(TestTree tree, TreeListNode node)
        {
            // Clicks the center of the node's check box. Single throws when the node has no row on
            // screen.
            Rectangle box = tree.ViewInfo.RowsInfo.Rows.Single(r => r.Node == node).CheckBounds;
            tree.ClickAt(new Point(box.Left + box.Width / 2, box.Top + box.Height / 2));
        }

        [Fact]
        public void CalrevelTree_CheckBoxesFollowSelection()
        {
            TestTree tree = MakeTree();
            // From here on, check state and selection follow each other.
            CalrevelTree.MakeCalrevelTree(tree);
            TreeListNode voltage = tree.Nodes[0], u1 = voltage.Nodes[0], u2 = voltage.Nodes[1];

            // Selecting a leaf checks that leaf and leaves its parent unchecked.
            u1.Selected = true;
            Assert.Equal(CheckState.Checked, u1.CheckState);
            Assert.Equal(CheckState.Unchecked, voltage.CheckState);

            // A parent's box cycles: this node only, then its whole subtree, then nothing.
            ClickCheckBox(tree, voltage);
            Assert.Equal(CheckState.Checked, voltage.CheckState);
            Assert.True(voltage.Selected);
            Assert.False(u2.Selected);

            ClickCheckBox(tree, voltage);
            // Indeterminate here stands for the whole subtree: every child is selected and checked
            // as well.
            Assert.Equal(CheckState.Indeterminate, voltage.CheckState);
            Assert.True(u1.Selected && u2.Selected);
            Assert.Equal(CheckState.Checked, u2.CheckState);

            ClickCheckBox(tree, voltage);
            Assert.Equal(new[] { CheckState.Unchecked, CheckState.Unchecked, CheckState.Unchecked },
                new[] { voltage.CheckState, u1.CheckState, u2.CheckState });
            // The third click clears check states and selection for the whole subtree.
            Assert.Equal(0, tree.Selection.Count);

            // A leaf's box toggles that one node.
            ClickCheckBox(tree, u2);
            Assert.True(u2.Selected);
            Assert.Equal(CheckState.Checked, u2.CheckState);
            ClickCheckBox(tree, u2);
            Assert.False(u2.Selected);
        }

        [Fact]
        public void CalrevelTree_SelectsAllFromTheHeaderBox()
        {
            TestTree tree = MakeTree();
            CalrevelTree calrevelTree = CalrevelTree.MakeCalrevelTree(tree);
            Rectangle header = tree.ViewInfo.ColumnsInfo[tree.Columns[0]].Bounds;
            // A point 9 px in from the header corner lies inside the 12-px box drawn 3 px from
            // that corner, which covers offsets 3 to 14.
            Point inBox = new Point(header.Left + 9, header.Top + 9);
            Rectangle box = new Rectangle(header.Left + 3, header.Top + 3, 12, 12);
            // The paint before the click is the baseline for the pixel comparison.
            Bitmap before = tree.Paint();

            tree.ClickAt(inBox);
            // Every node, leaves included, ends up selected. SelectingAll is false again once the
            // click is handled, and each parent is set to the subtree state.
            Assert.Equal(tree.AllNodesCount, tree.Selection.Count);
            Assert.False(calrevelTree.SelectingAll);
            Assert.Equal(CheckState.Indeterminate, tree.Nodes[1].CheckState);
            Assert.Equal(CheckState.Checked, tree.Nodes[1].Nodes[0].CheckState);
            // The header box is drawn checked now.
            Bitmap after = tree.Paint();
            // One changed pixel anywhere in the box is enough; no particular color is required.
            Assert.Contains(Enumerable.Range(box.Left, box.Width).SelectMany(x => Enumerable.Range(box.Top, box.Height).Select(y => new Point(x, y))),
                p => before.GetPixel(p.X, p.Y) != after.GetPixel(p.X, p.Y));

            tree.ClickAt(inBox);
            Assert.Equal(0, tree.Selection.Count);
            Assert.Equal(CheckState.Unchecked, tree.Nodes[1].CheckState);

            // Outside the box the header click selects nothing.
            tree.ClickAt(new Point(header.Left + 60, header.Top + 9));
            // A point 60 px in lies past the box, so the header click leaves the selection empty.
            Assert.Equal(0, tree.Selection.Count);
        }

        [Fact]
        public void CalrevelTree_CollectsAllNodes()
        {
            TestTree tree = MakeTree();
            CalrevelTree calrevelTree = CalrevelTree.MakeCalrevelTree(tree);
            // With Current collapsed, GetAllNodes still yields all five nodes, each parent before
            // its children. GetVisibleNodes leaves out the hidden I1.
            tree.Nodes[1].Expanded = false;

            Assert.Equal(new[] { "Voltage", "U1", "U2", "Current", "I1" },
                calrevelTree.GetAllNodes().Select(n => (string)n.GetValue(tree.Columns[0])));
            Assert.Equal(new[] { "Voltage", "U1", "U2", "Current" },
                calrevelTree.GetVisibleNodes().Select(n => (string)n.GetValue(tree.Columns[0])));
        }

        [Fact]
        public void CalrevelTree_ExportsToXlsxWithoutCheckColumns()
        {
            TestTree tree = MakeTree();
            // This check-edit column must be left out of the export but stay visible in the tree
            // afterwards.
            TreeListColumn use = new TreeListColumn { Caption = "Use", ColumnEdit = tree.RepositoryItems.Add("CheckEdit") };
            tree.Columns.Add(use);
            CalrevelTree.MakeCalrevelTree(tree);
            ContextMenuStrip menu = new ContextMenuStrip();
            CalrevelTree.AddStandardMenuItems(menu, tree);
            string path = Path.Combine(Path.GetTempPath(), "torvilix-tree-" + Guid.NewGuid().ToString("N") + ".xlsx");

            // The menu asks for the file name in a modal dialog: type it in and press Save.
            Assert.True(ViewerHarness.WhileModal(() => menu.Items[0].PerformClick(), f =>
            {
                // The file-name box is the dialog's editable plain ComboBox. The Save button is
                // matched with its mnemonic ampersand removed.
                ViewerHarness.Find<ComboBox>(f, c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ViewerHarness.Find<Button>(f, b => b.Text.Replace("&", "") == "Save").PerformClick();
                return true;
            }));

            Assert.True(use.Visible);
            string sheet;
            using (ZipArchive zip = new ZipArchive(File.OpenRead(path)))
            using (StreamReader r = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml").Open()))
                sheet = r.ReadToEnd();
            File.Delete(path);
            // The sheet shows the column caption, the leaf names indented by two spaces, and the
            // values in the current culture's number format.
            Assert.Contains(">Channel<", sheet);
            Assert.Contains(">  U1<", sheet);
            Assert.Contains(">" + 230.5.ToString() + "<", sheet);
            Assert.DoesNotContain(">Use<", sheet);
        }

        static LtdNavBar AddGroup(NavBarControl bar, LongTimeData.LtdType type)
        {
            LtdNavBar group = new LtdNavBar(type);
            // The group is added to the bar before InitContainer, and the test expects the
            // container's parent to be that bar.
            bar.Groups.Add(group);
            group.InitContainer();
            return group;
        }

        static string[] Checked(DevExpress.XtraEditors.CheckedComboBoxEdit combo)
        {
            // Returns the values of the checked items, in item order.
            return combo.Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => (string)i.Value).ToArray();
        }

        [Fact]
        public void LtdNavBar_PicksLongTimeDataChannels()
        {
            NavBarControl bar = new NavBarControl { Size = new Size(400, 400) };
            LtdNavBar voltage = AddGroup(bar, LongTimeData.LtdType.VOLTAGE);
            Assert.Equal(LongTimeData.GetName(LongTimeData.LtdType.VOLTAGE), voltage.Caption);
            Assert.True(voltage.Enabled);
            Assert.Same(bar, voltage.ControlContainer.Parent);

            // Voltage defaults to channels U1 to U3 with RMS as the only subtype.
            ChannelSelection sel = voltage.GetSelectedChannelNames();
            Assert.Equal(new[] { "U1", "U2", "U3" }, sel.MainChannels);
            Assert.Equal(new[] { "RMS" }, sel.SubTypes);
            Assert.True(sel.UseSubtypes);

            // Checking item 3 adds U4. Swapping item 0 for item 2 in the second combo replaces the
            // subtype, which is compared as the item's value object.
            voltage.Combo1.Properties.Items[3].CheckState = CheckState.Checked;
            voltage.Combo2.Properties.Items[0].CheckState = CheckState.Unchecked;
            voltage.Combo2.Properties.Items[2].CheckState = CheckState.Checked;
            sel = voltage.GetSelectedChannelNames();
            Assert.Equal(new[] { "U1", "U2", "U3", "U4" }, sel.MainChannels);
            Assert.Equal(new[] { voltage.Combo2.Properties.Items[2].Value }, sel.SubTypes.Cast<object>());
        }

        [Fact]
        public void LtdNavBar_DefaultChecksFollowTheSeriesType()
        {
            NavBarControl bar = new NavBarControl { Size = new Size(400, 400) };

            LtdNavBar unbalance = AddGroup(bar, LongTimeData.LtdType.UNBALANCE);
            // The unbalance group is disabled, and its selection is fixed to CH_UB_PERC.
            Assert.False(unbalance.Enabled);
            Assert.Equal(new[] { LongTimeData.CH_UB_PERC }, unbalance.GetSelectedChannelNames().MainChannels);

            LtdNavBar power = AddGroup(bar, LongTimeData.LtdType.POWER_P_Q_S);
            // For power, the default selection is held only in ExtraChannels.
            ChannelSelection sel = power.GetSelectedChannelNames();
            Assert.Empty(sel.MainChannels);
            Assert.Empty(sel.SubTypes);
            Assert.Equal(new[] { "Ptot", "Qtot", "Stot" }, sel.ExtraChannels);

            foreach (LongTimeData.LtdType type in new[] { LongTimeData.LtdType.IND_HARM_I, LongTimeData.LtdType.POWER_HARMONICS })
            {
                LtdNavBar harmonics = AddGroup(bar, type);
                // Harmonics groups offer select-all only on the channel combo. By default H3 is
                // checked, or PH3 and QH3 for power harmonics, and I4 is never checked.
                Assert.False(harmonics.Combo2.Properties.SelectAllItemVisible);
                Assert.True(harmonics.Combo1.Properties.SelectAllItemVisible);
                Assert.Equal(type == LongTimeData.LtdType.IND_HARM_I ? new[] { "H3" } : new[] { "PH3", "QH3" }, Checked(harmonics.Combo2));
                Assert.DoesNotContain("I4", Checked(harmonics.Combo1));
            }

            // Frequency has one channel, so no combo shows and the selection is fixed.
            LtdNavBar frequency = AddGroup(bar, LongTimeData.LtdType.FREQUENCY);
            Assert.Empty(frequency.Combo1.Properties.Items);
            sel = frequency.GetSelectedChannelNames();
            Assert.Equal(new[] { AppTextsCalrevel.FREQUENCY }, sel.MainChannels);
            Assert.False(sel.UseSubtypes);
            // So has a single general input: its group shows no combo either.
            LtdNavBar input3 = AddGroup(bar, LongTimeData.LtdType.GENERAL_INPUT_3);
            // A single general input hides Combo1 and leaves it empty.
            Assert.False(input3.Combo1.Visible);
            Assert.Empty(input3.Combo1.Properties.Items);
        }
    }
}
