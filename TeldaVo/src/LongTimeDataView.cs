/*
 * Shows a read-only grid with one row per channel of a LongTimeData, giving each channel's minimum
 * and maximum with flags. The constructor sets the title and headers from resource texts, builds
 * the row labels, then adds the rows, with FormatValue turning each value into text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ZalraNo.Model.Event;
using System.Globalization;

namespace TeldaVo
{
    public partial class LongTimeDataView : Form
    {
        NumberFormatInfo nfi = TeldaVo.Utils.FormUtils.GetFormat();

        public LongTimeDataView(LongTimeData ltd)
        {
            this.ltd = ltd;
            InitializeComponent();
            this.Text = ZalraNo.AppTextsCalrevel.ResourceManager.GetString("LTD_DESCR_" + ltd.Id);
            this.dgvChannels.Columns[0].HeaderText = "";                                          // This will be name of the Sensor
            this.dgvChannels.Columns[1].HeaderText = ZalraNo.AppTextsCalrevel.MIN_SHORT_MINIMUM;
            this.dgvChannels.Columns[2].HeaderText = ZalraNo.AppTextsCalrevel.MAX_SHORT_MAXIMUM;

            // Labels follow channel order: each main sensor is paired with each suffix (2 sensors
            // and 3 suffixes give 6 labels), and the overrule names are appended after them.
            List<String> sensorNames = new List<String>();
            List<List<String>> channelNames = ltd.GetChannelNames();
            if (channelNames[1].Count > 0)
            {
                foreach (String mainSensor in channelNames[0])
                    foreach (String channelSuffixSensor in channelNames[1])
                        sensorNames.Add(mainSensor + " " + channelSuffixSensor);
            }
            else
            {
                foreach (String mainSensor in channelNames[0])
                    sensorNames.Add(mainSensor);
            }
            foreach (String channelOverrule in channelNames[2])
                sensorNames.Add(channelOverrule);

            // fill rows
            for (int n = 0; n < ltd.ChannelData.Values.Count; n++)
            {
                // Row n takes label n, so the label list must be at least as long as ChannelData;
                // the two hidden columns get 0.
                ChannelDataModel cd = ltd.ChannelData[n];
                this.dgvChannels.Rows.Add(sensorNames[n], FormatValue(cd.MinWithFlags), FormatValue(cd.MaxWithFlags), 0, 0);
            }
        }

        private String FormatValue(double d)
        {
            // Either extreme of double is shown as a dash instead of a number.
            if(d.Equals(Double.MaxValue) || d.Equals(Double.MinValue))
                return " - ";
            else
                return d.ToString("N", nfi);
        }
    }
}
