/*
 * Checks the ZalraNo MPQ parser against the sample file and against byte-level edits of it. The
 * tests cover the parsed events, recorded data, reports and long-time data, an XML overview placed
 * in front of the body, and a damaged or repeated block. They also cover comments written back
 * with SaveOverview and one event written out with EventToMpq and parsed again. Edits are made on
 * a Latin-1 string copy of the file and turned back into bytes, so each byte survives the round
 * trip unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Tests.Viewer;
using Xunit;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace Tests.ZalraNo
{
    /// <summary>
    /// Parses data/ZalraNo/sample.mpq (made by make_sample_mpq.py) and files derived from it.
    /// </summary>
    public class MpqParserTests
    {
        /// <summary>
        /// Directory that holds the test assembly.
        /// </summary>
        internal static readonly string Dir = Path.GetDirectoryName(typeof(MpqParserTests).Assembly.Location);

        const string Overview = "<mpq2>\n\t<model>PQ100</model>\n\t<SN>0508013300</SN>\n\t<NrOfSags>1</NrOfSags>\n" +
            "\t<NrOfSwells>+1.000E+00</NrOfSwells>\n\t<DSPVersion>1.4.2</DSPVersion>\n" +
            "\t<EVENT_COMMENTS>\n\t\t<C_0002>Sag on feeder \\u00C6</C_0002>\n\t</EVENT_COMMENTS>\n" +
            "\t<LTD_COMMENTS>\n\t\t<FREQUENCY>Stable</FREQUENCY>\n\t</LTD_COMMENTS>\n</mpq2>\n";

        /// <summary>
        /// Code page 28591 is ISO-8859-1, which maps each char U+0000 to U+00FF to one byte of the
        /// same value; that is why the edited text goes back to the file's exact bytes.
        /// </summary>
        static byte[] Latin1(string s)
        {
            return Encoding.GetEncoding(28591).GetBytes(s);
        }

        [Fact]
        public void ParsesEventsDataReportsConfigurationAndLongTimeData()
        {
            // The sample has no overview, so its version comes from the body as 1.4.2, not in the
            // dotted-free form that ParseOverView gives.
            MPQ mpq = ViewerHarness.ParseSample();

            Assert.False(mpq.HasOverview);
            Assert.Equal("0508013300", mpq.SerialNumber);
            Assert.Equal("1.4.2", mpq.Version);
            Assert.Equal(8, mpq.Events.Count);
            Assert.Equal("Feeder 12", mpq.UnitName);
            // Parameter blocks hold Latin-1 text, as the rest of the file.
            Assert.Equal("Öresund", Parser.ParseParameters(Parser.GetEncoding().GetBytes("AHÖresund\0\r\n$"))["AH"]);
            Assert.Equal("EN 50160 LV", mpq.Configuration.ReportNormName);
            Assert.Equal(230.0, mpq.Configuration.NominalVoltage.Value, 6);

            Event sag = mpq.Events[2];
            Assert.Equal(Event.SAG, sag.EventType);
            Assert.Equal(new DateTime(2024, 3, 5, 8, 15, 30, 250), sag.Time);
            Assert.Equal(161.0, sag.F2);
            Assert.True(sag.HasData);
            // Event 5 exists but carries no recorded data, unlike the sag at index 2.
            Assert.False(mpq.Events[5].HasData);
            RecordDataModel wave = EventHelper.GetRecordedData(sag, RecordDataModel.EventDataType.WAVE);
            Assert.Equal(160, wave.GetChannelDataByChannelName("U3").Values.Count);
            Assert.Equal(1600, wave.SampleRate);
            RecordDataModel rms = EventHelper.GetRecordedData(sag, RecordDataModel.EventDataType.RMS);
            Assert.Equal(161.0, rms.GetChannelDataByChannelName("U1").Values[5], 3);
            // Only events 2, 3 and 4 have recorded data. The keys are sorted before comparing
            // because dictionary order is not guaranteed.
            Assert.Equal(new[] { 2, 3, 4 }, mpq.RecordedEventDataCollection.Keys.OrderBy(k => k).ToArray());

            Assert.False(mpq.Reports[6].IsReportFailed);
            Assert.True(mpq.Reports[7].IsReportFailed);
            Assert.Equal(7, mpq.Reports[7].NoOfDays);
            Assert.Equal(new DateTime(2024, 2, 29), mpq.Reports[7].ReportStart);
            // The header built for the failed report 7 must show that report's own voltage
            // variation result, not report 6's.
            ReportHeaderAndData failed = new ReportHeaderAndData(mpq.Events[7], mpq.Reports[7]);
            Assert.Equal(mpq.Reports[7].ResultVoltageVariations_String, failed.VoltageVariations);
            Assert.NotEqual(mpq.Reports[6].ResultVoltageVariations_String, failed.VoltageVariations);

            // Long-time data is keyed by four-character hex-style ids, and all seven blocks parse
            // without ParseFailed.
            Assert.Equal(new[] { "0001", "0003", "0005", "0009", "000C", "0010", "001A" }, mpq.LongTimeDataCollection.Keys.OrderBy(k => k).ToArray());
            LongTimeData voltage = mpq.LongTimeDataCollection["0001"];
            Assert.Equal(9, voltage.ChannelData.Count);
            Assert.Equal(51, voltage.ChannelData[0].Values.Count);
            Assert.Equal(new DateTime(2024, 3, 7), voltage.StopTime);
            Assert.Equal(15, mpq.LongTimeDataCollection["000C"].ChannelData.Count);
            Assert.Equal(1050.0, mpq.LongTimeDataCollection["001A"].ChannelData[0].Values[1]);
            Assert.DoesNotContain(mpq.LongTimeDataCollection.Values, l => l.ParseFailed);
            Assert.False(mpq.BadTimesIncluded);
        }

        [Fact]
        public void ParsesTheXmlOverviewInFrontOfTheBody()
        {
            // The overview bytes go directly in front of the unchanged sample body.
            byte[] file = Latin1(Overview).Concat(File.ReadAllBytes(ViewerHarness.SamplePath)).ToArray();

            // ParseOverView reads only the XML part: the version comes back as 142, the swell
            // count +1.000E+00 as 1, and a count absent from the XML as -1.
            MPQ overview = MPQParser.ParseOverView(new MemoryStream(file));
            Assert.True(overview.HasOverview);
            Assert.Equal("142", overview.Version);
            Assert.Equal(1, overview.NoOfSwells);
            Assert.Equal(-1, overview.NoOfTransients);

            // A full parse of the same bytes must still find all eight events and seven long-time
            // blocks behind the overview.
            MPQ mpq = MPQParser.ParseMPQFile(new MemoryStream(file));
            Assert.True(mpq.HasOverview);
            Assert.Equal("PQ100", mpq.PQModel);
            Assert.Equal(1, mpq.NoOfSags);
            Assert.Equal("Sag on feeder \u00C6", mpq.EventComments[2]);
            Assert.Equal("Stable", mpq.LongTimeDataComments["FREQUENCY"]);
            Assert.Equal(8, mpq.Events.Count);
            Assert.Equal(7, mpq.LongTimeDataCollection.Count);
        }

        [Fact]
        public void DamagedFileGivesTheParsersError_ARepeatedReportBlockIsSkipped()
        {
            // Decoding as Latin-1 gives one char per byte, so string Replace and Insert can edit
            // the file without changing any other byte.
            string text = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(ViewerHarness.SamplePath));
            // The waveform block of the sag declares more bytes than the file holds.
            byte[] damaged = Latin1(text.Replace("0002\n01\n00000780\n", "0002\n01\n7fffffff\n"));

            // The parser wraps the failure in a general message; the inner exception names the
            // event id of the bad block.
            CalrevelParsingException e = Assert.Throws<CalrevelParsingException>(() => MPQParser.ParseMPQFile(new MemoryStream(damaged)));
            Assert.Equal("Unable to parse data", e.Message);
            Assert.Contains("evid: 0002", e.InnerException.Message);

            // A report's block given twice: the first copy is kept and the file still parses.
            int from = text.IndexOf("0002\n0006\n14\n"), to = text.IndexOf("0001\n0007\n14\n");
            // The slice from report 6's block up to report 7's block is inserted again just before
            // report 7, so report 6's block appears twice in a row.
            MPQ twice = MPQParser.ParseMPQFile(new MemoryStream(Latin1(text.Insert(to, text.Substring(from, to - from)))));
            // The repeated id is recorded, and report 7 still parses with its failed flag.
            Assert.Equal(new[] { 6 }, twice.EventIdsDuplicateEventData);
            Assert.False(twice.Reports[6].IsReportFailed);
            Assert.True(twice.Reports[7].IsReportFailed);
        }

        [Fact]
        public void SavedCommentsAreReadBack()
        {
            // A GUID in N format keeps the temp name unique, so File.Copy, which refuses to
            // overwrite, does not hit a leftover file.
            string file = Path.Combine(Path.GetTempPath(), "zalrano_comments_" + Guid.NewGuid().ToString("N") + ".mpq");
            try
            {
                File.Copy(ViewerHarness.SamplePath, file);
                MPQ mpq = ViewerHarness.ParseSample();
                mpq.EventComments.Add(2, "Sag on feeder \u00C6");
                mpq.LongTimeDataComments.Add("FREQUENCY", "Stable");
                // SaveOverview writes the comments into the file on disk in front of the body.
                MPQParser.SaveOverview(mpq, file);

                MPQ saved = MPQParser.ParseMPQFile(new FileStream(file, FileMode.Open));
                Assert.True(saved.HasOverview);
                Assert.Equal("Sag on feeder \u00C6", saved.EventComments[2]);
                Assert.Equal("Stable", saved.LongTimeDataComments["FREQUENCY"]);
                Assert.Equal(8, saved.Events.Count);
                Assert.Equal(7, saved.LongTimeDataCollection.Count);

                // Saving again replaces the comment sections of the existing overview.
                saved.EventComments.Remove(2);
                // Replacing key 2 with key 3 checks that a second save rewrites the event comments
                // instead of adding to them, while the long-time comment stays.
                saved.EventComments.Add(3, "Swell");
                MPQParser.SaveOverview(saved, file);
                MPQ again = MPQParser.ParseMPQFile(new FileStream(file, FileMode.Open));
                Assert.Equal(new[] { 3 }, again.EventComments.Keys.ToArray());
                Assert.Equal("Stable", again.LongTimeDataComments["FREQUENCY"]);
                // The last bytes of the saved file, as many as the sample holds, must equal the
                // sample: two saves change only the overview and never stack a second one.
                Assert.Equal(File.ReadAllBytes(ViewerHarness.SamplePath), File.ReadAllBytes(file).Skip(File.ReadAllBytes(file).Length - File.ReadAllBytes(ViewerHarness.SamplePath).Length));
            }
            finally
            {
                // The temp file is removed even when an assertion above fails.
                File.Delete(file);
            }
        }

        [Fact]
        public void EventWrittenInMpqFormatParsesBack()
        {
            Event sag = ViewerHarness.ParseSample().Events[2];
            // Å is outside ASCII but inside Latin-1, so it must survive the write and the parse.
            sag.Text = "Sag Å";
            // The mantissa rounds up to 10.000, so the exponent has to move.
            sag.F4 = 9.9997;
            // 0.99996 likewise rounds to a mantissa of 10.000 at exponent -1 and has to be written
            // as 1.000 at exponent 0.
            sag.F5 = 0.99996;
            MemoryStream written = new MemoryStream();
            // Only this event and its data are written, so the parsed stream holds one event, at
            // index 0.
            Event.EventToMpq(sag, sag.Data, written);

            MPQ mpq = MPQParser.ParseMPQFile(new MemoryStream(written.ToArray()));
            Event back = mpq.Events[0];
            Assert.Equal(Event.SAG, back.EventType);
            Assert.Equal("Sag Å", back.Text);
            Assert.Equal(sag.Time, back.Time);
            Assert.Equal(sag.F3, back.F3);
            // The rounded values come back, not 9.9997 and 0.99996, compared to six decimal
            // places.
            Assert.Equal(10.0, back.F4, 6);
            Assert.Equal(1.0, back.F5, 6);
            Assert.Equal(sag.S0, back.S0);
            Assert.True(back.HasData);
            // Both kinds of recorded data must keep their pre-trigger time and their U2 samples.
            foreach (RecordDataModel.EventDataType type in new[] { RecordDataModel.EventDataType.WAVE, RecordDataModel.EventDataType.RMS })
            {
                RecordDataModel before = EventHelper.GetRecordedData(sag, type);
                RecordDataModel after = EventHelper.GetRecordedData(back, type);
                Assert.Equal(before.PreTrigTime, after.PreTrigTime);
                Assert.Equal(before.GetChannelDataByChannelName("U2").Values, after.GetChannelDataByChannelName("U2").Values);
            }
        }
    }
}
