/*
 * Drives the viewer's harmonics, interharmonics, power-harmonics and energy windows on
 * harmonics.mpq through named controls. Start resets the selection and the tab; Open clicks a
 * button and finds the selection form it shows; Cell reaches a tick box through a private field of
 * that form. Expected curves are computed from the same file, parsed once into Data, with Values
 * and Percent, and then compared as floats. Each test closes the viewer in finally; the first test
 * then reloads the settings to check what closing saved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using TeldaVo;
using TeldaVo.Model;
using TeldaVo.ViewObjects;
using Tests.Viewer;
using Xunit;
using ZedGraph;
using ZalraNo;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace Tests.ViewerHarmonics
{
    /// <summary>
    /// The viewer's harmonics and energy windows on data/ZalraNo/harmonics.mpq (make_sample_mpq.py harmonics.mpq --harmonics):
    /// from 2023-12-28 23:00 THD U and harmonics (U up to 15, I up to 7) every 6 h, interharmonics and power harmonics daily,
    /// energy every hour over four full days (29 Dec to 1 Jan).
    /// </summary>
    public class HarmonicsEnergyTests
    {
        /// <summary>
        /// harmonics.mpq sits next to sample.mpq.
        /// </summary>
        static readonly string HarmonicsPath = Path.Combine(Path.GetDirectoryName(ViewerHarness.SamplePath), "harmonics.mpq");
        /// <summary>
        /// Parsed once, when the class is first used, and only read afterwards.
        /// </summary>
        static readonly MPQ Data = MPQParser.ParseMPQFile(new MemoryStream(File.ReadAllBytes(HarmonicsPath)));

        /// <summary>The viewer on harmonics.mpq, nothing selected (Unselect all), on the given tab.</summary>
        static MPQViewer Start(string tab)
        {
            // The seeded list holds only SHOW_FLAGS; the Unselect all click below then clears
            // every selection before a test ticks its own.
            ApplicationSettingsBase settings = ViewerHarness.Settings();
            settings["OpenOverviewOnLoad"] = false;
            settings["SaveChannelsToView"] = true;
            settings["ChannelsToView"] = "SHOW_FLAGS";
            MPQViewer viewer = ViewerHarness.Start(HarmonicsPath);
            ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
            ViewerHarness.Named<TabControl>(viewer, "tabControl1").SelectedTab = ViewerHarness.Named<TabPage>(viewer, tab);
            Application.DoEvents();
            return viewer;
        }

        static IndividualHarm Open(MPQViewer viewer, string button, IndividualHarm.HarmonicType type)
        {
            ViewerHarness.Named<Button>(viewer, button).PerformClick();
            // Single needs exactly one visible form of that type, so a hidden form of the same
            // type left over from earlier is not matched.
            return Application.OpenForms.OfType<IndividualHarm>().Single(f => f.Type == type && f.Visible);
        }

        /// <summary>The tick box of a cell: channel column 1..8, harmonic row 1..50.</summary>
        static CheckBox Cell(IndividualHarm form, int channel, int harmonic)
        {
            // The private grid is a list per channel of panels per harmonic row; a panel's control
            // 1 is the tick box and control 0 the colour button.
            List<List<Panel>> grid = (List<List<Panel>>)typeof(IndividualHarm).GetField("harmsToDisplayGrid", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            return (CheckBox)grid[channel - 1][harmonic].Controls[1];
        }

        /// <summary>Cells as channel * 100 + harmonic, in order.</summary>
        static List<int> Ticked(IndividualHarm form)
        {
            // The channel*100+harmonic code unpacks with / and %: 204 gives channel 2, harmonic 4.
            // This works because harmonics never exceed 50.
            return Cells(Enumerable.Range(1, 8), Enumerable.Range(1, 50).ToArray()).Where(c => Cell(form, c / 100, c % 100).Checked).ToList();
        }

        static IEnumerable<int> Cells(IEnumerable<int> channels, params int[] harmonics)
        {
            // Sorted, so lists of codes can be compared in order.
            return channels.SelectMany(ch => harmonics.Select(h => ch * 100 + h)).OrderBy(c => c);
        }

        static double[] Values(string ltdId, int channel)
        {
            return Data.LongTimeDataCollection[ltdId].ChannelData[channel].Values.ToArray();
        }

        /// <summary>A channel of the file in per cent of another (its fundamental).</summary>
        static double[] Percent(string ltdId, int channel, int fundamental)
        {
            double[] f = Values(ltdId, fundamental);
            // Trace: v = 4.6 against a fundamental of 230 gives 2. A zero fundamental gives an
            // infinity or NaN under floating-point division.
            return Values(ltdId, channel).Select((v, i) => v / f[i] * 100).ToArray();
        }

        static double[] Ys(CurveItem curve)
        {
            return Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y).ToArray();
        }

        /// <summary>The charts keep their points as floats.</summary>
        static void AssertPoints(double[] expected, CurveItem curve)
        {
            // Both sides are cut to float, so double values that round to the same float compare
            // equal.
            Assert.Equal(expected.Select(v => (float)v), Ys(curve).Select(v => (float)v));
        }

        static GraphPane Pane(ZedGraphControl chart, ChartModel.ChartType type)
        {
            // Single needs exactly one pane tagged with a ChartModel of that type.
            return chart.MasterPane.PaneList.Single(p => p.Tag is ChartModel && ((ChartModel)p.Tag).Type == type);
        }

        [Fact]
        public void HarmonicsInterharmonicsAndPowerHarmonicsAreTickedDrawnAsPanesAndSaved()
        {
            MPQViewer viewer = Start("harmonicsTabPage");
            try
            {
                IndividualHarm harm = Open(viewer, "btnIndHarm", IndividualHarm.HarmonicType.IND_HARM);
                ViewerHarness.Named<TextBox>(harm, "txtMaxEven").Text = "3";
                // The test expects an odd number in the even box to leave the even button
                // disabled.
                Assert.False(ViewerHarness.Named<Button>(harm, "btnCheckEven").Enabled);
                ViewerHarness.Named<TextBox>(harm, "txtMaxOdd").Text = "7";
                ViewerHarness.Named<Button>(harm, "btnCheckOdd").PerformClick();
                Cell(harm, 2, 4).Checked = true;
                // Odd harmonics 3..7 of all eight channels and the one ticked by hand; each cell shows a colour of its own.
                List<int> ticked = Ticked(harm);
                // Eight channels times harmonics 3, 5 and 7 give 24 cells, plus 204 ticked by
                // hand: 25.
                Assert.Equal(Cells(Enumerable.Range(1, 8), 3, 5, 7).Concat(new[] { 204 }).OrderBy(c => c), ticked);
                List<Button> colours = ticked.Select(c => (Button)Cell(harm, c / 100, c % 100).Parent.Controls[0]).ToList();
                Assert.All(colours, b => Assert.True(b.Visible));
                // As many distinct non-transparent colours as ticked cells means no two cells
                // share a colour.
                Assert.Equal(colours.Count, colours.Select(b => b.BackColor).Where(c => c != Color.Transparent).Distinct().Count());
                ViewerHarness.Named<Button>(harm, "btnClose").PerformClick();

                // Interharmonics: voltage channels only, even up to 4.
                IndividualHarm inter = Open(viewer, "btnInterHarm", IndividualHarm.HarmonicType.INTERHARM);
                ViewerHarness.Named<TextBox>(inter, "txtMaxEven").Text = "4";
                ViewerHarness.Named<Button>(inter, "btnCheckEven").PerformClick();
                // Four channels times harmonics 2 and 4: 8 cells.
                Assert.Equal(Cells(Enumerable.Range(1, 4), 2, 4), Ticked(inter));
                ViewerHarness.Named<Button>(inter, "btnClose").PerformClick();

                // Power harmonics: P and Q of phases 1..3 (P4 and Q4 are off), all up to 3.
                IndividualHarm power = Open(viewer, "btnPowHarmonics", IndividualHarm.HarmonicType.POW_HARM);
                ViewerHarness.Named<TextBox>(power, "txtMax_All").Text = "3";
                ViewerHarness.Named<Button>(power, "btnCheckAll").PerformClick();
                // Six channels, skipping 4 and 8, times harmonics 2 and 3: 12 cells.
                Assert.Equal(Cells(new[] { 1, 2, 3, 5, 6, 7 }, 2, 3), Ticked(power));
                ViewerHarness.Named<Button>(power, "btnClose").PerformClick();

                ViewerHarness.Find<CheckBox>(viewer, c => "HM_U1_THD".Equals(c.Tag)).Checked = true;
                // The new selections become panes only on redraw.
                ViewerHarness.Named<Button>(viewer, "reDrawButton").PerformClick();

                // One extra pane per selection, in per cent of the fundamental (U up to 15 and I up to 7 per phase in the file).
                GraphPane u = Pane(viewer.zedGraphControl, ChartModel.ChartType.HARMONICS);
                // The counts include only curves whose legend label is visible.
                Assert.Equal(10, u.CurveList.Count(c => c.Label.IsVisible));
                // In "000C" each voltage phase is a block of 15 columns, with the fundamental
                // first and harmonic h at base+h-1. Trace: U2's block starts at 15, so U2 5 is
                // 15+4.
                AssertPoints(Percent("000C", 15 + 4, 15), u.CurveList["U2 5"]);
                AssertPoints(Percent("000C", 15 + 3, 15), u.CurveList["U2 4"]);
                Assert.Equal(Color.Red, u.CurveList["U1 3"].Color);
                GraphPane i = Pane(viewer.zedGraphControl, ChartModel.ChartType.HARMONICS_CURRENT);
                Assert.Equal(12, i.CurveList.Count(c => c.Label.IsVisible));
                // Current phases take 7 columns each; I3 starts at 14, so harmonic 7 is 14+6.
                AssertPoints(Percent("0011", 14 + 6, 14), i.CurveList["I3 7"]);
                GraphPane ih = Pane(viewer.zedGraphControl, ChartModel.ChartType.INTERHARMONICS);
                Assert.Equal(6, ih.CurveList.Count(c => c.Label.IsVisible));
                // In "0016", U3's block starts at 100, and interharmonic 4 is at 100+3.
                AssertPoints(Percent("0016", 100 + 3, 100), ih.CurveList["U3 4"]);
                GraphPane ph = Pane(viewer.zedGraphControl, ChartModel.ChartType.POWERHARMONICS);
                Assert.Equal(12, ph.CurveList.Count(c => c.Label.IsVisible));
                // In "001B", P and Q alternate, with P h at base+2(h-1) and Q h one column after
                // it. Trace: U2's base is 50, so Q3 is 50+4+1 and Q1 is 50+1; U1 P2 is 2 against
                // P1 at 0.
                AssertPoints(Percent("001B", 50 + 2 * 2 + 1, 50 + 1), ph.CurveList["U2 Q3"]);
                AssertPoints(Percent("001B", 2, 0), ph.CurveList["U1 P2"]);
            }
            finally
            {
                // Closing is what saves the selection, so the check follows it.
                viewer.Close();
            }
            // Closing saves the individual harmonics with the ticked channels (THD U1).
            ViewerHarness.Settings().Reload();
            string[] saved = ((string)ViewerHarness.Settings()["ChannelsToView"]).Split(';');
            // Index 0 is empty, so channel numbers 1 to 8 index names directly: 204 becomes
            // "INDH_U2_4".
            string[] names = { "", "U1", "U2", "U3", "U4", "I1", "I2", "I3", "I4" };
            Assert.Equal(Cells(Enumerable.Range(1, 8), 3, 5, 7).Select(c => "INDH_" + names[c / 100] + "_" + c % 100).Concat(new[] { "INDH_U2_4" }).OrderBy(s => s),
                saved.Where(s => s.StartsWith("INDH_")).OrderBy(s => s));
            Assert.Contains("HM_U1_THD", saved);
        }

        [Fact]
        public void HarmonicsOverTimeDrawTheThdCurveAndTheBarsOfTheSlidersTime()
        {
            MPQViewer viewer = Start("harmonicsTabPage");
            // Fetched before any click and hidden in finally, not disposed.
            HarmonicsWithSlider slider = HarmonicsWithSlider.GetInstance_U();
            try
            {
                // Reads the message-box form's private text field through reflection, so the
                // message can be read while the box is modal.
                FieldInfo text = typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm").GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Button open = ViewerHarness.Named<Button>(viewer, "btnHarmSliderU");
                // Without a ticked THD U box and a harmonic selection: the code's message, no window.
                string message = ViewerHarness.WhileModal(() => open.PerformClick(), f => (string)text.GetValue(f));
                Assert.Equal(new ResourceManager("TeldaVo.AppTexts_TeldaVo", typeof(MPQViewer).Assembly).GetString("SELECT_THD_HARM_FIRST"), message);
                Assert.False(slider.Visible);

                ViewerHarness.Find<CheckBox>(viewer, c => "HM_U1_THD".Equals(c.Tag)).Checked = true;
                ViewerHarness.Find<CheckBox>(viewer, c => "HM_U2_THD".Equals(c.Tag)).Checked = true;
                IndividualHarm harm = Open(viewer, "btnIndHarm", IndividualHarm.HarmonicType.IND_HARM);
                Cell(harm, 1, 3).Checked = true;
                Cell(harm, 2, 5).Checked = true;
                Cell(harm, 1, 16).Checked = true;    // beyond the 15 harmonics a phase the file holds: no bar
                ViewerHarness.Named<Button>(harm, "btnClose").PerformClick();
                // A null result means no modal window came: this time the slider window opens
                // instead.
                Assert.Null(ViewerHarness.WhileModal(() => open.PerformClick(), f => "modal"));
                Assert.True(slider.Visible);

                ZedGraphControl curve = ViewerHarness.Named<ZedGraphControl>(slider, "zedCurve");
                // Channel 1 of "0005" is U2 THD; channel 0 is U1 THD.
                AssertPoints(Values("0005", 1), curve.GraphPane.CurveList["U2 THD"]);
                // Selects time point 3, the index used in the expectations below.
                ViewerHarness.Named<TrackBar>(slider, "slider").Value = 3;
                // The THD values at the slider's time are written on the curve; the bars are the harmonics at that time.
                Assert.Equal(new[] { Values("0005", 0)[3], Values("0005", 1)[3] }.Select(v => v.ToString("N", Parser.NfiView)),
                    curve.GraphPane.GraphObjList.OfType<TextObj>().Select(t => t.Text));
                GraphPane bars = ViewerHarness.Named<ZedGraphControl>(slider, "zedBars").GraphPane;
                // Only two bars: harmonic 16 of U1 has no data in the file.
                Assert.Equal(new[] { "3 (U1)", "5 (U2)" }, bars.XAxis.Scale.TextLabels);
                // Each phase's bar curve has its value at its own label and 0 at the other phase's
                // label.
                Assert.Equal(new[] { Percent("000C", 2, 0)[3], 0 }, Ys(bars.CurveList["U1"]));
                Assert.Equal(new[] { 0, Percent("000C", 15 + 4, 15)[3] }, Ys(bars.CurveList["U2"]));
            }
            finally
            {
                slider.Hide();
                viewer.Close();
            }
        }

        [Fact]
        public void EnergySummaryGivesHoursDaysMonthsAndYearsSumsTheSelectedRowsAndPrints()
        {
            MPQViewer viewer = Start("tabEnergy");
            ViewerHarness.Named<Button>(viewer, "btnEnergySummary").PerformClick();
            // Single needs exactly one open Energy form.
            Energy energy = Application.OpenForms.OfType<Energy>().Single();
            try
            {
                GridControl grid = ViewerHarness.Find<GridControl>(energy, g => true);
                GridView view = (GridView)grid.MainView;
                ComboBoxEdit period = ViewerHarness.Named<ComboBoxEdit>(energy, "cmbPeriod");
                // Channel 0 of "001A" is active imported, and channel 3 is reactive exported.
                double[] ai = Values("001A", 0), re = Values("001A", 3);
                // Energy in a day (hour 0 of 29 Dec is value 1 to value 2) and in the days from one to another.
                Func<double[], int, int, double> used = (v, from, to) => v[1 + 24 * to] - v[1 + 24 * from];

                List<EnergyPerTimeSpanView> hours = Rows(view);
                // Four days of 24 hours.
                Assert.Equal(96, hours.Count);
                Assert.Equal(new DateTime(2023, 12, 29, 5, 0, 0), hours[4].To);
                // Hour row k runs from value k+1 to value k+2, so row 4 is ai[6] minus ai[5].
                Assert.Equal(ai[6] - ai[5], hours[4].ActiveImported);

                period.SelectedIndex = 1;
                Application.DoEvents();
                List<EnergyPerTimeSpanView> days = Rows(view);
                Assert.Equal(new[] { 29, 30, 31, 1 }, days.Select(d => d.To.Day));
                // Sums are rounded to 6 places on both sides so that floating-point rounding
                // cannot fail the comparison.
                Assert.Equal(Enumerable.Range(0, 4).Select(d => Math.Round(used(ai, d, d + 1), 6)), days.Select(d => Math.Round(d.ActiveImported, 6)));

                DataGridView rows = ViewerHarness.Find<DataGridView>(grid, g => true);
                rows.ClearSelection();
                // Only the selected rows are summed: days 1 and 3. The last argument of
                // Assert.Equal is the number of decimal places compared.
                rows.Rows[1].Selected = rows.Rows[3].Selected = true;
                Assert.Equal(used(ai, 1, 2) + used(ai, 3, 4), (double)ViewerHarness.Named<TextEdit>(energy, "txtActiveImp").EditValue, 6);
                Assert.Equal(used(re, 1, 2) + used(re, 3, 4), (double)ViewerHarness.Named<TextEdit>(energy, "txtReactExp").EditValue, 6);
                Assert.EndsWith("VArh", ViewerHarness.Named<TextEdit>(energy, "txtReactExp").Text);

                period.SelectedIndex = 2;
                // Month rows: December holds days 0 to 2 (values 1 to 73), and January holds day
                // 3.
                Assert.Equal(new[] { used(ai, 0, 3), used(ai, 3, 4) }.Select(v => Math.Round(v, 6)), Rows(view).Select(m => Math.Round(m.ActiveImported, 6)));
                period.SelectedIndex = 3;
                // The year split matches the month split: 2023 holds the three December days and
                // 2024 holds 1 January.
                Assert.Equal(new[] { 2023, 2024 }, Rows(view).Select(y => y.To.Year));
                Assert.Equal(new[] { used(re, 0, 3), used(re, 3, 4) }.Select(v => Math.Round(v, 6)), Rows(view).Select(y => Math.Round(y.ReactiveExported, 6)));

                // Single needs exactly one item in the grid's context menu.
                ToolStripItem printExport = grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single();
                // WhileModal returns false, the default, when no modal window came.
                Assert.True(ViewerHarness.WhileModal(() => printExport.PerformClick(), f => f != null));
            }
            finally
            {
                // The Energy form was shown non-modal, so the test disposes of it itself.
                energy.Dispose();
                viewer.Close();
            }
        }

        static List<EnergyPerTimeSpanView> Rows(GridView view)
        {
            List<EnergyPerTimeSpanView> rows = new List<EnergyPerTimeSpanView>();
            // Row handle n is the next row to read, and the loop stops at the first handle with no
            // row.
            for (object row; (row = view.GetRow(rows.Count)) != null; )
                rows.Add((EnergyPerTimeSpanView)row);
            return rows;
        }

        [Fact]
        public void EnergyChartsShowActiveAndReactiveImportedAndExported()
        {
            MPQViewer viewer = Start("harmonicsTabPage");
            try
            {
                // The four boxes are ticked while another tab is shown; switching to the energy
                // tab then draws the chart.
                foreach (string tag in new[] { "EN_A_I", "EN_A_E", "EN_R_I", "EN_R_E" })
                    ViewerHarness.Find<CheckBox>(viewer, c => tag.Equals(c.Tag)).Checked = true;
                ViewerHarness.Named<TabControl>(viewer, "tabControl1").SelectedTab = ViewerHarness.Named<TabPage>(viewer, "tabEnergy");
                Application.DoEvents();

                GraphPane pane = Pane(viewer.zedGraphControl, ChartModel.ChartType.ENERGY);
                // Curve labels join the localized texts with a lower-cased second word, in the
                // channel order of "001A".
                string[] names = { AppTextsCalrevel.ACTIVE + " " + AppTextsCalrevel.IMPORTED.ToLower(), AppTextsCalrevel.ACTIVE + " " + AppTextsCalrevel.EXPORTED.ToLower(),
                                   AppTextsCalrevel.REACTIVE + " " + AppTextsCalrevel.IMPORTED.ToLower(), AppTextsCalrevel.REACTIVE + " " + AppTextsCalrevel.EXPORTED.ToLower() };
                Assert.Equal(4, pane.CurveList.Count(c => c.Label.IsVisible));
                for (int ch = 0; ch < 4; ch++)
                    AssertPoints(Values("001A", ch), pane.CurveList[names[ch]]);
            }
            finally
            {
                viewer.Close();
            }
        }
    }
}
