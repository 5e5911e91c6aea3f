using System;
using ZalraNo.Model;

namespace ZalraNo.Connection
{
    /// <summary>
    /// Called when a part of a download has arrived.
    /// </summary>
    public delegate void PercentEventHandler(object sender, PercentEventArgs pe);

    /// <summary>
    /// A transport to a meter: the serial port or the TCP socket. Reads return what arrived within
    /// the wait time, fewer bytes than asked for on a timeout.
    /// </summary>
    public interface IMCOM_PortWrapperInterface : IDisposable
    {
        event PercentEventHandler PercentDownloaded;

        COMEventArgs Connect(MeterInfoModel meterInfoModel);
        bool Close(MeterInfoModel meterInfoModel);
        COMEventArgs PQ100Login(MeterInfoModel meterInfoModel);
        COMEventArgs PQ100Logout(MeterInfoModel meterInfoModel);
        void AbortConnection(bool abort);

        void WriteData(string data);
        void WriteData(byte[] data);
        string ReadDataString(int waitTime, int NrOfCharacters);
        string ReadStringToStopCharacter(string endCharacter, int waitTime);
        byte[] ReadDataBytes(int nrOfBytes, int waitTime, out int bytesRead);
        byte[] ReadDataBytes(int nrOfBytes, int waitTime);
        void Flush();
    }
}
