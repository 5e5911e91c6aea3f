/*
 * Reads the long-time data stored under key "001A" in AnalyzeControler.Mpq and turns it into
 * per-day hourly values. It groups those values into rows by the period chosen in cmbPeriod and
 * binds them to the grid. Selecting grid rows sums their four energy quantities into the read-only
 * text boxes below the grid. The shared field currentPeriodType drives both the grouping in
 * GetEnergyPerTimeSpanList and the To-column text in dateEditEnergyVals_CustomDisplayText, so it
 * must be set before UpdateView runs. Closing only hides the form, so the same instance and its
 * data survive for later reuse.
 */
namespace TeldaVo {
    using System;
    using System.Windows.Forms;
	using System.Collections.Generic;
    using System.Globalization;
	using DevExpress.Data;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Base.Menu;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.Utils.Menu;
	using TeldaVo.ViewObjects;
	using ZalraNo.Parsing;
	using ZalraNo.Model;
	using ZalraNo.Model.Event;
    using ZalraNo.Utils;
    using TorviLix;
	/// <summary>
	///Represents the Energy class.
	///</summary>
	public partial class Energy : Form {
        /// <summary>
        /// The constructor replaces this instance with a four-decimal copy of the parser's view
        /// format, and only FormatEnergyValue reads it.
        /// </summary>
        private NumberFormatInfo nfi4decimals = new NumberFormatInfo();
        /// <summary>
        /// Standard .NET date patterns for the To column, chosen by period type: "g" is short date
        /// plus short time, "d" is short date, "MMMM" is the full month name and "yyyy" is the
        /// four-digit year.
        /// </summary>
        private string formatHour = "g";
        private string formatDay = "d";
        private string formatMonth = "MMMM";
        private string formatYear = "yyyy";
        /// <summary>
        /// Starts at MaxValue so nothing is filtered before data is loaded; CalculateEnergyVals
        /// sets it to the untrimmed stop time, and hour and day rows ending after it are dropped.
        /// </summary>
        System.DateTime stopTimeLtd = System.DateTime.MaxValue;
        public Energy() :
            base() {
            InitializeComponent();

            if (TeldaVo.Utils.FormUtils.CAMode)
            {
                this.Icon = TeldaVo.Properties.Resources.CAIxralin;
            }
            // This check runs second, so when both modes are on the icon ends up null.
            if (TeldaVo.Utils.FormUtils.BELRANIXMode)
            {
                this.Icon = null;
            }


            this.Text = ZalraNo.AppTextsCalrevel.ENERGY;
            // The four choices are added in the order hour, day, month, year, so index 0 below
            // selects the hour period.
            cmbPeriod.Properties.Items.AddRange(new TimePeriod[] {new TimePeriod(TeldaVo.ViewObjects.TimePeriod.TimePeriodType.ONE_HOUR), 
                                                                  new TimePeriod(TeldaVo.ViewObjects.TimePeriod.TimePeriodType.ONE_DAY), 
                                                                  new TimePeriod(TeldaVo.ViewObjects.TimePeriod.TimePeriodType.ONE_MONTH),
                                                                  new TimePeriod(TeldaVo.ViewObjects.TimePeriod.TimePeriodType.ONE_YEAR)});
            // The index is set before the handler is attached, so no recalculation runs during
            // construction and the grid stays empty until UpdateView is called or the user changes
            // the period.
            cmbPeriod.SelectedIndex = 0;
            cmbPeriod.SelectedIndexChanged += new EventHandler(cmbPeriod_SelectedIndexChanged);

            // The shared format is cloned so that setting four decimal digits does not alter
            // Parser.NfiView for the rest of the program.
            this.nfi4decimals = (NumberFormatInfo)ZalraNo.Parsing.Parser.NfiView.Clone();
            this.nfi4decimals.NumberDecimalDigits = 4;
            this.colTo.Caption = ZalraNo.AppTextsCalrevel.TIME_AS_POINT;
            // This assignment replaces the title set earlier in the constructor, so it is the
            // caption the window shows.
            this.Text = AppTexts_TeldaVo.SHOW_ENERGY_SUMMARY;
            // GridColumn columns.
            colActiveImported1.Caption = lcActiveImp.Text = ZalraNo.AppTextsCalrevel.ACTIVE + " " + ZalraNo.AppTextsCalrevel.IMPORTED.ToLower();
            colActiveExported1.Caption = lcActiveExp.Text = ZalraNo.AppTextsCalrevel.ACTIVE + " " + ZalraNo.AppTextsCalrevel.EXPORTED.ToLower();
            colReactiveImported1.Caption = lcReactive.Text = ZalraNo.AppTextsCalrevel.REACTIVE + " " + ZalraNo.AppTextsCalrevel.IMPORTED.ToLower();
            colReactiveExported1.Caption = lcReactExp.Text = ZalraNo.AppTextsCalrevel.REACTIVE + " " + ZalraNo.AppTextsCalrevel.EXPORTED.ToLower();
            
            // The memo text.
            memoEdit1.Text = AppTexts_TeldaVo.SELECT_ROWS;
            // The title for the group.
            lcgEnergyResult.Text = AppTexts_TeldaVo.TOTAL_ENERGY;
            lcPeriod.Text = ZalraNo.AppTextsCalrevel.TIME;
            layoutControlItem1.Text = "";
            // Tagging columns so Calrevel grid knows which cells should be exportable.
            TorviLix.CustomControls.ExportableRepositoryItem.Apply(colActiveImported1);
            TorviLix.CustomControls.ExportableRepositoryItem.Apply(colActiveExported1);
            TorviLix.CustomControls.ExportableRepositoryItem.Apply(colReactiveImported1);
            TorviLix.CustomControls.ExportableRepositoryItem.Apply(colReactiveExported1);


            // Replaces the raw numbers in the four energy columns with unit-formatted text.
            gridEnergyVals.CustomDrawCell += new RowCellCustomDrawEventHandler(gridEnergyVals_CustomDrawCell);

            // extra text for outer textboxes
            this.txtActiveImp.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(txtActive_CustomDisplayText);
            this.txtActiveExp.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(txtActive_CustomDisplayText);
            this.txtReactive.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(txtActive_CustomDisplayText);
            this.txtReactExp.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(txtActive_CustomDisplayText);

            CalrevelGrid calrevelGrid = CalrevelGrid.MakeCalrevelGrid(gridEnergyVals);

            // Every change of row selection recomputes the totals in the four text boxes.
            gridEnergyVals.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(gridEnergyVals_SelectionChanged);

            calrevelGrid.AddStandardMenuItems(menuGrid, gridEnergyVals, printableComponentLink1, (GridColumn)null, "", "");

            dateEditEnergyVals.CustomDisplayText += new CustomDisplayTextEventHandler(dateEditEnergyVals_CustomDisplayText);
        }

