// Stand-in for the power-quality meter device, which can't be had here. It listens on 127.0.0.1
// and answers, over TCP, the commands that ZalraNo's ConnectionManager and CommandController send:
// the PQ100 login, the PQ100 commands (serial number + command, OK byte '1' + reply), the
// safe-mode packets and the SC packages. Its state is its clock and a measurement memory read from
// an .mpq file; every reply is computed from that state.
//
//   MeterStandIn <port|0> <file.mpq> [--serial SN] [--clock yyyy-MM-dd;HH:mm:ss;fff] [--corrupt-packet N]
//
// Port 0 takes a free port. The serial number defaults to the one in the file's 201 event, the
// clock to the end of the stored data. --corrupt-packet N sends safe-mode packet N, or package N of
// an SC reply, once with a wrong checksum.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ZalraNo.Parsing;

namespace MeterStandIn
{
    class Program
    {
        const string TIME_FORMAT = "yyyy-MM-dd;HH:mm:ss;fff";
        const int IDLE_GAP_MS = 40;
        const int SAFE_MODE_DATA = 2041;
        const float MEMORY_MB = 16;
        const string AVR_VERSION = "3.3.2.0", DSP_VERSION = "0.4.5.0";
        static readonly DateTime FirmwareBuilt = new DateTime(2011, 5, 2, 10, 0, 0);
        static readonly Encoding Latin1 = Parser.GetEncoding();

