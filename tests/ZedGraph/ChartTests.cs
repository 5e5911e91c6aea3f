/*
 * Drives the MPQ viewer form on the sample file and checks its ZedGraph chart. OpenOn clears all
 * channels, ticks the requested ones by tag, shows their tab and redraws. The tests then reach the
 * chart's non-public crosshair and mouse handlers through reflection, using pixels that PixelAt
 * computes from fractions of each pane's axes. One test checks the crosshair read-out text
 * objects. The other checks that a drag zoom on one pane sets the same X range on every pane, that
 * the range survives a redraw, and that zooming out restores it. The WinForms collection keeps
 * these tests from running in parallel with others in that collection.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TeldaVo;
using Tests.Viewer;
using Xunit;
using ZalraNo.Parsing;
using ZedGraph;

namespace Tests.ZedGraph
{
    /// <summary>
    /// The viewer's charts on data/ZalraNo/sample.mpq: crosshair read-out and the zoom shared by
    /// all panes.
    /// </summary>
    [Collection("WinForms")]
    public class ChartTests
    {
        /// <summary>The viewer (as a hosted form) on the sample, the given channels ticked and drawn.</summary>
        static MPQViewer OpenOn(params string[] tags)
        {
            MPQViewer viewer = ViewerHarness.Start(ViewerHarness.SamplePath, false);
            // Clearing everything first leaves only the requested channels drawn.
            ViewerHarness.Named<Button>(viewer, "unselectAllButton").PerformClick();
            foreach (string tag in tags)
                ViewerHarness.Find<CheckBox>(viewer, c => tag.Equals(c.Tag)).Checked = true;
            // The checkbox's grandparent is the tab page to show, so the first tag decides which
            // tab is active.
            ViewerHarness.Find<TabControl>(viewer, c => true).SelectedTab = (TabPage)ViewerHarness.Find<CheckBox>(viewer, c => tags[0].Equals(c.Tag)).Parent.Parent;
            ReDraw(viewer);
            return viewer;
        }

        static void ReDraw(MPQViewer viewer)
        {
            ViewerHarness.Named<Button>(viewer, "reDrawButton").PerformClick();
            // Processes the pending window messages so that the redraw has finished before the
            // chart is read.
            Application.DoEvents();
        }

        /// <summary>
        /// Turns fractions of the visible axis ranges into a pixel. For example, with X from 0 to
        /// 100 and a fraction of 0.25, the value 25 goes through GeneralTransform and is rounded to
        /// whole pixels.
        /// </summary>
        static Point PixelAt(GraphPane pane, double xFraction, double yFraction)
        {
            Scale x = pane.XAxis.Scale, y = pane.YAxis.Scale;
            return Point.Round(pane.GeneralTransform(x.Min + xFraction * (x.Max - x.Min), y.Min + yFraction * (y.Max - y.Min), CoordType.AxisXYScale));
        }

        static void Mouse(Control c, string on, Point p)
        {
            // Calls the protected Control handler named by on, such as OnMouseDown. Reflection
            // invokes it virtually, so the chart's own override runs, with the left button, one
            // click and no wheel delta.
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
        }

        static string Text(GraphPane pane, string tag)
        {
            // The tag lookup yields null when no object has that tag, so absent read-outs come
            // back as null.
            TextObj text = (TextObj)pane.GraphObjList[tag];
            return text == null ? null : text.Text;
        }

        [Fact]
        public void CrosshairsAAndBShowTheirValuesAndTheDifference()
        {
            MPQViewer viewer = OpenOn("VC_U1_AVG");
            try
            {
                ZedGraphControlEx chart = viewer.zedGraphControl;
                GraphPane pane = chart.MasterPane.PaneList[0];
                // SetCrossHair takes the click point and the modifier keys; the keys decide which
                // crosshair is set.
                MethodInfo click = typeof(ZedGraphControlEx).GetMethod("SetCrossHair", BindingFlags.NonPublic | BindingFlags.Instance);

                // Alt+click sets A only: its read-out, no B and no difference.
                click.Invoke(chart, new object[] { PixelAt(pane, 0.25, 0.5), Keys.Alt });
                PointPair a = pane.CrossAlt();
                Assert.InRange(a.X, pane.XAxis.Scale.Min, pane.XAxis.Scale.Max);
                // The A read-out shows the X value as a date and the Y value with four decimals.
                Assert.Equal("AX: " + new XDate(a.X).ToString("dd MMM HH:mm:ss") + Environment.NewLine + "AY: " + a.Y.ToString("0.0000"), Text(pane, "CROSSHAIRS_INFO_A"));
                Assert.Null(Text(pane, "CROSSHAIRS_INFO_B"));
                Assert.Null(Text(pane, "CROSSHAIRS_INFO_DELTA"));

                // Ctrl+Alt+click sets B, later and higher: B's read-out and B minus A.
                click.Invoke(chart, new object[] { PixelAt(pane, 0.75, 0.8), Keys.Alt | Keys.Control });
                PointPair b = pane.CrossAltCtrl();
                // Setting B must leave A where it was.
                Assert.Equal(a.X, pane.CrossAlt().X);
                Assert.True(b.X > a.X && b.Y > a.Y);
                Assert.Equal("BX: " + new XDate(b.X).ToString("dd MMM HH:mm:ss") + Environment.NewLine + "BY: " + b.Y.ToString("0.0000"), Text(pane, "CROSSHAIRS_INFO_B"));
                // The X difference is taken between the two dates in seconds and formatted by the
                // parser's own helper.
                double seconds = (new XDate(b.X).DateTime - new XDate(a.X).DateTime).TotalSeconds;
                Assert.Equal("ΔX: " + Parser.SecondsToTimeString(seconds) + Environment.NewLine + "ΔY: " + (b.Y - a.Y).ToString("0.0000"), Text(pane, "CROSSHAIRS_INFO_DELTA"));
                // Setting B must not add a second A read-out.
                Assert.Single(pane.GraphObjList.FindAll(o => "CROSSHAIRS_INFO_A".Equals(o.Tag)));
            }
            finally
            {
                viewer.Close();
            }
        }

        [Fact]
        public void ZoomOnOnePaneZoomsAllAndUndoRestoresAllAfterARedraw()
        {
            MPQViewer viewer = OpenOn("VC_U1_AVG", "VC_I1_AVG");
            try
            {
                ZedGraphControlEx chart = viewer.zedGraphControl;
                Assert.Equal(2, chart.MasterPane.PaneList.Count);
                double fullMin = chart.MasterPane.PaneList[0].XAxis.Scale.Min, fullMax = chart.MasterPane.PaneList[0].XAxis.Scale.Max;
                // The point count before zooming, for comparison after the zoom.
                int allPoints = chart.MasterPane.PaneList[0].CurveList[0].Points.Count;

                // A drag over the middle of the second pane.
                GraphPane second = chart.MasterPane.PaneList[1];
                Point from = PixelAt(second, 0.4, 0.2), to = PixelAt(second, 0.6, 0.8);
                double zoomMin, zoomMax, y;
                // Reading the X values back from the rounded pixels gives exactly the range the
                // drag selects; the Y values are discarded.
                second.ReverseTransform(from, out zoomMin, out y);
                second.ReverseTransform(to, out zoomMax, out y);
                // Down, move and up must come in this order for the chart to treat them as one
                // drag.
                Mouse(chart, "OnMouseDown", from);
                Mouse(chart, "OnMouseMove", to);
                Mouse(chart, "OnMouseUp", to);

                // Every pane, not only the dragged one, must show the dragged range.
                foreach (GraphPane pane in chart.MasterPane.PaneList)
                {
                    Assert.Equal(zoomMin, pane.XAxis.Scale.Min, 6);
                    Assert.Equal(zoomMax, pane.XAxis.Scale.Max, 6);
                }
                // The first pane's curve now draws only the points around the zoomed range.
                Assert.InRange(chart.MasterPane.PaneList[0].CurveList[0].Points.Count, 1, allPoints - 1);

                // A redraw makes new panes that keep the shared zoom.
                ReDraw(viewer);
                foreach (GraphPane pane in chart.MasterPane.PaneList)
                {
                    Assert.Equal(zoomMin, pane.XAxis.Scale.Min, 6);
                    Assert.Equal(zoomMax, pane.XAxis.Scale.Max, 6);
                }

                // Un-zoom on the second pane restores both.
                chart.ZoomOut(chart.MasterPane.PaneList[1]);
                foreach (GraphPane pane in chart.MasterPane.PaneList)
                {
                    Assert.Equal(fullMin, pane.XAxis.Scale.Min, 6);
                    Assert.Equal(fullMax, pane.XAxis.Scale.Max, 6);
                }
            }
            finally
            {
                viewer.Close();
            }
        }
    }
}
