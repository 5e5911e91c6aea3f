/*
 * Downloads a meter's stored data in safe mode over a serial, modem or TCP link and saves the raw
 * bytes to a file. Download sends one command chosen from the flags and time range. It then pulls
 * 132-byte packages through ReadWithResend, which calls ReadWithCheck and ReadOnePackage and
 * answers each package with an OK, resend or abort character. Each package's 128 data bytes pass
 * through StripGarbage, a staged trimmer for the early blocks, before they are appended to a
 * memory stream. All state lives in static fields that Download resets, and Connection and
 * ConnectedMeter must be set before Download runs. Progress goes out through the DownloadedPercent
 * event.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.IO;
using ZalraNo.Model;
using ZalraNo.Utils;
using System.Configuration;
using System.Globalization;
using System.IO.Ports;

namespace ZalraNo.Connection
{
    public static class SafeModeDataHandler
    {
        /// <summary>
        /// Index of the last accepted package. Starting at -1 makes the first expected index 0. It
        /// only advances after a package passes both the index check and the checksum, so a resent
        /// package is expected at the same index.
        /// </summary>
        private static int indexCounter = -1;
        private static IMCOM_PortWrapperInterface conn;
        private static MeterInfoModel connectedMeter;
        /// <summary>
        /// Read timeouts in milliseconds. Download may overwrite them, and because they are static,
        /// the new values stay in force for later downloads.
        /// </summary>
        private static int TIMEOUT_SERIAL = 3000;
        private static int TIMEOUT_TCP = 5000;
        private static int TIMEOUT_MODEM = 5000;
        /// <summary>
        /// Number of reads ReadWithResend tries before it sends abort and gives up.
        /// </summary>
        private static int MAX_ATTEMPTS = 20; // 20 attempts to start with
        /// <summary>
        /// Stage of StripGarbage. Stage 1 waits for a '$' byte, stages 2 and 4 drop the first byte
        /// of a block, stage 3 searches for the empty-block marker, and stage 5 or higher passes
        /// blocks through unchanged.
        /// </summary>
        private static int garbageStripFix = 1;
        /// <summary>
        /// Gives the first serial read of a download a 60000 ms timeout. It is cleared by that
        /// read, so resends of the first package already use the short timeout.
        /// </summary>
        private static bool firstPackage = true;
        /// <summary>
        /// Text of the previous block, kept for stage 3 so that a marker split across two blocks is
        /// still found. The initial run of 'x' can never match the marker.
        /// </summary>
        private static string latestBlockString = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
        /// <summary>
        /// The link every command, read and reply goes through. Its exact runtime type decides
        /// between the serial and TCP read paths.
        /// </summary>
        public static IMCOM_PortWrapperInterface Connection
        {
            get { return SafeModeDataHandler.conn; }
            set { SafeModeDataHandler.conn = value; }
        }

        /// <summary>
        /// Meter whose SerialNumber prefixes every command and whose ConnType selects the timeouts.
        /// </summary>
        public static MeterInfoModel ConnectedMeter
        {
            get { return SafeModeDataHandler.connectedMeter; }
            set { SafeModeDataHandler.connectedMeter = value; }
        }

        /// <summary>
        /// Download data from meter with start and end time
        /// </summary>
        public static void Download(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, DateTime from, DateTime to)
        {
            // Same download without the short-flicker request.
            Download(filePath, reqMedMinMax, reqHarmonics, reqFreq, interHarm, false, from, to);
        }
        public static void Download(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, bool shortFlicker, DateTime from, DateTime to)
        {
            // Resets the per-download state, so a previous run's first-package flag, package index
            // or strip stage does not carry over into this one.
            firstPackage = true;
            MemoryStream memStream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(memStream);
            int received = 0;
            int totalBytes = 0;
            indexCounter = -1;
            garbageStripFix = 1;
            NumberFormatInfo pi = new NumberFormatInfo();
            pi.PercentDecimalDigits = 0;
            pi.PercentSymbol = "";
            // The MODEM case raises only the serial timeout, and an AppSettings value read just
            // below still overrides it.
            if (ConnectedMeter.ConnType == "MODEM")
            {
                TIMEOUT_SERIAL = 5000; // average error code int transmit ~3,8 sec
            }
            // AppSettings can override default timeout values
            if (ConfigurationManager.AppSettings["SafeModeTimeoutSerial"] != null)
            {
                // A setting that does not parse as an integer is ignored and the current timeout
                // is kept; the same holds for the next two settings.
                try { TIMEOUT_SERIAL = int.Parse(ConfigurationManager.AppSettings["SafeModeTimeoutSerial"]); }
                catch { /* do nothing */ }
            }
            if (ConfigurationManager.AppSettings["SafeModeTimeoutModem"] != null)
            {
                try { TIMEOUT_MODEM = int.Parse(ConfigurationManager.AppSettings["SafeModeTimeoutModem"]); }
                catch { /* do nothing */ }
            }
            if (ConfigurationManager.AppSettings["SafeModeTimeoutTCP"] != null)
            {
                try { TIMEOUT_TCP = int.Parse(ConfigurationManager.AppSettings["SafeModeTimeoutTCP"]); }
                catch { /* do nothing */ }
            }
            try
            {
                // A start time before the fixed cutoff selects a Q command with no range;
                // otherwise an R_ command carries both times. shortFlicker takes priority over
                // interHarm, which takes priority over reqMedMinMax, and inside that branch
                // reqHarmonics and reqFreq pick one of four codes. Example: with only reqMedMinMax
                // and reqFreq set, the command is Q10, or R_0 with a valid range.
                if (from < new DateTime(2005, 1, 1))
                {
                    // empty/invalid dates, use Q command
                    if (shortFlicker)
                        conn.WriteData(connectedMeter.SerialNumber + "Q18");
                    else if (interHarm)
                        conn.WriteData(connectedMeter.SerialNumber + "Q15");
                    else
                    {
                        if (reqMedMinMax)
                        {
                            if (reqHarmonics)
                            {
                                if (reqFreq)
                                    conn.WriteData(connectedMeter.SerialNumber + "Q11");
                                else
                                    conn.WriteData(connectedMeter.SerialNumber + "Q14");
                            }
                            else
                            {
                                if (reqFreq)
                                    conn.WriteData(connectedMeter.SerialNumber + "Q10");
                                else
                                    conn.WriteData(connectedMeter.SerialNumber + "Q13");
                            }
                        }
                        else
                        {
                            conn.WriteData(connectedMeter.SerialNumber + "Q12");
                        }
                    }
                }
                else
                {
                    // format command string with date time
                    string timeFormatted = from.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture) + to.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture);
                    // timeFormatted is the two timestamps joined with no separator. Each timestamp
                    // is 23 characters, so 46 characters follow the command code.
                    if (shortFlicker)
                        conn.WriteData(connectedMeter.SerialNumber + "R_8" + timeFormatted);
                    else if (interHarm)
                        conn.WriteData(connectedMeter.SerialNumber + "R_5" + timeFormatted);
                    else if (reqMedMinMax)
                    {
                        if (reqHarmonics)
                        {
                            if (reqFreq)
                                conn.WriteData(connectedMeter.SerialNumber + "R_1" + timeFormatted);
                            else
                                conn.WriteData(connectedMeter.SerialNumber + "R_4" + timeFormatted);
                        }
                        else
                        {
                            if (reqFreq)
                                conn.WriteData(connectedMeter.SerialNumber + "R_0" + timeFormatted);
                            else
                                conn.WriteData(connectedMeter.SerialNumber + "R_3" + timeFormatted);
                        }
                    }
                    else
                    {
                        conn.WriteData(connectedMeter.SerialNumber + "R_2" + timeFormatted);
                    }
                }
                
                // The progress timer starts here, so the first progress event comes at least 500
                // ms after the command is sent.
                int timerReadCounter = Environment.TickCount;
                Thread.Sleep(100);
                byte[] data = ReadWithResend();
                
                Logger.LogBytes(data);
                // At stage 1 StripGarbage cuts the first block just after its first '$'. The
                // header layout is then: byte 0 must be '1', bytes 1 to 8 give the total length in
                // hex, and the payload starts at byte 11. Example: a block beginning "1000001F4"
                // gives a total of 0x1F4 = 500 bytes.
                data = StripGarbage(data);
                Logger.LogBytes(data);

                // Any failure inside this try, including a non-hex length, is rethrown wrapped as
                // CalrevelConnectionException after the finally block has run.
                if (data[0] != '1')
                    throw new Exception("No OK code received");
                if (data[1] == 'C') data[1] = (byte)'0'; // "C" = no data, can be cast to zero
                string totalBytesStr = ASCIIEncoding.ASCII.GetString(data, 1, 8);
                totalBytes = Int32.Parse(totalBytesStr, System.Globalization.NumberStyles.HexNumber);
                // received counts the payload carried in the first block after its 11-byte header.
                // If that already reaches totalBytes, Math.Min limits the write and the loop is
                // skipped.
                received = data.Length - 11;
                writer.Write(data, 11, Math.Min(totalBytes, data.Length - 11));
                while (received < totalBytes)
                {
                    byte[] block = ReadWithResend();
                    block = StripGarbage(block);
                    // last 127 bytes - just half empty last 128-byte package
                    if ((totalBytes - received) < 128)
                    {
                        Logger.LogPackage("Stripping end bytes");
                        // Blocks are at most 128 bytes, so when fewer remain the modulo equals the
                        // remainder. Example: with totalBytes 300 and received 256, the block is
                        // cut to 44 bytes.
                        Array.Resize<byte>(ref block, (totalBytes - received) % 128);
                    }                    
                    int now = Environment.TickCount;
                    // Progress is sent at most once per 500 ms and is computed before the current
                    // block is counted, so it never reports 100. Example: 2560 of 10240 bytes
                    // gives 25.0.
                    if ((now - timerReadCounter) > 500)
                    {
                        timerReadCounter = now;
                        double fraction = (double)received / (double)totalBytes;
                        OnDownloadedPercent(new PercentEventArgs() { PercentDouble = fraction * 100.0 });
                    }
                    writer.Write(block);
                    received += block.Length;
                    writer.Flush();
                }
            }
            catch (Exception e)
            {
                // Every failure above, including a bad header or an aborted read, reaches the
                // caller as this exception, after the finally block has run.
                throw new CalrevelConnectionException("Safe mode download failed", e);
            }
            finally
            {
                // save result to file even if the download failed
                try
                {
                    // Whatever was collected is written, even a partial download, and
                    // FileMode.Create replaces any existing file.
                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        byte[] load = memStream.ToArray();
                        fs.Write(load, 0, load.Length);
                    }
                }
                catch
                {
                    // A file write error propagates out of the finally block in place of the
                    // wrapped download error, and the drain and Close below are then skipped.
                    throw; // there was some problem during the file write
                }
                try
                {
                    // Drains two trailing bytes with a 2000 ms timeout; a failure here is ignored.
                    Connection.ReadDataBytes(2, 2000);  // Read the OK/NA & Data in buffer
                }
                catch { /* do nothing */ }
                // Closing the BinaryWriter also closes the memory stream under it.
                writer.Close(); // close memstream
            }
        }        
        /// <summary>
        /// Remove possible AVR header
        /// </summary>
        private static byte[] StripGarbage(byte[] data)
        {
            // Stage 1 keeps the bytes up to and including the first '$' and moves to stage 2. With
            // no '$', the block is returned whole and the stage stays 1, so the next block is
            // scanned again.
            if (garbageStripFix == 1)
            {
                int rIndex = 0;
                int headerEndIndex = -1;
                foreach (byte chr in data)
                {
                    if (chr.Equals((byte)'$'))
                    {
                        garbageStripFix++;
                        headerEndIndex = rIndex;
                        break;
                    }
                    rIndex++;
                }
                if (headerEndIndex != -1)
                {
                    byte[] dataUpToMarker = new byte[headerEndIndex + 1];
                    Array.Copy(data, dataUpToMarker, headerEndIndex + 1);
                    return dataUpToMarker;
                }
            }
            else
            {
                if (garbageStripFix == 2 || garbageStripFix == 4)
                {
                    // Stages 2 and 4 drop the first byte and keep the next 127, so the block must
                    // hold at least 128 bytes or Array.Copy throws. Leaving stage 2, the same 127
                    // bytes also go straight through the stage 3 marker search.
                    byte[] dataAfter = new byte[127];
                    Array.Copy(data, 1, dataAfter, 0, 127);
                    garbageStripFix++;
                    if (garbageStripFix == 3) dataAfter = StripGarbage(dataAfter);  // current block comes in two parts
                    return dataAfter;
                }
                else if (garbageStripFix == 3)
                {
                    // ASCIIEncoding maps each byte to exactly one character, so offsets in the
                    // string equal byte offsets in data.
                    string s = ASCIIEncoding.ASCII.GetString(data);
                    string joinedBlocks = latestBlockString + s;
                    string emptyBlockStringSearch = "0000\r\n0000\r\n00\r\n00000000\r\n+0.000E+00\r\n+0.000E+00\r\n+0.000E+00\r\n+0.000E+00\r\n";
                    if (joinedBlocks.Contains(emptyBlockStringSearch))
                    {
                        // The offset is changed from joinedBlocks back to this block by subtracting the
                        // previous block's length; the marker is 73 characters long.
                        int startIndex = joinedBlocks.IndexOf(emptyBlockStringSearch) + 73 - latestBlockString.Length;
                        // startIndex is the offset within this block of the marker's last
                        // character, which is 73 past the marker's start. Keeping startIndex + 1
                        // bytes therefore ends the block right after the marker.
                        byte[] dataAfter = new byte[startIndex + 1];
                        Array.Copy(data, dataAfter, startIndex + 1);
                        garbageStripFix++;
                        return dataAfter;
                    }
                    else
                    {
                        // With no match, this block becomes the previous one for the next search
                        // and the stage stays at 3.
                        latestBlockString = s;
                    }
                }
            }
            // Later stages, and any stage whose condition did not match, return the block
            // untouched.
            return data;
        }
        /// <summary>
        /// Calls ReadWithCheck up to MAX_ATTEMPTS times. It sends '0' after a good package and '1'
        /// after each failure, so the meter repeats the same package. After the last failure it
        /// sends '2' and throws. All errors leave this method wrapped with the last accepted
        /// package index.
        /// </summary>
        private static byte[] ReadWithResend()
        {
            try
            {
                int attempts = 0;
                bool success = false;
                byte[] data = new byte[0];
                while (attempts < MAX_ATTEMPTS && !success)
                {
                    try
                    {
                        data = ReadWithCheck();
                        success = true;
                        WriteOK();
                    }
                    catch
                    {
                        Thread.Sleep(1); // better no wait
                        // Only an exact MCOM_SerialPort is matched. Its pending input is discarded
                        // so that leftover bytes of the bad package are not read as the start of
                        // the resent one.
                        if (conn.GetType() == typeof(MCOM_SerialPort))
                        {
                            MCOM_SerialPort comPort = (MCOM_SerialPort)conn;
                            comPort.SerialPort.DiscardInBuffer();
                            comPort.SerialPort.BaseStream.Flush();
                        }
                        WriteResend();
                        attempts++;
                    }
                }
                if (!success)
                {
                    WriteAbort();
                    throw new Exception("Read aborted after " + attempts + " attempts");
                }
                return data;
            }
            catch (Exception e)
            {
                throw new CalrevelConnectionException("Safe mode read with resend failed, latest package index " + indexCounter, e); // pass up to download function
            }
        }
        /// <summary>
        /// Package layout: bytes 0 and 1 hold the big-endian index, bytes 2 to 129 the data, and
        /// bytes 130 and 131 the big-endian checksum over bytes 0 to 129. Example: leading bytes
        /// 0x01 0x02 give index 258.
        /// </summary>
        private static byte[] ReadWithCheck()
        {
            try
            {
                byte[] dataWithCheck = ReadOnePackage(132);
                if (dataWithCheck.Length < 132) throw new Exception("Only " + dataWithCheck.Length + " bytes read");
                int packageIndex = (dataWithCheck[0] << 8) + dataWithCheck[1];
                int checkSum = (dataWithCheck[130] << 8) + dataWithCheck[131];
                byte[] actualData = new byte[128];
                Array.Copy(dataWithCheck, 2, actualData, 0, 128);
                byte[] blockForSum = new byte[130];
                Array.Copy(dataWithCheck, 0, blockForSum, 0, 130);
                Logger.LogPackage("P index " + packageIndex);
                Logger.LogBytesPackage("SM_OLD_PACK>", dataWithCheck);                
                // The only gap allowed is the wrap from 65535 back to 0. Otherwise the index must
                // be exactly the previous one plus 1, so a duplicated or skipped package fails.
                if (indexCounter == 65535 && packageIndex == 0) { }
                else
                {
                    if (packageIndex != (indexCounter + 1)) throw new Exception("Unexpected package index: " + packageIndex + ", latest index: " + indexCounter);
                }
                if (!CheckSumOK(blockForSum, checkSum)) throw new Exception("Check sum not OK");
                indexCounter = packageIndex;
                return actualData;
            }
            catch (Exception e)
            {
                Logger.LogPackage("ReadWithCheck exception, last package index " + indexCounter + e.ToString());
                throw new CalrevelConnectionException("Read with check failed", e);
            }
        }
        /// <summary>
        /// Chooses the read path for one package of the given size.
        /// </summary>
        private static byte[] ReadOnePackage(int size)
        {
            // COM port read timeoutit erikseen
            if (Connection.GetType().Equals(typeof(MCOM_SerialPort)))
            {                
                // Only the exact setting "true" selects wrapper reads on a serial port. In that
                // case MODEM and ETHERNET meters use the modem timeout and all others use the
                // serial timeout.
                if (ConfigurationManager.AppSettings["SafeModeUseMCOMRead"] != null &&
                    ConfigurationManager.AppSettings["SafeModeUseMCOMRead"].Equals("true"))
                {
                    if (ConnectedMeter.ConnType == "MODEM" || ConnectedMeter.ConnType == "ETHERNET")
                    {
                        return Connection.ReadDataBytes(size, TIMEOUT_MODEM);
                    }
                    else
                    {
                        return Connection.ReadDataBytes(size, TIMEOUT_SERIAL);
                    }
                }
                else
                {
                    // aika harva saa timeout erroria muuten. silti tama ratkaisu ilmeisesti huomattavasti
                    // hitaampi jos bufferi on tayvnna monia paketteja
                    SerialPort port = ((MCOM_SerialPort)Connection).SerialPort;
                    return ReadOnePackageSerial(port, size);
                } 
            }
            else
            {
                // TCP
                return Connection.ReadDataBytes(size, TIMEOUT_TCP);
            }        
        }
        /// <summary>
        /// Reads one byte per call until size bytes have arrived. A read that exceeds ReadTimeout
        /// throws; the exception is logged and rethrown, and ReadWithResend counts it as a failed
        /// attempt.
        /// </summary>
        private static byte[] ReadOnePackageSerial(SerialPort port, int size)
        {
            int readSize = 0;
            if (firstPackage) port.ReadTimeout = 60000;
            else port.ReadTimeout = TIMEOUT_SERIAL;
            firstPackage = false;
            byte[] readBuffer = new byte[size];
            try
            {
                while (readSize < size)
                {
                    readSize += port.Read(readBuffer, readSize, 1);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e.ToString());
                throw;
            }
            return readBuffer;
        }       
        /// <summary>
        /// Replies are single characters: '0' accepts a package, '1' asks for a resend and '2'
        /// aborts. Any write error passes through unchanged.
        /// </summary>
        private static void WriteOK()
        {
            try
            {
                conn.WriteData("0");
                Logger.LogPackage("---OK");
            }
            catch { throw; }
        }
        /// <summary>
        /// Asks the meter to send the same package again.
        /// </summary>
        private static void WriteResend()
        {
            try
            {
                conn.WriteData("1");
                Logger.LogPackage("---Resend");
            }
            catch { throw; }
        }
        /// <summary>
        /// Sent after the last failed attempt, just before ReadWithResend throws.
        /// </summary>
        private static void WriteAbort()
        {
            try
            {
                conn.WriteData("2");
                Logger.LogPackage("---Abort");
            }
            catch { throw; }
        }
        /// <summary>
        /// A plain byte sum over the 130 bytes. Its maximum, 130 × 255 = 33150, fits in the 16-bit
        /// field, so no wrap is needed.
        /// </summary>
        private static bool CheckSumOK(byte[] block, int receivedCheckSum)
        {
            int calculated = 0;
            for (int i = 0; i < block.Length; i++)
            {
                calculated += (int)block[i];
            }
            if (calculated == receivedCheckSum) return true;
            return false;
        }
        /// <summary>
        /// Handlers receive the percentage in PercentDouble, in the range 0 to below 100.
        /// </summary>
        public delegate void PercentEventHandler(PercentEventArgs pe);
        public static event PercentEventHandler DownloadedPercent;
        /// <summary>
        /// Raises the event only when at least one handler is attached.
        /// </summary>
        private static void OnDownloadedPercent(PercentEventArgs pe)
        {
            if (DownloadedPercent != null)
            {
                DownloadedPercent(pe);
            }
        }
        /// <summary>
        /// Example outcomes: {5,0,0,0} and {1,2,0,0} give true, while {3,1,0,0} and {2,9,0,0} give
        /// false. Any array not of length 4 throws.
        /// </summary>
        public static bool SafeModeAvailable(int[] avrVersion)
        {
            if (avrVersion.Length != 4) throw new Exception("Version number array should consist of 4 integers");
            // 4.0.0.0 ok
            if (avrVersion[0] >= 4) return true;
            // 1.2.0.0 ok
            if (avrVersion[0] == 1 && avrVersion[1] >= 2) return true;
            // 3.2.0.0 ok
            if (avrVersion[0] == 3 && avrVersion[1] >= 2) return true;
            return false;
        }
    }
}
