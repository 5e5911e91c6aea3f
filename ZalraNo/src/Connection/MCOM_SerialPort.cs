/*
 * Opens and configures a serial link to a meter, optionally dialling it through a modem with AT
 * commands, and offers timed reads and writes over that link. Connect checks the meter model,
 * builds and opens the SerialPort, stores it in the base-class connection field and drains stale
 * input. For MODEM connections it then hangs up and dials, polling for CONNECT. Between these
 * steps it checks the base-class m_AbortConnect flag, and AbortConnect clears that flag and closes
 * the port. Close undoes the finalizer suppression done in Connect and then disposes the port.
 * Download reads byte by byte until a read fails, raising DownloadedPercent along the way.
 */
using System;
using System.Text;
using System.IO.Ports;
using ZalraNo.Model;
using ZalraNo.Utils;

namespace ZalraNo.Connection
{
    public class MCOM_SerialPort : MCOM_Default_Class, IMCOM_PortWrapperInterface, IDisposable
    {
        /// <summary>
        /// Used by ReadDataString to turn received bytes into text; any byte above 0x7F decodes as
        /// '?'.
        /// </summary>
        private ASCIIEncoding enc = new ASCIIEncoding();
		private SerialPort serialPort = null;
        /// <summary>
        /// Set only when Connect succeeds; Close and Dispose leave it in place.
        /// </summary>
        private MeterInfoModel connectedMeter = null;
        
        public SerialPort SerialPort
        {
            get
            {
                return this.serialPort;
            }
        }

        public MeterInfoModel ConnectedMeter { get { return connectedMeter; } }

