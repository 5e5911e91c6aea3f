/*
 * Builds the chart display of an MPQViewer form from the checkboxes the user has ticked. The
 * constructor walks the form once and stores every tagged control in a static table keyed by its
 * tag. Later methods look up checkboxes and colour swatches in that table by tag strings.
 * RedrawGraphs first turns the selection into a DrawModel of ChartModels and GraphModels. The
 * source is long-time channel data, or the recordings of one event. UpdateGraphControl then turns
 * each ChartModel into a ZedGraph pane with data, min/max and limit lines, flags, comments and
 * crosshair readouts, and it restores the previous zoom and manual axis ranges.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using ZedGraph;
using System.Drawing;

using ZalraNo.Model.Event;
using ZalraNo.Parsing;
using TeldaVo.Model;
using TeldaVo.Utils;
using MiviRix;

using System.Drawing.Drawing2D;
using static TeldaVo.Model.UnitModel;

using ZalraNo;
using TeldaVo.Properties;
using DevExpress.XtraGrid.Localization;
using DevExpress.Utils.Localization.Internal;
using System.Xml.XPath;

namespace TeldaVo
{
    /// <summary>
    /// This class will create the proper controlls for the AnalyzeForm based on what analyze model.
    /// </summary>
    class AnalyzeFormHelper
    {
        /// <summary>
        /// The viewer whose controls are read and written by every instance method:
        /// zedGraphControl, the norm and nominal-voltage inputs, tabControl1 and the client size.
        /// </summary>
        private MPQViewer analyzeForm;
        /// <summary>
        /// A zoom state that is applied to the new first pane after the saved zoom stack has been
        /// pushed back. It is written by the ZoomState property and by SetZoom.
        /// </summary>
        private ZoomState zoomState;

        /// <summary>
        /// Maps the first ';'-separated segment of each control's Tag to the control. The field is
        /// static, so every instance of this class shares the same table. Lookups use composed keys
        /// such as "VC_U1_COLOR" for colour swatches and "EA_RMS" for checkboxes. A missing key
        /// gives null from the Hashtable indexer.
        /// </summary>
        private static Hashtable keyControlPair = new Hashtable();

        /// <summary>
        /// Shared image list that the constructor fills with the OK and Critical images, in that
        /// order.
        /// </summary>
        private static ImageList imagesMagentaMasked=new ImageList();

        public static System.Collections.Hashtable KeyControlHash
        {
            get
            {
                // Returns the table object itself, not a copy, so callers see and change the same
                // entries.
                return keyControlPair;
            }
        }

        public static ImageList ImagesMagentaMasked
        {
            get { return imagesMagentaMasked; }
            // Replacing the list here replaces it for every instance, because the field is static.
            set { imagesMagentaMasked = value; }
        }

        /// <summary>
        /// Gets/Sets the ZoomState
        /// </summary>
        public ZoomState ZoomState
        {
            get { return zoomState; }
            set { zoomState = value; }
        }
        /// <summary>
        /// Constructor that sets the specified MPQViewer for this class. The basis of the construction is
        /// that it reads the Tags of the controls and stores them in a hashtable.
        /// </summary>
        /// <param name="form"></param>
        public AnalyzeFormHelper(MPQViewer form) : base()
        {
            this.analyzeForm = form;
            // The table is filled once, at construction. Hashtable.Add throws on a key that is
            // already present, so the first tag segment of every tagged control must be unique in
            // the form.
            BuildKeyControlModel(analyzeForm);

            // Index 0 is the OK image and index 1 is the Critical image. Code that picks images
            // from this list by position depends on this order.
            imagesMagentaMasked.Images.Add(Resources.OK);
            imagesMagentaMasked.Images.Add(Resources.Critical);
            // Pixels in magenta are drawn transparent when images from this list are shown.
            imagesMagentaMasked.TransparentColor = Color.Magenta;
        }

        /// <summary>
        /// Recursively goes through all the controls thruout the whole Form-object and fills the hashtable
        /// with keys/controls that are used.
        /// </summary>
        private void BuildKeyControlModel(Control control)
        {
            // control och dess tag 
            Control childControl=null;

            // Controls without a Tag are not stored, but their children are still visited. A Tag
            // that is not a string makes the cast throw.
            if (control.Tag != null)
            {
                String labelTag = ((String)control.Tag);
                // Only the part before the first ';' becomes the key. For example,
                // "VC_U1_AVG;extra" is stored as "VC_U1_AVG", and a tag with no ';' is stored
                // whole.
                String[] tags = labelTag.Split(';');
                keyControlPair.Add(tags[0], control);
            }

            // loopa childcontrol 

            IEnumerator ie = control.Controls.GetEnumerator();
            while (ie.MoveNext())
            {

                childControl = (Control)ie.Current;
                // Depth-first recursion, so controls nested in panels and tab pages are indexed as
                // well.
                BuildKeyControlModel(childControl);
            }
        }

        /// <summary>
        /// Goes through all selected controlls and will create an "drawmodel" thats might contain 1-x charts.
        /// This method is used for the normal analyze-window.
        /// </summary>
        public void RedrawGraphs()
        {
            // Builds the model from the long-time selections, then renders it.
            DrawModel drawModel = CreateDrawModel();
            UpdateGraphControl(drawModel);
        }

        /// <summary>
        /// Goes through all selected controlls and will create an "drawmodel" thats might contain 1-x charts.
        /// This method is used for the short analyze-window.
        /// </summary>
        public void RedrawGraphs(Event ev)
        {
            // With a null event the empty model is rendered, and UpdateGraphControl then shows a
            // single blank pane.
            DrawModel drawModel = new DrawModel();
            if (ev != null)
            {
                drawModel = CreateDrawModel(ev);
            }
            UpdateGraphControl(drawModel);
        }

        /// <summary>
        /// Updates the zedgraphcontrol with the given drawmodel.
        /// </summary>
        private void UpdateGraphControl(DrawModel drawModel)
        {
            // The THD slider singleton is emptied on each redraw. It is refilled only if a
            // HARMONICS_THD chart is among the charts below.
            HarmonicsWithSlider.GetInstance_U().Clear();

            // Set to true as soon as a chart that is neither EVENT nor DIGITAL_INPUTS is met. It
            // switches the panes to date X axes, date-formatted crosshair readouts and norm limit
            // lines.
            bool isLtd = false;
            // Tracks which norm limits the current chart already has. The values are "FALSE",
            // "TRUE", "PST" and "PLT"; the last two are partial states used only for flicker
            // charts.
            string normLimitState = "FALSE";

            // The rectangle given here is only a starting value; SetMasterPaneSize later sets the
            // real bounds from the form size.
            MasterPane master = new MasterPane("MasterPane Title", new RectangleF(0, 25, 10, 10));

            GraphPane harmonicsPane = null;

            ArrayList chartModels = drawModel.DrawObjects;
            int chartCount = chartModels.Count;

            IEnumerator chartEnumerator = chartModels.GetEnumerator();

            int i = 0;
            // Index of the first chart that has a graph with points. It stays -1 when no chart has
            // data, and the final zoom-to-pane step is then skipped.
            int firstWithData = -1;

            ZoomStateStack zoomStateStack = null;
            // A copy of the first pane's zoom history is taken only when the control already has
            // panes with a non-empty zoom stack. The copy must be taken before the new master pane
            // replaces the old one.
            if (analyzeForm.zedGraphControl.MasterPane != null && analyzeForm.zedGraphControl.MasterPane.PaneList.Count > 0 && !analyzeForm.zedGraphControl.MasterPane.PaneList[0].ZoomStack.IsEmpty)
            {
                // spara ZoomStack 
                zoomStateStack = new ZoomStateStack(analyzeForm.zedGraphControl.MasterPane.PaneList[0].ZoomStack);
            }
            // One GraphPane is built per ChartModel, in the order of the DrawModel. The running
            // index i also selects the axis settings form for the pane.
            while (chartEnumerator.MoveNext())
            {
                ChartModel ch = (ChartModel)chartEnumerator.Current;
                GraphPane myPane = new GraphPane();

                if(ch.Type != ChartModel.ChartType.EVENT && ch.Type!=ChartModel.ChartType.DIGITAL_INPUTS)
                {
                    isLtd = true;
                }

                // sätt unik tag om chartmodel är lta-diagram eller om det är event-diagram
                if (isLtd || (ch.Type == ChartModel.ChartType.EVENT && i == 0))
                {
                    // The ChartModel is attached as the pane's Tag for long-time panes and for the
                    // first event pane only; later event panes and digital-input panes keep a null
                    // Tag.
                    myPane.Tag = ch;
                }

                // chartCount is passed so that font and margin sizes can scale with the number of
                // panes.
                SetGraphTextsAndLooks(isLtd, ch, myPane, chartCount);

                IEnumerator graphEnumerator = ch.GraphList.GetEnumerator();
                // "TRUE" is cleared at the start of each chart so that the next chart can draw its
                // own limits. The partial flicker states "PST" and "PLT" are not cleared here.
                if (normLimitState == "TRUE")
                {
                    normLimitState = "FALSE";
                }
                while (graphEnumerator.MoveNext())
                {
                    GraphModel gm = (GraphModel)graphEnumerator.Current;

                    ArrayList al;
                    DateTime ltdStartTime;
                    // Graphs with no points add no curves and no limit lines. The firstWithData
                    // check below still runs for them.
                    if (gm.Points.Count > 0)
                    {
                        al = gm.Points;

                        ltdStartTime = gm.StartTime;
                        DateTime startCurveDate;
                        // The data, flag and min/max curves are added before any limit lines, so
                        // they come first in the pane's CurveList. The returned end time is not
                        // used further here.
                        startCurveDate = DrawMainFlagsAndMaxMin(isLtd, ch, myPane, gm);

                        PointPairList gv4Ppl_3s = new PointPairList();
                        PointPairList gv4Ppl_3s_Max = new PointPairList();
                        PointPairList gv4Ppl_1min = new PointPairList();
                        PointPairList gv4Ppl_1min_Max = new PointPairList();


                        // Limit lines are drawn only for the first graph of a chart that can
                        // produce them. normLimitState becomes "TRUE" once a chart has its
                        // limits, which blocks the later graphs of the same chart.
                        if (isLtd && analyzeForm.checkBox_ShowNormLimits.Checked && analyzeForm.SelectedNorm.Count>0 && normLimitState != "TRUE")
                        {
                            double gv4Norm3sLimitBelow = double.NaN;
                            double gv4Norm3sLimitAbove = double.NaN;
                            double gv4NormMax3sLimitBelow = double.NaN;
                            double gv4NormMax3sLimitAbove = double.NaN;

                            // The time is rebuilt from its fields, so milliseconds are dropped.
                            // With StartTime 10:00:00.4 and a last point at X = 3600, the end time
                            // is 11:00:00.
                            XDate ltdEndTime = new XDate(ltdStartTime.Year, ltdStartTime.Month, ltdStartTime.Day, ltdStartTime.Hour, ltdStartTime.Minute, ltdStartTime.Second);
                            ltdEndTime.AddSeconds(((System.Drawing.PointF)al[al.Count - 1]).X);

                            XDate startTime = new XDate(ltdStartTime.Year, ltdStartTime.Month, ltdStartTime.Day, ltdStartTime.Hour, ltdStartTime.Minute, ltdStartTime.Second);
                            // Offset by the first point's X, so the limit lines span exactly the
                            // first to the last sample.
                            startTime.AddSeconds(((System.Drawing.PointF)al[0]).X);
                            // The percent-of-time figure shown in the legend text of the
                            // dash-dot-dot limit line; it stays 0 when the norm gives none.
                            double gv4NormMaxPOT = 0;

                            switch (ch.Type)
                            {
                                case ChartModel.ChartType.VOLTAGE_CURRENT:
                                    // Lägg till gränser
                                    double normVoltageNominal = 0;
                                    // If the nominal voltage text does not parse, no voltage
                                    // limits are drawn. The text box is marked red and focused so
                                    // the user can correct it, and normLimitState stays
                                    // unchanged.
                                    if (Double.TryParse(analyzeForm.textBox_NominalVoltage.Text, out normVoltageNominal))
                                    {
                                        // The absolute limits are percentage deviations from the
                                        // nominal voltage. With a nominal of 230 and both limits
                                        // 10, the lower line is (100 - 10) * 230 / 100 = 207 and
                                        // the upper is (100 + 10) * 230 / 100 = 253.
                                        if (analyzeForm.SelectedNorm.NormVoltageMinAbsolute != null && analyzeForm.SelectedNorm.NormVoltageMaxAbsolute != null)
                                        {
                                            gv4Norm3sLimitBelow = analyzeForm.SelectedNorm.NormVoltageMinAbsolute.Value;
                                            gv4Norm3sLimitAbove = analyzeForm.SelectedNorm.NormVoltageMaxAbsolute.Value;

                                            gv4Norm3sLimitBelow = ((100 - gv4Norm3sLimitBelow) * normVoltageNominal) / 100;
                                            gv4Norm3sLimitAbove = ((100 + gv4Norm3sLimitAbove) * normVoltageNominal) / 100;

                                            gv4Ppl_3s.Add(startTime, gv4Norm3sLimitBelow);
                                            gv4Ppl_3s.Add(ltdEndTime, gv4Norm3sLimitBelow);

                                            gv4Ppl_3s_Max.Add(startTime, gv4Norm3sLimitAbove);
                                            gv4Ppl_3s_Max.Add(ltdEndTime, gv4Norm3sLimitAbove);
                                        }
                                        // The second pair of voltage limits uses the same
                                        // percentage formula. These lines are drawn dash-dot-dot
                                        // and labelled with the percent of time.
                                        if (analyzeForm.SelectedNorm.NormVoltageMaxPOT != null && analyzeForm.SelectedNorm.NormVoltageMinPOT != null)
                                        {
                                            gv4NormMax3sLimitBelow = analyzeForm.SelectedNorm.NormVoltageMinPOT.Value;
                                            gv4NormMax3sLimitAbove = analyzeForm.SelectedNorm.NormVoltageMaxPOT.Value;

                                            gv4NormMax3sLimitBelow = ((100 - gv4NormMax3sLimitBelow) * normVoltageNominal) / 100;
                                            gv4NormMax3sLimitAbove = ((100 + gv4NormMax3sLimitAbove) * normVoltageNominal) / 100;


                                            gv4Ppl_1min.Add(startTime, gv4NormMax3sLimitBelow);
                                            gv4Ppl_1min.Add(ltdEndTime, gv4NormMax3sLimitBelow);

                                            gv4Ppl_1min_Max.Add(startTime, gv4NormMax3sLimitAbove);
                                            gv4Ppl_1min_Max.Add(ltdEndTime, gv4NormMax3sLimitAbove);

                                            if (analyzeForm.SelectedNorm.NormVoltagePercentOfTime != null)
                                            {
                                                gv4NormMaxPOT = analyzeForm.SelectedNorm.NormVoltagePercentOfTime.Value;
                                            }
                                        }
                                        // This is reached after any successful parse of the
                                        // nominal voltage, even if the norm gave neither pair of
                                        // limits, so later graphs of this chart get no limit
                                        // lines.
                                        normLimitState = "TRUE";
                                    }
                                    else
                                    {
                                        analyzeForm.textBox_NominalVoltage.BackColor = Color.Red;
                                        analyzeForm.textBox_NominalVoltage.Focus();
                                    }
                                    break;
                                case ChartModel.ChartType.UNBALANCE:
                                    // Unbalance has only an upper limit, used directly as a value
                                    // with no nominal scaling. normLimitState changes only when
                                    // that limit exists.
                                    if (analyzeForm.SelectedNorm.NormUnbalanceMaxPOT != null)
                                    {
                                        gv4NormMax3sLimitAbove = analyzeForm.SelectedNorm.NormUnbalanceMaxPOT.Value;

                                        gv4Ppl_1min_Max.Add(startTime, gv4NormMax3sLimitAbove);
                                        gv4Ppl_1min_Max.Add(ltdEndTime, gv4NormMax3sLimitAbove);

                                        if (analyzeForm.SelectedNorm.NormUnbalancePercentOfTime != null)
                                        {
                                            gv4NormMaxPOT = analyzeForm.SelectedNorm.NormUnbalancePercentOfTime.Value;
                                        }
                                        normLimitState = "TRUE";
                                    }
                                    break;
                                case ChartModel.ChartType.FLICKER:
                                    // PST and PLT graphs of one flicker chart each get their own
                                    // upper line once. If PST is drawn first, the state becomes
                                    // "PST", which blocks a second PST line but lets the next PLT
                                    // graph draw and then set "TRUE". The reverse order works the
                                    // same way.
                                    if (gm.GraphName.Contains("PST") && analyzeForm.SelectedNorm.NormPstMaxPOT != null && !normLimitState.Equals("PST"))
                                    {
                                        gv4NormMax3sLimitAbove = analyzeForm.SelectedNorm.NormPstMaxPOT.Value;

                                        gv4Ppl_1min_Max.Add(startTime, gv4NormMax3sLimitAbove);
                                        gv4Ppl_1min_Max.Add(ltdEndTime, gv4NormMax3sLimitAbove);

                                        if (analyzeForm.SelectedNorm.NormPstPercentOfTime != null)
                                        {
                                            gv4NormMaxPOT = analyzeForm.SelectedNorm.NormPstPercentOfTime.Value;
                                        }
                                        if (normLimitState == "PLT")
                                        {
                                            normLimitState = "TRUE";
                                        }
                                        else
                                        {
                                            normLimitState = "PST";
                                        }
                                    }
                                    else if (gm.GraphName.Contains("PLT") && analyzeForm.SelectedNorm.NormPltMaxPOT != null && !normLimitState.Equals("PLT"))
                                    {
                                        gv4NormMax3sLimitAbove = analyzeForm.SelectedNorm.NormPltMaxPOT.Value;

                                        gv4Ppl_1min_Max.Add(startTime, gv4NormMax3sLimitAbove);
                                        gv4Ppl_1min_Max.Add(ltdEndTime, gv4NormMax3sLimitAbove);

                                        if (analyzeForm.SelectedNorm.NormPltPercentOfTime != null)
                                        {
                                            gv4NormMaxPOT = analyzeForm.SelectedNorm.NormPltPercentOfTime.Value;
                                        }
                                        if (normLimitState == "PST")
                                        {
                                            normLimitState = "TRUE";
                                        }
                                        else
                                        {
                                            normLimitState = "PLT";
                                        }

                                    }
                                    break;
                                case ChartModel.ChartType.HARMONICS_THD:
                                    // The THD upper limit is used directly as a value.
                                    // normLimitState changes only when that limit exists.
                                    if (analyzeForm.SelectedNorm.NormHarmUTHDMaxPOT != null)
                                    {
                                        gv4NormMax3sLimitAbove = analyzeForm.SelectedNorm.NormHarmUTHDMaxPOT.Value;

                                        gv4Ppl_1min_Max.Add(startTime, gv4NormMax3sLimitAbove);
                                        gv4Ppl_1min_Max.Add(ltdEndTime, gv4NormMax3sLimitAbove);

                                        if (analyzeForm.SelectedNorm.NormHarmUTHDPercentOfTime != null)
                                        {
                                            gv4NormMaxPOT = analyzeForm.SelectedNorm.NormHarmUTHDPercentOfTime.Value;
                                        }
                                        normLimitState = "TRUE";
                                    }
                                    break;
                                case ChartModel.ChartType.FREQUENCY:
                                    if (analyzeForm.SelectedNorm.NormFrequencyMaxPOT != null && analyzeForm.SelectedNorm.NormFrequencyMinPOT!=null)
                                    {
                                        double normFrequencyNominal = 50;
                                        // The nominal frequency is 50 unless the measurement
                                        // configuration has key "BH" equal to "1", which gives 60.
                                        // With a nominal of 50 and min/max limits of 1, the lines
                                        // sit at 49.5 and 50.5.
                                        if (AnalyzeControler.Mpq.Configuration != null && AnalyzeControler.Mpq.Configuration.ContainsKey("BH") && AnalyzeControler.Mpq.Configuration["BH"].Equals("1"))
                                        {
                                            normFrequencyNominal = 60;
                                        }

                                        gv4NormMax3sLimitBelow = analyzeForm.SelectedNorm.NormFrequencyMinPOT.Value;
                                        gv4NormMax3sLimitAbove = analyzeForm.SelectedNorm.NormFrequencyMaxPOT.Value;

                                        gv4NormMax3sLimitBelow = ((100 - gv4NormMax3sLimitBelow) * normFrequencyNominal) / 100;
                                        gv4NormMax3sLimitAbove = ((100 + gv4NormMax3sLimitAbove) * normFrequencyNominal) / 100;

                                        gv4Ppl_1min.Add(startTime, gv4NormMax3sLimitBelow);
                                        gv4Ppl_1min.Add(ltdEndTime, gv4NormMax3sLimitBelow);

                                        gv4Ppl_1min_Max.Add(startTime, gv4NormMax3sLimitAbove);
                                        gv4Ppl_1min_Max.Add(ltdEndTime, gv4NormMax3sLimitAbove);

                                        if (analyzeForm.SelectedNorm.NormFrequencyPercentOfTime != null)
                                        {
                                            gv4NormMaxPOT = analyzeForm.SelectedNorm.NormFrequencyPercentOfTime.Value;
                                        }
                                    }
                                    // This is set even when the norm has no frequency limits, so
                                    // later frequency graphs in the chart are never retried.
                                    normLimitState = "TRUE";
                                    break;
                            }

                            // Each limit variable stays NaN unless its case filled it. NaN is the
                            // test for whether that line is drawn.
                            if (!double.IsNaN(gv4Norm3sLimitAbove))
                            {
                                
                                // Only the upper line of each pair gets a visible legend label;
                                // its lower partner is drawn with an empty, hidden label so that
                                // the legend shows one entry per pair.
                                string limitText = AppTextsCalrevel.LIMIT + ", " + analyzeForm.SelectedNorm.ReportNormName.Replace("EIFS 2011", "EIFS 2013");
                                LineItem curve1 = myPane.AddCurve(limitText, gv4Ppl_3s_Max, Color.Black, SymbolType.None);
                                curve1.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                                curve1.Label.IsVisible = true;

                                curve1.Line.Width = 1.0F;
                            }
                            
                            if (!double.IsNaN(gv4Norm3sLimitBelow))
                            {
                                LineItem curve1 = myPane.AddCurve("", gv4Ppl_3s, Color.Black, SymbolType.None);
                                curve1.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                                curve1.Label.IsVisible = false;

                                curve1.Line.Width = 1.0F;
                            }

                            if(!double.IsNaN(gv4NormMax3sLimitAbove))
                            {
                                // The legend text carries the percent-of-time figure, for example
                                // "95% ", between the limit text and the norm name.
                                string limitText = AppTextsCalrevel.LIMIT + ", " + gv4NormMaxPOT + "% " + analyzeForm.SelectedNorm.ReportNormName.Replace("EIFS 2011", "EIFS 2013");

                                LineItem curve1 = myPane.AddCurve(limitText, gv4Ppl_1min_Max, Color.Black, SymbolType.None);
                                // Dash-dot-dot tells these percent-of-time lines apart from the
                                // dashed absolute lines.
                                curve1.Line.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                                curve1.Label.IsVisible = true;

                                curve1.Line.Width = 1.0F;
                            }
                            
                            if (!double.IsNaN(gv4NormMax3sLimitBelow))
                            {
                                LineItem curve1 = myPane.AddCurve("", gv4Ppl_1min, Color.Black, SymbolType.None);
                                curve1.Line.Style = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                                curve1.Label.IsVisible = false;

                                curve1.Line.Width = 1.0F;
                            }
                        }
                    }

                    // This records the chart index, not the graph index, of the first chart that
                    // has a graph with points.
                    if (gm.Points != null && gm.Points.Count > 0 && firstWithData < 0) 
                    {
                        firstWithData = i;
                    }

                }

                // if digitalinput=>no y-axis
                if (ch.Type == ChartModel.ChartType.DIGITAL_INPUTS)
                {
                    // The scale is hidden and the minimum is set to -0.5, which leaves room below
                    // input 1, whose trace is drawn from 0 upward.
                    myPane.YAxis.Scale.IsVisible = false;
                    myPane.YAxis.Scale.Min = -0.5;
                    myPane.YAxis.MajorGrid.IsVisible = true;
                }

                // if THD => slider
                if (ch.Type == ChartModel.ChartType.HARMONICS_THD)
                {
                    // Only THD charts feed the slider view; a redraw without one leaves the slider
                    // empty after the Clear above.
                    UpdateTHDSliderGraph(ch);
                }

                // spara pane där ch.type = Harmonics
                if (ch.Type == ChartModel.ChartType.HARMONICS)
                {
                    // If several panes had this type the last one would be kept. Its Y maximum is
                    // handed to the slider after the axes are computed.
                    harmonicsPane = myPane;
                }
                
                master.Add(myPane);

                try
                {
                    // Manual Y and Y2 ranges come from the axis settings form at the same index as
                    // the pane. A missing form, or text that does not parse, is swallowed and the
                    // pane keeps its automatic scale.
                    AxisSettings ax = (AxisSettings)analyzeForm.zedGraphControl.axisSettingsFormArrayList[i];
                    if (!ax.checkBox_AutoScale.Checked)
                    {
                        myPane.YAxis.Scale.Min = Convert.ToDouble(ax.textBox_Y1min.Text);
                        myPane.YAxis.Scale.Max = Convert.ToDouble(ax.textBox_Y1max.Text);
                        myPane.Y2Axis.Scale.Min = Convert.ToDouble(ax.textBox_Y2min.Text);
                        myPane.Y2Axis.Scale.Max = Convert.ToDouble(ax.textBox_Y2max.Text);
                    }
                }
                catch
                {

                }

                String comment = AnalyzeControler.GetComment(ch);
                // A non-empty comment is placed at the top-right corner of the pane, in
                // pane-fraction coordinates, and tagged "COMMENT" so that it can be found in
                // GraphObjList by that tag.
                if (comment.Length > 0)
                {
                    TextObj commentText = new TextObj(comment, 1, 0);
                    commentText.Location.AlignH = AlignH.Right;
                    commentText.Location.AlignV = AlignV.Top;
                    commentText.Location.CoordinateFrame = CoordType.PaneFraction;
                    commentText.Tag = "COMMENT";
                    myPane.GraphObjList.Add(commentText);
                }

                // rita ev crosshairs-info (text)
                DrawCrossHairInfo(myPane, isLtd);

                // i advances once per chart. It keeps pane index, axis-settings index and
                // firstWithData in step.
                i++;
            }

            // rita en tom ruta om det inte finns data i rapporten
            if (chartModels.Count == 0)
            {
                // With no charts the control still gets one empty pane, and that pane is the first
                // pane that the zoom restore below refers to.
                master.Add(new GraphPane());
            }

            SetMasterPaneLook(master);
            // The new master pane replaces the old one here; the zoom history copied earlier is
            // the only state carried over from it.
            analyzeForm.zedGraphControl.MasterPane = master;

            // create text
            TextObj masterText = new TextObj(FormUtils.GraphString, 0.69F, 0.999F);
            // The caption is placed at 69% across and at the bottom edge of the master pane, in
            // pane-fraction coordinates, with its left-bottom corner as the anchor.
            masterText.Location.CoordinateFrame = CoordType.PaneFraction;

            masterText.FontSpec.Size = 11;
            masterText.FontSpec.IsBold = true;
            masterText.FontSpec.Border.IsVisible = false;
            masterText.FontSpec.Fill.IsVisible = false;
            masterText.Location.AlignH = AlignH.Left;
            masterText.Location.AlignV = AlignV.Bottom;

            master.GraphObjList.Add(masterText);

            
            // zooma in ev
            try
            {
                // Each saved zoom state is pushed onto the new first pane, and the stored
                // zoomState is then applied. Any failure, for example a different pane layout, is
                // swallowed and the panes stay unzoomed.
                if (zoomStateStack != null)
                {
                    foreach (ZoomState z in zoomStateStack)
                    {
                        master.PaneList[0].ZoomStack.Push(z);
                    }
                    if (zoomState!=null) zoomState.ApplyState(master.PaneList[0]);
                }
            }
            catch
            {
            }
            
            // The bounds must be set before AutoPaneLayout, which divides this rectangle among the
            // panes.
            SetMasterPaneSize();

            using (Graphics g = analyzeForm.CreateGraphics())
            {
                // The panes are laid out first and the axes computed second, so the scales fit the
                // final pane sizes. The axis settings forms are then refreshed from those computed
                // scales.
                master.AutoPaneLayout(g, PaneLayoutExtras.ForceMinPaneHeight);
                master.AxisChange(g);
                analyzeForm.zedGraphControl.UpdateAxisSettingsForms(); // Update the axis settings form from this axes
                g.Dispose();

                if (harmonicsPane != null)
                {
                    // This must come after AxisChange, because only then does the harmonics pane's
                    // Y maximum hold the computed value passed to the slider.
                    HarmonicsWithSlider.GetInstance_U().SetBarMax(harmonicsPane.YAxis.Scale.Max);
                }

                if (firstWithData>=0 && master.PaneList.Count>firstWithData)
                {
                    // The index check guards against firstWithData pointing past the panes that
                    // were actually added.
                    analyzeForm.zedGraphControl.ZoomAllPanesAsPane(firstWithData);
                }

                analyzeForm.Refresh();
            }
        }

        /// <summary>
        /// Draws the crosshair readouts (A, B and delta) in the given pane.
        /// </summary>
        public void DrawCrossHairInfo(GraphPane gp, bool isLtd)
        {

            // Any exception while building the readouts is swallowed, so a failure here leaves the
            // pane without crosshair text.
            try
            {
                // Any previous readouts are removed by tag first, so repeated calls replace the
                // texts instead of stacking them. A missing tag gives null, which Remove ignores;
                // all exceptions here are swallowed.
                gp.GraphObjList.Remove(gp.GraphObjList["CROSSHAIRS_INFO_A"]);
                gp.GraphObjList.Remove(gp.GraphObjList["CROSSHAIRS_INFO_B"]);
                gp.GraphObjList.Remove(gp.GraphObjList["CROSSHAIRS_INFO_DELTA"]);
                gp.GraphObjList.Remove(gp.GraphObjList["CROSSHAIRS_INFO_BOX"]);

                string txtA = null;
                string txtB = null;
                string txtT = null; // delta text

                // v is the X position, as a chart fraction, of the next text's right edge. Texts
                // are placed from the right edge leftwards in the order delta, B, A.
                float v = 0.99F;

                // A readout exists only for a crosshair point that is set. Long-time panes show X
                // as a date; other panes show the raw number with four decimals.
                if (gp.CrossAlt() != null)
                {
                    txtA = "AX: " + (isLtd ? GetValueAsDate(gp.CrossAlt().X) : GetValueAsDefault(gp.CrossAlt().X)) + Environment.NewLine + "AY: " + GetValueAsDefault(gp.CrossAlt().Y);
                }

                if (gp.CrossAltCtrl() != null)
                {
                    txtB = "BX: " + (isLtd ? GetValueAsDate(gp.CrossAltCtrl().X) : GetValueAsDefault(gp.CrossAltCtrl().X)) + Environment.NewLine + "BY: " + GetValueAsDefault(gp.CrossAltCtrl().Y);

                    if (gp.CrossAlt() != null)
                    {
                        // Delta is B minus A and is only shown when both points exist. For
                        // long-time panes the X delta is shown as a time span from
                        // GetValueAsTimeSpan.
                        txtT = "ΔX: " + (isLtd ? GetValueAsTimeSpan(gp.CrossAltCtrl().X, gp.CrossAlt().X) : GetValueAsDefault(gp.CrossAltCtrl().X - gp.CrossAlt().X)) + Environment.NewLine + "ΔY: " + GetValueAsDefault(gp.CrossAltCtrl().Y - gp.CrossAlt().Y);
                    }
                }

                // rita ut text
                if (txtT != null)
                {
                    TextObj text = CreateCrossHairTextItem(txtT, v, 0.01F);
                    text.Tag = "CROSSHAIRS_INFO_DELTA";
                    gp.GraphObjList.Add(text);

                    // Date texts are wider, so the step is 0.2 for long-time panes and 0.15
                    // otherwise.
                    v -= isLtd ? 0.2F : 0.15F;
                }

                // rita ut text
                if (txtB != null)
                {
                    TextObj text = CreateCrossHairTextItem(txtB, v, 0.01F);
                    text.Tag = "CROSSHAIRS_INFO_B";
                    gp.GraphObjList.Add(text);

                    v -= isLtd ? 0.2F : 0.15F;
                }

                // rita ut text
                if (txtA != null)
                {
                    TextObj text = CreateCrossHairTextItem(txtA, v, 0.01F);
                    text.Tag = "CROSSHAIRS_INFO_A";
                    gp.GraphObjList.Add(text);

                    v -= isLtd ? 0.2F : 0.15F;

                }

                // rita ev box runt texterna
                if (v < 0.95F)
                {
                    // The box is drawn only if at least one text was placed, because v then has
                    // dropped below 0.95. With B and A on a long-time pane, v ends at 0.59, and
                    // the box starts at 0.58 with width 0.42, reaching the right edge.
                    BoxObj newCustomRect = new BoxObj();
                    newCustomRect.Location.CoordinateFrame = CoordType.ChartFraction;
                    newCustomRect.Location.TopLeft = new PointF(v - 0.01f, 0F);
                    newCustomRect.Location.Width = 1f - v + 0.01f;
                    newCustomRect.Location.Height = 0.1f;
                    newCustomRect.ZOrder = ZOrder.B_BehindLegend;
                    newCustomRect.Tag = "CROSSHAIRS_INFO_BOX";
                    gp.GraphObjList.Add(newCustomRect);
                }

                // The whole control is refreshed so that the new texts show at once.
                analyzeForm.zedGraphControl.Refresh();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Creates a specific zedgraph text that will be used
        /// in the crosshair functions
        /// </summary>
        /// <param name="txtTotal"></param>
        /// <param name="yTopCorner"></param>
        /// <returns></returns>
        private static TextObj CreateCrossHairTextItem(string txtTotal, float xTopCorner, float yTopCorner)
        {
            // Despite its name, the first position argument is the X coordinate in chart
            // fractions. The text hangs from that point with its right edge at X.
            TextObj text = new TextObj(txtTotal, xTopCorner, yTopCorner, CoordType.ChartFraction);
            text.Location.AlignH = AlignH.Right;
            text.Location.AlignV = AlignV.Top;
            text.FontSpec.StringAlignment = StringAlignment.Near;
            text.ZOrder = ZOrder.A_InFront;
            text.FontSpec.Border.IsVisible = false;
            text.FontSpec.Size = 10;
            return text;
        }

        /// <summary>
        /// Draws min/max lines, and flag-dots (on datapoints with flag)
        /// </summary>
        /// <param name="ch"></param>
        /// <param name="myPane"></param>
        /// <param name="gm"></param>
        public static DateTime DrawMainFlagsAndMaxMin(bool isLtd, ChartModel ch, GraphPane myPane, GraphModel gm)
        {
            // Precondition: gm.Points holds at least one point. UpdateGraphControl checks this
            // before calling, and the lines for the non-long-time case index the first point
            // without a guard.
            DateTime startTime = gm.StartTime;
            DateTime returnTime = startTime; // return val

            ArrayList al = gm.Points;
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            List<double> xList = new List<double>();
            List<double> yList = new List<double>();

            List<double> xFlagList = new List<double>();
            List<double> yFlagList = new List<double>();

            PointPairList ppl_min = new PointPairList(); //{min, min}
            PointPairList ppl_max = new PointPairList();

            double minVal = 0d;
            double maxVal = 0d;

            try
            {
                // min and max start at the first sample's Y. With an empty list the error is
                // swallowed and both stay 0.
                minVal = ((PointF)al[0]).Y;
                maxVal = ((PointF)al[0]).Y;
            }
            catch
            {
            }

            PointF pf;
            XDate timeX;

            // hittar max och min 
            int ind = 0; // index till flaggade värden
            // A single pass converts X values, tracks min and max, and collects the flagged
            // points.
            for (int ii = 0; ii < al.Count; ii++)
            {
                pf = (PointF)al[ii];

                // uppdatera max och min
                if (minVal > pf.Y)
                {
                    minVal = pf.Y;
                }
                if (maxVal < pf.Y)
                {
                    maxVal = pf.Y;
                }

                double xval;
                double yval;

                if (isLtd)
                {
                    // For long-time data each X is a second offset from StartTime, with
                    // milliseconds dropped. With StartTime 10:00:00 and X = 600, the point lies at
                    // 10:10:00.
                    timeX = new XDate(startTime.Year,
                                      startTime.Month,
                                      startTime.Day,
                                      startTime.Hour,
                                      startTime.Minute,
                                      startTime.Second);

                    timeX.AddSeconds(pf.X);
                    xval = timeX;
                    yval = pf.Y;

                    // The last sample's date becomes the return value. For other data the return
                    // value stays gm.StartTime.
                    if (ii == al.Count - 1)
                    {
                        returnTime = timeX.DateTime;
                    }
                }
                else
                {
                    xval = pf.X;
                    yval = pf.Y;
                }

                xList.Add(xval);
                yList.Add(yval);

                // rita ut radviserna
                if (AnalyzeControler.ShowFlaggedValues && ch.Type != ChartModel.ChartType.POWER && ch.Type != ChartModel.ChartType.GI)
                {
                    // The walk assumes FlaggedIndexes is in ascending order. With flags [2, 5],
                    // ind moves to 1 at sample 2, matches sample 5, and then stays at 1 because no
                    // further flag exists, so no later sample matches again.
                    if (gm.FlaggedIndexes.Count > 0 && gm.FlaggedIndexes[ind] == ii)
                    {
                        xFlagList.Add(xval);
                        yFlagList.Add(yval);

                        if (gm.FlaggedIndexes.Count > (ind + 1))
                        {
                            ind++;
                        }
                    }
                }
            }

            // fixa om inga radviser  ska visas 
            FilteredPointList pointList = new FilteredPointList(xList.ToArray(), yList.ToArray());
            // The flag list is built even when it stays empty. Power and GI charts, and a
            // ShowFlaggedValues setting of false, leave it empty.
            FilteredPointList flagPointList = new FilteredPointList(xFlagList.ToArray(), yFlagList.ToArray());

            // Datapoints curve
            LineItem curve1 = myPane.AddCurve(gm.GraphName, pointList, gm.Color, SymbolType.None);
            // The data curve goes on Y2 when the graph asks for it. The Y2 axis is made visible
            // only in that case.
            curve1.IsY2Axis = gm.IsY2Axis;

            curve1.Line.Width = 0.7f;
            curve1.SetExportable(true);
            curve1.SetToolTipLabel(gm.GraphName);

            if (gm.IsY2Axis)
            {
                myPane.Y2Axis.IsVisible = true;
            }
            curve1.Line.Style = gm.DashStyle;

            // Datapoints with flag curve
            if (AnalyzeControler.ShowFlaggedValues)
            {
                // Flagged points are drawn as white-filled circles with no line and no legend
                // entry, in the graph's colour, over the data curve.
                LineItem flagCurve = myPane.AddCurve(gm.GraphName, flagPointList, gm.Color, SymbolType.Circle);
                flagCurve.IsY2Axis = gm.IsY2Axis;
                flagCurve.Symbol.Fill = new Fill(Color.White);
                flagCurve.Line.IsVisible = false;
                flagCurve.Label.IsVisible = false;
            }

            if (minVal < minY)
            {
                minY = minVal;
            }
            if (maxVal > maxY)
            {
                maxY = maxVal;
            }

            if (isLtd)
            {
                try
                {
                    // The min and max lines run from the first sample's time to the last sample's
                    // time, at constant heights. Any failure here leaves them empty and the lines
                    // are then drawn with no points.
                    timeX = new XDate(startTime.Year,
                                      startTime.Month,
                                      startTime.Day,
                                      startTime.Hour,
                                      startTime.Minute,
                                      startTime.Second);
                    timeX.AddSeconds(((PointF)al[0]).X);
                    ppl_min.Add(timeX, minVal);

                    timeX = new XDate(startTime.Year,
                                     startTime.Month,
                                     startTime.Day,
                                     startTime.Hour,
                                     startTime.Minute,
                                     startTime.Second);
                    timeX.AddSeconds(((PointF)al[al.Count - 1]).X);
                    ppl_min.Add(timeX, minVal);

                    timeX = new XDate(startTime.Year,
                                      startTime.Month,
                                      startTime.Day,
                                      startTime.Hour,
                                      startTime.Minute,
                                      startTime.Second);
                    timeX.AddSeconds(((PointF)al[0]).X);
                    ppl_max.Add(timeX, maxVal);

                    timeX = new XDate(startTime.Year,
                                      startTime.Month,
                                      startTime.Day,
                                      startTime.Hour,
                                      startTime.Minute,
                                      startTime.Second);
                    timeX.AddSeconds(((PointF)al[al.Count - 1]).X);
                    ppl_max.Add(timeX, maxVal);
                }
                catch
                {
                }
            }
            else
            {
                // Non-long-time data uses raw X values for the same horizontal min and max
                // segments.
                ppl_min.Add(((PointF)al[0]).X, minVal);
                ppl_min.Add(((PointF)al[al.Count - 1]).X, minVal);

                ppl_max.Add(((PointF)al[0]).X, maxVal);
                ppl_max.Add(((PointF)al[al.Count - 1]).X, maxVal);


            }
            // The min and max lines are dotted, use the graph's colour and axis, and have hidden
            // legend entries.
            if (AnalyzeControler.ShowMaxMinLines)
            {
                // MAX & MIN
                LineItem curve_min_lineitem = myPane.AddCurve("MIN", ppl_min, gm.Color, SymbolType.None);
                curve_min_lineitem.Line.Style = DashStyle.Dot;
                curve_min_lineitem.IsY2Axis = gm.IsY2Axis;
                curve_min_lineitem.Label.IsVisible = false;

                LineItem curve_max_lineitem = myPane.AddCurve("MAX", ppl_max, gm.Color, SymbolType.None);
                curve_max_lineitem.Line.Style = DashStyle.Dot;
                curve_max_lineitem.IsY2Axis = gm.IsY2Axis;
                curve_max_lineitem.Label.IsVisible = false;

                curve_min_lineitem.Line.Width=curve_max_lineitem.Line.Width = 0.7f;
            }

            return returnTime;
        }

        private static string GetValueAsDefault(double d)
        {
            // Four fixed decimals, so 229.87654 gives "229.8765".
            return d.ToString("0.0000");
        }

        private static string GetValueAsDate(double d)
        {
            // The double is read as an XDate value and shown as day, month and time to the second.
            return new XDate(d).ToString("dd MMM HH:mm:ss");
        }

        private static string GetValueAsTimeSpan(double d1, double d2)
        {
            XDate d1x = new XDate(d1);
            DateTime d1dt = d1x.DateTime;
            XDate d2x = new XDate(d2);
            DateTime d2dt = d2x.DateTime;
            // The span is d1 minus d2; DrawCrossHairInfo passes B first and A second, so the sign
            // follows B minus A.
            var timespan = d1dt - d2dt;

            return Parser.SecondsToTimeString(timespan.TotalSeconds);
        }

        private static string GetDigitalOutput(double p)
        {
            string returnValue = "0";
            // These are the high levels of the stacked digital-input traces: each input is 0 or 1,
            // shifted by 0, 1.5, 3 or 4.5. So 2.5 means input 2 is high, and any other value gives
            // "0".
            if (p == 1 || p == 2.5 || p == 4 || p == 5.5)
            {
                returnValue = "1";
            }
            return returnValue;
        }

        public static void SetMasterPaneLook(MasterPane master)
        {
            // Shared styling for the master pane: an opaque light fill, 2-point margins and gaps,
            // and the master title and legend hidden.
            master.Fill = new Fill(Color.FromArgb(255, 225, 225, 200));
            master.Margin.All = 2f;
            master.InnerPaneGap = 2f;
            master.Title.IsVisible = false;
            master.Legend.IsVisible = false;
        }

        /// <summary>
        /// Skriver ut namn på titel, samt enheter.
        /// </summary>
        public static void SetGraphTextsAndLooks(bool isLtd, ChartModel ch, GraphPane myPane, int noOfPanes)
        {
            // The overload without a flag appends the unit name to the title.
            SetGraphTextsAndLooks(isLtd, ch, myPane, noOfPanes, true);
        }
        public static void SetGraphTextsAndLooks(bool isLtd, ChartModel ch, GraphPane myPane, int noOfPanes, bool addUnitName)
        {
            // The font and margin sizes step up when there are three panes, and again above three.
            int titleSize = 12;
            int marginTop = 22;
            int axisScaleSize = 9;
            int axisTitleSize = 10;

            if (noOfPanes == 3)
            {
                titleSize = 18;
                marginTop = 30;
                axisScaleSize = 12;
                axisTitleSize = 14;
            }
            else if (noOfPanes > 3)
            {
                titleSize = 20;
                marginTop = 32;
                axisScaleSize = 14;
                axisTitleSize = 16;
            }

            myPane.Margin.All = 4f;
            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.IsVisible = true;

            string titleText = ch.ChartName;
            string name;
            if (addUnitName)
            {
                // A unit name longer than one character is used; otherwise the serial number is
                // used. Nothing is appended when the chosen value is null or empty.
                name = AnalyzeControler.Mpq.UnitName.Length > 1 ? AnalyzeControler.Mpq.UnitName : AnalyzeControler.Mpq.SerialNumber;
                if (!String.IsNullOrEmpty(name))
                {
                    titleText += "   [" + name + "]";
                }
            }

            myPane.Title.IsVisible = false;
            // The chart name is drawn as a bold text object at the pane's top-left corner, in pane
            // fractions, and the top margin is set to leave room for it.
            TextObj chartText = new TextObj(titleText, 0.01F, 0.01F);
            chartText.Location.AlignH = AlignH.Left;
            chartText.Location.AlignV = AlignV.Top;
            chartText.FontSpec.Size = titleSize;
            myPane.Margin.Top = marginTop;
            chartText.FontSpec.IsBold = true;
            chartText.FontSpec.Border.IsVisible = false;

            chartText.FontSpec.StringAlignment = StringAlignment.Near;
            chartText.Location.CoordinateFrame = CoordType.PaneFraction;
            myPane.GraphObjList.Add(chartText);

            myPane.XAxis.Title.Text = ch.XAxisLabel;
            String year = "";
            // The year is only shown for start times after 2000-01-01 and before
            // DateTime.MaxValue. Otherwise the long-time label reads with an empty year.
            if (ch.DateTimeStart > new DateTime(2000,1,1) && ch.DateTimeStart < DateTime.MaxValue)
            {
                year = ch.DateTimeStart.ToString("yyyy");
            }

            if (isLtd)
            {
                TextObj myCurveText = new TextObj(AppTexts.GetText("YEAR", "Year") + ": " + year, 0.04F, 0.99F);
                myCurveText.Location.CoordinateFrame = CoordType.PaneFraction;
                myCurveText.FontSpec.Size = axisScaleSize;
                myCurveText.FontSpec.IsBold = true;
                myCurveText.FontSpec.Border.IsVisible = false;
                myCurveText.FontSpec.Fill.IsVisible = false;
                myCurveText.Location.AlignH = AlignH.Left;
                myCurveText.Location.AlignV = AlignV.Bottom;
                myPane.GraphObjList.Add(myCurveText);
            }

            if (isLtd)
            {
                // Long-time panes get a date X axis with the fixed format "dd MMM HH:mm".
                // Automatic formatting is off, so the format is kept.
                myPane.XAxis.Type = AxisType.Date;
                myPane.XAxis.Scale.MajorUnit = DateUnit.Second;
                myPane.XAxis.Scale.IsPreventLabelOverlap = true;
                myPane.XAxis.Scale.Format = "dd MMM HH:mm";
                myPane.XAxis.Scale.FormatAuto = false;
                myPane.XAxis.Scale.FontSpec.Angle = 0;
                myPane.XAxis.Scale.FontSpec.StringAlignment = StringAlignment.Near;
            }

            myPane.YAxis.Scale.IsUseTenPower = false;
            myPane.YAxis.Title.Text = ch.Y1AxisLabel;

            myPane.Y2Axis.Title.Text = ch.Y2AxisLabel;
            myPane.Title.IsVisible = true;

            // Y-skala
            myPane.YAxis.Scale.FontSpec.Size = axisScaleSize;
            myPane.Y2Axis.Scale.FontSpec.Size = axisScaleSize;

            // X-skala
            myPane.XAxis.Scale.FontSpec.Size = axisScaleSize;

            // X-titel
            myPane.XAxis.Title.FontSpec.Size = axisTitleSize;

            // Y-titel
            myPane.YAxis.Title.FontSpec.Size = axisTitleSize;
            myPane.Y2Axis.Title.FontSpec.Size = axisTitleSize;

            // Legend
            myPane.Legend.FontSpec.Size = axisTitleSize;

            if (!addUnitName)
            {
                // Without the unit name the legend moves to top centre and the top margin shrinks
                // to 8, which overrides the margin chosen above.
                myPane.Legend.Position = LegendPos.TopCenter;
                myPane.Margin.Top = 8;
            }

        }

        /// <summary>
        /// Updates the THD-slider graph with the given chartmodel.
        /// </summary>
        /// <param name="chart"></param>
        private void UpdateTHDSliderGraph(ChartModel chart)
        {
            // The slider singleton receives the whole THD chart model.
            HarmonicsWithSlider.GetInstance_U().UpdateGraphs(chart);
        }

        /// <summary>
        /// Sets the size of the master pane according to the current size of the MPQViewer gui.
        /// </summary>
        public void SetMasterPaneSize()
        {
            if (analyzeForm.zedGraphControl.MasterPane != null)
            {
                // The pane fills the client area left of the tab control. With a 1200 × 800 client
                // area and a 300-wide tab control the rectangle is 890 × 730.
                Rectangle rect = Rectangle.FromLTRB(0, 0, analyzeForm.ClientSize.Width - analyzeForm.tabControl1.Width - 10, analyzeForm.ClientSize.Height - 70);
                analyzeForm.zedGraphControl.MasterPane.Rect = rect;
                analyzeForm.zedGraphControl.Height = rect.Height;
                analyzeForm.zedGraphControl.Width = rect.Width;
                analyzeForm.zedGraphControl.Top = 25;
                // The new rectangle is applied to the master pane by resizing it directly, in
                // addition to the control.
                analyzeForm.zedGraphControl.MasterPane.ReSize(analyzeForm.CreateGraphics(), rect);
            }
        }



        /// <summary>
        /// Uses the keyControlPair (Selected from the GUI)
        /// to create a "DrawModel" that contains different ChartModels.
        /// </summary>
        /// <returns></returns>
        private DrawModel CreateDrawModel()
        {
            // The selected checkboxes are grouped into charts by the first '_' segment of their
            // tag. Each group's chart is created on first use, and the charts are added to the
            // model in a fixed order after the loop.
            DrawModel drawModel = new DrawModel();
            ChartModel voltageCurrent = null;
            ChartModel current = null;
            ChartModel flicker = null;
            ChartModel unbalance = null;
            ChartModel harmonics = null;
            ChartModel harmonicsCurrent = null;
            ChartModel power = null;
            ChartModel frequency = null;

            ChartModel energy = null;

            ChartModel[] generalInputs = new ChartModel[4];

            int giGroupsCount = 0;

            ArrayList al = FormUtils.FindSelected(KeyControlHash); // Sorts the ArrayList in the correct order with the ControlTagComparer
            // ControlTagComparer fixes the order of graphs inside each chart independently of how
            // FindSelected returns them.
            al.Sort(new ControlTagComparer());
            IEnumerator ie = al.GetEnumerator();


            while (ie.MoveNext())
            {
                CheckBox box = (CheckBox)(ie.Current);
                String tag = (String)box.Tag;
                // For example, "VC_U1_AVG" gives the group "VC", the channel "U1" and the value
                // "AVG". Getters index these parts directly and assume their count.
                String[] tagValues = tag.Split('_');

                switch (tagValues[0])
                {
                    case "VC":
                        #region VC
                        if (tagValues[1].StartsWith("I") && !AnalyzeControler.CombineU_I && AnalyzeControler.Mpq != null && AnalyzeControler.Mpq.LongTimeDataHelper.Current != null)
                        {
                            if (current == null)
                            {
                                current = new ChartModel();
                                current.ChartName = AppTextsCalrevel.CURRENT;
                                current.Type = ChartModel.ChartType.CURRENT;
                                current.Y1AxisLabel = AppTextsCalrevel.CURRENT + " (A)";
                            }

                            current.AddGraph(getCurrentGraph(tagValues));
                        }
                        else
                        {
                            if (voltageCurrent == null)
                            {
                                voltageCurrent = new ChartModel();
                                voltageCurrent.ChartName = AppTextsCalrevel.VOLTAGE + "/" + AppTextsCalrevel.CURRENT;
                                if (!AnalyzeControler.ModelHasCurrent || !AnalyzeControler.CombineU_I)
                                {
                                    voltageCurrent.ChartName = AppTextsCalrevel.VOLTAGE;
                                }
                                voltageCurrent.Type = ChartModel.ChartType.VOLTAGE_CURRENT;
                                voltageCurrent.Y1AxisLabel = AppTextsCalrevel.VOLTAGE + " (V)";
                                if (AnalyzeControler.ModelHasCurrent && AnalyzeControler.CombineU_I)
                                {
                                    voltageCurrent.Y2AxisLabel = AppTextsCalrevel.CURRENT + " (A)";
                                }
                            }

                            voltageCurrent.AddGraph(getVoltageCurrentGraph(tagValues));
                        }
                        #endregion
                        break;

                    case "GI":
                        if (tagValues[1].IndexOf("mean") != -1)
                        {
                            // The fifth character of the channel is the input number, so "mean3"
                            // gives 3.
                            int giIndex = int.Parse(tagValues[1].Substring(4, 1));

                            // Slots are filled in selection order, not by input number. Selecting
                            // mean2 and mean4 fills slot 0 with input 2 and slot 1 with input 4,
                            // each in its own chart.
                            if (generalInputs[giGroupsCount] == null)
                            {
                                generalInputs[giGroupsCount] = new ChartModel();

                                LongTimeData.LtdType giType;

                                try
                                {
                                    // The title and unit are looked up by the channel number. If
                                    // the lookup or the configuration key fails, the chart falls
                                    // back to "channel N" with an empty unit.
                                    giType = (LongTimeData.LtdType)Enum.Parse(typeof(LongTimeData.LtdType), "GENERAL_INPUT_" + giIndex);
                                    string configKey = GetGITitle(giType);
                                    if (configKey != "fel nyckel")
                                    {
                                        generalInputs[giGroupsCount].ChartName = AnalyzeControler.Mpq.Configuration[configKey].ToString();
                                    }
                                    configKey = GetGIUnit(giType);
                                    if (configKey != "fel nyckel")
                                    {
                                        generalInputs[giGroupsCount].Y1AxisLabel = AnalyzeControler.Mpq.Configuration[configKey].ToString();
                                    }
                                }
                                catch
                                {
                                    generalInputs[giGroupsCount].ChartName = AppTextsCalrevel.CHANNEL + " " + giIndex;
                                    generalInputs[giGroupsCount].Y1AxisLabel = "";
                                }
                                generalInputs[giGroupsCount].Type = ChartModel.ChartType.GI;
                                generalInputs[giGroupsCount].GIChannel = giIndex;
                            }

                            generalInputs[giGroupsCount].AddGraph(getGeneralInputsGraph(tagValues, giGroupsCount));

                            giGroupsCount++;
                            // The slot counter wraps after four, so a fifth GI selection would add
                            // to slot 0's chart.
                            if (giGroupsCount == 4)
                            {
                                giGroupsCount = 0;
                            }
                        }
                        break;
                    case "FL":
                        #region FL
                        if (flicker == null)
                        {
                            flicker = new ChartModel();
                            flicker.ChartName = AppTextsCalrevel.FLICKER;
                            flicker.Y1AxisLabel = AppTextsCalrevel.FLICKER;
                            flicker.Type = ChartModel.ChartType.FLICKER;
                        }
                        flicker.AddGraph(getFlickerGraph(tagValues));
                        #endregion
                        break;
                    case "UB":
                        #region UB
                        if (unbalance == null)
                        {
                            unbalance = new ChartModel();
                            unbalance.ChartName = AppTextsCalrevel.UNBALANCE;
                            unbalance.Type = ChartModel.ChartType.UNBALANCE;
                            unbalance.Y1AxisLabel = AppTexts.GetText("10809", "Percent (%)");
                            unbalance.Y2AxisLabel = AppTextsCalrevel.VOLTAGE + " (V)";
                        }
                        unbalance.AddGraph(getUnbalanceGraph(tagValues));
                        #endregion
                        break;

                    case "HM":
                        #region HM_IND
                        if (tagValues[1].StartsWith("I") && !AnalyzeControler.CombineU_I)
                        {
                            if (harmonicsCurrent == null)
                            {
                                harmonicsCurrent = new ChartModel();
                                harmonicsCurrent.ChartName = AppTextsCalrevel.THD + ", " + AppTextsCalrevel.CURRENT.ToLower();
                                harmonicsCurrent.Type = ChartModel.ChartType.HARMONICS_THD_CURRENT;
                                harmonicsCurrent.Y1AxisLabel = AppTexts.GetText("10809", "Percent (%)");
                            }
                            harmonicsCurrent.AddGraph(getHmThdGraph(tagValues, true));
                        }
                        else
                        {
                            if (harmonics == null)
                            {
                                harmonics = new ChartModel();
                                harmonics.ChartName = AppTextsCalrevel.THD;
                                harmonics.Type = ChartModel.ChartType.HARMONICS_THD;
                                harmonics.Y1AxisLabel = AppTexts.GetText("10809", "Percent (%)");
                            }
                            harmonics.AddGraph(getHmThdGraph(tagValues, false));
                        }
                        #endregion
                        break;

                    case "PO":
                        #region PO
                        if (power == null)
                        {
                            power = new ChartModel();
                            power.ChartName = AppTextsCalrevel.POWER;
                            power.Type = ChartModel.ChartType.POWER;
                            power.Y1AxisLabel = AppTextsCalrevel.POWER + " (kW/kVAr/kVA)";
                            power.Y2AxisLabel = "";
                        }

                        power.AddGraph(getPowerGraph(tagValues));
                        #endregion
                        break;

                    case "FR":
                        #region FR
                        if (frequency == null)
                        {
                            frequency = new ChartModel();
                            frequency.ChartName = AppTextsCalrevel.FREQUENCY;
                            frequency.Type = ChartModel.ChartType.FREQUENCY;
                            frequency.Y1AxisLabel = AppTextsCalrevel.FREQUENCY + " (Hz)";
                        }
                        frequency.AddGraph(getFrequencyGraph(tagValues));
                        #endregion
                        break;

                    case "EN":
                        #region EN
                        if (energy == null)
                        {
                            energy = new ChartModel();
                            energy.ChartName = AppTextsCalrevel.ENERGY;
                            energy.Type = ChartModel.ChartType.ENERGY;
                            energy.Y1AxisLabel = AppTextsCalrevel.ENERGY + " (kWh/kVArh/kVAh)";
                        }

                        energy.AddGraph(getEnergyGraph(tagValues));
                        #endregion
                        break;
                }
            }


            // The individual-harmonics chart comes from the harmonics model, not from these
            // checkboxes. It is null when nothing is selected there.
            ChartModel chartModel_HmInd = getHmIndChartModel();

            #region add to draw model
            // The charts are added in a fixed order, whatever the order of selection: voltage,
            // current, flicker, unbalance, THD, THD current, individual harmonics, power,
            // frequency, GI slots, energy, interharmonics, power harmonics.
            if (voltageCurrent != null) drawModel.AddDrawObject(voltageCurrent);
            if (current != null) drawModel.AddDrawObject(current);
            if (flicker != null) drawModel.AddDrawObject(flicker);
            if (unbalance != null) drawModel.AddDrawObject(unbalance);
            if (harmonics != null) drawModel.AddDrawObject(harmonics);
            if (harmonicsCurrent != null) drawModel.AddDrawObject(harmonicsCurrent);
            if (chartModel_HmInd != null) drawModel.AddDrawObject(chartModel_HmInd);
            if (!AnalyzeControler.CombineU_I)
            {
                ChartModel chartModel_HmInd_current = GetHmIndChartModel_Current();
                if (chartModel_HmInd_current != null) drawModel.AddDrawObject(chartModel_HmInd_current);
            }
            if (power != null) drawModel.AddDrawObject(power);
            if (frequency != null) drawModel.AddDrawObject(frequency);

            for (int slot = 0; slot < 4; slot++)
            {
                if (generalInputs[slot] != null) drawModel.AddDrawObject(generalInputs[slot]);
            }

            if (energy != null) drawModel.AddDrawObject(energy);
            #endregion

            ChartModel chartModel_HmInt = getInterHarmChartModel();
            if (chartModel_HmInt != null) drawModel.AddDrawObject(chartModel_HmInt);


            ChartModel chartModel_PowHarm = getPowHarmChartModel();
            if (chartModel_PowHarm != null) drawModel.AddDrawObject(chartModel_PowHarm);

            return drawModel;
        }
        /// <summary>
        /// fetches the selected harmonics into chart
        /// </summary>
        /// <returns></returns>
        private ChartModel getHmIndChartModel()
        {
            // Every displayed harmonic becomes one graph in a single chart. The chart is created
            // lazily, so the method returns null when nothing is displayed.
            AnalysisHarmonicsModel harmmod = AnalysisHarmonicsModel.GetInstance();

            bool dispInPercent = harmmod.PercOfFundamental;
            ChartModel c = null;
            Dictionary<String, List<DisplayedHarmonic>> hashtable = harmmod.GetUIHarmonics();
            foreach (string key in hashtable.Keys)
            {
                if (!AnalyzeControler.CombineU_I && !key.StartsWith("U"))
                {
                    continue;
                }
                foreach (DisplayedHarmonic dh in hashtable[key])
                {
                    if (c == null)
                    {
                        c = createHarmonicsChartModel(dispInPercent, false);
                    }

                    c.AddGraph(getHarmonicGraph(key, dh, dispInPercent, LongTimeData.LtdType.IND_HARM_U));
                }
            }

            // The type is set after all graphs are added, because createHarmonicsChartModel does
            // not set one.
            if (c != null) { c.Type = ChartModel.ChartType.HARMONICS; }

            return c;
        }

        private ChartModel getInterHarmChartModel()
        {

            AnalysisHarmonicsModel harmmod = AnalysisHarmonicsModel.GetInstance();

            bool dispInPercent = harmmod.PercOfFundamental;
            ChartModel c = null;
            Dictionary<String, List<DisplayedHarmonic>> hashtable = harmmod.GetInterHarmonics();
            foreach (string key in hashtable.Keys)
            {
                foreach (DisplayedHarmonic dh in hashtable[key])
                {
                    if (c == null)
                    {
                        c = createHarmonicsChartModel(dispInPercent, false);
                        // The chart title comes from LongTimeData.GetName for this id instead of
                        // the default individual-harmonics title.
                        c.ChartName = LongTimeData.GetName("0016");
                    }

                    c.AddGraph(getHarmonicGraph(key, dh, dispInPercent, LongTimeData.LtdType.INTERHARMONICS));
                }
            }

            if (c != null) { c.Type = ChartModel.ChartType.INTERHARMONICS; }

            return c;
        }

        private ChartModel getPowHarmChartModel()
        {

            AnalysisHarmonicsModel harmmod = AnalysisHarmonicsModel.GetInstance();

            bool dispInPercent = harmmod.PercOfFundamental;
            ChartModel c = null;
            Dictionary<String, List<DisplayedHarmonic>> hashtable = harmmod.GetPowHarmonics();
            foreach (string key in hashtable.Keys)
            {
                foreach (DisplayedHarmonic dh in hashtable[key])
                {
                    if (c == null)
                    {
                        // powerHarm switches the Y1 label to power before any percent suffix is
                        // added.
                        c = createHarmonicsChartModel(dispInPercent, true);
                        c.ChartName = LongTimeData.GetName(LongTimeData.LtdType.POWER_HARMONICS);
                    }

                    c.AddGraph(getHarmonicGraph(key, dh, dispInPercent, LongTimeData.LtdType.POWER_HARMONICS));
                }
            }

            if (c != null) { c.Type = ChartModel.ChartType.POWERHARMONICS; }

            return c;
        }

        private ChartModel GetHmIndChartModel_Current()
        {
            AnalysisHarmonicsModel harmmod = AnalysisHarmonicsModel.GetInstance();

            bool dispInPercent = harmmod.PercOfFundamental;
            ChartModel c = null;
            Dictionary<String, List<DisplayedHarmonic>> hashtable = harmmod.GetUIHarmonics();
            foreach (string key in hashtable.Keys)
            {
                // Only keys starting with "I" are taken, which mirrors the filter in
                // getHmIndChartModel.
                if (key.StartsWith("I"))
                {
                    foreach (DisplayedHarmonic dh in hashtable[key])
                    {
                        if (c == null)
                        {
                            c = new ChartModel();
                            c.ChartName = AppTextsCalrevel.INDIVIDUAL_HARMONICS + ", " + AppTextsCalrevel.CURRENT.ToLower();
                            if (dispInPercent)
                            {
                                c.Y1AxisLabel = AppTextsCalrevel.CURRENT + " (" + AppTextsCalrevel.IN_PERCENT_OF_FUNDAMENTAL + ")";
                            }
                            else
                            {
                                c.Y1AxisLabel = AppTextsCalrevel.CURRENT + " (A)";
                            }
                        }

                        // The LtdType argument only changes the data source for interharmonics and
                        // power harmonics; here the source is found by unit, and the "I" channel
                        // prefix selects current.
                        c.AddGraph(getHarmonicGraph(key, dh, dispInPercent, LongTimeData.LtdType.IND_HARM_U));
                    }
                }
            }

            if (c != null) { c.Type = ChartModel.ChartType.HARMONICS_CURRENT; }

            return c;
        }

        /// <summary>
        /// Creates a ChartModel object for the harmonics.. Varies wether the harmonics are displayed
        /// in percent or not
        /// </summary>
        /// <param name="dispInPercent"></param>
        /// <returns></returns>
        private static ChartModel createHarmonicsChartModel(bool dispInPercent, bool powerHarm)
        {
            ChartModel c = new ChartModel();
            c.ChartName = AppTextsCalrevel.INDIVIDUAL_HARMONICS;
            c.Y1AxisLabel = AppTextsCalrevel.VOLTAGE + " (V)";
            c.Y2AxisLabel = AppTextsCalrevel.CURRENT + " (A)";

            if (powerHarm)
            {
               c.Y1AxisLabel = AppTextsCalrevel.POWER + " (kW)";
            }

            if (dispInPercent)
            {
                // In percent mode both labels get the "in percent of fundamental" suffix, so a
                // power-harmonics chart reads as power in percent of fundamental.
                c.Y1AxisLabel = c.Y1AxisLabel + " (" + AppTextsCalrevel.IN_PERCENT_OF_FUNDAMENTAL + ")";
                c.Y2AxisLabel = c.Y2AxisLabel + " (" + AppTextsCalrevel.IN_PERCENT_OF_FUNDAMENTAL + ")";
            }
            return c;
        }

        /// <summary>
        /// Creates the harmonic graphs.
        /// </summary>
        /// <param name="channel">The different harmonic graphs</param>
        /// <returns>Returns the GraphModel that holds the datapoints.</returns>
        private GraphModel getHarmonicGraph(String channel, DisplayedHarmonic dh, bool dispInPercent, LongTimeData.LtdType ltdType)
        {
            GraphModel graphModel = new GraphModel();
            double[] uHm1Persamples = null;
            int hmNo = dh.HarmNo;
            // The fundamental itself is never shown in percent, since relative to itself it would
            // always be 100.
            if (hmNo == 1) { dispInPercent = false; }

            // The unit is chosen by the channel's first letter; interharmonics and power harmonics
            // then replace the source with their own data sets.
            Unit unit = (channel.StartsWith("I") ? Unit.CURRENT : Unit.VOLTAGE);
            LongTimeData hmLtd = AnalyzeControler.GetHmLtd(unit);
            if(ltdType == LongTimeData.LtdType.INTERHARMONICS)
            {
                hmLtd = AnalyzeControler.Mpq.LongTimeDataHelper.InterHarmonics;
            }
            else if (ltdType == LongTimeData.LtdType.POWER_HARMONICS)
            {
                hmLtd = AnalyzeControler.Mpq.LongTimeDataHelper.PowerHarmonics;
            }
            
            if (hmLtd != null)
            {
                // Fetch graphs raw values
                int channelKey = AnalyzeControler.GetHmChannel(hmLtd, channel, hmNo);

                // A channel absent from the data gives an empty GraphModel with no name or colour.
                if (hmLtd.ChannelData.ContainsKey(channelKey))
                {
                    //Normalize
                    if (dispInPercent)
                    {
                        // The fundamental series of the same channel is read only in percent mode;
                        // it is indexed sample by sample in step with the harmonic series.
                        int fundamentalKey = AnalyzeControler.GetHmChannel(hmLtd, channel, 1);
                        uHm1Persamples = (double[])hmLtd.ChannelData[fundamentalKey].getValues().ToArray(typeof(double));
                    }

                    graphModel.StartTime = hmLtd.StartTime;
                    if (AnalyzeControler.CombineU_I && channel.StartsWith("I"))
                    {
                        graphModel.IsY2Axis = true;
                    }

                    ArrayList values = hmLtd.ChannelData[channelKey].getValues();
                    if (values != null)
                    {
                        double[] unormPersamples = (double[])values.ToArray(typeof(double));
                        PointPair p;
                        for (int ii = 0; ii < unormPersamples.Length; ii++)
                        {
                            // X is the sample index times SampleRate, the same spacing rule as
                            // SetDataPointsAndFlagPoints.
                            double xVal = ii * hmLtd.SampleRate;

                            if (dispInPercent)
                            {
                                // For example, a 5th harmonic of 11.5 over a fundamental of 230
                                // gives 5 percent.
                                p = new PointPair(xVal, unormPersamples[ii] / uHm1Persamples[ii] * 100);
                            }
                            else
                            {
                                p = new PointPair(xVal, unormPersamples[ii]);
                            }
                            graphModel.AddPoint(p);
                        }
                        graphModel.FlaggedIndexes = hmLtd.ChannelData[channelKey].FlagIndexes;
                    }

                    graphModel.GraphName = channel + " " + hmNo;
                    if (channel.StartsWith("P") || channel.StartsWith("Q")) {
                        // Channels starting with "P" or "Q" are renamed with the letter moved to
                        // the harmonic number: "P1" at harmonic 5 becomes "U1 P5".
                        graphModel.GraphName = string.Format("U{0} {1}{2}", channel.Substring(1), channel.Substring(0, 1), hmNo);
                    }
                    graphModel.Color = dh.Color;
                }
            }
            return graphModel;
        }

        /// <summary>
        /// Input strings D001_U1_THD_MAX 
        /// </summary>
        /// <param name="tagValues"></param>
        private GraphModel getHmThdGraph(string[] tagValues, bool thdCurrent)
        {
            
            GraphModel graphModel = new GraphModel();
            LongTimeData hmLtd = null; // P voltage
            String ltdId = "";
            // Current channels load data only for the current THD chart or in combined mode;
            // voltage channels only for the voltage chart. Otherwise ltdId stays empty and no data
            // is found.
            if (tagValues[1].StartsWith("I"))
            {
                if (thdCurrent || AnalyzeControler.CombineU_I)
                {
                    ltdId = AnalyzeControler.GetLongTimeId("0013");
                }
            }
            else if (!thdCurrent)
            {
                ltdId = AnalyzeControler.GetLongTimeId("0005");
            }

            if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey(ltdId))
            {
                hmLtd = AnalyzeControler.Mpq.LongTimeDataCollection[ltdId];
            }

            // Fetch graphs raw values
            if (hmLtd != null)
            {
                // The channel is mapped with getChannelKey, so U1 and I1 both map to 0 within
                // their own data sets. An unknown channel yields an empty string and int.Parse
                // throws.
                int channelKey = int.Parse(getChannelKey(tagValues[1]));
                if (hmLtd.ChannelData.ContainsKey(channelKey))
                {
                    graphModel.StartTime = hmLtd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, hmLtd, channelKey);
                    // The colour comes from the swatch control tagged group_channel_COLOR; a
                    // missing swatch makes this line throw.
                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                    graphModel.GraphName = tagValues[1] + " " + tagValues[2];
                    // The third tag part (AVG, MAX or MIN) selects solid, dashed or dotted.
                    graphModel.DashStyle = getDashStyle(tagValues[2]);
                }
            }
            return graphModel;
        }

        private GraphModel getEnergyGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();
            graphModel.IsY2Axis = false;

            LongTimeData energiLtd = null; // U
            if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("001A"))
            {
                energiLtd = AnalyzeControler.Mpq.LongTimeDataCollection["001A"];
            }
            // Fetch graphs raw values
            if (energiLtd != null)
            {
                // Channels 0 to 3 are chosen by two tag parts: "R" in the second part adds 2 and
                // "E" in the third adds 1. "R" with "E" therefore reads channel 3.
                int channelKey = 0;
                if (tagValues[1] == "R")
                {
                    channelKey = 2;
                }

                if (tagValues[2] == "E")
                {
                    channelKey++;
                }

                if (energiLtd.ChannelData.ContainsKey(channelKey))
                {
                    graphModel.StartTime = energiLtd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, energiLtd, channelKey);

                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_" + tagValues[2] + "_COLOR"]).BackColor;
                    String activeReactive = AppTextsCalrevel.ACTIVE;
                    if (channelKey > 1)
                    {
                        // Channels 2 and 3 are named reactive and channels 1 and 3 exported, which
                        // matches the bit layout of the key above.
                        activeReactive = AppTextsCalrevel.REACTIVE;
                    }
                    String exportImport = AppTextsCalrevel.IMPORTED.ToLower();
                    if (channelKey == 1 || channelKey == 3)
                    {
                        exportImport = AppTextsCalrevel.EXPORTED.ToLower();
                    }
                    graphModel.GraphName = activeReactive + " " + exportImport;
                    graphModel.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                }
            }
            else
            {
                // Without energy data the method returns null instead of an empty model;
                // getCurrentGraph does the same.
                graphModel = null;
            }
            return graphModel;
        }

        private GraphModel getCurrentGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();
            graphModel.IsY2Axis = false;

            LongTimeData currentLtd = AnalyzeControler.GetVcLtd(Unit.CURRENT);

            // Fetch graphs raw values
            if (currentLtd != null)
            {
                // The channel and the AVG/MIN/MAX part are joined before mapping, so "I2" with
                // "MAX" becomes "I2MAX" and reads channel 5.
                int vcKey = int.Parse(getVcChannelKey(tagValues[1] + tagValues[2]));
                if (currentLtd.ChannelData.ContainsKey(vcKey))
                {
                    graphModel.StartTime = currentLtd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, currentLtd, vcKey);
                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                    graphModel.GraphName = tagValues[1] + " " + tagValues[2];
                    graphModel.DashStyle = getDashStyle(tagValues[2]);
                }
            }
            else
            {
                graphModel = null;
            }
            return graphModel;
        }

        private GraphModel getVoltageCurrentGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();
            graphModel.IsY2Axis = false;

            LongTimeData vc = null;

            if (tagValues[1].StartsWith("I"))
            {
                vc = AnalyzeControler.GetVcLtd(Unit.CURRENT);
                graphModel.IsY2Axis = true;
            }
            else
            {
                vc = AnalyzeControler.GetVcLtd(Unit.VOLTAGE);
            }

            // Fetch graphs raw values
            if (vc != null)
            {
                int vcKey = int.Parse(getVcChannelKey(tagValues[1] + tagValues[2]));
                if (vc.ChannelData.ContainsKey(vcKey))
                {
                    graphModel.StartTime = vc.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, vc, vcKey);
                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                    graphModel.GraphName = tagValues[1] + " " + tagValues[2];
                    graphModel.DashStyle = getDashStyle(tagValues[2]);
                }
            }

            return graphModel;
        }

        /// <summary>
        /// Help-method to create lists of points and detailed info about flagged points.
        /// </summary>
        /// <param name="graphModel"></param>
        /// <param name="ltd"></param>
        /// <param name="channel"></param>
        private static void SetDataPointsAndFlagPoints(GraphModel graphModel, LongTimeData ltd, int channel)
        {
            // The indexer is used without a key check, so callers confirm ContainsKey first.
            ChannelDataModel cdm = ltd.ChannelData[channel];

            ArrayList al = cdm.getValues();
            int sampleRate = ltd.SampleRate;
            double[] points = (double[])al.ToArray(typeof(double));
            for (int ii = 0; ii < points.Length; ii++)
            {
                // X is the sample index times SampleRate. The long-time drawing adds this X as
                // seconds to StartTime, so with SampleRate 600 the sample at index 3 lies 1800 s
                // after the start.
                double xval = ii * sampleRate;
                PointPair p = new PointPair(xval, points[ii]);
                graphModel.AddPoint(p);
            }
            // The flag indexes are passed through unchanged; DrawMainFlagsAndMaxMin expects them
            // ascending.
            graphModel.FlaggedIndexes = cdm.FlagIndexes;
        }

        private GraphModel getGeneralInputsGraph(string[] tagValues, int GraphIndex)
        {
            GraphModel graphModel = new GraphModel();

            LongTimeData gidLtd = null;
            if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0014"))
            {
                gidLtd = AnalyzeControler.Mpq.LongTimeDataCollection["0014"];
            }

            // Fetch graphs raw values
            if (gidLtd != null)
            {
                // "mean1" to "mean4" map to channels 0 to 3; any other value makes int.Parse
                // throw.
                int channelKey = int.Parse(getGIChannelKey(tagValues[1]));
                if (gidLtd.ChannelData.ContainsKey(channelKey))
                {
                    graphModel.StartTime = gidLtd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, gidLtd, channelKey);

                    int strlen = tagValues[1].Length;
                    // The colour swatch is keyed by the input's last digit, so "mean3" uses
                    // "GI_3_COLOR".
                    String tmpKey = tagValues[0] + "_" + tagValues[1].Substring(strlen - 1, 1) + "_COLOR";
                    graphModel.Color = ((Control)KeyControlHash[tmpKey]).BackColor;
                }
            }
            return graphModel;
        }

        private GraphModel getPowerGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();

            LongTimeData poLtd = null;
            // Tags containing COS or PF read from data set "0008" and are drawn dotted on Y2; all
            // other power tags read from "0012".
            if (tagValues[1].IndexOf("COS") != -1 || tagValues[1].IndexOf("PF") != -1)
            {
                graphModel.IsY2Axis = true;
                graphModel.DashStyle = DashStyle.Dot;

                if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0008"))
                {
                    poLtd = AnalyzeControler.Mpq.LongTimeDataCollection["0008"];
                }
            }
            else
            {
                if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0012"))
                {
                    poLtd = AnalyzeControler.Mpq.LongTimeDataCollection["0012"];
                }
            }

            // Fetch graphs raw values
            if (poLtd != null)
            {
                int channelKey = int.Parse(getPoChannelKey(tagValues[1]));
                if (poLtd.ChannelData.ContainsKey(channelKey))
                {
                    graphModel.StartTime = poLtd.StartTime;

                    ChannelDataModel cdm = poLtd.ChannelData[channelKey];
                    ArrayList al = cdm.getValues();
                    double[] points = (double[])al.ToArray(typeof(double));

                    for (int ii = 0; ii < points.Length; ii++)
                    {
                        double xval = ii * poLtd.SampleRate;
                        PointPair p;
                        if (tagValues[1].IndexOf("COS") != -1 || tagValues[1].IndexOf("PF") != -1)
                        {
                            p = new PointPair(xval, points[ii]);
                        }
                        else
                        {
                            // Power values are divided by 1000 to match the k-prefixed axis label,
                            // so 12500 is drawn as 12.5.
                            p = new PointPair(xval, points[ii] / 1000);
                        }
                        graphModel.AddPoint(p);
                    }
                    graphModel.FlaggedIndexes = cdm.FlagIndexes;
                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                    graphModel.GraphName = tagValues[1];
                }
            }
            return graphModel;
        }

        private GraphModel getUnbalanceGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();

            LongTimeData ltd = null;

            // The percentage channel falls back to data set "0006" when "0007" is absent; the
            // sequence components need "0007" and go on Y2.
            if (tagValues[1].Equals("PERC"))
            {
                if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0007"))
                {
                     ltd = AnalyzeControler.Mpq.LongTimeDataCollection["0007"];
                }
                else if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0006"))
                {
                    ltd = AnalyzeControler.Mpq.LongTimeDataCollection["0006"];
                }
                graphModel.IsY2Axis = false;
            }
            else
            {
                
                if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0007"))
                {
                    ltd = AnalyzeControler.Mpq.LongTimeDataCollection["0007"];
                }
                graphModel.IsY2Axis = true;
            }

            // Fetch graphs raw values
            if (ltd != null)
            {
                int key = int.Parse(getUbChannelKey(tagValues[1]));
                if (ltd.ChannelData.ContainsKey(key))
                {
                    graphModel.StartTime = ltd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, ltd, key);
                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                    // The tag words are turned into symbols in the name, so "NEG" gives "UB -" and
                    // "PERC" gives "UB %".
                    graphModel.GraphName = tagValues[0] + " " + tagValues[1].Replace("PERC", "%").Replace("POS", "+").Replace("NEG", "-").Replace("ZERO", "0");
                }
            }
            return graphModel;
        }

        private GraphModel getFlickerGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();

            LongTimeData ltd = null;
            string ltdId = "";
            // PST and the fallback case use ids resolved through GetLongTimeId; PSTX and IFL use
            // fixed ids.
            if (tagValues[2] == "PST")
            {
                ltdId = AnalyzeControler.GetLongTimeId("0009");
            }
            else if (tagValues[2] == "PSTX")
            {
                ltdId = "0018";
            }
            else if (tagValues[2] == "IFL")
            {
                ltdId = "0019";
            }
            else
            {
                ltdId = AnalyzeControler.GetLongTimeId("000A");
            }

            if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey(ltdId))
            {
                ltd = AnalyzeControler.Mpq.LongTimeDataCollection[ltdId];
            }

            // Fetch graphs raw values
            if (ltd != null)
            {
                int channelKey = int.Parse(getChannelKey(tagValues[1]));
                if (ltd.ChannelData.ContainsKey(channelKey))
                {
                    graphModel.StartTime = ltd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, ltd, channelKey);
                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_" + tagValues[2] + "_COLOR"]).BackColor;
                    graphModel.GraphName = tagValues[1] + " " + tagValues[2];
                }
            }

            return graphModel;
        }

        private GraphModel getFrequencyGraph(string[] tagValues)
        {
            GraphModel graphModel = new GraphModel();

            LongTimeData ltd = null;
            if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("0003"))
            {
                ltd = AnalyzeControler.Mpq.LongTimeDataCollection["0003"];
            }

            // Fetch graphs raw values
            if (ltd != null)
            {
                int channelKey = int.Parse(getChannelKey(tagValues[1]));
                if (ltd.ChannelData.ContainsKey(channelKey))
                {
                    graphModel.StartTime = ltd.StartTime;
                    SetDataPointsAndFlagPoints(graphModel, ltd, channelKey);
                    // A missing swatch is caught: the graph is drawn black, and the name stays
                    // unset because the exception comes before it is assigned.
                    try {
                        graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                        graphModel.GraphName = AppTextsCalrevel.FREQUENCY; 
                    }
                    catch 
                    {
                        graphModel.Color = Color.Black;
                    }
                    

                }
            }
            return graphModel;
        }

        /// <summary>
        /// Uses the keyControlPair (Selected from the GUI)
        /// to create a "DrawModel" that contains the charts of the given event.
        /// </summary>
        /// <returns></returns>
        private DrawModel CreateDrawModel(Event ev)
        {
            // Event charts use seconds relative to the trigger on the X axis. Graph models are
            // created fresh after each use, so settings such as IsY2Axis do not carry over to the
            // next graph.
            DrawModel drawModel = new DrawModel();
            try
            {
                ChartModel eventChart = null;
                ChartModel eventChartCurrent = null;
                ChartModel eventChartCurve = null;
                ChartModel eventChartCurveCurrent = null;

                ChartModel digitalInputs = new ChartModel();
                GraphModel graphModel = new GraphModel();

                AnalyzeControler analyzeControler = new AnalyzeControler();

                ArrayList al = FormUtils.FindSelected(KeyControlHash); // Sorts the ArrayList in the correct order with the ControlTagComparer
                al.Sort(new ControlTagComparer());

                graphModel.IsY2Axis = false;
                // Event type "036" builds one chart per ticked domain, with separate voltage and
                // current dictionaries; all other types use the RMS and WAVE recordings and the
                // digital inputs.
                if (ev.EventType == "036")
                {
                    #region domains
                    List<string> activeDomains = new List<string>();
                    // Each of four event checkboxes adds one domain name: EA_RMS, EA_CURVE,
                    // EA_DIGIT and EA_AC1HZ map to "DC 5 Hz", "DC 1 Hz", "AC 5 Hz" and "AC 1 Hz"
                    // respectively.
                    if (((CheckBox)KeyControlHash["EA_RMS"]).Checked) activeDomains.Add("DC 5 Hz");
                    if (((CheckBox)KeyControlHash["EA_CURVE"]).Checked) activeDomains.Add("DC 1 Hz");
                    if (((CheckBox)KeyControlHash["EA_DIGIT"]).Checked) activeDomains.Add("AC 5 Hz");
                    if (((CheckBox)KeyControlHash["EA_AC1HZ"]).Checked) activeDomains.Add("AC 1 Hz");

                    Dictionary<string, ChartModel> voltageCurrentChartModelDictionary = new Dictionary<string, ChartModel>();
                    Dictionary<string, ChartModel> currentChartModelDictionary = new Dictionary<string, ChartModel>();

                    foreach (object obj in al)
                    {
                        CheckBox box = obj as CheckBox;
                        String tag = (String)box.Tag;
                        String[] tagValues = tag.Split('_');

                        if (tagValues.Length > 1 && tagValues[0] == "EA")
                        {
                            String channel = tagValues[1];
                            foreach (string type in activeDomains)
                            {
                                // A channel with no values in a domain adds nothing, and no chart
                                // is made for that domain from it.
                                ArrayList al1 = analyzeControler.GetChannelValues(ev, channel, type);
                                if (al1 != null)
                                {
                                    ChartModel chartModel;
                                    if (AnalyzeControler.CombineU_I || tagValues[1].StartsWith("U"))
                                    {
                                        if (!voltageCurrentChartModelDictionary.ContainsKey(type))
                                        {
                                            voltageCurrentChartModelDictionary.Add(type, new ChartModel());
                                        }
                                        chartModel = voltageCurrentChartModelDictionary[type];
                                    }
                                    else
                                    {
                                        if (!currentChartModelDictionary.ContainsKey(type))
                                        {
                                            currentChartModelDictionary.Add(type, new ChartModel());
                                        }
                                        chartModel = currentChartModelDictionary[type];
                                    }
                                    if (tagValues[1].StartsWith("I") && AnalyzeControler.CombineU_I)
                                    {
                                        graphModel.IsY2Axis = true;
                                    }
                                    int sampleRate = analyzeControler.GetSampleRate(ev, type);
                                    float sampleTime = 1f / sampleRate;
                                    int preTrig = analyzeControler.GetPreTrig(ev, type);
                                    float preTrigger = preTrig / 1000f;
                                    double[] points = (double[])al1.ToArray(typeof(double));
                                    for (int ii = 0; ii < points.Length; ii++)
                                    {
                                        // X is the sample time minus the pre-trigger time, with
                                        // the pre-trigger divided by 1000, so it is read as
                                        // milliseconds. At 1000 samples per second and a
                                        // pre-trigger of 100, sample 0 lies at -0.1 s and sample
                                        // 100 at 0.
                                        System.Drawing.PointF p = new System.Drawing.PointF(ii * sampleTime - preTrigger, (float)points[ii]);
                                        graphModel.AddPoint(p);
                                    }
                                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                                    graphModel.GraphName = tagValues[1];
                                    chartModel.AddGraph(graphModel);
                                    graphModel = new GraphModel();
                                }
                            }
                        }
                    }

                    foreach (string type in voltageCurrentChartModelDictionary.Keys)
                    {
                        // The voltage charts are added before the current charts, each in
                        // dictionary key order.
                        drawModel.AddDrawObject(SetEventChartModel(ev, voltageCurrentChartModelDictionary[type], type, false));
                    }
                    foreach (string type in currentChartModelDictionary.Keys)
                    {
                        drawModel.AddDrawObject(SetEventChartModel(ev, currentChartModelDictionary[type], type, true));
                    }
                    #endregion
                }
                else
                {
                    foreach (object obj in al)
                    {

                        #region LogEvents
                        #region RMS + Curve
                        CheckBox box = obj as CheckBox;
                        String tag = (String)box.Tag;
                        String[] tagValues = tag.Split('_');

                        if (tagValues[0] == "EA")
                        {
                            String channel = tagValues[1];
                            // The RMS graphs of voltage, or of all channels in combined mode, go
                            // into one chart; current RMS graphs otherwise go into a separate
                            // chart.
                            if (((CheckBox)KeyControlHash["EA_RMS"]).Checked)
                            {
                                ArrayList al1 = analyzeControler.GetChannelValues(ev, channel, "RMS");


                                if (al1 != null)
                                {
                                    ChartModel chartModel;
                                    if (AnalyzeControler.CombineU_I || tagValues[1].StartsWith("U"))
                                    {
                                        if (eventChart == null)
                                        {
                                            eventChart = new ChartModel();
                                        }
                                        chartModel = eventChart;
                                    }
                                    else
                                    {
                                        if (eventChartCurrent == null)
                                        {
                                            eventChartCurrent = new ChartModel();
                                        }
                                        chartModel = eventChartCurrent;
                                    }

                                    if (tagValues[1].StartsWith("I") && AnalyzeControler.CombineU_I)
                                    {
                                        graphModel.IsY2Axis = true;
                                    }
                                    int sampleRate = analyzeControler.GetSampleRate(ev, "RMS");
                                    float sampleTime = 1f / sampleRate;
                                    int preTrig = analyzeControler.GetPreTrig(ev, "RMS");
                                    float preTrigger = preTrig / 1000f;
                                    double[] points = (double[])al1.ToArray(typeof(double));
                                    for (int ii = 0; ii < points.Length; ii++)
                                    {
                                        System.Drawing.PointF p = new System.Drawing.PointF(ii * sampleTime - preTrigger, (float)points[ii]);
                                        graphModel.AddPoint(p);
                                    }

                                    graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                                    graphModel.GraphName = tagValues[1];
                                    chartModel.AddGraph(graphModel);
                                    graphModel = new GraphModel();
                                }
                            }
                            // The waveform curves go into their own chart pair, in the same
                            // voltage/current split as RMS.
                            if (((CheckBox)KeyControlHash["EA_CURVE"]).Checked)
                            {

                                short eventtype = Convert.ToInt16(ev.EventType, 16);

                                if (tagValues[1].StartsWith("I") && AnalyzeControler.CombineU_I)
                                {
                                    graphModel.IsY2Axis = true;
                                }
                                ArrayList al1 = analyzeControler.GetChannelValues(ev, channel, "WAVE");
                                if (al1 != null)
                                {
                                    ChartModel chartModel;
                                    if (AnalyzeControler.CombineU_I || tagValues[1].StartsWith("U"))
                                    {
                                        if (eventChartCurve == null)
                                        {
                                            eventChartCurve = new ChartModel();
                                        }
                                        chartModel = eventChartCurve;
                                    }
                                    else
                                    {
                                        if (eventChartCurveCurrent == null)
                                        {
                                            eventChartCurveCurrent = new ChartModel();
                                        }
                                        chartModel = eventChartCurveCurrent;
                                    }

                                    //multiple inläsning i samma event för att skapa max och min phasor vid swell och dips
                                    RecordDataModel rdm = analyzeControler.GetRDM(ev, "WAVE");
                                    // For data type "0D", the min and max channels belonging to
                                    // voltage channels 0, 1 and 2 (U1, U2 and U3) are drawn as
                                    // well: 0 uses 8/9, 1 uses 10/11 and 2 uses 12/13. They appear
                                    // dotted and dashed around the solid main curve.
                                    String eaChannelKey = getEaChannelKey(channel);
                                    if (rdm != null && rdm.DataType.ToUpper().Equals("0D"))
                                    {
                                        if (eaChannelKey.Equals("0") || eaChannelKey.Equals("1") || eaChannelKey.Equals("2"))
                                        {
                                            String minChannel = "";
                                            String maxChannel = "";
                                            switch (eaChannelKey)
                                            {
                                                case "0":
                                                    minChannel = "8";
                                                    maxChannel = "9";
                                                    break;
                                                case "1":
                                                    minChannel = "10";
                                                    maxChannel = "11";
                                                    break;
                                                case "2":
                                                    minChannel = "12";
                                                    maxChannel = "13";
                                                    break;
                                            }

                                            // A min or max channel with no values is skipped by
                                            // AddGraphToChart, but the main curve is still added.
                                            ArrayList al1Min = analyzeControler.GetChannelValues(ev, minChannel, "WAVE");
                                            ArrayList al1Max = analyzeControler.GetChannelValues(ev, maxChannel, "WAVE");

                                            AddGraphToChart(ev, chartModel, graphModel, analyzeControler, tagValues, al1Min, DashStyle.Dot);
                                            graphModel = new GraphModel();
                                            AddGraphToChart(ev, chartModel, graphModel, analyzeControler, tagValues, al1Max, DashStyle.Dash);
                                            graphModel = new GraphModel();
                                        }
                                    }
                                    // The solid main curve is added after any min and max curves,
                                    // so in the chart it follows them.
                                    AddGraphToChart(ev, chartModel, graphModel, analyzeControler, tagValues, al1, DashStyle.Solid);
                                    graphModel = new GraphModel();
                                }
                            }
                        }
                        #endregion
                        #endregion
                    }
                    #region Digital Inputs
                    ArrayList digits1 = null;
                    ArrayList digits2 = null;
                    ArrayList digits3 = null;
                    ArrayList digits4 = null;
                    // All four inputs are read with the DIG sample rate and pre-trigger.
                    if (((CheckBox)KeyControlHash["EA_DIGIT"]).Checked)
                    {
                        digits1 = analyzeControler.GetChannelValues(ev, "0", "DIG");
                        digits2 = analyzeControler.GetChannelValues(ev, "1", "DIG");
                        digits3 = analyzeControler.GetChannelValues(ev, "2", "DIG");
                        digits4 = analyzeControler.GetChannelValues(ev, "3", "DIG");
                        graphModel = new GraphModel();

                        int sampleRateDigits = analyzeControler.GetSampleRate(ev, "DIG");
                        float sampleTimeDigits = 1f / sampleRateDigits;
                        int preTrigDigits = analyzeControler.GetPreTrig(ev, "DIG");
                        float preTriggerDigits = preTrigDigits / 1000f;
                        if (digits1 != null)
                        {
                            graphModel = new GraphModel();
                            double[] points1 = (double[])digits1.ToArray(typeof(double));
                            for (int ii = 0; ii < points1.Length; ii++)
                            {
                                // Input 1 is drawn at its raw 0/1 level; inputs 2, 3 and 4 are
                                // shifted up by 1.5, 3 and 4.5, so the four traces stack without
                                // overlapping.
                                System.Drawing.PointF p = new System.Drawing.PointF(ii * sampleTimeDigits - preTriggerDigits, (float)points1[ii]);
                                graphModel.AddPoint(p);
                            }
                            graphModel.GraphName = AppTextsCalrevel.INPUT + " 1";
                            graphModel.Color = Color.Red;
                            digitalInputs.AddGraph(graphModel);
                        }
                        if (digits2 != null)
                        {
                            graphModel = new GraphModel();
                            double[] points2 = (double[])digits2.ToArray(typeof(double));
                            for (int ii = 0; ii < points2.Length; ii++)
                            {
                                System.Drawing.PointF p = new System.Drawing.PointF(ii * sampleTimeDigits - preTriggerDigits, (float)(points2[ii] + 1.5d));
                                graphModel.AddPoint(p);
                            }
                            graphModel.GraphName = AppTextsCalrevel.INPUT + " 2";
                            graphModel.Color = Color.Green;
                            digitalInputs.AddGraph(graphModel);
                        }
                        if (digits3 != null)
                        {
                            graphModel = new GraphModel();
                            double[] points3 = (double[])digits3.ToArray(typeof(double));
                            for (int ii = 0; ii < points3.Length; ii++)
                            {
                                System.Drawing.PointF p = new System.Drawing.PointF(ii * sampleTimeDigits - preTriggerDigits, (float)(points3[ii] + 3d));
                                graphModel.AddPoint(p);
                            }
                            graphModel.GraphName = AppTextsCalrevel.INPUT + " 3";
                            graphModel.Color = Color.Blue;
                            digitalInputs.AddGraph(graphModel);
                        }
                        if (digits4 != null)
                        {
                            graphModel = new GraphModel();
                            double[] points4 = (double[])digits4.ToArray(typeof(double));
                            for (int ii = 0; ii < points4.Length; ii++)
                            {
                                System.Drawing.PointF p = new System.Drawing.PointF(ii * sampleTimeDigits - preTriggerDigits, (float)(points4[ii] + 4.5d));
                                graphModel.AddPoint(p);
                            }
                            graphModel.GraphName = AppTextsCalrevel.INPUT + " 4";
                            graphModel.Color = Color.DarkMagenta;
                            digitalInputs.AddGraph(graphModel);
                        }
                        // The digital chart has no Y label and uses its own time label.
                        digitalInputs.Y1AxisLabel = "";
                        digitalInputs.XAxisLabel = AppTexts.GetText("10806", "Time (s)");
                        digitalInputs.ChartName = "Digital inputs";
                        digitalInputs.Type = ChartModel.ChartType.DIGITAL_INPUTS;
                    }
                    #endregion
                    #region Event Charts
                    if (eventChart != null)
                    {
                        // Event charts are added in the order voltage RMS, current RMS, voltage
                        // waveform, current waveform.
                        drawModel.AddDrawObject(SetEventChartModel(ev, eventChart, "RMS", false));
                    }
                    if (eventChartCurrent != null)
                    {
                        drawModel.AddDrawObject(SetEventChartModel(ev, eventChartCurrent, "RMS", true));
                    }
                    if (eventChartCurve != null)
                    {
                        drawModel.AddDrawObject(SetEventChartModel(ev, eventChartCurve, AppTextsCalrevel.WAVEFORM.ToLower(), false));
                    }
                    if (eventChartCurveCurrent != null)
                    {
                        drawModel.AddDrawObject(SetEventChartModel(ev, eventChartCurveCurrent, AppTextsCalrevel.WAVEFORM.ToLower(), true));
                    }
                    #endregion
                    digitalInputs.ChartedEvent = ev;
                    // The digital-input chart is added only when input 1 returned values; inputs 2
                    // to 4 alone do not make it appear.
                    if (digits1 != null) drawModel.AddDrawObject(digitalInputs);
                }
            }
            catch
            {
                throw;
            }
            return drawModel;
        }

        public static ChartModel SetEventChartModel(Event ev, ChartModel chartModel, string rmsOrCurve, bool current)
        {
            // Y1 is labelled current or voltage; Y2 is always labelled current, for combined
            // charts whose current graphs use Y2.
            chartModel.Y1AxisLabel = current ? AppTextsCalrevel.CURRENT + " (A)" : AppTextsCalrevel.VOLTAGE + " (V)";
            chartModel.Y2AxisLabel = AppTextsCalrevel.CURRENT + " (A)";
            chartModel.XAxisLabel = AppTextsCalrevel.TIME + " (s)";
            chartModel.Type = ChartModel.ChartType.EVENT;
            // The title is built from the resource string "EVENT_" plus the event type, then ",
            // current" if needed, the domain in brackets, and the event time.
            chartModel.ChartName = AppTextsCalrevel.ResourceManager.GetString("EVENT_" + ev.EventType);
            if (current)
            {
                chartModel.ChartName = chartModel.ChartName + ", " + AppTextsCalrevel.CURRENT.ToLower();
            }
            chartModel.ChartName = chartModel.ChartName + " (" + rmsOrCurve + ")";
            chartModel.ChartName = chartModel.ChartName + " " + Parser.DateTimeToString(ev.Time);
            chartModel.ChartedEvent = ev;
            return chartModel;
        }

        /// <summary>
        /// kept for activeX compatibility
        /// </summary>
        /// <param name="chartTitle"></param>
        /// <param name="xLabel"></param>
        /// <param name="yLabel"></param>
        /// <param name="y2Label"></param>
        /// <returns></returns>
        public static ChartModel CreateChartModelDummy(string chartTitle, string xLabel, string yLabel, string y2Label)
        {
            // Sets only the name and the three axis labels; Type and graphs stay at the ChartModel
            // defaults.
            ChartModel chartModel = new ChartModel();
            chartModel.ChartName = chartTitle;
            chartModel.Y1AxisLabel = yLabel;
            chartModel.Y2AxisLabel = y2Label;
            chartModel.XAxisLabel = xLabel;
            return chartModel;
        }


        public void AddGraphToChart(Event ev, ChartModel chartModel, GraphModel graphModel, AnalyzeControler analyzeControler, string[] tagValues, ArrayList al, DashStyle dashStyle)
        {
            if (al != null)
            {
                // The WAVE sample rate and pre-trigger are always used here, so this method fits
                // only waveform channel data.
                int sampleRate = analyzeControler.GetSampleRate(ev, "WAVE");
                float sampleTime = 1f / sampleRate;
                int preTrig = analyzeControler.GetPreTrig(ev, "WAVE");
                float preTrigger = preTrig / 1000f, xVal;
                double[] points = (double[])al.ToArray(typeof(double));
                for (int ii = 0; ii < points.Length; ii++)
                {
                    xVal = ii * sampleTime - preTrigger;
                    System.Drawing.PointF p = new System.Drawing.PointF(xVal, (float)points[ii]);
                    graphModel.AddPoint(p);
                }

                graphModel.Color = ((Control)KeyControlHash[tagValues[0] + "_" + tagValues[1] + "_COLOR"]).BackColor;
                graphModel.DashStyle = dashStyle;
                String namen = tagValues[1];
                // The dash style also sets the name suffix: dashed graphs are named as maximum and
                // dotted ones as minimum, which matches getDashStyle.
                if (dashStyle == DashStyle.Dash)
                {
                    namen = namen + " " + AppTextsCalrevel.MAX_SHORT_MAXIMUM;
                }
                else if (dashStyle == DashStyle.Dot)
                {
                    namen = namen + " " + AppTextsCalrevel.MIN_SHORT_MINIMUM;
                }
                graphModel.GraphName = namen;
                chartModel.AddGraph(graphModel);
            }
        }

        public void unselectAll()
        {
            IDictionaryEnumerator ide = null;
            Type type = null;
            string tag;
            try
            {
                
                // Only controls whose runtime type name is exactly "CheckBox" are touched; a
                // subclass of CheckBox would not match.
                ide = KeyControlHash.GetEnumerator();
                while (ide.MoveNext())
                {
                    Control control = (Control)KeyControlHash[ide.Key];
                    type = control.GetType();
                    String typeName = type.Name;
                    switch (typeName)
                    {
                        case "CheckBox":
                            CheckBox cbox = (CheckBox)control;
                            if (cbox.Tag != null)
                            {
                                tag = (String)cbox.Tag;
                                // Checkboxes whose tag starts with "EL", "EA" or "SHOW" keep their
                                // state; all other tagged checkboxes are cleared.
                                if (!tag.StartsWith("EL") && !tag.StartsWith("EA") && !tag.StartsWith("SHOW")) //bevara ev.switchval
                                {
                                    cbox.Checked = false;
                                }
                            }
                            break;
                    }
                }

                // The harmonics selections kept outside the checkbox table are reset as well.
                AnalysisHarmonicsModel.GetInstance().ResetAll();
            }
            catch (Exception e)
            {
                // Any failure is rethrown wrapped, with the original exception as the inner
                // exception.
                throw new Exception("Unable to unselectAll", e);
            }
        }

        public void unselectAllLogEvents()
        {
            toggleLogEvents(false);
        }

        public void selectAllLogEvents()
        {
            toggleLogEvents(true);
        }

        private void toggleLogEvents(bool isChecked)
        {
            IDictionaryEnumerator ide = null;
            Type type = null;
            string tag;
            try
            {

                ide = KeyControlHash.GetEnumerator();
                while (ide.MoveNext())
                {
                    Control control = (Control)KeyControlHash[ide.Key];
                    type = control.GetType();
                    String typeName = type.Name;
                    switch (typeName)
                    {
                        case "CheckBox":
                            CheckBox cbox = (CheckBox)control;
                            if (cbox.Tag != null)
                            {
                                tag = (String)cbox.Tag;
                                if (tag.StartsWith("EL")) //ev bevarar switchval
                                {
                                    // Only checkboxes tagged with the "EL" prefix are set, to the
                                    // given state.
                                    cbox.Checked = isChecked;
                                }
                            }
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                throw new Exception("Unable to unselectAll", e);
            }
        }

        private String getEaChannelKey(String channelStr)
        {
            String channel = "";
            // Event channels use one numbering: U1–U4 give 0–3 and I1–I4 give 4–7. Anything else
            // gives an empty string.
            switch (channelStr)
            {
                case "U1":
                    channel = "0";
                    break;
                case "U2":
                    channel = "1";
                    break;
                case "U3":
                    channel = "2";
                    break;
                case "U4":
                    channel = "3";
                    break;
                case "I1":
                    channel = "4";
                    break;
                case "I2":
                    channel = "5";
                    break;
                case "I3":
                    channel = "6";
                    break;
                case "I4":
                    channel = "7";
                    break;
            }
            return channel;
        }

        private String getChannelKey(String channelStr)
        {
            String channel = "";
            // Unlike getEaChannelKey, voltage and current share 0–3, because each reads from its
            // own data set. An unknown name gives "", and int.Parse then throws in the callers.
            switch (channelStr)
            {
                case "U1":
                    channel = "0";
                    break;
                case "U2":
                    channel = "1";
                    break;
                case "U3":
                    channel = "2";
                    break;
                case "U4":
                    channel = "3";
                    break;
                case "I1":
                    channel = "0";
                    break;
                case "I2":
                    channel = "1";
                    break;
                case "I3":
                    channel = "2";
                    break;
                case "I4":
                    channel = "3";
                    break;
            }
            return channel;
        }

        private String getVcChannelKey(String channelStr)
        {
            String channel = "";
            switch (channelStr)
            {
                case "U1AVG":
                    channel = "0";
                    break;
                case "U1MIN":
                    channel = "1";
                    break;
                case "U1MAX":
                    channel = "2";
                    break;
                case "U2AVG":
                    channel = "3";
                    break;
                case "U2MIN":
                    channel = "4";
                    break;
                case "U2MAX":
                    channel = "5";
                    break;
                case "U3AVG":
                    channel = "6";
                    break;
                case "U3MIN":
                    channel = "7";
                    break;
                case "U3MAX":
                    channel = "8";
                    break;
                case "U4AVG":
                    channel = "9";
                    break;
                case "U4MIN":
                    channel = "10";
                    break;
                case "U4MAX":
                    channel = "11";
                    break;
                case "I1AVG":
                    channel = "0";
                    break;
                case "I1MIN":
                    channel = "1";
                    break;
                case "I1MAX":
                    channel = "2";
                    break;
                case "I2AVG":
                    channel = "3";
                    break;
                case "I2MIN":
                    channel = "4";
                    break;
                case "I2MAX":
                    channel = "5";
                    break;
                case "I3AVG":
                    channel = "6";
                    break;
                case "I3MIN":
                    channel = "7";
                    break;
                case "I3MAX":
                    channel = "8";
                    break;
                case "I4AVG":
                    channel = "9";
                    break;
                case "I4MIN":
                    channel = "10";
                    break;
                case "I4MAX":
                    channel = "11";
                    break;
            }
            return channel;
        }

        private String getPoChannelKey(String channelStr)
        {
            String channel = "";
            // P, Q and S take three channels per phase, with totals at 9–11; PF and COS pairs take
            // 0–7 in the other power data set, so their numbers overlap.
            switch (channelStr)
            {
                case "P1":
                    channel = "0";
                    break;
                case "Q1":
                    channel = "1";
                    break;
                case "S1":
                    channel = "2";
                    break;
                case "P2":
                    channel = "3";
                    break;
                case "Q2":
                    channel = "4";
                    break;
                case "S2":
                    channel = "5";
                    break;
                case "P3":
                    channel = "6";
                    break;
                case "Q3":
                    channel = "7";
                    break;
                case "S3":
                    channel = "8";
                    break;
                case "PT":
                    channel = "9";
                    break;
                case "QT":
                    channel = "10";
                    break;
                case "ST":
                    channel = "11";
                    break;
                case "PF1":
                    channel = "0";
                    break;
                case "COS1":
                    channel = "1";
                    break;
                case "PF2":
                    channel = "2";
                    break;
                case "COS2":
                    channel = "3";
                    break;
                case "PF3":
                    channel = "4";
                    break;
                case "COS3":
                    channel = "5";
                    break;
                case "PFT":
                    channel = "6";
                    break;
                case "COST":
                    channel = "7";
                    break;
            }
            return channel;
        }

        private String getGIChannelKey(String channelStr)
        {
            string channel = "";
            // Only "mean1" to "mean4" are known; anything else gives an empty string.
            switch (channelStr)
            {
                case "mean1":
                    channel = "0";
                    break;
                case "mean2":
                    channel = "1";
                    break;
                case "mean3":
                    channel = "2";
                    break;
                case "mean4":
                    channel = "3";
                    break;
            }

            return channel;
        }

        private String getUbChannelKey(String channelStr)
        {
            string channel = "";
            // PERC, POS, NEG and ZERO give 0 to 3.
            switch (channelStr)
            {
                case "PERC":
                    channel = "0";
                    break;
                case "POS":
                    channel = "1";
                    break;
                case "NEG":
                    channel = "2";
                    break;
                case "ZERO":
                    channel = "3";
                    break;
            }

            return channel;
        }

        private DashStyle getDashStyle(String key)
        {
            DashStyle dashStyle = DashStyle.Solid;
            // Unknown keys fall back to solid, the same as AVG.
            switch (key)
            {
                case "AVG":
                    dashStyle = DashStyle.Solid;
                    break;
                case "MAX":
                    dashStyle = DashStyle.Dash;
                    break;
                case "MIN":
                    dashStyle = DashStyle.Dot;
                    break;
            }
            return dashStyle;
        }

        internal void SetZoom(ZoomState newState)
        {
            // Same effect as the ZoomState setter; the stored state is applied on the next redraw.
            this.zoomState = newState;
        }
        private static string GetGIUnit(LongTimeData.LtdType type)
        {
            // Gives the configuration key that holds a general input's unit; any type other than
            // the four inputs gives the sentinel "fel nyckel", which CreateDrawModel checks before
            // the lookup.
            switch (type)
            {
                case LongTimeData.LtdType.GENERAL_INPUT_1:
                    return "AX";
                case LongTimeData.LtdType.GENERAL_INPUT_2:
                    return "AY";
                case LongTimeData.LtdType.GENERAL_INPUT_3:
                    return "AZ";
                case LongTimeData.LtdType.GENERAL_INPUT_4:
                    return "A[";
                default:
                    return "fel nyckel";
            }
        }
        private static string GetGITitle(LongTimeData.LtdType type)
        {
            // Gives the configuration key that holds a general input's title, with the same "fel
            // nyckel" sentinel for other types.
            switch (type)
            {
                case LongTimeData.LtdType.GENERAL_INPUT_1:
                    return "AT";
                case LongTimeData.LtdType.GENERAL_INPUT_2:
                    return "AU";
                case LongTimeData.LtdType.GENERAL_INPUT_3:
                    return "AV";
                case LongTimeData.LtdType.GENERAL_INPUT_4:
                    return "AW";
                default:
                    return "fel nyckel";
            }
        }
    }
}
