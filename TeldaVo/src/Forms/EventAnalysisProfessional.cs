/*
 * Builds a window from an event's post-analysis: a label showing the dip class and two stacked
 * ZedGraph panes. One pane plots the three RMS series and the other the three
 * symmetrical-component series, both against sample index. CreatePane turns each list into a
 * curve, and the constructor arranges the panes and rescales the axes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using ZalraNo;
using ZalraNo.Model.Event;

namespace TeldaVo
{
    /// <summary>
    /// The post analysis of one dip event (EventHelper.PostAnalyze): the RMS values of U1 to U3,
    /// the symmetrical components and the dip class, per sample of the recorded waveform.
    /// </summary>
    public class EventAnalysisProfessional : Form
    {
        /// <summary>
        /// Qualified because the ZedGraph namespace is imported as well.
        /// </summary>
        private System.Windows.Forms.Label lblClass = new System.Windows.Forms.Label();
        private ZedGraphControl zedGraph = new ZedGraphControl();

        public EventAnalysisProfessional(Event ev)
        {
            EventPostAnalysis pa = ev.PostAnalysis;
            lblClass.Dock = DockStyle.Top;
            lblClass.Height = 24;
            lblClass.TextAlign = ContentAlignment.MiddleLeft;
            // Without a dip class the label stays blank.
            if (pa.DipClass != null)
                AnalyzeControler.SetDipClassTextAndLook(lblClass, pa.DipClass);
            zedGraph.Dock = DockStyle.Fill;
            Controls.Add(zedGraph);
            Controls.Add(lblClass);

            MasterPane master = zedGraph.MasterPane;
            // A new control starts with its own pane; clearing it leaves only the two built here.
            master.PaneList.Clear();
            master.PaneList.Add(CreatePane("RMS", new string[] { "U1", "U2", "U3" },
                new List<double>[] { pa.RMS_U1, pa.RMS_U2, pa.RMS_U3 }));
            master.PaneList.Add(CreatePane("Symmetrical components", new string[] { "+", "-", "0" },
                new List<double>[] { pa.SymmComp_Positive, pa.SymmComp_Negative, pa.SymmComp_Zero }));
            using (Graphics g = CreateGraphics())
                master.SetLayout(g, PaneLayout.SingleColumn);
            // AxisChange recomputes the axis ranges from the curves just added; without it the
            // scales would not fit the data.
            zedGraph.AxisChange();

            Text = AppTexts_TeldaVo.ADVANCED_ANALYSIS + " - " + ev.DisplayTime;
            ClientSize = new Size(700, 560);
        }

        private static GraphPane CreatePane(string title, string[] names, List<double>[] values)
        {
            Color[] colors = { Color.Red, Color.Blue, Color.Green };
            GraphPane pane = new GraphPane();
            pane.Title.Text = title;
            pane.XAxis.Title.Text = "n";
            pane.YAxis.Title.Text = "V";
            for (int i = 0; i < names.Length; i++)
            {
                // A missing series is skipped, so the pane simply lacks that curve, while names,
                // values and colors stay matched by index. A list {230.1, 229.8} becomes the
                // points (0, 230.1) and (1, 229.8).
                if (values[i] == null)
                    continue;
                PointPairList points = new PointPairList();
                for (int n = 0; n < values[i].Count; n++)
                    points.Add(n, values[i][n]);
                pane.AddCurve(names[i], points, colors[i], SymbolType.None);
            }
            return pane;
        }
    }
}