        /// <summary>
        /// Reports failure through the returned COMEventArgs instead of throwing. ComPort, Speed
        /// and SerialNumber must be non-empty. Speed is parsed before the try block, so a
        /// non-numeric speed throws FormatException to the caller.
        /// </summary>
        public COMEventArgs Connect(MeterInfoModel meterInfoModel)
        {
            COMEventArgs returnArgs = new COMEventArgs();
            if (meterInfoModel.ComPort == null || meterInfoModel.ComPort == string.Empty)
            {
                returnArgs.Success = false;
                returnArgs.Message = "No COM port given for meter.";
                return returnArgs;
            }
			if (meterInfoModel.Speed == null || meterInfoModel.Speed == string.Empty)
			{
				returnArgs.Success = false;
				returnArgs.Message = "No speed given for meter.";
				return returnArgs;
			}
            if (meterInfoModel.SerialNumber == null || meterInfoModel.SerialNumber == string.Empty)
            {
                returnArgs.Success = false;
                returnArgs.Message = "No serial number given for meter.";
                return returnArgs;
            }
            

			// ComPort holds only the number, so "3" becomes "COM3".
			string comPort = "COM" + meterInfoModel.ComPort;
			int baudRate = int.Parse(meterInfoModel.Speed);
			int dataBits = 8;

            try
            {

                this.serialPort = new SerialPort();
                this.serialPort.BaudRate = baudRate;
                this.serialPort.DataBits = dataBits;
                this.serialPort.Parity = Parity.None;
                this.serialPort.PortName = comPort;
                this.serialPort.StopBits = StopBits.One;
                // These 3000 ms timeouts apply only until a read method sets ReadTimeout to its
                // own wait time.
                this.serialPort.ReadTimeout = 3000;
                this.serialPort.WriteTimeout = 3000;
                this.serialPort.RtsEnable = true;
                this.serialPort.DtrEnable = true;
				// RTS/CTS hardware handshake is enabled only for the SC protocol.
				if (meterInfoModel.Protocol == MeterInfoModel.ProtocolType.SC) {
					this.serialPort.Handshake = Handshake.RequestToSend;
				}
				
                if (this.serialPort == null)
                {
                    returnArgs.Message = "Failed to create serial object";
                    return returnArgs;
                }

                

                try
                {
                    if (this.serialPort.IsOpen)
                    {
                        returnArgs.Success = true;
						returnArgs.Message = AppTextsCalrevel.CONNECTED + ": " + this.serialPort.PortName;
                    }
                    else
                    {
                        this.serialPort.Open();
                        returnArgs.Success = true;
						returnArgs.Message = AppTextsCalrevel.CONNECTED + ": " + this.serialPort.PortName;
					}

                    try
                    {
                        // Keeps the garbage collector from finalizing the port's underlying stream
                        // on its own. Close calls ReRegisterForFinalize before closing to reverse
                        // this. Failures here are ignored.
                        System.GC.SuppressFinalize(this.serialPort.BaseStream);
                    }
                    catch 
                    {
                    }
                    
                    this.connection = this.serialPort;
                }
                catch (Exception oException)
                {
                    returnArgs.Exception = oException;
                    returnArgs.Message = "Cannot open COM port " + this.serialPort.PortName + ". Is it already open?";
                    
                    return returnArgs;
                }

                // An abort requested while the port was opening closes the port and returns an
                // aborted result.
                if (m_AbortConnect)
                {
                    return AbortConnect(returnArgs, meterInfoModel);
                }

				try
				{
					// Discards bytes already waiting in the input buffer, so that later reads
					// start with fresh data.
					serialPort.ReadExisting();
				}
				catch
				{
				}
                

                if (meterInfoModel.ConnType == "MODEM" && returnArgs.Success == true)
                {
                    bool bConnect = false;
                    // HangUpModem returns false when the modem gives no OK to ATH, which usually
                    // means it is not talking at this baud rate.
                    if (this.HangUpModem() == false)
                    {
                        bConnect = false;
                        returnArgs.Message = "Modem not answering. Is baud rate setting correct?";
                    }
					else
					{
						if (m_AbortConnect)
						{
							return AbortConnect(returnArgs, meterInfoModel);
						}

						// ATDT tone-dials the meter's phone number, and the carriage return ends
						// the command.
						this.WriteData("ATDT" + meterInfoModel.PhoneNumber + "\r");
                        string modemAnswer = "";
						int noOfAttempts = 0;
                        // At most 20 polls, each waiting up to 3000 ms for 100 characters and then
                        // pausing 500 ms. Dialling can therefore take about 20 × 3.5 s = 70 s
                        // before it gives up.
                        while (bConnect == false && noOfAttempts < 20)
                        {
							if (m_AbortConnect)
							{
								return AbortConnect(returnArgs, meterInfoModel);
							}

							noOfAttempts++;
                            modemAnswer = this.ReadDataString(3000, 100);
                            modemAnswer = modemAnswer.ToUpper();
                            // Seeing CONNECT ends the loop after a 5 s pause. NO CARRIER, BUSY or
                            // NO ANSWER break out at once and leave their text in the message.
                            bConnect = (modemAnswer.IndexOf("CONNECT") != -1);
                            if (modemAnswer.Contains("NO CARRIER") == true)
                            {
								returnArgs.Message = AppTextsCalrevel.MODEM_MESSAGE + ": NO CARRIER";
                                break;
                            }
                            if (modemAnswer.Contains("BUSY") == true)
                            {
								returnArgs.Message = AppTextsCalrevel.MODEM_MESSAGE + ": BUSY";
                                break;
                            }
                            if (modemAnswer.Contains("NO ANSWER") == true)
                            {
								returnArgs.Message = AppTextsCalrevel.MODEM_MESSAGE + ": NO ANSWER";
                                break;
                            }

                            if (bConnect == false)
                            {
                                System.Threading.Thread.Sleep(500);
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(5000);
                            }
                        }
						
                    }

                    // For modem links, success depends only on whether CONNECT was seen.
                    returnArgs.Success = bConnect;
                }

                
                
                if (returnArgs.Success == true)
                {
                    this.connectedMeter = meterInfoModel;
                }
                
                // The port is closed and nulled on failure, so a later Close returns true at once
                // and a new Connect builds a fresh port.
                if (returnArgs.Success == false)
                {
                    try
                    {
                        this.serialPort.Close();
                        this.serialPort = null;
                        
                    }
                    catch 
                    {
                       
                    }
                }
             
            }
            catch (Exception exp)
            {
                returnArgs.Message = exp.Message;
                returnArgs.Exception = exp;
                returnArgs.Success = false;
                try
                {
                    if (this.serialPort != null)
                    {
                        this.serialPort.Close();
                        this.serialPort = null;
                    }
                }
                catch
                {
                }
            }

            return returnArgs;
        }

