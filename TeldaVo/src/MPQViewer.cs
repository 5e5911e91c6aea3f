/*
 * Drives the power-quality analysis window that opens measurement files, draws them as charts and
 * steps through recorded events. MainForm_Shown fills the norm list, and LoadDataFromFile resets
 * the window and may convert a PQDIF file with an external tool. It then parses the file into the
 * shared AnalyzeControler.Mpq, adapts tabs and controls to the file in SetUI, and redraws. ReDraw
 * sends the selected tab either to the event view or to the harmonics tables and the shared chart
 * helper. Events with recorded data are walked through eventsWithData and
 * currentlyShowedEventWithDataIndex, which SetTaPreviousNextButtons keeps in range. Zoom is shared
 * across all chart panes through helper, and each pane's filter bounds follow the zoomed time
 * range.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Configuration;
using ZedGraph;

using TeldaVo.Properties;
using ZalraNo.Parsing;
using TeldaVo.Model;
using TeldaVo.Utils;
using ZalraNo.Utils;
using ZalraNo.Model.Event;
using ZalraNo.Model;

using System.ComponentModel;
using ZalraNo;


namespace TeldaVo
{
  public partial class MPQViewer : Form
  {
    
    
    /// <summary>
    /// Walks the control tree depth first and collects the Tag of every checked checkbox, so the
    /// result can be saved as the channels to view. Checkboxes with an empty or non-string Tag are
    /// skipped, and the whole subtree of groupBox22 is left out. The list passed in is filled in
    /// place and returned again, so every recursive call appends to the same list.
    /// </summary>
    private List<String> SaveCheckStates(Control c, List<String> tagsSoFar)
    {
      CheckBox checkBox = c as CheckBox;

      if (checkBox != null)
      {
        if (checkBox.Checked)
        {
          String tag = checkBox.Tag as String;
          if (!string.IsNullOrEmpty(tag))
            tagsSoFar.Add(tag);
        }
      }
      else if (!c.Equals(groupBox22)) // skip analyzing checkboxes
      {
        foreach (Control ct in c.Controls)
          tagsSoFar = SaveCheckStates(ct, tagsSoFar);
      }

      // tabControl1 reaches this point after its child pages have been searched. Only then are the
      // selected individual harmonics added as synthetic tags, so they are added once. For
      // example, channel "U1" with HarmNo 5 gives "INDH_U1_5".
      if (c.Equals(this.tabControl1))
      {
        Dictionary<String, List<DisplayedHarmonic>> scopeSelectedHarmonics;
        scopeSelectedHarmonics = AnalysisHarmonicsModel.GetInstance().GetUIHarmonics();
        foreach (List<DisplayedHarmonic> lh in scopeSelectedHarmonics.Values)
          foreach (DisplayedHarmonic dh in lh)
            tagsSoFar.Add("INDH_" + dh.Channel + "_" + dh.HarmNo.ToString());
      }
      return tagsSoFar;
    }


    /// <summary>
    /// Disables loading until the norms are read and the start file, if any, is loaded.
    /// </summary>
    private void MainForm_Shown(object sender, System.EventArgs e)
    {
      loadDataButton.Enabled = false;

      try
      {
        // Report norms are read from the "norm_reports" folder beside the running assembly.
        norms.LoadFromDirectory(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\norm_reports");
        ReportNormsCollection reportNormsCollection = new ReportNormsCollection();
        // The collection is rebuilt under new keys, with "EIFS 2011" replaced by "EIFS 2013" in
        // each name. The same replacement is applied to the file's own norm name in
        // LoadDataFromFile. If loading throws, norms keeps its previous contents and the combo box
        // below is still filled from it.
        foreach (String name in norms.Keys)
        {
          reportNormsCollection.Add(name.Replace("EIFS 2011", "EIFS 2013"), norms[name]);
        }

        norms = reportNormsCollection;
      }
      catch (Exception ex)
      {
        FormControler.GetInstance().HandleError("Loading report norms failed", ex);
      }

      // Item 0 is kept as a placeholder for the norm stored in the file; LoadDataFromFile later
      // overwrites its text.
      comboBoxNorm.Items.Add(AppTexts_TeldaVo.MPQ_NORM);
      foreach (String name in norms.Keys)
        comboBoxNorm.Items.Add(name);

      // That exact string is a sentinel meaning no file should be opened at startup, and the load
      // button then stays disabled.
      if (!initialFileName.Equals("fulhack_avoidloadingfile"))
      {
        LoadDataFromFile(initialFileName);
        loadDataButton.Enabled = true;
      }
    }


    private void LocalizeFromOldResx(Control c)
    {
      String s = resMan.GetString(c.Name + ".Text");
      if (s != null && s != "")
        c.Text = s;

      foreach (Control cc in c.Controls)
        LocalizeFromOldResx(cc);
    }


    private void zedGraphControl_ContextMenuBuilder(ZedGraphControl sender, ContextMenuStrip menu, System.Drawing.Point mousePt, ZedGraphControl.ContextMenuObjectState objState)
    {
      // Items are addressed by their names in ZedGraph's built-in context menu. "unzoom" and
      // "undo_all" both reset the shared zoom of all charts.
      menu.Items["set_default"].Visible = false;
      // attach tag for event to identify which chart we're in
      menu.Items["unzoom"].Tag = sender;
      // attach handler
      menu.Items["unzoom"].Click += new System.EventHandler(UndoZoom_Click);
      menu.Items["undo_all"].Tag = sender;
      menu.Items["undo_all"].Click += new System.EventHandler(UndoZoom_Click);

      // Remembers the pane under the mouse. The comment item is offered only when the pane's
      // ChartModel maps to a non-empty chart tag, and the same check is repeated in
      // commentItem_Click.
      selectedPane = sender.MasterPane.FindPane(mousePt);
      if (selectedPane != null && selectedPane.Tag != null && AnalyzeControler.GetTagFromChartType((ChartModel)selectedPane.Tag).Length > 0)
      {
        ToolStripMenuItem item = new ToolStripMenuItem(AppTextsCalrevel.ADD_EDIT_COMMENT);
        menu.Items.Add(item);
        item.Tag = selectedPane.Tag;
        item.Click += new System.EventHandler(commentItem_Click);
      }
    }

    /// <summary>
    /// Pushes the new zoom to every chart through helper, then narrows each pane's data filter to
    /// the new X range.
    /// </summary>
    private void zedGraphControl_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
    {
      // Set steady zoom between all graphs
      helper.SetZoom(newState);


      foreach (ZedGraph.GraphPane pane in sender.MasterPane.PaneList)
      {
        double min = newState.XAxisState().Min;
        double max = newState.XAxisState().Max;

        SetFilterBounds(pane, min, max);
      }
    }
    /// <summary>
    /// Widens the visible range by half its width on each side before filtering, so data just
    /// outside the view is kept while panning. For example, min 100 and max 200 give diff 100 and
    /// bounds 50 to 250. The master pane's pixel width is passed as the width the filter thins
    /// points for.
    /// </summary>
    private void SetFilterBounds(GraphPane pane, double min, double max)
    {
      double diff = max - min;
      min = min - diff / 2;
      max = max + diff / 2;
      ZedGraph.XDate xmin = new ZedGraph.XDate(min);
      ZedGraph.XDate xmax = new ZedGraph.XDate(max);
      
      // For testing
      DateTime tMin = xmin.DateTime;
      DateTime tMax = xmax.DateTime;
      
      long tick = ZalraNo.Utils.Logger.Tick;

      pane.SetFilterBounds(min, max,
      (int)zedGraphControl.MasterPane.Rect.Width);
    }

    /// <summary>
    /// Both reset items pass null, which clears the shared zoom in helper.
    /// </summary>
    private void UndoZoom_Click(object sender, System.EventArgs e)
    {
      helper.SetZoom(null);
    }

    /// <summary>
    /// Opens a non-modal comment editor for the chart stored on the menu item. Charts are redrawn
    /// when that editor is disposed, so a saved comment shows up.
    /// </summary>
    private void commentItem_Click(object sender, System.EventArgs e)
    {
      ToolStripMenuItem item = (ToolStripMenuItem)sender;
      ChartModel cm = (ChartModel)item.Tag;
      if (AnalyzeControler.GetTagFromChartType(cm).Length > 0)
      {
        GraphComment gc = new GraphComment(cm);
        gc.Disposed += new EventHandler(gc_Disposed);
        gc.Show(this);
      }
    }


    private void gc_Disposed(object sender, EventArgs e)
    {
      GraphComment gc = (GraphComment)sender;
      ChartModel cm = gc.ChartModelCommented;
      ReDraw();
    }



    /// <summary>
    /// When the form runs inside a host application, closing only hides it, so the same instance
    /// and its loaded data can be shown again. As a standalone app it saves settings on close, and
    /// any failure while saving is ignored so the window still closes.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
      if (!FormControler.IndependentApp)
      {
        e.Cancel = true;
        this.Hide();
      }
      else
      {
        try
        {
          if (Properties.Settings.Default.SaveChannelsToView)
          {
            // Saved as one semicolon-separated string of checkbox tags and INDH_ harmonic tags.
            List<String> checkedGraphTags = SaveCheckStates(this, new List<String>());
            Properties.Settings.Default.ChannelsToView = String.Join(";", checkedGraphTags.ToArray());
          }
          Properties.Settings.Default.Save();
        }
        catch { }
      }
    }
    

    private void reDrawButton_Click(object sender, EventArgs ea)
    {
      try
      {
        ReDraw();
      }
      catch (Exception e)
      {
        FormControler.GetInstance().HandleError(ErrorTexts.GetText("10802", "Unable to redraw graphs."), e);
      }
    }

    /// <summary>
    /// The event analysis tab has its own drawing path and returns early. Every other tab first
    /// lets the three harmonics tables publish their selections, and only then draws the charts and
    /// updates the slider.
    /// </summary>
    public void ReDraw()
    {
      
      if (tabControl1.SelectedTab == eventAnalTabPage)
      {
        UpdateEventView();
        return;
      }
      
      uiHarmForm.SetHarmonicsValuesToShow();
      interHarmForm.SetHarmonicsValuesToShow();
      powHarmForm.SetHarmonicsValuesToShow();
      helper.RedrawGraphs();
      harmSlider.UpdateSlider();
    }

    private void AnalyzeForm_Load(object sender, EventArgs e)
    {
      // The master pane has to be sized to the form before the first draw.
      helper.SetMasterPaneSize();
      ReDraw();
      this.Invalidate();
    }

    private void AnalyzeForm_Resize(object sender, EventArgs e)
    {
      // Resize can arrive while helper is still null, and the guard skips such calls.
      if (helper != null)
      {
        helper.SetMasterPaneSize();
        this.Invalidate();
      }
    }

    private void loadDataButton_Click(object sender, EventArgs ea)
    {
      // An empty name makes LoadDataFromFile show the open-file dialog.
      LoadDataFromFile("");
    }


    /// <summary>
    /// Only the nominal voltage box is shown again; checkBox_ShowNormLimits, comboBoxNorm and
    /// labelNorm keep the visibility DisableNormLimitControls gave them.
    /// </summary>
    public void EnableNormLimitControls()
    {
      textBox_NominalVoltage.Visible = true;
    }
    public void DisableNormLimitControls()
    {
      textBox_NominalVoltage.Visible = false;
      checkBox_ShowNormLimits.Visible = false;
      comboBoxNorm.Visible = false;
      labelNorm.Visible = false;
    }



    /// <summary>
    /// Removes all seven long-time data tabs and disables the load, event log and report log
    /// buttons. EnableLongTimeDataTabs puts the tabs back but does not re-enable those buttons.
    /// </summary>
    public void DisableLongTimeDataTabs()
    {
      tabControl1.Controls.Remove(voltageCurrentTabPage);
      tabControl1.Controls.Remove(harmonicsTabPage);
      tabControl1.Controls.Remove(frequencyTabPage);
      tabControl1.Controls.Remove(unbalanceTabPage);
      tabControl1.Controls.Remove(flickerTabPage);
      tabControl1.Controls.Remove(powerTabPage);
      tabControl1.Controls.Remove(GITabPage);
  
      loadDataButton.Enabled = showEventLogbutton.Enabled = btnReportLog.Enabled = false;
    }

    /// <summary>
    /// Each tab is added only when it is missing, so calling this on an already complete tab set
    /// changes nothing.
    /// </summary>
    public void EnableLongTimeDataTabs()
    {
      if (!tabControl1.Controls.Contains(flickerTabPage))
        tabControl1.Controls.Add(flickerTabPage);
      if (!tabControl1.Controls.Contains(harmonicsTabPage))
        tabControl1.Controls.Add(harmonicsTabPage);
      if (!tabControl1.Controls.Contains(voltageCurrentTabPage))
        tabControl1.Controls.Add(voltageCurrentTabPage);
      if (!tabControl1.Controls.Contains(powerTabPage))
        tabControl1.Controls.Add(powerTabPage);
      if (!tabControl1.Controls.Contains(unbalanceTabPage))
        tabControl1.Controls.Add(unbalanceTabPage);
      if (!tabControl1.Controls.Contains(GITabPage))
        tabControl1.Controls.Add(GITabPage);
      if (!tabControl1.Controls.Contains(frequencyTabPage))
        tabControl1.Controls.Add(frequencyTabPage);
    }

    /// <summary>
    /// Uses the saved setting to decide whether the overview window opens after loading.
    /// </summary>
    public void LoadDataFromFile(String FileNameArgument)
    {
      LoadDataFromFile(FileNameArgument, Properties.Settings.Default.OpenOverviewOnLoad);
    }

    /// <summary>
    /// Resets the window, picks or converts the file, parses it into AnalyzeControler.Mpq, adapts
    /// the UI to it and redraws. Any exception that escapes the inner handlers is reported through
    /// HandleError.
    /// </summary>
    public void LoadDataFromFile(String FileNameArgument, bool showOverviewOnLoad)
    {
      try
      {

        EnableLongTimeDataTabs();
        EnableNormLimitControls();  

        String mpqFile = "";
        // Event navigation state is cleared before the file is chosen. If the dialog is then
        // cancelled, the method returns with the event list, the logs and possibly the checkboxes
        // already cleared.
        eventsWithData.Clear();
        currentlyShowedEventWithDataIndex = -1;
        ClearTaInfoLabels();

        try
        {
          if (Properties.Settings.Default.ClearLtdChkBoxesOnFileLoad)
            helper.unselectAll();
        }
        catch { }

        eventLogGrid.Clear();
        reportLogGrid.Clear();

        AnalyzeControler controler = null;
        
        // Load Data from File
        if (FileNameArgument.Length == 0)
        {
          OpenFileDialog ofd = new OpenFileDialog();
          ofd.Filter = AppTextsCalrevel.MPQ_FILES + "|*.mpq2;*.mpq|" + AppTextsCalrevel.ALL_FILES + "|*.*";
          DialogResult res = ofd.ShowDialog();
          if (res == DialogResult.OK)
          {
            fullFilePath = ofd.FileName;
            string[] filenamepart = ofd.FileName.Split('.');
            // Only the text after the last dot is compared, in lower case, so "x.PQD" and
            // "x.pqdif" both take the conversion path.
            if (filenamepart[filenamepart.Length - 1].ToLower().Equals("pqdif") || filenamepart[filenamepart.Length - 1].ToLower().Equals("pqd"))
            {
              try
              {
                SaveFileDialog sfd = new SaveFileDialog();
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                // The converter is run with the quoted file path as its only argument. Its
                // standard output is redirected, which requires UseShellExecute to be false.
                proc.StartInfo.FileName = Application.StartupPath + "\\PQDifold\\PqdConvert.exe";
                proc.StartInfo.Arguments = "\"" + ofd.FileName + "\"";
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;

                proc.Start();
                this.Update();

                int time = 0;
                WaitForm waitForm = new WaitForm();
                waitForm.textLabel.Text = "Exporting to MPQ...0 seconds elapsed";
                waitForm.Text = "MPQ export";
                waitForm.Show();
                waitForm.textLabel.Update();
                // Polls the converter once a second for at most 5 seconds on the UI thread and
                // updates the wait text each time. After that there is one more wait of up to 1
                // second before its output is read.
                while (time < 5 && !proc.HasExited)
                {
                  System.Threading.Thread.Sleep(1000);
                  time++;
                  waitForm.textLabel.Text = "Exporting to MPQ..." + time + " seconds elapsed";
                  waitForm.textLabel.Update();
                }
                proc.WaitForExit(1000);
                System.IO.StreamReader sr = proc.StandardOutput;
                String procStdout = sr.ReadToEnd();
                // The converter's trimmed stdout "0" is taken as success. The result stays on
                // screen for 3 seconds either way, and loading goes on with the generated file
                // name regardless of the result.
                if (procStdout.Trim().Equals("0"))
                {
                  waitForm.textLabel.Text = "MPQ export completed!";
                  waitForm.textLabel.Update();
                }
                else
                {
                  waitForm.textLabel.Text = "MPQ export failed!";
                  waitForm.textLabel.Update();
                }
                System.Threading.Thread.Sleep(3000);
                waitForm.Close();
                String[] newpart = ofd.FileName.Split('.');
                // Strips the last extension and appends "_generated.mpq". For example,
                // "C:\d\a.pqd" becomes "C:\d\a_generated.mpq". If anything in this block throws,
                // mpqFile stays empty, and opening it fails in the parse block below.
                mpqFile = ofd.FileName.Substring(0, ofd.FileName.Length - newpart[newpart.Length - 1].Length - 1);
                mpqFile += "_generated.mpq";
              }  
              catch (Exception ex)
              {
                FormControler.GetInstance().HandleError("Unable to start PQDIF to MPQ export program.", ex);
              }
            }
            else
              mpqFile = ofd.FileName;
          }
          else
            return;
        }
        else
        {
          mpqFile = FileNameArgument;
        }

        controler = new AnalyzeControler();

        // Takes the text after the last backslash. With no backslash, LastIndexOf returns -1, so
        // the whole string is kept.
        String shortMpqFileName = mpqFile.Substring(mpqFile.LastIndexOf('\\') + 1);
        fileNameLabel.Text = shortMpqFileName;
        if ((shortMpqFileName != null) && (shortMpqFileName.Length > 0))
          AnalyzeControler.FileName = shortMpqFileName;


        try
        {
          // The parsed file becomes static shared state that the other analysis forms and helpers
          // read.
          AnalyzeControler.Mpq = MPQParser.ParseMPQFile(new FileStream(mpqFile, FileMode.Open));
          // Enabled only once a file has been read: the tabs' redraw needs the harmonics tables
          // that a loaded file fills.
          rightPanel.Enabled = true;
          // A forced unit name replaces the one read from the file.
          if (!string.IsNullOrEmpty(unitNameForced))
            AnalyzeControler.Mpq.UnitName = unitNameForced;
          if (summaryForm != null)
            summaryForm.Dispose();
          int protoStart, protoStop;
          protoStart = Environment.TickCount;
          // Post-analysis runs per event, and an exception in one event is ignored so the
          // remaining events are still analysed.
          foreach (Event ev in AnalyzeControler.Mpq.Events.Values)
          {
            try
            {
              EventHelper.PostAnalyze(ev);
            }
            catch (Exception)
            {
            }
          }
          protoStop = Environment.TickCount;

          if (AnalyzeControler.Mpq.BadTimesIncluded)
          {
              MessageBox.Show("This file include events and/or long time data with unreasonable time stamps." + Environment.NewLine + "Please ensure that the clock in your meter has been synchronized, and that data has been erased afterwards.");
          }
          SetUI(AnalyzeControler.Mpq);
          
          eventLogGrid.ReBind();
          reportLogGrid.ReBind();
          reportLogGrid.SortDefault();
          uiHarmForm.UpdateTable();
          interHarmForm.UpdateTable();
          powHarmForm.UpdateTable();

          try
          {
            // Placeholder item 0 now shows the norm name from the file's configuration, with the
            // same EIFS rename as the norm list. If the file has no configuration entries, it
            // shows the no-norm text in angle brackets. Selecting index 0 makes the file's own
            // norm the active choice.
            if (AnalyzeControler.Mpq.Configuration.Count > 0)
              comboBoxNorm.Items[0] = AppTexts_TeldaVo.MPQ_NORM + " (" + AnalyzeControler.Mpq.Configuration.ReportNormName.Replace("EIFS 2011", "EIFS 2013") + ")";
            else
              comboBoxNorm.Items[0] = "<" + AppTexts_TeldaVo.NO_MPQ_NORM + ">";

            comboBoxNorm.SelectedIndex = 0;
          }
          catch
          {
          }

          comboBoxNorm.Enabled = true;

          if (selectedNorm.NormNominalVoltage != null)
            textBox_NominalVoltage.Text = selectedNorm.NormNominalVoltage.ToString();

          summaryForm = new MPQ_OverView(AnalyzeControler.Mpq, shortMpqFileName);
          // Places the overview 2 pixels to the right of this window, with the tops aligned.
          summaryForm.Location = new System.Drawing.Point(this.Location.X + this.Width + 2, this.Location.Y);
          if(showOverviewOnLoad)
            summaryForm.Show(this);
        }
        catch (Exception e)
        {
          // A parse or UI setup failure is shown here, and loading then goes on to the event list
          // and redraw below.
          MessageBox.Show("Failed to open overview of file\n" + e.ToString());
        }

        //Fetch events with data
        eventsWithData = controler.GetEventsWithData();

        if (eventsWithData.Count > 0)
          currentlyShowedEventWithDataIndex = 0;

        // When an event with data exists, the view switches to the event analysis tab and picks
        // the matching RMS, curve or digital view.
        if (CurrentlyShownEvent != null)
        {
          tabControl1.SelectedTab = eventAnalTabPage;
          SetRMSCurveDigit();
        }

        UpdateEnergyCalculations();
        ReDraw();
      }
      catch (Exception e)
      {
        FormControler.GetInstance().HandleError(ErrorTexts.GetText("10800", "Unable to load data."), e);
      }
    }

    /// <summary>
    /// Shows or hides controls to fit the loaded file. Everything is first reset to visible or
    /// re-added, so hiding done for a previous file does not carry over.
    /// </summary>
    private void SetUI(MPQ mpq)
    {
      // The flicker controls are shown only when the long-time data contains key "0018" or "0019".
      chkU1Ifl.Visible =
      chkU1Pstx.Visible =
      chkU2Ifl.Visible =
      chkU2Pstx.Visible =
      chkU3Ifl.Visible =
      chkU3Pstx.Visible =
      flU1IflBtn.Visible =
      flU1PstxBtn.Visible =
      flU2IflBtn.Visible =
      flU2PstxBtn.Visible =
      flU3IflBtn.Visible =
      flU3PstxBtn.Visible = mpq.LongTimeDataCollection.ContainsKey("0018") || mpq.LongTimeDataCollection.ContainsKey("0019");
      // The harmonic slider button needs individual voltage harmonics in the file.
      btnHarmSliderU.Enabled = (mpq.LongTimeDataHelper.IndHarmonics_U != null);
      if (!tabControl1.TabPages.Contains(GITabPage))
        tabControl1.TabPages.Add(GITabPage);

      if (!tabControl1.TabPages.Contains(unbalanceTabPage))
        tabControl1.TabPages.Add(unbalanceTabPage);

      if (!tabControl1.TabPages.Contains(powerTabPage))
        tabControl1.TabPages.Add(powerTabPage);

      groupBox10.Visible =
      groupBox11.Visible =
      groupBox14.Visible =
      groupBox15.Visible =
      groupBox16.Visible =
      groupBox17.Visible =
      grTHDI3.Visible =
      groupBox19.Visible =
      groupBox2.Visible =
      groupBox20.Visible =
      groupBox21.Visible =
      groupBox3.Visible =
      groupBox4.Visible =
      groupBox5.Visible =
      groupBox50.Visible =
      groupBox54.Visible =
      groupBox70.Visible =
      groupBox8.Visible =
      groupBox9.Visible = true;

      // The GI tab is kept only for files with long-time data key "0014".
      if (!mpq.LongTimeDataCollection.ContainsKey("0014"))
        tabControl1.TabPages.Remove(GITabPage);
      // For models whose name starts with either prefix, the unbalance and power tabs are removed,
      // the voltage/current tab is relabelled as voltage only, and the listed group boxes are
      // hidden.
      if (mpq.PQModel.StartsWith("PQSmart") || mpq.PQModel.StartsWith("MAP607"))
      {
        tabControl1.TabPages.Remove(unbalanceTabPage);
        tabControl1.TabPages.Remove(powerTabPage);
        voltageCurrentTabPage.Text = AppTextsCalrevel.VOLTAGE;


        groupBox10.Visible =
        groupBox11.Visible =
        groupBox14.Visible =
        groupBox15.Visible =
        groupBox16.Visible =
        groupBox17.Visible =
        grTHDI3.Visible =
        groupBox19.Visible =
        groupBox2.Visible =
        groupBox20.Visible =
        groupBox21.Visible =
        groupBox3.Visible =
        groupBox4.Visible =
        groupBox5.Visible =
        groupBox50.Visible =
        groupBox54.Visible =
        groupBox70.Visible =
        groupBox8.Visible =
        groupBox9.Visible = false;
      }
      checkBoxShowFlaggedValues.Visible = true;
      checkBoxShowFlaggedValues.Checked = AnalyzeControler.ShowFlaggedValues;
    }


    private void unselectAllButton_Click(object sender, EventArgs e)
    {
      helper.unselectAll();
      uiHarmForm.UncheckAll();
      interHarmForm.UncheckAll();
      powHarmForm.UncheckAll();
    }

    /// <summary>
    /// Copies the chart control's on-screen pixels into memoryImage through GDI device contexts.
    /// Each HDC has to be released with ReleaseHdc before the Graphics objects can be used again.
    /// </summary>
    private void CaptureScreen()
    {
      System.Drawing.Graphics graphics = zedGraphControl.CreateGraphics();
      System.Drawing.Size s = zedGraphControl.Size;
      memoryImage = new System.Drawing.Bitmap(s.Width, s.Height, graphics);
      System.Drawing.Graphics imageGraphics = System.Drawing.Graphics.FromImage(memoryImage);
      IntPtr screenDc = graphics.GetHdc();
      IntPtr imageDc = imageGraphics.GetHdc();
      BitBlt(imageDc, 0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height, screenDc, 0, 0, 13369376);
      graphics.ReleaseHdc(screenDc);
      imageGraphics.ReleaseHdc(imageDc);
    }

    #region TAB

    /// <summary>
    /// Each tab is recorded once, no matter how often it is visited.
    /// </summary>
    internal void SetTabVisited(TabPage p)
    {
      if (!visitedTabs.Contains(p))
        visitedTabs.Add(p);
    }

    // Set the visited tabs to knomw the event tab is visited 
    private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
      SetTabVisited(this.tabControl1.SelectedTab);
      ReDraw();
    }


    // clear the zoom on the first graph pane when changing to or from the event tab
    private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
    {
      // TabControl raises Deselected before Selecting, so lastPage already holds the page being
      // left here. The first pane's zoom history is cleared when entering or leaving the event
      // tab.
      if (lastPage == eventAnalTabPage || e.TabPage == eventAnalTabPage)
      {
        if (this.zedGraphControl.MasterPane.PaneList.Count > 0)
        {
          this.zedGraphControl.MasterPane[0].ZoomStack.Clear();
        }
      }
    }
    
    private void tabControl1_Deselected(object sender, TabControlEventArgs e)
    {
      lastPage = e.TabPage;
    }

    #endregion


    #region Event Analyze Tab
    
    
    /// <summary>
    /// Empties the event information labels. Their background colours are left unchanged.
    /// </summary>
    private void ClearTaInfoLabels()
    {
      ea_currEventLabel.Text = "";
      ea_eventTypeLabel.Text = "";

      ea_nominalVoltageLabel.Text = "";
      ea_triggerPhaseLabel.Text = "";
      ea_Duration.Text = "";
      ea_voltage.Text = "";
      ea_PercOfUnom.Text = "";
      ea_Dir.Text = "";
    }

    private void RedrawEventInfo()
    {     
      // The event type label's current colour is used as the normal background. Values the event
      // lacks get the lighter colour instead.
      System.Drawing.Color normalEIBgColor = this.ea_eventTypeLabel.BackColor;
      System.Drawing.Color emptyEIBgColor  = CalrevelLook.LighterLighter;
      

      if (CurrentlyShownEvent != null)
      {
        // Shows the event number from EventId + 1 against the total count of all events in the
        // file, not only those with recorded data.
        this.ea_currEventLabel.Text = string.Format("{0}/{1}", CurrentlyShownEvent.EventId + 1, AnalyzeControler.Mpq.Events.Count);
        try
        {
          // The display name is looked up in resources by "EVENT_" plus the type code. If the
          // lookup throws, the raw code is shown instead.
          this.ea_eventTypeLabel.Text = AppTextsCalrevel.ResourceManager.GetString("EVENT_" + CurrentlyShownEvent.EventType) + " " + CurrentlyShownEvent.Time;
        }
        catch
        {
          this.ea_eventTypeLabel.Text = CurrentlyShownEvent.EventType + " unknown type";
        }
        
        // Event values
        this.ea_nominalVoltageLabel.BackColor = CurrentlyShownEvent.HasNominalVoltage ? normalEIBgColor : emptyEIBgColor;
        this.ea_nominalVoltageLabel.Text = CurrentlyShownEvent.DisplayNominalVoltage;
        this.ea_triggerPhaseLabel.BackColor = CurrentlyShownEvent.HasTrigPhase ? normalEIBgColor : emptyEIBgColor;
        this.ea_triggerPhaseLabel.Text = CurrentlyShownEvent.DisplayTrigPhase;
        this.ea_Duration.BackColor = CurrentlyShownEvent.HasDuration ? normalEIBgColor : emptyEIBgColor;
        this.ea_Duration.Text = CurrentlyShownEvent.DisplayDuration;
        this.ea_voltage.BackColor = CurrentlyShownEvent.HasVoltageValue ? normalEIBgColor : emptyEIBgColor;
        this.ea_voltage.Text = CurrentlyShownEvent.DisplayVoltage;
        this.ea_PercOfUnom.BackColor = CurrentlyShownEvent.HasPercentageOfUnom ? normalEIBgColor : emptyEIBgColor;
        this.ea_PercOfUnom.Text = CurrentlyShownEvent.DisplayPercentageOfUnom;
        this.ea_Dir.BackColor = CurrentlyShownEvent.HasDirection ? normalEIBgColor : emptyEIBgColor;
        this.ea_Dir.Text = CurrentlyShownEvent.DisplayDirection;
        
        // The dip class and the professional analysis button are updated only with an advanced
        // license.
        if (AnalyzeControler.AdvancedLicense)
        {
          bool isClassPossible = CurrentlyShownEvent.PostAnalysis.IsDipClassPossible;
          btnAnalysisProfessional.Enabled = isClassPossible;
          lblClass.BackColor = isClassPossible ? normalEIBgColor : emptyEIBgColor;
          lblClass.Text = string.Empty;
          if (CurrentlyShownEvent.PostAnalysis.DipClass != null)
          {
            AnalyzeControler.SetDipClassTextAndLook(lblClass, CurrentlyShownEvent.PostAnalysis.DipClass);
          }
        }

      }
      else
      {
        btnAnalysisProfessional.Enabled = false;
        ClearTaInfoLabels();
      }
    }



    
    /// <summary>
    /// The decrement cannot go below 0 because the button is disabled at index 0 by
    /// SetTaPreviousNextButtons.
    /// </summary>
    private void taPreviousButton_Click(object sender, EventArgs e)
    {
      --currentlyShowedEventWithDataIndex;

      SetRMSCurveDigit();

      UpdateEventView();
    }
    

    /// <summary>
    /// Updates buttons, labels, the log selection and the checkbox labels for the current event.
    /// Event charts are drawn only while the event tab is selected.
    /// </summary>
    private void UpdateEventView()
    {
      // On the first call the designer texts of the three view checkboxes are saved, so they can
      // be restored after an event of type "036" relabels them.
      if (rms.Equals(""))
      {
        rms = eaRmsCheckBox.Text;
        curve = eaCurvCheckBox.Text;
        digit = eaDigitChkBox.Text;
      }

      SetTaPreviousNextButtons();
      RedrawEventInfo();
      eventLogGrid.SelectEvent(CurrentlyShownEvent);

      // For type "036" the boxes are labelled as DC 5 Hz, DC 1 Hz and AC 5 Hz, and the extra AC 1
      // Hz box is shown. Any other type gets the saved texts back.
      bool isEnergyEvent = CurrentlyShownEvent != null && CurrentlyShownEvent.EventType == "036";

      chkAC1Hz.Visible = isEnergyEvent;
      eaRmsCheckBox.Text = isEnergyEvent ? "DC 5 Hz" : rms;
      eaCurvCheckBox.Text = isEnergyEvent ? "DC 1 Hz" : curve;
      eaDigitChkBox.Text = isEnergyEvent ? "AC 5 Hz" : digit;

      // only want to update event graphs in event analysis tab, not show event graphs on laodtime tabs
      if (tabControl1.SelectedTab == eventAnalTabPage)
        helper.RedrawGraphs(CurrentlyShownEvent);
    }

    /// <summary>
    /// The increment cannot pass the end of the list because Next is disabled at the last index.
    /// </summary>
    private void taNextButton_Click(object sender, EventArgs ea)
    {
      ++currentlyShowedEventWithDataIndex;

      SetRMSCurveDigit();

      UpdateEventView();
    }

    /// <summary>
    /// Called with an event from outside this form. IndexOf gives -1 for an event without recorded
    /// data, and both navigation buttons are then disabled.
    /// </summary>
    public void OpenEvent(Event ev)
    {
      if (ev != CurrentlyShownEvent)
      {
        try
        {
          currentlyShowedEventWithDataIndex = eventsWithData.IndexOf(ev);
          SetRMSCurveDigit();
          UpdateEventView();
        }
        catch (Exception e)
        {
          FormControler.GetInstance().HandleError("Failed to open event " + ev, e);
        }
      }
    }


    /// <summary>
    /// Picks the view that fits the event only when Auto is checked and the event has recorded
    /// data.
    /// </summary>
    private void SetRMSCurveDigit()
    {
      if (chkAuto.Checked)
      {
        if (CurrentlyShownEvent == null || !AnalyzeControler.Mpq.RecordedEventDataCollection.ContainsKey(CurrentlyShownEvent.EventId))
          return;

        // RMS is the default. Types "040" and "045" prefer the waveform, "080" and "081" the
        // digital view, and "036" the AC/DC view.
        String typeTag = "RMS"; // default
        switch (CurrentlyShownEvent.EventType)
        {
          case "040":
          case "045": typeTag = "WAVE"; break;
          case "081":
          case "080": typeTag = "DIGIT"; break;
          case "036": typeTag = "ACDC"; break;
          default: break;
        }

        // Falls back between RMS and waveform when only the other one was recorded. For example, a
        // "040" event with RMS data but no waveform ends up as "RMS".
        if (typeTag == "RMS" && EventHelper.GetRecordedData(CurrentlyShownEvent, RecordDataModel.EventDataType.RMS) == null && EventHelper.GetRecordedData(CurrentlyShownEvent, RecordDataModel.EventDataType.WAVE) != null)
        {
          typeTag = "WAVE";
         }
        if (typeTag == "WAVE" && EventHelper.GetRecordedData(CurrentlyShownEvent, RecordDataModel.EventDataType.WAVE) == null && EventHelper.GetRecordedData(CurrentlyShownEvent, RecordDataModel.EventDataType.RMS) != null)
        {
          typeTag = "RMS";
        }

        SwitchRMSCurveView(typeTag);
      }
    }

    /// <summary>
    /// Sets the view checkboxes for a tag. The digital view also checks RMS, the AC/DC view checks
    /// all four boxes, and an unknown tag changes nothing.
    /// </summary>
    private void SwitchRMSCurveView(string typeTag)
    {
      if (typeTag.Equals("RMS"))
      {
        this.eaRmsCheckBox.Checked = true;
        this.eaCurvCheckBox.Checked = false;
        this.eaDigitChkBox.Checked = false;
      }
      else if (typeTag.Equals("WAVE"))
      {
        this.eaRmsCheckBox.Checked = false;
        this.eaCurvCheckBox.Checked = true;
        this.eaDigitChkBox.Checked = false;
      }
      else if (typeTag.Equals("DIGIT"))
      {
        this.eaRmsCheckBox.Checked = true;
        this.eaCurvCheckBox.Checked = false;
        this.eaDigitChkBox.Checked = true;
      }
      else if (typeTag.Equals("ACDC"))
      {
        this.eaRmsCheckBox.Checked = this.eaDigitChkBox.Checked = true;
        this.eaCurvCheckBox.Checked = this.chkAC1Hz.Checked = true;
      }
    }

    /// <summary>
    /// Both buttons start disabled, and each is enabled only when a neighbour exists. For example,
    /// with 3 events at index 2, Previous is enabled and Next is not, because 3 is not greater than
    /// 3.
    /// </summary>
    private void SetTaPreviousNextButtons()
    {
      taPreviousButton.Enabled = false;
      taNextButton.Enabled = false;

      if (currentlyShowedEventWithDataIndex > -1)
      {
        if (currentlyShowedEventWithDataIndex > 0)
          taPreviousButton.Enabled = true;

        if (eventsWithData.Count > currentlyShowedEventWithDataIndex + 1)
          taNextButton.Enabled = true;
      }
    }

    #endregion 
    
    #region Log things
    
    public void showEventLogButton_Click(object sender, EventArgs e)
    {
      SetLogFormPosition(eventLogGrid);
      eventLogGrid.Hide();
      eventLogGrid.Show();
    }

    /// <summary>
    /// Places a log window 250 pixels below this form's top edge and 500 pixels left of its right
    /// edge.
    /// </summary>
    private void SetLogFormPosition(Form logForm)
    {
      logForm.StartPosition = FormStartPosition.Manual;
      System.Drawing.Point pos = this.Location;
      pos.Offset(this.Width - 500, 250);
      logForm.Location = pos;
    }
    #endregion
    
    
    

    private void btnReportLog_Click(object sender, EventArgs e)
    {
      SetLogFormPosition(reportLogGrid);
      reportLogGrid.Hide();
      reportLogGrid.Show();
    }

    private void selectAllLeButton_Click(object sender, EventArgs e)
    {
      helper.selectAllLogEvents();
    }

    private void unselectAllLeButton_Click(object sender, EventArgs e)
    {
      helper.unselectAllLogEvents();
    }

    /// <summary>
    /// When harmonics are shown in percent of the fundamental, the fundamental row is disabled in
    /// all three harmonics tables.
    /// </summary>
    private void harmInPercCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      AnalysisHarmonicsModel.GetInstance().PercOfFundamental = harmInPercCheckBox.Checked;
      uiHarmForm.EnableFundamental(!harmInPercCheckBox.Checked);
      interHarmForm.EnableFundamental(!harmInPercCheckBox.Checked);
      powHarmForm.EnableFundamental(!harmInPercCheckBox.Checked);
    }


  }
}
