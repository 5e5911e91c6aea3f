/*
 * Holds a device's network, serial-line and identity settings as plain mutable properties and
 * formats them as readable text. Unset values are marked by IPAddress.None for addresses, -1 for
 * ports and baud rates, and an empty string for text. The MAC address and the two status bytes
 * start at 0. ToString lists every value on its own line, with the MAC address as at least 12 hex
 * digits and the status bytes as 2 hex digits.
 */
using System;
using System.Net;

namespace ZalraNo.Model
{
    public class SystemInfo
    {
        private IPAddress _iP = IPAddress.None;
        public IPAddress IP
        {
            get { return _iP; }
            set { _iP = value; }
        }
        private IPAddress _subnet = IPAddress.None;
        public IPAddress Subnet
        {
            get { return _subnet; }
            set { _subnet = value; }
        }
        private IPAddress _gateway = IPAddress.None;
        public IPAddress Gateway
        {
            get { return _gateway; }
            set { _gateway = value; }
        }
        /// <summary>
        /// -1 marks a port that was never set; ToString prints it as "-1".
        /// </summary>
        private int _port = -1;
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }
        private IPAddress _remoteIP = IPAddress.None;
        public IPAddress RemoteIP
        {
            get { return _remoteIP; }
            set { _remoteIP = value; }
        }
        private int _remotePort = -1;
        public int RemotePort
        {
            get { return _remotePort; }
            set { _remotePort = value; }
        }
        /// <summary>
        /// The address is held as a number. DisplayMACAddress zero-pads it to 12 hex digits, so
        /// 0x1A2B shows as "000000001A2B".
        /// </summary>
        private ulong _mACAddress = 0;
        public ulong MACAddress
        {
            get { return _mACAddress; }
            set { _mACAddress = value; }
        }
        /// <summary>
        /// "X12" sets a minimum width only, so a value wider than 48 bits would print more than 12
        /// digits.
        /// </summary>
        public string DisplayMACAddress
        {
            get { return _mACAddress.ToString("X12"); }
        }
        /// <summary>
        /// All four baud rates use -1 for not set.
        /// </summary>
        private int _comBaudRate = -1;
        public int ComBaudRate
        {
            get { return _comBaudRate; }
            set { _comBaudRate = value; }
        }
        private int _clBaudRate = -1;
        public int CLBaudRate
        {
            get { return _clBaudRate; }
            set { _clBaudRate = value; }
        }
        private int _rS485BaudRate = -1;
        public int RS485BaudRate
        {
            get { return _rS485BaudRate; }
            set { _rS485BaudRate = value; }
        }
        private int _uSBBaudRate = -1;
        public int USBBaudRate
        {
            get { return _uSBBaudRate; }
            set { _uSBBaudRate = value; }
        }
        private string _modelName = String.Empty;
        public string ModelName
        {
            get { return _modelName; }
            set { _modelName = value; }
        }
        private string _avrVersion = String.Empty;
        public string AvrVersion
        {
            get { return _avrVersion; }
            set { _avrVersion = value; }
        }
        private string _serialNumber = String.Empty;
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }
        /// <summary>
        /// Defaults to 0 and is printed as the two hex digits "00".
        /// </summary>
        private byte resetStatus;
        public byte ResetStatus
        {
            get { return resetStatus; }
            set { resetStatus = value; }
        }
        private byte fPGA;

        public byte FPGA
        {
            get { return fPGA; }
            set { fPGA = value; }
        }

        /// <summary>
        /// Lines are joined with Environment.NewLine and the last line has no trailing newline. An
        /// address property set to null makes this method throw a NullReferenceException.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            str += "MAC "+DisplayMACAddress + Environment.NewLine;
            str += "IP " + IP.ToString() + Environment.NewLine;
            str += "Port " + Port.ToString() + Environment.NewLine;
            str += "Gateway " + Gateway.ToString() + Environment.NewLine;
            str += "Subnet " + Subnet.ToString() + Environment.NewLine;
            str += "Remote IP " + RemoteIP.ToString() + Environment.NewLine;
            str += "Remote port " + RemotePort.ToString() + Environment.NewLine;
            str += "COM baud " + ComBaudRate.ToString() + Environment.NewLine;
            str += "CL baud " + CLBaudRate.ToString() + Environment.NewLine;
            str += "RS485 baud " + RS485BaudRate.ToString() + Environment.NewLine;
            str += "USB baud " + USBBaudRate.ToString() + Environment.NewLine;
            str += "Model " + ModelName + Environment.NewLine;
            str += "AVR " + AvrVersion + Environment.NewLine;
            str += "Serial " + SerialNumber + Environment.NewLine;
            str += "Reset status " + ResetStatus.ToString("X2") + Environment.NewLine;
            str += "FPGA " + fPGA.ToString("X2");
            return str;
        }
    }
}
