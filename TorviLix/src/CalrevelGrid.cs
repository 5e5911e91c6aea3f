using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using TorviLix.Properties;
using ZalraNo;
using ZalraNo.Model;

namespace TorviLix
{
	public class CalrevelGrid
	{
		private GridView grid;
		private GridExtras extras;
		private static XlsxExportOptions xlsxOptions = new XlsxExportOptions();

        /// <summary>
        /// Reference to the GridView represented by the CalrevelGrid object.
        /// </summary>
		public GridView Grid
		{
			get { return grid; }
		}

        /// <summary>
        /// Reference to the GridExtras of the GridView represented by the CalrevelGrid object.
        /// </summary>
		public GridExtras Extras
		{
			get { return extras; }
		}

		// only the factory method can make one of these
		internal CalrevelGrid()
		{
		}

		public static CalrevelGrid MakeCalrevelGrid(GridView grid)
		{
			CalrevelGrid calrevelGrid = new CalrevelGrid();
			calrevelGrid.grid = grid;
			calrevelGrid.extras = new GridExtras(grid);
			grid.CustomDrawColumnHeader += CalrevelGrid_CustomDrawColumnHeader;
			// The sort handler casts values to Double, so this grid's custom-sorted columns must
			// hold double values.
			grid.CustomColumnSort += new CustomColumnSortEventHandler(CalrevelGrid_CustomColumnSort);
			grid.OptionsView.ShowIndicator = false;

			return calrevelGrid;
		}

        /// <summary>
        /// Sets the header text that will be printed in reports for this grid.
        /// </summary>
		public void SetPrintExportHeader(string header)
		{
			extras.HeaderText = header;
		}

        /// <summary>
        /// Adds a right-click menu option that allows printing and exporting to the given ContextMenuStrip.
        /// </summary>
        /// <param name="view">This parameter has been restored for backward compatibility with existing code.</param>
		public void AddStandardMenuItems(ContextMenuStrip menu, GridView view, PrintableComponentLink printCompLink, GridColumn hidePrintColumn, string header, string company)
		{
			AddStandardMenuItems(menu, printCompLink, hidePrintColumn, null, header, company);
		}

        /// <summary>
        /// Adds a right-click menu option that allows printing and exporting. It gets its own ContextMenuStrip.
        /// </summary>
		public void AddStandardMenuItems(PrintableComponentLink printCompLink, GridColumn hidePrintColumn, GridColumn showPrintColumn, string header, string company)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			Grid.GridControl.ContextMenuStrip = menu;
			AddStandardMenuItems(menu, printCompLink, hidePrintColumn, showPrintColumn, header, company);
		}

		public void AddStandardMenuItems(ContextMenuStrip menu, PrintableComponentLink printCompLink, GridColumn hidePrintColumn, GridColumn showPrintColumn, string header, string company)
		{
			extras.Company = company;
			extras.HeaderText = header;
			extras.HideColumn = hidePrintColumn;
			extras.ShowPrintColumn = showPrintColumn;
			extras.PrintLink = printCompLink;
			
            // Context menu mods
			ToolStripMenuItem printOption = new ToolStripMenuItem();

			// The Tag holds this instance so the click handler can find its grid through the
			// sender.
			printOption.Tag = this;

			menu.Items.Add(printOption);

			printOption.Image = Resources.doc_page;
			// For example, with an EXPORT_TO_X of "Export to {0}" the caption becomes
			// "Print/Export to ...".
			printOption.Text = AppTextsCalrevel.PRINT + "/" + string.Format(AppTextsCalrevel.EXPORT_TO_X, "...");
			printOption.Click += new EventHandler(menuItemPrintExport_Click);
		}