        /// <summary>
        /// Clears the abort flag so that the next Connect is not aborted immediately. Close also
        /// hangs up a modem and disposes the port, and any error from it is ignored.
        /// </summary>
        private COMEventArgs AbortConnect(COMEventArgs returnArgs, MeterInfoModel mim)
        {
            this.m_AbortConnect = false;
            returnArgs.Message = UNIT_STATUS_OPERATION_ABORTED;
            returnArgs.Success = false;
            try
            {
                Close(mim);
            }
            catch { }

            return returnArgs;
        }

        /// <summary>
        /// Polls ReadExisting every 100 ms and counts elapsed time in 100 ms steps rather than by
        /// the clock. With waitTime 300, the counter reaches 300 on the fourth pass, which marks
        /// time as expired, so the loop reads four times. Returns an empty string if the port is
        /// not open. The text may come back without the stop string.
        /// </summary>
        public override string ReadStringToStopCharacter(string endCharacter, int waitTime)
        {
            string msg = "";
            int actualTryTimeInMilliSeconds = 0;

            bool bTimeExpired = false;
            try
            {
                if (this.serialPort.IsOpen == true)
                {
                    while (!msg.EndsWith(endCharacter.ToString()) && bTimeExpired == false)
                    {
                        msg = msg + this.serialPort.ReadExisting();

                        if (actualTryTimeInMilliSeconds >= waitTime)
                        {
                            bTimeExpired = true;
                        }

                        actualTryTimeInMilliSeconds = actualTryTimeInMilliSeconds + 100;
                        System.Threading.Thread.Sleep(100);  
                    }
                }
            }
            catch
            {
                throw;
            }

            
            return msg;
        }

        /// <summary>
        /// The arguments reach ReadDataBytes in swapped order. Fewer characters come back if
        /// waitTime passes first.
        /// </summary>
        public override string ReadDataString(int waitTime, int noOfCharacters)
        {
            try
            {
                byte[] byteData = ReadDataBytes(noOfCharacters, waitTime);
                
                return enc.GetString(byteData);
            }
            catch
            {
                throw;
            }
        }

		/// <summary>
		/// Keeps reading until nrOfBytes arrive or waitTime ms pass on TickCount. The int
		/// subtraction still gives the elapsed time when TickCount wraps. A TimeoutException from a
		/// single Read is skipped and the loop retries; any other error is wrapped in
		/// CalrevelConnectionException.
		/// </summary>
		public override byte[] ReadDataBytes(int nrOfBytes, int waitTime, out int bytesRead)
		{
			byte[] data = new byte[nrOfBytes];

            bytesRead = 0;
			int runningCount = 0;
			try
			{
				int startTime = System.Environment.TickCount;
				
				// A single Read blocks for at most waitTime, so one Read that starts near the
				// deadline can run past it.
				serialPort.ReadTimeout = waitTime;

                Logger.Log("-----------");
                int read = 0;
                while (runningCount < nrOfBytes && System.Environment.TickCount - startTime < waitTime)
				{
					read = 0;
					try
					{
						read = serialPort.Read(data, runningCount, (nrOfBytes - runningCount));

                        Logger.Log("Read " + read.ToString() + " bytes");
						System.Threading.Thread.Sleep(1);
						runningCount += read;
					}
					catch (Exception ex)
					{
                        Logger.Log("ReadDataBytes exception: " + ex.ToString());
                        Logger.LogBytes(data);

						if (!ex.GetType().Equals(typeof(TimeoutException)))
							throw ex;
					}
					
				}

				// Trims the result to the bytes actually received: asking for 100 bytes when only
				// 40 arrive gives a 40-byte array.
				byte[] respData = new byte[runningCount];
				Array.Copy(data, respData, runningCount);
                
                Logger.LogBytes(respData);
                Logger.Log("bytes read: " + runningCount.ToString());

				bytesRead = runningCount;
				return respData;
			}
			catch (Exception ex)
			{
				throw new CalrevelConnectionException(String.Format("Failed to read {0} bytes with wait time {1}, bytes read: {2}", nrOfBytes, waitTime, runningCount), ex);
			}
		}

