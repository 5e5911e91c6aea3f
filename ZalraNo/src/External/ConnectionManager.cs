/*
 * Opens a link to a meter, runs download, real-time, time-sync and erase commands through a
 * CommandController, and parses downloaded files into report and energy models. Connect picks the
 * port type, logs in where needed, and only then builds the controller that every command method
 * uses. The meter passed to the constructor is shared by the port and the controller. Connect must
 * succeed before any command method runs, because the controller field stays null until then.
 * GetReports and ParseEnergyData only read files and need no connection.
 */
using System;
using System.Runtime.InteropServices;
using ZalraNo.Utils;
using ZalraNo.Connection;
using System.Collections.Generic;

namespace ZalraNo.External
{

    /// <summary>
    /// COM-visible, so COM clients can create and call the class as well as .NET code.
    /// </summary>
    [ComVisible(true)]
    public class ConnectionManager
    {
        private Model.MeterInfoModel meter;
        /// <summary>
        /// Null until Connect succeeds; each successful Connect replaces it with a controller bound
        /// to the newly opened port.
        /// </summary>
        private CommandController commandController;

        public ConnectionManager(Model.MeterInfoModel meter)
        {
            this.meter = meter;
        }

        public void Connect()
        {
            try
            {
                // TCP is the default. Any ConnType other than exactly "SERIAL" or "MODEM" keeps
                // the socket, including null or "serial", because == on strings is ordinal and
                // case-sensitive.
                IMCOM_PortWrapperInterface port = new MCOM_TCP_Socket();
                if (meter.ConnType == "SERIAL" || meter.ConnType == "MODEM")
                {
                    port = new MCOM_SerialPort();
                }
                COMEventArgs args = port.Connect(meter);
                if (!args.Success)
                {
                    // A failed open becomes an Exception that carries the port's message and inner
                    // exception, the same shape as a failed login below.
                    throw new Exception(args.Message, args.Exception);
                }

                // SC protocol meters skip the PQ100 login. All other protocols must log in, and a
                // failed login closes the port and throws with its message and inner exception.
                if (meter.Protocol != Model.MeterInfoModel.ProtocolType.SC)
                {
                    //Login to MPQ
                    args = port.PQ100Login(meter);
                    if (!args.Success)
                    {
                        port.Close(meter);
                        throw new Exception(args.Message, args.Exception);
                    }
                }

                //Close the connection initiated with CommandController
                Disconnect();
                // Reached only after connect and login succeed. A failure above throws before the
                // old controller is disposed, so the old controller is left as it was.
                commandController = new CommandController(meter, port);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Can be called before Connect, because a null controller is skipped. The field is not
        /// cleared, so the disposed controller stays referenced until the next Connect.
        /// </summary>
        public void Disconnect()
        {
            if (commandController != null)
                commandController.Dispose();
        }



 
        /// <summary>
        /// Builds a download request for energy only over the from–to span and writes the result to
        /// filePath, with safe mode turned off for this call alone.
        /// </summary>
        public void DownloadEnergy(DateTime from, DateTime to, string filePath)
        {
            try
            {
                CommandData commandData = new CommandData();
                commandData.Command = CommandController.COMMAND_DOWNLOAD;
                commandData.FilePath = filePath;
                commandData.From = from;
                commandData.To = to;
                commandData.ReqEnergy = true;
                commandController.SafeModeDisabled = true;
                commandController.RunCommandNoThread(commandData);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs whether the download succeeds or throws, so a failed download does not
                // leave safe mode disabled for later commands.
                commandController.SafeModeDisabled = false;
            }
        }

        /// <summary>
        /// Same request as DownloadEnergy, but with ReqMedMinMax set in place of ReqEnergy. The
        /// finally block sets SafeModeDisabled to false when the call ends.
        /// </summary>
        public void DownloadDataExceptHarm(DateTime from, DateTime to, string filePath)
        {
            try
            {
                CommandData commandData = new CommandData();
                commandData.Command = CommandController.COMMAND_DOWNLOAD;
                commandData.FilePath = filePath;
                commandData.From = from;
                commandData.To = to;
                commandData.ReqMedMinMax = true;

                commandController.RunCommandNoThread(commandData);
            }
            catch
            {
                throw;
            }
            finally
            {
                commandController.SafeModeDisabled = false;
            }
        }

        public void DownloadEvents(string filePath)
        {
            CommandData commandData = new CommandData();
            commandData.Command = CommandController.COMMAND_DOWNLOAD;
            commandData.FilePath = filePath;
            // The span runs from a fixed start date to the current local time, and no Req flag is
            // set on the request.
            commandData.From = new DateTime(2000, 1, 1);
            commandData.To = DateTime.Now;

            commandController.RunCommandNoThread(commandData);
        }

        public Model.RealTimeData GetRealTimeData()
        {
            try
            {
                byte[] databytes = commandController.RunCommandNoThread(CommandController.COMMAND_REALTIME);
                return Parsing.Parser.ParseRealTimeData(databytes, false);
            }
            catch
            {
                throw;
            }
        }

        public List<Model.Event.ReportHeaderAndData> GetReports(string filePath)
        {
            List<Model.Event.ReportHeaderAndData> headerAndData = new List<Model.Event.ReportHeaderAndData>();
            try
            {
                using (System.IO.Stream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                {
                    Model.Event.MPQ mpq = Parsing.MPQParser.ParseMPQFile(stream);

                    // Reports whose index has no matching event are dropped. For example, reports
                    // at 1, 2 and 3 with events at 1 and 3 give two entries.
                    foreach (int event_inx in mpq.Reports.Keys)
                    {
                        if (mpq.Events.ContainsKey(event_inx))
                        {
                            headerAndData.Add(new Model.Event.ReportHeaderAndData(mpq.Events[event_inx], mpq.Reports[event_inx]));
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            return headerAndData;
        }
 
        /// <summary>
        /// This method and the two erase methods send only a command constant and discard the bytes
        /// the controller returns.
        /// </summary>
        public void SynchronizeTime()
        {
            try
            {
                commandController.RunCommandNoThread(CommandController.COMMAND_SYNCHRONIZE);
            }
            catch
            {
                throw;
            }
        }

        public void EraseEventData()
        {
            try
            {
                commandController.RunCommandNoThread(CommandController.COMMAND_ERASE_EVENT_DATA);
            }
            catch
            {
                throw;
            }
        }

        public void EraseAllData()
        {
            try
            {
                commandController.RunCommandNoThread(CommandController.COMMAND_ERASE_ALL_DATA);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the long-time data entry under the key "001A". If that key is absent it throws,
        /// with the file path in the message.
        /// </summary>
        private static Model.Event.LongTimeData ParseEnergy(string filePath)
        {
            Model.Event.LongTimeData energyData;
            try
            {
                using (System.IO.Stream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open))
                {
                    Model.Event.MPQ mpq = Parsing.MPQParser.ParseMPQFile(stream, false);
                    if (!mpq.LongTimeDataCollection.ContainsKey("001A"))
                    {
                        throw new Exception("No energy data in file " + filePath);
                    }
                    energyData = mpq.LongTimeDataCollection["001A"];
                }
            }
            catch
            {
                throw;
            }
            return energyData;
        }

        public Model.Event.ChannelDataModel[] ParseEnergyData(string filePath)
        {
            // Copies channels 0 to 3 of that entry into a new array of length four, so any further
            // channels are not returned.
            Model.Event.ChannelDataModel[] data = new Model.Event.ChannelDataModel[4];
            try
            {
                Model.Event.LongTimeData energyData = ParseEnergy(filePath);
                for (int i = 0; i < 4; i++)
                {
                    data[i] = energyData.ChannelData[i];
                }
            }
            catch
            {
                throw;
            }
            return data;
        }
    }
}
