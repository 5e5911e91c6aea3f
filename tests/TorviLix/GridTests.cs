/*
 * Tests CalrevelGrid on a DevExpress grid built as the event window builds its own: a name column
 * and a custom-sorted double column holding one NaN. xUnit makes a new class instance for each
 * test, so each test starts from a fresh, unsorted grid. The tests check that NaN sorts last, how
 * column headers are drawn, that the print/export menu opens a preview, and that NaN is exported
 * as text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using TorviLix;
using TorviLix.CustomControls;
using Tests.Viewer;
using Xunit;
using ZalraNo.Utils;

namespace Tests.TorviLix
{
    /// <summary>
    /// Tests in the same named collection never run in parallel, so they don't share the WinForms
    /// message loop at the same time.
    /// </summary>
    [Collection("WinForms")]
    public class GridTests
    {
        /// <summary>
        /// The bound row type; each column's FieldName must match one of its property names.
        /// </summary>
        public class Row
        {
            public string Name { get; set; }
            public double Value { get; set; }
        }

        GridControl grid;
        GridView view;
        GridColumn colName, colValue;
        CalrevelGrid calrevelGrid;

        // A grid set up as the event window sets up its own: a custom-sorted double column.
        public GridTests()
        {
            grid = new GridControl();
            view = new GridView();
            grid.MainView = view;
            colName = new GridColumn { FieldName = "Name", Caption = "Name", Visible = true };
            // Custom sort mode hands comparisons to the view's custom-sort event, which the tests
            // expect CalrevelGrid to handle.
            colValue = new GridColumn { FieldName = "Value", Caption = "Value", Visible = true, SortMode = ColumnSortMode.Custom };
            view.Columns.AddRange(new[] { colName, colValue });
            // Unsorted, the values are 2, NaN, 1, 3, so NaN starts in the middle and neither sort
            // order can pass by accident.
            grid.DataSource = new List<Row>
            {
                new Row { Name = "a", Value = 2 },
                new Row { Name = "b", Value = double.NaN },
                new Row { Name = "c", Value = 1 },
                new Row { Name = "d", Value = 3 },
            };
            // Made after the columns and data are in place, on the view they belong to.
            calrevelGrid = CalrevelGrid.MakeCalrevelGrid(view);
        }

        double[] Shown()
        {
            // Reads the Value of row handles 0 to 3, which follow the displayed (sorted) order.
            return Enumerable.Range(0, 4).Select(h => (double)view.GetRowCellValue(h, colValue)).ToArray();
        }

        [Fact]
        public void CalrevelGrid_SortsNaNLastBothWays()
        {
            colValue.SortOrder = ColumnSortOrder.Ascending;
            // double.Equals treats NaN as equal to NaN, so the array comparison can match the last
            // entry.
            Assert.Equal(new[] { 1, 2, 3, double.NaN }, Shown());
            colValue.SortOrder = ColumnSortOrder.Descending;
            // Descending is not the ascending order reversed: NaN stays last.
            Assert.Equal(new[] { 3, 2, 1, double.NaN }, Shown());
        }

        [Fact]
        public void CalrevelGrid_HeadersShowTheirGlyphsSelected()
        {
            // A sorted column gets a sort glyph in its header, so there are inner elements to
            // draw.
            colName.SortOrder = ColumnSortOrder.Ascending;
            List<DrawElementInfo> drawn = new List<DrawElementInfo>();
            view.CustomDrawColumnHeader += (s, e) => drawn.AddRange(e.Info.InnerElements);
            using (Form form = new Form { Size = new Size(400, 300) })
            {
                grid.Dock = DockStyle.Fill;
                form.Controls.Add(grid);
                form.Show();
                // Headers are only drawn once the form is on screen, so the test repaints up to 20
                // times until a draw event fires.
                for (int i = 0; i < 20 && drawn.Count == 0; i++)
                {
                    grid.Refresh();
                    Application.DoEvents();
                }
            }
            Assert.NotEmpty(drawn);
            // Every inner element of every header must be visible and in the Selected state.
            Assert.All(drawn, d => Assert.True(d.Visible && d.ElementInfo.State == ObjectState.Selected));
        }

        [Fact]
        public void CalrevelGrid_PrintExportMenuOpensThePreview()
        {
            PrintableComponentLink link = new PrintableComponentLink(new Container());
            link.PrintingSystem = new PrintingSystem();
            ContextMenuStrip menu = new ContextMenuStrip();
            // The first item of the menu built here is expected to open the print preview.
            calrevelGrid.AddStandardMenuItems(menu, view, link, colName, "Events x.mpq", "Company");

            // While the preview is open, the look callback records whether the name column is
            // hidden; the preview is then closed.
            bool? hiddenInPreview = ViewerHarness.WhileModal<bool?>(() => menu.Items[0].PerformClick(), preview => !colName.Visible);

            Assert.True(hiddenInPreview);
            // After the preview closes, the hidden column must be visible again.
            Assert.True(colName.Visible);
            Assert.Same(grid, link.Component);
            // Three header cells: the file name, an empty one and the company.
            Assert.Equal(new[] { "Events x.mpq", "", "Company" }, ((PageHeaderFooter)link.PageHeaderFooter).Header.Content);
        }

        [Fact]
        public void ExportableRepositoryItem_PrintsAndExportsNaNAsText()
        {
            // Shown on screen, this percent format turns NaN into an empty cell.
            colValue.DisplayFormat.FormatType = FormatType.Custom;
            colValue.DisplayFormat.Format = new PercentStringFormatter();
            // Applied after the display format is set.
            ExportableRepositoryItem.Apply(colValue);
            PrintableComponentLink link = new PrintableComponentLink(new Container());
            link.PrintingSystem = new PrintingSystem();
            link.Component = grid;
            // The document must exist before it can be exported.
            link.CreateDocument();
            // A unique file name, so runs never clash over the same temporary file.
            string path = Path.Combine(Path.GetTempPath(), "torvilix-grid-" + Guid.NewGuid().ToString("N") + ".xlsx");
            link.PrintingSystem.ExportToXlsx(path);

            string sheet;
            // An .xlsx file is a zip archive; the first sheet's XML is read as text.
            using (ZipArchive zip = new ZipArchive(File.OpenRead(path)))
            using (StreamReader r = new StreamReader(zip.GetEntry("xl/worksheets/sheet1.xml").Open()))
                sheet = r.ReadToEnd();
            File.Delete(path);
            // Row 1 holds the headers and rows are unsorted, so B3 is the Value of row "b", the
            // NaN, which must be written as the text "NaN".
            Assert.Contains("<c r=\"B3\" t=\"inlineStr\"><is><t xml:space=\"preserve\">NaN</t></is></c>", sheet);
            // Ordinary values stay numbers: B2 is the 2 of row "a".
            Assert.Contains("<c r=\"B2\"><v>2</v></c>", sheet);
        }
    }
}
