/*
 * Builds the viewer window's state and configures it in its constructor, in this order: culture,
 * license, saved channel selections, branding, helper windows, the ZedGraph control, the PQDif
 * background worker and localized texts. Events that carry data are kept in eventsWithData, and
 * currentlyShowedEventWithDataIndex picks the one on show, with -1 meaning none. On every repaint
 * the graph's paint handler passes each pane's visible X range to SetFilterBounds, and crosshair
 * moves are forwarded to the AnalyzeFormHelper. CheckUncheck walks the control tree to restore
 * saved checkbox states by Tag. When it reaches tabControl1 it also registers saved
 * individual-harmonic tags with AnalysisHarmonicsModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TeldaVo.Forms;
using ZalraNo;
using ZalraNo.Model;
using ZalraNo.Model.Event;
using ZalraNo.Utils;
using TeldaVo.Model;
using ZedGraph;



namespace TeldaVo
{
    using System.Globalization;
    using System.Threading;
    using ZalraNo.Model.Event;
    using TeldaVo.Utils;

    public partial class MPQViewer : Form
    {
        #region Members

        /// <summary>
        /// Stores the name as given, without checking it, so null or an empty string replaces the
        /// previous value too.
        /// </summary>
        public void ForceUnitName(string name)
        {
            unitNameForced = name;
        }


        #region CurrentlyShownEvent

        /// <summary>
        /// Starts empty and is changed only through ForceUnitName.
        /// </summary>
        private string unitNameForced = "";
        /// <summary>
        /// Holds the events that the viewer can step through; currentlyShowedEventWithDataIndex
        /// indexes into this list.
        /// </summary>
        private List<Event> eventsWithData = new List<Event>();
        /// <summary>
        /// -1 means no event is shown. Any other value must be a valid index into eventsWithData,
        /// or reading CurrentlyShownEvent throws ArgumentOutOfRangeException.
        /// </summary>
        private int currentlyShowedEventWithDataIndex = -1;
        /// <summary>
        /// Derived only from the index and never stored, so it always reflects the current list
        /// contents; for example, index 2 over five events yields the third event.
        /// </summary>
        private Event CurrentlyShownEvent
        {
            // The -1 check comes first so that the "nothing shown" case returns null instead of
            // indexing the list.
            get { return currentlyShowedEventWithDataIndex != -1 ? eventsWithData[currentlyShowedEventWithDataIndex] : null; }
        }
        #endregion

        #region Background workers

        /// <summary>
        /// Progress reporting and its three handlers are attached in the constructor, before any
        /// work can be started.
        /// </summary>
        private BackgroundWorker bgwPQDif = new BackgroundWorker();
        private WaitForm waitFormPQDif;
        #endregion

        /// <summary>
        /// Used in PQDif export
        /// </summary>
        public string CurrentSerialNumber = "";

        /// <summary>
        /// The constructor assigns a new instance to this field, so the instance created by this
        /// initializer is not the one that is configured and added to the form.
        /// </summary>
        public ZedGraphControlEx zedGraphControl = new ZedGraphControlEx();

        /// <summary>
        /// Starts as an empty collection.
        /// </summary>
        private ReportNormsCollection norms = new ReportNormsCollection();
        private ParameterCollection selectedNorm = new ParameterCollection();
        /// <summary>
        /// A plain pass-through to selectedNorm; the setter stores null or any collection without
        /// checking it.
        /// </summary>
        public ParameterCollection SelectedNorm
        {
            get
            {
                return selectedNorm;
            }
            set
            {
                selectedNorm = value;
            }
        }

        private Bitmap memoryImage;
        private Energy EnergyCalcForm;
        private ColorDialog colorDialog = new ColorDialog();

        private GraphPane selectedPane;
        private AnalyzeFormHelper helper;
        private MPQ_OverView summaryForm;

        /// <summary>
        /// Starts empty; the constructor does not set it.
        /// </summary>
        private string fullFilePath = "";
        /// <summary>
        /// Set from the constructor's filename argument.
        /// </summary>
        private string initialFileName = "";

        private EventLogGrid eventLogGrid;
        private ReportLogGrid reportLogGrid;
        private HarmonicsWithSlider harmSlider;

        private IndividualHarm uiHarmForm;
        private IndividualHarm interHarmForm;
        private IndividualHarm powHarmForm;

        private ConfigurationForm settingsForm;

        private System.Windows.Forms.TabPage lastPage;
        private List<System.Windows.Forms.TabPage> visitedTabs = new List<System.Windows.Forms.TabPage>();

        private string rms = "";
        private string curve = "";
        private string digit = "";

        /// <summary>
        /// Declares the Win32 GDI bit-block transfer, which copies a rectangle of pixels from a
        /// source device context to a destination. dwRop selects the raster operation.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        public static extern long BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        /// <summary>
        /// Hides the overview window instead of disposing it, so the same instance can be shown
        /// again. It does nothing if summaryForm was never assigned.
        /// </summary>
        public void CloseOverview()
        {
            if (summaryForm != null)
            {
                summaryForm.Hide();
            }
        }

        #region Localization
        /// <summary>
        /// Looks up resources under the base name "TeldaVo.OldResX.AnalyzeForm" in the executing
        /// assembly and is created together with the form.
        /// </summary>
        private System.Resources.ResourceManager resMan = 
            new System.Resources.ResourceManager("TeldaVo.OldResX.AnalyzeForm",
            System.Reflection.Assembly.GetExecutingAssembly());
        #endregion

        #endregion

        #region Controls

        /// <summary>
        /// Designer-managed container for components created by InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label fileNameLabel;
        private System.Windows.Forms.Label label131;
        private System.Windows.Forms.Button loadDataButton;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.Button reDrawButton;
        private System.Windows.Forms.Button unselectAllButton;
        /// <summary>
        /// Public, and CheckUncheck compares against it to decide when to run the
        /// individual-harmonic pass.
        /// </summary>
        public System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage eventAnalTabPage;
        /// <summary>
        /// CheckUncheck does not descend into this group box, so saved channel settings never
        /// change any checkbox placed inside it.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox22;
        private System.Windows.Forms.CheckBox eaCurvCheckBox;
        public System.Windows.Forms.CheckBox eaRmsCheckBox;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.Button vaI4Button;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.Button vaI3Button;
        private System.Windows.Forms.GroupBox groupBox20;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.Button vaI1Button;
        private System.Windows.Forms.GroupBox groupBox21;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.Button vaI2Button;
        private System.Windows.Forms.Button taNextButton;
        private System.Windows.Forms.Button taPreviousButton;
        private System.Windows.Forms.Label ea_triggerPhaseLabel;
        private System.Windows.Forms.Label ea_nominalVoltageLabel;
        private System.Windows.Forms.Label ea_eventTypeLabel;
        private System.Windows.Forms.Label ea_currEventLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.Button vaU4Button;
        private System.Windows.Forms.GroupBox groupBox5;
        public System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button vaU3Button;
        private System.Windows.Forms.GroupBox groupBox6;
        public System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Button vaU1Button;
        private System.Windows.Forms.GroupBox groupBox7;
        public System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.Button vaU2Button;
        private System.Windows.Forms.TabPage powerTabPage;
        private System.Windows.Forms.Button button_Energy_new;
        private System.Windows.Forms.Button button_Energy;
        private System.Windows.Forms.GroupBox groupBox26;
        private System.Windows.Forms.Button poPFTButton;
        private System.Windows.Forms.Button poCosTButton;
        private System.Windows.Forms.CheckBox checkBox27;
        private System.Windows.Forms.CheckBox checkBox28;
        private System.Windows.Forms.Button poSTButton;
        private System.Windows.Forms.Button poQTButton;
        private System.Windows.Forms.CheckBox checkBox29;
        private System.Windows.Forms.CheckBox checkBox30;
        private System.Windows.Forms.CheckBox checkBox31;
        private System.Windows.Forms.Button poPTButton;
        private System.Windows.Forms.GroupBox groupBox25;
        private System.Windows.Forms.Button poPF3Button;
        private System.Windows.Forms.Button poCos3Button;
        private System.Windows.Forms.CheckBox checkBox22;
        private System.Windows.Forms.CheckBox checkBox23;
        private System.Windows.Forms.Button poS3Button;
        private System.Windows.Forms.Button poQ3Button;
        private System.Windows.Forms.CheckBox checkBox24;
        private System.Windows.Forms.CheckBox checkBox25;
        private System.Windows.Forms.CheckBox checkBox26;
        private System.Windows.Forms.Button poP3Button;
        private System.Windows.Forms.GroupBox groupBox24;
        private System.Windows.Forms.Button poPF2Button;
        private System.Windows.Forms.Button poCos2Button;
        private System.Windows.Forms.CheckBox checkBox17;
        private System.Windows.Forms.CheckBox checkBox18;
        private System.Windows.Forms.Button poS2Button;
        private System.Windows.Forms.Button poQ2Button;
        private System.Windows.Forms.CheckBox checkBox19;
        private System.Windows.Forms.CheckBox checkBox20;
        private System.Windows.Forms.CheckBox checkBox21;
        private System.Windows.Forms.Button poP2Button;
        private System.Windows.Forms.GroupBox groupBox23;
        private System.Windows.Forms.Button poPF1Button;
        private System.Windows.Forms.Button poCos1Button;
        private System.Windows.Forms.CheckBox checkBox15;
        private System.Windows.Forms.CheckBox checkBox16;
        private System.Windows.Forms.Button poS1Button;
        private System.Windows.Forms.Button poQ1Button;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox checkBox14;
        private System.Windows.Forms.Button poP1Button;
        private System.Windows.Forms.TabPage flickerTabPage;
        private System.Windows.Forms.GroupBox groupBox70;
        private System.Windows.Forms.CheckBox checkBox137;
        private System.Windows.Forms.Button flU3PltButton;
        private System.Windows.Forms.CheckBox checkBox138;
        private System.Windows.Forms.Button flU3PstButton;
        private System.Windows.Forms.GroupBox groupBox71;
        private System.Windows.Forms.CheckBox checkBox139;
        private System.Windows.Forms.Button flU1PstButton;
        private System.Windows.Forms.CheckBox checkBox140;
        private System.Windows.Forms.Button flU1PltButton;
        private System.Windows.Forms.GroupBox groupBox72;
        private System.Windows.Forms.CheckBox checkBox141;
        private System.Windows.Forms.Button flU2PltButton;
        private System.Windows.Forms.CheckBox checkBox142;
        private System.Windows.Forms.Button flU2PstButton;
        private System.Windows.Forms.TabPage harmonicsTabPage;
        private System.Windows.Forms.CheckBox harmInPercCheckBox;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.CheckBox checkBox108;
        private System.Windows.Forms.Button hmI4Button;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.CheckBox checkBox109;
        private System.Windows.Forms.Button hmU4Button;
        private System.Windows.Forms.Button hmI3Button;
        private System.Windows.Forms.GroupBox groupBox19;
        private System.Windows.Forms.CheckBox checkBox111;
        private System.Windows.Forms.Button hmU3Button;
        private System.Windows.Forms.GroupBox groupBox50;
        private System.Windows.Forms.CheckBox checkBox112;
        private System.Windows.Forms.Button hmI1Button;
        private System.Windows.Forms.GroupBox groupBox51;
        private System.Windows.Forms.CheckBox checkBox113;
        private System.Windows.Forms.Button hmU1Button;
        private System.Windows.Forms.GroupBox groupBox53;
        private System.Windows.Forms.CheckBox checkBox115;
        private System.Windows.Forms.Button hmU2Button;
        private System.Windows.Forms.GroupBox groupBox54;
        private System.Windows.Forms.CheckBox checkBox116;
        private System.Windows.Forms.Button hmI2Button;
        private System.Windows.Forms.TabPage unbalanceTabPage;
        private System.Windows.Forms.GroupBox groupBox60;
        private System.Windows.Forms.CheckBox checkBox118;
        private System.Windows.Forms.Button ubZeroButton;
        private System.Windows.Forms.GroupBox groupBox61;
        private System.Windows.Forms.CheckBox checkBox119;
        private System.Windows.Forms.Button ubNegButton;
        private System.Windows.Forms.GroupBox groupBox62;
        private System.Windows.Forms.CheckBox checkBox120;
        private System.Windows.Forms.Button ubPercButton;
        private System.Windows.Forms.GroupBox groupBox63;
        private System.Windows.Forms.CheckBox checkBox121;
        private System.Windows.Forms.Button ubPosButton;
        private System.Windows.Forms.TabPage voltageCurrentTabPage;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBox84;
        private System.Windows.Forms.CheckBox checkBox85;
        private System.Windows.Forms.CheckBox checkBox86;
        private System.Windows.Forms.Button vcI4Button;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox checkBox87;
        private System.Windows.Forms.CheckBox checkBox88;
        private System.Windows.Forms.CheckBox checkBox89;
        private System.Windows.Forms.Button vcU4Button;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox checkBox90;
        private System.Windows.Forms.CheckBox checkBox91;
        private System.Windows.Forms.CheckBox checkBox92;
        private System.Windows.Forms.Button vcI3Button;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.CheckBox checkBox93;
        private System.Windows.Forms.CheckBox checkBox94;
        private System.Windows.Forms.CheckBox checkBox95;
        private System.Windows.Forms.Button vcU3Button;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.CheckBox checkBox96;
        private System.Windows.Forms.CheckBox checkBox97;
        private System.Windows.Forms.CheckBox checkBox98;
        private System.Windows.Forms.Button vcI1Button;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.CheckBox checkBox99;
        private System.Windows.Forms.CheckBox checkBox100;
        private System.Windows.Forms.CheckBox checkBox101;
        private System.Windows.Forms.Button vcU1Button;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.CheckBox checkBox102;
        private System.Windows.Forms.CheckBox checkBox103;
        private System.Windows.Forms.CheckBox checkBox104;
        private System.Windows.Forms.Button vcU2Button;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.CheckBox checkBox105;
        private System.Windows.Forms.CheckBox checkBox106;
        private System.Windows.Forms.CheckBox checkBox107;
        private System.Windows.Forms.Button vcI2Button;
        private System.Windows.Forms.TabPage GITabPage;
        private System.Windows.Forms.CheckBox GI_mean1;
        private System.Windows.Forms.Button GI_1_COLOR;
        private System.Windows.Forms.CheckBox GI_mean2;
        private System.Windows.Forms.Button GI_2_COLOR;
        private System.Windows.Forms.CheckBox GI_mean3;
        private System.Windows.Forms.Button GI_3_COLOR;
        private System.Windows.Forms.CheckBox GI_mean4;
        private System.Windows.Forms.Button GI_4_COLOR;
        public ZalraNo.Utils.NumericTextBox textBox_NominalVoltage;
        public System.Windows.Forms.CheckBox checkBox_ShowMinMaxLines;
        private System.Windows.Forms.TabPage frequencyTabPage;
        private System.Windows.Forms.GroupBox groupBox65;
        private System.Windows.Forms.CheckBox checkBox32;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generateReportToolStripMenuItem;
        public System.Windows.Forms.CheckBox checkBox_ShowNormLimits;
        private System.Windows.Forms.Label labelNorm;
        private System.Windows.Forms.ComboBox comboBoxNorm;
        private System.Windows.Forms.Button buttonSummary;
        private System.Windows.Forms.ToolStripMenuItem saveCommentsToolStripMenuItem;
        public System.Windows.Forms.CheckBox checkBoxShowFlaggedValues;
        private ZalraNo.Utils.PicturePanel picturePanelLogga;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkU3Ifl;
        private System.Windows.Forms.Button flU3IflBtn;
        private System.Windows.Forms.CheckBox chkU3Pstx;
        private System.Windows.Forms.Button flU3PstxBtn;
        private System.Windows.Forms.CheckBox chkU1Pstx;
        private System.Windows.Forms.Button flU1PstxBtn;
        private System.Windows.Forms.CheckBox chkU1Ifl;
        private System.Windows.Forms.Button flU1IflBtn;
        private System.Windows.Forms.CheckBox chkU2Ifl;
        private System.Windows.Forms.Button flU2IflBtn;
        private System.Windows.Forms.CheckBox chkU2Pstx;
        private System.Windows.Forms.Button flU2PstxBtn;
        private System.Windows.Forms.CheckBox chkCombine_U_I;
        private System.Windows.Forms.Button showEventLogbutton;
        private System.Windows.Forms.Label ea_Duration;
        private System.Windows.Forms.Label labelPhase;
        private System.Windows.Forms.Label ea_voltage;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.Label labelOfUnom;
        private System.Windows.Forms.Label labelVolt;
        private System.Windows.Forms.Label labelDur;
        private System.Windows.Forms.Label ea_Dir;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label ea_PercOfUnom;
        private System.Windows.Forms.Button btnReportLog;
        private System.Windows.Forms.GroupBox grTHDI3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.GroupBox groupBox32;
        private System.Windows.Forms.Button btnHarmSliderU;
        private System.Windows.Forms.Button btnIndHarm;
        private System.Windows.Forms.CheckBox eaDigitChkBox;
        private System.Windows.Forms.CheckBox chkAuto;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem installLicenseToolStripMenuItem;
        private System.Windows.Forms.Button btnAnalysisProfessional;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblClass;
        private System.Windows.Forms.ToolStripMenuItem pqdifToolStripMenuItem;
        private System.Windows.Forms.TabPage tabEnergy;
        private System.Windows.Forms.CheckBox chkReactExp;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.GroupBox grpEnergyReactive;
        private System.Windows.Forms.CheckBox chkReactImp;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.GroupBox grpEnergyActive;
        private System.Windows.Forms.CheckBox chkActImp;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.CheckBox chkActExp;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button btnPowHarmonics;
        private System.Windows.Forms.Button btnInterHarm;
        private System.Windows.Forms.GroupBox groupBox18;
        private System.Windows.Forms.Button btnEnergySummary;
        private System.Windows.Forms.CheckBox chkAC1Hz;

        #endregion

        /// <summary>
        /// filename is only kept in initialFileName here, caMode and independentApp are copied into
        /// static flags, and the mode flags decide branding and which controls are shown.
        /// </summary>
        public MPQViewer(string filename, bool caMode, bool independentApp)
        {
            // Set first, because it is a static flag that describes the whole run.
            FormControler.IndependentApp = independentApp;
            // The culture is only replaced when running as an independent application; otherwise
            // the thread's culture is left as it is.
            if (independentApp)
            {
                // en-US is the fallback used when the saved language setting cannot be turned into
                // a culture.
                CultureInfo culture = new CultureInfo("en-US");
                try
                {
                    // If the setting does not name a valid culture, the constructor throws and the
                    // empty catch keeps the en-US fallback.
                    culture = new CultureInfo(TeldaVo.Properties.Settings.Default.Language);
                }
                catch
                {
                }

                // Both UI culture and formatting culture are set before InitializeComponent and
                // before the texts below are assigned, so later work on this thread uses this
                // culture.
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = culture;
            }

            // Check for available license
            if (CheckLicense())
                AnalyzeControler.AdvancedLicense = true;

            // Creates every designer control; all control access below depends on this call coming
            // first.
            InitializeComponent();

            // The harmonic slider button starts visible and is hidden again below in the CAMode
            // and BELRANIXMode branches.
            btnHarmSliderU.Visible = true;
            // Enabling and showing the two advanced controls depends only on the license flag set
            // just above.
            btnAnalysisProfessional.Enabled = AnalyzeControler.AdvancedLicense;
            lblClass.Visible = AnalyzeControler.AdvancedLicense;
            // Check if user has setting for which channels should be shown
            try
            {
                // Channels are restored only when saving is enabled and the stored list is not
                // empty; otherwise the designer's checkbox states stay.
                if (TeldaVo.Properties.Settings.Default.SaveChannelsToView && TeldaVo.Properties.Settings.Default.ChannelsToView.Length > 0)
                {
                    // StringSplitOptions.None keeps empty entries, so "A;;B" gives "A", "", "B".
                    // Empty entries never match anything, because CheckUncheck ignores checkboxes
                    // whose Tag is empty.
                    string[] tags = TeldaVo.Properties.Settings.Default.ChannelsToView.Split(new string[] { ";" }, StringSplitOptions.None);

                    List<string> tagsList = new List<string>(tags);

                    // Starts at the form itself so that every tagged checkbox outside groupBox22
                    // is visited. If an exception is thrown midway, the catch below swallows it,
                    // and checkboxes already visited keep their new state.
                    CheckUncheck(this, tagsList);
                }
            }
            catch
            {
                // just ignore
            }

            // The static flag must be set before the two mode checks that follow, which read it.
            FormUtils.CAMode = caMode;
            // In CAMode the license-based visibility set earlier is overridden: the slider button,
            // the advanced-analysis button and lblClass are hidden whatever the license.
            if (FormUtils.CAMode)
            {
                // CAMode logo added right-aligned; the chain below adds no second logo in this
                // mode.
                this.Icon = TeldaVo.Properties.Resources.CAIxralin;
                picturePanelLogga.AddImage(
                Properties.Resources.Logo_Ixralin, ZalraNo.Utils.PicturePanel.PicturePanelAlign.RIGHT);
                btnHarmSliderU.Visible = btnAnalysisProfessional.Visible = lblClass.Visible = false;
            }

            // CAMode is tested before BELRANIXMode, so if both flags are set only the CAMode
            // branch runs. The default logo is added only when neither flag is set.
            if (FormUtils.CAMode)
            {
                this.Icon = TeldaVo.Properties.Resources.CAIxralin;
            }
            else if (FormUtils.BELRANIXMode)
            {
                // In BELRANIXMode the icon is cleared, no logo is added, and the same three
                // controls are hidden.
                this.Icon = null;
                btnHarmSliderU.Visible = btnAnalysisProfessional.Visible = lblClass.Visible = false;
            }
            else
            {
                picturePanelLogga.AddImage(
                    Properties.Resources.Calrevel_logga, ZalraNo.Utils.PicturePanel.PicturePanelAlign.RIGHT);
            }

            // Helper windows are created once here and held for the form's lifetime; each receives
            // this form as its owner argument.
            eventLogGrid = new EventLogGrid(this);

            reportLogGrid = new ReportLogGrid(this);

            // Obtained from HarmonicsWithSlider.GetInstance_U rather than constructed with this
            // form.
            harmSlider = HarmonicsWithSlider.GetInstance_U();

            // The three IndividualHarm windows differ only in the HarmonicType passed in, which
            // selects individual harmonics, interharmonics or power harmonics.
            uiHarmForm = new IndividualHarm(this, IndividualHarm.HarmonicType.IND_HARM);

            interHarmForm = new IndividualHarm(this, IndividualHarm.HarmonicType.INTERHARM);

            powHarmForm = new IndividualHarm(this, IndividualHarm.HarmonicType.POW_HARM);

            settingsForm = new ConfigurationForm();

            // Replaces the instance from the field initializer. Every setting below applies to
            // this new control, which is added to the form's Controls further down.
            zedGraphControl = new ZedGraph.ZedGraphControlEx();
            initialFileName = filename;


            // 
            // zedGraphControl
            // 
            this.zedGraphControl.IsEnableHPan = true;
            this.zedGraphControl.IsEnableVPan = true;
            this.zedGraphControl.IsEnableZoom = true;
            this.zedGraphControl.IsShowContextMenu = true;
            this.zedGraphControl.IsShowPointValues = false;
            this.zedGraphControl.Name = "zedGraphControl";
            this.zedGraphControl.PointDateFormat = "g";
            this.zedGraphControl.PointValueFormat = "0.00";
            // This later assignment is the one in effect, so point values are shown on hover.
            this.zedGraphControl.IsShowPointValues = true;
            this.zedGraphControl.simultaneousZooming = true;
            // Subscribes the context menu, zoom, paint and crosshair handlers to the new control
            // before it is added to the form.
            this.zedGraphControl.ContextMenuBuilder += new ZedGraphControl.ContextMenuBuilderEventHandler(zedGraphControl_ContextMenuBuilder);
            this.zedGraphControl.ZoomEvent += new ZedGraphControl.ZoomEventHandler(zedGraphControl_ZoomEvent);
            // The paint handler reapplies the filter bounds from each pane's X scale on every
            // repaint, so the bounds follow zooming and panning.
            this.zedGraphControl.Paint += new System.Windows.Forms.PaintEventHandler(this.zedGraphControl_Paint);
            this.zedGraphControl.EnableCrossHairs = true;
            this.zedGraphControl.CrossHairChanged += new ZedGraphControlEx.CrossHairChangeEventHandler(zedGraphControl_CrossHairChanged);
            // Added after configuration so the control joins the form's Controls already set up.
            this.Controls.Add(this.zedGraphControl);


            // This later format is the one in effect, so a value of 230.1 is shown as 230.1000.
            zedGraphControl.PointValueFormat = "0.0000";

            // Created after the graph control is set up, and it receives this form. The crosshair
            // handler calls helper without a null check, so it must exist before crosshairs
            // change.
            if (helper == null)
                helper = new TeldaVo.AnalyzeFormHelper(this);

            // The right panel starts disabled; nothing in this constructor enables it.
            rightPanel.Enabled = false;

            // Progress reporting must be turned on before the worker runs, or ReportProgress
            // throws InvalidOperationException.
            bgwPQDif.WorkerReportsProgress = true;
            bgwPQDif.DoWork += new DoWorkEventHandler(bgwPQDif_DoWork);
            bgwPQDif.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgwPQDif_RunWorkerCompleted);
            bgwPQDif.ProgressChanged += new ProgressChangedEventHandler(bgwPQDif_ProgressChanged);

            // Runs before the explicit text assignments below, so those assignments replace any
            // text this call set on the same controls.
            LocalizeFromOldResx(this);
            // Each input box gets the INPUT text followed by its number, for example INPUT + " 1"
            // for the first.
            GI_mean1.Text = AppTextsCalrevel.INPUT + " 1";
            GI_mean2.Text = AppTextsCalrevel.INPUT + " 2";
            GI_mean3.Text = AppTextsCalrevel.INPUT + " 3";
            GI_mean4.Text = AppTextsCalrevel.INPUT + " 4";
            // Both group boxes are left without a caption.
            groupBox18.Text = "";
            groupBox1.Text = "";
            // The previous and next buttons show only arrow characters, whatever the language.
            taPreviousButton.Text = "<";
            taNextButton.Text = ">";
            fileToolStripMenuItem.Text = AppTextsCalrevel.FILE_MENU;
            exitToolStripMenuItem.Text = AppTextsCalrevel.EXIT;
            settingsToolStripMenuItem.Text = AppTextsCalrevel.SETTINGS;
            settingsToolStripMenuItem1.Text = AppTextsCalrevel.SETTINGS;
            languageToolStripMenuItem.Text = AppTextsCalrevel.LANGUAGE;
            toolsToolStripMenuItem.Text = AppTextsCalrevel.TOOLS_MENU;
            generateReportToolStripMenuItem.Text = AppTextsCalrevel.CREATE_REPORT;
            helpToolStripMenuItem.Text = AppTextsCalrevel.HELP;
            installLicenseToolStripMenuItem.Text = AppTextsCalrevel.INSTALL_LICENSE;
            // Built from fixed words around the TO text, lower-cased with the current culture
            // chosen above; for example, a TO text of "To" gives "Export to PQDif".
            pqdifToolStripMenuItem.Text = "Export" + " " + AppTextsCalrevel.TO.ToLower() + " " + "PQDif";

            btnEnergySummary.Text = AppTexts_TeldaVo.SHOW_ENERGY_SUMMARY;

            labelNorm.Text = AppTextsCalrevel.NORM + ":";
            buttonSummary.Text = AppTextsCalrevel.SUMMARY;
            checkBoxShowFlaggedValues.Text = AppTexts_TeldaVo.SHOW_FLAGGED_VALUES;
            saveCommentsToolStripMenuItem.Text = AppTexts_TeldaVo.SAVE_COMMENTS;
            eventAnalTabPage.Text = AppTextsCalrevel.EVENTS + "/" + AppTextsCalrevel.REPORTS.ToLower();
            btnReportLog.Text = AppTextsCalrevel.REPORT_LOG;
            showEventLogbutton.Text = AppTextsCalrevel.EVENT_LOG;
            btnIndHarm.Text = AppTextsCalrevel.INDIVIDUAL_HARMONICS;
            btnHarmSliderU.Text = AppTexts_TeldaVo.IND_HARM_OVER_TIME + " " + "(U)";
            chkCombine_U_I.Text = AppTexts_TeldaVo.COMBINE_U_I_SAME_GRAPH;
            btnAnalysisProfessional.Text = AppTexts_TeldaVo.ADVANCED_ANALYSIS;

            eaDigitChkBox.Text = AppTexts_TeldaVo.DIGITAL_INPUTS_SHORT;

            // The base title depends on the mode flags, with CAMode taking precedence over
            // BELRANIXMode, and each base ends in a space so the following parts join cleanly.
            if (FormUtils.CAMode)
                this.Text = "Qual-View ";
            else if (FormUtils.BELRANIXMode)
                this.Text = "IPP Viewer ";
            else
                this.Text = "Calrevel PQ Viewer ";

            // The license marker is appended before the version, so it sits between the base title
            // and the version string.
            if (AnalyzeControler.AdvancedLicense)
                this.Text += "[Professional] ";

            // Ends the title with the executing assembly's four-part version string.
            this.Text += System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            labelPhase.Text = AppTextsCalrevel.PHASE;
            labelDur.Text = AppTextsCalrevel.DURATION;
            labelVolt.Text = AppTextsCalrevel.VOLTAGE;
            labelOfUnom.Text = AppTextsCalrevel.PERCENT_OF_UNOM;
            // labelComment is given the DIRECTION text.
            labelComment.Text = AppTextsCalrevel.DIRECTION;

            tabEnergy.Text = AppTextsCalrevel.ENERGY;
            grpEnergyActive.Text = AppTextsCalrevel.ACTIVE;
            grpEnergyReactive.Text = AppTextsCalrevel.REACTIVE;
            chkActImp.Text = chkReactImp.Text = AppTextsCalrevel.IMPORTED;
            chkActExp.Text = chkReactExp.Text = AppTextsCalrevel.EXPORTED;
            // The two harmonic buttons take their captions from LongTimeData.GetName for their
            // LtdType values instead of from the app text tables.
            btnInterHarm.Text = ZalraNo.Model.Event.LongTimeData.GetName(ZalraNo.Model.Event.LongTimeData.LtdType.INTERHARMONICS);
            btnPowHarmonics.Text = ZalraNo.Model.Event.LongTimeData.GetName(ZalraNo.Model.Event.LongTimeData.LtdType.POWER_HARMONICS);

            // When hosted by another application the menu bar is hidden, which removes the file,
            // settings, tools and help menus.
            if (!independentApp)
                menuStrip1.Visible = false;

            // Subscribed last, so the Shown handler is attached only once the form is fully set
            // up.
            this.Shown += new EventHandler(MainForm_Shown);
        }

        //	===========================================================================================
        private void zedGraphControl_Paint(object sender, PaintEventArgs e)
        {
            // Casts sender to ZedGraphControl, so this handler must only be attached to ZedGraph
            // controls; every pane in the master pane is processed.
            foreach (GraphPane pane in ((ZedGraphControl)sender).MasterPane.PaneList)
            {
                // Reads the current visible range, so after zooming a pane to 10..20 the call
                // below receives x1 = 10 and x2 = 20.
                double x1 = pane.XAxis.Scale.Min;
                double x2 = pane.XAxis.Scale.Max;

                // Runs for each pane independently, so panes with different X ranges each get
                // their own bounds.
                SetFilterBounds(pane, x1, x2);
            }
        }

        /// <summary>
        /// Get info for cross hair position drawn on graph and display it in all graphs
        /// </summary>
        private void zedGraphControl_CrossHairChanged(ZedGraphControl sender, GraphPane pane)
        {
            // The second argument is true on every tab except the event analysis tab.
            helper.DrawCrossHairInfo(pane, tabControl1.SelectedTab != eventAnalTabPage);
        }

        /// <summary>
        /// Gets list of tags and (un)checks appropriate boxes
        /// </summary>
        private void CheckUncheck(Control c, List<string> chkBoxTags)
        {
            // Recursive: a checkbox is handled as a leaf, and any other control except groupBox22
            // has its children visited depth-first.
            CheckBox chk = c as CheckBox;

            if (chk != null)
            {
                // The as-cast yields null for non-string tags, so those checkboxes are treated
                // like untagged ones and left unchanged.
                string tag = chk.Tag as string;

                // Only tagged checkboxes are touched; untagged ones keep their designer or user
                // state.
                if (!string.IsNullOrEmpty(tag))
                {
                    // List.Contains uses ordinal, case-sensitive string equality, so a box tagged
                    // "U1" is checked only when the list holds "U1" exactly, not "u1".
                    if (chkBoxTags.Contains(tag))
                    {
                        chk.Checked = true;
                    }
                    else
                    {
                        // A tagged box missing from the list is cleared, so the saved list fully
                        // defines which tagged boxes end up checked.
                        chk.Checked = false;
                    }
                }
            }
            else if (!c.Equals(groupBox22))
            {
                foreach (Control child in c.Controls)
                {
                    CheckUncheck(child, chkBoxTags);
                }
            }

            // Find all chk boxes available in Anal. Graphs that are individual harmonics and check
            // the ones that are saved in setting file id they are correct
            if (c.Equals(tabControl1))
            {

                // Runs when the recursion is at tabControl1, after its children have been visited.
                // A tag listed twice is passed to AddUIVal twice.
                foreach (string s in chkBoxTags)
                {
                    // Only tags starting with "INDH_" are treated as individual harmonics; the
                    // earlier checkbox matching already handled the others.
                    if (s.StartsWith("INDH_"))
                    {
                        // A tag with fewer than three parts throws IndexOutOfRangeException, and a
                        // harmonic number that is not an integer throws FormatException. Both are caught,
                        // so that tag is skipped without stopping the others.
                        try
                        {
                            // Only the second and third parts are used, so a channel name containing
                            // "_" is cut at the first underscore. Any parts after the third are
                            // ignored.
                            string[] tagDetails = s.Split(new string[] { "_" }, StringSplitOptions.None);

                            // For the tag "INDH_U1_5", channel becomes "U1" and harmNo becomes 5.
                            string channel = tagDetails[1];
                            // int.Parse uses the thread culture set in the constructor.
                            int harmNo = int.Parse(tagDetails[2]);
                            // Every restored harmonic is registered with Color.Black, whatever
                            // color it had when it was saved.
                            AnalysisHarmonicsModel.GetInstance().AddUIVal(channel, harmNo, Color.Black);
                        }
                        catch
                        {
                            // ignore chk box tag, not an individual harmonic
                        }
                    }
                }
            }
        }




    }
}
