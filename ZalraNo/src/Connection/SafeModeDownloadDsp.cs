/*
 * Downloads a measurement file from the connected meter through a packet-by-packet request and
 * acknowledge exchange, and writes it to disk. Download sends one request and then calls
 * ReadWithResend for each packet. ReadWithResend retries ReadWithCheck, which reads a header
 * through ReadHeaderDiscardLeftovers and a fixed-size data block, then checks the packet index
 * sequence and a checksum. After a packet is accepted the class asks for the next one; after a
 * failed read it asks for a resend or for the next packet. Download resets the shared flags
 * aborted, noCarrierDetected and dataTransferStopped, together with indexCounter, at its start,
 * and both read loops end once any flag is set.
 */
using ZalraNo.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.IO;
using ZalraNo.Utils;

namespace ZalraNo.Connection
{
    public class SafeModeDownloadDsp
    {

        private IMCOM_PortWrapperInterface conn;
        private MeterInfoModel connectedMeter;
        /// <summary>
        /// Set through Aborted. Once it is true, StopDownload ends both the packet loop in Download
        /// and the retry loop in ReadWithResend, and Download reports ABORTED.
        /// </summary>
        private bool aborted;
        /// <summary>
        /// Set when bytes that were read or skipped contain the text NO CARRIER. Only Download
        /// clears it.
        /// </summary>
        private bool noCarrierDetected;
        /// <summary>
        /// Set by ReadWithResend after two header timeouts in a row, or from outside through
        /// DataTransferStopped.
        /// </summary>
        private bool dataTransferStopped;

        public enum ErrorCause
        {
            ABORTED,
            NO_CARRIER,
            DATA_TRANSFER_STOPPED
        }

        /// <summary>
        /// Appended to the request right after the data-mode digit.
        /// </summary>
        public const string ARG_PACKET_LENGTH_NA = "0";
        public delegate void PercentEventHandler(object sender, PercentEventArgs pe);

        /// <summary>
        /// Data bytes per packet: 2048 - 7 = 2041. Every data read asks for exactly this many
        /// bytes, including the read for the last packet.
        /// </summary>
        private int PacketDataSize {
            get { return PACKET_SIZE_FULL - HEADER_SIZE; }
        }
        public IMCOM_PortWrapperInterface Connection {
            get { return conn; }
            set { conn = value; }
        }
        public MeterInfoModel ConnectedMeter {
            get { return connectedMeter; }
            set { connectedMeter = value; }
        }

        /// <summary>
        /// Timeout passed to every ReadDataBytes call made while receiving.
        /// </summary>
        private int READ_TIMEOUT = 40000;
        private int WAIT_BEFORE_RESEND = 2000;
        private int MAX_ATTEMPTS = 10;
        private int PACKET_SIZE_FULL = 2048;
        /// <summary>
        /// A header is a '1' start byte followed by six more bytes. Of those six, bytes 0-1 hold
        /// the packet index and bytes 4-5 hold the checksum, both high byte first.
        /// </summary>
        private int HEADER_SIZE = 7;

        /// <summary>
        /// Index of the last accepted packet. It is -1 before the first packet, so the first packet
        /// must carry index 0.
        /// </summary>
        private int indexCounter = -1;
        private bool firstPackage = true;

        public SafeModeDownloadDsp(MeterInfoModel meter, IMCOM_PortWrapperInterface connection) {
            this.connectedMeter = meter;
            this.conn = connection;
        }

        public bool Aborted {
            get { return aborted; }
            set { aborted = value; }
        }

        public bool NoCarrierDetected {
            get { return noCarrierDetected; }
        }

        public bool DataTransferStopped {
            get { return dataTransferStopped; }
            set { dataTransferStopped = value; }
        }

