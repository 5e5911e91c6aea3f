/*
 * Drives the viewer's event analysis tab, event log window and report log window against
 * events.mpq through their real controls and checks what they show. Each test starts a fresh
 * viewer through Start, which clears two user settings before ViewerHarness.Start loads the file.
 * Grid rows are read by walking row handles until GetRow returns null. Cell clicks are raised by
 * invoking the protected OnCellMouseClick of the DataGridView found inside the GridControl. Each
 * test closes its viewer, and disposes any log form it opened, in a finally block, so the next
 * test does not find these windows open.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using MiviRix;
using TeldaVo;
using TeldaVo.ViewObjects;
using Tests.Viewer;
using Xunit;
using ZalraNo;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Tests.ViewerEvents
{
    /// <summary>
    /// The viewer's event and report jobs on data/ZalraNo/events.mpq (make_sample_mpq.py --events): a sag, a digital
    /// trig, a DC trig and a transient (data type 0D) with recorded data, a swell and a long interruption without, and reports.
    /// </summary>
    public class EventViewerTests
    {
        /// <summary>
        /// The events file lies beside the sample file in the output's data folder, so its path is
        /// derived from ViewerHarness.SamplePath.
        /// </summary>
        static readonly string EventsPath = Path.Combine(Path.GetDirectoryName(ViewerHarness.SamplePath), "events.mpq");

        /// <summary>
        /// Both settings are changed on the shared Settings instance before ViewerHarness.Start
        /// runs; Save is not called here.
        /// </summary>
        static MPQViewer Start()
        {
            ApplicationSettingsBase settings = ViewerHarness.Settings();
            settings["OpenOverviewOnLoad"] = false;
            settings["SaveChannelsToView"] = false;     // the designer's ticks: U1, U2, U3
            return ViewerHarness.Start(EventsPath);
        }

        /// <summary>
        /// Gives one string per pane, in pane order: all of a pane's text objects joined with
        /// spaces, so callers can match a pane by a fragment such as "(RMS)". A pane with no text
        /// gives an empty string.
        /// </summary>
        static string[] PaneTitles(MPQViewer viewer)
        {
            // A chart's title is a text object on its pane.
            return viewer.zedGraphControl.MasterPane.PaneList.Select(p => string.Join(" ", p.GraphObjList.OfType<TextObj>().Select(t => t.Text))).ToArray();
        }

        /// <summary>
        /// Picks the first pane whose title contains paneTitle and the first curve there labelled
        /// exactly curve. Y values are rounded to three decimals so that whole arrays can be
        /// compared exactly. If no pane matches, FindIndex returns -1 and the indexer throws,
        /// failing the test.
        /// </summary>
        static double[] Ys(MPQViewer viewer, string paneTitle, string curve)
        {
            int pane = Array.FindIndex(PaneTitles(viewer), t => t.Contains(paneTitle));
            CurveItem c = viewer.zedGraphControl.MasterPane.PaneList[pane].CurveList.First(i => i.Label.Text == curve);     // then its flagged points
            return Enumerable.Range(0, c.Points.Count).Select(i => Math.Round(c.Points[i].Y, 3)).ToArray();
        }

        /// <summary>
        /// Row handles 0, 1, 2 … are read until GetRow returns null, which gives the data rows in
        /// display order. Group rows have negative handles in DevExpress grids, so they are not
        /// visited.
        /// </summary>
        static List<object> Rows(GridView view)
        {
            List<object> rows = new List<object>();
            for (int h = 0; view.GetRow(h) != null; h++)
                rows.Add(view.GetRow(h));
            return rows;
        }

        /// <summary>A click on the focused row's cell in the column, as the grid's mouse handling raises it.</summary>
        static void ClickFocusedCell(GridControl grid, GridColumn column)
        {
            // The first DataGridView found inside the GridControl receives the click. With a null
            // column the current cell's column is used. Otherwise the column whose Tag is that
            // exact GridColumn object is used, and Single requires exactly one such column.
            // OnCellMouseClick is protected, so it is reached by reflection; it raises
            // CellMouseClick for a left single click at (1,1) in that cell on the current row.
            DataGridView dgv = ViewerHarness.Find<DataGridView>(grid, d => true);
            int col = column == null ? dgv.CurrentCell.ColumnIndex : dgv.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == column).Index;
            DataGridViewCellMouseEventArgs e = new DataGridViewCellMouseEventArgs(col, dgv.CurrentCell.RowIndex, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dgv, new object[] { e });
        }

        /// <summary>
        /// From the sag at 3/11, each Next press goes to the next event with recorded data. Three
        /// presses reach the transient at 6/11, three Previous presses go back to the sag, and
        /// three more Next presses reach the transient again.
        /// </summary>
        [Fact]
        public void EventAnalysisStepsThroughEventsWithDataAndDrawsTheirViews()
        {
            MPQViewer viewer = Start();
            try
            {
                // Events[2] is the third event in file order, the one labelled 3/11. Its Display
                // properties give the expected label texts, so the test does not repeat their
                // formatting.
                Event sag = MPQParser.ParseMPQFile(new MemoryStream(File.ReadAllBytes(EventsPath))).Events[2];
                Button next = ViewerHarness.Named<Button>(viewer, "taNextButton");
                Assert.Equal("3/11", ViewerHarness.Named<Label>(viewer, "ea_currEventLabel").Text);
                Assert.Equal("3", ViewerHarness.Named<Label>(viewer, "ea_triggerPhaseLabel").Text);
                Assert.Equal(sag.DisplayDuration, ViewerHarness.Named<Label>(viewer, "ea_Duration").Text);
                Assert.Equal(sag.DisplayVoltage, ViewerHarness.Named<Label>(viewer, "ea_voltage").Text);
                Assert.Equal(sag.DisplayPercentageOfUnom, ViewerHarness.Named<Label>(viewer, "ea_PercOfUnom").Text);
                Assert.Equal(AppTextsCalrevel.UPSTREAM, ViewerHarness.Named<Label>(viewer, "ea_Dir").Text);
                Assert.Contains("(RMS)", Assert.Single(PaneTitles(viewer)));

                // The digital trig: RMS and the four digital inputs, stacked 1.5 apart.
                next.PerformClick();
                Assert.Equal(2, PaneTitles(viewer).Length);
                // Input 4's expected curve has 100 samples: 1 at indices 20 to 39 and 0 elsewhere,
                // each raised by 4.5. That offset is three steps of 1.5, so input 1 would sit at
                // an offset of 0.
                Assert.Equal(Enumerable.Range(0, 100).Select(i => (20 <= i && i < 40 ? 1 : 0) + 4.5), Ys(viewer, "Digital inputs", AppTextsCalrevel.INPUT + " 4"));

                // The DC trig draws one chart per domain, AC 1 Hz included.
                next.PerformClick();
                CheckBox ac1Hz = ViewerHarness.Named<CheckBox>(viewer, "chkAC1Hz");
                Assert.True(ac1Hz.Visible && ac1Hz.Checked);
                string[] domains = { "(DC 5 Hz)", "(DC 1 Hz)", "(AC 5 Hz)", "(AC 1 Hz)" };
                // Every pane title must contain exactly one of the four domain tags, and the
                // matched tags must equal the array. This checks both the number and the order of
                // the panes.
                Assert.Equal(domains, PaneTitles(viewer).Select(t => domains.Single(t.Contains)));
                // Six rounded points of U1 in the AC 1 Hz pane: 90 for the first three, 92 for the
                // last three.
                Assert.Equal(new[] { 90.0, 90, 90, 92, 92, 92 }, Ys(viewer, "(AC 1 Hz)", "U1"));

                // The transient shows its waveform; the swell after it has no data and is skipped.
                next.PerformClick();
                Assert.Equal("6/11", ViewerHarness.Named<Label>(viewer, "ea_currEventLabel").Text);
                Assert.Contains("(waveform)", Assert.Single(PaneTitles(viewer)));
                // At 6/11 Next is disabled, so no later event can be reached with it.
                Assert.False(next.Enabled);

                // Without Auto the ticked views are drawn.
                for (int i = 0; i < 3; i++)
                    ViewerHarness.Named<Button>(viewer, "taPreviousButton").PerformClick();
                // With Auto off and eaCurvCheckBox ticked, a redraw of the sag must give two panes
                // titled RMS or waveform; with Auto on the sag gave a single RMS pane.
                ViewerHarness.Named<CheckBox>(viewer, "chkAuto").Checked = false;
                ViewerHarness.Named<CheckBox>(viewer, "eaCurvCheckBox").Checked = true;
                ViewerHarness.Named<Button>(viewer, "reDrawButton").PerformClick();
                Assert.Equal(2, PaneTitles(viewer).Count(t => t.Contains("(RMS)") || t.Contains("(waveform)")));

                // The transient's waveform (data type 0D) brings the min and max curves of each ticked voltage.
                for (int i = 0; i < 3; i++)
                    next.PerformClick();
                // The max curve's highest point must lie above plain U3's, and the min curve's
                // lowest point below plain U1's. Strict inequalities prove the extra curves differ
                // from the plain ones.
                Assert.True(Ys(viewer, "(waveform)", "U3 " + AppTextsCalrevel.MAX_SHORT_MAXIMUM).Max() > Ys(viewer, "(waveform)", "U3").Max());
                Assert.True(Ys(viewer, "(waveform)", "U1 " + AppTextsCalrevel.MIN_SHORT_MINIMUM).Min() < Ys(viewer, "(waveform)", "U1").Min());
            }
            finally
            {
                // The viewer is closed even when an assertion fails, so the next test does not
                // find this form still open.
                viewer.Close();
            }
        }

        /// <summary>
        /// The log is opened from the main window's button. A click in the log shows the event's
        /// details and moves the main window to that event, and Next in the main window moves the
        /// log's focus. A reload must leave a single Print/Export menu item.
        /// </summary>
        [Fact]
        public void EventLogOpensTheClickedEventFollowsTheMainWindowAndPrints()
        {
            MPQViewer viewer = Start();
            ViewerHarness.Named<Button>(viewer, "showEventLogbutton").PerformClick();
            // Single fails the test if the button opened no log window or more than one.
            EventLogGrid log = Application.OpenForms.OfType<EventLogGrid>().Single();
            try
            {
                // The log's first GridControl; its MainView is cast to GridView for row access.
                GridControl grid = ViewerHarness.Find<GridControl>(log, g => true);
                GridView view = (GridView)grid.MainView;
                // Events of the types shown for this meter: no system events, no reports.
                Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, Rows(view).Select(r => ((EventView)r).GetEvent().EventId).OrderBy(id => id));

                // A sag's details: each value under its caption (TeldaVo.Utils.AppTexts).
                view.FocusedRowHandle = Rows(view).FindIndex(r => ((EventView)r).GetEvent().EventId == 2);
                // A null column means the click lands on the current column of the focused row,
                // and this click makes the log fill its detail labels.
                ClickFocusedCell(grid, null);
                Event sag = ((EventView)view.GetFocusedRow()).GetEvent();
                // Captions and values are paired by index, label_2 with label_data_2 up to
                // label_9, giving eight "caption=value" strings. The sag leaves two of these slots
                // empty on both sides.
                string[] rows = Enumerable.Range(2, 8).Select(i => ViewerHarness.Named<Label>(log, "label_" + i).Text + "=" + ViewerHarness.Named<Label>(log, "label_data_" + i).Text).ToArray();
                Assert.Equal(new[] { "Trig phase=3", "Duration=" + sag.DisplayDuration, "Voltage=184", "% of Unom=80", "Nominal Voltage=230", "=", "=", "Direction=" + AppTextsCalrevel.UPSTREAM }, rows);

                // A failed report's items (the log lists no reports, OpenEventInfo shows any event).
                log.OpenEventInfo(AnalyzeControler.Mpq.Events[9]);     // type 051
                // Events[9] is the tenth event in file order. Its first item is shown as failed
                // and its eighth item as passed.
                Assert.Equal("Voltage Variations=Report Failed", ViewerHarness.Named<Label>(log, "label_2").Text + "=" + ViewerHarness.Named<Label>(log, "label_data_2").Text);
                Assert.Equal("Pst=Report Passed", ViewerHarness.Named<Label>(log, "label_9").Text + "=" + ViewerHarness.Named<Label>(log, "label_data_9").Text);

                view.FocusedRowHandle = Rows(view).FindIndex(r => ((EventView)r).GetEvent().EventId == 3);
                ClickFocusedCell(grid, null);
                // Event id 3 appears in the main window as 4/11, just as Events[2] (id 2) appeared
                // as 3/11.
                Assert.Equal("4/11", ViewerHarness.Named<Label>(viewer, "ea_currEventLabel").Text);
                Assert.Equal("Trig channel", ViewerHarness.Named<Label>(log, "label_2").Text);
                Assert.Equal("2", ViewerHarness.Named<Label>(log, "label_data_2").Text);

                // Next in the main window must move the log's focused row to the event shown next,
                // id 4.
                ViewerHarness.Named<Button>(viewer, "taNextButton").PerformClick();
                Assert.Equal(4, ((EventView)view.GetFocusedRow()).GetEvent().EventId);

                // Loading the file again keeps one Print/Export item.
                viewer.LoadDataFromFile(EventsPath);
                // Single fails if loading the file again added a second item to the grid's context
                // menu.
                ToolStripItem printExport = grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single();
                // WhileModal returns false, its default, unless a modal window opened. Here look
                // returns true for it, and the window is then closed.
                Assert.True(ViewerHarness.WhileModal(() => printExport.PerformClick(), f => f != null));
            }
            finally
            {
                // The log is disposed first, then the main window is closed.
                log.Dispose();
                viewer.Close();
            }
        }

        /// <summary>
        /// Covers the report log: which reports are listed, the latest-report flag, the colours of
        /// result cells, the group captions, and the RTF file written by a row's button.
        /// </summary>
        [Fact]
        public void ReportLogGroupsAndColoursTheReportsAndWritesTheRtfReport()
        {
            // Setup step of the README: the shipped templates go where TemplateDir looks.
            Directory.CreateDirectory(ReportManager.TemplateDir);
            // Each shipped .rtf file in the output's report_templates folder is copied into
            // TemplateDir, overwriting any file of the same name.
            foreach (string t in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "report_templates"), "*.rtf"))
                File.Copy(t, Path.Combine(ReportManager.TemplateDir, Path.GetFileName(t)), true);

            MPQViewer viewer = Start();
            ViewerHarness.Named<Button>(viewer, "btnReportLog").PerformClick();
            ReportLogGrid reports = Application.OpenForms.OfType<ReportLogGrid>().Single();
            try
            {
                GridControl grid = ViewerHarness.Find<GridControl>(reports, g => true);
                GridView view = (GridView)grid.MainView;
                // The incomplete report (event 10) is dropped, as complete ones exist; the failed one (9) is the latest.
                List<ReportHeaderAndData> rows = Rows(view).Cast<ReportHeaderAndData>().ToList();
                // Only events 8 and 9 are listed; event 10 does not appear.
                Assert.Equal(new[] { 8, 9 }, rows.Select(r => r.EventHeader.EventId).OrderBy(id => id));
                GridColumn latest = view.Columns.Single(c => c.Name == "colLatestReport");
                // For each row, the colLatestReport value must equal whether the row is event 9,
                // so only the failed report is marked as latest.
                Assert.All(rows, r => Assert.Equal(r.EventHeader.EventId == 9, view.GetRowCellValue(rows.IndexOf(r), latest)));

                Dictionary<string, Color> colours = new Dictionary<string, Color>();
                List<string> groups = new List<string>();
                // Records the fore colour the view gives each cell it styles, under the event id
                // plus the field name, e.g. "9Result". Later styling of the same cell overwrites
                // the entry.
                view.RowCellStyle += (s, e) => colours[((ReportHeaderAndData)view.GetRow(e.RowHandle)).EventHeader.EventId + e.Column.FieldName] = e.Appearance.ForeColor;
                view.CustomDrawGroupRow += (s, e) => groups.Add(((GridGroupRowInfo)e.Info).GroupText);
                // Handles -1 and -2 are the first two group rows. They are expanded so that their
                // data rows get drawn and styled.
                view.ExpandGroupRow(-1);
                view.ExpandGroupRow(-2);
                // Cells are styled only while the grid paints. The loop refreshes the grid and
                // pumps messages up to 20 times until event 8's Result cell has been seen. If it
                // is never seen, the indexer below throws KeyNotFoundException.
                for (int i = 0; i < 20 && !colours.ContainsKey("8Result"); i++)
                {
                    grid.Refresh();
                    Application.DoEvents();
                }
                // Failed values are DarkRed and passed values DarkGreen, both in the Result column
                // and in the per-item columns.
                Assert.Equal(Color.DarkRed, colours["9Result"]);
                Assert.Equal(Color.DarkRed, colours["9VoltageVariations"]);
                Assert.Equal(Color.DarkGreen, colours["9Frequency"]);
                Assert.Equal(Color.DarkGreen, colours["8Result"]);
                Assert.Contains(AppTextsCalrevel.LATEST_REPORT, groups);
                // The second group's caption is read from the viewer assembly's
                // TeldaVo.AppTexts_TeldaVo resources under the key EARLIER_REPORTS.
                Assert.Contains(new System.Resources.ResourceManager("TeldaVo.AppTexts_TeldaVo", typeof(MPQViewer).Assembly).GetString("EARLIER_REPORTS"), groups);

                // The row's button writes the report (opening it is left to the desktop, which Mono can't reach here).
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PQViewerTemp", "report_0508013300_240314_0000.rtf");
                // Any earlier file is deleted, so the text read below can only come from this
                // click.
                if (File.Exists(path))
                    File.Delete(path);
                view.FocusedRowHandle = rows.FindIndex(r => r.EventHeader.EventId == 9);
                // The report button shows a modal window; WhileModal closes it so that the click
                // returns.
                ViewerHarness.WhileModal(() => ClickFocusedCell(grid, view.Columns.Single(c => c.Name == "colReportButton")), f => f.Text);
                // The report is written under LocalApplicationData\PQViewerTemp with the fixed
                // file name built above.
                string rtf = File.ReadAllText(path);
                // The RTF wraps each result in a colour group: \cf6 before the failed overall
                // result and \cf11 before the passed frequency item. These are indexes into the
                // document's colour table.
                Assert.Contains(@"Result: {\cf6 " + AppTextsCalrevel.REPORT_FAILED + "}", rtf);
                Assert.Contains(@"Frequency: {\cf11 " + AppTextsCalrevel.REPORT_PASSED + "}", rtf);
            }
            finally
            {
                // The report log is disposed before the main window is closed.
                reports.Dispose();
                viewer.Close();
            }
        }
    }
}