        /// <summary>
        /// Only one TimePeriodType can be active at a time.
        /// </summary>
        private TimePeriod.TimePeriodType currentPeriodType;

        /// <summary>
        /// Returned list will cover a 48h period as minimum no matter which period type is selected.
        /// </summary>
        /// <returns></returns>
        private List<EnergyPerTimeSpanView> CalculateEnergyVals() {
		    // Logging is forced on and its path is set again on every recalculation.
		    ZalraNo.Utils.Logger.ForceEnableLog(true);
		    ZalraNo.Utils.Logger.SetLogPath("log");

            List<ViewObjects.EnergyPerTimeSpanView> result = new List<EnergyPerTimeSpanView>(); 
            // If the key is missing, an empty list is returned and stopTimeLtd keeps its previous
            // value.
            if (AnalyzeControler.Mpq.LongTimeDataCollection.ContainsKey("001A")) {
                LongTimeData ltd = AnalyzeControler.Mpq.LongTimeDataCollection["001A"];
                if (ltd != null) {
                    // The stop time is saved before trimming, so rows produced from the extended
                    // range are filtered out later. If data starts at 00:00 on day D and stops at
                    // 12:00 on D, the range is trimmed to run through 12:00 on D+2, and hour rows
                    // ending after 12:00 on D are skipped.
                    this.stopTimeLtd = ltd.StopTime;
                    // Data covering less than 48 hours is passed to TrimTo with the range from its
                    // start to its stop plus two days.
                    if (ltd.StopTime < ltd.StartTime.AddDays(2)) {
                        ltd = LongTimeData.TrimTo(ltd, ltd.StartTime, ltd.StopTime.AddDays(2));
                    }

                    // Each returned element is one day, and the hour branch below reads indices 0
                    // to 23 of its HourValues.
                    List<OneDayHourValues> energyDayHour = LongTimeData.EnergyToHourValues(ltd);

                    result = this.GetEnergyPerTimeSpanList(energyDayHour);
                }
                return result;
            }
            // MPQ does not contain energy
            return new List<EnergyPerTimeSpanView>();
		}
        /// <summary>
        /// Groups the daily hour values by the current period type.
        /// </summary>
        /// <param name="energy"></param>
        /// <returns></returns>
        private List<EnergyPerTimeSpanView> GetEnergyPerTimeSpanList(List<OneDayHourValues> energy) {
            
            List<EnergyPerTimeSpanView> result = new List<EnergyPerTimeSpanView>();
            // An empty input gives an empty result, which also keeps energy[0] in the month and
            // year branches from throwing.
            if (energy.Count > 0) {
                switch (currentPeriodType) {
                    case ViewObjects.TimePeriod.TimePeriodType.ONE_HOUR:
                        foreach (OneDayHourValues oneDayhourValues in energy) {
                            // For day D and i = 5, a row runs from D 05:01 to D 06:00, so each
                            // row's From is one minute after its hour starts.
                            for (int i = 0; i < 24; i++) {
                                HourValue hv = oneDayhourValues.HourValues[i];
                                System.DateTime from = oneDayhourValues.Day.AddHours(i);
                                from = from.AddMinutes(1);
                                System.DateTime to = oneDayhourValues.Day.AddHours(i + 1);

                                // If time period end is within energy delivered time span add that amount of energy
                                if (to <= this.stopTimeLtd) {
                                    AddToResult(result, from, to, hv.ActiveImported, hv.ActiveExported, hv.ReactiveImported, hv.ReactiveExported);
                                }
                            }
                        }
                        break;
                    case ViewObjects.TimePeriod.TimePeriodType.ONE_DAY:
                        foreach (OneDayHourValues oneDayHourValues in energy) {
                            // From and To are both the start of the day, so the filter keeps a day
                            // whose start is not after the stop time, even if that day is only
                            // partly covered.
                            System.DateTime from = oneDayHourValues.Day;
                            System.DateTime to = oneDayHourValues.Day;
                            double[] daySums = oneDayHourValues.GetDaySums();
                            // If time period end is within energy delivered time span add that amount of energy
                            if (to <= this.stopTimeLtd) {
                                // The day sums are passed in the order active imported, active
                                // exported, reactive imported, reactive exported, matching the
                                // AddToResult parameters.
                                AddToResult(result, from, to, daySums[0], daySums[1], daySums[2], daySums[3]);
                            }
                        }
                        break;
                    case ViewObjects.TimePeriod.TimePeriodType.ONE_MONTH:{
                            // Sums days into running totals and writes a row when the month
                            // changes. With days 30 and 31 of one month followed by day 1 of the
                            // next, reaching day 1 writes a row from day 30 to day 31 and starts
                            // new totals. This relies on the days being in time order, and month
                            // rows are not filtered by stopTimeLtd.
                            double[] monthVal = new double[4];
                            System.DateTime from = energy[0].Day;
                            System.DateTime to = energy[0].Day;
                            foreach (OneDayHourValues oneDayHourValues in energy) {
                                if (to.Month != oneDayHourValues.Day.Month) {
                                    // save
                                    AddToResult(result, from, to, monthVal[0], monthVal[1], monthVal[2], monthVal[3]);
                                    monthVal = new double[4];
                                    from = oneDayHourValues.Day;
                                }
                                double[] dayVal = oneDayHourValues.GetDaySums();
                                for (int i = 0; i < 4; i++) {
                                    monthVal[i] += dayVal[i];
                                }
                                // To always holds the last day added, so a row's To is the start
                                // of the last day in its group.
                                to = oneDayHourValues.Day;
                            }
                            // Writes the group still open when the loop ends, so the last month is
                            // not lost.
                            AddToResult(result, from, to, monthVal[0], monthVal[1], monthVal[2], monthVal[3]);
                            break;
                        }
                    // Works the same way as the month branch but starts a new row when the year
                    // changes.
                    case ViewObjects.TimePeriod.TimePeriodType.ONE_YEAR:{
                            double[] yearVal = new double[4];
                            System.DateTime from = energy[0].Day;
                            System.DateTime to = energy[0].Day;
                            foreach (OneDayHourValues oneDayHourValues in energy) {
                                if (to.Year != oneDayHourValues.Day.Year) {
                                    // save
                                    AddToResult(result, from, to, yearVal[0], yearVal[1], yearVal[2], yearVal[3]);
                                    yearVal = new double[4];
                                    from = oneDayHourValues.Day;
                                }
                                double[] dayVal = oneDayHourValues.GetDaySums();
                                for (int i = 0; i < 4; i++) {
                                    yearVal[i] += dayVal[i];
                                }
                                to = oneDayHourValues.Day;
                            }
                            AddToResult(result, from, to, yearVal[0], yearVal[1], yearVal[2], yearVal[3]);
                            break;
                        }
                    // An unknown period type leaves the result empty.
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Adds an <see cref="EnergyPerTimeSpanView"/> to <paramref name="result"/>.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="actImp"></param>
        /// <param name="actExp"></param>
        /// <param name="reactImp"></param>
        /// <param name="reactExp"></param>
        private static void AddToResult(List<EnergyPerTimeSpanView> result, System.DateTime from, System.DateTime to, double actImp, double actExp, double reactImp, double reactExp) {
            // The view is built with the times first and then the four quantities in the same
            // order as this method's parameters.
            result.Add(new EnergyPerTimeSpanView(from, to, actImp, actExp, reactImp, reactExp));
        }

        /// <summary>
        /// chdm changed to chdm - chdmMinus, element by element.
        /// chdm unchanged.
        /// To be used when minus day must be compensated for.
        /// </summary>
        /// <param name="chdm"></param>
        /// <param name="chdmMinus"></param>
        static void ListMinus(ZalraNo.Model.Event.ChannelDataModel chdm, ZalraNo.Model.Event.ChannelDataModel chdmMinus) {
            // Changes chdm in place and only reads chdmMinus, which must have at least as many
            // values as chdm or the indexer throws.
            for (int i = 0; i < chdm.Values.Count; i++) {
                chdm.Values[i] = chdm.Values[i] - chdmMinus.Values[i];
            }
        }

        /// <summary>
        /// chdm is changed to have values that is the difference of two values one hour apart.
        /// </summary>
        /// <param name="chdm"></param>
        static void ListHourDiff(ZalraNo.Model.Event.ChannelDataModel chdm) {
            // Moves the start one hour later and turns each value into the next value minus
            // itself, so 10, 13, 17 becomes 3, 4, 17. The last value is left as it was, and the
            // ascending loop reads values[i + 1] before that value is overwritten.
            chdm.StartTime = chdm.StartTime.AddHours(1);
            for (int i = 0; i < chdm.Values.Count - 1; i++) {
                chdm.Values[i] = chdm.Values[i + 1] - chdm.Values[i];
            }
        }

        /// <summary>
        /// TimePeriodType has been changed in combobox, update grid bindingList datasource.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbPeriod_SelectedIndexChanged(object sender, EventArgs e) {
            // The period type must be stored before UpdateView, because both the grouping and the
            // To-column display read it.
            currentPeriodType = ((TimePeriod)cmbPeriod.EditValue).Type;
            this.UpdateView();
        }

        public void UpdateView() {
            try {
                // Make the panel active to enable copy to clipboard from the layout controle context menu. Other controls is obscured.
                gridControlEnergyVals.Focus();

                // Every update recalculates from the source data instead of regrouping the
                // previous rows.
                List<EnergyPerTimeSpanView> result = CalculateEnergyVals();

                this.energyPerTimeSpanViewBindingSource.DataSource = result;
                
            } catch (Exception expt) {
                // Any failure is shown with its full exception text, and the binding source keeps
                // its previous rows.
                XtraMessageBox.Show(expt.ToString());
            }
        }

        /// <summary>
        /// Update the energy text boxes with the sum of all energy items in selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridEnergyVals_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e) {
            this.UpdateEnergySummary();
        }

        /// <summary>
        /// Update the text boxes with sum of energy from the selected rows.
        /// </summary>
        private void UpdateEnergySummary() {
            // Selected entries are row handles, and GetDataSourceRowIndex maps each one to its
            // position in the binding source so that sorting the grid does not mix up the rows.
            // With nothing selected, all four totals become zero.
            int[] selectedRows = gridEnergyVals.GetSelectedRows();
            // a, e, r, re
            double[] sums = new double[4];
            foreach (int i in selectedRows) {
                int index = gridEnergyVals.GetDataSourceRowIndex(i);
                EnergyPerTimeSpanView energy = (EnergyPerTimeSpanView)energyPerTimeSpanViewBindingSource[index];
                sums[0] += energy.ActiveImported;
                sums[1] += energy.ActiveExported;
                sums[2] += energy.ReactiveImported;
                sums[3] += energy.ReactiveExported;
            }
            // The totals are stored as doubles in kWh, and txtActive_CustomDisplayText turns them
            // into text with units.
            this.txtActiveImp.EditValue = sums[0];
            this.txtActiveExp.EditValue = sums[1];
            this.txtReactive.EditValue = sums[2];
            this.txtReactExp.EditValue = sums[3];            
        }

        // For showing to column as wanted, since all items are DateTime.
        private void dateEditEnergyVals_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
            // The cast expects a DateTime value. The text follows currentPeriodType, so month rows
            // show only the month name and year rows only the year.
            System.DateTime value = (System.DateTime)e.Value;
            switch (currentPeriodType) {
                case TimePeriod.TimePeriodType.ONE_HOUR:
                    e.DisplayText = value.ToString(formatHour);
                    break;
                case TimePeriod.TimePeriodType.ONE_DAY:
                    e.DisplayText = value.ToString(formatDay);
                    break;
                case TimePeriod.TimePeriodType.ONE_MONTH:
                    e.DisplayText = value.ToString(formatMonth);
                    break;
                case TimePeriod.TimePeriodType.ONE_YEAR:
                    e.DisplayText = value.ToString(formatYear);
                    break;
                default:
                    break;
            }
        }

