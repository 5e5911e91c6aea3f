/*
 * Sends commands to one meter over an IMCOM_PortWrapperInterface and returns the replies, using
 * one of two wire protocols chosen by ConnectedMeter.Protocol. DEFAULT uses the PQ100 path: the
 * serial number plus an ASCII command, then an OK byte and raw reply bytes. SC uses the framed
 * path: each frame carries a 16-byte header, a fixed-size data block and a 16-bit checksum, and
 * the ends exchange ack packets. Callers either queue work with RunCommand/RunDownloadCommand,
 * which a background CommandsLoop runs one at a time and reports through CommandCompleted, or call
 * RunCommandNoThread, which blocks and returns the attachment. Both routes lock connectMonitor, so
 * only one exchange uses the connection at once. Per-command state such as READ_TIMEOUT,
 * multipleOfEight, ReadWithAckMode, downloading and readStream is changed during a command and
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Configuration;
using System.Windows.Forms;

using ZalraNo.Model;
using ZalraNo.Parsing;
using ZalraNo.Utils;
using ZalraNo.Connection;

namespace ZalraNo.Connection
{
    public class CommandController : IDisposable
    {
        
        public delegate void CommandCompletedEventHandler(object sender, CommandCompletedEventArgs cea);
        public delegate void PercentEventHandler(object sender, PercentEventArgs pe);

        /// <summary>
        /// Command names used as switch keys in ExecuteCommand_PQ100 and ExecuteCommand_SC. A name
        /// that neither switch knows falls to the default branch and is sent to the meter as
        /// literal command text.
        /// </summary>
        public const string COMMAND_REALTIME = "RealTime";
        public const string COMMAND_REALTIME_WAVEFORM = "RealTimeWaveform";
        public const string COMMAND_REALTIME_FLICKER_HARMONICS = "RealTimeFlickerHarmonics";
        public const string COMMAND_RESETENERGY = "ResetEnergy";        
        public const string COMMAND_SYNCHRONIZE = "Synchronize";
        public const string COMMAND_WRITE_CONFIG = "WriteConfig";
        public const string COMMAND_READ_CONFIG = "ReadConfig";
        public const string COMMAND_ERASE_ALL_DATA = "EraseAllData";
        public const string COMMAND_ERASE_EVENT_DATA = "EraseEventData";

        public const string COMMAND_DOWNLOAD = "Download";
        public const string COMMAND_GENERIC_DOWNLOAD = "GenericDownload";
        public const string COMMAND_GETVERSION = "GetVersion";
        public const string COMMAND_UPLOAD__AVR = "UploadAvrFile";
        public const string COMMAND_UPLOAD__DSP = "UploadDspFile";
        public const string COMMAND_UPGRADE__DSP = "UpgradeDsp";
        public const string COMMAND_UPGRADE__PQX1_AVR = "UpgradePQX1Avr";
        public const string COMMAND_UPLOAD_FILE = "UploadFile";
        public const string COMMAND_GET_LICENSE = "GetLicense";
        public const string COMMAND_SET_LICENSE = "SetLicense";
        public const string COMMAND_USER_COMMAND = "USERCOMMAND";
        public const string COMMAND_USER_COMMAND_NO_DATA = "USERCOMMANDNODATA";
        public const string COMMAND_USER_COMMAND_BINARY = "USERCOMMANDBINARY";
        public const string COMMAND_GET_REAL_TIME_TEST_WAVEFORM = "GETREALTIMETESTWAVEFORM";
        public const string COMMAND_GET_VERSIONS_SC = "GetVersionsSC";
        public const string COMMAND_REBOOT= "Reboot";
        public const string COMMAND_TOPAVR = "TopAVRCommand";
        public const string COMMAND_TOPAVR_NODATA = "TopAVRCommandNoData";
        public const string COMMAND_SET_SYSTEM_INFO = "SetSystemInfo";
        public const string COMMAND_SET_SYSTEM_INFO_ADMIN = "SetSystemInfoAdmin";
        public const string COMMAND_GET_SYSTEM_INFO = "GetSystemInfo";
        public const string COMMAND_UPGRADE__TOP_AVR = "UpgradeTopAvr";
        public const string COMMAND_UPGRADE__MOTHERBOARD = "UpgradeMotherboard";

        // SC spesific
        const int ACK_OK = 0x30;
        const int ACK_RESEND = 0x40;
        /// <summary>
        /// Packet type values for SC header bytes 10 and 11. When writing they go through
        /// CommandsUtil.MakeIdentifierPacketInfo; when reading, the header bytes are compared with
        /// them after CommandsUtil.GetType. NEW_COMMAND marks the first written packet, DATA the
        /// later ones, and RESPONSE identifies an ack package when reading.
        /// </summary>
        const byte P_IDENTIFIER_NEW_COMMAND = 0x01;
        const byte P_IDENTIFIER_DATA = 0x02;
        const byte P_IDENTIFIER_RESPONSE = 0x03;
        const byte P_INFO_FIRST = 0x00;
        const byte P_INFO_NOT_LAST = 0x01;
        const byte P_INFO_LAST = 0x07;
        /// <summary>
        /// Address and format bytes placed in header positions 12 to 15 (source, dest,
        /// sourceFormat, destFormat). ExecuteCommandExplicit addresses SOURCE_DEST__DSP by default;
        /// the top-board and motherboard values are passed explicitly by the SC commands that need
        /// them.
        /// </summary>
        const byte SOURCE_DEST__MOTHERBOARD_AVR = 0x37;
        const byte SOURCE_DEST__TOPBOARD_AVR = 0x38;
        const byte SOURCE_DEST__DSP = 0x39;
        const byte SOURCE_DEST_FORMAT__UNCOMPRESSED_PQX1 = 0x30;
        const byte SOURCE_DEST_FORMAT__RETREIVE_SYSTEM_INFO = 0x60;
        const byte SOURCE_DEST_FORMAT__SYSTEM_INFO = 0x61;
        const byte SOURCE_DEST_FORMAT__UPLOADING_DATA_LONGER_THAN_ONE_PACKET = 0x77;
        const byte SOURCE_DEST_FORMAT__AVR_COMMANDS = 0x63;
        
        /// <summary>
        /// Keys placed in Exception.Data. ReadPackage_SC adds NO_HEADER_RECEIVED when no header
        /// bytes came back and NO_CARRIER when a modem reports carrier loss. ReadWithAck reads them
        /// to choose between rethrowing, resending OK, or requesting a resend.
        /// </summary>
        private const string EXC_DATA_NO_HEADER_RECEIVED = "exc. data: no header received";
        public const string EXC_DATA_NO_CARRIER = "exc. data: no carrier";
        bool safeModeDisabled;
        /// <summary>
        /// Set only when a PQ100 GETVERSION reply parses. It stays null until then, and
        /// SafeModeAvailable and SafeModeOldAvailable return null while it is null.
        /// </summary>
        Versions_PQ100 versionsPQ100;
        string currentCommand = null;
        /// <summary>
        /// True only while Download runs. It makes Read_SC report progress, makes failed reads
        /// write partial data to binWriter_SCdownload, and makes serial or modem reads use
        /// ReadSimple and header resynchronisation.
        /// </summary>
        bool downloading;
        /// <summary>
        /// Set by AbortDownload from any thread. Read_SC and ReadWithAck check it once per package
        /// or block, clear it, wait 11 seconds and then throw.
        /// </summary>
        bool abortDataDownload;
        /// <summary>
        /// File writer for an SC download. On failure, Read_SC and ReadWithAck append the bytes
        /// received so far to it, so a broken transfer still leaves partial data on disk.
        /// </summary>
        BinaryWriter binWriter_SCdownload;
        ZalraNo.Model.MeterInfoModel _connectedMeter;
        IMCOM_PortWrapperInterface _connection;
        public event CommandCompletedEventHandler CommandCompleted;
        /// <summary>
        /// Payload bytes per SC frame. The constructor raises both values to 2048 for SSR meters.
        /// Whole frame sizes are these values plus 18, exposed through PACKAGESIZE_READ and
        /// PACKAGESIZE_WRITE.
        /// </summary>
        int DATASIZE_READ = 256;
        int DATASIZE_WRITE = 256;
        /// <summary>
        /// Number of SC data packets the meter sends before this side must send an ack. The
        /// ReadWithAckMode setter switches it between 1 and 8 for non-SSR meters; ReadWithAck uses
        /// it to size blocks and Write_SC encodes it in the identifier byte.
        /// </summary>
        int NO_OF_PACKETS_BETWEEN_ACKS = 1;
        int READ_TIMEOUT_GPRS = 20000;
        int READ_TIMEOUT_MODEM = 30000;
        /// <summary>
        /// The timeout used by every read. The constructor picks it by connection type and
        /// configuration. Individual commands raise or change it, and ExecuteCommand and
        /// RunCommandNoThread put back the value saved before the command in their finally blocks.
        /// </summary>
        int READ_TIMEOUT = 2500;
        /// <summary>
        /// Serialises whole command executions, for both the queued worker and RunCommandNoThread
        /// callers. Download runs inside this lock and calls RunCommandNoThread again; that works
        /// because a C# lock can be re-entered by the thread that already holds it.
        /// </summary>
        object connectMonitor = new object();
        /// <summary>
        /// Pending commands for CommandsLoop. Every access goes through Monitor.Enter/Exit on the
        /// queue object itself.
        /// </summary>
        Queue<CommandData> commandQueue = new Queue<CommandData>();
        bool shutDown;
        bool updateRealTime = false;
        bool updateFlickerHarmonics = false;
        string[] updateFlickerHarmArgs = new string[] { };
        bool updateWaveForm = false;
        string[] updateWaveformArgs = new string[] { };
        Thread realTimeThread;
        /// <summary>
        /// Set by RealTimeDataLoop when it queues a realtime batch and cleared in the finally block
        /// of the COMMAND_REALTIME execution. At most one batch of realtime polls is therefore
        /// waiting or running at a time.
        /// </summary>
        bool realTimeAlreadyQueued = false;
        Thread commandsThread;
        bool latestAckOk;
        /// <summary>
        /// Non-null only inside the second phase of Read_SC. While set,
        /// ReadWithAppropriateOperation serves reads from this buffered copy of the already
        /// received packets instead of the port.
        /// </summary>
        MemoryStream readStream;
        /// <summary>
        /// Set when ReadWithAck resends OK because a block header never arrived. It lets the next
        /// no-header failure resend OK again rather than ask for a resend.
        /// </summary>
        bool keepSendingOK;
        /// <summary>
        /// The serial found in the first SC header this instance reads. It is never cleared, and
        /// later headers are accepted if they carry either this serial or the meter's configured
        /// one.
        /// </summary>
        string firstHeaderSerial;
        /// <summary>
        /// When true, Read_SC reads and discards frames after the last one so that the total read
        /// is a multiple of eight. Top-board, upgrade and system-info commands set it to false for
        /// one command, and ExecuteCommand and RunCommandNoThread set it back to true afterwards.
        /// </summary>
        bool multipleOfEight = true;

        /// <summary>
        /// Allows ack-mode reads for SC downloads over MODEM, SERIAL, GPRS and USB. The app setting
        /// skipAckModemSerial=true turns this off.
        /// </summary>
        bool USE_ACKMODE_MODEM_SERIAL = true;

        
        public event PercentEventHandler UploadedPercent;
        public event PercentEventHandler DownloadedPercent;
        public event EventHandler CommandProgress;
        public bool TEST_ABORTED;
        public bool TEST_PAUSED;
        public int TEST_READTIMEOUT = 15000;
        public int TEST_MINIMUM_WAIT_BEFORE_NEW_WRITE = 10000;
        public bool TEST_READ_MISSING_BYTES_WITH_NEXT_BLOCK = true;
        public int TEST_NO_OF_EMPTY_BLOCK_READS = 4;
        /// <summary>
        /// Maximum number of times one SC packet is written before Write_SC gives up because the
        /// ack never came back as ACK_OK.
        /// </summary>
        int NO_WRITE_RESENDS = 10;

        /// <summary>
        /// Runs one command on the PQ100 (DEFAULT) protocol. It picks an ASCII command and an
        /// expected reply size, calls ExecutePQ100Internal or Download, then fills cea: Success
        /// when enough bytes arrived, Attachment with the reply, Message with the size mismatch.
        /// Exceptions are logged and rethrown, so the caller decides whether they end in cea or
        /// propagate.
        /// </summary>
        private void ExecuteCommand_PQ100(CommandData cd, CommandCompletedEventArgs cea)
        {
            try
            {
                string command = cd.Command;
                string[] args = cd.Arguments;
                Logger.Log("nothread 4");
                // On modem links, and on serial links treated as modem, writes may block for up to
                // 20 seconds. The cast requires Connection to be an MCOM_SerialPort for those
                // connection types.
                if (_connectedMeter.ConnType == "MODEM" || ((_connectedMeter.ConnType == "SERIAL") && (treatSerialAsModem)))                
                {
                    (_connection as MCOM_SerialPort).SerialPort.WriteTimeout = (20000);
                    Logger.Log("nothread 5");
                }
                cea.Method = cd.Command;
                // Clears any stray bytes left from a previous exchange, so the OK byte read next
                // belongs to this command.
                FlushAndSleepBeforeNewCommand();
                Logger.Log("nothread 8");
                byte[] data = new byte[] {};
                // Contract passed to ExecutePQ100Internal. -2 means write only, with no OK byte
                // read. -1 means the OK byte plus a variable-length reply. 0 means only the OK
                // byte. A positive value means the OK byte plus exactly that many bytes. The size
                // check after the switch only fails for positive values.
                int noOfExpectedBytes = -1;
                currentCommand = command;
                Logger.Log("nothread 9");
                switch (command)
                {
                    case COMMAND_REALTIME:
                        Logger.Log("nothread 10");
                        // A realtime snapshot is a fixed 212-byte reply. A shorter read leaves
                        // Success false, with the byte counts in Message.
                        noOfExpectedBytes = 212;
                        data = ExecutePQ100Internal("J0", noOfExpectedBytes);
                        break;
                    
                    case COMMAND_SYNCHRONIZE:
                        noOfExpectedBytes = 0;
                        // Sends the PC clock in the invariant format yyyy-MM-dd;HH:mm:ss;fff, so
                        // the local culture cannot change separators or digits. Only the OK byte
                        // is awaited.
                        ExecutePQ100Internal("LG" + DateTime.Now.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture), noOfExpectedBytes);
                        break;
                    case COMMAND_WRITE_CONFIG:
                        noOfExpectedBytes = 0;
                        // The caller's configuration text in args[0] is appended unchanged after
                        // D0; args must hold at least one element.
                        ExecutePQ100Internal("D0" + args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_READ_CONFIG:
                        // With -1 and printout E0, ExecutePQ100Internal reads the reply as a
                        // string and requires it to end with '$'.
                        data = ExecutePQ100Internal("E0", noOfExpectedBytes);
                        break;
                    case COMMAND_ERASE_ALL_DATA:
                        noOfExpectedBytes = 0;
                        ExecutePQ100Internal("G0", noOfExpectedBytes);
                        break;
                    case COMMAND_ERASE_EVENT_DATA:
                        noOfExpectedBytes = 0;
                        // Sends a fixed literal command string and waits only for the OK byte.
                        ExecutePQ100Internal("KG2100-09-25;19:02:03;000", noOfExpectedBytes);
                        break;
                    case COMMAND_RESETENERGY:
                        // With -1 and a command that is not E0 or a license command, up to 10000
                        // reply bytes are read and accepted whatever their length.
                        ExecutePQ100Internal("?1C", noOfExpectedBytes);
                        break;
                    case COMMAND_DOWNLOAD:
                        // A download needs at least 10 seconds per read. ExecuteCommand or
                        // RunCommandNoThread restores the earlier READ_TIMEOUT when the command
                        // ends.
                        READ_TIMEOUT = Math.Max(10000, READ_TIMEOUT);
                        Download(cd);
                        break;
                    case COMMAND_GETVERSION:
                        // A fixed 80-byte version reply. After a successful size check it is
                        // parsed into versionsPQ100.
                        noOfExpectedBytes = 0x50;
                        READ_TIMEOUT = Math.Max(10000, READ_TIMEOUT);
                        data = ExecutePQ100Internal("l0", noOfExpectedBytes);
                        break;
                    case COMMAND_REBOOT:
                        // Reboot reads no OK byte (-2). Instead it scans the text output for up to
                        // 10 seconds and fails if the expected reboot message never appears.
                        noOfExpectedBytes = -2;
                        ExecutePQ100Internal("B0",noOfExpectedBytes);
                        if (WaitReadUntil("Rebooting system...", 10000, "READING REPLY REBOOT"))
                        {
                            break;
                        }
                        else
                        {
                            throw new Exception("Expected reboot reply not received");
                        }
                    case COMMAND_GET_REAL_TIME_TEST_WAVEFORM:
                        // Expected size is 52 + 14336 × channelIndex bytes. For example, channel 0
                        // gives 0x1A + 0x1B - 1 = 52 and channel 2 gives 52 + 2 × 0x3800 = 28724.
                        // The read timeout drops to 4 seconds for this command only.
                        int channelIndex = int.Parse(args[0]);
                        noOfExpectedBytes = 0x1A + 0x3800 * channelIndex + 0x1B - 1;
                        READ_TIMEOUT = 4000;
                        data = ExecutePQ100Internal("?2D" + args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_REALTIME_WAVEFORM:
                        // CommandsUtil builds the channel list from args. Info returns the same
                        // args so event handlers can tell which channels a reply covers.
                        data = ExecutePQ100Internal("<5" + CommandsUtil.GetChannelArgumentString(args) + "3", noOfExpectedBytes);
                        cea.Info = args;
                        break;
                    case COMMAND_REALTIME_FLICKER_HARMONICS:
                        data = ExecutePQ100Internal("=4" + CommandsUtil.GetChannelArgumentString(args), noOfExpectedBytes);
                        cea.Info = args;
                        break;
                    // After m0, the code waits up to 10 seconds for the DSP... printout, then
                    // spends 25 seconds raising CommandProgress once per second, so the command is
                    // not reported done while the upgrade continues.
                    case COMMAND_UPGRADE__PQX1_AVR:
                        noOfExpectedBytes = -2;
                        ExecutePQ100Internal("m0", noOfExpectedBytes);
                        if (!WaitReadUntil("DSP...", 10000, "READ/WAIT AVR UPGRADE PRINTOUT"))
                        {
                            throw new Exception("Expected upgrade printout not received");
                        }
                        for (int second = 0; second < 25; second++)
                        {
                            Thread.Sleep(1000);
                            OnCommandProgress(new System.EventArgs());
                        }
                        break;
                    case COMMAND_UPGRADE__DSP:
                        noOfExpectedBytes = -2;
                        ExecutePQ100Internal("q0", noOfExpectedBytes);
                        // The DSP upgrade gives no OK byte. Success is judged only by a >
                        // appearing within 70 seconds.
                        if (!WaitReadUntil(">", 70000, "READ/WAIT DSP UPGRADE PRINTOUT"))
                        {
                            throw new Exception("Expected upgrade printout not received");
                        }
                        break;
                    case COMMAND_UPLOAD__AVR:
                        noOfExpectedBytes = -2;
                        // Builds k0 followed by the caller's raw bytes into one buffer; the n0
                        // upload below uses the same layout. Success is judged by the printout
                        // text rather than an OK byte.
                        byte[] upCommand = new byte[cd.CommandBytes.Length + 2];
                        Array.Copy(ASCIIEncoding.ASCII.GetBytes("k0"), upCommand, 2);
                        Array.Copy(cd.CommandBytes,0,upCommand,2,cd.CommandBytes.Length);
                        ExecutePQ100Internal(upCommand, noOfExpectedBytes);
                        if (!WaitReadUntil("Counter value:", 70000, "READ/WAIT DSP UPLOAD PRINTOUT"))
                        {
                            throw new Exception("Expected upload printout not received");
                        }
                        break;
                    case COMMAND_UPLOAD__DSP:
                        noOfExpectedBytes = -2;
                        upCommand = new byte[cd.CommandBytes.Length + 2];
                        Array.Copy(ASCIIEncoding.ASCII.GetBytes("n0"), upCommand, 2);
                        Array.Copy(cd.CommandBytes, 0, upCommand, 2, cd.CommandBytes.Length);
                        ExecutePQ100Internal(upCommand, noOfExpectedBytes);
                        if (!WaitReadUntil("1", 70000, "READ/WAIT DSP UPLOAD PRINTOUT"))
                        {
                            throw new Exception("Expected upload printout not received");
                        }
                        break;
                    // Sends CommandBytes unchanged, with no prefix, and waits for just the OK
                    // byte.
                    case COMMAND_UPLOAD_FILE:
                        noOfExpectedBytes = 0;
                        upCommand = new byte[cd.CommandBytes.Length];
                        Array.Copy(cd.CommandBytes, 0, upCommand, 0, cd.CommandBytes.Length);
                        ExecutePQ100Internal(upCommand, noOfExpectedBytes);
                        break;
                    case COMMAND_GET_LICENSE:
                        noOfExpectedBytes = -1;
                        data = ExecutePQ100Internal("?3F00", noOfExpectedBytes);
                        break;
                    // Both license parts must have exact lengths (2 and 4 characters); otherwise
                    // the command fails before anything is written.
                    case COMMAND_SET_LICENSE:
                        noOfExpectedBytes = -1;
                        string param0 = cd.Arguments[0];
                        string param1 = cd.Arguments[1];
                        if (param0.Length!=2)
                        {
                            throw new Exception("Invalid arg0 " + param0);
                        }
                        if (param1.Length!=4)
                        {
                            throw new Exception("Invalid arg1 " + param1);
                        }
                        string license = param0 + param1;
                        // The checksum is a byte sum that wraps modulo 256, over the first 10
                        // ASCII bytes of the serial number and the 6 license bytes. For example, a
                        // total of 0x1F3 keeps 0xF3 and is sent as f3. The serial number must have
                        // at least 10 characters.
                        byte checksum = 0;
                        byte[] a0 = ASCIIEncoding.ASCII.GetBytes(ConnectedMeter.SerialNumber);
                        byte[] a1 = ASCIIEncoding.ASCII.GetBytes(license);
                        for (int i = 0; i < 10; i++)
                        {
                            checksum += a0[i];
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            checksum += a1[i];
                        }
                        // Frame sent: ?9G, then two lowercase hex checksum digits, then the 6
                        // license characters, 11 characters in all.
                        string sendString = "?9G" + checksum.ToString("x2") + license;
                        data = ExecutePQ100Internal(sendString, noOfExpectedBytes);
                        break;
                    // Raw user text is sent as the command. The plain variant accepts a reply of
                    // any length, NO_DATA waits only for the OK byte, and BINARY sends
                    // CommandBytes instead of text.
                    case COMMAND_USER_COMMAND:
                        noOfExpectedBytes = -1;
                        data = ExecutePQ100Internal(args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_USER_COMMAND_NO_DATA:
                        noOfExpectedBytes = 0;
                        data = ExecutePQ100Internal(args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_USER_COMMAND_BINARY:
                        noOfExpectedBytes = -1;
                        data = ExecutePQ100Internal(cd.CommandBytes, noOfExpectedBytes);
                        break;
                    // Any other command name is sent as the literal command text with a
                    // variable-length reply.
                    default:
                         data = ExecutePQ100Internal(cd.Command, noOfExpectedBytes);
                        break;
                }

                // With a negative or zero expected size this branch can never be taken, so
                // variable-length and OK-only commands always end with Success true.
                if (data.Length < noOfExpectedBytes)
                {
                    cea.Message = string.Format("Expected {0} bytes of data, received {1}", noOfExpectedBytes, data.Length);
                }
                else
                {
                    cea.Success = true;
                    try
                    {
                        // A version reply that fails to parse leaves versionsPQ100 as it was and
                        // does not turn Success back to false.
                        switch (command)
                        {
                            case COMMAND_GETVERSION:
                                versionsPQ100 = Parser.ParseVersionsPQ100(data);
                                break;
                        }
                    }
                    catch
                    {
                    }
                    // For Download and write-only commands, data is still the empty array, so
                    // Attachment is an empty array rather than null.
                    cea.Attachment = data;
                }
            }
            catch (Exception e)
            {
                if (cd.Command == COMMAND_REALTIME)
                {
                    if (ConnectedMeter.ConnType == "MODEM" || ConnectedMeter.ConnType=="GPRS")
                    {
                        // delay slightly, since we have experienced a glitch in modem
                        // communication / response time
                        Thread.Sleep(10000); 
                    }
                }
                Logger.LogPackage(e.ToString());
                throw;
            }
            finally
            {
                if (cd.Command == COMMAND_REALTIME)
                {
                    // Runs whether the command succeeded or failed, so RealTimeDataLoop can queue
                    // the next realtime batch even after an error.
                    realTimeAlreadyQueued = false;
                }
            }
        }

        public bool SafeModeDisabled
        {
            get
            {
                return safeModeDisabled;
            }
            set
            {
                safeModeDisabled = value;
            }
        }

        /// <summary>
        /// Null until a GETVERSION reply has been parsed, or when the version strings cannot be
        /// converted. Otherwise the result of SafeModeDownloadDsp.SafeModeAvailable for the DSP and
        /// AVR versions and the serial number.
        /// </summary>
        public bool? SafeModeAvailable
        {
            get
            {
                bool? returnValue = null;
                if (versionsPQ100 != null)
                {
                    try
                    {
                        returnValue = SafeModeDownloadDsp.SafeModeAvailable(Parser.VersionStringToIntArray(versionsPQ100.DspVersion), Parser.VersionStringToIntArray(versionsPQ100.AvrVersion), ConnectedMeter.SerialNumber);
                    }
                    catch
                    {
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Same null rules as SafeModeAvailable, but it asks SafeModeDataHandler using only the AVR
        /// version.
        /// </summary>
        public bool? SafeModeOldAvailable
        {
            get
            {
                bool? returnValue = null;
                if (versionsPQ100 != null)
                {
                    try
                    {
                        returnValue = SafeModeDataHandler.SafeModeAvailable(Parser.VersionStringToIntArray(versionsPQ100.AvrVersion));
                    }
                    catch
                    {
                    }
                }
                return returnValue;
            }
        }

        /// <summary>
        /// Converts the command to ASCII bytes and runs the byte-array overload.
        /// </summary>
        private byte[] ExecutePQ100Internal(string command, int noOfExpectedDataBytes)
        {
            try
            {
                return ExecutePQ100Internal(ASCIIEncoding.ASCII.GetBytes(command), noOfExpectedDataBytes);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Core PQ100 exchange. It writes the serial number and the command, reads the single OK
        /// byte 0x31 unless the expected size is -2, then reads a reply whose form depends on the
        /// expected size and the command printout. Every failure, including a missing or wrong OK
        /// byte, is rethrown as CalrevelConnectionException with the first 20 command characters in
        /// the message.
        /// </summary>
        private byte[] ExecutePQ100Internal(byte[] command, int noOfExpectedDataBytes)
        {
            byte[] data = new byte[] { };
            string firstTwenty = "";
            try
            {
                // The printout is built first so error messages can name the command, and so the
                // reply type can be chosen by comparing it with known command strings.
                firstTwenty = GetFirstTwentyPrintout(command);
                WritePQ100(command);                
                if (noOfExpectedDataBytes > -2)
                {
                    //read OK/
                    byte[] bytes = Connection.ReadDataBytes(1, READ_TIMEOUT);
                    Logger.LogBytesPackage("READ PQ100 OKBYTE", bytes);
                    // An empty read means nothing arrived within READ_TIMEOUT. Any byte other than
                    // 0x31 is treated as a refusal.
                    if (bytes.Length == 0)
                    {
                        throw new Exception("No reply on command " + firstTwenty);
                    }
                    if (bytes[0] != 0x31)
                    {
                        throw new Exception("Expected OK (0x31) from AVR, received 0x" + bytes[0].ToString("X2"));
                    }
                    
                    if (noOfExpectedDataBytes > 0)
                    {
                        // The read may return fewer bytes than requested. The caller's length
                        // check turns a short reply into Success false instead of an exception.
                        data = Connection.ReadDataBytes(noOfExpectedDataBytes, READ_TIMEOUT);
                    }
                    else if (noOfExpectedDataBytes < 0)
                    {
                        // Configuration text is accepted only if its last character is '$'.
                        // Otherwise the exception shows at most the final 20 characters received.
                        if (firstTwenty.Equals("E0"))
                        {
                            string configData = Connection.ReadDataString(READ_TIMEOUT, 10000);
                            Logger.LogBytesPackage("READ PQ100 CONFIG DATA", ASCIIEncoding.ASCII.GetBytes(configData));
                            if (configData[configData.Length-1]!='$')
                            {
                                int noOfChars = Math.Min(20, configData.Length);
                                throw new Exception("Configuration ended unexpectedly: " + configData.Substring(configData.Length - noOfChars, noOfChars));
                            }
                            data = ASCIIEncoding.ASCII.GetBytes(configData);
                        }
                        else if ((firstTwenty == "?3F00") || (firstTwenty == "?9G"))
                        {
                            // License replies arrive as a sequence of headed blocks and are joined
                            // by ReadEvBlocks.
                            data = ReadEvBlocks();
                        }
                        else
                        {
                            // Other variable-length replies are whatever arrives, up to 10000
                            // bytes, within READ_TIMEOUT.
                            data = Connection.ReadDataBytes(10000, READ_TIMEOUT);
                            Logger.LogBytesPackage("READ PQ100 DATA", data);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new CalrevelConnectionException("Command " + firstTwenty + " failed ", e);
            }
            return data;
        }

        /// <summary>
        /// Reads block headers until one reports no blocks left. The data of each block whose
        /// header reports blocks left and a positive DataLength is appended in arrival order.
        /// Headers with zero DataLength add nothing. The closing header with zero blocks left ends
        /// the loop without reading a body.
        /// </summary>
        private byte[] ReadEvBlocks()
        {
            byte[] data = new byte[]{};
            bool stillLeft = true;
            while (stillLeft)
            {
                BlockHeader bh = ReadEvBlockHeader();
                if (bh.NoOfBlocksLeft > 0)
                {
                    int noOfRealBytes = (int)bh.DataLength;
                    if (noOfRealBytes > 0)
                    {
                        byte[] tempData = ReadEvBlock(noOfRealBytes);
                        byte[] newData = new byte[tempData.Length + data.Length];
                        Array.Copy(data, 0, newData, 0, data.Length);
                        Array.Copy(tempData, 0, newData, data.Length, tempData.Length);
                        data = newData;
                    }
                }
                else
                {
                    stillLeft = false;
                }
            }
            return data;
        }
        private byte[] ReadEvBlock(int noOfBytes)
        {
            return Connection.ReadDataBytes(noOfBytes, READ_TIMEOUT);
        }
        /// <summary>
        /// A block header is always 26 (0x1A) bytes; Parser.ParseBlockHeader turns it into the
        /// block count and data length.
        /// </summary>
        private BlockHeader ReadEvBlockHeader()
        {
            byte[] headerdata = Connection.ReadDataBytes(0x1A, READ_TIMEOUT);
            return Parser.ParseBlockHeader(headerdata);
        }

        /// <summary>
        /// Produces a log-friendly form of the command. It takes the first 20 bytes, turns NULs
        /// into spaces, and adds ... if the command is longer. For example, a 25-byte command
        /// becomes its first 20 characters followed by ... .
        /// </summary>
        private static string GetFirstTwentyPrintout(byte[] command)
        {
            try
            {
                byte[] firstBytes = new byte[Math.Min(command.Length, 20)];
                Array.Copy(command, firstBytes, firstBytes.Length);
                string firstTwenty = ASCIIEncoding.ASCII.GetString(firstBytes).Replace('\0', ' ');
                if (command.Length > 20)
                {
                    firstTwenty += "...";
                }
                return firstTwenty;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps reading, 1 second at a time, and appends the text to what it has collected, until
        /// findString appears or timeOut milliseconds have passed. The match can span several
        /// reads. CommandProgress is raised on every pass, so a progress display keeps moving
        /// during long upgrade waits.
        /// </summary>
        private bool WaitReadUntil(String findString, int timeOut, string logLabel)
        {
            string readString = String.Empty;
            bool found = false;
            int startTime = Environment.TickCount;
            while (!found && Environment.TickCount - startTime < timeOut)
            {
                byte[] readbytes = Connection.ReadDataBytes(10000, 1000);
                readString += ASCIIEncoding.ASCII.GetString(readbytes);
                if (readString.Contains(findString))
                {
                    found = true;
                }
                Logger.LogBytesPackage(logLabel, readbytes);
                OnCommandProgress(new System.EventArgs());
                Thread.Sleep(1);
            }
            return found;
        }

        /// <summary>
        /// Frames a PQ100 command as the first 10 ASCII characters of the serial number followed by
        /// the command bytes. It writes the frame in 1000-byte chunks and raises UploadedPercent
        /// before each chunk and once more at 100. The serial number must supply at least 10 ASCII
        /// bytes.
        /// </summary>
        private void WritePQ100(byte[] command)
        {
            try
            {
                byte[] commandBytes = new byte[10 + command.Length];
                Array.Copy(ASCIIEncoding.ASCII.GetBytes(ConnectedMeter.SerialNumber), commandBytes, 10);
                Array.Copy(command, 0, commandBytes, 10, command.Length);
                List<byte[]> chunkedData = ChunkUpData(commandBytes, 1000);
                for (int i = 0; i < chunkedData.Count; i++)
                {
                    // Integer arithmetic, so with 3 chunks the reported offsets are 0, 33 and 66,
                    // followed by the final 100.
                    double offset = i * 100 / chunkedData.Count;
                    OnUploadedPercent(new PercentEventArgs(offset, ConnectedMeter.SerialNumber));
                    Connection.WriteData(chunkedData[i]);
                    Logger.LogBytesPackage("WRITE PQ100", chunkedData[i]);
                    Thread.Sleep(1);
                }
                OnUploadedPercent(new PercentEventArgs(100, ConnectedMeter.SerialNumber));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Splits data into consecutive blocks of blockSize bytes; only the last may be shorter.
        /// For example, 2300 bytes with blockSize 1000 give 1000, 1000 and 300. Empty data gives an
        /// empty list.
        /// </summary>
        private List<byte[]> ChunkUpData(byte[] data, int blockSize)
        {
            List<byte[]> chunked = new List<byte[]>();
            try
            {
                for (int offset = 0; offset < data.Length; offset += blockSize)
                {
                    int realBytes = Math.Min(blockSize, data.Length - offset);
                    byte[] chunk = new byte[realBytes];
                    Array.Copy(data, offset, chunk, 0, realBytes);
                    chunked.Add(chunk);
                }
            }
            catch
            {
                throw;
            }
            return chunked;
        }

        /// <summary>
        /// Only sets a flag. The SC read loops act on it at their next package or block, and the
        /// PQ100 download loop does not check it.
        /// </summary>
        public void AbortDownload()
        {
            abortDataDownload = true;
        }

        bool safeModeTcp;

        /// <summary>
        /// Frame size is 10 serial bytes, 6 header bytes, the data block and a 2-byte checksum.
        /// That gives 256 + 18 = 274 bytes by default and 2066 bytes for SSR meters.
        /// </summary>
        int PACKAGESIZE_READ { get { return DATASIZE_READ + 18; } }

        int PACKAGESIZE_WRITE { get { return DATASIZE_WRITE + 18; } }

        
        /// <summary>
        /// When true, PQ100 downloads over TCP_SOCKET or ETHERNET also consider safe mode, as
        /// MODEM, SERIAL and GPRS always do. It can be set through the safeModeTcp app setting.
        /// </summary>
        public bool SafeModeTcp
        {
            get
            {
                return safeModeTcp;
            }
            set
            {
                safeModeTcp = value;
            }
        }
        object monitorSafeModeOld = new object();

        /// <summary>
        /// From the readAckOldWay app setting. When true, ReadAckCode also drains up to 168 bytes
        /// after each ack package.
        /// </summary>
        bool readAckOldWay;
        bool _readWithAckMode;
        /// <summary>
        /// From the treatSerialAsModem app setting or SetTEST_SERIAL_AS_MODEM. A SERIAL link then
        /// gets the modem write timeout and the modem read timeout.
        /// </summary>
        bool treatSerialAsModem;
        /// <summary>
        /// When false, ReadPackage_SC accepts a header from any serial number.
        /// </summary>
        bool checkSerialInSCHeader = true;

        /// <summary>
        /// Stores the meter and connection and sizes frames for SSR meters. It reads optional app
        /// settings, ignoring values that fail to parse, then chooses READ_TIMEOUT. No thread
        /// starts here; StartUpdate must be called before queued commands run.
        /// </summary>
        public CommandController(MeterInfoModel mim, IMCOM_PortWrapperInterface conn)
        {
            _connectedMeter = mim;
            _connection = conn;

            // SC over a TCP socket starts from a 30-second timeout. The readTimeOut app setting
            // read further down still replaces it.
            if ((mim.Protocol == MeterInfoModel.ProtocolType.SC) && (mim.ConnType == "TCP_SOCKET"))
            {
                READ_TIMEOUT = 30000;
            }

            if (mim.IsSSR)
            {
                DATASIZE_READ = 2048;
                DATASIZE_WRITE = 2048;
            }

            // Each setting is applied only if present and parsable; a bad value keeps the default
            // already in the field.
            if (ConfigurationManager.AppSettings["readAckOldWay"] != null)
            {
                try
                {
                    readAckOldWay = bool.Parse(ConfigurationManager.AppSettings["readAckOldWay"]);
                }
                catch
                {
                }
            }

            if (ConfigurationManager.AppSettings["timeoutSCModem"] != null)
            {
                try
                {
                    READ_TIMEOUT_MODEM = int.Parse(ConfigurationManager.AppSettings["timeoutSCModem"]);
                }
                catch
                {

                }
            }

            if (ConfigurationManager.AppSettings["readTimeOut"] != null)
            {
                try
                {
                    READ_TIMEOUT = int.Parse(ConfigurationManager.AppSettings["readTimeOut"]);
                    Logger.LogPackage("Read timeout set to " + READ_TIMEOUT.ToString());
                }
                catch
                {

                }
            }

            if (ConfigurationManager.AppSettings["skipAckModemSerial"] != null)
            {
                try
                {
                    USE_ACKMODE_MODEM_SERIAL = !bool.Parse(ConfigurationManager.AppSettings["skipAckModemSerial"]);
                }
                catch
                {

                }
            }

            if (ConfigurationManager.AppSettings["treatSerialAsModem"] != null)
            {
                try
                {
                    treatSerialAsModem = bool.Parse(ConfigurationManager.AppSettings["treatSerialAsModem"]);
                }
                catch
                {

                }
            }

            if (ConfigurationManager.AppSettings["safeModeTcp"] != null)
            {
                try
                {
                    safeModeTcp = bool.Parse(ConfigurationManager.AppSettings["safeModeTcp"]);
                }
                catch
                {

                }
            }

            // Applied last, so for MODEM, for SERIAL treated as modem, and for GPRS, this replaces
            // any readTimeOut setting. For example, with readTimeOut=5000 and a modem link,
            // READ_TIMEOUT ends at READ_TIMEOUT_MODEM (30000 unless timeoutSCModem is set).
            if (_connectedMeter.ConnType == "MODEM" || (_connectedMeter.ConnType == "SERIAL") && treatSerialAsModem)
            {
                READ_TIMEOUT = READ_TIMEOUT_MODEM;
            }
            else if (_connectedMeter.ConnType == "GPRS")
            {
                READ_TIMEOUT = READ_TIMEOUT_GPRS;
            }
            Debug.AutoFlush = true;
        }

        public ZalraNo.Model.MeterInfoModel ConnectedMeter
        {
            get
            {
                return _connectedMeter;
            }
            set
            {
                _connectedMeter = value;
            }
        }

        public IMCOM_PortWrapperInterface Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                _connection = value;
            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are swallowed, so a faulty handler cannot stop
        /// CommandsLoop or undo the restore steps in ExecuteCommand.
        /// </summary>
        protected virtual void OnCommandCompleted(CommandCompletedEventArgs e)
        {
            try
            {
                if (CommandCompleted != null)
                {
                    CommandCompleted(this, e);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Read by RealTimeDataLoop on every pass. Clearing it stops new realtime batches but does
        /// not remove ones already queued.
        /// </summary>
        public bool UpdateRealTime
        {
            get
            {
                return updateRealTime;
            }
            set
            {
                updateRealTime = value;
            }
        }

        public bool UpdateWaveform
        {
            get
            {
                return updateWaveForm;
            }
            set
            {
                updateWaveForm = value;
            }
        }

        public bool UpdateFlickerHarmonics
        {
            get
            {
                return updateFlickerHarmonics;
            }
            set
            {
                updateFlickerHarmonics = value;
            }
        }

        /// <summary>
        /// Channel arguments passed unchanged to the flicker/harmonics and waveform commands that
        /// RealTimeDataLoop queues. A null array stops that command being queued.
        /// </summary>
        public string[] UpdateFlickerHarmonicsChannels
        {
            get
            {
                return updateFlickerHarmArgs;
            }
            set
            {
                updateFlickerHarmArgs = value;
            }
        }

        public string[] UpdateWaveformChannels
        {
            get
            {
                return updateWaveformArgs;
            }
            set
            {
                updateWaveformArgs = value;
            }
        }


        /// <summary>
        /// Skipped for SSR meters. Otherwise it waits 100 ms, then reads and discards whatever
        /// arrives within 300 ms (1500 ms on a modem), so late bytes from an earlier exchange are
        /// not taken as this command's reply. Read errors here are only logged.
        /// </summary>
        private void FlushAndSleepBeforeNewCommand()
        {
            if (ConnectedMeter.IsSSR)
            {
                return;
            }
            Thread.Sleep(100);
            int flushTimeout = 300;
            if (ConnectedMeter.ConnType == "MODEM")
            {
                flushTimeout = 1500;
            }
            Logger.Log("nothread 6");
            try
            {
                byte[] garbage = Connection.ReadDataBytes(10000, flushTimeout);
                Logger.Log("nothread 7");
                if (garbage.Length > 0)
                {
                    Logger.LogBytesPackage("FLUSH GARBAGE BEFORE COMMAND", garbage);
                }
            }
            catch(Exception ex)
            {
                Logger.Log("FlushAndSleepBeforeNewComman " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs until StopUpdate. When realtime updates are on and no batch is outstanding, it
        /// queues flicker/harmonics, then waveform, then the plain realtime command, in that order.
        /// The flag is cleared only when the realtime command finishes, so the first two are always
        /// queued ahead of it. It polls every 700 ms on TCP sockets and every 400 ms otherwise.
        /// </summary>
        private void RealTimeDataLoop()
        {
            while (!shutDown)
            {
                if (updateRealTime && !realTimeAlreadyQueued)
                {
                    realTimeAlreadyQueued = true;
                    if (updateFlickerHarmonics && (updateFlickerHarmArgs != null))
                    {
                        RunCommand(COMMAND_REALTIME_FLICKER_HARMONICS, updateFlickerHarmArgs);
                    }
                    if (updateWaveForm && (updateWaveformArgs != null))
                    {
                        RunCommand(COMMAND_REALTIME_WAVEFORM, updateWaveformArgs);
                    }
                    RunCommand(COMMAND_REALTIME);
                }
                if (ConnectedMeter.ConnType == "TCP_SOCKET")
                {
                    Thread.Sleep(700);
                }
                else
                {
                    Thread.Sleep(400);
                }
            }
        }

        /// <summary>
        /// Starts a new background CommandsLoop thread and, if asked, a RealTimeDataLoop thread
        /// with updateRealTime switched on. Both copy the caller's culture and UI culture, so
        /// formatting and parsing on the workers match the calling thread.
        /// </summary>
        public void StartUpdate(bool withRealTime)
        {
            if (commandsThread != null)
            {
                commandsThread = null;
            }
            commandsThread = new Thread(new ThreadStart(CommandsLoop));
            commandsThread.IsBackground = true;
            commandsThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            commandsThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            commandsThread.Start();

            if (realTimeThread!=null)
            {
                realTimeThread = null;
            }
            
            if (withRealTime)
            {
                realTimeThread = new Thread(new ThreadStart(RealTimeDataLoop));
                realTimeThread.IsBackground = true;
                realTimeThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                realTimeThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                updateRealTime = true;
                realTimeThread.Start();
            }
        }

        /// <summary>
        /// Same as StartUpdate(true).
        /// </summary>
        public void StartUpdate()
        {            
            StartUpdate(true);
        }

        /// <summary>
        /// Makes both loops exit after their current sleep and drops every queued command that has
        /// not started. A command already running is not interrupted.
        /// </summary>
        public void StopUpdate()
        {
            shutDown = true;
            Monitor.Enter(commandQueue);
            commandQueue.Clear();
            try
            {
                Monitor.Exit(commandQueue);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Worker loop. Under the queue lock it takes at most one command, then runs it outside the
        /// lock, so producers are not blocked during slow I/O. It sleeps 50 ms after every pass.
        /// Results and failures reach callers only through CommandCompleted.
        /// </summary>
        private void CommandsLoop()
        {
            while (!shutDown)
            {
                try
                {
                    CommandData cd = null;
                    try
                    {
                        Monitor.Enter(commandQueue);                        
                        if (commandQueue.Count > 0)
                        {
                            cd = commandQueue.Dequeue();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        try
                        {
                            Monitor.Exit(commandQueue);
                        }
                        catch
                        {
                        }
                    }
                    if (cd != null)
                    {
                        try
                        {
                            ExecuteCommand(cd);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                finally
                {
                    Thread.Sleep(50);
                }
            }
        }



        /// <summary>
        /// Convenience overloads. Each sets the omitted options to false and forwards to the full
        /// RunDownloadCommand below.
        /// </summary>
        public void RunDownloadCommand(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, DateTime from, DateTime to)
        {
            try
            {
                RunDownloadCommand(filePath, reqMedMinMax, reqHarmonics, reqFreq, interHarm, false, from, to);
            }
            catch
            {
                throw;
            }
        }

        public void RunDownloadCommand(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, bool reqEnergy, DateTime from, DateTime to)
        {
            RunDownloadCommand(filePath, reqMedMinMax, reqHarmonics, reqFreq, interHarm, reqEnergy, false, from, to);
        }

        /// <summary>
        /// Queues a COMMAND_DOWNLOAD carrying the file path, content options and time range. The
        /// file is written later on the worker thread by Download, and the outcome arrives through
        /// CommandCompleted.
        /// </summary>
        public void RunDownloadCommand(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, bool reqEnergy, bool reqAllExceptEnergy, DateTime from, DateTime to)
        {
            try
            {
                CommandData cd = new CommandData();
                cd.Command = COMMAND_DOWNLOAD;
                cd.FilePath = filePath;
                cd.ReqMedMinMax = reqMedMinMax;
                cd.ReqHarmonics = reqHarmonics;
                cd.ReqFreq = reqFreq;
                cd.InterHarm = interHarm;
                cd.ReqEnergy = reqEnergy;
                cd.ReqAllExceptEnergy = reqAllExceptEnergy;
                cd.From = from;
                cd.To = to;
                Monitor.Enter(commandQueue);
                Logger.LogPackage("Adding download command to queue");
                commandQueue.Enqueue(cd);
            }
            catch
            {
                throw;
            }
            finally
            {
                try
                {
                    Monitor.Exit(commandQueue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Convenience overload that queues the command with an empty argument array.
        /// </summary>
        public void RunCommand(string command)
        {
            try
            {
                RunCommand(command, new string[] { });
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Wraps the command name and arguments in a CommandData and queues it.
        /// </summary>
        public void RunCommand(string command, string[] arguments)
        {
            try
            {
                CommandData cd = new CommandData();
                cd.Command = command;
                cd.Arguments = arguments;
                RunCommand(cd);
            }
            catch
            {               
                throw;
            }
        }

        /// <summary>
        /// Adds the command to the end of the queue under its lock. Execution order matches enqueue
        /// order.
        /// </summary>
        public void RunCommand(CommandData commandData)
        {
            try
            {
                Monitor.Enter(commandQueue);
                commandQueue.Enqueue(commandData);
            }
            catch
            {
                throw;
            }
            finally
            {
                try
                {
                    Monitor.Exit(commandQueue);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Runs one queued command under connectMonitor, dispatching on the meter protocol. A
        /// protocol other than SC or DEFAULT runs nothing and reports Success false. Exceptions are
        /// stored in cea.Exception instead of propagating. The finally block restores READ_TIMEOUT
        /// and multipleOfEight and then always raises CommandCompleted.
        /// </summary>
        private void ExecuteCommand(CommandData cd)
        {
            CommandCompletedEventArgs cea = new CommandCompletedEventArgs();
            
            cea.Success = false;
            int prevReadTimeout = READ_TIMEOUT;
            lock (connectMonitor)
            {
                try
                {
                    switch (ConnectedMeter.Protocol)
                    {
                        case MeterInfoModel.ProtocolType.SC:
                            ExecuteCommand_SC(cd, cea);
                            break;
                        case MeterInfoModel.ProtocolType.DEFAULT:
                            ExecuteCommand_PQ100(cd, cea);
                            break;
                    }
                }
                catch (Exception e)
                {
                    cea.Exception = e;
                }
                finally
                {
                    READ_TIMEOUT = prevReadTimeout;
                    multipleOfEight = true;
                    OnCommandCompleted(cea);
                }
            }
        }

        /// <summary>
        /// Synchronous convenience overloads. They build a CommandData with empty or given
        /// arguments and run it on the calling thread.
        /// </summary>
        public byte[] RunCommandNoThread(string command)
        {
            try
            {
                return RunCommandNoThread(command, new string[] { });
            }
            catch
            {
                throw;
            }
        }

        public byte[] RunCommandNoThread(string command, string[] arguments)
        {
            try
            {
                CommandData cd = new CommandData();
                cd.Command = command;
                cd.Arguments = arguments;
                return RunCommandNoThread(cd);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Runs a command on the calling thread under the same lock as the worker, then restores
        /// READ_TIMEOUT and multipleOfEight. It returns cea.Attachment on success; otherwise it
        /// throws CalrevelConnectionException with cea.Message and any stored inner exception. No
        /// CommandCompleted event is raised.
        /// </summary>
        public byte[] RunCommandNoThread(CommandData cd)
        {
            CommandCompletedEventArgs cea = new CommandCompletedEventArgs();

            cea.Success = false;
            int prevReadTimeout = READ_TIMEOUT;
            Logger.Log("nothread 1");
            lock (connectMonitor)
            {
                try
                {
                    Logger.Log("nothread 2");
                    switch (ConnectedMeter.Protocol)
                    {
                        case MeterInfoModel.ProtocolType.SC:
                            ExecuteCommand_SC(cd, cea);
                            break;
                        case MeterInfoModel.ProtocolType.DEFAULT:
                            Logger.Log("nothread 3");
                            ExecuteCommand_PQ100(cd, cea);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    throw new CalrevelConnectionException(cd.Command + " failed", ex);
                }
                finally
                {
                    READ_TIMEOUT = prevReadTimeout;
                    multipleOfEight = true;
                }
            }
            if (cea.Success)
            {
                return ((byte[])cea.Attachment);
            }
            else
            {
                CalrevelConnectionException mce = new CalrevelConnectionException(cd.Command + " failed " + cea.Message);
                if (cea.Exception!=null)
                {
                    mce = new CalrevelConnectionException(cd.Command + " failed " + cea.Message, cea.Exception);
                }
                throw mce;
            }
        }
        
        
        /// <summary>
        /// Marked obsolete; it only forwards to Download.
        /// </summary>
        [Obsolete]
        private void GenericDownload(CommandData cd)
        {
            Download(cd);
        }
        
        /// <summary>
        /// Builds a transfer command from the request options, or uses cd.OverrideCommandString. It
        /// then receives the file in one of four ways: SC framed transfer, DSP safe mode, old
        /// serial safe mode, or the plain PQ100 stream. Every failure is rethrown as Download
        /// failed with the cause inside, and downloading is cleared in all cases.
        /// </summary>
        private void Download(CommandData cd)
        {
            Logger.LogPackage("1");
            string filePath = cd.FilePath;
            try
            {
                int bytesRead = 0;                
                // A From date before the fixed cutoff year means no range: F1 with no dates. Any
                // later From uses I_ followed by From and To.
                bool noRangeSpecified = (cd.From < new DateTime(2005, 1, 1));
                string command = noRangeSpecified ? "F1" : "I_"; // "I_" is date range
                if (cd.OverrideCommand)
                {
                    command = cd.OverrideCommandString;
                }
                else
                {
                    // Suffix selection, checked in priority order: energy 9; everything except
                    // energy 5 on SC or 8 on PQ100; interharmonics 5; median/min/max with
                    // harmonics and frequency 1, with harmonics only 4, with frequency only 0,
                    // alone 3; otherwise 2. For example, no range with median/min/max and
                    // frequency gives F10.
                    if (cd.ReqEnergy)
                    {
                        command = command + "9";
                    }
                    else if (cd.ReqAllExceptEnergy)
                    {
                        command = command + ((ConnectedMeter.Protocol == MeterInfoModel.ProtocolType.SC) ? 
                            "5" : "8");
                    }
                    else if (cd.InterHarm)
                    {
                        command = command + "5";
                    }
                    else if (cd.ReqMedMinMax)
                    {
                        if (cd.ReqHarmonics)
                        {
                            if (cd.ReqFreq)
                            {
                                command = command + "1";
                            }
                            else
                            {
                                command = command + "4";
                            }
                        }
                        else
                        {
                            if (cd.ReqFreq)
                            {
                                command = command + "0";
                            }
                            else
                            {
                                command = command + "3";
                            }
                        }
                    }
                    else
                    {
                        command = command + "2";
                    }
                    // Both dates use the invariant yyyy-MM-dd;HH:mm:ss;fff format and are joined
                    // with no separator, From first.
                    if (!noRangeSpecified)
                    {
                        command = command + cd.From.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture) + cd.To.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture);
                    }
                }

                Logger.LogPackage("2 " + ConnectedMeter.Protocol.ToString());
                if (ConnectedMeter.Protocol == MeterInfoModel.ProtocolType.SC)
                {
                    downloading = true;
                    byte[] data = new byte[] { };
                    try
                    {

                        Logger.LogPackage(ConnectedMeter.ConnType + " IsSSR " + ConnectedMeter.IsSSR.ToString() + " USE_ACKMODE_MODEM_SERIAL " + USE_ACKMODE_MODEM_SERIAL.ToString());
                        // On non-SSR meters over slow or serial links, and if not switched off in
                        // configuration, SC data is read in acked blocks of 8 packets. The finally
                        // block below always sets ack mode back off.
                        if ((ConnectedMeter.ConnType == "MODEM") || (ConnectedMeter.ConnType == "SERIAL")
                            || (ConnectedMeter.ConnType == "GPRS") || (ConnectedMeter.ConnType == "USB"))
                        {
                            if (!(ConnectedMeter.IsSSR) && USE_ACKMODE_MODEM_SERIAL)
                            {
                                ReadWithAckMode = true;
                            }
                        }
                        Logger.LogPackage("ReadWithAckMode " + ReadWithAckMode.ToString());
                        // The file is opened before the transfer so the read methods can write
                        // partial data to it if the transfer fails. The complete reply is written
                        // only after ExecuteCommandExplicit returns. FileMode.Create replaces any
                        // existing file.
                        binWriter_SCdownload = new BinaryWriter(new FileStream(filePath, FileMode.Create, FileAccess.Write));
                        data = ExecuteCommandExplicit(command, -1);
                        binWriter_SCdownload.Write(data);
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        try
                        {
                            if (binWriter_SCdownload != null)
                            {
                                binWriter_SCdownload.Close();
                            }
                        }
                        catch
                        {
                        }
                        ReadWithAckMode = false;
                    }
                }
                else //DEFAULT (PQ100)
                {
                    // PQ100 safe mode is considered for MODEM, SERIAL and GPRS, and for TCP_SOCKET
                    // or ETHERNET only when safeModeTcp is set. In those cases versions are
                    // fetched if unknown, and the download fails if they still cannot be read.
                    bool safeModeAvailable = false;
                    if ((ConnectedMeter.ConnType == "MODEM") || (ConnectedMeter.ConnType == "SERIAL") ||
                        (ConnectedMeter.ConnType == "GPRS") ||
                        (safeModeTcp && ((ConnectedMeter.ConnType == "TCP_SOCKET") ||
                        (ConnectedMeter.ConnType == "ETHERNET"))))
                    {
                        if (!SafeModeAvailable.HasValue)
                        {
                            // Runs synchronously on this thread while connectMonitor is already
                            // held; the lock can be re-entered because it is held by the same
                            // thread.
                            RunCommandNoThread(COMMAND_GETVERSION);
                        }
                        if (!SafeModeAvailable.HasValue)
                        {
                            throw new Exception("Failed to get firmware versions from meter");
                        }
                        safeModeAvailable = SafeModeAvailable.Value;
                    }
                    if (safeModeAvailable && !safeModeDisabled)
                    {                        
                        // The DSP safe-mode downloader does the whole transfer, and its progress
                        // is forwarded to this controller's DownloadedPercent.
                        SafeModeDownloadDsp smdDsp = new SafeModeDownloadDsp(ConnectedMeter, Connection);
                        smdDsp.DownloadedPercent += new SafeModeDownloadDsp.PercentEventHandler(smdDsp_DownloadedPercent);
                        smdDsp.Download(cd.FilePath, cd.ReqMedMinMax, cd.ReqHarmonics, cd.ReqFreq, cd.InterHarm,cd.ReqAllExceptEnergy, cd.ReqEnergy, cd.From, cd.To);
                    }
                    else
                    {                        
                        
                        // Fallback for SERIAL links only. If the old safe-mode check succeeds, the
                        // static SafeModeDataHandler downloads the file under monitorSafeModeOld
                        // and the method returns without the plain transfer below.
                        if ((!safeModeDisabled) && (ConnectedMeter.ConnType == "SERIAL"))
                        {
                            if (SafeModeOldAvailable.HasValue)
                            {
                                if (SafeModeOldAvailable.Value)
                                {
                                    Monitor.Enter(monitorSafeModeOld);
                                    try
                                    {
                                        SafeModeDataHandler.ConnectedMeter = ConnectedMeter;
                                        SafeModeDataHandler.Connection = Connection;
                                        SafeModeDataHandler.DownloadedPercent += new SafeModeDataHandler.PercentEventHandler(SafeModeDataHandler_DownloadedPercent);
                                        SafeModeDataHandler.Download(cd.FilePath, cd.ReqMedMinMax, cd.ReqHarmonics, cd.ReqFreq, cd.InterHarm, false, cd.From, cd.To);                                    
                                    }
                                    catch
                                    {
                                        throw;
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            Monitor.Exit(monitorSafeModeOld);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    return;
                                }
                            }
                        }
                        // Plain PQ100 transfer: the serial number and command are sent as text,
                        // then a 0x31 OK byte, an 8-character hex length, 2 more bytes, and then
                        // exactly that many data bytes.
                        Logger.LogBytesPackage("WRITE PQ100 DOWNLOAD", ASCIIEncoding.ASCII.GetBytes(ConnectedMeter.SerialNumber + command));
                        Connection.WriteData(ConnectedMeter.SerialNumber + command);
                        Thread.Sleep(100);
                        byte[] data = Connection.ReadDataBytes(1, 5000, out bytesRead);
                        Logger.LogBytesPackage("READ PQ100 DOWNLOAD OK", data);
                        if ((data.Length < 1) || (data[0] != 0x31))
                        {
                            throw new Exception("Failed to get OK after sending transfer command");
                        }
                        data = Connection.ReadDataBytes(8, 5000, out bytesRead);
                        Logger.LogBytesPackage("READ PQ100 DOWNLOAD HEADER", data);
                        // A leading C is replaced by ACK_OK, whose value 0x30 is the ASCII digit
                        // 0, so the hex parse treats that position as zero.
                        if (data[0] == (byte)'C')
                        {
                            data[0] = ACK_OK;
                        }

                        // The 8 characters are hexadecimal. For example, 00000258 gives 600 bytes
                        // to receive.
                        int length = int.Parse(ASCIIEncoding.ASCII.GetString(data), NumberStyles.HexNumber);

                        int ticks = Environment.TickCount;

                        // Two bytes after the length are read and discarded. The log line below
                        // still shows the header bytes, because this read's result is not stored.
                        Connection.ReadDataBytes(2, 5000, out bytesRead);
                        Logger.LogBytesPackage("READ PQ100 DOWNLOAD", data);

                        int defaultChunkSize = 250;
                        int totalBytesRead = 0;
                        int failedReads = 0;
                        int chunkSize = 0;

                        NumberFormatInfo nfi = new NumberFormatInfo();
                        nfi.PercentDecimalDigits = 0;
                        nfi.PercentSymbol = "";

                        
                        using (BinaryWriter bw = new BinaryWriter(new FileStream(filePath, FileMode.Create, FileAccess.Write)))
                        {
                            // On modem links the whole body is fetched by
                            // MCOM_SerialPort.Download, with progress forwarded. The data is
                            // written to the file before the length check, so a short transfer
                            // still leaves a partial file.
                            if (ConnectedMeter.ConnType == "MODEM")
                            {
                                MCOM_SerialPort mcom_sp = (MCOM_SerialPort)Connection;
                                mcom_sp.DownloadedPercent+=new ZalraNo.Connection.PercentEventHandler(mcom_sp_DownloadedPercent);
                                byte[] allData = mcom_sp.Download(length, 6000, 5000);
                                bw.Write(allData);
                                if (allData.Length<length)
                                {
                                    throw new Exception(string.Format("Expected {0} bytes, received {1}", length, allData.Length));
                                }
                            }
                            else
                            {
                                // Reads at most 250 bytes per call, 8 seconds each, and writes
                                // exactly the bytes received. For example, length 600 is read as
                                // 250, 250 and 100 when every read is complete.
                                while (totalBytesRead < length)
                                {
                                    int bytesLeft = length - totalBytesRead;
                                    if (bytesLeft < defaultChunkSize)
                                    {
                                        chunkSize = bytesLeft;
                                    }
                                    else
                                    {
                                        chunkSize = defaultChunkSize;
                                    }
                                    data = Connection.ReadDataBytes(chunkSize, 8000, out bytesRead);
                                    Logger.LogBytesPackage("READ PQ100 DOWNLOAD OK", data);
                                    Thread.Sleep(1);
                                    // An empty read is tolerated three times in a row; the fourth
                                    // consecutive empty read aborts the download. Any read that
                                    // returns data resets the counter.
                                    if (bytesRead == 0)
                                    {
                                        if (failedReads == 3)
                                        {
                                            throw new Exception(string.Format("Download interrupted, no data received at {0} of {1} expected bytes received", totalBytesRead, length));
                                        }
                                        failedReads++;
                                    }
                                    else
                                    {
                                        failedReads = 0;
                                    }
                                    totalBytesRead = totalBytesRead + bytesRead;


                                    int now = Environment.TickCount;

                                    // Progress is raised at most every 500 ms, as the percentage
                                    // of bytes received so far.
                                    if ((now - ticks) > 500)
                                    {
                                        ticks = now;
                                        double percent = (double)totalBytesRead / (double)length;
                                        PercentEventArgs pea = new PercentEventArgs();
                                        pea.PercentDouble = percent * 100;
                                        OnDownloadedPercent(pea);
                                    }
                                    bw.Write(data, 0, bytesRead);
                                    bw.Flush();
                                    Thread.Sleep(10);
                                }
                                if (totalBytesRead != length)
                                {
                                    throw new Exception(string.Format("Part of file not downloaded - expected {0} bytes, got {1} bytes", length, totalBytesRead));

                                }
                            }
                        }
                    }
                }                
            }
            catch (Exception e)
            {                
                throw new Exception("Download failed ", e);
            }
            finally
            {
                downloading = false;
            }
        }

        /// <summary>
        /// Forwards progress from SafeModeDataHandler to this controller's DownloadedPercent
        /// subscribers.
        /// </summary>
        void SafeModeDataHandler_DownloadedPercent(PercentEventArgs pe)
        {
            OnDownloadedPercent(pe);
        }

        /// <summary>
        /// Forwards progress from the DSP safe-mode downloader to this controller's
        /// DownloadedPercent subscribers.
        /// </summary>
        void smdDsp_DownloadedPercent(object sender, PercentEventArgs pe)
        {
            OnDownloadedPercent(pe);
        }

        /// <summary>
        /// Forwards progress from the modem serial download to this controller's DownloadedPercent
        /// subscribers.
        /// </summary>
        void mcom_sp_DownloadedPercent(object sender, PercentEventArgs pa)
        {
            OnDownloadedPercent(pa);
        }

        protected virtual void OnUploadedPercent(PercentEventArgs pe)
        {
            if (UploadedPercent != null)
            {
                UploadedPercent(this, pe);
            }
        }

        protected virtual void OnDownloadedPercent(PercentEventArgs pe)
        {
            if (DownloadedPercent != null)
            {
                DownloadedPercent(this, pe);
            }
        }

        protected virtual void OnCommandProgress(EventArgs ea)
        {
            if (CommandProgress != null)
            {
                CommandProgress(this, ea);
            }
        }

        /// <summary>
        /// Copies all of source into dest at index and moves index past it, so successive calls lay
        /// fields end to end. dest must have room for every byte.
        /// </summary>
        private void AddBytes(byte[] source, byte[] dest, ref int index)
        {
            try
            {
                Array.Copy(source, 0, dest, index, source.Length);
                index = index + source.Length;
            }
            catch
            {
                throw;
            }
        }
        
        
        
        /// <summary>
        /// Chooses where SC bytes come from. First choice is the buffered readStream while Read_SC
        /// is unpacking packets it has already received. Next is ReadSimple on SERIAL or MODEM
        /// while downloading. Otherwise the connection's normal ReadDataBytes.
        /// </summary>
        private byte[] ReadWithAppropriateOperation(int noOfBytes, int timeout)
        {
            try
            {
                if (readStream != null)
                {
                    byte[] returnBytes = new byte[noOfBytes];
                    readStream.Read(returnBytes, 0, noOfBytes);
                    return returnBytes;
                }
                else if (downloading)
                {
                    if ((ConnectedMeter.ConnType == "SERIAL") || (ConnectedMeter.ConnType == "MODEM"))
                    {
                        return ((MCOM_SerialPort)Connection).ReadSimple(noOfBytes, timeout);
                    }
                }
                return Connection.ReadDataBytes(noOfBytes, timeout);
            }
            catch 
            {                
                throw;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Stops both loops, clears the queue, waits up to 5 seconds for the command worker, then
        /// closes the connection, ignoring errors from Close.
        /// </summary>
        public void Dispose()
        {
            try
            {
                StopUpdate();
                if (commandsThread != null)
                {
                    if (commandsThread.IsAlive)
                    {
                        commandsThread.Join(5000);
                    }
                }
                if (Connection != null)
                {
                    try
                    {
                        Connection.Close(ConnectedMeter);
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Sends OK or resend depending on latestAckOk.
        /// </summary>
        private void ResendLatestAck()
        {
            if (latestAckOk)
            {
                WriteOK();
            }
            else
            {
                WriteResend();
            }
        }

        /// <summary>
        /// Test hooks that force ack-mode reads, or modem treatment for serial links, without
        /// changing configuration.
        /// </summary>
        public void SetTEST_READ_WITH_ACK(bool withAck)
        {
            ReadWithAckMode = withAck;
        }

        public void SetTEST_SERIAL_AS_MODEM()
        {
            treatSerialAsModem = true;
        }

        public bool CheckSerialInSCHeader 
        { 
            get 
            {
                return checkSerialInSCHeader;
            }
            set
            {
                checkSerialInSCHeader = value;
            }
        }

        /// <summary>
        /// Switching ack mode also sets how many packets come between acks: 8 in ack mode and 1
        /// otherwise. SSR meters keep their existing count.
        /// </summary>
        bool ReadWithAckMode
        {
            get
            {
                return _readWithAckMode;
            }
            set
            {
                _readWithAckMode = value;
                if (!ConnectedMeter.IsSSR)
                {
                    NO_OF_PACKETS_BETWEEN_ACKS = _readWithAckMode ? 8 : 1;
                }
            }
        }

        /// <summary>
        /// Runs one command on the SC framed protocol. It maps the command to a payload, expected
        /// size, addressing and format bytes, sends it through ExecuteCommandExplicit, and fills
        /// cea. Config replies are also checked for the closing '$'. Exceptions are logged and
        /// rethrown after the realtime modem delay.
        /// </summary>
        private void ExecuteCommand_SC(CommandData cd, CommandCompletedEventArgs cea)
        {
            try
            {
                string command = cd.Command;
                string[] args = cd.Arguments;
                // On modem links, and on serial links treated as modem, writes may block for up to
                // 20 seconds; Connection must be an MCOM_SerialPort there.
                if (_connectedMeter.ConnType == "MODEM" || ((_connectedMeter.ConnType == "SERIAL") && (treatSerialAsModem)))
                {
                    (_connection as MCOM_SerialPort).SerialPort.WriteTimeout = (20000);
                }
                cea.Method = cd.Command;
                FlushAndSleepBeforeNewCommand();
                Logger.LogPackage("ENTER " + command);
                byte[] data = new byte[] { };
                int noOfExpectedBytes = -1;
                currentCommand = command;
                switch (command)
                {
                    case COMMAND_REALTIME:
                        // Fixed 212-byte (0xD4) realtime reply. Read_SC fails if the length in the
                        // reply header is different.
                        noOfExpectedBytes = 0xD4;
                        data = ExecuteCommandExplicit("J0", noOfExpectedBytes);
                        break;
                    case COMMAND_RESETENERGY:
                        // Resetting energy returns a 19-byte (0x13) reply on SC.
                        noOfExpectedBytes = 0x13;
                        data = ExecuteCommandExplicit("V210", noOfExpectedBytes);
                        break;
                    case COMMAND_SYNCHRONIZE:
                        noOfExpectedBytes = 0x0;
                        // Clock synchronisation goes to the motherboard AVR, not to the default
                        // DSP address.
                        ExecuteCommandExplicit("LG" + DateTime.Now.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture), noOfExpectedBytes,
                            0x33, SOURCE_DEST__MOTHERBOARD_AVR, ACK_OK, ACK_OK);
                        break;
                    case COMMAND_WRITE_CONFIG:
                        noOfExpectedBytes = 0x00;
                        // Configuration goes to the DSP with the multi-packet upload format, and
                        // only an ack is awaited.
                        ExecuteCommandExplicit("D0" + args[0], noOfExpectedBytes,
                            0x33, SOURCE_DEST__DSP, ACK_OK, SOURCE_DEST_FORMAT__UPLOADING_DATA_LONGER_THAN_ONE_PACKET);
                        break;
                    case COMMAND_READ_CONFIG:
                        data = ExecuteCommandExplicit("E0", noOfExpectedBytes);
                        break;
                    case COMMAND_ERASE_ALL_DATA:
                        noOfExpectedBytes = 0x00;
                        ExecuteCommandExplicit("G0", noOfExpectedBytes);
                        break;
                    case COMMAND_ERASE_EVENT_DATA:
                        noOfExpectedBytes = 0x00;
                        ExecuteCommandExplicit("KG2100-09-25;19:02:03;000", noOfExpectedBytes);
                        break;
                    case COMMAND_DOWNLOAD:
                        // Shares the PQ100 rule: at least 10 seconds per read while downloading,
                        // restored after the command.
                        READ_TIMEOUT = Math.Max(10000, READ_TIMEOUT);
                        Logger.LogPackage("Run command Download");
                        Download(cd);
                        break;
                    case COMMAND_GENERIC_DOWNLOAD:
                        READ_TIMEOUT = Math.Max(10000, READ_TIMEOUT);
                        GenericDownload(cd);
                        break;
                    case COMMAND_GETVERSION:
                        // Version reply is a fixed 40 (0x28) bytes on SC. It is not parsed into
                        // versionsPQ100 here.
                        noOfExpectedBytes = 0x28;
                        data = ExecuteCommandExplicit("l0", noOfExpectedBytes);
                        break;
                    case COMMAND_GET_VERSIONS_SC:
                        data = ExecuteCommandExplicit("l11", noOfExpectedBytes);
                        break;
                    case COMMAND_TOPAVR:
                        // Top-board commands turn off the drain to a multiple of eight frames for
                        // this command only; ExecuteCommand restores it.
                        multipleOfEight = false;
                        ExecuteCommandExplicit(cd.Arguments[0],
                            noOfExpectedBytes,
                            0x33,
                            SOURCE_DEST__TOPBOARD_AVR,                            
                            ACK_OK, SOURCE_DEST_FORMAT__AVR_COMMANDS);
                        break;                 
                    case COMMAND_TOPAVR_NODATA:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        ExecuteCommandExplicit(cd.Arguments[0],
                            noOfExpectedBytes,
                            0x33,
                            SOURCE_DEST__TOPBOARD_AVR,                            
                            ACK_OK, SOURCE_DEST_FORMAT__AVR_COMMANDS);                        
                        break;
                    case COMMAND_REBOOT:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        ExecuteCommandExplicit("B0", noOfExpectedBytes, 0x33, SOURCE_DEST__TOPBOARD_AVR, ACK_OK, SOURCE_DEST_FORMAT__AVR_COMMANDS);
                        break;
                    case COMMAND_REALTIME_WAVEFORM:
                        data = ExecuteCommandExplicit("<5" + CommandsUtil.GetChannelArgumentString(args), noOfExpectedBytes);
                        cea.Info = args;
                        break;
                    case COMMAND_REALTIME_FLICKER_HARMONICS:
                        data = ExecuteCommandExplicit("=4" + CommandsUtil.GetChannelArgumentString(args), noOfExpectedBytes);
                        cea.Info = args;
                        break;
                    case COMMAND_SET_SYSTEM_INFO:
                    case COMMAND_SET_SYSTEM_INFO_ADMIN:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        READ_TIMEOUT = 10000;
                        // System info goes to the top-board AVR as bytes built by CommandsUtil;
                        // the admin variant changes only how those bytes are built. Only an ack is
                        // awaited, with a 10-second read timeout.
                        ExecuteCommandExplicit(CommandsUtil.GetSystemInfoBytes(args, cd.Command == COMMAND_SET_SYSTEM_INFO_ADMIN), noOfExpectedBytes, 0x33, SOURCE_DEST__TOPBOARD_AVR,
                            ACK_OK, SOURCE_DEST_FORMAT__SYSTEM_INFO);
                        break;
                    case COMMAND_GET_SYSTEM_INFO:
                        multipleOfEight = false;
                        noOfExpectedBytes = -1;
                        READ_TIMEOUT = 10000;
                        // The payload is empty, so Write_SC sends only the 8-character length
                        // prefix. The reply length is whatever the reply header states.
                        data = ExecuteCommandExplicit(string.Empty, noOfExpectedBytes, 0x33, SOURCE_DEST__TOPBOARD_AVR,
                            ACK_OK, SOURCE_DEST_FORMAT__RETREIVE_SYSTEM_INFO);
                        break;
                    case COMMAND_UPGRADE__TOP_AVR:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        // Upgrade commands use the hack path: after writing, the code keeps
                        // reading until a 10-second read returns nothing, instead of parsing a
                        // reply.
                        ExecuteCommandExplicit(ASCIIEncoding.ASCII.GetBytes("m10"), noOfExpectedBytes, 0x33, SOURCE_DEST__DSP,
                            ACK_OK, 0x62, true);
                        break;
                    case COMMAND_UPGRADE__MOTHERBOARD:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        ExecuteCommandExplicit(ASCIIEncoding.ASCII.GetBytes("m11"), noOfExpectedBytes, 0x33, SOURCE_DEST__DSP,
                            ACK_OK, ACK_OK, true);
                        break;
                    case COMMAND_UPGRADE__DSP:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;                        
                        ExecuteCommandExplicit("q0", noOfExpectedBytes);
                        // Waits 20 seconds after the DSP upgrade is acknowledged before the
                        // command is reported finished.
                        Thread.Sleep(20000);
                        break;
                    case COMMAND_UPLOAD__AVR:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        // Upload payload is k0 followed by the caller's bytes, sent to the DSP
                        // with format 0x78 and acknowledged by a single ack package. The n0 and
                        // raw upload cases differ only in the prefix.
                        byte[] upCommand = new byte[cd.CommandBytes.Length + 2];
                        Array.Copy(ASCIIEncoding.ASCII.GetBytes("k0"), upCommand, 2 );
                        Array.Copy(cd.CommandBytes, 0, upCommand, 2, cd.CommandBytes.Length);
                        ExecuteCommandExplicit(upCommand, noOfExpectedBytes, 0x33,
                            SOURCE_DEST__DSP, ACK_OK, 0x78);
                        break;
                    case COMMAND_UPLOAD__DSP:
                        multipleOfEight = false;
                        noOfExpectedBytes = 0;
                        upCommand = new byte[cd.CommandBytes.Length + 2];
                        Array.Copy(ASCIIEncoding.ASCII.GetBytes("n0"), upCommand, 2);
                        Array.Copy(cd.CommandBytes, 0, upCommand, 2, cd.CommandBytes.Length);
                        ExecuteCommandExplicit(upCommand, noOfExpectedBytes, 0x33,
                            SOURCE_DEST__DSP, ACK_OK, 0x78);
                        break;
                    case COMMAND_UPLOAD_FILE:
                        noOfExpectedBytes = 0;
                        upCommand = new byte[cd.CommandBytes.Length];
                        Array.Copy(cd.CommandBytes, 0, upCommand, 0, cd.CommandBytes.Length);
                        ExecuteCommandExplicit(upCommand, noOfExpectedBytes, 0x33,
                            SOURCE_DEST__DSP, ACK_OK, 0x78);
                        break;
                    case COMMAND_GET_REAL_TIME_TEST_WAVEFORM:
                        int channelIndex = int.Parse(args[0]);
                        noOfExpectedBytes = 0x1A + 0x3800 * channelIndex + 0x1B - 1;
                        READ_TIMEOUT = 4000;
                        data = ExecuteCommandExplicit("?2D" + args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_USER_COMMAND:
                        noOfExpectedBytes = -1;
                        // User commands go to the DSP with default formats. The plain variant
                        // accepts any reply length, and NO_DATA expects an ack.
                        data = ExecuteCommandExplicit(args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_USER_COMMAND_NO_DATA:
                        noOfExpectedBytes = 0;
                        data = ExecuteCommandExplicit(args[0], noOfExpectedBytes);
                        break;
                    case COMMAND_USER_COMMAND_BINARY:
                        noOfExpectedBytes = -1;
                        data = ExecuteCommandExplicit(cd.CommandBytes, noOfExpectedBytes, 0x33,
                            SOURCE_DEST__DSP, ACK_OK, ACK_OK);
                        break;
                    default:
                        data = ExecuteCommandExplicit(command, noOfExpectedBytes);
                        break;
                }
                // Read_SC already rejects a header length that differs from a non-negative
                // expected size, so this check mostly catches replies that are shorter than that.
                if (data.Length < noOfExpectedBytes)
                {
                    cea.Message = string.Format("Expected {0} bytes of data, received {1}", noOfExpectedBytes, data.Length);
                }
                else
                {
                    cea.Success = true;
                    switch (command)
                    {
                        case COMMAND_READ_CONFIG:
                            // Trailing NULs are trimmed only for the '$' check; Attachment keeps
                            // the untrimmed bytes. On failure the message shows up to the last 10
                            // characters. For example, a 4-character reply shows all 4.
                            string configVersionString = ASCIIEncoding.ASCII.GetString(data);
                            string configString = null;

                            // Old configuration files may contain
                            // trailing 0x00 characters, which are not
                            // valid Operator configuration file format.
                            // Remove these from configString before validating.
                            configString = configVersionString.TrimEnd(new char[] {'\0'});

                            if (!configString.EndsWith("$"))
                            {
                                cea.Message = "Configuration data ended unexpectedly. Length: "
                                    + configString.Length
                                    + " Last bytes: "
                                    + configString.Substring(Math.Max(configString.Length - 10, 0), Math.Min(10, configString.Length));

                                cea.Success = false;
                            }
                            else
                            {
                                cea.Attachment = data;
                            }
                            break;
                        default:
                            cea.Attachment = data;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Waveform and flicker/harmonics polls get the same delay as realtime polls, so
                // the realtime loop does not retry at once on a struggling modem or GPRS link.
                if (cd.Command == CommandController.COMMAND_REALTIME || 
                    cd.Command == CommandController.COMMAND_REALTIME_FLICKER_HARMONICS ||
                    cd.Command == CommandController.COMMAND_REALTIME_WAVEFORM)
                {
                    if (ConnectedMeter.ConnType == "MODEM" || ConnectedMeter.ConnType=="GPRS")
                    {
                        // delay slightly, since we have experienced a glitch in modem
                        // communication / response time
                        Thread.Sleep(10000); 
                    }
                }
                Logger.LogPackage(e.ToString());
                throw;
            }
            finally
            {
                if (cd.Command == COMMAND_REALTIME)
                {
                    // Always releases the realtime batch gate, so RealTimeDataLoop can queue
                    // again.
                    realTimeAlreadyQueued = false;
                }
            }
        }

        /// <summary>
        /// Default SC addressing: source 0x33 to the DSP, with ACK_OK in both format bytes.
        /// </summary>
        private byte[] ExecuteCommandExplicit(string command, int noOfExpectedBytes)
        {
            try
            {
                return ExecuteCommandExplicit(command, noOfExpectedBytes, 0x33,
                    SOURCE_DEST__DSP, ACK_OK, ACK_OK);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the command text to ASCII and forwards with the given addressing.
        /// </summary>
        byte[] ExecuteCommandExplicit(string command, int noOfExpectedBytes, byte source, byte dest, byte sourceFormat, byte destFormat)
        {
            byte[] comAsByte = ASCIIEncoding.ASCII.GetBytes(command);
            try
            {
                return ExecuteCommandExplicit(comAsByte, noOfExpectedBytes, source, dest, sourceFormat, destFormat);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Forwards without the firmware-update read-skipping mode.
        /// </summary>
        byte[] ExecuteCommandExplicit(byte[] command, int noOfExpectedBytes, byte source, byte dest, byte sourceFormat, byte destFormat)
        {
            try
            {
                return ExecuteCommandExplicit(command, noOfExpectedBytes, source, dest, sourceFormat, destFormat, false);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes the framed command, then either reads a reply with ReadReply_SC or drains and
        /// ignores all incoming bytes. Any failure is rethrown with at most the first 20 command
        /// characters, NULs shown as spaces.
        /// </summary>
        byte[] ExecuteCommandExplicit(byte[] command, int noOfExpectedBytes, byte source, byte dest, byte sourceFormat, byte destFormat, bool skipReplyFirmwareUpdateHack)
        {
            byte[] data = new byte[] { };
            try
            {
                Write_SC(command, source, dest, sourceFormat, destFormat);

                //Special hack for firmware updates, since the top board does a reset on the first
                //received byte from motherboard without sending response. Instead just keep
                //reading and ignoring reply
                if (skipReplyFirmwareUpdateHack)
                {
                    byte[] dummyReply = new byte[1];
                    // Each pass reads for up to 10 seconds. The loop ends only when a read returns
                    // no bytes, so continuous output from a board keeps it going.
                    while (dummyReply.Length > 0)
                    {
                        dummyReply = Connection.ReadDataBytes(10000, 10000);
                        Logger.LogPackage(ASCIIEncoding.ASCII.GetString(dummyReply));
                        Thread.Sleep(300);
                    }
                }
                else
                {
                    data = ReadReply_SC(noOfExpectedBytes);
                }

            }
            catch (Exception ex)
            {
                string firstTwentyBytes = ASCIIEncoding.ASCII.GetString(command).Replace('\0', ' ');
                if (firstTwentyBytes.Length>20)
                {
                    firstTwentyBytes = firstTwentyBytes.Substring(0,20)+"...";
                }
                throw new CalrevelConnectionException("Command " + firstTwentyBytes + " failed", ex);
            }
            return data;
        }

        /// <summary>
        /// With 0 expected bytes it reads one ack package and requires ACK_OK. Otherwise Read_SC
        /// returns the data, where -1 accepts any length stated by the reply header.
        /// </summary>
        private byte[] ReadReply_SC(int noOfBytesExpected)
        {
            byte[] reply = new byte[] { };
            try
            {
                if (noOfBytesExpected != 0)
                {
                    reply = Read_SC(noOfBytesExpected);
                }
                else
                {
                    int ackCode = ReadAckCode();
                    if (ackCode != ACK_OK)
                    {
                        throw new Exception("Recevied error ack code " + ackCode.ToString("X2"));
                    }
                }
            }
            catch (Exception ex)
            {
                throw new CalrevelConnectionException("Reading reply failed", ex);
            }
            return reply;
        }



        /// <summary>
        /// Sends a payload as a sequence of SC frames. The payload is prefixed with its length as 8
        /// lowercase hex characters and cut into DATASIZE_WRITE-byte blocks. Every frame except the
        /// last must be answered by an ACK_OK ack package, or it is rewritten, up to
        /// NO_WRITE_RESENDS times. The last frame is not acked here; ReadReply_SC reads the reply.
        /// </summary>
        public void Write_SC(byte[] data, byte source, byte dest, byte sourceFormat, byte destFormat)
        {
            int package = 1;
            try
            {
                byte identifierInfo = 0x00;
                // Example: the 2-byte payload J0 becomes 00000002J0, 10 bytes, which fits in one
                // frame.
                byte[] dataLength = ASCIIEncoding.ASCII.GetBytes(data.LongLength.ToString("x8"));
                byte[] writeData = new byte[data.LongLength + 8];
                Array.Copy(dataLength, writeData, 8);
                Array.Copy(data, 0, writeData, 8, data.LongLength);
                long index = 0;

                OnUploadedPercent(new PercentEventArgs(0, ConnectedMeter.SerialNumber));

                // The loop ends after the frame whose info byte was built from P_INFO_LAST.
                while (CommandsUtil.GetType(identifierInfo) != P_INFO_LAST)
                {
                    byte[] restHeader = new Byte[6];

                    byte identifierNoPackages = index == 0 ? P_IDENTIFIER_NEW_COMMAND : P_IDENTIFIER_DATA;
                    identifierNoPackages = CommandsUtil.MakeIdentifierPacketInfo(identifierNoPackages, ReadWithAckMode, NO_OF_PACKETS_BETWEEN_ACKS);

                    byte infoLeftToRead = index == 0 ? P_INFO_FIRST : P_INFO_NOT_LAST;

                    // With the default 256-byte block, a 600-byte payload becomes 608 bytes. The
                    // frame at index 0 (608 left) is FIRST, the one at 256 (352 left) NOT_LAST,
                    // and the one at 512 (96 left) LAST.
                    long unwrittenLength = writeData.LongLength - index;
                    if (unwrittenLength <= DATASIZE_WRITE)
                    {
                        infoLeftToRead = P_INFO_LAST;
                    }

                    identifierInfo = CommandsUtil.MakeIdentifierPacketInfo(infoLeftToRead, true, 1);

                    restHeader[0] = identifierNoPackages;
                    restHeader[1] = identifierInfo;
                    restHeader[2] = source;
                    restHeader[3] = dest;
                    restHeader[4] = sourceFormat;
                    restHeader[5] = destFormat;

                    bool ok = false;
                    int noOfResends = 0;
                    // Any ack code other than ACK_OK sends the same frame again. Read errors from
                    // ReadAckCode propagate and end the whole write.
                    while (!ok)
                    {
                        if (noOfResends >= NO_WRITE_RESENDS)
                        {
                            throw new Exception("Write aborted after " + (noOfResends) + " resends");
                        }
                        noOfResends++;
                        WritePackage_SC(writeData, index, (int)Math.Min(unwrittenLength, DATASIZE_WRITE), restHeader);
                        PercentEventArgs pea = new PercentEventArgs();
                        pea.PercentDouble = (((double)index) / (double)(writeData.LongLength)) * 100;
                        pea.SerialNumber = ConnectedMeter.SerialNumber;
                        OnUploadedPercent(pea);
                        if (CommandsUtil.GetType(identifierInfo) != P_INFO_LAST)
                        {
                            int ackCode = ReadAckCode();
                            if (ackCode == ACK_OK)
                            {
                                ok = true;
                            }
                        }
                        else
                        {
                            ok = true;
                        }
                    }
                    package = package + 1;
                    // Moves one block forward. The last frame's short tail is handled by the
                    // Math.Min length in the write call.
                    index = index + DATASIZE_WRITE;
                }
            }
            catch (Exception ex)
            {
                throw new CalrevelConnectionException("SC: Write failed at package " + package, ex);
            }

        }

        /// <summary>
        /// Builds a fixed-size SC frame: serial number, the 6 header bytes, a full DATASIZE_WRITE
        /// data block zero-padded after noOfDataBytes, and a 16-bit checksum. The checksum lands in
        /// the final two bytes only if the serial number is exactly 10 ASCII characters.
        /// </summary>
        private void WritePackage_SC(byte[] totalData, long index, int noOfDataBytes, byte[] restHeader)
        {

            try
            {
                // Discards pending input first, so the ack read after this frame cannot pick up
                // older bytes.
                Connection.Flush();
                byte[] package = new byte[PACKAGESIZE_WRITE];
                int i = 0;
                AddBytes(ASCIIEncoding.ASCII.GetBytes(ConnectedMeter.SerialNumber), package, ref i);
                AddBytes(restHeader, package, ref i);
                byte[] data = new byte[DATASIZE_WRITE];
                Array.Copy(totalData, index, data, 0, noOfDataBytes);
                AddBytes(data, package, ref i);
                short checkSum = 0x00;
                // The checksum is the sum of every byte before the checksum field, kept to 16
                // bits, and written in machine byte order by BitConverter.
                for (int j = 0; j < PACKAGESIZE_WRITE - 2; j++)
                {
                    checkSum = (short)((int)checkSum + (int)(package[j]));
                }
                
                AddBytes(BitConverter.GetBytes(checkSum), package, ref i);
                Connection.WriteData(package);
                Logger.LogPackage(System.Environment.NewLine + string.Format(" >WRITE at data index {0}", index));
                Logger.LogBytesPackage(">> WRITE", package);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a 22-byte ack frame: the serial number, a fixed header addressed to the top-board
        /// AVR, and 6 data bytes with the code first and ACK_OK filling the rest. No checksum is
        /// appended.
        /// </summary>
        private void WriteAck(byte code)
        {
            try
            {
                byte[] package = new byte[22];
                int i = 0;
                AddBytes(ASCIIEncoding.ASCII.GetBytes(ConnectedMeter.SerialNumber), package, ref i);
                byte[] restHeader = new byte[] { 0x33, 0x37, 0x33, SOURCE_DEST__TOPBOARD_AVR, ACK_OK, ACK_OK };
                AddBytes(restHeader, package, ref i);

                //ack code in data portion
                byte[] ackPortion = new byte[] { code, ACK_OK, ACK_OK, ACK_OK, ACK_OK, ACK_OK };
                AddBytes(ackPortion, package, ref i);

                Logger.LogPackage("Writing ack...");
                Connection.WriteData(package);
                Logger.LogPackage(Environment.NewLine + "WROTE ACK " + ((char)code));
                Logger.LogBytesPackage(">> WRITE ACK", package);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads a complete SC reply and returns its data without the 8-character length prefix. In
        /// ack mode it delegates to ReadWithAck. Otherwise it reads the first frame, works out how
        /// many frames remain from the stated length, pulls them from the port in bulk, then
        /// unpacks them one by one from memory. Failures while downloading write the bytes gathered
        /// so far to the download file.
        /// </summary>
        public byte[] Read_SC(long noOfExpectedBytes)
        {
            Logger.LogPackage("Read_SC ReadWithAckMode " + ReadWithAckMode.ToString());
            if (ReadWithAckMode)
            {
                try
                {
                    return ReadWithAck(noOfExpectedBytes);
                }
                catch
                {
                    throw;
                }
            }
            else
            {
                int package = 1;
                byte[] totalReadBytes = new byte[] { };
                int prevReadTimeout = READ_TIMEOUT;
                try
                {
                    byte[] buffer = new byte[DATASIZE_READ];
                    byte[] header = new byte[8];

                    // The first frame holds the hex length prefix and up to DATASIZE_READ - 8 data
                    // bytes.
                    bool lastPackage = ReadPackage_SC(buffer, 0, DATASIZE_READ, false);
                    Array.Copy(buffer, header, 8);
                    long length = long.Parse(ASCIIEncoding.ASCII.GetString(header), System.Globalization.NumberStyles.HexNumber);
                    // -1 accepts any length. A non-negative expectation must match the header
                    // exactly.
                    if ((noOfExpectedBytes > -1) && (length != noOfExpectedBytes))
                    {
                        throw new Exception("Expected " + noOfExpectedBytes + " bytes, header says " + length);
                    }
                    totalReadBytes = new byte[length];

                    long readBytes = Math.Min(DATASIZE_READ - 8, length);

                    Array.Copy(buffer, 8, totalReadBytes, 0, readBytes);


                    // Remaining frames are ceil((length + 8) / DATASIZE_READ) - 1. For example,
                    // length 1000 with 256-byte blocks gives ceil(1008/256) - 1 = 3 frames, 822
                    // bytes in total.
                    int noOfPackagesToRead = (int)((Math.Ceiling((double)(length + header.Length) / (double)DATASIZE_READ)) - 1);

                    int grossNoOfByte = noOfPackagesToRead * PACKAGESIZE_READ;
                    byte[] packagesBuffer = new byte[grossNoOfByte];

                    int packagesRead = 0;
                    int maxNoOfPackagesAtTheTime = 10;
                    int noOfEmptyReads = 0;


                    // Requests up to 10 frames per read and counts only whole frames received. The
                    // loop gives up after two empty reads in a row, leaving the later parse to
                    // fail on the missing bytes.
                    while (packagesRead < noOfPackagesToRead && noOfEmptyReads<2)
                    {
                        int noOfPackagesToReadNow = Math.Min(noOfPackagesToRead - packagesRead, maxNoOfPackagesAtTheTime);

                        byte[] turn = Connection.ReadDataBytes(noOfPackagesToReadNow * PACKAGESIZE_READ, READ_TIMEOUT);
                        Array.Copy(turn, 0, packagesBuffer, packagesRead * PACKAGESIZE_READ, turn.Length);

                        packagesRead = packagesRead + (turn.Length / PACKAGESIZE_READ);
                        if (turn.Length==0)
                        {
                            noOfEmptyReads++;
                        }
                        else
                        {
                            noOfEmptyReads = 0;
                        }
                        if (downloading)
                        {
                            PercentEventArgs pea = new PercentEventArgs();
                            // The bulk receive fills 0 to 70 percent of the reported progress, and
                            // parsing the buffered frames fills the last 30.
                            pea.PercentDouble = ((double)packagesRead / (double)noOfPackagesToRead) * 70;
                            Logger.DebugLogPackage("on downloaded read sc 1 packages read " + packagesRead.ToString() 
                                + " noofpackagestoread " + noOfPackagesToRead.ToString() + " readthisturn " + noOfPackagesToReadNow.ToString() +
                                " PACKAGESIZE_READ " + PACKAGESIZE_READ.ToString() + " turn " + turn.Length.ToString() + " grossnobytes "
                                + grossNoOfByte.ToString());
                            Logger.LogBytesPackage("---> READ TURN", turn);
                            OnDownloadedPercent(pea);
                        }
                    }
                    // From here on, ReadPackage_SC reads frames from this buffer through
                    // ReadWithAppropriateOperation instead of the port.
                    readStream = new MemoryStream(packagesBuffer);
                    readStream.Seek(0, SeekOrigin.Begin);
                    
                    // Continuing the 1000-byte example, readBytes goes 248, 504, 760, 1000; the
                    // last frame copies only 240 of its 256 data bytes.
                    while (readBytes < length)
                    {
                        if (abortDataDownload)
                        {
                            // The flag is cleared so the next transfer starts clean. The 11-second
                            // wait happens before the abort exception is thrown.
                            abortDataDownload = false;
                            Thread.Sleep(11000);
                            throw new CalrevelConnectionException("Data transfer aborted by user");
                        }
                        package = package + 1;
                        int bytesToRead = (int)Math.Min(DATASIZE_READ, length - readBytes);
                        lastPackage = ReadPackage_SC(totalReadBytes, readBytes, bytesToRead, false);
                        readBytes = readBytes + bytesToRead;

                        if (downloading)
                        {
                            PercentEventArgs pea = new PercentEventArgs();
                            pea.PercentDouble = (((double)readBytes / (double)length) * 30) + 70;
                            OnDownloadedPercent(pea);
                        }

                        // An SSR reply may end early. The frame marked last ends unpacking even if
                        // fewer bytes than the header stated have been filled.
                        if (ConnectedMeter.IsSSR)
                        {
                            if (lastPackage)
                            {
                                break;
                            }
                        }
                    }

                    // Reads and discards frames up to the next multiple of eight, counting the
                    // first frame. For example, 4 frames in total leave (8 - 4) % 8 = 4 frames, 4
                    // × 274 bytes, to drain; 8 frames leave none.
                    if (multipleOfEight && !ConnectedMeter.IsSSR)
                    {
                        int packagesLeft = (8 - (package % 8)) % 8;
                        if (packagesLeft > 0)
                        {
                            Connection.ReadDataBytes(packagesLeft * PACKAGESIZE_READ, READ_TIMEOUT);
                        }
                    }
                    return totalReadBytes;
                    
                }
                catch (Exception ex)
                {
                    string errstr = "SC: Read failed at package " + package + ".";
                    try
                    {
                        if (downloading)
                        {
                            binWriter_SCdownload.Write(totalReadBytes);
                        }
                    }
                    catch { errstr += " - Tried to write existing data to file, but failed.";}
                    throw new CalrevelConnectionException(errstr, ex);
                }
                finally
                {
                    // Always restores the timeout and closes the buffer, so the next read goes to
                    // the port again.
                    READ_TIMEOUT = prevReadTimeout;
                    if (readStream != null)
                    {
                        readStream.Close();
                        readStream.Dispose();
                    }
                    readStream = null;
                }
            }
        }

        /// <summary>
        /// Ack-mode SC reply read. The first frame is read up to 5 times, with a resend request
        /// between attempts, to get the length. The rest is read in blocks of
        /// NO_OF_PACKETS_BETWEEN_ACKS frames, and each complete block is confirmed with OK. A
        /// failed block is retried up to 3 times, by resend request or by resending OK when its
        /// header never arrived. Loss of carrier is rethrown at once.
        /// </summary>
        private byte[] ReadWithAck(long noOfExpectedBytes)
        {
            byte[] data = null;
            long readBytes = 0;
            try
            {
                byte[] buffer = new byte[DATASIZE_READ];
                byte[] headerBuffer = new byte[8];
                Logger.LogPackage(Environment.NewLine + "---------" + Environment.NewLine + "READ WITH ACK:");

                int noOfAttemtps = 0;
                bool success = false;
                while (!success && noOfAttemtps < 5)
                {
                    try
                    {
                        // read first package again to find out length
                        ReadPackage_SC(buffer, 0, DATASIZE_READ, false);
                        success = true;
                    }
                    catch (Exception e)
                    {
                        if (e.Data[EXC_DATA_NO_CARRIER]!=null)
                        {
                            throw e;
                        }
                        Logger.LogPackage(string.Format("FAILED at first package, attempts {0}", noOfAttemtps) + Environment.NewLine + e.ToString());
                        if (noOfAttemtps >= 4)
                        {
                            throw new CalrevelConnectionException("Read with ack failed at first package after 5 attempts", e);
                        }
                        noOfAttemtps++;
                        WriteResend();
                    }
                }

                Array.Copy(buffer, headerBuffer, 8);
                long length = long.Parse(ASCIIEncoding.ASCII.GetString(headerBuffer), System.Globalization.NumberStyles.HexNumber);

                if ((noOfExpectedBytes > -1) && (length != noOfExpectedBytes))
                {
                    throw new Exception("Expected " + noOfExpectedBytes + " bytes, header says " + length);
                }
                data = new byte[length];
                
                // read in the data from first package
                readBytes = Math.Min(DATASIZE_READ - 8, length);
                Array.Copy(buffer, 8, data, 0, readBytes);
                
                // Blocks are ceil((length + 8) / (DATASIZE_READ × frames per ack)), and the first
                // block includes the first frame already read. For example, length 3000 with
                // 256-byte frames in groups of 8 gives ceil(3008/2048) = 2 blocks.
                int noOfBlocks = (int)Math.Ceiling((double)(length + headerBuffer.Length) / (double)(DATASIZE_READ * NO_OF_PACKETS_BETWEEN_ACKS));
                for (int currentBlock = 0; currentBlock < noOfBlocks; currentBlock++)
                {
                    if (abortDataDownload)
                    {
                        abortDataDownload = false;
                        Thread.Sleep(11000);
                        throw new CalrevelConnectionException("Data transfer aborted by user");
                    }
                    // Block 0 collects 7 new frames because its first frame is the one already
                    // read. In the 3000-byte example, block 0 adds 1792 bytes (248 + 1792 = 2040)
                    // and block 1 reads 8 frames but copies only the remaining 960.
                    int noOfPackages = (currentBlock == 0) ? NO_OF_PACKETS_BETWEEN_ACKS - 1 : NO_OF_PACKETS_BETWEEN_ACKS;
                    noOfAttemtps = 0;
                    success = false;

                    byte[] blockData = new byte[DATASIZE_READ * noOfPackages];
                    int noOfAttemtpsMax = 3;
                    while (!success && noOfAttemtps < noOfAttemtpsMax)
                    {
                        int finPackage = 0;
                        try
                        {
                            finPackage = 0;
                            for (; finPackage < NO_OF_PACKETS_BETWEEN_ACKS; finPackage++)
                            {
                                Logger.LogPackage("attempt " + noOfAttemtps + " fin. bl: " + currentBlock + " fin. p: " + finPackage);
                                if (currentBlock == 0)
                                {
                                    if (finPackage == 0)
                                    {
                                        // On a retry of block 0 the meter resends the whole group,
                                        // so its first frame is read again into a scratch buffer
                                        // and discarded.
                                        if (noOfAttemtps != 0)
                                        {
                                            ReadPackage_SC(new byte[DATASIZE_READ], 0, DATASIZE_READ, false);
                                        }
                                        // else do nothing, already read above
                                    }
                                    else
                                    {
                                        ReadPackage_SC(blockData, (finPackage - 1) * DATASIZE_READ, DATASIZE_READ, false);
                                    }
                                }
                                else
                                {
                                    ReadPackage_SC(blockData, finPackage * DATASIZE_READ, DATASIZE_READ, false);
                                }
                            }
                            success = true;
                            // OK is sent only after every frame in the block has passed its
                            // checksum, and it confirms the whole block.
                            WriteOK();
                            keepSendingOK = false;
                        }
                        catch (CalrevelConnectionException e)
                        {
                            if (e.Data[EXC_DATA_NO_CARRIER]!=null)
                            {
                                throw e;
                            }
                            Logger.LogPackage(string.Format("FAILED at blocks finished {0}/{1} attempts {2}", currentBlock, noOfBlocks, noOfAttemtps) + Environment.NewLine + e.ToString());
                            
                            if (noOfAttemtps >= (noOfAttemtpsMax -1))
                            {
                                throw new CalrevelConnectionException("Read with ack failed at blocks finished " + currentBlock + " after " + noOfAttemtps + " attempts", e);
                            }
                            // A missing header at the start of a block is taken to mean the
                            // previous OK did not arrive. OK is sent again on the first attempt,
                            // or while that condition persists, for up to two attempts; after that
                            // the read aborts.
                            if ((finPackage == 0) && (e.Data!=null) && (e.Data[EXC_DATA_NO_HEADER_RECEIVED]!=null) &&
                                ((bool)e.Data[EXC_DATA_NO_HEADER_RECEIVED]))
                            {
                                if ((noOfAttemtps == 0) || keepSendingOK)
                                {
                                    WriteOK();
                                    if (noOfAttemtps < 2)
                                    {
                                        keepSendingOK = true;
                                        noOfAttemtps++;                                        
                                        continue;
                                    }
                                    else
                                    {
                                        throw new CalrevelConnectionException("Read with ack aborted, no data received on ACK OK");
                                    }
                                }
                            }
                            
                            // Any other failure asks the meter to resend the current block.
                            WriteResend();
                            keepSendingOK = false;
                            noOfAttemtps++;
                        }

                    }
                    
                    // Copies only the bytes still missing, so padding in the last block never goes
                    // past the stated length.
                    long bytesToCopy = Math.Min(length - readBytes, blockData.Length);
                    Array.Copy(blockData, 0, data, readBytes, bytesToCopy);
                    readBytes = readBytes + bytesToCopy;
                    if (downloading)
                    {
                        PercentEventArgs pea = new PercentEventArgs();
                        pea.PercentDouble = ((double)currentBlock / (double)noOfBlocks) * 100;
                        Logger.DebugLogPackage("on downloaded readwithack");
                    }
                }
                return data;
            }
            catch
            {
                // On failure during a download, the bytes received so far (readBytes of them) are
                // written to the download file before rethrowing.
                if (downloading && data != null && data.Length > 0)
                {
                    try
                    {
                        byte[] availableData = new byte[readBytes];
                        Array.Copy(data, availableData, readBytes);
                        binWriter_SCdownload.Write(availableData);
                    }
                    catch
                    {
                    }

                }
                throw;
            }
        }

        /// <summary>
        /// Sends an ack frame with code 0x43.
        /// </summary>
        private void WriteAbort()
        {
            WriteAck(0x43);
        }

        /// <summary>
        /// Reads one SC frame: a 16-byte header, then an 8-byte ack body or a DATASIZE_READ + 2
        /// data body. It copies noOfDataBytes of the body into buffer at position when the frame
        /// type matches expectingAckCode, then checks the type, modem carrier loss and the 16-bit
        /// checksum. It returns true when the header's info byte marks the last frame.
        /// </summary>
        private bool ReadPackage_SC(byte[] buffer, long position, int noOfDataBytes, bool expectingAckCode)
        {
            byte[] header = new Byte[] { };
            byte[] packageBody = new byte[] { };
            try
            {
                header = ReadHeader();
                Logger.LogPackage(System.Environment.NewLine + " READ: HEADER");
                Logger.LogBytesPackage("<< READ HEADER", header);
                // A modem that has lost its line sends NO CARRIER text where a header should be.
                // The flag in Exception.Data lets retry loops stop instead of retrying.
                if (ConnectedMeter.ConnType == "MODEM" && (ASCIIEncoding.ASCII.GetString(header).Contains("NO CARRIER")))
                {
                    Exception carrierException = new Exception("NO CARRIER");
                    carrierException.Data.Add(EXC_DATA_NO_CARRIER, true);
                    throw carrierException;
                }
                if (header.Length != 16)
                {
                    throw new Exception("Failed to read header");
                }
                int index = 0;
                // The first 10 header bytes are the serial number. A mismatch is rejected unless
                // it equals the first serial seen, or serial checking is off.
                string serial = Parser.ParseStringWithNullTrunc(header, ref index, 10);
                if (firstHeaderSerial == null)
                {
                    firstHeaderSerial = serial;
                }
                if (checkSerialInSCHeader && !serial.Equals(ConnectedMeter.SerialNumber) 
                    && !serial.Equals(firstHeaderSerial))
                {
                    throw new Exception("Unexpected header - serial is " + serial);
                }
                byte identifier = Parser.ParseByte(header, ref index);
                byte infoLeft = Parser.ParseByte(header, ref index);
                byte source = Parser.ParseByte(header, ref index);
                byte dest = Parser.ParseByte(header, ref index);
                byte sourceFormat = Parser.ParseByte(header, ref index);
                byte destFormat = Parser.ParseByte(header, ref index);

                // Ack bodies are 6 data bytes plus the checksum. Data bodies are a full block plus
                // the checksum.
                bool isAckCode = (CommandsUtil.GetType(identifier) == P_IDENTIFIER_RESPONSE);
                int noOfDataBytesToRead = isAckCode ? 8 : DATASIZE_READ + 2;

                index = 0;
                packageBody = ReadWithAppropriateOperation(noOfDataBytesToRead, READ_TIMEOUT);
                Logger.LogPackage(" READ: PACKAGE");
                Logger.LogBytesPackage("<< READ PACKAGE", packageBody);
                if (packageBody.Length != noOfDataBytesToRead)
                {
                    throw new Exception("Only " + packageBody.Length + " + 16 header bytes read, package size should be " + (16 + noOfDataBytesToRead));
                }
                
                // The copy happens before the checksum and type checks. A frame that later fails
                // them may already have written into buffer, and the caller's retry overwrites it.
                if (isAckCode == expectingAckCode)
                {
                    Array.Copy(packageBody, index, buffer, position, noOfDataBytes);
                }
                index = index + noOfDataBytesToRead - 2;
                short receivedCheckSum = BitConverter.ToInt16(packageBody, index);
                short ourCheckSum = 0x00;
                // The checksum covers the 16 header bytes and every body byte before the checksum,
                // summed into 16 bits, and is compared with the value read in machine byte order.
                for (int i = 0; i < 16; i++)
                {
                    ourCheckSum = (short)((int)ourCheckSum + header[i]);

                }
                for (int i = 0; i < noOfDataBytesToRead - 2; i++)
                {
                    ourCheckSum = (short)((int)ourCheckSum + packageBody[i]);
                }

                if (isAckCode != expectingAckCode)
                {
                    throw new Exception(string.Format("Expecting {0}, received {1}", expectingAckCode ? "ack code" : "data", isAckCode ? "ack code" : "data"));
                }

                if (ConnectedMeter.ConnType == "MODEM" && (ASCIIEncoding.ASCII.GetString(packageBody).Contains("NO CARRIER")))
                {
                    Exception carrierException = new Exception("NO CARRIER");
                    carrierException.Data.Add(EXC_DATA_NO_CARRIER, true);
                    throw carrierException;
                }
                if (receivedCheckSum != ourCheckSum)
                {
                    throw new Exception("Checksum " + receivedCheckSum + " received, " + ourCheckSum + " computed");
                }
                return (CommandsUtil.GetType(infoLeft) == P_INFO_LAST);

            }
            catch (Exception ex)
            {
                // Wraps every failure with the frame position. It adds NO_HEADER_RECEIVED when no
                // header bytes were obtained and copies the inner exception's Data entries, so
                // NO_CARRIER reaches ReadWithAck.
                CalrevelConnectionException e =
                    new CalrevelConnectionException("Reading package failed at position " + position, ex);
                if (header.Length == 0)
                {
                    e.Data.Add(EXC_DATA_NO_HEADER_RECEIVED, true);
                    Logger.LogPackage("EXC_DATA_NO_HEADER_RECEIVED");
                }
                if (ex.Data!=null)
                {
                    foreach (object key in ex.Data.Keys)
                    {
                        e.Data.Add(key, ex.Data[key]);
                    }
                }
                throw e;
            }
        }

        /// <summary>
        /// Reads the 16-byte SC header. On a modem during an ack-mode download, it first skips
        /// input up to the next occurrence of the serial number, then rebuilds the header from the
        /// known serial and the 6 bytes that follow. A read that starts mid-frame can then still
        /// find the next header.
        /// </summary>
        private byte[] ReadHeader()
        {
            byte[] data = new Byte[] { };
            try
            {
                if ((ConnectedMeter.ConnType == "MODEM") && downloading && ReadWithAckMode)
                {
                    ((MCOM_SerialPort)Connection).SerialPort.ReadTimeout = READ_TIMEOUT;
                    ((MCOM_SerialPort)Connection).SerialPort.ReadTo(ConnectedMeter.SerialNumber);
                    byte[] remaining = ReadWithAppropriateOperation(6, READ_TIMEOUT);
                    data = new byte[16];
                    Array.Copy(ASCIIEncoding.ASCII.GetBytes(ConnectedMeter.SerialNumber), data, 10);
                    Array.Copy(remaining, 0, data, 10, 6);
                }
                else
                {
                    data = ReadWithAppropriateOperation(16, READ_TIMEOUT);
                }
            }
            catch
            {
                throw;
            }
            return data;
        }

        /// <summary>
        /// Asks the meter to resend by sending an ack frame with code 0x31.
        /// </summary>
        private void WriteResend()
        {
            try
            {
                WriteAck(0x31);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Confirms receipt by sending an ack frame with ACK_OK.
        /// </summary>
        private void WriteOK()
        {
            try
            {
                WriteAck(ACK_OK);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads one ack frame and returns the second of its 6 data bytes as the code; the log line
        /// shows the first byte.
        /// </summary>
        private int ReadAckCode()
        {
            int ackCode;
            try
            {
                byte[] package = new byte[6];
                ReadPackage_SC(package, 0, 6, true);
                //Handle weird bug where 168 extra bytes are sometimes appended to the ack code read.
                if (readAckOldWay)
                {
                    ReadWithAppropriateOperation(168, 50);
                }
                ackCode = package[1];
                Logger.LogPackage("Reading acknowledge code: " + package[0].ToString("X2"));
            }
            catch
            {
                throw;
            }
            return ackCode;
        }

    }
}
