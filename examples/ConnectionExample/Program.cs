/*
 * Runs one command-line session against a meter in a fixed order. Connect comes before every other
 * call, and Disconnect sits in finally, so it also runs when a later step throws. The events file
 * written by DownloadEvents is read twice: once by MPQParser for the events and once by
 * GetReports. The energy download covers the DataFrom to DataTo span from the first real-time
 * reading.
 */
using System;
using System.IO;
using ZalraNo.External;
using ZalraNo.Model;
using ZalraNo.Model.Event;
using ZalraNo.Parsing;

namespace ConnectionExample
{
    /// <summary>
    /// Talks to a meter over TCP through ConnectionManager: logs in, prints the real-time values,
    /// sets the meter's clock, downloads the events and the energy values into files and prints
    /// what they hold. Arguments: address port serial-number [folder for the files].
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: ConnectionExample <address> <port> <serial number> [folder]");
                // Exit code 2 marks wrong usage, and a finished run returns 0. Connect sits before
                // the try, so if it throws, Disconnect is not called.
                return 2;
            }
            // Without a fourth argument the files go to the user's temporary folder.
            string folder = args.Length > 3 ? args[3] : Path.GetTempPath();
            MeterInfoModel meter = new MeterInfoModel();
            meter.IpAddress = args[0];
            meter.IpPort = args[1];
            meter.SerialNumber = args[2];
            meter.ConnType = MeterInfoModel.CONN_TYPE_TCP_SOCKET;

            ConnectionManager manager = new ConnectionManager(meter);
            manager.Connect();
            try
            {
                RealTimeData rt = manager.GetRealTimeData();
                Console.WriteLine("Real-time values at {0:yyyy-MM-dd HH:mm:ss} (meter clock)", rt.UnitTime);
                Console.WriteLine("  U1 {0:F1} V  U2 {1:F1} V  U3 {2:F1} V", rt.U1, rt.U2, rt.U3);
                Console.WriteLine("  I1 {0:F1} A  I2 {1:F1} A  I3 {2:F1} A  I4 {3:F1} A", rt.I1, rt.I2, rt.I3, rt.I4);
                Console.WriteLine("  frequency {0:F3} Hz  active energy {1:F1}  reactive energy {2:F1}", rt.Frequency, rt.EnergyActive, rt.EnergyReactive);
                Console.WriteLine("  data {0:yyyy-MM-dd HH:mm} to {1:yyyy-MM-dd HH:mm}, {2:F0} of {3:F0} bytes used", rt.DataFrom, rt.DataTo, rt.FileSize, rt.MemorySize);

                manager.SynchronizeTime();
                // Real-time data is read again instead of reusing rt, because rt's UnitTime was
                // taken before the clock was set.
                Console.WriteLine("Meter clock set to {0:yyyy-MM-dd HH:mm:ss}", manager.GetRealTimeData().UnitTime);

                string eventsFile = Path.Combine(folder, "meter_events.mpq");
                manager.DownloadEvents(eventsFile);
                MPQ mpq;
                using (Stream stream = File.OpenRead(eventsFile))
                {
                    mpq = MPQParser.ParseMPQFile(stream);
                }
                Console.WriteLine("Events ({0}) in {1}:", mpq.Events.Count, eventsFile);
                foreach (Event ev in mpq.Events.Values)
                {
                    Console.WriteLine("  {0:yyyy-MM-dd HH:mm:ss.fff}  {1}  {2}", ev.Time, ev.EventType, ev.Text);
                }
                // GetReports is given the path of the downloaded file rather than the parsed mpq,
                // so it reads the file itself.
                foreach (ReportHeaderAndData report in manager.GetReports(eventsFile))
                {
                    Console.WriteLine("  report {0:yyyy-MM-dd} to {1:yyyy-MM-dd}: {2}", report.ReportStart, report.ReportEnd, report.Result);
                }

                string energyFile = Path.Combine(folder, "meter_energy.mpq");
                // The range is the one the meter reported in the first reading, so data recorded
                // after that reading is not asked for.
                manager.DownloadEnergy(rt.DataFrom, rt.DataTo, energyFile);
                ChannelDataModel[] energy = manager.ParseEnergyData(energyFile);
                // The loop pairs names with the returned arrays by index and reads Values[0] and
                // the last value. It therefore expects at most four channels, each with at least
                // one value.
                string[] names = { "active imported", "active exported", "reactive imported", "reactive exported" };
                Console.WriteLine("Energy in {0}:", energyFile);
                for (int i = 0; i < energy.Length; i++)
                {
                    Console.WriteLine("  {0,-18} {1} values from {2:yyyy-MM-dd HH:mm}, first {3:F1}, last {4:F1}", names[i],
                        energy[i].Values.Count, energy[i].StartTime, energy[i].Values[0], energy[i].Values[energy[i].Values.Count - 1]);
                }
            }
            finally
            {
                manager.Disconnect();
            }
            return 0;
        }
    }
}
