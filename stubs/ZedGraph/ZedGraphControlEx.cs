// Stand-in for the chart-control members of the maker's modified ZedGraph build, which can't be
// obtained: shared zoom, crosshairs A and B, the axis-settings forms, point tool tips with the
// curve's label and the data export of exportable curves. Written from the viewer's use, over
// ZedGraph 5.2.1.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZedGraph
{
    public class ZedGraphControlEx : ZedGraphControl
    {
        public delegate void CrossHairChangeEventHandler(ZedGraphControl sender, GraphPane pane);

        /// <summary>Raised after crosshair A (Alt+click) or B (Ctrl+Alt+click) is set on a pane.</summary>
        public event CrossHairChangeEventHandler CrossHairChanged;

        /// <summary>Crosshairs are set with the mouse only while this is true.</summary>
        public bool EnableCrossHairs;

        /// <summary>One AxisSettings form per pane, by pane index; kept over redraws.</summary>
        public ArrayList axisSettingsFormArrayList = new ArrayList();

        private Point? zoomStart;
        private Rectangle zoomFrame;

        public ZedGraphControlEx()
        {
            MouseDownEvent += MouseDownCrossHairOrZoom;
            MouseMoveEvent += ZoomDrag;
            MouseUpEvent += ZoomDragEnd;
            ContextMenuBuilder += AddMenuItems;
            PointValueEvent += PointValue;
        }

        /// <summary>
        /// Zoom, pan and their undo on one pane apply to the X axes of all panes. The zoom is then
        /// in X only, so that a zoom state holds no Y range of one pane that would be applied to
        /// another (the viewer applies the last one to its first pane after a redraw).
        /// </summary>
        public bool simultaneousZooming
        {
            get { return IsSynchronizeXAxes; }
            set { IsSynchronizeXAxes = value; IsEnableVZoom = !value; }
        }

        /// <summary>
        /// Gives every pane the X range and the zoom history of the pane at index, so that undo
        /// zoom works the same from any pane. Each pane keeps its own Y ranges.
        /// </summary>
        public void ZoomAllPanesAsPane(int index)
        {
            GraphPane source = MasterPane.PaneList[index];
            foreach (GraphPane pane in MasterPane.PaneList)
            {
                if (pane == source)
                    continue;
                pane.ZoomStack.Clear();
                foreach (ZoomState state in source.ZoomStack)
                {
                    SetXRange(pane, state.XAxisState());
                    pane.ZoomStack.Push(new ZoomState(pane, state.Type));
                }
                SetXRange(pane, source.XAxis.Scale);
            }
        }

        private static void SetXRange(GraphPane pane, Scale range)
        {
            pane.XAxis.Scale.Min = range.Min;
            pane.XAxis.Scale.Max = range.Max;
            pane.XAxis.Scale.MinAuto = range.MinAuto;
            pane.XAxis.Scale.MaxAuto = range.MaxAuto;
        }

        /// <summary>Makes one axis-settings form per pane and shows each pane's Y ranges in it.</summary>
        public void UpdateAxisSettingsForms()
        {
            for (int i = 0; i < MasterPane.PaneList.Count; i++)
            {
                if (i == axisSettingsFormArrayList.Count)
                    axisSettingsFormArrayList.Add(new AxisSettings(this, i));
                ((AxisSettings)axisSettingsFormArrayList[i]).ShowAxes(MasterPane.PaneList[i]);
            }
        }

        private bool MouseDownCrossHairOrZoom(ZedGraphControl sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && SetCrossHair(e.Location, ModifierKeys))
                return true;
            if ((IsEnableHZoom || IsEnableVZoom) && MasterPane.FindChartRect(e.Location) != null
                && ((e.Button == ZoomButtons && ModifierKeys == ZoomModifierKeys) || (e.Button == ZoomButtons2 && ModifierKeys == ZoomModifierKeys2)))
                zoomStart = e.Location;
            return false;
        }

        /// <summary>
        /// Draws the zoom frame itself while dragging and keeps ZedGraph from drawing it, as
        /// ZedGraph draws it through gdi32, which Mono doesn't have. ZedGraph zooms on mouse-up.
        /// </summary>
        private bool ZoomDrag(ZedGraphControl sender, MouseEventArgs e)
        {
            if (zoomStart == null)
                return false;
            RectangleF chart = MasterPane.FindChartRect(zoomStart.Value).Chart.Rect;
            int x = (int)Math.Max(chart.Left, Math.Min(e.X, chart.Right));
            int y = (int)Math.Max(chart.Top, Math.Min(e.Y, chart.Bottom));
            DrawZoomFrame();
            zoomFrame = RectangleToScreen(Rectangle.FromLTRB(Math.Min(x, zoomStart.Value.X), Math.Min(y, zoomStart.Value.Y), Math.Max(x, zoomStart.Value.X), Math.Max(y, zoomStart.Value.Y)));
            DrawZoomFrame();
            return true;
        }

        private bool ZoomDragEnd(ZedGraphControl sender, MouseEventArgs e)
        {
            DrawZoomFrame();
            zoomFrame = Rectangle.Empty;
            zoomStart = null;
            return false;
        }

        private void DrawZoomFrame()
        {
            if (!zoomFrame.IsEmpty)
                ControlPaint.DrawReversibleFrame(zoomFrame, BackColor, FrameStyle.Dashed);
        }

        /// <summary>
        /// Alt sets crosshair A, Ctrl+Alt crosshair B, at the point's axis values in the pane under
        /// it. Returns false, leaving the click to ZedGraph, when nothing was set.
        /// </summary>
        protected bool SetCrossHair(Point pt, Keys modifiers)
        {
            GraphPane pane = MasterPane.FindChartRect(pt);
            if (!EnableCrossHairs || (modifiers & Keys.Alt) == 0 || pane == null)
                return false;
            double x, y;
            pane.ReverseTransform(pt, out x, out y);
            pane.SetCrossHair((modifiers & Keys.Control) != 0 ? "B" : "A", x, y);
            if (CrossHairChanged != null)
                CrossHairChanged(this, pane);
            Invalidate();
            return true;
        }

        private void AddMenuItems(ZedGraphControl sender, ContextMenuStrip menu, Point mousePt, ContextMenuObjectState objState)
        {
            GraphPane pane = MasterPane.FindPane(mousePt);
            int index = MasterPane.PaneList.IndexOf(pane);
            if (index < 0)
                return;
            menu.Items.Add("Axis settings...", null, delegate
            {
                UpdateAxisSettingsForms();
                ((AxisSettings)axisSettingsFormArrayList[index]).ShowDialog(FindForm());
            });
            if (pane.CurveList.Exists(c => c.IsExportable()))
                menu.Items.Add("Export data...", null, delegate { ExportData(pane); });
        }

        /// <summary>Saves the exportable curves of the pane in the visible X range, every point, as CSV.</summary>
        private void ExportData(GraphPane pane)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "CSV (*.csv)|*.csv";
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                using (StreamWriter writer = new StreamWriter(dialog.FileName))
                {
                    foreach (CurveItem curve in pane.CurveList)
                    {
                        if (!curve.IsExportable())
                            continue;
                        if (curve.Points is FilteredPointList)
                            ((FilteredPointList)curve.Points).SetBounds(pane.XAxis.Scale.Min, pane.XAxis.Scale.Max, int.MaxValue);
                        for (int i = 0; i < curve.Points.Count; i++)
                            writer.WriteLine(curve.Label.Text + ";" + FormatX(pane, curve.Points[i].X) + ";" + curve.Points[i].Y.ToString(PointValueFormat));
                    }
                }
            }
            Invalidate();
        }

        private string FormatX(GraphPane pane, double x)
        {
            return pane.XAxis.Type == AxisType.Date ? XDate.ToString(x, PointDateFormat) : x.ToString(PointValueFormat);
        }

        /// <summary>The point tool tip, led by the curve's tool-tip label where it has one.</summary>
        private string PointValue(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            PointPair pt = curve[iPt];
            if (pt.Tag is string)
                return (string)pt.Tag;
            string label = curve.ToolTipLabel();
            return (label == null ? "" : label + ": ") + "( " + FormatX(pane, pt.X) + ", " + pt.Y.ToString(PointValueFormat) + " )";
        }
    }
}