		private void menuItemPrintExport_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem) sender;
			CalrevelGrid mGrid = (CalrevelGrid) item.Tag;
			// Updates stay suspended during the column swap and preview, so the on-screen grid
			// does not redraw until the state is restored.
			mGrid.Grid.BeginUpdate();
			// configure which columns to show and hide before going into print preview
			bool hideColumnWasVisible = false;
			if (extras.HideColumn != null)
			{
				// The current visibility is saved so it can be put back once the preview closes.
				hideColumnWasVisible = extras.HideColumn.Visible;
				extras.HideColumn.Visible = false;
			}
			if (extras.ShowPrintColumn != null)
			{
				extras.ShowPrintColumn.Visible = true;
				// The print-only column is moved to the front for the report, and is hidden again
				// afterwards whatever its earlier state.
				extras.ShowPrintColumn.VisibleIndex = 0;
			}
			PrintableComponentLink pcl = extras.PrintLink;
			pcl.PrintingSystem.ExportOptions.Xls.TextExportMode = extras.ExportMode;
			pcl.PrintingSystem.ExportOptions.Xlsx.TextExportMode = extras.ExportMode;

			PageHeaderFooter phf = (PageHeaderFooter) pcl.PageHeaderFooter;
			// The component is reassigned on every click, so the link always prints this grid even
			// if it is shared.
			pcl.Component = grid.GridControl;

			string comp = extras.Company;

            phf.Header.Font = new System.Drawing.Font("Calibri", 12);
			phf.Header.Content.Clear();
			// The three header entries are the left, middle and right parts of the page header,
			// with the company on the right.
			phf.Header.Content.AddRange(new string[] { extras.HeaderText, "", comp });
			pcl.CreateDocument();
			// This blocks until the preview dialog closes, so the restore steps below run only
			// afterwards.
			pcl.ShowPreviewDialog();
			// put grid back how it was before printing
			if (extras.HideColumn != null)
			{
				extras.HideColumn.Visible = hideColumnWasVisible;
			}
			if (extras.ShowPrintColumn != null)
			{
				extras.ShowPrintColumn.Visible = false;
			}
			mGrid.Grid.EndUpdate();
		}

		/// <summary>
		/// Set LookAndFeel to indicate whether a parameter has been filtered.
		/// </summary>
		/// <param name="col">The column to set.</param>
		/// <param name="filtered">Whether to make it look filtered.</param>
		public static void SetFilteredLook(GridColumn col, bool filtered, GridView grid)
		{
			if (filtered)
			{
				col.AppearanceCell.BackColor = System.Drawing.Color.LightGray;
			}
			else
			{
				col.AppearanceCell.Assign(AppearanceDefault.Empty);
			}
		}

		private static void CalrevelGrid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// NaN values sort last in either direction: when the first value is NaN it counts as
			// greater in ascending order and smaller in descending order. If neither value is NaN,
			// Handled stays false and the grid's default comparison applies.
			if (Double.IsNaN((Double)e.Value1))
			{
				if(e.SortOrder == ColumnSortOrder.Ascending)
				   e.Result = 1;
				else
					e.Result = -1;
				e.Handled = true;
			}
			else if (Double.IsNaN((Double)e.Value2))
			{
				if (e.SortOrder == ColumnSortOrder.Ascending)
					e.Result = -1;
				else
					e.Result = 1;
				e.Handled = true;
			}
		}

		private static void CalrevelGrid_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
		{
			foreach (DevExpress.Utils.Drawing.DrawElementInfo ei in e.Info.InnerElements)
			{
				// Header elements in the Normal state are drawn as Selected, and every inner
				// element is made visible.
				if (ei.ElementInfo.State == ObjectState.Normal)
					ei.ElementInfo.State = ObjectState.Selected;
				ei.Visible = true;
			}
			// Bounds are recalculated because element visibility changed after layout.
			e.Painter.CalcObjectBounds(e.Info);
		}
	}

	public class GridExtras
	{
		private PrintableComponentLink printLink;
		private string headerText = "";
		private string company = "";
		private GridColumn hideColumn;
		private GridColumn showPrintColumn;
		private DevExpress.XtraPrinting.TextExportMode textExportMode;

		internal GridExtras(GridView grid)
		{
		}

        /// <summary>
        /// Gets the reference to the PrintableComponentLink object for this grid.
        /// </summary>
		public PrintableComponentLink PrintLink
		{
			get { return printLink; }
			set { printLink = value; }
		}

        /// <summary>
        /// Gets or sets the header text to include on reports for this grid.
        /// </summary>
		public string HeaderText
		{
			get { return headerText; }
			set { headerText = value; }
		}

        /// <summary>
        /// Gets or sets the company to include in reports for this grid.
        /// </summary>
		public string Company
		{
			get { return company; }
			set { company = value; }
		}

        /// <summary>
        /// Gets or sets the GridColumn to hide in reports for this grid.
        /// </summary>
		public GridColumn HideColumn
		{
			get { return hideColumn; }
			set { hideColumn = value; }
		}

        /// <summary>
        /// Gets or sets the GridColumn to show in reports for this grid. This column may be
        /// hidden in the grid to prevent it from getting scrunched.
        /// </summary>
		public GridColumn ShowPrintColumn
		{
			get { return showPrintColumn; }
			set { showPrintColumn = value; }
		}

		public TextExportMode ExportMode
		{
			get { return textExportMode; }
			set { textExportMode = value; }
		}
	}
}
