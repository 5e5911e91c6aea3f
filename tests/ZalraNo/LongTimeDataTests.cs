/*
 * xUnit tests for long-time measurement data: the helper that finds series in a parsed file by id,
 * trimming and subtracting records, turning energy counters into hourly values per day, formatting
 * seconds as durations, and loading report norms from a folder. Most tests start from
 * ViewerHarness.ParseSample, so their expected ids, counts and values depend on that sample.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tests.Viewer;
using Xunit;
using ZalraNo;
using ZalraNo.Model;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;
using ZalraNo.Utils;

namespace Tests.ZalraNo
{
    public class LongTimeDataTests
    {
        [Fact]
        public void LtdHelperFindsEachKindOfSeries()
        {
            MPQ mpq = ViewerHarness.ParseSample();
            LtdHelper helper = mpq.LongTimeDataHelper;

            Assert.Equal("0001", helper.Voltage.Id);
            Assert.Equal("0010", helper.Current.Id);
            Assert.Equal("0003", helper.Frequency.Id);
            Assert.Equal("0005", helper.THD_U.Id);
            Assert.Equal("000C", helper.IndHarmonics_U.Id);
            Assert.Equal("0009", helper.Pst.Id);
            // The sample has no series for these two, so the helper is expected to give null
            // rather than throw.
            Assert.Null(helper.Plt);
            Assert.Null(helper.InterHarmonics);
            // The last argument is the number of decimal places compared, so 6.9 must match to
            // three places.
            Assert.Equal(6.9, helper.IndHarmonics_U.GetChannelData_IndHarm_U("U2", 5).Values[0], 3);
            // A harmonic above those stored for a phase is not the next phase's first one.
            LongTimeData harmonicsI = MPQParser.ParseMPQFile(new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(ViewerHarness.SamplePath), "harmonics.mpq")))).LongTimeDataCollection["0011"];
            Assert.Null(harmonicsI.GetChannelData_IndHarm_I("I1", harmonicsI.DescriptionByte + 1));
            // I2's third harmonic has I2's first as its fundamental.
            Assert.Equal(harmonicsI.DescriptionByte, LongTimeData.GetFundamentalChannelIndex(harmonicsI, harmonicsI.DescriptionByte + 2));

            // Two-phase meters store Pst and Plt under their own ids.
            MPQ twoPhase = new MPQ();
            DateTime start = new DateTime(2024, 3, 5);
            // Both records are added before the helper is read, so the collection holds 0032 and
            // 0033 and no 0009.
            twoPhase.LongTimeDataCollection.Add("0032", new LongTimeData("0032", 600, start, LongTimeData.LtdValueType.SINGLE, 3));
            twoPhase.LongTimeDataCollection.Add("0033", new LongTimeData("0033", 7200, start, LongTimeData.LtdValueType.SINGLE, 3));
            Assert.Equal("0032", twoPhase.LongTimeDataHelper.Pst.Id);
            Assert.Equal("0033", twoPhase.LongTimeDataHelper.Plt.Id);
        }

        [Fact]
        public void TrimToCutsWholeSamplesToTheWindow()
        {
            LongTimeData voltage = ViewerHarness.ParseSample().LongTimeDataCollection["0001"];
            DateTime start = voltage.StartTime.AddHours(5);

            // The window opens half an hour before the five-hour mark. Only whole samples are
            // kept, so it begins at StartTime+5h. With the hourly samples these assertions imply,
            // StartTime+4:30 to StartTime+10:00 keeps hours 5 to 10: six values, the first being
            // original index 5.
            LongTimeData trimmed = LongTimeData.TrimTo(voltage, start.AddMinutes(-30), start.AddHours(5));

            Assert.Equal(start, trimmed.StartTime);
            Assert.Equal(start.AddHours(5), trimmed.StopTime);
            Assert.Equal(6, trimmed.ChannelData[4].Values.Count);
            Assert.Equal(voltage.ChannelData[4].Values[5], trimmed.ChannelData[4].Values[0]);
            // The source still has all 51 values, so trimming returns a new record.
            Assert.Equal(51, voltage.ChannelData[4].Values.Count);

            // A difference is computed into a copy: the record it starts from keeps its values.
            double first = voltage.ChannelData[0].Values[0];
            // Subtracting a record from itself gives zero in every value.
            Assert.Equal(0.0, LongTimeData.Minus(voltage, voltage).ChannelData[0].Values[0]);
            Assert.Equal(first, voltage.ChannelData[0].Values[0]);
        }

        [Fact]
        public void EnergyGivesHourValuesForEachFullDay()
        {
            LongTimeData energy = ViewerHarness.ParseSample().LongTimeDataCollection[LongTimeData.ID_ENERGY];

            List<OneDayHourValues> days = LongTimeData.EnergyToHourValues(energy);

            // Only the two days with all their hourly readings in the sample are returned.
            Assert.Equal(new[] { new DateTime(2024, 3, 5), new DateTime(2024, 3, 6) }, days.ConvertAll(d => d.Day).ToArray());
            HourValue last = days[1].HourValues[23];
            Assert.Equal(50.0, last.ActiveImported);
            Assert.Equal(1.0, last.ActiveExported);
            Assert.Equal(20.0, last.ReactiveImported);
            Assert.Equal(0.0, last.ReactiveExported);
            // The sums follow the HourValue field order: active imported, active exported,
            // reactive imported, reactive exported. For 24 hours at 50, 1 and 20 they come to
            // 1200, 24 and 480.
            Assert.Equal(new[] { 1200.0, 24.0, 480.0, 0.0 }, days[0].GetDaySums());

            // From 22:00, 26 values end at 23:00 the next day: the midnight reading that closes that day is missing.
            LongTimeData lastHourMissing = LongTimeData.TrimTo(energy, energy.StartTime, energy.StartTime.AddHours(25));
            Assert.Equal(26, lastHourMissing.ChannelData[0].Values.Count);
            // With no complete day left, the result is an empty list, not an exception.
            Assert.Empty(LongTimeData.EnergyToHourValues(lastHourMissing));
        }

        [Fact]
        public void SecondsAreFormattedAsATimeSpan()
        {
            SecondsToTimeFormatter f = new SecondsToTimeFormatter();

            // 3725 s is 3600 + 120 + 5.
            Assert.Equal("1 h 2 min 5 s", string.Format(f, "{0}", 3725.0));
            // 90061 s is 86400 + 3600 + 60 + 1. An int is accepted as well as a double.
            Assert.Equal("1 d 1 h 1 min 1 s", string.Format(f, "{0}", 90061));
            // A decimal works too. Zero hours are left out, but zero seconds are still shown.
            Assert.Equal("2 min 0 s", string.Format(f, "{0}", 120m));
        }

        [Fact]
        public void NormsAreLoadedFromTheShippedFolder()
        {
            ReportNormsCollection norms = new ReportNormsCollection();
            norms.LoadFromDirectory(Path.Combine(MpqParserTests.Dir, "norm_reports"));

            Assert.Contains(ParameterCollection.NORM_EN_50160_LV, norms.Keys);
            Assert.Contains(ParameterCollection.NORM_EIFS_UNDER_1KV, norms.Keys);
            Assert.Contains(ParameterCollection.NORM_EIFS_OVER_45KV, norms.Keys);
            // The norm values are compared to six decimal places.
            Assert.Equal(10.0, norms[ParameterCollection.NORM_EN_50160_LV].NormVoltageMaxPOT.Value, 6);
            Assert.Equal(230.0, norms[ParameterCollection.NORM_EN_50160_LV].NormNominalVoltage.Value, 6);
            // A missing folder raises the library's own exception.
            Assert.Throws<CalrevelGeneralException>(() => new ReportNormsCollection().LoadFromDirectory(Path.Combine(MpqParserTests.Dir, "no_such_dir")));
        }
    }
}
