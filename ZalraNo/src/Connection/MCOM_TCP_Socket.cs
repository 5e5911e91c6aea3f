/*
 * Implements the meter transport over a TCP client. Connect checks the meter's address, port and
 * serial number, honours a pending abort, then opens the socket and keeps its stream. Reads poll
 * the socket in short slices against a deadline and return the bytes received so far, and string
 * reads decode them as ASCII. Dispose releases the stream and the client and clears the fields;
 * Close and a failed Connect both go through it.
 */
using System;
using System.Net.Sockets;
using System.Text;
using ZalraNo.Model;
using ZalraNo.Utils;

namespace ZalraNo.Connection
{
    /// <summary>
    /// Meter connection over TCP to IpAddress:IpPort (TCP_SOCKET, ETHERNET, GPRS and USB). Reads
    /// behave as on the serial port: they wait until the bytes arrive or the wait time runs out,
    /// and then return what arrived.
    /// </summary>
    public class MCOM_TCP_Socket : MCOM_Default_Class, IMCOM_PortWrapperInterface
    {
        /// <summary>
        /// ASCII decoding turns any byte above 127 into a question mark.
        /// </summary>
        private ASCIIEncoding enc = new ASCIIEncoding();
        private TcpClient client = null;
        private NetworkStream stream = null;

        public COMEventArgs Connect(MeterInfoModel meterInfoModel)
        {
            COMEventArgs returnArgs = new COMEventArgs();
            if (string.IsNullOrEmpty(meterInfoModel.IpAddress) || string.IsNullOrEmpty(meterInfoModel.IpPort))
            {
                returnArgs.Success = false;
                returnArgs.Message = "No IP address or port given for meter.";
                return returnArgs;
            }
            if (meterInfoModel.SerialNumber == null || meterInfoModel.SerialNumber == string.Empty)
            {
                returnArgs.Success = false;
                returnArgs.Message = "No serial number given for meter.";
                return returnArgs;
            }
            // The abort flag is consumed here, so only one connect attempt is refused per request.
            if (m_AbortConnect)
            {
                m_AbortConnect = false;
                returnArgs.Success = false;
                returnArgs.Message = UNIT_STATUS_OPERATION_ABORTED;
                return returnArgs;
            }

            try
            {
                this.client = new TcpClient();
                // Disabling Nagle's algorithm sends short commands at once instead of holding them
                // back for more data.
                this.client.NoDelay = true;
                this.client.Connect(meterInfoModel.IpAddress, int.Parse(meterInfoModel.IpPort));
                this.stream = this.client.GetStream();
                this.connection = this.client;
                returnArgs.Success = true;
                returnArgs.Message = AppTextsCalrevel.CONNECTED + ": " + meterInfoModel.IpAddress + ":" + meterInfoModel.IpPort;
            }
            catch (Exception exp)
            {
                // Any failure, including a port that int.Parse rejects, leaves the fields cleared
                // rather than holding a half-open client.
                Dispose();
                returnArgs.Success = false;
                returnArgs.Exception = exp;
                returnArgs.Message = "Cannot connect to " + meterInfoModel.IpAddress + ":" + meterInfoModel.IpPort;
            }
            return returnArgs;
        }

        public override string ReadStringToStopCharacter(string endCharacter, int waitTime)
        {
            string msg = "";
            int startTime = Environment.TickCount;
            while (!msg.EndsWith(endCharacter))
            {
                // Each one-byte read gets only the time that is left: with a 500 ms wait and 200
                // ms already used, it waits at most 300 ms. TickCount differences stay correct
                // across its wraparound because int subtraction wraps.
                int left = waitTime - (Environment.TickCount - startTime);
                if (left <= 0)
                    break;
                msg += enc.GetString(ReadDataBytes(1, left));
            }
            return msg;
        }

        public override string ReadDataString(int waitTime, int noOfCharacters)
        {
            return enc.GetString(ReadDataBytes(noOfCharacters, waitTime));
        }

        public override byte[] ReadDataBytes(int nrOfBytes, int waitTime, out int bytesRead)
        {
            byte[] data = new byte[nrOfBytes];
            int runningCount = 0;
            try
            {
                int startTime = Environment.TickCount;
                while (runningCount < nrOfBytes)
                {
                    int left = waitTime - (Environment.TickCount - startTime);
                    // Poll takes microseconds and waits at most 100 ms per pass, so the deadline
                    // is checked often; a false result with time still left just loops again.
                    if (left <= 0 || !this.client.Client.Poll(Math.Min(left, 100) * 1000, SelectMode.SelectRead))
                    {
                        if (left <= 0)
                            break;
                        continue;
                    }
                    int read = this.stream.Read(data, runningCount, nrOfBytes - runningCount);
                    if (read == 0)
                        break; // the meter closed the connection
                    runningCount += read;
                }
            }
            catch (Exception ex)
            {
                // The wrapped exception records how many bytes had arrived before the failure.
                throw new CalrevelConnectionException(String.Format("Failed to read {0} bytes with wait time {1}, bytes read: {2}", nrOfBytes, waitTime, runningCount), ex);
            }
            // Only the received part is returned: asking for 10 bytes when 4 arrive before the
            // deadline gives a 4-byte array and bytesRead 4.
            byte[] respData = new byte[runningCount];
            Array.Copy(data, respData, runningCount);
            Logger.LogBytes(respData);
            bytesRead = runningCount;
            return respData;
        }

        public override byte[] ReadDataBytes(int nrOfBytes, int waitTime)
        {
            int temp;
            return ReadDataBytes(nrOfBytes, waitTime, out temp);
        }

        public override void WriteData(string data)
        {
            try
            {
                WriteData(enc.GetBytes(data));
            }
            catch (Exception exp)
            {
                // Errors from encoding or from the socket write are rethrown with the text that
                // was being sent.
                throw new CalrevelConnectionException("Writing data failed for string '" + data + "'", exp);
            }
        }

        public void WriteData(byte[] data)
        {
            this.stream.Write(data, 0, data.Length);
        }

        public bool Close(MeterInfoModel meterInfoModel)
        {
            Dispose();
            return true;
        }

        public void Flush()
        {
            this.stream.Flush();
        }

        /// <summary>
        /// Fields are set to null after release, so calling Dispose or Close again does nothing
        /// further.
        /// </summary>
        public void Dispose()
        {
            if (this.stream != null)
                this.stream.Dispose();
            if (this.client != null)
                this.client.Close();
            this.stream = null;
            this.client = null;
            this.connection = null;
        }
    }
}
