/*
 * Shows THD curves for the voltage channels in the upper chart, and bars for the selected
 * individual harmonics in the lower chart at the sample the slider picks. UpdateGraphs copies the
 * THD curves aligned to the individual-harmonics record, sets the slider range and loads each
 * harmonic's sample data through GetIndHarmonicsData. Each slider move calls UpdateSlider, which
 * rebuilds the bar pane for that sample index and labels the THD curves at the same index through
 * ShowValueInThdGraph. GetInstance_U hands out one shared form that is hidden rather than closed.
 * Clear resets it before new data is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TeldaVo.Model;
using ZedGraph;
using System.Drawing;
using ZalraNo;
using ZalraNo.Model.Event;
using System.ComponentModel;
using ZalraNo.Parsing;
using TeldaVo.Utils;
using TeldaVo.Properties;

namespace TeldaVo
{
    public class HarmonicsWithSlider:Form
    {
        /// <summary>
        /// This is the fixed Y-axis maximum applied to the bar pane on every rebuild; it changes
        /// only through SetBarMax and is 0 until that is called.
        /// </summary>
        private double yMaxValueBars;

        /// <summary>
        /// Holds the aligned THD curves, one per channel whose name starts with "U". The slider
        /// value indexes their Points, and the first curve's point count sets the slider maximum.
        /// </summary>
        private List<GraphModel> thdGraphModels = new List<GraphModel>();

        /// <summary>
        /// Holds the harmonics whose Data was found in ltd; each Data array is indexed by the
        /// slider value.
        /// </summary>
        private List<DisplayedHarmonic> harmsToShow = new List<DisplayedHarmonic>();

        /// <summary>
        /// The shared instance is created on first use and kept alive because OnClosing only hides
        /// the form.
        /// </summary>
        private static HarmonicsWithSlider instanceU;

        /// <summary>
        /// Holds the individual-harmonics record read by the last UpdateGraphs; it is also passed
        /// to PercentageOfFundamental when bars are shown as a percentage.
        /// </summary>
        private ZalraNo.Model.Event.LongTimeData ltd;

        private System.ComponentModel.IContainer components = null;
        private SplitContainer splitContainer1;
        private TrackBar slider;
        private ZedGraphControl zedCurve;
        private Panel panel1;
        private ZedGraphControl zedBars;
        private Panel panel2;

        public HarmonicsWithSlider()
        {
            InitializeComponent();
            this.Text = AppTexts_TeldaVo.IND_HARM_OVER_TIME;

            this.Icon = Properties.Resources.Calrevel;
            // Both mode checks run in order, so when both modes are set the icon ends up null.
            if (FormUtils.CAMode)
                this.Icon = Properties.Resources.CAIxralin;
            if (FormUtils.BELRANIXMode)
                this.Icon = null;

            slider.ValueChanged += new EventHandler(slider_ValueChanged);
            zedBars.IsShowPointValues = true;
        }

        void slider_ValueChanged(object sender, EventArgs e)
        {
            UpdateSlider();
        }


        /// <summary>
        /// Rebuilds the bar pane from scratch and does nothing while there are no THD curves.
        /// Exceptions are swallowed, so a failure after PaneList.Clear leaves the bar chart empty
        /// or partly built.
        /// </summary>
        public void UpdateSlider()
        {
            try
            {
                if (thdGraphModels.Count > 0)
                {
                    zedBars.MasterPane.PaneList.Clear();

                    GraphPane pane = new GraphPane();

                    AnalyzeFormHelper.SetMasterPaneLook(zedBars.MasterPane);

                    List<string> labels = new List<string>();

                    pane.XAxis.Type = AxisType.Text;
                    pane.Legend.IsVisible = false;

                    pane.Title.Text = AppTextsCalrevel.INDIVIDUAL_HARMONICS;

                    List<int> harmNumbers = new List<int>();
                    List<string> channels = new List<string>();
                    Dictionary<string, PointPairList> points = new Dictionary<string,PointPairList>();
                    Dictionary<string, List<Color>> colors = new Dictionary<string,List<Color>>();
                    Dictionary<int, List<DisplayedHarmonic>> harmsByNum = new Dictionary<int,List<DisplayedHarmonic>>();
                    // Groups the harmonics by harmonic number. It also creates one point list and
                    // one colour list per distinct channel; these lists are filled in x order
                    // below.
                    foreach (DisplayedHarmonic hfc in harmsToShow)
                    {
                        if(!harmNumbers.Contains(hfc.HarmNo))
                            harmNumbers.Add(hfc.HarmNo);
                        if (!harmsByNum.ContainsKey(hfc.HarmNo))
                            harmsByNum.Add(hfc.HarmNo, new List<DisplayedHarmonic>());
                        harmsByNum[hfc.HarmNo].Add(hfc);

                        if (!channels.Contains(hfc.Channel))
                        {
                            channels.Add(hfc.Channel);

                            points.Add(hfc.Channel, new PointPairList());
                            colors.Add(hfc.Channel, new List<Color>());
                        }
                    }
                    harmNumbers.Sort();
                    channels.Sort();
                    foreach (int i in harmNumbers)
                    {
                        // The label names the channels that show this harmonic: harmonic 5 on U1
                        // and U2 gives "5 (U1, U2)". Every group holds at least one entry, so the
                        // trailing ", " always exists to be removed.
                        string label = i.ToString()+" (";
                        foreach (DisplayedHarmonic hfc in harmsByNum[i])
                        {
                            label += hfc.Channel + ", ";
                        }
                        label = label.Remove(label.Length - 2);
                        label += ")";
                        labels.Add(label);
                    }
                    // Each harmonic number gets one shared x slot numbered from 0, and every
                    // channel's bar for that harmonic sits in that slot.
                    double pointIndex = 0;
                    foreach (int i in harmNumbers)
                    {
                        foreach (DisplayedHarmonic hfc in harmsByNum[i])
                        {
                            // The raw value is the harmonic's sample at the slider index; in
                            // percentage mode it is recomputed from ltd for the same channel,
                            // harmonic and index.
                            double value = (double)hfc.Data[slider.Value];
                            if (AnalysisHarmonicsModel.GetInstance().PercOfFundamental)
                                value = ZalraNo.Model.Event.LongTimeData.PercentageOfFundamental(ltd, hfc.Channel, hfc.HarmNo, slider.Value);
                            points[hfc.Channel].Add(new PointPair(pointIndex, value, hfc.ToString()+": "+value.ToString("N", Parser.NfiView)));
                            colors[hfc.Channel].Add(hfc.Color);
                        }
                        // Channels lacking this harmonic get a zero-height black bar, so every
                        // channel keeps a point at each x slot. For example, with harmonic 3 on U1
                        // and harmonic 5 on U1 and U2, U2 gets (0, 0) in black, then (1, value).
                        foreach (string s in channels)
                        {
                            bool found = false;
                            foreach (DisplayedHarmonic hfc in harmsByNum[i])
                            {
                                if (hfc.Channel.Equals(s))
                                { 
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                points[s].Add(new PointPair(pointIndex, 0.0));
                                colors[s].Add(Color.Black);
                            }
                        }
                        pointIndex++;
                    }

                    foreach (string s in channels)
                    {
                        // Each point carries its own colour. GradientByX over 0..harmNumbers.Count-1
                        // maps x position n to colours[n]; with 3 harmonic numbers, positions 0, 1
                        // and 2 take colours 0, 1 and 2.
                        BarItem bar = pane.AddBar(s, points[s], colors[s][colors[s].Count-1]);
                        // With a single harmonic number there is only one colour, so the bar uses
                        // a solid fill in the colour given to AddBar.
                        if (colors[s].Count > 1)
                        {
                            bar.Bar.Fill = new Fill(colors[s].ToArray());
                            bar.Bar.Fill.Type = FillType.GradientByX;
                            bar.Bar.Fill.SecondaryValueGradientColor = Color.Empty;
                            bar.Bar.Fill.RangeMin = 0;
                            bar.Bar.Fill.RangeMax = harmNumbers.Count - 1;
                        }
                        else
                            bar.Bar.Fill.Type = FillType.Solid;
                    }
                    
                    // Text-axis labels are matched to x slots by position, so they rely on the
                    // same sorted harmNumbers order used for the points.
                    pane.XAxis.Scale.TextLabels = labels.ToArray();

                    pane.YAxis.Title.Text = AnalysisHarmonicsModel.GetInstance().PercOfFundamental ? AppTextsCalrevel.VOLTAGE_PERC_OF_FUNDAMENTAL : AppTextsCalrevel.VOLTAGE+" (V)";
                    
                    pane.YAxis.Scale.Max = yMaxValueBars;

                    zedBars.MasterPane.PaneList.Add(pane);

                    Graphics g = CreateGraphics();
                    zedBars.MasterPane.SetLayout(g, PaneLayout.SquareColPreferred);
                    zedBars.MasterPane.AxisChange(g);

                    zedBars.Invalidate();

                    // Keeps the THD value labels in step with the sample the bars show.
                    ShowValueInThdGraph(slider.Value);
                }
            }
            catch (Exception)
            {
                // Data not available. Don't update
            }
        }

        /// <summary>
        /// Removes everything in the THD pane's GraphObjList. It then adds one value label per
        /// curve at point p, placed at the curve's StartTime plus the point's X taken as seconds,
        /// in the curve's own colour.
        /// </summary>
        private void ShowValueInThdGraph(int p)
        {
            GraphPane pane = zedCurve.GraphPane;
            pane.GraphObjList.Clear();

            foreach (GraphModel gm in thdGraphModels)
            {
                double val = ((PointF)gm.Points[p]).Y;
                XDate curveDate = new XDate(gm.StartTime);
                curveDate.AddSeconds(((PointF)gm.Points[p]).X);
                TextObj valueText = new TextObj(val.ToString("N", Parser.NfiView), (float)curveDate, (float)val, CoordType.AxisXY2Scale, AlignH.Right, AlignV.Top);
                valueText.FontSpec.FontColor = gm.Color;
                pane.GraphObjList.Add(valueText);
            }
            zedCurve.MasterPane.AxisChange(CreateGraphics());
            zedCurve.Invalidate();
        }

        /// <summary>
        /// Creates the form on the first call and returns that same object on every later call.
        /// </summary>
        public static HarmonicsWithSlider GetInstance_U()
        {
            if (instanceU == null)
                instanceU = new HarmonicsWithSlider();
            return instanceU;
        }

        public static HarmonicsWithSlider GetInstance_I()
        {
            throw new Exception("Not implemented");
        }

        /// <summary>
        /// Cancelling the close and hiding keeps the shared instance and its data usable; the Close
        /// call in UpdateGraphs's error path therefore only hides the form too.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// The THD curves are cleared before the slider is reset. The ValueChanged that Value
        /// triggers then reaches UpdateSlider with no curves and returns without drawing.
        /// </summary>
        internal void Clear()
        {
            thdGraphModels.Clear();
            try
            {
                zedCurve.MasterPane.PaneList.Clear();
            }
            catch
            {
                // No data. Do nothing
            }
            try
            {
                zedBars.MasterPane.PaneList.Clear();
            }
            catch
            {
                // No data. Do nothing
            }
            slider.Value = slider.Minimum;
            slider.Enabled = false;

            harmsToShow.Clear();
        }

        /// <summary>
        /// Appends to the curve and harmonic lists and adds a new pane, so Clear is needed before
        /// calling it again. Any exception, including the sample-rate mismatch, hides the form.
        /// </summary>
        internal void UpdateGraphs(ChartModel thdChart)
        {
            try
            {
                LongTimeData THD = AnalyzeControler.Mpq.LongTimeDataHelper.THD_U;

                ltd = AnalyzeControler.Mpq.LongTimeDataHelper.IndHarmonics_U;   
                // Sample indexes of the two records are compared directly below, which only works
                // when both use the same sample interval.
                if(ltd.SampleRate!=THD.SampleRate)
                    throw new Exception("Sample rate is different for individual harmonics and THD. They cannot be compared.");


                // Calculate THD shown
                //

                TimeSpan sub = THD.StopTime - ltd.StopTime;

                // time shown from the thd end, in samples
                int endShownFromThdEnd = (int)Math.Ceiling(sub.TotalSeconds / (double)ltd.SampleRate);    

                // This is the number of THD samples that precede ltd's start. For example, if ltd
                // starts 1200 s after THD with a SampleRate of 600, the first 2 THD points are
                // skipped.
                int startShownFromThdStart = (int)(ltd.StartTime - THD.StartTime).TotalSeconds / ltd.SampleRate;                
                // A negative offset means ltd starts earlier; in that case nothing is skipped and
                // NaN padding is added instead.
                if (startShownFromThdStart < 0)
                    startShownFromThdStart = 0;
                if (endShownFromThdEnd < 0)
                    endShownFromThdEnd = 0;

                // Make copy with shorter visible data

                GraphPane pane = new GraphPane();
                AnalyzeFormHelper.SetMasterPaneLook(zedCurve.MasterPane);
                AnalyzeFormHelper.SetGraphTextsAndLooks(true, thdChart, pane, 2);
                pane.Title.Text = "THD";
                
                DateTime startTime = ltd.StartTime < THD.StartTime ? ltd.StartTime : THD.StartTime;
                DateTime stopTime = startTime;
                foreach (GraphModel gmTHD in thdChart.GraphList)
                {
                    if (!gmTHD.GraphName.StartsWith("U"))
                        continue;

                    GraphModel gm = new GraphModel();
                    gm.Color = gmTHD.Color;
                    gm.DashStyle = gmTHD.DashStyle;
                    gm.GraphName = gmTHD.GraphName;
                    gm.StartTime = startTime;
                    // When ltd starts before THD, gaps are added at SampleRate steps until THD
                    // begins, so index 0 of the copy lines up with ltd's first sample. A lead of
                    // 1200 s at 600 s per step adds two NaN points.
                    DateTime t = ltd.StartTime;
                    while (t < THD.StartTime)
                    {
                        gm.AddPoint(new PointF((float)new XDate(t), float.NaN));
                        t = t.AddSeconds(ltd.SampleRate);
                    }

                    // Copies the THD points from the start offset and drops endShownFromThdEnd
                    // points from the end.
                    for (int i = startShownFromThdStart; i < gmTHD.Points.Count - endShownFromThdEnd; i++)
                        gm.AddPoint((PointF)gmTHD.Points[i]);

                    thdGraphModels.Add(gm);

                    DateTime stopDate = AnalyzeFormHelper.DrawMainFlagsAndMaxMin(true, thdChart, pane, gm);
                    if (stopDate > stopTime)
                        stopTime = stopDate;

                }

                // With no U curves the slider stays disabled, so UpdateSlider never draws.
                if (thdGraphModels.Count == 0)
                    slider.Maximum = 10;
                else
                {
                    slider.Maximum = thdGraphModels[0].Points.Count - 1;
                    slider.Enabled = true;
                    // Harmonic data is loaded only after this point, so any bar rebuild that this
                    // ValueChanged triggers has no harmonics to show yet.
                    slider.Value = 0;
                }

                GetIndHarmonicsData();

                XDate fromDate = new XDate(startTime);
                XDate toDate = new XDate(stopTime);

                // The X axis runs from the earlier of the two start times to the latest stop date
                // returned for any curve.
                pane.XAxis.Scale.Min =  (double) fromDate;
                pane.XAxis.Scale.Max =  (double) toDate;

                zedCurve.MasterPane.Add(pane);

                Graphics g = CreateGraphics();
                zedCurve.MasterPane.SetLayout(g, PaneLayout.SquareColPreferred);
                zedCurve.MasterPane.AxisChange(g);
            }
            catch (Exception)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Fills Data on the DisplayedHarmonic objects returned by GetUIHarmonics, matching an "I"
        /// or "U" key prefix against the kind ltd holds. Only harmonics whose channel data was
        /// found are added to harmsToShow. Exceptions propagate to UpdateGraphs.
        /// </summary>
        private void GetIndHarmonicsData()
        {
            try
            {
                Dictionary<string, List<DisplayedHarmonic>> dict = AnalysisHarmonicsModel.GetInstance().GetUIHarmonics();
                ChannelDataModel cdm;
                foreach (string key in dict.Keys)
                {
                    foreach (DisplayedHarmonic hfc in dict[key])
                    {
                        cdm = null;
                        if (ltd != null)
                        {
                            if (ltd.IsIndHarmonic_I && key.StartsWith("I"))
                                cdm = ltd.GetChannelData_IndHarm_I(key, hfc.HarmNo);
                            else if (ltd.IsIndHarmonic_U && key.StartsWith("U"))
                                cdm = ltd.GetChannelData_IndHarm_U(key, hfc.HarmNo);
                        }
                        if (cdm != null)
                        {
                            hfc.Data = cdm.getValues();
                            harmsToShow.Add(hfc);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The new maximum is used from the next UpdateSlider onward.
        /// </summary>
        internal void SetBarMax(double barMax)
        {
            yMaxValueBars = barMax;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HarmonicsWithSlider));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.zedCurve = new ZedGraph.ZedGraphControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.zedBars = new ZedGraph.ZedGraphControl();
            this.slider = new System.Windows.Forms.TrackBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.slider)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.zedCurve);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(859, 617);
            this.splitContainer1.SplitterDistance = 275;
            this.splitContainer1.TabIndex = 0;
            // 
            // zedCurve
            // 
            this.zedCurve.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedCurve.IsAutoScrollRange = false;
            this.zedCurve.IsEnableHPan = true;
            this.zedCurve.IsEnableHZoom = true;
            this.zedCurve.IsEnableVPan = true;
            this.zedCurve.IsEnableVZoom = true;
            this.zedCurve.IsPrintFillPage = true;
            this.zedCurve.IsPrintKeepAspectRatio = true;
            this.zedCurve.IsScrollY2 = false;
            this.zedCurve.IsShowContextMenu = true;
            this.zedCurve.IsShowCopyMessage = true;
            this.zedCurve.IsShowCursorValues = false;
            this.zedCurve.IsShowHScrollBar = false;
            this.zedCurve.IsShowPointValues = false;
            this.zedCurve.IsShowVScrollBar = false;
            this.zedCurve.IsZoomOnMouseCenter = false;
            this.zedCurve.Location = new System.Drawing.Point(10, 10);
            this.zedCurve.Name = "zedCurve";
            this.zedCurve.PanButtons = System.Windows.Forms.MouseButtons.Left;
            this.zedCurve.PanButtons2 = System.Windows.Forms.MouseButtons.Middle;
            this.zedCurve.PanModifierKeys2 = System.Windows.Forms.Keys.None;
            this.zedCurve.PointDateFormat = "g";
            this.zedCurve.PointValueFormat = "G";
            this.zedCurve.ScrollMaxX = 0;
            this.zedCurve.ScrollMaxY = 0;
            this.zedCurve.ScrollMaxY2 = 0;
            this.zedCurve.ScrollMinX = 0;
            this.zedCurve.ScrollMinY = 0;
            this.zedCurve.ScrollMinY2 = 0;
            this.zedCurve.Size = new System.Drawing.Size(839, 265);
            this.zedCurve.TabIndex = 0;
            this.zedCurve.ZoomButtons = System.Windows.Forms.MouseButtons.Left;
            this.zedCurve.ZoomButtons2 = System.Windows.Forms.MouseButtons.None;
            this.zedCurve.ZoomModifierKeys = System.Windows.Forms.Keys.None;
            this.zedCurve.ZoomModifierKeys2 = System.Windows.Forms.Keys.None;
            this.zedCurve.ZoomStepFraction = 0.1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.zedBars);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this.panel1.Size = new System.Drawing.Size(859, 338);
            this.panel1.TabIndex = 1;
            // 
            // zedBars
            // 
            this.zedBars.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedBars.IsAutoScrollRange = false;
            this.zedBars.IsEnableHPan = true;
            this.zedBars.IsEnableHZoom = true;
            this.zedBars.IsEnableVPan = true;
            this.zedBars.IsEnableVZoom = true;
            this.zedBars.IsPrintFillPage = true;
            this.zedBars.IsPrintKeepAspectRatio = true;
            this.zedBars.IsScrollY2 = false;
            this.zedBars.IsShowContextMenu = true;
            this.zedBars.IsShowCopyMessage = true;
            this.zedBars.IsShowCursorValues = false;
            this.zedBars.IsShowHScrollBar = false;
            this.zedBars.IsShowPointValues = false;
            this.zedBars.IsShowVScrollBar = false;
            this.zedBars.IsZoomOnMouseCenter = false;
            this.zedBars.Location = new System.Drawing.Point(10, 45);
            this.zedBars.Name = "zedBars";
            this.zedBars.PanButtons = System.Windows.Forms.MouseButtons.Left;
            this.zedBars.PanButtons2 = System.Windows.Forms.MouseButtons.Middle;
            this.zedBars.PanModifierKeys2 = System.Windows.Forms.Keys.None;
            this.zedBars.PointDateFormat = "g";
            this.zedBars.PointValueFormat = "G";
            this.zedBars.ScrollMaxX = 0;
            this.zedBars.ScrollMaxY = 0;
            this.zedBars.ScrollMaxY2 = 0;
            this.zedBars.ScrollMinX = 0;
            this.zedBars.ScrollMinY = 0;
            this.zedBars.ScrollMinY2 = 0;
            this.zedBars.Size = new System.Drawing.Size(839, 283);
            this.zedBars.TabIndex = 1;
            this.zedBars.ZoomButtons = System.Windows.Forms.MouseButtons.Left;
            this.zedBars.ZoomButtons2 = System.Windows.Forms.MouseButtons.None;
            this.zedBars.ZoomModifierKeys = System.Windows.Forms.Keys.None;
            this.zedBars.ZoomModifierKeys2 = System.Windows.Forms.Keys.None;
            this.zedBars.ZoomStepFraction = 0.1;
            // 
            // slider
            // 
            this.slider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slider.Location = new System.Drawing.Point(26, 0);
            this.slider.Name = "slider";
            this.slider.Size = new System.Drawing.Size(808, 45);
            this.slider.TabIndex = 0;
            this.slider.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.slider);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(10, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(26, 0, 5, 0);
            this.panel2.Size = new System.Drawing.Size(839, 45);
            this.panel2.TabIndex = 2;
            // 
            // HarmonicsWithSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(859, 617);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HarmonicsWithSlider";
            this.Text = "HarmonicsWithSlider";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.slider)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
