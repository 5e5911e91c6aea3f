/*
 * Base class for meter connections: subclasses supply the raw read and write primitives, and this
 * class runs a text login and logout dialogue with a meter on top of them. Login sends the serial
 * number, then either answers a "Login" and "Password" prompt sequence with the literal user name
 * "Admin" and the model's password, or, if no prompt appears, sends the serial number plus "70"
 * and accepts most non-prompt replies. Results come back in a COMEventArgs. An abort flag set
 * through AbortConnection is polled between login steps and cleared by whichever check acts on it.
 */
using System;
using System.Net.Sockets;
using ZalraNo.Utils;
using System.Threading;
using ZalraNo.Model;

namespace ZalraNo.Connection {
    /// <summary>
    /// Abstract class for COM classes
    /// </summary>
    public abstract class MCOM_Default_Class {

        public const string UNIT_STATUS_LOGGED_OUT = "Logged out";
        public const string UNIT_STATUS_UNIT_NOT_ANSWERING = "Unit not answering";
        public const string UNIT_STATUS_OPERATION_ABORTED = "Aborted by user";
        public const string UNIT_STATUS_FAIL_GENERAL = "Operation failed";
        private PercentEventHandler percentDownloaded;
        /// <summary>
        /// PQ100Login reads and clears this at several points, so one AbortConnection(true) cancels
        /// at most one login.
        /// </summary>
        protected bool m_AbortConnect = false;
        /// <summary>
        /// Applied before sending "Admin" and before sending the password; only the password delay
        /// is raised to at least 100 ms.
        /// </summary>
        int sleepTimeLogin = 500; //default 500 ms before typing 111111
        // Used by login code block. One of inherent objects.
        protected System.Object connection;

        #region Abstract methods
        public abstract void WriteData(string data);
        public abstract string ReadDataString(int waitTime, int NrOfCharacters);
        public abstract string ReadStringToStopCharacter(string endCharacter, int waitTime);
        public abstract byte[] ReadDataBytes(int nrOfBytes, int waitTime, out int bytesRead);
        public abstract byte[] ReadDataBytes(int nrOfBytes, int waitTime);
        #endregion
        /// <summary>
        /// No range check here; a negative value other than -1 makes the first login Thread.Sleep
        /// throw, which the outer catch reports as a general failure.
        /// </summary>
        public void SetSleepTimeLogin(int sleepTimeInMs) {
            this.sleepTimeLogin = sleepTimeInMs;
        }
        #region Percent Downloaded Event

        public event PercentEventHandler PercentDownloaded {
            add {
                percentDownloaded += new PercentEventHandler(value);
            }
            remove {
                percentDownloaded -= new PercentEventHandler(value);
            }
        }

        /// <summary>
        /// Needed to talk to windows UI
        /// </summary>
        ///<param name="pa"></param>
        protected virtual void OnPercentDownloaded(PercentEventArgs pa) {
            // Raised only when at least one handler is attached.
            if (percentDownloaded != null)
                percentDownloaded(this, pa);
        }

        #endregion Percent event

        /// <summary>
        /// Aborts the COM_Default_Class instance
        /// </summary>
        public void AbortConnection(bool abort) {
            // Only sets the flag; a read already in progress is not interrupted, so the abort
            // takes effect at the next check after that read returns.
            this.m_AbortConnect = abort;
        }

