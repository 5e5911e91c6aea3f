/*
 * Describes one meter. It holds the meter's identity, how to reach it (connection type, COM port,
 * IP address and port, phone number, speed, password), and its protocol and manufacturer. It also
 * holds version and status strings used while updating firmware. Static helpers list the offered
 * connection types and convert the wire configuration between a numeric code and its display text.
 * Two setters do more than store: ComPort strips "COM", and IsSSR switches the protocol to SC.
 * Instances are serializable, COM-visible and cloneable.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ZalraNo.Model
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class MeterInfoModel : ICloneable
    {
        /// <summary>
        /// Values for the status fields below; every status field starts as BLANK.
        /// </summary>
        public const string UPDATE_STATUS_CONSTANTS_BLANK = "UPDATE_STATUS_BLANK";
        public const string UPDATE_STATUS_CONSTANTS_UNKNOWN = "UPDATE_STATUS_UNKNOWN";
        public const string UPDATE_STATUS_CONSTANTS_FAIL = "UPDATE_STATUS_FAIL";
        public const string UPDATE_STATUS_CONSTANTS_OK = "UPDATE_STATUS_OK";

        /// <summary>
        /// Display texts that the two wire-configuration helpers map to and from codes 1 to 4, in
        /// this order.
        /// </summary>
        public const string UNIT_WIRE_CONFIGURATIONS_MODE_4W = "4W phase - phase";
        public const string UNIT_WIRE_CONFIGURATIONS_MODE_3W = "3W phase - neutral";
        public const string UNIT_WIRE_CONFIGURATIONS_MODE_1W = "1W phase - neutral";
        public const string UNIT_WIRE_CONFIGURATIONS_MODE_3W2C = "3W phase - phase, 2 currents";

        public const string CONN_TYPE_SERIAL = "SERIAL";
        public const string CONN_TYPE_MODEM = "MODEM";
        public const string CONN_TYPE_ETHERNET = "ETHERNET";
        public const string CONN_TYPE_TCP_SOCKET = "TCP_SOCKET";
        public const string CONN_TYPE_GPRS = "GPRS";
        public const string CONN_TYPE_USB = "USB";        
        /// <summary>
        /// Holds five types: CONN_TYPE_USB is not in the array, so GetConnectionTypes never offers
        /// USB.
        /// </summary>
        public static string[] ConnTypeArray = new string[] { CONN_TYPE_SERIAL, CONN_TYPE_MODEM, CONN_TYPE_ETHERNET, CONN_TYPE_TCP_SOCKET, CONN_TYPE_GPRS};

        /// <summary>
        /// Sample rates kept as strings; no member of this class refers to them.
        /// </summary>
        public const string SAMPLE_RATE_400 = "400";
        public const string SAMPLE_RATE_800 = "800";
        public const string SAMPLE_RATE_1600 = "1600";
        public const string SAMPLE_RATE_3200 = "3200";
        public const string SAMPLE_RATE_6400 = "6400";
        public const string SAMPLE_RATE_12800 = "12800";

        public enum ManufacturerCode
        {
            CALREVEL = 0,
            UNKNOWN_OTHER = 999,
        };

        public enum ProtocolType
        {
            DEFAULT = 0,
            SC = 1
        };

        /// <summary>
        /// Values meant for OperationType.
        /// </summary>
        public const int OPERATION_TYPE_GET_VERSION = 1; //For AVR Firmware Update Utility
        public const int OPERATION_TYPE_UPDATE_FIRMWARE = 2; //For AVR Firmware Update Utility
        public const int OPERATION_TYPE_VERIFY_FIRMWARE_UPDATE = 3; //For AVR Firmware Update Utility

        /// <summary>
        /// Starts at 0, which matches none of the three OPERATION_TYPE codes.
        /// </summary>
        private int operationType; //For AVR Firmware Update Utility
        private int listViewIndex; //For AVR Firmware Update Utility

        /// <summary>
        /// Holds DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime lastUpdateDateTime; //For AVR Firmware Update Utility

        private String meterName = "";
        private String serialNumber = "";
        private String place = "";
        private String phoneNumber = "";
        private String ipAddress = "";
        private String ipPort = "";
        private String comPort = "";
        /// <summary>
        /// A new meter defaults to a serial connection, and its text fields default to empty
        /// strings rather than null.
        /// </summary>
        private String connType = CONN_TYPE_SERIAL;
        private String speed = "";
        private String password = "111111";

        private String aVRVersion = ""; //For AVR Firmware Update Utility
        private String dSPVersion = ""; //For AVR Firmware Update Utility
        /// <summary>
        /// Every status field starts as BLANK until an update step sets it.
        /// </summary>
        private String aVRProgrammingStatus = UPDATE_STATUS_CONSTANTS_BLANK; //For AVR Firmware Update Utility
        private String dSPProgrammingStatus = UPDATE_STATUS_CONSTANTS_BLANK; //For AVR Firmware Update Utility
        private String getVersionStatus = UPDATE_STATUS_CONSTANTS_BLANK; //For AVR Firmware Update Utility
        private String programmingVerified = UPDATE_STATUS_CONSTANTS_BLANK; //For AVR Firmware Update Utility
        private String updateStatusString = UPDATE_STATUS_CONSTANTS_BLANK; //For AVR Firmware Update Utility

        private bool ssr;
        /// <summary>
        /// A new meter is CALREVEL with the DEFAULT protocol until IsSSR or Protocol changes it.
        /// </summary>
        private ManufacturerCode manufacturer = ManufacturerCode.CALREVEL;
        private ProtocolType _protocol = ProtocolType.DEFAULT;

        /// <summary>
        /// Builds a new ArrayList from ConnTypeArray on each call, so a caller can change the
        /// returned list without changing the array.
        /// </summary>
        public static ArrayList GetConnectionTypes()
        {
            ArrayList list = new ArrayList();
            
            foreach(string s in ConnTypeArray)
            {
                list.Add(s);
            }
            
            return list;            
        }

        public MeterInfoModel()
        {
        }

        /// <summary>
        /// Truncates the float toward zero before matching, so 2.7 gives the 3W text. Any code
        /// outside 1 to 4 gives an empty string.
        /// </summary>
        public static string WireConfigurationFloatToString(float number)
        {
            string configuration = string.Empty;
            try
            {
                int number_ = (int)number;
                switch ( number_ )
                {
                    case 1: configuration = UNIT_WIRE_CONFIGURATIONS_MODE_4W; break;
                    case 2: configuration = UNIT_WIRE_CONFIGURATIONS_MODE_3W; break;
                    case 3: configuration = UNIT_WIRE_CONFIGURATIONS_MODE_1W; break;
                    case 4: configuration = UNIT_WIRE_CONFIGURATIONS_MODE_3W2C; break;
                }
            }
            catch { }

            return configuration;
        }
        /// <summary>
        /// Unknown or null text falls back to 1, the 4W code. An unknown code therefore does not
        /// survive a round trip: 5 gives "", and "" gives 1.
        /// </summary>
        public static float WireConfigurationStringToFloat(string configuration)
        {
            float number = 0x01;
            try
            {
                switch ( configuration )
                {
                    case UNIT_WIRE_CONFIGURATIONS_MODE_4W: number = 0x01; break;
                    case UNIT_WIRE_CONFIGURATIONS_MODE_3W: number = 0x02; break;
                    case UNIT_WIRE_CONFIGURATIONS_MODE_1W: number = 0x03; break;
                    case UNIT_WIRE_CONFIGURATIONS_MODE_3W2C: number = 0x04; break;
                }
            }
            catch { }

            return number;
        }



        public string AVRProgrammingStatus
        {
            get { return aVRProgrammingStatus; }
            set { aVRProgrammingStatus = value; }
        }

        public string DSPProgrammingStatus
        {
            get { return dSPProgrammingStatus; }
            set { dSPProgrammingStatus = value; }
        }

        public string ProgrammingVerified
        {
            get { return programmingVerified; }
            set { programmingVerified = value; }
        }

        public string GetVersionStatus
        {
            get { return getVersionStatus; }
            set { getVersionStatus = value; }
        }

        public string UpdateStatusString
        {
            get { return updateStatusString; }
            set { updateStatusString = value; }
        }

        public DateTime LastUpdateDateTime
        {
            get { return lastUpdateDateTime; }
            set { lastUpdateDateTime = value; }
        }

        public int OperationType
        {
            get { return operationType; }
            set { operationType = value; }
        }

        public int ListViewIndex
        {
            get { return listViewIndex; }
            set { listViewIndex = value; }
        }

        public String AVRVersion
        {
            get { return aVRVersion; }
            set { aVRVersion = value; }
        }

        public String DSPVersion
        {
            get { return dSPVersion; }
            set { dSPVersion = value; }
        }

        public String MeterName
        {
            get { return meterName;}
            set { meterName = value; }
        }

        public String SerialNumber
        {
            get { return serialNumber;}
            set { serialNumber = value; }
        }

        public String Place
        {
            get { return place;}
            set { place = value; }
        }

        public String PhoneNumber
        {
            get { return phoneNumber;}
            set { phoneNumber = value; }
        }

        public String IpAddress
        {
            get { return ipAddress;}
            set { ipAddress = value; }
        }

        public String IpPort
        {
            get { return ipPort;}
            set { ipPort = value; }
        }

        /// <summary>
        /// The password the PQ100 login sends after "Admin"; the meter's default unless set for
        /// this meter.
        /// </summary>
        public String Password
        {
            get { return password; }
            set { password = value; }
        }

        public String ComPort
        {
            get { return comPort;}
            // Removes every "COM" (case-sensitive), so "COM3" is stored as "3" and "com3" stays
            // unchanged. A null value throws NullReferenceException.
            set { comPort = value.Replace("COM", ""); }
        }

        public String ConnType
        {
            get { return connType;}
            set { connType = value; }
        }

        public String Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public bool IsSSR
        {
            get { return ssr; }
            // An SSR meter speaks SC, so setting true switches Protocol to SC; false leaves it.
            set
            {
                ssr = value;
                if (value)
                    Protocol = ProtocolType.SC;
            }
        }

        public ManufacturerCode Manufacturer
        {
            get { return manufacturer; }
            set { manufacturer = value; }
        }

        public ProtocolType Protocol
        {
            get { return _protocol; }
            set { _protocol = value; }
        }

        /// <summary>
        /// Returns the serial number alone when the name is empty, and otherwise "Name (Serial)";
        /// for example, name "Main" and serial "123" give "Main (123)". A null MeterName throws.
        /// </summary>
        public override String ToString()
        {
            if (MeterName.Length < 1)
                return this.serialNumber;
            return String.Format("{0} ({1})", new String[] { MeterName, SerialNumber });
        }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies fields by value. Every field here is a value type, an enum or an
        /// immutable string, so changing the clone never changes the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

    }
}
