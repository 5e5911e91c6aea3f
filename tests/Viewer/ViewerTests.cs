/*
 * Runs the viewer through ViewerHarness on the sample file. The first test seeds the user
 * settings, checks that the saved channel starts ticked and that its curve matches the parsed
 * file, then reads back what closing saved. The second test builds the advanced analysis form
 * straight from a parsed, post-analysed sag event.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TeldaVo;
using Xunit;
using ZedGraph;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace Tests.Viewer
{
    /// <summary>
    /// The viewer on data/ZalraNo/sample.mpq (made by the ZalraNo tests' script).
    /// </summary>
    public class ViewerTests
    {
        [Fact]
        public void StartsOnAFileShowsItsVoltageAndSavesTheTickedChannelsOnClose()
        {
            ApplicationSettingsBase settings = ViewerHarness.Settings();
            // These settings are seeded before start, so the viewer opens with only VC_U1_AVG
            // selected.
            settings["OpenOverviewOnLoad"] = false;
            settings["SaveChannelsToView"] = true;
            settings["ChannelsToView"] = "VC_U1_AVG";

            MPQViewer viewer = ViewerHarness.Start(ViewerHarness.SamplePath);

            // The saved channel is ticked; its tab draws the voltage chart.
            CheckBox u1Avg = ViewerHarness.Find<CheckBox>(viewer, c => "VC_U1_AVG".Equals(c.Tag));
            Assert.True(u1Avg.Checked);
            TabControl tabs = ViewerHarness.Find<TabControl>(viewer, c => true);
            // The box's parent's parent is the tab page that holds it; selecting that tab draws
            // its chart.
            tabs.SelectedTab = (TabPage)u1Avg.Parent.Parent;
            Application.DoEvents();

            // Single needs exactly one curve labelled "U1 AVG" across all panes.
            CurveItem curve = viewer.zedGraphControl.MasterPane.PaneList
                .SelectMany(p => p.CurveList).Single(c => c.Label.Text == "U1 AVG");
            // Channel 0 of long-time data "0001" is expected to match the curve point for point.
            double[] expected = ViewerHarness.ParseSample().LongTimeDataCollection["0001"].ChannelData[0].Values.ToArray();
            Assert.Equal(expected, Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y).ToArray());

            // Closing saves the ticked channels: read back from the settings file.
            u1Avg.Checked = false;
            ViewerHarness.Find<CheckBox>(viewer, c => "VC_U2_MAX".Equals(c.Tag)).Checked = true;
            viewer.Close();
            // Reload reads the stored settings back, so the assertions check what Close wrote, not
            // a value held in memory.
            settings.Reload();
            string saved = (string)settings["ChannelsToView"];
            Assert.Contains("VC_U2_MAX", saved.Split(';'));
            Assert.DoesNotContain("VC_U1_AVG", saved.Split(';'));
        }

        [Fact]
        public void AdvancedAnalysisShowsTheDipsRmsAndClass()
        {
            // The form sits behind the viewer's licence check; the test begins behind it.
            Event sag = ViewerHarness.ParseSample().Events[2];
            // Post-analysis must run before the form is built, as the form reads sag.PostAnalysis.
            EventHelper.PostAnalyze(sag);

            using (EventAnalysisProfessional form = new EventAnalysisProfessional(sag))
            {
                ZedGraphControl chart = ViewerHarness.Find<ZedGraphControl>(form, c => true);
                CurveItem u3 = chart.MasterPane.PaneList[0].CurveList.Single(c => c.Label.Text == "U3");
                // The U3 curve is the post-analysis RMS of U3.
                Assert.Equal(sag.PostAnalysis.RMS_U3, Enumerable.Range(0, u3.Points.Count).Select(i => u3.Points[i].Y));
                Assert.Equal(3, chart.MasterPane.PaneList[1].CurveList.Count);
                Assert.NotNull(ViewerHarness.Find<System.Windows.Forms.Label>(form, l => l.Text == AnalyzeControler.GetDipClassText(sag.PostAnalysis.DipClass)));
            }
        }
    }
}