        /// <summary>
        /// Login procedure. With abort code and simple check if a meter is connected.
        /// </summary>
        /// <returns></returns>
        public COMEventArgs PQ100Login(MeterInfoModel meterInfoModel) {
            // Creat a g_COMEventArgs instance for returning login status.
            COMEventArgs retvalue = new COMEventArgs();
            // Preset to failure so every path that never sets Success still reports a failed
            // login, e.g. a missing "Password" or "Logged in" reply.
            retvalue.Message = AppTextsCalrevel.LOGIN_FAILED;
            string data = "";
            // Simple error checking. No point in continuing if no connection has been instantiated. 
            if (connection == null) {
                retvalue.Message = "No connection.";
                return retvalue;
            }
            // Exact runtime-type comparison, so instances of a subclass of MCOM_SerialPort skip
            // the open-port check.
            if (connection.GetType().Equals(typeof(MCOM_SerialPort))) {
                if (((MCOM_SerialPort)connection).SerialPort == null || ((MCOM_SerialPort)connection).SerialPort.BaseStream == null || !((MCOM_SerialPort)connection).SerialPort.IsOpen) {
                    retvalue.Message = "No connection.";
                    return retvalue;
                }
            }

            try {

                Logger.Log(meterInfoModel.SerialNumber + " Check if unit sending data");
                // A short read of up to 10 characters to see whether the meter is already talking;
                // its result is only logged and never tested.
                data = ReadDataString(100, 10);
                Logger.Log(meterInfoModel.SerialNumber + " sending data: " + data);
                Logger.Log("Could be a problem, trying to log in anyway.");

                Logger.Log(meterInfoModel.SerialNumber + " sending serialnumber");
                WriteData(meterInfoModel.SerialNumber);

                try {
                    data = "";
                    Logger.Log(meterInfoModel.SerialNumber + " reading answer");
                    data += ReadDataString(10000, 8);
                    if (this.m_AbortConnect) {
                        this.m_AbortConnect = false;
                        retvalue.Message = UNIT_STATUS_OPERATION_ABORTED;
                        return retvalue;
                    }

                } catch {
                    retvalue.Message = "Error when receiving answer from meter.";
                    return retvalue;
                }

                if (this.m_AbortConnect) {
                    this.m_AbortConnect = false;
                    retvalue.Message = UNIT_STATUS_OPERATION_ABORTED;
                    return retvalue;
                }

                // The reply to the serial number chooses the path: a "Login" prompt leads to the
                // user name and password exchange, anything else to the "70" exchange.
                if (data.IndexOf("Login") != -1) {

                    Thread.Sleep(sleepTimeLogin);
                    Logger.Log(meterInfoModel.SerialNumber + " writing Admin");
                    WriteData("Admin\r");
                    Logger.Log(meterInfoModel.SerialNumber + " reading reply Admin");
                    data = ReadDataString(10000, 12);

                    if (this.m_AbortConnect) {
                        this.m_AbortConnect = false;
                        retvalue.Message = UNIT_STATUS_OPERATION_ABORTED;
                        return retvalue;
                    }
                    Logger.Log(meterInfoModel.SerialNumber + " Read reply finished.");
                    if (data.IndexOf("Password") != -1) {
                        

                        // Example: after SetSleepTimeLogin(20) the wait before "Admin" is 20 ms
                        // but the wait before the password is 100 ms.
                        if (sleepTimeLogin < 100) {
                            Thread.Sleep(100);
                        } else {
                            Thread.Sleep(sleepTimeLogin);
                        }

                        
                        Logger.Log(meterInfoModel.SerialNumber + " reply = Password, writing password");
                        WriteData(meterInfoModel.Password + "\r");

                        // Checked after the password is written but before its reply is read, so
                        // an abort here can follow a password the meter has already received.
                        if (this.m_AbortConnect) {
                            this.m_AbortConnect = false;
                            retvalue.Message = UNIT_STATUS_OPERATION_ABORTED;
                            return retvalue;
                        }

                        Logger.Log(meterInfoModel.SerialNumber + " reading reply password");
                        data = ReadDataString(10000, 14);
                        Logger.Log(meterInfoModel.SerialNumber + " Read reply finished.");

                        // Only "Logged in" within the reply of up to 14 characters marks success;
                        // any other reply leaves the preset failure message.
                        if (data.IndexOf("Logged in") != -1) {
                            Logger.Log(meterInfoModel.SerialNumber + " reply = Logged in");

                            retvalue.Success = true;
                            retvalue.Message = AppTextsCalrevel.LOGGED_IN;

                        }
                    }
                } else {
                    Logger.Log(meterInfoModel.SerialNumber + " No answer on serial, sending 70.");
                    WriteData(meterInfoModel.SerialNumber + "70");
                    try {
                        data = "";
                        Logger.Log(meterInfoModel.SerialNumber + " Reading reply 70.");
                        data += ReadDataString(10000, 24);
                        Logger.Log(meterInfoModel.SerialNumber + " Read reply finished.");
                        if (this.m_AbortConnect) {
                            this.m_AbortConnect = false;
                            retvalue.Message = UNIT_STATUS_OPERATION_ABORTED;
                            return retvalue;
                        }
                    } catch {
                        retvalue.Message = UNIT_STATUS_UNIT_NOT_ANSWERING;
                        return retvalue;
                    }
                    // Success needs more than one character and no "Login" text. A long reply
                    // without "Login" counts as logged in, while an empty or one-character reply
                    // fails.
                    if (data.Length > 1 && data.IndexOf("Login") == -1) {
                        retvalue.Success = true;
                        retvalue.Message = AppTextsCalrevel.LOGGED_IN;
                    } else {
                        retvalue.Message = AppTextsCalrevel.LOGIN_FAILED;
                        return retvalue;
                    }
                }


            } catch (Exception e) {
                // Any other exception in the dialogue, including a null model, ends here with the
                // exception kept for the caller.
                retvalue.Exception = e;
                retvalue.Message = UNIT_STATUS_FAIL_GENERAL;
                return retvalue;
            }

            return retvalue;
        }

        /// <summary>
        /// Logout from meter
        /// </summary>
        public COMEventArgs PQ100Logout(MeterInfoModel meterInfoModel) {
            COMEventArgs retValue = new COMEventArgs();
            if (connection == null) {
                retValue.Message = "No connection.";
                return retValue;
            }
            if (connection.GetType().Equals(typeof(MCOM_SerialPort))) {

                // Same open-port test as in login, but reported with its own message.
                if (((MCOM_SerialPort)connection).SerialPort == null || ((MCOM_SerialPort)connection).SerialPort.BaseStream == null || !((MCOM_SerialPort)connection).SerialPort.IsOpen) {
                    retValue.Message = "Serial port already closed?";
                    return retValue;
                }
            }

            // Preset so that a throwing write leaves a failure state.
            retValue.Message = UNIT_STATUS_FAIL_GENERAL;
            try {
                // Success means only that the write did not throw; no reply from the meter is
                // read.
                WriteData(meterInfoModel.SerialNumber + "a0");
                retValue.Message = UNIT_STATUS_LOGGED_OUT;
                retValue.Success = true;
            } catch {
                retValue.Message = UNIT_STATUS_UNIT_NOT_ANSWERING;
            }

            return retValue;
        }
    }
}