        /// <summary>
        /// True once any of the three stop flags is set. Both read loops check it before each pass.
        /// </summary>
        private bool StopDownload {
            get {
                if (aborted || noCarrierDetected || dataTransferStopped)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Forwards to the full overload with hourValues set to false. Exceptions pass through
        /// unchanged.
        /// </summary>
        public void Download(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, bool shortFlicker, DateTime from, DateTime to) {
            try {
                Download(filePath, reqMedMinMax, reqHarmonics, reqFreq, interHarm, shortFlicker, false, from, to);
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Writes the whole measurement file to filePath, replacing any file already there. Throws
        /// CalrevelConnectionException. When abort, NO CARRIER or stalled transfer caused the
        /// failure, the exception's Data["ErrorCause"] tells which.
        /// </summary>
        public void Download(string filePath, bool reqMedMinMax, bool reqHarmonics, bool reqFreq, bool interHarm, bool shortFlickerEverything, bool hourValues, DateTime from, DateTime to) {
            // Drains any bytes still waiting on a serial port before the request is sent.
            Flush();

            // All stop flags are reset, so a NO CARRIER or stopped state left from an earlier
            // run does not end this download.
            aborted = false;
            noCarrierDetected = false;
            dataTransferStopped = false;
            firstPackage = true;

            long fileBytes = 0;
            int totalRead = 0;
            // Reset so that the first packet of this run must again carry index 0.
            indexCounter = -1;

            try {
                // The mode digit is chosen by priority: hourValues first, then
                // shortFlickerEverything, then interHarm, then the
                // reqMedMinMax/reqHarmonics/reqFreq combination, and otherwise 2. Example: if only
                // reqMedMinMax and reqFreq are true, the request starts "A`0".
                string request = "A`";
                if (hourValues) {
                    request += "9";
                } else if (shortFlickerEverything) {
                    request += "8";
                } else if (interHarm) {
                    request += "5";
                } else if (reqMedMinMax) {
                    if (reqHarmonics) {
                        if (reqFreq) {
                            request += "1";
                        } else {
                            request += "4";
                        }
                    } else {
                        if (reqFreq) {
                            request += "0";
                        } else {
                            request += "3";
                        }
                    }
                } else {
                    request += "2";
                }

                request += ARG_PACKET_LENGTH_NA;

                // Both ends of the range use yyyy-MM-dd;HH:mm:ss;fff with the invariant culture,
                // so digits and separators do not depend on the PC's locale. The two are joined
                // with no separator between them.
                string datetime = from.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture) + to.ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture);

                request += datetime;

                // The meter serial number is placed in front of every command written to the
                // connection.
                conn.WriteData(this.connectedMeter.SerialNumber + request);
                Logger.LogBytes(Encoding.ASCII.GetBytes(this.connectedMeter.SerialNumber + request));

                // Start of the current progress interval. Environment.TickCount counts
                // milliseconds.
                int startMillis = Environment.TickCount;

                byte[] firstPacket = ReadWithResend();
                Logger.LogBytes(firstPacket);
                // The first 8 bytes of the first packet hold the total file length as ASCII hex;
                // for example "00001388" means 5000 bytes. File data starts at offset 10.
                string fileSizeString = Encoding.ASCII.GetString(firstPacket, 0, 8);
                fileBytes = long.Parse(fileSizeString, NumberStyles.HexNumber);

                // The first packet therefore carries 2041 - 10 = 2031 file bytes. totalRead counts
                // the file bytes written so far.
                totalRead = PacketDataSize - 10;

                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                using (BinaryWriter binaryWriter = new BinaryWriter(fileStream)) {
                    // For a file shorter than 2031 bytes, only fileBytes bytes are written and the
                    // loop below does not run.
                    binaryWriter.Write(firstPacket, 10, (int)Math.Min(fileBytes, totalRead));

                    // Example with fileBytes 5000: after the first packet totalRead is 2031. The
                    // next packet is full, bringing it to 4072. For the last packet 928 bytes
                    // remain, so it is cut to 928 and totalRead reaches 5000.
                    while (!StopDownload && totalRead < fileBytes) {
                        WriteSendNext();

                        byte[] bytes = ReadWithResend();
                        // Only the final packet is shortened, which drops the bytes past the file
                        // length before they are written.
                        if (fileBytes - totalRead < PacketDataSize) {
                            Logger.LogPackage("Stripping end bytes");
                            Array.Resize(ref bytes, (int)((fileBytes - totalRead) % PacketDataSize));
                        }
                        int now = Environment.TickCount;
                        // Progress is reported at most about every 500 ms. It uses totalRead from
                        // before this packet is added, so 4072 of 5000 gives 81.44.
                        if (now - startMillis > 500) {
                            startMillis = now;
                            double percent = (double)totalRead / (double)fileBytes;
                            PercentEventArgs pa = new PercentEventArgs();
                            pa.PercentDouble = percent * 100.0;
                            OnDownloadedPercent(pa);
                        }

                        binaryWriter.Write(bytes);
                        totalRead += bytes.Length;
                        // Flushed after every packet so the data received so far is on disk even
                        // if a later read fails.
                        binaryWriter.Flush();
                    }

                    // Reached when a stop flag ended the loop early. The throw goes to the catch
                    // below, which adds the cause.
                    if (totalRead < fileBytes) {
                        throw new CalrevelConnectionException("Transfer interrupted");
                    }

                    // A failure to send the completion command is ignored, because the whole file
                    // has already been written.
                    try {
                        DownloadComplete();
                    } catch { }
                }
            } catch (Exception exc) {
                // When several flags are set, aborted wins over noCarrierDetected, which wins over
                // dataTransferStopped. The same order chooses Data["ErrorCause"].
                string message = "Download failed (Safe mode Dsp)";
                if (aborted)
                    message = "Download aborted by user (Safe mode Dsp)";
                else if (noCarrierDetected)
                    message = "Download interrupted - NO CARRIER (Safe mode Dsp)";
                else if (dataTransferStopped)
                    message = "Download interrupted - no data coming (Safe mode Dsp)";

                CalrevelConnectionException newCalrevelExc = new CalrevelConnectionException(message, exc);
                if (aborted)
                    newCalrevelExc.Data["ErrorCause"] = ErrorCause.ABORTED;
                else if (noCarrierDetected)
                    newCalrevelExc.Data["ErrorCause"] = ErrorCause.NO_CARRIER;
                else if (dataTransferStopped)
                    newCalrevelExc.Data["ErrorCause"] = ErrorCause.DATA_TRANSFER_STOPPED;

                throw newCalrevelExc;
            } finally {
                // Runs on both success and failure, draining whatever the meter is still sending.
                Flush();
            }
        }

        /// <summary>
        /// Tries up to MAX_ATTEMPTS reads. After each failure it either asks for the next packet or
        /// a resend. Any failure comes out as CalrevelConnectionException without the inner cause.
        /// </summary>
        private Byte[] ReadWithResend() {
            try {
                int attempts = 0;
                // Counts header timeouts in a row. Any other kind of failure resets it to zero.
                int headerTimeoutCount = 0;
                bool readOK = false;
                byte[] result = new byte[] { };
                while (!StopDownload && attempts < MAX_ATTEMPTS && !readOK) {
                    try {
                        result = ReadWithCheck();
                        readOK = true;
                    } catch (Exception exc) {
                        // Leftover input is drained before asking again, so the reply to the new
                        // request is not mixed with older bytes.
                        Thread.Sleep(1);
                        Flush();

                        if (ExcSaysHeaderTimeout(exc))
                            headerTimeoutCount++;
                        else
                            headerTimeoutCount = 0;

                        // A second consecutive header timeout marks the transfer as stopped. This
                        // ends this loop and leads Download to report DATA_TRANSFER_STOPPED.
                        if (headerTimeoutCount > 1)
                            dataTransferStopped = true;

                        // A repeat of the last accepted index means that packet is already stored,
                        // so the next packet is requested instead of a resend.
                        if (ExcSaysSamePacket(exc)) {
                            WriteSendNext();
                            Logger.LogPackage("SAME PACKAGE AS LAST: Send next!");
                        } else
                            WriteResend();
                        attempts++;
                    }
                }
                if (!readOK) {
                    // Reached after MAX_ATTEMPTS failures, or when a stop flag ended the loop.
                    throw new Exception("Read aborted after " + attempts + " attempts");
                }
                return result;
            } catch (Exception) {
                throw new CalrevelConnectionException("Safe mode read with resend failed");
            }
        }

        private Byte[] ReadWithCheck() {
            try {
                byte[] header = ReadHeaderDiscardLeftovers();
                byte[] data = ReadPacket(PacketDataSize);
                Logger.LogBytesPackage("READ PACKET DATA", data);
                // A short read counts as a failure. Its bytes are checked for the text NO CARRIER.
                if (data.Length < PacketDataSize) {
                    string dataString = Encoding.ASCII.GetString(data);
                    if (dataString.Contains("NO CARRIER"))
                        noCarrierDetected = true;
                    throw new Exception("Only " + data.Length + "data bytes read");
                }
                int packageIndex = (header[0] << 8) + header[1];
                int receivedCheckSum = (header[4] << 8) + header[5];
                // The sequence check is skipped only for the 16-bit wrap from 65535 to 0. In every
                // other case the index must be exactly one more than the last accepted index.
                if (indexCounter != 65535 || packageIndex != 0) {
                    if (packageIndex != indexCounter + 1) {
                        Exception exc = new Exception("Unexpected package index: " + packageIndex + ", latest index: " + indexCounter);
                        // Tagged so that ReadWithResend asks for the next packet rather than a
                        // resend.
                        if (packageIndex == indexCounter)
                            exc.Data.Add("samePacketAsLast", true);
                        throw exc;
                    }
                }
                if (!CheckSumOK(data, receivedCheckSum)) {
                    throw new Exception("Check sum not OK");
                }
                // indexCounter advances only after both the index check and the checksum check
                // pass.
                this.indexCounter = packageIndex;
                return data;
            } catch (Exception exc) {
                Logger.LogPackage("ReadWithCheck exception , last package index " + indexCounter + exc.ToString());
                throw new CalrevelConnectionException("Read with check failed", exc);
            }
        }

        /// <summary>
        /// Adds all data bytes as unsigned values and compares the low 16 bits of the sum with the
        /// header value; a sum of 70000 gives 70000 % 65536 = 4464. Header bytes are not part of
        /// the sum.
        /// </summary>
        private static bool CheckSumOK(byte[] block, int receivedCheckSum) {
            int sum = 0;
            for (int i = 0; i < block.Length; i++) {
                sum += block[i];
            }
            Logger.LogPackage("Received: " + receivedCheckSum + " calc: " + sum);
            if ((sum % 0x10000) == receivedCheckSum) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skips bytes one at a time until it finds a '1' start byte, then reads the six remaining
        /// header bytes. The start byte is not returned, so header[0] is the first byte after it.
        /// </summary>
        private Byte[] ReadHeaderDiscardLeftovers() {
            List<byte> discardedBytes = new List<byte>();
            try {
                bool headerStartFound = false;
                while (!headerStartFound) {
                    byte[] b = conn.ReadDataBytes(1, READ_TIMEOUT);
                    if (b[0] == '1') {
                        headerStartFound = true;
                    } else {
                        discardedBytes.Add(b[0]);
                    }
                }
                byte[] headerBuffer = ReadPacket(HEADER_SIZE - 1);
                Logger.LogBytesPackage("READ HEADER", headerBuffer);
                return headerBuffer;
            } catch (Exception exc) {
                Exception newExc = new Exception("Readin header failed", exc);
                // A failure before any byte was skipped is tagged as a header timeout.
                // ReadWithResend counts these.
                if (discardedBytes.Count == 0)
                    newExc.Data.Add("headerTimeout", true);
                throw newExc;
            } finally {
                // Runs on both success and failure, so skipped bytes are always logged and checked
                // for NO CARRIER.
                if (discardedBytes.Count > 0) {
                    byte[] discardedByteArray = discardedBytes.ToArray();
                    Logger.LogBytesPackage("DISCARDED " + discardedBytes.Count + " bytes!", discardedByteArray);
                    string discardedString = Encoding.ASCII.GetString(discardedByteArray);
                    if (discardedString.Contains("NO CARRIER"))
                        noCarrierDetected = true;
                }
            }
        }

        /// <summary>
        /// Any read exception is swallowed and an empty array is returned. Callers therefore detect
        /// failure by a length shorter than they requested.
        /// </summary>
        private Byte[] ReadPacket(int noOfBytes) {
            try {
                return this.Connection.ReadDataBytes(noOfBytes, READ_TIMEOUT);
            } catch { }
            return new byte[0];
        }

        private void WriteSendNext() {
            try {
                Thread.Sleep(20); //Wait a little between read and write

                Logger.LogPackage("-> SEND NEXT AT INDEX: " + indexCounter);
                string sendNext = this.ConnectedMeter.SerialNumber + "C200";
                conn.WriteData(sendNext);
                Logger.LogBytesPackage("WRITE SEND NEXT", Encoding.ASCII.GetBytes(sendNext));
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Waits WAIT_BEFORE_RESEND, then asks the meter to repeat the current packet.
        /// </summary>
        private void WriteResend() {
            try {
                Thread.Sleep(WAIT_BEFORE_RESEND);

                Logger.LogPackage("-> RESEND AT INDEX: " + indexCounter);
                string resend = this.ConnectedMeter.SerialNumber + "C210";
                conn.WriteData(resend);
                Logger.LogBytesPackage("WRITE RESEND", Encoding.ASCII.GetBytes(resend));
            } catch {
                throw;
            }
        }

        /// <summary>
        /// Tells the meter the transfer is finished. Download calls it only after every file byte
        /// has been written.
        /// </summary>
        private void DownloadComplete() {
            try {
                Logger.LogPackage("-> COMPLETE AT INDEX: " + indexCounter);
                string complete = this.ConnectedMeter.SerialNumber + "C220";
                conn.WriteData(complete);
                Logger.LogBytesPackage("WRITE COMPLETE", Encoding.ASCII.GetBytes(complete));
            } catch {
                throw;
            }
        }

        public event PercentEventHandler DownloadedPercent;

        private void OnDownloadedPercent(PercentEventArgs pe) {
            if (DownloadedPercent != null)
                DownloadedPercent(this, pe);
        }

        /// <summary>
        /// Searches the exception and its inner exceptions for the samePacketAsLast tag. The search
        /// is needed because ReadWithCheck wraps the tagged exception, which puts the tag one level
        /// down.
        /// </summary>
        private bool ExcSaysSamePacket(Exception exc) {
            if (exc.Data != null && exc.Data.Contains("samePacketAsLast"))
                return true;
            if (exc.InnerException != null)
                return ExcSaysSamePacket(exc.InnerException);
            return false;
        }

        /// <summary>
        /// Same search for the headerTimeout tag. ReadWithCheck's wrapping leaves that tag on an
        /// inner exception.
        /// </summary>
        private bool ExcSaysHeaderTimeout(Exception exc) {
            if (exc.Data != null && exc.Data.Contains("headerTimeout"))
                return true;
            if (exc.InnerException != null)
                return ExcSaysHeaderTimeout(exc.InnerException);
            return false;
        }

        /// <summary>
        /// Acts only when the connection is exactly MCOM_SerialPort, not a subclass. It reads up to
        /// 10000 bytes with a 2000 timeout to drain incoming data, then discards the driver's input
        /// buffer. Other connection types are left untouched.
        /// </summary>
        private void Flush() {
            if (this.conn.GetType() == typeof(MCOM_SerialPort)) {
                MCOM_SerialPort comPort = (MCOM_SerialPort)this.conn;
                comPort.ReadDataBytes(10000, 2000);
                comPort.SerialPort.DiscardInBuffer();
                comPort.SerialPort.BaseStream.Flush();
            }
        }

        public static bool SafeModeAvailable(int[] dspVersion, int[] avrVersion, string serial) {
            if (dspVersion.Length != 4 || avrVersion.Length != 4)
                throw new Exception("Each version number array should consist of 4 integers");

            if (!CommandsUtil.IsVersionHigherOrEqualTo(dspVersion, new int[] { 0, 4, 4, 2 }))
                return false;

            if (serial.StartsWith("050801") && serial[6].Equals('0')) {
                if (!CommandsUtil.IsVersionHigherOrEqualTo(avrVersion, new int[] { 1, 3, 0, 1 }))
                    return false;
            } else {
                if (!CommandsUtil.IsVersionHigherOrEqualTo(avrVersion, new int[] { 3, 3, 1, 48 }))
                    return false;
            }

            return true;
        }
    }
}
