/*
 * Shows a grid of checkboxes, with one row for each harmonic number from 1 to 50 and one column
 * for each of eight channels, so the user can choose which harmonics to plot and with what colour.
 * UpdateTable rebuilds the grid from the current data and restores earlier choices from
 * AnalysisHarmonicsModel. SetHarmonicsValuesToShow writes the checked cells back to that model.
 * The model entries for the active HarmonicType are cleared first, then each checked cell is added
 * with its channel, harmonic number and colour. Every cell is a panel that holds a hidden colour
 * button at index 0 and a checkbox at index 1; most methods reach the checkbox through that fixed
 * order. Colours come from a shared palette that is handed out in turn as cells are first checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TeldaVo.Model;
using ZalraNo;
using ZalraNo.Model.Event;
using TeldaVo.Utils;
namespace TeldaVo
{
    public partial class IndividualHarm : Form
    {
        /// <summary>
        /// Selects the column labels, the window title and the model lists used by
        /// SetHarmonicsValuesToShow.
        /// </summary>
        public enum HarmonicType { IND_HARM, INTERHARM, POW_HARM}

        /// <summary>
        /// Stored by the constructor; the code shown never reads it.
        /// </summary>
        MPQViewer main;
        ColorDialog colorDialog;
        /// <summary>
        /// Selects which model Reset and Add calls SetHarmonicsValuesToShow makes, and which
        /// columns UpdateTable disables.
        /// </summary>
        HarmonicType type;
        /// <summary>
        /// Position in mainPalette of the next colour GetColor hands out; UpdateTable sets it back
        /// to 0.
        /// </summary>
        int colorIndex;
        public HarmonicType Type
        {
            get { return type; }
            set { type = value; }
        }
        
        /// <summary>
        /// Must run after InitializeComponent because it writes to the checkbox controls. It also
        /// replaces channelNames, so UpdateTable has to run afterwards for the headers to match.
        /// Only the individual-harmonics type leaves the U/I show checkboxes visible.
        /// </summary>
        public void SetType(HarmonicType type)
        {
            this.type = type;
            if (type == HarmonicType.POW_HARM)
            {
                Text = LongTimeData.GetName(LongTimeData.LtdType.POWER_HARMONICS);
                chekShowU.Text = "P";
                chkShowI.Text = "Q";
                // Index 0 is an empty placeholder so that channel index i lines up with grid
                // column i and with harmsToDisplayGrid[i - 1].
                channelNames = new string[] { "", "P1", "P2", "P3", "P4", "Q1", "Q2", "Q3", "Q4" };
                chkShowI.Visible = chekShowU.Visible = false;
                return;
            }

            chekShowU.Text = "U";
            chkShowI.Text = "I";
            channelNames = new string[] { "", "U1", "U2", "U3", "U4", "I1", "I2", "I3", "I4" };
            if (type == HarmonicType.INTERHARM)
            {
                Text = LongTimeData.GetName(LongTimeData.LtdType.INTERHARMONICS);
                chkShowI.Visible = chekShowU.Visible = false;
                return;
            }
            Text = AppTextsCalrevel.INDIVIDUAL_HARMONICS;
            chkShowI.Enabled = true;
        }

        
        public IndividualHarm(MPQViewer mainForm, HarmonicType hType)
        {
            main = mainForm;
            type = hType;
            InitializeComponent();
            // Called after InitializeComponent so the controls it touches exist; the assignment to
            // type above is repeated inside it.
            SetType(hType);

            label2.Text = AppTextsCalrevel.UNCHECK + ":";
            btnCheckEven.Text = AppTexts_TeldaVo.EVEN;
            btnCheckOdd.Text = AppTexts_TeldaVo.ODD;
            btnCheckAll.Text = AppTexts_TeldaVo.ODD + " + " + AppTexts_TeldaVo.EVEN.ToLower();
            btnUncheckAll.Text = AppTextsCalrevel.UNCHECK_ALL;
            btnClose.Text = AppTextsCalrevel.CLOSE;

            DoubleBuffered = true;

            Icon = Properties.Resources.Calrevel;
            // Later checks override earlier ones, so BELRANIXMode wins over CAMode.
            if (FormUtils.CAMode)
            {
                Icon = Properties.Resources.CAIxralin;
            }
            if (FormUtils.BELRANIXMode)
            {
                Icon = null;
            }

            // Builds 64 colours: the 32 base colours first, then the same 32 brightened by 50
            // percent through GetPalette. The palette must be filled before any cell can be
            // checked, because GetColor indexes into it.
            colorDialog = new ColorDialog();
            List<Color[]> palettes = new List<Color[]>();
            palettes.Add(palette1);
            palettes.Add(palette2);
            palettes.Add(palette3);
            palettes.Add(palette4);
            foreach (Color[] palette in palettes)
            {
                foreach (Color c in palette)
                {
                    mainPalette.Add(c);
                }
            }
            foreach (Color[] palette in palettes)
            {
                foreach (Color c in GetPalette(palette, 50, 50, 50))
                {
                    mainPalette.Add(c);
                }
            }


            // While the scrollbar thumb is dragged, layout is suspended, and it is resumed on any
            // other scroll event.
            pTable.Scroll += new ScrollEventHandler(pTable_Scroll);

            // The row and column menus read their target from their Tag, which the label
            // MouseHover handlers set before the menu opens.
            ToolStripItem checkAllItem = rowMenu.Items.Add(AppTextsCalrevel.CHECK_ALL);
            checkAllItem.Click += new EventHandler(rowCheckAll_Click);

            ToolStripItem uncheckAllItem = rowMenu.Items.Add(AppTextsCalrevel.UNCHECK_ALL);
            uncheckAllItem.Click += new EventHandler(rowUnCheckAll_Click);

            ToolStripItem columnUncheckAllItem = columnMenu.Items.Add(AppTextsCalrevel.UNCHECK_ALL);
            columnUncheckAllItem.Click += new EventHandler(colUncheckAll_Click);
        }

        /// <summary>
        /// Tag holds the 1-based channel index stored on the header label, so it can be passed
        /// straight to SetChecked as the column.
        /// </summary>
        void colUncheckAll_Click(object sender, EventArgs e)
        {
            int col = (int)columnMenu.Tag;

            for (int i = 1; i <= noOfHarmonics; i++)
            {
                SetChecked(i, col, false);
            }

        }

        void rowUnCheckAll_Click(object sender, EventArgs e)
        {
            int row = (int)rowMenu.Tag;
            // Columns 1 to 8 match the eight channel names after the placeholder at index 0.
            for (int i = 1; i < 9; i++)
            {
                SetChecked(row, i, false);
            }
        }

        void rowCheckAll_Click(object sender, EventArgs e)
        {
            int row = (int)rowMenu.Tag; 
            for (int i = 1; i < 9; i++)
            {
                SetChecked(row, i, true);
            }
        }

        /// <summary>
        /// Row is the harmonic number, because entry 0 of each column list is the header panel; col
        /// is the 1-based channel index. A disabled checkbox keeps its state, so bulk check and
        /// uncheck actions skip disabled channels and the disabled fundamental row.
        /// </summary>
        void SetChecked(int row, int col, bool check)
        {
            List<Panel> thisCol = harmsToDisplayGrid[col - 1];

            Panel thisCell = thisCol[row];
            // Controls[1] is the checkbox because CreateCell adds the colour button first;
            // cellCheckBox_CheckedChanged and SetHarmonicsValuesToShow rely on the same order.
            CheckBox chk = (CheckBox)thisCell.Controls[1];
            if (chk.Enabled)
            {
                chk.Checked = check;
            }
        }

        /// <summary>
        /// Disabling a cell also unchecks it, so a disabled channel never stays selected when
        /// SetHarmonicsValuesToShow reads the grid.
        /// </summary>
        void SetEnabled(int row, int col, bool enabled)
        {
            List<Panel> thisCol = harmsToDisplayGrid[col - 1];

            Panel thisCell = thisCol[row];
            CheckBox chk = (CheckBox)thisCell.Controls[1];
            if (!enabled)
            {
                chk.Checked = false;
            }
            chk.Enabled = enabled;
        }

        void pTable_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.ThumbTrack)
            {
                pTable.SuspendLayout();
            }
            else
            {
                pTable.ResumeLayout();               
            }
        }


        /// <summary>
        /// Resets colorIndex so colours are handed out from the start of the palette again. Without
        /// data (Mpq null) the old grid and its controls are left in place, and only the enabling
        /// and the restored checks run.
        /// </summary>
        public void UpdateTable()
        {
            colorIndex = 0;
            MPQ mpq = AnalyzeControler.Mpq;
            if (mpq != null)
            {
                harmsToDisplayGrid.Clear();
                pTable.SuspendLayout();
                // The controls are copied out first so they can still be disposed after Clear has
                // emptied the collection.
                List<Control> oldControls = new List<Control>();
                foreach (Control c in pTable.Controls)
                {
                    oldControls.Add(c);
                }
                pTable.Controls.Clear();
                foreach (Control c in oldControls)
                {
                    DisposeTableControl(c);
                }
                // Row panels start one row height down, so y = 0 is left for the header panels
                // that AddColumn places.
                int yPos = heightRow;
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    Panel pRow = new Panel();
                    // Panels are one pixel larger than the step between them, so neighbouring
                    // FixedSingle borders overlap into one line.
                    pRow.Size = new Size(widthCol1 + 1, heightRow + 1);
                    Label l = new Label();
                    l.Text = no.ToString();
                    l.ContextMenuStrip = rowMenu;
                    l.MouseHover += new EventHandler(rowLabel_MouseHover);
                    l.Font = new Font(l.Font, FontStyle.Bold);
                    l.Width = 30;
                    pRow.Controls.Add(l);
                    pTable.Controls.Add(pRow);
                    pRow.BorderStyle = BorderStyle.FixedSingle;
                    pRow.Location = new Point(0, yPos);
                    yPos += heightRow;
                    l.TextAlign = ContentAlignment.MiddleRight;
                }


                // Each column list holds the header panel at index 0 and then noOfHarmonics cells,
                // so list index equals harmonic number.
                for (int i = 1; i < channelNames.Length; i++)
                {
                    List<Panel> thisHarmColumn = new List<Panel>();
                    
                    Label headerText = new Label();
                    headerText.Text = channelNames[i];
                    headerText.Font = new Font(headerText.Font, FontStyle.Bold);

                    headerText.Width = widthColOthers - 10;
                    headerText.TextAlign = ContentAlignment.MiddleRight;
                    // The 1-based channel index that headerText_MouseHover copies into
                    // columnMenu.Tag.
                    headerText.Tag = i;
                    headerText.ContextMenuStrip = columnMenu;
                    headerText.MouseHover += new EventHandler(headerText_MouseHover);

                    Panel headerPanel = new Panel();
                    headerPanel.BorderStyle = BorderStyle.FixedSingle;
                    headerPanel.Controls.Add(headerText);
                    headerPanel.Size = new Size(widthColOthers + 1, heightRow + 1);
                    thisHarmColumn.Add(headerPanel);

                    for (int noharm = 1; noharm <= noOfHarmonics; noharm++)
                    {
                        thisHarmColumn.Add(CreateCell());
                    }
                    harmsToDisplayGrid.Add(thisHarmColumn);
                }

                // Columns start right of the row-number column: with widths 35 and 50, channel 1
                // is at x 35, channel 2 at x 85, and so on.
                int curXPos = widthCol1;
                foreach (List<Panel> col in harmsToDisplayGrid)
                {
                    AddColumn(col, curXPos);
                    curXPos += widthColOthers;
                }
            }

            if (harmsToDisplayGrid.Count > 0)
            {
                // When the model shows values as a percentage of the fundamental, row 1 is
                // unchecked and disabled in every column.
                EnableFundamental(!AnalysisHarmonicsModel.GetInstance().PercOfFundamental);
            }
            pTable.ResumeLayout();
            pTable.Refresh();

            // Earlier choices are read from GetUIHarmonics for every HarmonicType. A harmonic
            // number outside 1 to 50 makes SetChecked throw, and the empty catch skips that entry.
            Dictionary<String, List<DisplayedHarmonic>> theseHarmonics = AnalysisHarmonicsModel.GetInstance().GetUIHarmonics();
            for (int i = 1; i < channelNames.Length; i++)
            {
                string name = channelNames[i];
                if (theseHarmonics.ContainsKey(name))
                {
                    foreach (DisplayedHarmonic harm in theseHarmonics[name])
                    {
                        try
                        {
                            SetChecked(harm.HarmNo, i, true);
                        }
                        catch { }
                    }
                }
            }

            if (mpq != null)
            {
                try
                {
                    // This runs after the restore loop, so any restored check in a disabled cell
                    // is cleared again by SetEnabled.
                    if (type == HarmonicType.POW_HARM)
                    {
                        LongTimeData ltd = mpq.LongTimeDataHelper.PowerHarmonics;
                        bool showQ = true;
                        if (ltd != null)
                        {
                            // When the record's Id is this value, Q1 to Q3 are disabled as well as
                            // Q4. P4 (column 4) and Q4 (column 8) are always disabled for power
                            // harmonics.
                            if (ltd.Id == "0015")
                            {
                                showQ = false;
                            }
                        }

                        for (int i = 1; i <= noOfHarmonics; i++)
                        {
                            SetEnabled(i, 4, false);
                            SetEnabled(i, 8, false);

                            if (!showQ)
                            {
                                SetEnabled(i, 5, false);
                                SetEnabled(i, 6, false);
                                SetEnabled(i, 7, false);
                            }
                        }
                    }
                    else if (type == HarmonicType.INTERHARM)
                    {
                        // For interharmonics the current columns I1 to I4 (5 to 8) are disabled,
                        // leaving only the voltage columns.
                        for (int i = 5; i < 9; i++)
                        {
                            for (int noharm = 1; noharm <= noOfHarmonics; noharm++)
                            {
                                SetEnabled(noharm, i, false);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The bold fonts on the child labels are created by UpdateTable for each label, so they
        /// are collected first and disposed after the control is.
        /// </summary>
        private static void DisposeTableControl(Control c)
        {
            List<Font> fonts = new List<Font>();
            foreach (Control child in c.Controls)
            {
                if (child is Label)
                {
                    fonts.Add(child.Font);
                }
            }
            c.Dispose();
            foreach (Font f in fonts)
            {
                f.Dispose();
            }
        }

        void headerText_MouseHover(object sender, EventArgs e)
        {
            Label l = (Label)sender;
            columnMenu.Tag = l.Tag;
        }

        void rowLabel_MouseHover(object sender, EventArgs e)
        {
            Label l = (Label)sender;
            // The row label's text is the harmonic number, so parsing it gives the row that the
            // row menu handlers pass to SetChecked.
            rowMenu.Tag = int.Parse(l.Text);
        }

        void AddColumn(List<Panel> column, int xPos)
        {
            int curY = 0;
            foreach (Panel p in column)
            {
                pTable.Controls.Add(p);
                p.Location = new Point(xPos, curY);
                curY += heightRow;
            }
        }

        /// <summary>
        /// Child order is fixed: the colour button is added first (index 0) and the checkbox second
        /// (index 1). SetChecked, SetEnabled, EnableFundamental and the handlers all cast by these
        /// indexes.
        /// </summary>
        private Panel CreateCell()
        {
            Panel retVal = new Panel();
            Button b = new Button();
            b.Size = new Size(16, 16);
            b.Text = "";
            b.BackColor = Color.Transparent;
            retVal.Controls.Add(b);
            b.Location = new Point(5, 3);
            b.Click += new EventHandler(colorButton_Click);
            b.Visible = false;

            CheckBox chk = new CheckBox();
            chk.Text = "";
            retVal.Controls.Add(chk);
            chk.Location = new Point(24, 0);
            chk.CheckedChanged += new EventHandler(cellCheckBox_CheckedChanged);

            retVal.Size = new Size(widthColOthers + 1, heightRow + 1);
            retVal.BorderStyle = BorderStyle.FixedSingle;

            return retVal;
        }

        void cellCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox thisCheckBox = sender as CheckBox;
            if (thisCheckBox != null)
            {
                Panel containingPanel = (Panel)thisCheckBox.Parent;
                Button b = (Button)containingPanel.Controls[0];
                // A colour is taken from the palette only the first time a cell is checked.
                // Unchecking hides the button but keeps its colour, so checking the cell again
                // shows the same colour.
                if (thisCheckBox.Checked && b.BackColor == Color.Transparent)
                {
                    b.BackColor = GetColor();
                }
                b.Visible = thisCheckBox.Checked;
            }
        }

        void colorButton_Click(object sender, EventArgs e)
        {
            Button clickedButton = (Button)sender;
            // The dialog opens on the cell's current colour. On OK the chosen colour also
            // overwrites the palette entry at colorIndex, which is the one GetColor returns next.
            colorDialog.Color = clickedButton.BackColor;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                clickedButton.BackColor = colorDialog.Color;
                mainPalette[colorIndex] = colorDialog.Color;
            }
        }

        int widthCol1 = 35;
        int widthColOthers = 50;
        int heightRow = 24;
        /// <summary>
        /// The number of harmonic rows, and the upper limit the TextChanged validators accept.
        /// </summary>
        int noOfHarmonics = 50;
        /// <summary>
        /// One list per channel in channelNames order; each list holds the header panel and then
        /// one cell per harmonic.
        /// </summary>
        List<List<Panel>> harmsToDisplayGrid  = new List<List<Panel>>();

        ContextMenuStrip rowMenu = new ContextMenuStrip();
        ContextMenuStrip columnMenu = new ContextMenuStrip();

        string[] channelNames = new string[] { "", "U1", "U2", "U3", "U4", "I1", "I2", "I3", "I4" };

        List<Color> mainPalette = new List<Color>();

        Color[] palette1 = new Color[] {Color.Red,  Color.Green, Color.Blue, Color.Purple, Color.FromArgb(255, 128, 0), 
             Color.Lime, Color.FromArgb(0, 192, 192), Color.Magenta};

        Color[] palette2 = new Color[] {Color.Gray, Color.DarkSlateBlue, Color.DarkSalmon,
            Color.Maroon, Color.Violet, Color.DarkKhaki, Color.Olive, Color.Yellow};
        
        Color[] palette3 = new Color[]{
            Color.DarkMagenta, Color.Turquoise,
            Color.Navy, Color.RosyBrown, Color.DarkSeaGreen, Color.Firebrick, Color.Black, Color.ForestGreen};

        Color[] palette4 = new Color[] {Color.DarkGoldenrod, Color.IndianRed,  Color.Brown,
            Color.DarkOliveGreen, Color.Indigo, Color.YellowGreen, Color.DarkCyan, Color.Orange};

        #region colors
        /// <summary>
        /// Returns the entry at colorIndex and then advances, going back to 0 after the last entry,
        /// so with 64 colours the 65th checked cell gets the first colour again.
        /// </summary>
        Color GetColor()
        {            
            
            Color c = mainPalette[colorIndex];
            colorIndex++;
            if (colorIndex >= mainPalette.Count)
            {
                colorIndex = 0;
            }
            return c;            
           
        }

        static Color[] GetPalette(Color[] palette, int diffR, int diffG, int diffB)
        {            
            Color[] retVal = new Color[palette.Length];
            for (int i = 0; i < palette.Length; i++)
            {
                retVal[i] = ChangeColorWithLimitsCheck(palette[i], diffR, diffG, diffB);
            }
            return retVal;
        }

        /// <summary>
        /// Each channel is first raised to at least 20 and then scaled by (100 + diff) percent. A
        /// positive diff adds another 2 × diff to channels that started below 70, and the result is
        /// clamped to 0 to 255. Example with Red (255, 0, 0) and diff 50: R is 255 × 1.5 = 382.5,
        /// rounded to 382 and clamped to 255; G and B are 20 × 1.5 = 30, plus 100, so 130. The
        /// result is (255, 130, 130).
        /// </summary>
        static Color ChangeColorWithLimitsCheck(Color c, int diffR, int diffG, int diffB)
        {
            int newR = Math.Max((int)c.R, 20);
            int newG = Math.Max((int)c.G, 20);
            int newB = Math.Max((int)c.B, 20);


            newR = (int)Math.Round(((100 + diffR)/100.0) * newR);
            newG = (int)Math.Round(((100 + diffG)/100.0) * newG);
            newB = (int)Math.Round(((100 + diffB) / 100.0) * newB);
            
            if (diffR > 0 && c.R < 70)
            {
                newR += diffR * 2;
            }
            if (diffG > 0 && c.G < 70)
            {
                newG += diffG * 2;
            }
            if (diffB > 0 && c.B < 70)
            {
                newB += diffB * 2;
            }

            newR = Math.Min(255, newR);
            newR = Math.Max(0, newR);
            newG = Math.Min(255, newG);
            newG = Math.Max(0, newG);
            newB = Math.Min(255, newB);
            newB = Math.Max(0, newB);

            return Color.FromArgb(newR, newG, newB);
        }
        #endregion

        #region UI
        /// <summary>
        /// Closing is cancelled and the form is hidden instead, so the same instance and its
        /// checkbox state stay in use.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();            
        }

        /// <summary>
        /// Needs the grid built by UpdateTable, because it indexes harmsToDisplayGrid for all eight
        /// columns. It clears the model list for the current type, then adds each checked cell with
        /// its channel name, its row index as the harmonic number, and its button colour.
        /// </summary>
        public void SetHarmonicsValuesToShow()
        {

            switch (type)
            {
                case HarmonicType.IND_HARM:
                    AnalysisHarmonicsModel.GetInstance().ResetUIHarm();
                    break;
                case HarmonicType.INTERHARM:
                    AnalysisHarmonicsModel.GetInstance().ResetInterHarm();
                    break;
                case HarmonicType.POW_HARM:
                    AnalysisHarmonicsModel.GetInstance().ResetPowHarm();
                    break;
                default:
                    break;
            }

            for (int i = 1; i < 9; i++)
            {
                string channel = channelNames[i];
                List<Panel> thisColumn = harmsToDisplayGrid[i-1];
                for (int harmNo = 1; harmNo < thisColumn.Count; harmNo++)
                {
                    Panel thisCell = thisColumn[harmNo];
                    Button b = (Button)thisCell.Controls[0];
                    CheckBox chk = (CheckBox)thisCell.Controls[1];
                    if (chk.Checked)
                    {                  
                        switch (type)
                        {
                            case HarmonicType.IND_HARM:
                                AnalysisHarmonicsModel.GetInstance().AddUIVal(channel, harmNo, b.BackColor);
                                break;
                            case HarmonicType.INTERHARM:
                                AnalysisHarmonicsModel.GetInstance().AddInterVal(channel, harmNo, b.BackColor);
                                break;
                            case HarmonicType.POW_HARM:
                                AnalysisHarmonicsModel.GetInstance().AddPowVal(channel, harmNo, b.BackColor);
                                break;
                            default:
                                break;
                        }                        
                    }
                }
            }            
        }
        #endregion


        /// <summary>
        /// The whole row-1 cell panel is enabled or disabled, not just the checkbox; in WinForms a
        /// child of a disabled panel also reports Enabled false, so SetChecked leaves the
        /// fundamental alone.
        /// </summary>
        internal void EnableFundamental(bool enable)
        {                        

            for (int i = 1; i < 9; i++)
            {
                List<Panel> thisColumn = harmsToDisplayGrid[i - 1];

                Panel thisCell = thisColumn[1];
                CheckBox chk = (CheckBox)thisCell.Controls[1];


                if (!enable)
                {
                    chk.Checked = false;
                }

                thisCell.Enabled = enable;
            }
        }

        #region top panel handlers
        /// <summary>
        /// Checks the even harmonics from 2 to the entered maximum in every enabled column and
        /// unchecks all other rows, including row 1. With 10 it checks 2, 4, 6, 8 and 10. Parse
        /// does not fail here because txtMaxEven_TextChanged disables the button unless the text is
        /// a valid number.
        /// </summary>
        private void btnCheckEven_Click(object sender, EventArgs e)
        {
            int max = int.Parse(txtMaxEven.Text);
            for (int i = 1; i < 9; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    if (no >= 2 && no <= max && no % 2 == 0)
                    {
                        SetChecked(no, i, true);
                    }
                    else
                    {
                        SetChecked(no, i, false);
                    }
                }
            }
        }

        private void btnCheckOdd_Click(object sender, EventArgs e)
        {
            // With the default 11, harmonics 3, 5, 7, 9 and 11 are checked. Row 1 fails the no >=
            // 2 test and is unchecked.
            int max = int.Parse(txtMaxOdd.Text);
            for (int i = 1; i < 9; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    if (no >= 2 && no <= max && no % 2 !=0)
                    {
                        SetChecked(no, i, true);
                    }
                    else
                    {
                        SetChecked(no, i, false);
                    }
                }
            }
        }

        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            // Checks every harmonic from 2 to the maximum, so the default 10 checks rows 2 to 10.
            int max = int.Parse(txtMax_All.Text);
            for (int i = 1; i < 9; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    if (no >= 2 && no <= max )
                    {
                        SetChecked(no, i, true);
                    }
                    else
                    {
                        SetChecked(no, i, false);
                    }
                }
            }
        }

        private void btnUncheckAll_Click(object sender, EventArgs e)
        {
            UncheckAll();
        }

        private void txtMaxOdd_TextChanged(object sender, EventArgs e)
        {
            int odd = 0;
            if ( !int.TryParse(txtMaxOdd.Text, out odd))
            {
                btnCheckOdd.Enabled = false;
                return;
            }

            // An odd maximum from 5 to noOfHarmonics is accepted: 11 enables the button, while 4
            // or 51 disables it.
            if (odd % 2 == 0 || odd < 5 || odd > noOfHarmonics)
            {
                btnCheckOdd.Enabled = false;
                return;
            }

            btnCheckOdd.Enabled = true;

        }

        private void txtMaxEven_TextChanged(object sender, EventArgs e)
        {
            int even = 0;
            if (!int.TryParse(txtMaxEven.Text, out even))
            {
                btnCheckEven.Enabled = false;
                return;
            }


            // An even maximum from 4 to noOfHarmonics is accepted; odd values, or values such as 2
            // and 52, disable the button.
            if (even % 2 != 0 || even < 4 || even > noOfHarmonics)
            {
                btnCheckEven.Enabled = false;
                return;
            }

            btnCheckEven.Enabled = true;
        }



        private void txtMax_All_TextChanged(object sender, EventArgs e)
        {
            int max = 0;
            if (!int.TryParse(txtMax_All.Text, out max))
            {
                btnCheckAll.Enabled = false;
                return;
            }

            // Any maximum from 3 to noOfHarmonics is accepted.
            if (max < 3 || max > noOfHarmonics)
            {
                btnCheckAll.Enabled = false;
                return;
            }

            btnCheckAll.Enabled = true;
        }
        #endregion

        internal void UncheckAll()
        {
            for (int i = 1; i < 9; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {                    
                    SetChecked(no, i, false);                    
                }
            }
        }

        /// <summary>
        /// Turns the current columns 5 to 8 on or off; turning them off also unchecks them through
        /// SetEnabled.
        /// </summary>
        private void chkShowI_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 5; i < 9; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    SetEnabled(no, i, chkShowI.Checked);
                }
            }            
        }

        private void chekShowU_CheckedChanged(object sender, EventArgs e)
        {

            // The voltage columns 1 to 4 are switched the same way.
            for (int i = 1; i < 5; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    SetEnabled(no, i, chekShowU.Checked);
                }
            }  
        }

        /// <summary>
        /// Unlike the show checkboxes, these two handlers only uncheck and leave the cells enabled.
        /// </summary>
        private void btnUncheckU_Click(object sender, EventArgs e)
        {
            for (int i = 1; i < 5; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    SetChecked(no, i, false);
                }
            }       
        }

        private void btnUncheckI_Click(object sender, EventArgs e)
        {
            for (int i = 5; i < 9; i++)
            {
                for (int no = 1; no <= noOfHarmonics; no++)
                {
                    SetChecked(no, i, false);
                }
            }  
        }

        /// <summary>
        /// Hides the form rather than closing it, matching OnClosing.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
