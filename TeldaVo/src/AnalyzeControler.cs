/*
 * Serves as a static hub between a loaded MPQ data set and the viewer's forms; the lookup, comment
 * and report methods read that data set through Mpq, so it must be set first. Recorded-event
 * lookups find an event's data block by an exact data type or by a named type range, then read
 * channel values, sample rate or pre-trigger time from it. Long-time lookups first turn a
 * requested id into the first stored fallback id through GetLongTimeId, then reach a channel or
 * harmonic index. Display helpers turn chart types into comment keys and dip-class ratios into
 * text and colour. The writers emit events and reports as fixed-width ASCII lines ended by CRLF,
 * and an RTF report is written to a temp folder and opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MiviRix;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;
using ZalraNo.Utils;
using TeldaVo.Model;
using static TeldaVo.Model.UnitModel;
using TeldaVo.Utils;

namespace TeldaVo
{
    public class AnalyzeControler
    {
        /// <summary>
        /// Variables
        /// </summary>
        private static MPQ mpq = null;
        /// <summary>
        /// Receives the tag codes added by each constructor call; being static, every instance
        /// shares this one list.
        /// </summary>
        private static List<String> setNaNTagList = new List<string>();
        private static bool combineU_I = false;
        private static bool showFlaggedValues = true;
        private static bool showMaxMinLines = false;
        private static bool _advancedLicense = false;
        private static string fileName = "";
        /// <summary>
        /// Public and writable, so changing either limit at runtime shifts both the text from
        /// GetDipClassText and the colour from SetDipClassTextAndLook.
        /// </summary>
        public static double DIPCLASS_LOWER_LIMIT = 0.6;
        public static double DIPCLASS_UPPER_LIMIT = 0.9;
        /// <summary>
        /// Carriage return and line feed bytes that end each line written by WriteEventInfo and
        /// WriteReportData.
        /// </summary>
        private static byte[] crLf = new byte[] { 13, 10 };

        /// <summary>
        /// Holds the loaded data set; the lookup, comment and report methods read it through this
        /// property or its field, so it has to be set before any of them runs.
        /// </summary>
        public static MPQ Mpq
        {
            get { return mpq; }
            set
            {
                mpq = value;
                if (mpq != null)
                {
                    int hasData = 0;
                    foreach (Event ev in mpq.Events.Values)
                    {
                        if (ev.HasData)
                        {
                            hasData++;
                        }
                    }
                }
            }
        }

        public static bool CombineU_I
        {
            get { return combineU_I; }
            set { combineU_I = value; }
        }

        public static bool ShowFlaggedValues
        {
            get { return showFlaggedValues; }
            set { showFlaggedValues = value; }
        }

        public static bool ShowMaxMinLines
        {
            get { return showMaxMinLines; }
            set { showMaxMinLines = value; }
        }

        public static bool AdvancedLicense
        {
            get { return _advancedLicense; }
            set { _advancedLicense = value; }
        }

        /// <summary>
        /// Reads PQModel with no null check, so Mpq must be set; a model name starting with either
        /// prefix reports no current, and any other name reports that current is available.
        /// </summary>
        public static bool ModelHasCurrent
        {
            get
            {
                if (mpq.PQModel.StartsWith("PQSmart") || mpq.PQModel.StartsWith("MAP607"))
                {
                    return false;
                }
                return true;
            }
        }

        public static string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        /// <summary>
        /// Appends tag codes to the shared static list: fixed two-character codes plus letter and
        /// digit ranges, e.g. each of the prefixes J, K, M and N gets 0 to 9 and A to N, which is
        /// 24 codes per prefix.
        /// </summary>
        public AnalyzeControler()
        {
            for (char letter = 'R'; letter <= 'Y'; letter++)
            {
                setNaNTagList.Add("H" + letter);
            }
            setNaNTagList.Add("H)");
            setNaNTagList.Add("H*");
            setNaNTagList.Add("H+");
            setNaNTagList.Add("H%");
            setNaNTagList.Add("GA");
            setNaNTagList.Add("GB");
            setNaNTagList.Add("GD");
            setNaNTagList.Add("GE");
            setNaNTagList.Add("GG");
            setNaNTagList.Add("GH");
            setNaNTagList.Add("GJ");
            setNaNTagList.Add("GK");
            setNaNTagList.Add("GM");
            setNaNTagList.Add("GN");
            setNaNTagList.Add("73");
            setNaNTagList.Add("B2");
            for (char letter = '2'; letter <= '5'; letter++)
            {
                setNaNTagList.Add("T" + letter);
            }
            setNaNTagList.Add("TA");
            setNaNTagList.Add("TB");
            setNaNTagList.Add("T8");
            setNaNTagList.Add("T9");
            setNaNTagList.Add("I1");
            setNaNTagList.Add("I2");
            for (char letter = '0'; letter <= '9'; letter++)
            {
                setNaNTagList.Add("J" + letter);
            }
            for (char letter = 'A'; letter <= 'N'; letter++)
            {
                setNaNTagList.Add("J" + letter);
            }
            for (char letter = '0'; letter <= '9'; letter++)
            {
                setNaNTagList.Add("K" + letter);
            }
            for (char letter = 'A'; letter <= 'N'; letter++)
            {
                setNaNTagList.Add("K" + letter);
            }
            for (char letter = '0'; letter <= '9'; letter++)
            {
                setNaNTagList.Add("M" + letter);
            }
            for (char letter = 'A'; letter <= 'N'; letter++)
            {
                setNaNTagList.Add("M" + letter);
            }
            for (char letter = '0'; letter <= '9'; letter++)
            {
                setNaNTagList.Add("N" + letter);
            }
            for (char letter = 'A'; letter <= 'N'; letter++)
            {
                setNaNTagList.Add("N" + letter);
            }
        }

        /// <summary>
        /// Chooses the skin name from caMode, "Black" when true and "Temp2" otherwise, then turns
        /// on form skinning and registers the assembly that holds the Temp2 skin.
        /// </summary>
        public static void SetSkin(bool caMode)
        {
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = caMode
                                                                          ? "Black"
                                                                          : "Temp2";
            DevExpress.Skins.SkinManager.EnableFormSkins();
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.Temp2).Assembly);
        }
        /// <summary>
        /// Tells whether a two-character data-type code belongs to a named range; both inputs are
        /// upper-cased first, so "0a" matches "0A". Prefix ranges (RMS, WAVE, PHASE, NORM, DIG) are
        /// tested before the "5 HZ" and "1 HZ" suffixes, so a range starting with one of those
        /// prefixes never reaches the suffix tests. An unknown range, or a code not listed under
        /// its range, gives false.
        /// </summary>
        private bool IsDataTypeOfCorrectType(string DataTypToCompare, string DataTypeRange)
        {
            string dtr = DataTypeRange.ToUpper();
            DataTypToCompare = DataTypToCompare.ToUpper();
            if (dtr.StartsWith("RMS"))
            {
                switch (DataTypToCompare)
                {
                    case "00": return true;
                    case "03": return true;       /*tola*/
                    case "06": return true;       /*tola short*/
                    case "09": return true;       /*svag*/
                }
            }
            else if (dtr.StartsWith("WAVE"))
            {
                if (DataTypToCompare == "01"
                    || DataTypToCompare == "04"
                    || DataTypToCompare == "07"
                    || DataTypToCompare == "0A"
                    || DataTypToCompare == "0D")
                {
                    return true;
                }
            }
            else if (dtr.StartsWith("PHASE"))
            {
                switch (DataTypToCompare)
                {
                    case "02": return true;       /*tola*/
                    case "05": return true;       /*tola short*/
                    case "08": return true;       /*svag*/
                    case "0B": return true;       /*CA vag*/
                }
            }
            else if (dtr.StartsWith("NORM"))
            {
                if (DataTypToCompare == "14")
                {
                    return true;
                }
            }
            else if (dtr.StartsWith("DIG"))
            {
                if (DataTypToCompare == "0C")
                {
                    return true;
                }
            }
            else if (dtr.EndsWith("5 HZ"))
            {
                return (DataTypToCompare == "0E");
            }
            else if (dtr.EndsWith("1 HZ"))
            {
                return (DataTypToCompare == "0F");
            }

            return false;
        }

        /// <summary>
        /// Returns the first data block of the event whose DataType equals dataType exactly
        /// (case-sensitive) or falls in the range dataType names; e.g. dataType "WAVE" accepts the
        /// first block of type 01, 04, 07, 0A or 0D. The enumeration order of the values decides
        /// which block wins when several match, and null comes back when none does.
        /// </summary>
        public RecordDataModel GetRDM(Event ev, String dataType)
        {
            RecordedEventData recordedEventData = Mpq.RecordedEventDataCollection[ev.EventId];
            foreach (RecordDataModel recordDataModel in recordedEventData.Values)
            {
                if (recordDataModel.DataType.Equals(dataType) || IsDataTypeOfCorrectType(recordDataModel.DataType, dataType))
                {
                    return recordDataModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the block through GetRDM, then the channel; for a dataType starting with AC or DC
        /// the channel name gets that prefix and a space, so channel "U1" under an AC type is
        /// looked up as "AC U1". Returns null when the block or the channel is missing.
        /// </summary>
        public ArrayList GetChannelValues(Event ev, String channel, String dataType)
        {
            RecordDataModel recordDataModel = GetRDM(ev, dataType);

            if (recordDataModel != null)
            {
                if (dataType.StartsWith("AC"))
                {
                    channel = "AC " + channel;
                }
                if (dataType.StartsWith("DC"))
                {
                    channel = "DC " + channel;
                }

                // Digital inputs have no channel names; they are asked for by their keys "0" to "3".
                ChannelDataModel channelDataModel = recordDataModel.GetChannelDataByChannelName(channel) ?? recordDataModel.getChannelData(channel);
                if (channelDataModel != null)
                {
                    return channelDataModel.getValues();
                }
            }
            return null;
        }

        /// <summary>
        /// channel must be a decimal integer, because Int32.Parse throws on anything else; ltdId is
        /// used as given and does not pass through GetLongTimeId. Returns null when either the id
        /// or the channel index is absent.
        /// </summary>
        public static ArrayList GetLongTimeChannelValues(String ltdId, String channel)
        {
            int channelIndex = Int32.Parse(channel);
            ArrayList values = null;

            if (Mpq.LongTimeDataCollection.ContainsKey(ltdId))
            {
                LongTimeData longTimeData = Mpq.LongTimeDataCollection[ltdId];
                if (longTimeData.ChannelData.ContainsKey(channelIndex))
                {
                    ChannelDataModel channelDataModel =
                        longTimeData.ChannelData[channelIndex];
                    return channelDataModel.getValues();
                }
            }
            return values;
        }

        /// <summary>
        /// Returns -1 when GetRDM finds no block, so callers must check for it before using the
        /// rate.
        /// </summary>
        public int GetSampleRate(Event ev, String dataType)
        {
            RecordDataModel recordDataModel = GetRDM(ev, dataType);
            if (recordDataModel != null)
            {
                return recordDataModel.SampleRate;
            }
            return -1;
        }

        /// <summary>
        /// Follows the same -1 convention as GetSampleRate when no block matches.
        /// </summary>
        public int GetPreTrig(Event ev, String dataType)
        {
            RecordDataModel recordDataModel = GetRDM(ev, dataType);
            if (recordDataModel != null)
            {
                return recordDataModel.PreTrigTime;
            }
            return -1;
        }

        /// <summary>
        /// Current uses id "0011", which GetLongTimeId returns unchanged; every other unit uses
        /// "000C", which falls back to "0034" and then "000D". Returns null when the resolved id is
        /// not stored.
        /// </summary>
        public static LongTimeData GetHmLtd(Unit unit)
        {
            LongTimeData hmLtd = null;
            if (unit == Unit.CURRENT)
            {
                String hmId = GetLongTimeId("0011");
                if (Mpq.LongTimeDataCollection.ContainsKey(hmId))
                {
                    hmLtd = Mpq.LongTimeDataCollection[hmId];
                }
            }
            else
            {
                String hmId = GetLongTimeId("000C");
                if (Mpq.LongTimeDataCollection.ContainsKey(hmId))
                {
                    hmLtd = Mpq.LongTimeDataCollection[hmId];
                }
            }
            return hmLtd;
        }

        /// <summary>
        /// Maps a channel and harmonic number to a channel index in hmLtd. Interharmonic and
        /// power-harmonic data hand the search to LongTimeData.GetChannelIndex; all other data is
        /// indexed by the arithmetic in the last branch.
        /// </summary>
        public static int GetHmChannel(LongTimeData hmLtd, String channel, int harmonic)
        {
            LongTimeData.LtdType ltdType = ZalraNo.Model.Event.LongTimeData.GetLtdType(hmLtd.Id);
            if (ltdType == LongTimeData.LtdType.INTERHARMONICS)
            {
                return ZalraNo.Model.Event.LongTimeData.GetChannelIndex(hmLtd.Id, channel, "H" + harmonic, 50);
            }
            if (ltdType == LongTimeData.LtdType.POWER_HARMONICS)
            {
                // Power channels are searched under the voltage name with every P or Q replaced by
                // U, plus the original first letter, H and the harmonic; e.g. channel "Q2" with
                // harmonic 5 gives "U2" and "QH5".
                String shortChannel = channel.Replace("P", "U").Replace("Q", "U");
                String chListContains = channel.Substring(0, 1) + "H" + harmonic;
                return
                    ZalraNo.Model.Event.LongTimeData.GetChannelIndex(hmLtd.Id, shortChannel, chListContains, 25);
            }
            else
            {
                // Data here is laid out in blocks of DescriptionByte entries: U2/I2 start one
                // block in, U3/I3 two, U4/I4 three, any other channel at 0, and harmonic n sits at
                // offset n-1. With DescriptionByte 40, channel U3 and harmonic 5: 40*2 + 4 = 84. A
                // harmonic above the block size yields -1, and harmonic 0 gives an offset of -1.
                int chIndex = -1;
                int EvenOddFundSup = hmLtd.DescriptionByte;
                harmonic--;
                if (harmonic < EvenOddFundSup)
                {
                    if (channel.Equals("U2") || channel.Equals("I2"))
                    {
                        chIndex = EvenOddFundSup + harmonic;
                    }
                    else if (channel.Equals("U3") || channel.Equals("I3"))
                    {
                        chIndex = EvenOddFundSup * 2 + harmonic;
                    }
                    else if (channel.Equals("U4") || channel.Equals("I4"))
                    {
                        chIndex = EvenOddFundSup * 3 + harmonic;
                    }
                    else
                    {
                        chIndex = harmonic;
                    }
                }
                return chIndex;
            }
        }

        /// <summary>
        /// Voltage resolves "0001" through GetLongTimeId, which prefers "0002", then "0001", then
        /// "0030"; any other unit uses "0010" as is. Returns null when the resolved id is not
        /// stored.
        /// </summary>
        public static LongTimeData GetVcLtd(Unit unit)
        {
            String vcId = "";

            if (unit == Unit.VOLTAGE)
            {
                vcId = GetLongTimeId("0001");
            }
            else
            {
                vcId = GetLongTimeId("0010");
            }
            if (Mpq.LongTimeDataCollection.ContainsKey(vcId))
            {
                return Mpq.LongTimeDataCollection[vcId];

            }
            return null;
        }

        /// <summary>
        /// Allows for short term data of one type to be used if the long term data is not available.
        /// There are three priorities: 1, 2/30 and 31. If the long term priority 1 is not available
        /// priority 2/30 will be used, and if that one is not available priority 31 will be used.
        /// 
        /// This means that currently long main reports will be shown by short term data for 
        /// voltage and current since we are not saving long term priority 1.
        /// 
        /// If Long term priority 1 would have been saved voltage and current from both short and
        /// long term priority 1 would have been available.
        /// </summary>
        /// <param name="longTimeEventModelId"></param>
        /// <returns></returns>
        public static string GetLongTimeId(string longTimeEventModelId)
        {
            // Each branch returns the first candidate present in LongTimeDataCollection. If none
            // is present, or the id has no branch, the input comes back unchanged, so callers that
            // check ContainsKey end up with no data. For "0001" the "0002" entry wins even when
            // "0001" itself is stored.
            if (longTimeEventModelId == "0001" || longTimeEventModelId == "0002")
            {
                if (Mpq.LongTimeDataCollection.ContainsKey("0002"))
                {
                    return "0002";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("0001"))
                {
                    return "0001";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("0030"))
                {
                    return "0030";
                }
            }
            else if (longTimeEventModelId == "0005")
            {
                if (Mpq.LongTimeDataCollection.ContainsKey("0005"))
                {
                    return "0005";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("0031"))
                {
                    return "0031";
                }
            }
            else if (longTimeEventModelId == "0009")
            {
                if (Mpq.LongTimeDataCollection.ContainsKey("0009"))
                {
                    return "0009";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("0032"))
                {
                    return "0032";
                }
            }
            else if (longTimeEventModelId == "000A")
            {
                if (Mpq.LongTimeDataCollection.ContainsKey("000A"))
                {
                    return "000A";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("0033"))
                {
                    return "0033";
                }
            }
            else if (longTimeEventModelId == "000C")
            {
                // Only this group has three candidates: "000C", then "0034", then "000D".
                if (Mpq.LongTimeDataCollection.ContainsKey("000C"))
                {
                    return "000C";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("0034"))
                {
                    return "0034";
                }
                if (Mpq.LongTimeDataCollection.ContainsKey("000D"))
                {
                    return "000D";
                }
            }
            return longTimeEventModelId;
        }

        /// <summary>
        /// Builds the event types to show for the loaded meter. Type 045 is dropped when no serial
        /// is known, or when a serial starting with 050801 is below 0508013250. After that, only
        /// types starting with 0 or 1 are kept, minus 050 and 051.
        /// </summary>
        public static List<string> GetShownEventsThisMeter()
        {
            List<string> eventTypes = new List<string>();
            List<string> allEventTypes = Event.GetEventTypes();

            string serial = (mpq != null) ? mpq.SerialNumber : null;
            // E.g. 0508013100 drops 045 and 0508013250 keeps it. A 050801 serial that is not
            // exactly 10 characters long also drops it, because SerialHigherEqual returns false.
            // Serials with any other prefix keep 045.
            if (String.IsNullOrEmpty(serial) || (serial.StartsWith("050801") && !SerialHigherEqual(serial, "0508013250")))
            {
                allEventTypes.Remove("045");
            }

            foreach (string eventType in allEventTypes)
            {
                if (eventType.StartsWith("0") || eventType.StartsWith("1"))
                {
                    if (eventType.Equals("050") || eventType.Equals("051"))
                    {
                        //Es debe agregar los eventos 050 y 051 quando se quiera hacer pruebas especificas de estos eventos.
                    }
                    else
                    {
                        eventTypes.Add(eventType);
                    }
                }
            }

            return eventTypes;
        }

        /// <summary>
        /// An ordinal comparison of two equal-length digit strings orders them by numeric value; a
        /// serial that is null or not 10 characters long counts as lower.
        /// </summary>
        private static bool SerialHigherEqual(String serial, String match)
        {
            if (serial != null && serial.Length == 10)
            {
                return String.CompareOrdinal(serial, match) >= 0;
            }
            return false;
        }

        /// <summary>
        /// Keeps events that have data and whose type GetShownEventsThisMeter allows, in the
        /// enumeration order of Mpq.Events.Values; the allowed list is rebuilt for each event.
        /// </summary>
        internal List<Event> GetEventsWithData()
        {
            List<Event> events = new List<Event>();
            foreach (Event ev in Mpq.Events.Values)
            {
                if (ev.HasData && GetShownEventsThisMeter().Contains(ev.EventType))
                {
                    events.Add(ev);
                }
            }
            return events;
        }

        /// <summary>
        /// Builds the key under which comments for non-event charts are stored; GI charts append
        /// their channel, so GI channel 2 gives "GI2", and chart types not listed give an empty
        /// string.
        /// </summary>
        public static string GetTagFromChartType(ChartModel chartModel)
        {
            string tag = "";
            switch (chartModel.Type)
            {
                case ChartModel.ChartType.VOLTAGE_CURRENT:
                    tag = "VOLTAGE_CURRENT";
                    break;
                case ChartModel.ChartType.FREQUENCY:
                    tag = "FREQUENCY";
                    break;
                case ChartModel.ChartType.GI:
                    tag = "GI" + chartModel.GIChannel;
                    break;
                case ChartModel.ChartType.HARMONICS:
                    tag = "HARMONICS_IND";
                    break;
                case ChartModel.ChartType.HARMONICS_THD:
                    tag = "HARMONICS_THD";
                    break;
                case ChartModel.ChartType.POWER:
                    tag = "POWER";
                    break;
                case ChartModel.ChartType.UNBALANCE:
                    tag = "UNBALANCE";
                    break;
                case ChartModel.ChartType.FLICKER:
                    tag = "FLICKER";
                    break;
                case ChartModel.ChartType.EVENT:
                    tag = "EVENT";
                    break;
                case ChartModel.ChartType.ENERGY:
                    tag = "ENERGY";
                    break;
            }
            return tag;
        }

        /// <summary>
        /// Event charts look up their comment by the charted event's id, and all others by the key
        /// from GetTagFromChartType; with no stored comment the result is an empty string.
        /// </summary>
        public static string GetComment(ChartModel ch)
        {
            string comment = "";
            if (ch.Type == ChartModel.ChartType.EVENT)
            {
                if (Mpq.EventComments.ContainsKey(ch.ChartedEvent.EventId))
                {
                    comment = Mpq.EventComments[ch.ChartedEvent.EventId];
                }
            }
            else
            {
                string tag = GetTagFromChartType(ch);
                if (Mpq.LongTimeDataComments.ContainsKey(tag))
                {
                    comment = Mpq.LongTimeDataComments[tag];
                }
            }
            return comment;
        }

        /// <summary>
        /// Strictly above the upper limit the class is shown plain, above the lower limit it is
        /// shown with a trailing "?", and otherwise the text is "N/A". With the default limits,
        /// 0.95 gives the class, 0.9 and 0.75 give the class with "?", and 0.6 gives "N/A".
        /// </summary>
        public static string GetDipClassText(DipClassInfo dc)
        {
            if (dc.DominationRatio > DIPCLASS_UPPER_LIMIT)
            {
                return dc.DisplayDipClass;
            }
            else if (dc.DominationRatio > DIPCLASS_LOWER_LIMIT)
            {
                return dc.DisplayDipClass + "?";
            }
            return "N/A";
        }

        /// <summary>
        /// Green marks exactly the ratios shown without "?", because both use the same strict test
        /// against DIPCLASS_UPPER_LIMIT; uncertain and N/A classes are dim gray.
        /// </summary>
        public static void SetDipClassTextAndLook(Control c, DipClassInfo dc)
        {
            c.Text = GetDipClassText(dc);
            c.ForeColor = dc.DominationRatio > AnalyzeControler.DIPCLASS_UPPER_LIMIT ? Color.Green : Color.DimGray;
        }

        /// <summary>
        /// Adds configuration entries "02" to "25" to the report data only when it holds neither
        /// "02" nor "25" and a configuration exists; i.ToString("00") pads, so 2 becomes "02". The
        /// RTF is then written to a PQViewerTemp folder under local application data, named
        /// report_, the serial and the report time as yyMMdd_HHmm, and opened with the default
        /// program.
        /// </summary>
        public static void GenerateRtfReport(ReportHeaderAndData r)
        {
            ReportManager.CaMode = FormUtils.CAMode;
            if (!r.ReportData.ContainsKey("02") && !r.ReportData.ContainsKey("25") &&
                mpq.Configuration != null)
            {
                for (int i = 2; i < 26; i++)
                {
                    string key = i.ToString("00");
                    if (mpq.Configuration.ContainsKey(key))
                    {
                        r.ReportData.Add(key, mpq.Configuration[key]);
                    }
                }
            }
            string rtf = ReportManager.GenerateRtfReport(r, ReportManager.TemplateDir);
            string reportTempDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    "PQViewerTemp");
            if (!Directory.Exists(reportTempDir))
            {
                Directory.CreateDirectory(reportTempDir);
            }
            // Clears earlier reports from the folder, and a file that cannot be deleted is skipped
            // silently; fileName here is the loop variable, which hides the static field of the
            // same name.
            foreach (string fileName in Directory.GetFiles(reportTempDir))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch
                { }
            }

            string rtfFilePath =
                Path.Combine(reportTempDir,
                             "report_" + mpq.SerialNumber + "_" +
                             r.Time.ToString("yyMMdd_HHmm") + ".rtf");
            using (StreamWriter sw = new StreamWriter(rtfFilePath))
            {
                sw.Write(rtf);
            }
            Miscellaneous.StartDefaultProcess(rtfFilePath);
        }

        /// <summary>
        /// Writes one event as ASCII: a "0001" line, then one semicolon-separated line with "0000",
        /// the 23-character time, the 3-character event type, ten 10-character numbers, the first
        /// character of S0, S1 and S2, and the text. Each fixed byte count must not exceed what
        /// GetBytes returns, or FileStream.Write throws; any error is rethrown wrapped as "Failed
        /// to write event info".
        /// </summary>
        public static void WriteEventInfo(FileStream fs, Event ev)
        {
            try
            {
                fs.Write(Encoding.ASCII.GetBytes("0001"), 0, 4);
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("0000"), 0, 4);
                fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(ev.Time.ToString("yyyy-MM-dd;HH:mm:ss;fff", System.Globalization.CultureInfo.InvariantCulture)), 0, 23);
                fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(ev.EventType), 0, 3);
                fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
                WriteScpDouble(fs, ev.F0);
                WriteScpDouble(fs, ev.F1);
                WriteScpDouble(fs, ev.F2);
                WriteScpDouble(fs, ev.F3);
                WriteScpDouble(fs, ev.F4);
                WriteScpDouble(fs, ev.F5);
                WriteScpDouble(fs, ev.F6);
                WriteScpDouble(fs, ev.F7);
                WriteScpDouble(fs, ev.F8);
                WriteScpDouble(fs, ev.F9);
                fs.Write(Encoding.ASCII.GetBytes(ev.S0.ToString()), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(ev.S1.ToString()), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(ev.S2.ToString()), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes(ev.Text), 0, ev.Text.Length);
                fs.Write(crLf, 0, 2);
                fs.Flush();
            }
            catch (Exception exc)
            {
                throw new Exception("Failed to write event info", exc);
            }
        }

        /// <summary>
        /// Writes the first 10 characters of the text from Parser.DoubleToSpcAF for d, then a
        /// semicolon; that text must be at least 10 characters long.
        /// </summary>
        private static void WriteScpDouble(FileStream fs, Double d)
        {
            fs.Write(Encoding.ASCII.GetBytes(Parser.DoubleToSpcAF(d)), 0, 10);
            fs.Write(Encoding.ASCII.GetBytes(";"), 0, 1);
        }

        /// <summary>
        /// Writes a report record as ASCII lines ended by CRLF: "$0001", "0000", the 2-character
        /// DataType, DataLength as 8 upper-case hex digits (300 gives 0000012C), and four
        /// "+0.000E+00" lines. Then come the parameter bytes, then "0000", "0000", "00", "00000000"
        /// and four more "+0.000E+00" lines.
        /// </summary>
        public static void WriteReportData(FileStream fs, Report report)
        {
            try
            {
                fs.Write(Encoding.ASCII.GetBytes("$"), 0, 1);
                fs.Write(Encoding.ASCII.GetBytes("0001"), 0, 4);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("0000"), 0, 4);
                
                fs.Write(crLf, 0, 2);
                // The flushes push each finished part to the file, so if a later step fails the
                // earlier lines are already written; the error is then rethrown wrapped.
                fs.Flush();
                fs.Write(Encoding.ASCII.GetBytes(report.DataType), 0, 2);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();
                fs.Write(Encoding.ASCII.GetBytes(report.DataLength.ToString("X8")), 0, 8);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();

                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();
                // The parameter bytes are written exactly as returned, with no CRLF added after
                // them here.
                byte[] parameters = Parser.ParseParameters(report, true); 
                fs.Write(parameters, 0, parameters.Length);
                fs.Write(Encoding.ASCII.GetBytes("0000"), 0, 4);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("0000"), 0, 4);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("00"), 0, 2);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("00000000"), 0, 8);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Write(Encoding.ASCII.GetBytes("+0.000E+00"), 0, 10);
                
                fs.Write(crLf, 0, 2);
                fs.Flush();
            }
            catch (Exception exc)
            {
                throw new Exception("Failed to write report to temp file", exc);
            }
        }
    }
}
