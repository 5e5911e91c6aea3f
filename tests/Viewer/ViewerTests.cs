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
        static readonly string SamplePath = Path.Combine(Path.GetDirectoryName(typeof(ViewerTests).Assembly.Location), "data", "ZalraNo", "sample.mpq");

        static MPQ ParseSample()
        {
            return MPQParser.ParseMPQFile(new MemoryStream(File.ReadAllBytes(SamplePath)));
        }

        static T Find<T>(Control c, Func<T, bool> match) where T : Control
        {
            T t = c as T;
            if (t != null && match(t))
                return t;
            foreach (Control child in c.Controls)
            {
                T found = Find(child, match);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void StartsOnAFileShowsItsVoltageAndSavesTheTickedChannelsOnClose()
        {
            // The viewer's user settings (internal class TeldaVo.Properties.Settings).
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(MPQViewer).Assembly
                .GetType("TeldaVo.Properties.Settings").GetProperty("Default").GetValue(null, null);
            settings["OpenOverviewOnLoad"] = false;
            settings["SaveChannelsToView"] = true;
            settings["ChannelsToView"] = "VC_U1_AVG";

            // As Program.Main: the skin first, then the main form on the file.
            AnalyzeControler.SetSkin(false);
            MPQViewer viewer = new MPQViewer(SamplePath, false, true);
            viewer.Show();
            for (int i = 0; i < 50 && AnalyzeControler.Mpq == null; i++)
                Application.DoEvents();
            Application.DoEvents();

            // The saved channel is ticked; its tab draws the voltage chart.
            CheckBox u1Avg = Find<CheckBox>(viewer, c => "VC_U1_AVG".Equals(c.Tag));
            Assert.True(u1Avg.Checked);
            TabControl tabs = Find<TabControl>(viewer, c => true);
            tabs.SelectedTab = (TabPage)u1Avg.Parent.Parent;
            Application.DoEvents();

            CurveItem curve = viewer.zedGraphControl.MasterPane.PaneList
                .SelectMany(p => p.CurveList).Single(c => c.Label.Text == "U1 AVG");
            double[] expected = ParseSample().LongTimeDataCollection["0001"].ChannelData[0].Values.ToArray();
            Assert.Equal(expected, Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i].Y).ToArray());

            // Closing saves the ticked channels: read back from the settings file.
            u1Avg.Checked = false;
            Find<CheckBox>(viewer, c => "VC_U2_MAX".Equals(c.Tag)).Checked = true;
            viewer.Close();
            settings.Reload();
            string saved = (string)settings["ChannelsToView"];
            Assert.Contains("VC_U2_MAX", saved.Split(';'));
            Assert.DoesNotContain("VC_U1_AVG", saved.Split(';'));
        }

        [Fact]
        public void AdvancedAnalysisShowsTheDipsRmsAndClass()
        {
            // The form sits behind the viewer's licence check; the test begins behind it.
            Event sag = ParseSample().Events[2];
            EventHelper.PostAnalyze(sag);

            using (EventAnalysisProfessional form = new EventAnalysisProfessional(sag))
            {
                ZedGraphControl chart = Find<ZedGraphControl>(form, c => true);
                CurveItem u3 = chart.MasterPane.PaneList[0].CurveList.Single(c => c.Label.Text == "U3");
                Assert.Equal(sag.PostAnalysis.RMS_U3, Enumerable.Range(0, u3.Points.Count).Select(i => u3.Points[i].Y));
                Assert.Equal(3, chart.MasterPane.PaneList[1].CurveList.Count);
                Assert.NotNull(Find<System.Windows.Forms.Label>(form, l => l.Text == AnalyzeControler.GetDipClassText(sag.PostAnalysis.DipClass)));
            }
        }
    }
}
