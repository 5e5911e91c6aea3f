/*
 * Builds a two-column name/value list describing a loaded file: identity fields, event and record
 * counts, and the earliest and latest time found. All rows are added once in the constructor, so
 * later changes to the file object do not show here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalraNo;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace TeldaVo
{
    /// <summary>
    /// Overview of a loaded file: meter, counts of events and long-time data, and the time span.
    /// The viewer shows the same instance again, so closing only hides it.
    /// </summary>
    public class MPQ_OverView : Form
    {
        private ListView listView = new ListView();

        public MPQ_OverView(MPQ mpq, string shortFileName)
        {
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            // The headers are hidden; the two fixed-width columns hold the row name and its value.
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.Columns.Add("", 150);
            listView.Columns.Add("", 170);
            Controls.Add(listView);

            AddRow(AppTextsCalrevel.FILE, shortFileName);
            AddRow(AppTextsCalrevel.SERIAL_NUMBER, mpq.SerialNumber);
            AddRow(AppTextsCalrevel.MODEL, mpq.PQModel);
            AddRow(AppTextsCalrevel.VERSION, mpq.Version);
            AddRow(AppTextsCalrevel.EVENTS, mpq.Events.Count.ToString());
            AddCount(AppTextsCalrevel.SAGS, mpq.NoOfSags);
            AddCount(AppTextsCalrevel.SWELLS, mpq.NoOfSwells);
            AddCount(AppTextsCalrevel.TRANSIENTS, mpq.NoOfTransients);
            AddCount(AppTextsCalrevel.SHORT_INTERRUPTS, mpq.NoOfShortInterrupts);
            AddCount(AppTextsCalrevel.LONG_INTERRUPTS, mpq.NoOfLongInterrupts);
            AddRow(AppTextsCalrevel.REPORTS, mpq.Reports.Count.ToString());
            AddRow(AppTextsCalrevel.LONG_TIME_DATA, mpq.LongTimeDataCollection.Count.ToString());

            // The span covers the long-time data and the events.
            DateTime from = DateTime.MaxValue;
            // Starting from the extreme values means the first item always replaces both bounds.
            // With long-time data from 10:00 to 11:00 and one event at 11:30, the span becomes
            // 10:00 to 11:30.
            DateTime to = DateTime.MinValue;
            foreach (LongTimeData ltd in mpq.LongTimeDataCollection.Values)
            {
                if (ltd.StartTime < from) from = ltd.StartTime;
                if (ltd.StopTime > to) to = ltd.StopTime;
            }
            foreach (Event ev in mpq.Events.Values)
            {
                if (ev.Time < from) from = ev.Time;
                if (ev.Time > to) to = ev.Time;
            }
            // With no long-time data and no events, from is still later than to, and both rows are
            // left out.
            if (from <= to)
            {
                AddRow(AppTextsCalrevel.FROM, Parser.DateTimeToString(from, false));
                AddRow(AppTextsCalrevel.TO, Parser.DateTimeToString(to, false));
            }

            Text = AppTextsCalrevel.SUMMARY + " - " + shortFileName;
            ClientSize = new Size(330, 330);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            // Manual placement keeps whatever Location the form is given instead of centering it.
            StartPosition = FormStartPosition.Manual;
        }

        private void AddRow(string name, string value)
        {
            listView.Items.Add(new ListViewItem(new string[] { name, value }));
        }

        /// <summary>
        /// A count of -1 was not in the file and is left out.
        /// </summary>
        private void AddCount(string name, int count)
        {
            // A count of zero is still shown.
            if (count >= 0)
                AddRow(name, count.ToString());
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only a close by the user becomes a hide, so the same instance keeps its rows; other
            // reasons let the form close.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