        private void txtActive_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
            try {
                // If the value is not a double, such as an empty box, the cast throws and the box
                // shows "?" instead.
                string unit = "Wh";
                if (sender == this.txtReactive || sender == this.txtReactExp) {
                    unit = "VArh";
                }
                double val = (double)e.Value;
                e.DisplayText = this.FormatEnergyValue(val, unit);
            }
            catch {
                e.DisplayText = "?";
            }
        }

        private void gridEnergyVals_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e) {
            try {
                // Only the four energy columns are reformatted; the To column gets its text from
                // the date editor handler.
                if (e.Column == colActiveImported1 || e.Column == colActiveExported1 || e.Column == colReactiveImported1 || e.Column == colReactiveExported1) {
                    double val = (double)e.CellValue;
                    string unit = "Wh";
                    if (e.Column == colReactiveImported1 || e.Column == colReactiveExported1) {
                        unit = "VArh";
                    }
                    e.DisplayText = this.FormatEnergyValue(val, unit);
                }
            }
            catch{
                e.DisplayText = "?";
            }
        }

        DoubleToUnitStringFormatter formatter = new DoubleToUnitStringFormatter();

        /// <summary>
        /// Values arrive in kWh and are multiplied by 1000 before formatting, so 1.5 becomes 1500
        /// Wh and is formatted with four decimals.
        /// </summary>
        private string FormatEnergyValue(double val, string unit) {
            // val is given in kWh
            return this.formatter.Format(unit, val*1000, nfi4decimals);
        }

        /// <summary>
        /// Makes MouseDown not change value when no cell clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridViewNoSelect_MouseEvent(object sender, MouseEventArgs e) {
            // A press on anything other than a row cell, such as a header or empty area, is marked
            // handled so it does not reach the grid's default handling. The cast assumes
            // DevExpress passes DXMouseEventArgs.
            GridView grid = (GridView)sender;
            DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = grid.CalcHitInfo(e.Location);
            if (info.HitTest != DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowCell)
                ((DevExpress.Utils.DXMouseEventArgs)e).Handled = true;
        }

        /// <summary>
        /// To not really close the window, but hide it.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            // Cancelling the close and hiding the form keeps this instance, its bindings and its
            // components alive for later reuse.
            e.Cancel = true;
            this.Hide();
        }
    }
}
