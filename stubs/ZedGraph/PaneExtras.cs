// Stand-in for the pane, curve, zoom-state and layout members of the maker's modified ZedGraph
// build, which can't be obtained: crosshairs A and B of a pane, filter bounds, the X range of a
// zoom state, exportable curves with a tool-tip label and the layout with a minimum pane height.
// Written from the viewer's use, over ZedGraph 5.2.1.
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace ZedGraph
{
    public static class PaneLayoutExtras
    {
        /// <summary>Panes in one column, or in as many columns as keep each at least 100 pixels high.</summary>
        public const PaneLayout ForceMinPaneHeight = (PaneLayout)(-1);
    }

    public static class PaneExtras
    {
        private const float MinPaneHeight = 100f;

        private class CurveExtras
        {
            public bool IsExportable;
            public string ToolTipLabel;
        }

        private static readonly ConditionalWeakTable<CurveItem, CurveExtras> curveExtras = new ConditionalWeakTable<CurveItem, CurveExtras>();

        /// <summary>Crosshair A (set with Alt+click), or null.</summary>
        public static PointPair CrossAlt(this GraphPane pane)
        {
            return CrossHair(pane, "A");
        }

        /// <summary>Crosshair B (set with Ctrl+Alt+click), or null.</summary>
        public static PointPair CrossAltCtrl(this GraphPane pane)
        {
            return CrossHair(pane, "B");
        }

        private static PointPair CrossHair(GraphPane pane, string name)
        {
            GraphObj vertical = pane.GraphObjList["CROSSHAIR_" + name + "_X"];
            GraphObj horizontal = pane.GraphObjList["CROSSHAIR_" + name + "_Y"];
            return vertical == null || horizontal == null ? null : new PointPair(vertical.Location.X, horizontal.Location.Y);
        }

        /// <summary>Draws crosshair name ("A" or "B") through the scale point (x, y) of the pane.</summary>
        internal static void SetCrossHair(this GraphPane pane, string name, double x, double y)
        {
            string tag = "CROSSHAIR_" + name + "_";
            pane.GraphObjList.RemoveAll(o => o.Tag is string && ((string)o.Tag).StartsWith(tag));
            Color color = name == "A" ? Color.Red : Color.Blue;
            LineObj vertical = new LineObj(color, x, 0, x, 1);
            vertical.Location.CoordinateFrame = CoordType.XScaleYChartFraction;
            LineObj horizontal = new LineObj(color, 0, y, 1, y);
            horizontal.Location.CoordinateFrame = CoordType.XChartFractionYScale;
            TextObj label = new TextObj(name, x, 0, CoordType.XScaleYChartFraction, AlignH.Left, AlignV.Top);
            label.FontSpec.FontColor = color;
            label.FontSpec.Border.IsVisible = false;
            label.FontSpec.Fill.IsVisible = false;
            GraphObj[] objs = { vertical, horizontal, label };
            string[] parts = { "X", "Y", "LABEL" };
            for (int i = 0; i < objs.Length; i++)
            {
                objs[i].Tag = tag + parts[i];
                objs[i].IsClippedToChartRect = true;
                objs[i].ZOrder = ZOrder.A_InFront;
                pane.GraphObjList.Add(objs[i]);
            }
        }

        /// <summary>
        /// Limits the points that the pane's filtered curves draw to the X range min..max, and to
        /// at most maxPts points each.
        /// </summary>
        public static void SetFilterBounds(this GraphPane pane, double min, double max, int maxPts)
        {
            foreach (CurveItem curve in pane.CurveList)
            {
                FilteredPointList points = curve.Points as FilteredPointList;
                if (points != null)
                    points.SetBounds(min, max, maxPts);
            }
        }

        /// <summary>The X scale that the zoom state holds (read from a scratch pane it is applied to).</summary>
        public static Scale XAxisState(this ZoomState state)
        {
            GraphPane pane = new GraphPane();
            state.ApplyState(pane);
            return pane.XAxis.Scale;
        }

        public static void AutoPaneLayout(this MasterPane master, Graphics g, PaneLayout layout)
        {
            if (layout != PaneLayoutExtras.ForceMinPaneHeight)
            {
                master.SetLayout(g, layout);
                return;
            }
            int count = Math.Max(1, master.PaneList.Count);
            int columns = Math.Min(count, Math.Max(1, (int)Math.Ceiling(count * MinPaneHeight / master.Rect.Height)));
            master.SetLayout(g, (count + columns - 1) / columns, columns);
        }

        public static void SetExportable(this CurveItem curve, bool isExportable)
        {
            curveExtras.GetOrCreateValue(curve).IsExportable = isExportable;
        }

        public static bool IsExportable(this CurveItem curve)
        {
            CurveExtras extras;
            return curveExtras.TryGetValue(curve, out extras) && extras.IsExportable;
        }

        /// <summary>Sets the label that leads the curve's point tool tips.</summary>
        public static void SetToolTipLabel(this CurveItem curve, string label)
        {
            curveExtras.GetOrCreateValue(curve).ToolTipLabel = label;
        }

        public static string ToolTipLabel(this CurveItem curve)
        {
            CurveExtras extras;
            return curveExtras.TryGetValue(curve, out extras) ? extras.ToolTipLabel : null;
        }
    }
}
