/*
 * Starts MeterStandIn.exe from the test output directory, passing port 0 and the sample file. It
 * reads the port the process chose from the first line it prints and collects every later line on
 * a background thread. Tests build MeterInfoModel values that point at that port, and poll the
 * collected lines with Printed or Lines. Dispose kills the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ZalraNo.Model;

namespace Tests.Meter
{
    /// <summary>
    /// Runs the meter stand-in (stubs/Meter) on a free loopback port with the sample .mpq file,
    /// and keeps what it prints.
    /// </summary>
    sealed class StandInMeter : IDisposable
    {
        public const string Serial = "0508013300";
        readonly Process process;
        readonly List<string> output = new List<string>();

        public StandInMeter(string options = "")
        {
            // Port 0 lets the process pick a free port. The extra options are appended without
            // quoting.
            ProcessStartInfo start = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MeterStandIn.exe"), "0 \"" + Tests.Viewer.ViewerHarness.SamplePath + "\" " + options);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            string first = process.StandardOutput.ReadLine();
            // The first printed line ends with the port, after its last colon.
            Port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
            // Reading on a background thread keeps the redirected output pipe drained, and the
            // thread does not keep the test run alive.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                    lock (output) output.Add(line);
            });
            reader.IsBackground = true;
            reader.Start();
        }

        public int Port { get; private set; }

        public MeterInfoModel Meter(string serial = Serial)
        {
            MeterInfoModel meter = new MeterInfoModel();
            meter.IpAddress = "127.0.0.1";
            meter.IpPort = Port.ToString();
            meter.SerialNumber = serial;
            meter.ConnType = MeterInfoModel.CONN_TYPE_TCP_SOCKET;
            return meter;
        }

        /// <summary>
        /// Whether the stand-in printed this line, at least the given number of times (waits up to
        /// 3 s for it).
        /// </summary>
        public bool Printed(string line, int times = 1)
        {
            // Thirty tries 100 ms apart make the 3 s wait. Only whole lines match, and repeated
            // lines each count.
            for (int i = 0; i < 30; i++)
            {
                lock (output)
                {
                    if (output.FindAll(l => l == line).Count >= times) return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        public string[] Lines
        {
            get { lock (output) return output.ToArray(); }
        }

        public void Dispose()
        {
            // Waits for the exit before the process handle is released.
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
