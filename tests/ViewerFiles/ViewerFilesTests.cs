/*
 * Exercises the viewer's file loading, charts, norm limits, comments, overview, settings, language
 * and hosted mode through its controls and menus. Drawn ZedGraph curves are compared with values
 * parsed directly from the same files. Start resets the shared user settings and the static
 * AnalyzeControler flags before each viewer, because both outlive a single test in one process.
 * Modal dialogs are handled by Answering, whose timer passes each new modal form to the next
 * answer while the action is blocked inside that dialog; Pick fills in a file dialog. The PQDif
 * round trip runs in a separate process started through a launcher compiled during the test.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using TeldaVo;
using TeldaVo.Forms;
using TeldaVo.Model;
using Tests.Viewer;
using Xunit;
using ZedGraph;
using ZalraNo;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace Tests.ViewerFiles
{
    /// <summary>
    /// The viewer's file, chart, norm, comment, overview, settings, language and hosted jobs, on data/ZalraNo/sample.mpq and
    /// data/ZalraNo/tabs.mpq (make_sample_mpq.py tabs.mpq --tabs: 25 hourly values of each kind the tabs show).
    /// </summary>
    public class ViewerFilesTests
    {
        /// <summary>
        /// The folder of the test assembly, holding the data files and, once built, the launcher.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(ViewerFilesTests).Assembly.Location);
        static readonly string TabsPath = Path.Combine(Bin, "data", "ZalraNo", "tabs.mpq");
        /// <summary>
        /// Parsed once when the class is initialised and shared by the tests as the reference
        /// values; tests only read it.
        /// </summary>
        static readonly MPQ Tabs = MPQParser.ParseMPQFile(new MemoryStream(File.ReadAllBytes(TabsPath)));

        /// <summary>The viewer on a file, with no saved channels (the designer's ticks).</summary>
        static MPQViewer Start(string path, bool independentApp = true, bool overview = false)
        {
            ViewerHarness.Settings()["ChannelsToView"] = "";
            // CombineU_I and ShowMaxMinLines are static, so a previous test's viewer can leave
            // them set; both are cleared before each start.
            AnalyzeControler.CombineU_I = AnalyzeControler.ShowMaxMinLines = false;
            ViewerHarness.Settings()["OpenOverviewOnLoad"] = overview;
            ViewerHarness.Settings()["ClearLtdChkBoxesOnFileLoad"] = false;
            ViewerHarness.Settings()["SaveChannelsToView"] = true;
            // independentApp is passed on unchanged; the hosted test passes false.
            return ViewerHarness.Start(path, independentApp);
        }

        static string TempDir()
        {
            // Each call makes a new folder under the system temp path, named from a GUID without
            // dashes, so tests never share files. The folders are not deleted afterwards.
            string dir = Path.Combine(Path.GetTempPath(), "viewerfiles_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static CheckBox Box(MPQViewer viewer, string tag)
        {
            // Matches on the control's Tag, a channel key such as "VC_U1_AVG". tag.Equals(c.Tag)
            // is false for a null or non-string Tag. Returns the first match in depth-first order,
            // or null.
            return ViewerHarness.Find<CheckBox>(viewer, c => tag.Equals(c.Tag));
        }

        static ToolStripMenuItem Menu(MPQViewer viewer, string name)
        {
            // Searches the top-level menu items and their direct drop-down items only, one level
            // deep. Single throws unless exactly one of them has the name.
            return (ToolStripMenuItem)ViewerHarness.Find<MenuStrip>(viewer, m => true).Items.OfType<ToolStripMenuItem>()
                .SelectMany(i => new[] { i }.Concat(i.DropDownItems.OfType<ToolStripMenuItem>())).Single(i => i.Name == name);
        }

        /// <summary>Redraws the long-time data charts (on a tab other than the events one).</summary>
        static void ReDraw(MPQViewer viewer)
        {
            // Selects the frequency tab, presses the redraw button, then runs DoEvents so queued
            // messages are handled before the caller inspects the panes.
            ViewerHarness.Named<TabControl>(viewer, "tabControl1").SelectedTab = ViewerHarness.Named<TabPage>(viewer, "frequencyTabPage");
            ViewerHarness.Named<Button>(viewer, "reDrawButton").PerformClick();
            Application.DoEvents();
        }

        static GraphPane Pane(MPQViewer viewer, ChartModel.ChartType type)
        {
            // A pane is found by the ChartModel in its Tag. Single fails if that chart type is
            // missing or appears twice, so absence is checked with a separate query.
            return viewer.zedGraphControl.MasterPane.PaneList.Single(p => p.Tag is ChartModel && ((ChartModel)p.Tag).Type == type);
        }

        /// <summary>A pane's title (the first text on it).</summary>
        static string Title(GraphPane pane)
        {
            return pane.GraphObjList.OfType<TextObj>().First().Text;
        }

        static float[] Ys(CurveItem curve)
        {
            // Y values are reduced to float, as Values does with the file data, so a curve and the
            // file agree when they match to float precision.
            return Enumerable.Range(0, curve.Points.Count).Select(i => (float)curve.Points[i].Y).ToArray();
        }

        static float[] Values(MPQ mpq, string ltdId, int channel, double scale = 1)
        {
            // Takes one channel of the long-time data record ltdId, multiplies each value by scale
            // and reduces it to float. The power pane's P1 is compared with scale 0.001, so a file
            // value of 1500 is expected on the chart as 1.5.
            return mpq.LongTimeDataCollection[ltdId].ChannelData[channel].Values.Select(v => (float)(v * scale)).ToArray();
        }

        /// <summary>The Y values of a pane's unnamed and named limit lines (two points each).</summary>
        static double[] Limits(GraphPane pane)
        {
            // Limit lines are recognised as black curves of exactly two points. Each is read by
            // its first point's Y, rounded to three decimals, and the results are sorted so
            // drawing order does not matter. Two lines at the same height both appear, as with 253
            // below.
            return pane.CurveList.Where(c => c.Color == Color.Black && c.Points.Count == 2).Select(c => Math.Round(c.Points[0].Y, 3)).OrderBy(y => y).ToArray();
        }

        /// <summary>Runs an action that opens modal windows one after the other; a timer hands each new one to the next
        /// answer, as a user would answer it. Returns the windows, once all answers are given (or after 30 s).</summary>
        static List<Form> Answering(Action action, params Action<Form>[] answers)
        {
            // Keeps each modal form already answered, in order, so a form that stays open over
            // several ticks is answered only once.
            List<Form> seen = new List<Form>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            // The WinForms timer ticks on the UI thread, including inside the message loop of a
            // dialog that action has opened; that is the only place code can run while ShowDialog
            // blocks.
            timer.Tick += delegate
            {
                // Only visible modal forms not seen before are taken. Once all answers are used,
                // further modal forms are left alone.
                Form modal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
                if (modal != null && seen.Count < answers.Length)
                {
                    seen.Add(modal);
                    // A form's position in seen picks its answer: the first modal form gets
                    // answers[0], the second answers[1].
                    answers[seen.Count - 1](modal);
                }
            };
            timer.Start();
            try
            {
                action();
                // After action returns, messages are pumped every 20 ms until all answers are used
                // or 30 seconds pass, which covers dialogs that open only after the action
                // returns.
                for (Stopwatch w = Stopwatch.StartNew(); seen.Count < answers.Length && w.Elapsed.TotalSeconds < 30; Thread.Sleep(20))
                    Application.DoEvents();
            }
            finally
            {
                // The timer is disposed even when action throws, so it cannot answer a later
                // test's dialogs.
                timer.Dispose();
            }
            // Fails when fewer modal forms appeared than answers were given, e.g. when an expected
            // dialog never opened.
            Assert.Equal(answers.Length, seen.Count);
            return seen;
        }

        /// <summary>Answers a file dialog: the path typed as the file name, then Open (or Save).</summary>
        static void Pick(Form dialog, string path)
        {
            // The file name box is taken to be the first combo box with the DropDown style. Typing
            // the full path there and pressing Open or Save picks the file without browsing. The
            // literal English captions tie this to an English UI.
            ViewerHarness.Find<ComboBox>(dialog, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ViewerHarness.Find<Button>(dialog, b => b.Text == "Open" || b.Text == "Save").PerformClick();
        }

        static void Close(Form modal)
        {
            // A method group that can be passed as an answer which only dismisses the form.
            modal.Close();
        }

        [Fact]
        public void LoadDataOpensTheChosenFileAndADamagedFileShowsTheErrorFormWhileTheViewerStaysUsable()
        {
            // The temp file holds one line of plain text that is not a measurement, so parsing it
            // must fail.
            string damaged = Path.Combine(TempDir(), "damaged.mpq");
            File.WriteAllText(damaged, "not a measurement\n");
            MPQViewer viewer = null;
            // A damaged file on the command line: the parser's message, then the error form.
            List<Form> shown = Answering(() => viewer = Start(damaged), Close, Close);
            try
            {
                // shown[1] is the second modal window answered; it must be an ErrorForm whose
                // InfoMessage contains the load failure text.
                Assert.Contains("Unable to load data", Assert.IsType<ErrorForm>(shown[1]).InfoMessage);
                // Nothing loaded: the tabs stay off, "Load data" takes the next file.
                Assert.False(ViewerHarness.Named<Panel>(viewer, "rightPanel").Enabled);
                Button load = ViewerHarness.Named<Button>(viewer, "loadDataButton");
                // Load data opens a file dialog, which is answered with tabs.mpq.
                Answering(load.PerformClick, d => Pick(d, TabsPath));
                Assert.True(ViewerHarness.Named<Panel>(viewer, "rightPanel").Enabled);
                // Both key lists are sorted before comparing, so only the set of record ids must
                // match.
                Assert.Equal(Tabs.LongTimeDataCollection.Keys.OrderBy(k => k), AnalyzeControler.Mpq.LongTimeDataCollection.Keys.OrderBy(k => k));
                Assert.EndsWith("tabs.mpq", ViewerHarness.Named<System.Windows.Forms.Label>(viewer, "fileNameLabel").Text);

                // A damaged file after it: the message, and the loaded measurement stays.
                MPQ loaded = AnalyzeControler.Mpq;
                // This time exactly two windows must be answered, the file dialog and one message
                // window, and that message window is not an ErrorForm.
                Assert.IsNotType<ErrorForm>(Answering(load.PerformClick, d => Pick(d, damaged), Close)[1]);
                // Same instance: the failed load does not replace or reparse the measurement
                // already loaded.
                Assert.Same(loaded, AnalyzeControler.Mpq);
                Assert.True(load.Enabled);
            }
            finally
            {
                viewer.Close();
            }
        }

        /// <summary>The viewer finds the converters beside its program (Application.StartupPath), which in the test host is
        /// the SDK's folder: this job runs in a process of its own, started from a launcher built into the output folder.</summary>
        [Fact]
        public void ExportToPqdifAndImportingTheFileGiveTheMeasurementBack()
        {
            string launcher = Path.Combine(Bin, "ViewerFilesLauncher.exe");
            // The launcher is compiled from C# source as an executable referencing only
            // System.dll. Any compile error stops the test at the assertion below.
            CompilerParameters options = new CompilerParameters(new[] { "System.dll" }, launcher) { GenerateExecutable = true };
            CompilerResults built = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                "static class Launcher { [System.STAThread] static void Main(string[] a) { System.Reflection.Assembly.LoadFrom(a[0])" +
                ".GetType(a[1]).GetMethod(a[2]).Invoke(null, new object[] { a[3] }); } }");
            Assert.Empty(built.Errors);
            string dir = TempDir();
            // The viewer exports this copy, so site.pqd is written into the temp folder and not
            // beside the test data.
            File.Copy(TabsPath, Path.Combine(dir, "site.mpq"));
            // Each argument is quoted so paths with spaces stay single arguments: this assembly,
            // this class, "ExportAndImport" and the temp folder.
            ProcessStartInfo start = new ProcessStartInfo(launcher, string.Join(" ", new[] { typeof(ViewerFilesTests).Assembly.Location,
                typeof(ViewerFilesTests).FullName, "ExportAndImport", dir }.Select(a => "\"" + a + "\"")))
            { UseShellExecute = false, RedirectStandardError = true, WorkingDirectory = Bin };
            using (Process p = Process.Start(start))
            {
                // Standard error is read asynchronously before waiting, so a full pipe cannot
                // stall the child process. The text is shown in the assertion message.
                System.Threading.Tasks.Task<string> errors = p.StandardError.ReadToEndAsync();
                // After 120 seconds the child is killed and the test fails.
                bool exited = p.WaitForExit(120000);
                if (!exited)
                    p.Kill();
                // An exception thrown inside the invoked method, such as a failed assertion,
                // leaves Main unhandled and gives a nonzero exit code.
                Assert.True(exited && p.ExitCode == 0, errors.Result);
            }
        }

        /// <summary>Run by the launcher: Tools -> Export to PQDif (a hidden menu item) on dir/site.mpq, then the .pqd in "Load data".</summary>
        public static void ExportAndImport(string dir)
        {
            // The viewer starts on the sample file; the file to export comes from the dialog.
            MPQViewer viewer = Start(ViewerHarness.SamplePath);
            try
            {
                // Two windows are answered: the file dialog picks site.mpq, then the next modal
                // window is closed.
                Answering(Menu(viewer, "pqdifToolStripMenuItem").PerformClick, d => Pick(d, Path.Combine(dir, "site.mpq")), Close);
                Assert.True(File.Exists(Path.Combine(dir, "site.pqd")));
                Answering(ViewerHarness.Named<Button>(viewer, "loadDataButton").PerformClick, d => Pick(d, Path.Combine(dir, "site.pqd")));
                // Loading the .pqd file shows site_generated.mpq as the open file.
                Assert.EndsWith("site_generated.mpq", ViewerHarness.Named<System.Windows.Forms.Label>(viewer, "fileNameLabel").Text);
                // Channel 0 of record 0012 and the number of long-time records must survive the
                // round trip.
                Assert.Equal(Values(Tabs, "0012", 0), Values(AnalyzeControler.Mpq, "0012", 0));
                Assert.Equal(Tabs.LongTimeDataCollection.Count, AnalyzeControler.Mpq.LongTimeDataCollection.Count);
            }
            finally
            {
                viewer.Close();
            }
        }

        [Fact]
        public void EachTabChartsItsTickedChannelsFromTheFileInTheColoursOfTheirButtons()
        {
            MPQViewer viewer = Start(TabsPath);
            try
            {
                // Unselect all first, so only the ten tags below are drawn.
                ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
                foreach (string tag in new[] { "VC_U1_AVG", "VC_I2_MAX", "PO_P1", "PO_COS1", "FL_U1_PLT", "FL_U2_IFL", "HM_I1_THD", "UB_NEG", "GI_mean1", "FR_U1" })
                    Box(viewer, tag).Checked = true;
                // The colour button's BackColor is set before the redraw; the assertion below
                // expects the U1 AVG curve to take Teal from it.
                ViewerHarness.Find<Button>(viewer, b => "VC_U1_COLOR".Equals(b.Tag)).BackColor = Color.Teal;
                ReDraw(viewer);

                // Each curve is matched to a record id and channel index in the file, e.g. I2 MAX
                // to channel 5 of record 0010.
                Assert.Equal(Values(Tabs, "0001", 0), Ys(Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT).CurveList["U1 AVG"]));
                Assert.Equal(Color.Teal, Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT).CurveList["U1 AVG"].Color);
                Assert.Equal(Values(Tabs, "0010", 5), Ys(Pane(viewer, ChartModel.ChartType.CURRENT).CurveList["I2 MAX"]));
                GraphPane power = Pane(viewer, ChartModel.ChartType.POWER);
                Assert.Equal(Values(Tabs, "0012", 0, 0.001), Ys(power.CurveList["P1"]));
                Assert.Equal(Values(Tabs, "0008", 1), Ys(power.CurveList["COS1"]));
                // COS1 shares the power pane but is drawn on the second Y axis.
                Assert.True(power.CurveList["COS1"].IsY2Axis);
                GraphPane flicker = Pane(viewer, ChartModel.ChartType.FLICKER);
                Assert.Equal(Values(Tabs, "000A", 0), Ys(flicker.CurveList["U1 PLT"]));
                Assert.Equal(Values(Tabs, "0019", 1), Ys(flicker.CurveList["U2 IFL"]));
                Assert.Equal(Values(Tabs, "0013", 0), Ys(Pane(viewer, ChartModel.ChartType.HARMONICS_THD_CURRENT).CurveList["I1 THD"]));
                Assert.Equal(Values(Tabs, "0007", 2), Ys(Pane(viewer, ChartModel.ChartType.UNBALANCE).CurveList["UB -"]));
                // General input 1 under its name and unit from the file's configuration.
                GraphPane input = Pane(viewer, ChartModel.ChartType.GI);
                // The pane title and Y axis unit come from the file's configuration for input 1.
                Assert.StartsWith("Temperature", Title(input));
                Assert.Equal("degC", input.YAxis.Title.Text);
                Assert.Equal(Values(Tabs, "0014", 0), Ys(input.CurveList[0]));
                // General input 3 alone takes its own (unset) name, not input 1's.
                Box(viewer, "GI_mean1").Checked = false;
                Box(viewer, "GI_mean3").Checked = true;
                ReDraw(viewer);
                Assert.StartsWith(AppTextsCalrevel.CHANNEL + " 3", Title(Pane(viewer, ChartModel.ChartType.GI)));
                Assert.Equal("", Pane(viewer, ChartModel.ChartType.GI).YAxis.Title.Text);
                // The frequency curve is labelled with the FREQUENCY text and drawn from record
                // 0003.
                Assert.Equal(Values(Tabs, "0003", 0), Ys(Pane(viewer, ChartModel.ChartType.FREQUENCY).CurveList[AppTextsCalrevel.FREQUENCY]));

                // A colour button opens the colour dialog (the energy tab's too).
                foreach (string tag in new[] { "FR_U1_COLOR", "EN_A_I_COLOR" })
                {
                    // Walks up the parents until it reaches the TabPage holding the button, then
                    // selects that page so the button is on the visible tab when clicked.
                    Button colour = ViewerHarness.Find<Button>(viewer, b => tag.Equals(b.Tag));
                    Control page = colour;
                    while (!(page is TabPage))
                        page = page.Parent;
                    ViewerHarness.Named<TabControl>(viewer, "tabControl1").SelectedTab = (TabPage)page;
                    // Answering closes the single modal window, whose title must be "Color".
                    Assert.Equal("Color", Answering(colour.PerformClick, Close)[0].Text);
                }
            }
            finally
            {
                viewer.Close();
            }
        }

        [Fact]
        public void ChartOptionsCombineUAndIShowFlagsAndMinMaxLinesHarmonicsInVoltsAndUnselectAll()
        {
            MPQViewer viewer = Start(ViewerHarness.SamplePath);
            // The sample is parsed separately to provide the expected values.
            MPQ sample = ViewerHarness.ParseSample();
            try
            {
                ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
                foreach (string tag in new[] { "VC_U1_AVG", "VC_I1_AVG", "FR_U1" })
                    Box(viewer, tag).Checked = true;
                // With flagged values off, the frequency pane holds only the frequency curve.
                viewer.checkBoxShowFlaggedValues.Checked = false;
                ReDraw(viewer);
                // Without combining, current has a pane of its own.
                Assert.NotNull(Pane(viewer, ChartModel.ChartType.CURRENT));
                Assert.Single(Pane(viewer, ChartModel.ChartType.FREQUENCY).CurveList);

                // U and I in one pane (I on Y2); the flagged frequency value (the 11th) circled; min and max lines.
                ViewerHarness.Named<CheckBox>(viewer, "chkCombine_U_I").Checked = true;
                viewer.checkBoxShowFlaggedValues.Checked = true;
                viewer.checkBox_ShowMinMaxLines.Checked = true;
                ReDraw(viewer);
                Assert.DoesNotContain(viewer.zedGraphControl.MasterPane.PaneList, p => p.Tag is ChartModel && ((ChartModel)p.Tag).Type == ChartModel.ChartType.CURRENT);
                Assert.True(Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT).CurveList["I1 AVG"].IsY2Axis);
                GraphPane frequency = Pane(viewer, ChartModel.ChartType.FREQUENCY);
                // The 11th value is at index 10; the circle-symbol line holds just that one point.
                float[] values = Values(sample, "0003", 0);
                LineItem flags = frequency.CurveList.OfType<LineItem>().Single(c => c.Symbol.Type == SymbolType.Circle);
                Assert.Equal(new[] { values[10] }, Ys(flags));
                // MIN and MAX are two-point lines at the channel's smallest and largest values.
                Assert.Equal(new[] { values.Min(), values.Min() }, Ys(frequency.CurveList["MIN"]));
                Assert.Equal(new[] { values.Max(), values.Max() }, Ys(frequency.CurveList["MAX"]));

                // Harmonic 3 of U1 in volts, once "in per cent of the fundamental" is off; the fundamental can then be ticked.
                ViewerHarness.Named<TabControl>(viewer, "tabControl1").SelectedTab = ViewerHarness.Named<TabPage>(viewer, "harmonicsTabPage");
                ViewerHarness.Named<Button>(viewer, "btnIndHarm").PerformClick();
                // The visible form of type IND_HARM, opened by btnIndHarm.
                IndividualHarm harm = Application.OpenForms.OfType<IndividualHarm>().Single(f => f.Type == IndividualHarm.HarmonicType.IND_HARM && f.Visible);
                // harmsToDisplayGrid is private, so it is read by reflection. The second control
                // of grid[0][3] is the check box ticked here, and that of grid[0][1] is the one
                // checked for Enabled below.
                List<List<Panel>> grid = (List<List<Panel>>)typeof(IndividualHarm).GetField("harmsToDisplayGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(harm);
                ((CheckBox)grid[0][3].Controls[1]).Checked = true;
                // The form is hidden, not closed, so the grid read above stays in use.
                harm.Hide();
                ViewerHarness.Named<CheckBox>(viewer, "harmInPercCheckBox").Checked = false;
                ReDraw(viewer);
                // With per cent off, U1 3 equals channel 2 of record 000C unscaled.
                Assert.Equal(Values(sample, "000C", 2), Ys(Pane(viewer, ChartModel.ChartType.HARMONICS).CurveList["U1 3"]));
                Assert.True(grid[0][1].Controls[1].Enabled);

                // Unselect all clears the channels (not the options): an empty chart.
                ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
                ReDraw(viewer);
                // After Unselect all a single pane remains, with no curves on it.
                Assert.Empty(viewer.zedGraphControl.MasterPane.PaneList.Single().CurveList);
                Assert.True(viewer.checkBox_ShowMinMaxLines.Checked);
            }
            finally
            {
                // The shared options are restored even when an assertion fails, so later tests
                // start from the defaults.
                ViewerHarness.Named<CheckBox>(viewer, "harmInPercCheckBox").Checked = true;
                ViewerHarness.Named<CheckBox>(viewer, "chkCombine_U_I").Checked = false;
                viewer.checkBox_ShowMinMaxLines.Checked = false;
                viewer.Close();
            }
        }

        [Fact]
        public void NormLimitsComeFromTheChosenNormAndTheNominalVoltage()
        {
            MPQViewer viewer = Start(TabsPath);
            try
            {
                ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
                // A chained assignment ticks U1 AVG, the frequency and norm limits in one
                // statement.
                Box(viewer, "VC_U1_AVG").Checked = Box(viewer, "FR_U1").Checked = viewer.checkBox_ShowNormLimits.Checked = true;
                // The file's own norm first, then those of norm_reports (EIFS 2011 named 2013); the file's nominal voltage.
                ComboBox norms = ViewerHarness.Named<ComboBox>(viewer, "comboBoxNorm");
                // The first item ends with the file's own norm name; the others are compared after
                // sorting.
                string[] names = norms.Items.Cast<string>().ToArray();
                Assert.EndsWith("(EN 50160 LV)", names[0]);
                Assert.Equal(new[] { "EIFS 2013 1KV 36KV", "EIFS 2013 36KV 45KV", "EIFS 2013 OVER 45KV", "EIFS 2013 UNDER 1KV", "EN 50160 LV" }, names.Skip(1).OrderBy(n => n));
                // The nominal voltage comes from the file.
                Assert.Equal("230", viewer.textBox_NominalVoltage.Text);
                // The file holds no limits of its own.
                ReDraw(viewer);
                // The file's own norm draws no black two-point lines.
                Assert.Empty(Limits(Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT)));

                // EN 50160 LV: 230 V -15 %/+10 %, 95 % of the time within ±10 %; 50 Hz ±1 % for 99.5 % of the time.
                norms.SelectedItem = "EN 50160 LV";
                ReDraw(viewer);
                // 230 × 0.85 = 195.5, 230 × 0.90 = 207 and 230 × 1.10 = 253 twice, as the 95 %
                // band and the absolute band share the upper limit.
                Assert.Equal(new[] { 195.5, 207, 253, 253 }, Limits(Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT)));
                // The 95 % line is labelled with the LIMIT text and the norm name.
                Assert.Contains(Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT).CurveList, c => c.Label.Text == AppTextsCalrevel.LIMIT + ", 95% EN 50160 LV");
                // 50 Hz ± 1 % gives 49.5 and 50.5.
                Assert.Equal(new[] { 49.5, 50.5 }, Limits(Pane(viewer, ChartModel.ChartType.FREQUENCY)));
                viewer.textBox_NominalVoltage.Text = "400";
                ReDraw(viewer);
                // The nominal voltage typed in is used for the next redraw: 400 × 0.85 = 340, 400
                // × 0.90 = 360 and 400 × 1.10 = 440 twice.
                Assert.Equal(new[] { 340.0, 360, 440, 440 }, Limits(Pane(viewer, ChartModel.ChartType.VOLTAGE_CURRENT)));
            }
            finally
            {
                viewer.Close();
            }
        }

        [Fact]
        public void ACommentAddedFromTheChartsMenuIsDrawnSavedIntoTheFileAndShownWhenItIsOpenedAgain()
        {
            // The commented file is written to a new temp folder, so the data files stay
            // unchanged.
            string saved = Path.Combine(TempDir(), "commented.mpq");
            MPQViewer viewer = Start(ViewerHarness.SamplePath);
            try
            {
                // tabs.mpq is loaded through the dialog, so the comment is added to that
                // measurement.
                Answering(ViewerHarness.Named<Button>(viewer, "loadDataButton").PerformClick, d => Pick(d, TabsPath));
                ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
                Box(viewer, "VC_U1_AVG").Checked = true;
                ReDraw(viewer);

                // Right-click on the pane: "Add/Edit Comment" opens the comment window; OK draws the comment on the pane.
                ZedGraphControlEx chart = viewer.zedGraphControl;
                // Moves the mouse cursor 50 pixels inside the first pane's chart area and shows
                // the context menu there before clicking its item. Returns the single GraphComment
                // window that opens.
                Func<GraphComment> openComment = () =>
                {
                    Point inPane = Point.Round(new PointF(chart.MasterPane.PaneList[0].Chart.Rect.X + 50, chart.MasterPane.PaneList[0].Chart.Rect.Y + 50));
                    Cursor.Position = chart.PointToScreen(inPane);
                    chart.ContextMenuStrip.Show(chart, inPane);
                    ToolStripItem add = chart.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == AppTextsCalrevel.ADD_EDIT_COMMENT);
                    // The menu is closed first; PerformClick still runs the item's handler.
                    chart.ContextMenuStrip.Close();
                    add.PerformClick();
                    return Application.OpenForms.OfType<GraphComment>().Single();
                };
                GraphComment comment = openComment();
                ViewerHarness.Named<TextBox>(comment, "textBox1").Text = "Feeder switched";
                ViewerHarness.Named<TextBox>(comment, "textBox2").Text = "at noon";
                // button1 confirms the comment.
                ViewerHarness.Named<Button>(comment, "button1").PerformClick();
                Application.DoEvents();
                string text = "Feeder switched" + Environment.NewLine + "at noon";
                // The two text box lines are joined with NewLine and drawn as the pane's text
                // object keyed "COMMENT".
                Assert.Equal(text, ((TextObj)chart.MasterPane.PaneList[0].GraphObjList["COMMENT"]).Text);

                // File -> Save comments into a new file; opened, it shows the comment, and editing starts from it.
                Answering(Menu(viewer, "saveCommentsToolStripMenuItem").PerformClick, d => Pick(d, saved));
                // The saved file is reloaded, and its comment is drawn again.
                viewer.LoadDataFromFile(saved);
                Assert.Equal(text, ((TextObj)chart.MasterPane.PaneList[0].GraphObjList["COMMENT"]).Text);
                // The edit window opens with the second line already filled in; using disposes it
                // afterwards.
                using (GraphComment edit = openComment())
                    Assert.Equal("at noon", ViewerHarness.Named<TextBox>(edit, "textBox2").Text);
            }
            finally
            {
                viewer.Close();
            }
        }

        [Fact]
        public void TheOverviewOpensOnLoadAsSetInTheSettingsWindowAndWithTheSummaryButton()
        {
            // Started with the overview-on-load setting true.
            MPQViewer viewer = Start(ViewerHarness.SamplePath, true, true);
            try
            {
                // The overview must be visible and owned by the viewer; its Events row must show
                // 8.
                MPQ_OverView overview = Application.OpenForms.OfType<MPQ_OverView>().Single(f => f.Visible && f.Owner == viewer);
                Assert.Contains(ViewerHarness.Find<ListView>(overview, l => true).Items.Cast<ListViewItem>(),
                    i => i.Text == AppTextsCalrevel.EVENTS && i.SubItems[1].Text == "8");

                // Settings: the overview off on load; saved and used for the next file.
                Menu(viewer, "settingsToolStripMenuItem1").PerformClick();
                ConfigurationForm settings = Application.OpenForms.OfType<ConfigurationForm>().Single(f => f.Visible);
                ViewerHarness.Find<CheckBox>(settings, c => c.Text.Contains("overview")).Checked = false;
                ViewerHarness.Find<Button>(settings, b => b.Text == AppTextsCalrevel.OK).PerformClick();
                // Reload rereads the stored settings, so the check below proves that OK saved the
                // value and did not just change it in memory.
                ViewerHarness.Settings().Reload();
                Assert.False((bool)ViewerHarness.Settings()["OpenOverviewOnLoad"]);
                // The next file loads without opening an overview.
                viewer.LoadDataFromFile(TabsPath);
                Assert.DoesNotContain(Application.OpenForms.OfType<MPQ_OverView>(), f => f.Visible && f.Owner == viewer);

                ViewerHarness.Named<Button>(viewer, "buttonSummary").PerformClick();
                overview = Application.OpenForms.OfType<MPQ_OverView>().Single(f => f.Visible && f.Owner == viewer);
                // The summary button opens the overview again; for tabs.mpq its long-time data row
                // must show 14.
                Assert.Contains(ViewerHarness.Find<ListView>(overview, l => true).Items.Cast<ListViewItem>(),
                    i => i.Text == AppTextsCalrevel.LONG_TIME_DATA && i.SubItems[1].Text == "14");
            }
            finally
            {
                viewer.Close();
            }
        }

        [Fact]
        public void TheChosenLanguageAppliesAtTheNextStartAfterExit()
        {
            // The thread's cultures are kept so they can be restored in finally.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture, uiCulture = Thread.CurrentThread.CurrentUICulture;
            // The viewer starts in en-US.
            ViewerHarness.Settings()["Language"] = "en-US";
            MPQViewer viewer = Start(ViewerHarness.SamplePath);
            try
            {
                Menu(viewer, "languageToolStripMenuItem").PerformClick();
                LanguageForm language = Application.OpenForms.OfType<LanguageForm>().Single();
                ComboBox cultures = ViewerHarness.Find<ComboBox>(language, c => true);
                cultures.SelectedItem = cultures.Items.Cast<CultureInfo>().Single(c => c.Name == "sv-SE");
                ViewerHarness.Find<Button>(language, b => b.Text == AppTextsCalrevel.OK).PerformClick();
                // Right after OK the thread culture is still en-US; the choice has not been
                // applied yet.
                Assert.Equal("en-US", Thread.CurrentThread.CurrentCulture.Name);

                // With independentApp true, Exit disposes the form.
                Menu(viewer, "exitToolStripMenuItem").PerformClick();
                Assert.True(viewer.IsDisposed);

                // A new start applies sv-SE to both the culture and the UI culture.
                viewer = Start(ViewerHarness.SamplePath);
                Assert.Equal("sv-SE", Thread.CurrentThread.CurrentCulture.Name);
                Assert.Equal("sv-SE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                // The language is saved back as en-US and the thread cultures are restored, so
                // later tests run in English, as Pick's button captions need.
                viewer.Close();
                ViewerHarness.Settings()["Language"] = "en-US";
                ViewerHarness.Settings().Save();
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void AHostShowsTheViewerWithoutMenuLoadsOpensAndDisablesThroughItsCallsAndClosingOnlyHides()
        {
            ViewerHarness.Settings()["OpenOverviewOnLoad"] = true;
            // independentApp false and overview on. Started with this path argument, the viewer
            // has no measurement loaded.
            MPQViewer viewer = Start("fulhack_avoidloadingfile", false, true);
            try
            {
                Assert.False(ViewerHarness.Find<MenuStrip>(viewer, m => true).Visible);
                Assert.Null(AnalyzeControler.Mpq);
                // The unit name is set before loading, and loading keeps it: it appears in the
                // measurement and in the first pane's title.
                viewer.ForceUnitName("Host unit 7");
                viewer.LoadDataFromFile(ViewerHarness.SamplePath);
                Assert.Equal("Host unit 7", AnalyzeControler.Mpq.UnitName);
                Assert.Contains("[Host unit 7]", Title(viewer.zedGraphControl.MasterPane.PaneList[0]));
                // CloseOverview leaves no visible overview owned by the viewer.
                viewer.CloseOverview();
                Assert.DoesNotContain(Application.OpenForms.OfType<MPQ_OverView>(), f => f.Visible && f.Owner == viewer);

                // Events[3] is the fourth event in file order; OpenEvent puts its time in the
                // first pane's title.
                Event swell = AnalyzeControler.Mpq.Events[3];
                viewer.OpenEvent(swell);
                Assert.Contains(swell.Time.ToString("HH:mm:ss"), Title(viewer.zedGraphControl.MasterPane.PaneList[0]));

                // After these calls the voltage/current tab is gone, the report log button is
                // disabled and the norm combo box is hidden.
                viewer.DisableLongTimeDataTabs();
                viewer.DisableNormLimitControls();
                Assert.Null(ViewerHarness.Named<TabPage>(viewer, "voltageCurrentTabPage"));
                Assert.False(ViewerHarness.Named<Button>(viewer, "btnReportLog").Enabled);
                Assert.False(ViewerHarness.Named<ComboBox>(viewer, "comboBoxNorm").Visible);

                // In hosted mode Close only hides the form; it is not disposed.
                viewer.Close();
                Assert.False(viewer.Visible);
                Assert.False(viewer.IsDisposed);
            }
            finally
            {
                // Close did not dispose the hosted viewer, so it is disposed here.
                viewer.Dispose();
            }
        }
    }
}