        /// <summary>
        /// Each ReadByte may wait up to waitTime, so the total can reach nrOfBytes × waitTime. Any
        /// timeout throws CalrevelConnectionException carrying the partial count, and the bytes
        /// read so far are lost.
        /// </summary>
        public byte[] ReadSimple(int nrOfBytes, int waitTime)
        {
            byte[] data = new byte[nrOfBytes];

            int runningCount = 0;
            serialPort.ReadTimeout = waitTime;
            try
            {
                for (int x = 0; x < nrOfBytes; x++)
                {
                    data[x] = (byte)serialPort.ReadByte();
                    runningCount++;
                }
            }
            catch(Exception ex)
            {
                throw new CalrevelConnectionException(String.Format("Failed to read {0} bytes with wait time {1}, bytes read: {2}", nrOfBytes, waitTime, runningCount), ex);
            }
            return data;
        }

		/// <summary>
		/// The returned array's length already equals the byte count, so the count is dropped.
		/// </summary>
		public override byte[] ReadDataBytes(int nrOfBytes, int waitTime)
		{
			try
			{
				int temp = 0;
				byte[] respData = ReadDataBytes(nrOfBytes, waitTime, out temp);

				return respData;
			}
			catch
			{
				throw;
			}
		}

        /// <summary>
        /// Makes a single Read, which returns whatever bytes are available up to nrOfBytes. A
        /// timeout or other error gives an empty array.
        /// </summary>
        public byte[] ReadOldDownload(int nrOfBytes, int waitTime)
        {
            try
            {
                int bytes = -1;
                serialPort.ReadTimeout = waitTime;
                byte[] buffer = new byte[nrOfBytes];
                bytes = BufferReadAvoidTimeOut(serialPort, buffer, 0, nrOfBytes);
                byte[] respData = new byte[bytes];
                Array.Copy(buffer, respData, bytes);
                return respData;
            }
            catch (Exception)
            {
            }
            return new byte[0];
        }

        /// <summary>
        /// Returns 0 instead of throwing when the read fails.
        /// </summary>
        private int BufferReadAvoidTimeOut(SerialPort sp, byte[] buffer, int offset, int count)
        {
            int readCount = 0;
            try
            {
                readCount = sp.Read(buffer, offset, count);
            }
            catch
            { }
            return readCount;
        }


        /// <summary>
        /// Errors are wrapped with the text that failed to send.
        /// </summary>
        public override void WriteData(string data)
        {
            try
            {
                this.serialPort.Write(data);
            }
            catch (Exception exp)
            {
                throw new CalrevelConnectionException("Writing data failed for string '"+data+"'", exp);
            }
        }