        static MeasurementStore store;
        static string serial;
        static TimeSpan clockOffset;
        static int corruptPacket = -1;
        static readonly object stateLock = new object();

        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: MeterStandIn <port|0> <file.mpq> [--serial SN] [--clock yyyy-MM-dd;HH:mm:ss;fff] [--corrupt-packet N]");
                return 2;
            }
            byte[] file = File.ReadAllBytes(args[1]);
            store = new MeasurementStore(file);
            DateTime clock = store.DataTo;
            for (int i = 2; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--serial") serial = args[i + 1];
                else if (args[i] == "--clock") clock = Parser.string2DateTime(args[i + 1]);
                else if (args[i] == "--corrupt-packet") corruptPacket = int.Parse(args[i + 1]);
            }
            if (serial == null)
            {
                serial = store.SerialNumber;
            }
            if (serial == null || serial.Length != 10)
            {
                Console.Error.WriteLine("The meter needs a 10-character serial number (--serial).");
                return 2;
            }
            clockOffset = clock - DateTime.Now;

            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Meter {0} listening on 127.0.0.1:{1}", serial, ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                Socket socket = listener.AcceptSocket();
                Thread t = new Thread(() => new Session(socket).Run());
                t.IsBackground = true;
                t.Start();
            }
        }

        static DateTime Now { get { return DateTime.Now + clockOffset; } }

        /// <summary>
        /// One client connection. Requests are cut at an idle gap: the client always waits for
        /// the reply before it writes again.
        /// </summary>
        class Session
        {
            Socket socket;
            int loginStep;
            bool loggedIn;
            byte[] safeModeBody;
            int safeModePacket;
            List<byte> scRequest = new List<byte>();

            public Session(Socket socket)
            {
                this.socket = socket;
            }

            public void Run()
            {
                Console.WriteLine("client connected");
                try
                {
                    byte[] frame;
                    while ((frame = ReadFrame()) != null)
                    {
                        lock (stateLock)
                        {
                            try
                            {
                                if (IsScPackage(frame))
                                    HandleSc(frame);
                                else
                                    HandlePq100(Latin1.GetString(frame));
                            }
                            catch (Exception e) when (!(e is SocketException))
                            {
                                Console.WriteLine("bad request: " + e.Message);
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                }
                socket.Close();
                Console.WriteLine("client left");
            }

            byte[] ReadFrame()
            {
                List<byte> frame = new List<byte>();
                byte[] chunk = new byte[65536];
                while (frame.Count == 0 || socket.Poll(IDLE_GAP_MS * 1000, SelectMode.SelectRead))
                {
                    int n = socket.Receive(chunk);
                    if (n == 0)
                        return frame.Count == 0 ? null : frame.ToArray();
                    for (int i = 0; i < n; i++) frame.Add(chunk[i]);
                }
                return frame.ToArray();
            }

            void Send(byte[] data)
            {
                socket.Send(data);
            }

            void Send(string text)
            {
                Send(Latin1.GetBytes(text));
            }

            void HandlePq100(string frame)
            {
                if (frame == serial)
                {
                    loggedIn = false;
                    loginStep = 1;
                    Send("Login:\r\n");
                    return;
                }
                if (loginStep == 1)
                {
                    loginStep = frame == "Admin\r" ? 2 : 0;
                    if (loginStep == 2) Send("Password: \r\n");
                    return;
                }
                if (loginStep == 2)
                {
                    loginStep = 0;
                    loggedIn = frame == "111111\r";
                    Send(loggedIn ? "Logged in   \r\n" : "Login failed\r\n");
                    Console.WriteLine(loggedIn ? "logged in" : "login refused");
                    return;
                }
                // Commands are addressed by serial number and taken only after the login.
                if (!loggedIn || !frame.StartsWith(serial))
                    return;
                string command = frame.Substring(serial.Length);
                Console.WriteLine("command " + command);
                if (command == "a0")
                {
                    loggedIn = false;
                }
                else if (command.StartsWith("A`") && command.Length == 4 + 46)
                {
                    safeModeBody = store.Download(command[2], Parser.string2DateTime(command.Substring(4, 23)), Parser.string2DateTime(command.Substring(27, 23)));
                    safeModePacket = 0;
                    Send(SafeModePacket());
                }
                else if (command == "C200" && safeModeBody != null)
                {
                    safeModePacket++;
                    Send(SafeModePacket());
                }
                else if (command == "C210" && safeModeBody != null)
                {
                    Send(SafeModePacket());
                }
                else if (command == "C220")
                {
                    safeModeBody = null;
                }
                else
                {
                    byte[] reply = Execute(command);
                    if (reply == null)
                    {
                        Send("0");
                        return;
                    }
                    if (IsDownload(command))
                    {
                        Send("1" + reply.Length.ToString("X8") + "\r\n");
                    }
                    else
                    {
                        Send("1");
                    }
                    Send(reply);
                }
            }

            /// <summary>
            /// '1', index (2 bytes), 2 unused, checksum of the data (2 bytes), then 2041 data
            /// bytes; packet 0 starts with the 8 hex digit length and CRLF.
            /// </summary>
            byte[] SafeModePacket()
            {
                byte[] all = new byte[safeModeBody.Length + 10];
                Latin1.GetBytes(safeModeBody.Length.ToString("X8") + "\r\n").CopyTo(all, 0);
                safeModeBody.CopyTo(all, 10);
                byte[] packet = new byte[7 + SAFE_MODE_DATA];
                int offset = safeModePacket * SAFE_MODE_DATA;
                Array.Copy(all, Math.Min(offset, all.Length), packet, 7, Math.Max(0, Math.Min(SAFE_MODE_DATA, all.Length - offset)));
                int sum = 0;
                for (int i = 7; i < packet.Length; i++) sum += packet[i];
                packet[0] = (byte)'1';
                packet[1] = (byte)(safeModePacket >> 8);
                packet[2] = (byte)safeModePacket;
                packet[5] = (byte)(sum >> 8);
                packet[6] = (byte)sum;
                if (safeModePacket == corruptPacket)
                {
                    corruptPacket = -1;
                    packet[7 + SAFE_MODE_DATA / 2] ^= 0x55;
                    Console.WriteLine("safe-mode packet {0} sent with a bad checksum", safeModePacket);
                }
                return packet;
            }

            static bool IsDownload(string command)
            {
                return (command.StartsWith("F1") && command.Length == 3) || (command.StartsWith("I_") && command.Length == 3 + 46);
            }

            /// <summary>
            /// The reply data of a command, empty for commands that only take effect; null for a
            /// command the meter doesn't know.
            /// </summary>
            byte[] Execute(string command)
            {
                if (command == "J0")
                    return RealTime();
                if (command == "l0")
                    return Versions();
                if (command == "G0")
                {
                    store.EraseAll();
                    return new byte[0];
                }
                if (command.StartsWith("KG") && command.Length == 2 + 23)
                {
                    store.EraseEvents(Parser.string2DateTime(command.Substring(2)));
                    return new byte[0];
                }
                if (command.StartsWith("LG") && command.Length == 2 + 23)
                {
                    clockOffset = Parser.string2DateTime(command.Substring(2)) - DateTime.Now;
                    Console.WriteLine("clock set to " + Now.ToString(TIME_FORMAT));
                    return new byte[0];
                }
                if (command.StartsWith("F1") && command.Length == 3)
                    return store.Download(command[2], null, null);
                if (command.StartsWith("I_") && command.Length == 3 + 46)
                    return store.Download(command[2], Parser.string2DateTime(command.Substring(3, 23)), Parser.string2DateTime(command.Substring(26, 23)));
                return null;
            }

            /// <summary>
            /// The 212-byte real-time block: the meter's time, then the latest stored values.
            /// </summary>
            static byte[] RealTime()
            {
                MemoryStream ms = new MemoryStream();
                Action<string> time = s => ms.Write(Latin1.GetBytes(s), 0, 23);
                Action<float> value = v => ms.Write(BitConverter.GetBytes(v), 0, 4);
                time(Now.ToString(TIME_FORMAT));
                bool fourVoltages = !float.IsNaN(store.Latest("0002", 0));
                for (int n = 0; n < 4; n++) value(store.Latest(fourVoltages ? "0002" : "0001", 3 * n));
                for (int n = 0; n < 4; n++) value(float.NaN);
                for (int n = 0; n < 4; n++) value(store.Latest("0010", 3 * n));
                for (int n = 0; n < 4; n++) value(float.NaN);
                value(store.Latest("0012", 9));
                value(store.Latest("0012", 10));
                value(store.Latest("0012", 11));
                value(store.Latest("001A", 0));
                value(store.Latest("001A", 2));
                value(store.Latest("0003", 0));
                value(store.Latest("0006", 0));
                time(store.DataFrom.ToString(TIME_FORMAT));
                time(store.DataTo.ToString(TIME_FORMAT));
                value(store.Size);
                value(MEMORY_MB);
                ms.Write(new byte[212 - (int)ms.Length], 0, 212 - (int)ms.Length);
                return ms.ToArray();
            }

            /// <summary>
            /// 80 bytes: AVR version, AVR build time, DSP version, DSP build time, 19 bytes each
            /// plus a separator.
            /// </summary>
            static byte[] Versions()
            {
                byte[] data = new byte[80];
                string[] fields = { AVR_VERSION, FirmwareBuilt.ToString("yyyy-MM-dd;HH:mm:ss"), DSP_VERSION, FirmwareBuilt.ToString("yyyy-MM-dd;HH:mm:ss") };
                for (int i = 0; i < 4; i++) Latin1.GetBytes(fields[i]).CopyTo(data, i * 20);
                return data;
            }

            /// <summary>
            /// An SC package: serial number, 6 header bytes, 256 (2048 on SSR meters) data bytes
            /// and a 16-bit sum of all bytes before it.
            /// </summary>
            static bool IsScPackage(byte[] frame)
            {
                if ((frame.Length != 256 + 18 && frame.Length != 2048 + 18) || Latin1.GetString(frame, 0, 10) != serial)
                    return false;
                short sum = 0;
                for (int i = 0; i < frame.Length - 2; i++) sum = (short)(sum + frame[i]);
                return BitConverter.ToInt16(frame, frame.Length - 2) == sum;
            }

            void HandleSc(byte[] frame)
            {
                int dataSize = frame.Length - 18;
                for (int i = 16; i < 16 + dataSize; i++) scRequest.Add(frame[i]);
                if ((frame[11] & 7) != 7)
                {
                    Send(ScAck(0x30));
                    return;
                }
                byte[] payload = scRequest.ToArray();
                scRequest.Clear();
                int length = int.Parse(Latin1.GetString(payload, 0, 8), NumberStyles.HexNumber);
                string command = Latin1.GetString(payload, 8, length);
                Console.WriteLine("SC command " + command);
                byte[] reply = Execute(command);
                if (reply == null)
                    Send(ScAck(0x31));
                else if (reply.Length == 0 && !IsDownload(command))
                    Send(ScAck(0x30));
                else
                    Send(ScData(reply, dataSize));
            }

            static byte[] ScPackage(byte identifier, byte info, byte[] data)
            {
                byte[] package = new byte[16 + data.Length + 2];
                Latin1.GetBytes(serial).CopyTo(package, 0);
                byte[] header = { identifier, info, 0x39, 0x33, 0x30, 0x30 };
                header.CopyTo(package, 10);
                data.CopyTo(package, 16);
                short sum = 0;
                for (int i = 0; i < package.Length - 2; i++) sum = (short)(sum + package[i]);
                BitConverter.GetBytes(sum).CopyTo(package, package.Length - 2);
                return package;
            }

            static byte[] ScAck(byte code)
            {
                return ScPackage(0x33, 0x3F, new byte[] { 0x30, code, 0x30, 0x30, 0x30, 0x30 });
            }

            /// <summary>
            /// The reply as data packages (8 hex digit length, then the data); without SSR the
            /// meter fills up to the next multiple of 8 packages.
            /// </summary>
            static byte[] ScData(byte[] reply, int dataSize)
            {
                byte[] all = new byte[8 + reply.Length];
                Latin1.GetBytes(reply.Length.ToString("x8")).CopyTo(all, 0);
                reply.CopyTo(all, 8);
                int packages = (all.Length + dataSize - 1) / dataSize;
                int padding = dataSize == 256 ? (8 - packages % 8) % 8 : 0;
                MemoryStream ms = new MemoryStream();
                for (int p = 0; p < packages + padding; p++)
                {
                    byte[] data = new byte[dataSize];
                    if (p < packages)
                        Array.Copy(all, p * dataSize, data, 0, Math.Min(dataSize, all.Length - p * dataSize));
                    byte info = (byte)(0x38 | (p >= packages - 1 ? 7 : p == 0 ? 0 : 1));
                    byte[] package = ScPackage(0x32, info, data);
                    if (p == corruptPacket)
                    {
                        corruptPacket = -1;
                        package[16 + dataSize / 2] ^= 0x55;
                        Console.WriteLine("SC package {0} sent with a bad checksum", p);
                    }
                    ms.Write(package, 0, package.Length);
                }
                return ms.ToArray();
            }
        }
    }
}
