/*
 * Runs ConnectionManager and CommandController against a separate meter process started by
 * StandInMeter for each test, which serves the sample .mpq file. Each test checks the results
 * against values parsed from that same file. Downloads go into a temporary directory that the
 * constructor creates and Dispose deletes. ConnectionManager tests connect, run a job and parse
 * the file it wrote. CommandController tests first connect and log in over an MCOM_TCP_Socket.
 * They then either wait on CommandCompleted through a blocking queue or run a command on the
 * calling thread.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZalraNo;
using ZalraNo.Connection;
using ZalraNo.External;
using ZalraNo.Model;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace Tests.Meter
{
    /// <summary>
    /// The meter jobs of ConnectionManager and CommandController, each against its own stand-in
    /// meter holding data/ZalraNo/sample.mpq (hourly long-time data from 2024-03-04 22:00).
    /// </summary>
    public class ConnectionTests : IDisposable
    {
        /// <summary>
        /// Day5 is the first whole day in the sample. Its hourly series start two hours before
        /// Day5, so index 2 of every stored series is Day5 at midnight. The GetRange checks below
        /// rely on this.
        /// </summary>
        static readonly DateTime Day5 = new DateTime(2024, 3, 5);
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own GUID-named
        /// directory for its output files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "MeterTests_" + Guid.NewGuid().ToString("N"));

        public ConnectionTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The using closes the stream before any assertion, so Dispose can later delete the
        /// directory with the file in it.
        /// </summary>
        static MPQ Parse(string path)
        {
            using (Stream stream = File.OpenRead(path))
            {
                return MPQParser.ParseMPQFile(stream);
            }
        }

        /// <summary>
        /// Gives the expected values: one channel of one long-time data series, read from the
        /// sample file through ViewerHarness.ParseSample.
        /// </summary>
        static List<double> Stored(string ltdId, int channel)
        {
            return Tests.Viewer.ViewerHarness.ParseSample().LongTimeDataCollection[ltdId].ChannelData[channel].Values;
        }

        /// <summary>
        /// Connect throws when the login fails, so a manager returned here is already logged in.
        /// </summary>
        static ConnectionManager Connected(StandInMeter meter)
        {
            ConnectionManager manager = new ConnectionManager(meter.Meter());
            manager.Connect();
            return manager;
        }

        [Fact]
        public void Connect_LogsIn_AndDisconnectClosesTheLink_AnotherSerialNumberFailsTheLogin()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                ConnectionManager manager = Connected(meter);
                Assert.True(meter.Printed("logged in"));
                manager.Disconnect();
                Assert.True(meter.Printed("client left"));
                // After Disconnect, any job must throw CalrevelConnectionException instead of
                // using the closed link.
                Assert.Throws<CalrevelConnectionException>(() => manager.GetRealTimeData());

                // A failed login closes the link again; the password is the meter's own.
                Exception e = Assert.Throws<Exception>(() => new ConnectionManager(meter.Meter("0508019999")).Connect());
                // A wrong serial number comes back as a plain Exception whose message is the
                // LOGIN_FAILED text.
                Assert.Equal(AppTextsCalrevel.LOGIN_FAILED, e.Message);
                // Two departures are expected: the first from Disconnect above, the second from
                // the failed login, which closes the link again.
                Assert.True(meter.Printed("client left", 2));
                // The serial number is right but the password differs, so the meter itself refuses
                // the login and prints a line saying so.
                MeterInfoModel otherPassword = meter.Meter();
                otherPassword.Password = "222222";
                e = Assert.Throws<Exception>(() => new ConnectionManager(otherPassword).Connect());
                Assert.Equal(AppTextsCalrevel.LOGIN_FAILED, e.Message);
                Assert.True(meter.Printed("login refused"));
            }
        }

        [Fact]
        public void ScProtocol_ConnectsWithoutLogin_AndRunsTheJobs()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                MeterInfoModel info = meter.Meter();
                // With the SC protocol, Connect does no login; the last assertion checks that no
                // login line was printed.
                info.Protocol = MeterInfoModel.ProtocolType.SC;
                ConnectionManager manager = new ConnectionManager(info);
                manager.Connect();
                // The real-time U1 must equal the newest stored U1 value, compared to 3 decimal
                // places.
                Assert.Equal(Stored("0001", 0).Last(), manager.GetRealTimeData().U1, 3);
                manager.SynchronizeTime();
                string path = Path.Combine(dir, "events.mpq");
                manager.DownloadEvents(path);
                manager.Disconnect();
                Assert.Equal(8, Parse(path).Events.Count);
                // The meter prints every SC command it runs, and this one must be among them.
                Assert.True(meter.Printed("SC command F12"));
                Assert.DoesNotContain("logged in", meter.Lines);
            }
        }

        [Fact]
        public void ScProtocol_APackageWithABadChecksumFailsTheCommand()
        {
            // The option makes the meter send SC package 0 with a wrong checksum.
            using (StandInMeter meter = new StandInMeter("--corrupt-packet 0"))
            {
                MeterInfoModel info = meter.Meter();
                info.Protocol = MeterInfoModel.ProtocolType.SC;
                ConnectionManager manager = new ConnectionManager(info);
                manager.Connect();
                Exception e = Assert.ThrowsAny<Exception>(() => manager.GetRealTimeData());
                // The checksum failure can arrive wrapped in other exceptions, so only the
                // innermost one is checked.
                while (e.InnerException != null)
                    e = e.InnerException;
                Assert.StartsWith("Checksum", e.Message);
                Assert.True(meter.Printed("SC package 0 sent with a bad checksum"));
                manager.Disconnect();
            }
        }

        [Fact]
        public void GetRealTimeData_GivesTheLatestStoredValues()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                // Each real-time field is the last stored value of one series and channel: U1 and
                // U3 come from channels 0 and 6 of 0001, I2 from channel 3 of 0010, frequency from
                // 0003 and active energy from 001A.
                RealTimeData rt = Connected(meter).GetRealTimeData();
                Assert.Equal(Stored("0001", 0).Last(), rt.U1, 3);
                Assert.Equal(Stored("0001", 6).Last(), rt.U3, 3);
                Assert.Equal(Stored("0010", 3).Last(), rt.I2, 3);
                Assert.Equal(Stored("0003", 0).Last(), rt.Frequency, 3);
                Assert.Equal(Stored("001A", 0).Last(), rt.EnergyActive, 3);
                // DataFrom is the first stored hour and DataTo lies just after the last one. The
                // meter's clock must read within one minute after DataTo.
                Assert.Equal(new DateTime(2024, 3, 4, 22, 0, 0), rt.DataFrom);
                Assert.Equal(new DateTime(2024, 3, 7, 0, 0, 6), rt.DataTo);
                Assert.InRange(rt.UnitTime, rt.DataTo, rt.DataTo.AddMinutes(1));
            }
        }

        [Fact]
        public void SynchronizeTime_SetsTheMetersClock()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                ConnectionManager manager = Connected(meter);
                // Before syncing, the meter clock follows the sample data and so reads earlier
                // than the present. Afterwards it must be within five seconds before now.
                Assert.True(manager.GetRealTimeData().UnitTime < new DateTime(2025, 1, 1));
                manager.SynchronizeTime();
                Assert.InRange(manager.GetRealTimeData().UnitTime, DateTime.Now.AddSeconds(-5), DateTime.Now);
            }
        }

        [Fact]
        public void DownloadEvents_ThenGetReports()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                string path = Path.Combine(dir, "events.mpq");
                Connected(meter).DownloadEvents(path);
                MPQ mpq = Parse(path);
                Assert.Equal(8, mpq.Events.Count);
                // An events download carries events only and no long-time data.
                Assert.Empty(mpq.LongTimeDataCollection);
                // GetReports reads only the saved file, so a manager built with a null meter can
                // run it.
                List<ReportHeaderAndData> reports = new ConnectionManager(null).GetReports(path);
                // Of the 8 events, two give reports, of types 050 and 051; the first report spans
                // 7 days.
                Assert.Equal(new[] { "050", "051" }, reports.Select(r => r.EventHeader.EventType));
                Assert.Equal(7, reports[0].ReportData.NoOfDays);
            }
        }

        [Fact]
        public void DownloadDataExceptHarm_GivesTheRangeWithoutHarmonics()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                string path = Path.Combine(dir, "data.mpq");
                // Day5 00:00 to 23:00, both ends included, is 24 hourly values at stored indices 2
                // to 25. Only the five series below come back.
                Connected(meter).DownloadDataExceptHarm(Day5, Day5.AddHours(23), path);
                MPQ mpq = Parse(path);
                Assert.Equal(new[] { "0001", "0003", "0005", "0009", "0010" }, mpq.LongTimeDataCollection.Keys.OrderBy(k => k));
                LongTimeData voltage = mpq.LongTimeDataCollection["0001"];
                Assert.Equal(Day5, voltage.StartTime);
                Assert.Equal(Stored("0001", 0).GetRange(2, 24), voltage.ChannelData[0].Values);
                Assert.Empty(mpq.Events);
            }
        }

        [Fact]
        public void DownloadEnergy_ThenParseEnergyData()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                string path = Path.Combine(dir, "energy.mpq");
                ConnectionManager manager = Connected(meter);
                // The end is 47 hours after Day5, so 48 hourly values come back, at stored indices
                // 2 to 49, for each of the four energy channels.
                manager.DownloadEnergy(Day5, Day5.AddDays(2).AddHours(-1), path);
                ChannelDataModel[] energy = manager.ParseEnergyData(path);
                for (int i = 0; i < 4; i++)
                {
                    Assert.Equal(Stored("001A", i).GetRange(2, 48), energy[i].Values);
                }
                // The energy file holds the 001A series and nothing else.
                Assert.Equal(new[] { "001A" }, Parse(path).LongTimeDataCollection.Keys);
            }
        }

        [Fact]
        public void EraseEventData_KeepsTheLongTimeData()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                ConnectionManager manager = Connected(meter);
                // Events are erased before both downloads. The events file is then empty, while
                // the long-time download still returns all five series.
                manager.EraseEventData();
                string events = Path.Combine(dir, "events.mpq"), data = Path.Combine(dir, "data.mpq");
                manager.DownloadEvents(events);
                manager.DownloadDataExceptHarm(Day5, Day5.AddDays(1), data);
                Assert.Empty(Parse(events).Events);
                Assert.Empty(manager.GetReports(events));
                Assert.Equal(5, Parse(data).LongTimeDataCollection.Count);
            }
        }

        [Fact]
        public void EraseAllData_LeavesNothingToDownload()
        {
            using (StandInMeter meter = new StandInMeter())
            {
                ConnectionManager manager = Connected(meter);
                // After erasing everything, the energy file has no energy data, so ParseEnergyData
                // throws. The real-time DataTo then drops to DateTime.MinValue.
                manager.EraseAllData();
                string events = Path.Combine(dir, "events.mpq"), energy = Path.Combine(dir, "energy.mpq");
                manager.DownloadEvents(events);
                manager.DownloadEnergy(Day5, Day5.AddDays(1), energy);
                Assert.Empty(Parse(events).Events);
                Exception e = Assert.Throws<Exception>(() => manager.ParseEnergyData(energy));
                Assert.Equal("No energy data in file " + energy, e.Message);
                Assert.Equal(DateTime.MinValue, manager.GetRealTimeData().DataTo);
            }
        }

        /// <summary>
        /// Connect and login are each asserted, so a failure shows which of the two steps broke.
        /// </summary>
        static CommandController Controller(StandInMeter meter)
        {
            MeterInfoModel info = meter.Meter();
            MCOM_TCP_Socket port = new MCOM_TCP_Socket();
            Assert.True(port.Connect(info).Success);
            Assert.True(port.PQ100Login(info).Success);
            return new CommandController(info, port);
        }

        /// <summary>
        /// Waits up to 15 s for the next completed command. It fails with the method and the
        /// exception when none arrives or the command did not succeed.
        /// </summary>
        static CommandCompletedEventArgs Next(BlockingCollection<CommandCompletedEventArgs> done)
        {
            CommandCompletedEventArgs e;
            Assert.True(done.TryTake(out e, 15000), "no command completed");
            Assert.True(e.Success, e.Method + ": " + e.Exception);
            return e;
        }

        [Fact]
        public void CommandController_RunsQueuedCommands()
        {
            using (StandInMeter meter = new StandInMeter())
            using (CommandController controller = Controller(meter))
            {
                BlockingCollection<CommandCompletedEventArgs> done = new BlockingCollection<CommandCompletedEventArgs>();
                controller.CommandCompleted += (s, e) => done.Add(e);
                // Started with false, unlike the polling test below, so only the two queued
                // commands are expected, in the order they were queued.
                controller.StartUpdate(false);
                string path = Path.Combine(dir, "events.mpq");
                controller.RunCommand(CommandController.COMMAND_SYNCHRONIZE);
                // With all four flags false, this download yields a file with the sample's 8
                // events, as checked below.
                controller.RunDownloadCommand(path, false, false, false, false, new DateTime(2000, 1, 1), DateTime.Now);
                Assert.Equal(CommandController.COMMAND_SYNCHRONIZE, Next(done).Method);
                Assert.Equal(CommandController.COMMAND_DOWNLOAD, Next(done).Method);
                Assert.Equal(8, Parse(path).Events.Count);
                Assert.True(meter.Printed("command F12"));
            }
        }

        [Fact]
        public void CommandController_PollsTheRealTimeValues()
        {
            using (StandInMeter meter = new StandInMeter())
            using (CommandController controller = Controller(meter))
            {
                BlockingCollection<CommandCompletedEventArgs> done = new BlockingCollection<CommandCompletedEventArgs>();
                controller.CommandCompleted += (s, e) => done.Add(e);
                // Started with default arguments, the controller completes real-time commands on
                // its own. Each attachment is the raw reply, which Parser.ParseRealTimeData
                // decodes.
                controller.StartUpdate();
                for (int i = 0; i < 2; i++)
                {
                    CommandCompletedEventArgs e = Next(done);
                    Assert.Equal(CommandController.COMMAND_REALTIME, e.Method);
                    Assert.Equal(Stored("0001", 0).Last(), Parser.ParseRealTimeData((byte[])e.Attachment, false).U1, 3);
                }
                // Polling is turned off before the using block disposes the controller.
                controller.UpdateRealTime = false;
            }
        }

        [Fact]
        public void SafeModeDownload_OverTcp_ResendsAPacketWithABadChecksum()
        {
            // Package 1 arrives with a bad checksum. Safe mode over TCP must ask for it again, so
            // the whole range still arrives intact.
            using (StandInMeter meter = new StandInMeter("--corrupt-packet 1"))
            using (CommandController controller = Controller(meter))
            {
                controller.SafeModeTcp = true;
                string path = Path.Combine(dir, "data.mpq");
                CommandData download = new CommandData();
                download.Command = CommandController.COMMAND_DOWNLOAD;
                download.FilePath = path;
                download.ReqMedMinMax = true;
                download.From = Day5;
                download.To = Day5.AddDays(2);
                // Runs on the test thread, so the file is complete once the call returns.
                controller.RunCommandNoThread(download);
                // SafeModeAvailable is nullable and must hold true after the download.
                Assert.True(controller.SafeModeAvailable.Value);
                Assert.True(meter.Printed("command C210"));
                // Day5 to two days later, both ends included, is 49 hourly values at stored
                // indices 2 to 50.
                Assert.Equal(Stored("0010", 0).GetRange(2, 49), Parse(path).LongTimeDataCollection["0010"].ChannelData[0].Values);
            }
        }
    }
}