        /// <summary>
        /// Unlike the string overload, errors pass through unwrapped.
        /// </summary>
        public void WriteData(byte[] data)
        {
            try
            {
                serialPort.Write(data, 0, data.Length);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Follows the Hayes escape pattern: silence, then "+++", then silence, then ATH. A reply
        /// containing OK means the hang-up succeeded. The reply to "+++" is read only to clear it.
        /// Returns false when there is no port.
        /// </summary>
        public bool HangUpModem()
        {
            if (this.serialPort == null)
            {
                return false;
            }

            System.Threading.Thread.Sleep(4000);

            bool bHangUp;

            try
            {
                this.WriteData("+++");
                string reply = this.ReadDataString(3000, 100);
                System.Threading.Thread.Sleep(3000);
                this.WriteData("ATH\r\n");

                reply = this.ReadDataString(3000, 100);
                bHangUp = (reply.IndexOf("OK") != -1);
            }
            catch (Exception)
            {
                throw;
            }

            return bHangUp;
        }

        /// <summary>
        /// Returns true when there is no port. Otherwise it hangs up a modem, closes and disposes
        /// the port. On any error it disposes the port and rethrows.
        /// </summary>
        public bool Close(MeterInfoModel meterInfoModel)
        {
            if (this.serialPort == null)
            {
                return true;
            }

            try
            {
                if (this.serialPort.IsOpen == true && this.serialPort.BaseStream != null)
                {
                    if (meterInfoModel.ConnType == "MODEM")
                    {
                        this.HangUpModem();
                    }
                    try
                    {
                        try
                        {
                            System.GC.ReRegisterForFinalize(this.serialPort.BaseStream);
                        }
                        catch
                        {
                        }
                        this.serialPort.Close();
                    }
                    catch (Exception exp)
                    {
                        throw new CalrevelConnectionException("Failed to close connection", exp);
                    }
                }
            }
            catch (Exception)
            {
                Dispose();
				throw;
            }

            this.Dispose();
        
            return true;
        }

        /// <summary>
        /// Throws if no port has been created.
        /// </summary>
        public void Flush()
        {
            this.serialPort.BaseStream.Flush();
        }

		/// <summary>
		/// Replaces the port without closing or opening either the old or the new one.
		/// </summary>
		public void SetSerialPort(SerialPort port)
		{
			this.serialPort = port;
		}

        #region IMCOM_PortWrapperInterface Members


        /// <summary>
        /// Disposes the port but keeps the field pointing at it.
        /// </summary>
        public void Dispose()
        {
            if (this.serialPort != null)
            {
                try
                {
                    this.serialPort.Dispose();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }


        #endregion


        #region Implementation of download that reports percent

        public event PercentEventHandler DownloadedPercent;

        private void OnDownloadedPercent(PercentEventArgs pe)
        {
            if (DownloadedPercent != null)
                DownloadedPercent(this, pe);
        }

        /// <summary>
        /// Reads one byte at a time until ReadByte throws, usually on timeout, and the empty catch
        /// ends the loop. The loop also ends once the buffer is full, because the store past its
        /// end throws into the same catch. The caller's ReadTimeout is restored before returning.
        /// </summary>
        public byte[] Download(int totalBytes, int serialPortReadTimeout, int waitPercentEvent)
        {
            System.Globalization.NumberFormatInfo percentageFormat = new System.Globalization.NumberFormatInfo();
            percentageFormat.PercentDecimalDigits = 2;
			percentageFormat.PercentSymbol = "";
            int trigger = System.Environment.TickCount;
            
            byte[] buffer = new byte[totalBytes];
            int cachedReadTimeout = this.serialPort.ReadTimeout;
            this.serialPort.ReadTimeout = serialPortReadTimeout;
            int i = 0;

            try
            {
                while (true)
                {
                    buffer[i] = (byte)this.serialPort.ReadByte();
                    i++;
                    if ((System.Environment.TickCount - trigger) > waitPercentEvent)
                    {
                        trigger = System.Environment.TickCount;
                        double numDouble = (double)i / (double)totalBytes;
                        PercentEventArgs pe = new PercentEventArgs();
                        pe.PercentDouble = numDouble*100;
                        OnDownloadedPercent(pe);
                    }

                }
            }
            catch { }

            byte[] returnValue = new byte[i];
            Array.Copy(buffer, returnValue, i);

            this.serialPort.ReadTimeout = cachedReadTimeout;
            return returnValue;
        }
        
        #endregion
    }
}
