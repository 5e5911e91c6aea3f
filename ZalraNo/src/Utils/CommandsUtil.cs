/*
 * Converts between user-facing settings and the byte layouts that device commands use. It turns
 * channel selections into a four-digit code, turns baud rates into four-byte UART blocks and back,
 * and turns a 16-string settings array into a 177-byte system-info buffer. The private Add helpers
 * each write one field at a fixed offset and skip null input, so a null string leaves its bytes
 * zero. A packet-info identifier byte is packed and unpacked with bit masks. The only shared state
 * is the table of supported rates, which UartToBaudRate scans.
 */
using System;
using System.Net;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

namespace ZalraNo.Utils
{
    // Handles conversion from raw device data into user readable values
    public static class CommandsUtil
    {
        /// <summary>
        /// Each entry has its own case in BaudRateToUart and all the encodings differ, so
        /// UartToBaudRate finds at most one match.
        /// </summary>
        private static int[] supportedBaudRates = {300,600,1200,2400,4800,9600,14400,19200,28800,38400,57600,115200,230400,460800,921600};

        /// <summary>
        /// Writes one digit per channel pair 1 to 4: '0' for none, '1' for voltage only, '2' for
        /// current only and '3' for both. For example, {"U1","I1","I3"} gives "3020", and an empty
        /// array gives "0000".
        /// </summary>
        public static string GetChannelArgumentString(string[] includedChannels)
        {
            try
            {
                string channelArg = "0000";
                bool[] enableU = new bool[]{false,false,false,false}; // U1,U2,U3,U4
                bool[] enableI = new bool[]{false,false,false,false}; // I1,I2,I3,I4

                // The channel code is a string repr of 2 bits per channel: U,I,[U,I]/[I,U],[UI]
                // The channel order is [U1,I1,U2,I2,U3,I3,U4,I4]. Thus, make 2 lists: [U1,U2,U3,U4], [I1,I2,I3,I4] with true tags for each channel, where
                // two bit value will be...
                foreach (string curChannel in includedChannels)
                {
                    // Names outside U1 to U4 and I1 to I4 match no case and are ignored, and a
                    // duplicate just sets the same flag again.
                    switch(curChannel)
                    {
                        case "U1": enableU[0] = true; break;
                        case "U2": enableU[1] = true; break;
                        case "U3": enableU[2] = true; break;
                        case "U4": enableU[3] = true; break;
                        case "I1": enableI[0] = true; break;
                        case "I2": enableI[1] = true; break;
                        case "I3": enableI[2] = true; break;
                        case "I4": enableI[3] = true; break;
                    }
                }

                char[] chChars = new char[]{'0', '0', '0', '0'};
                for(int i = 0; i < 4; ++i)
                {
                    if (enableU[i] && enableI[i]) // UI [3]
                        chChars[i] = '3';
                    else if(enableU[i]) // U [1]
                        chChars[i] = '1';
                    else if(enableI[i]) // I [2]
                        chChars[i] = '2';
                }

                channelArg = new string(chChars);
                return channelArg;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sorts the caller's list in place with the default-mode comparer, so the list itself is
        /// reordered, and then returns it as a new array; U2, I1, U1 becomes U1, I1, U2.
        /// </summary>
        public static string[] SortChannelArguments(List<string> channels)
        {
            ChannelArgsComparer comparer = new ChannelArgsComparer();
            channels.Sort(comparer);
            return channels.ToArray();
        }

        public static byte[] BaudRateToUart(int baudRate)
        {
            byte[] uart = new byte[4];
            try
            {
                switch (baudRate)
                {
                    case 300: 
                        SetUart(uart, 4, 416);
                        break;
                    case 600:
                        SetUart(uart, 2, 832);
                        break;
                    case 1200:
                        SetUart(uart, 1, 832);
                        break;
                    case 2400:
                        SetUart(uart, 0, 832); 
                        break;
                    case 4800:
                        SetUart(uart, 3, 51);
                        break;
                    case 9600:
                        SetUart(uart, 4, 12);
                        break;
                    case 14400:
                        SetUart(uart, 0, 138); 
                        break;
                    case 19200: 
                        SetUart(uart, -2, 413); 
                        break;
                    case 28800:
                        SetUart(uart, -1, 137);
                        break;
                    case 38400: 
                        SetUart(uart, -3, 409); 
                        break;
                    case 57600: 
                        SetUart(uart, -3, 270); 
                        break;
                    case 115200:
                        SetUart(uart, -3, 131);
                        break;
                    case 230400: 
                        SetUart(uart, -3, 61); 
                        break;
                    case 460800: 
                        SetUart(uart, -3, 27); 
                        break;
                    case 921600:
                        SetUart(uart, -4, 19);
                        break;
                    // A rate without a case throws, and through AddUart that aborts the whole
                    // GetSystemInfoBytes call.
                    default:
                        throw new Exception("Baud rate " + baudRate.ToString() + " is not supported");
                }
            }
            catch
            {
                throw;
            }
            return uart;
        }

        /// <summary>
        /// Writes first into byte 0, next as a big-endian 16-bit value into bytes 1 and 2, and zero
        /// into byte 3. A negative first wraps in the default unchecked context: -3 becomes 0xFD,
        /// so 115200 encodes as FD 00 83 00.
        /// </summary>
        private static void SetUart(byte[] uart, int first, int next)
        {
            uart[0] = (byte) first;
            uart[1] = (byte) ((next >> 8) & 0xff);
            uart[2] = (byte) (next & 0xff);
            uart[3] = (byte) 0;
        }

        /// <summary>
        /// Returns -1 for four zero bytes. Otherwise it re-encodes each supported rate and returns
        /// the first one whose bytes match, or -1 if none does; FD 00 83 00 gives 115200. An array
        /// shorter than four bytes makes the zero check throw, and a longer array matches nothing.
        /// </summary>
        public static int UartToBaudRate(byte[] uart)
        {
            try
            {
                if (uart[0] == 0 && uart[1] == 0 && uart[2] == 0 && uart[3] == 0)
                    return -1; // Disabled

                foreach(int reference in supportedBaudRates)
                {
                    if(AreTheyEqual(BaudRateToUart(reference), uart))
                    {
                        return reference;
                    }
                }
                return -1; // In case...
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false at the first difference in length or in value; a null array makes the
        /// Length access throw.
        /// </summary>
        public static bool AreTheyEqual(byte[] b1, byte[] b2)
        {
            if (b1.Length != b2.Length) return false;
            for (int i = 0; i < b1.Length; i += 1)
            {
                if (b1[i] != b2[i]) return false;
            }
            return true;
        }

        /// <summary>
        /// Fills a zeroed 177-byte buffer from exactly 16 strings, each mapped to a fixed offset.
        /// The fields at 20, 42, 165 and 176 are written only when admin is true. A parse failure
        /// in any field propagates, so no partial buffer is returned.
        /// </summary>
        public static byte[] GetSystemInfoBytes(string[] sysInfoStrings, bool admin)
        {
            byte[] result = new byte[177]; //Has length of 177 if a master sincro must be supported.
            try
            {
                if (sysInfoStrings.Length != 16) throw new Exception("Number of input strings must be 16");

                // Ethernet To PC 33-36: IP-Address	
                AddIP(sysInfoStrings[0], result, 0);
                // Eth 37-40: net mask
                AddIP(sysInfoStrings[1], result, 4);
                // Eth 41-44: gtw
                AddIP(sysInfoStrings[2], result, 8);

                // Eth 45,46: port for tcp
                if (sysInfoStrings[3] != null)
                {
                    // The port is written as two big-endian bytes and only its low 16 bits
                    // survive, so 70000 (0x11170) is written as 11 70.
                    int value = int.Parse(sysInfoStrings[3]);
                    result[12] = (byte)((value >> 8) & 0xff);
                    result[13] = (byte)(value & 0xff);
                }
                AddIP(sysInfoStrings[4], result, 14);
                // Eth 49,50: Own port 
                if (sysInfoStrings[5] != null)
                {
                    int value = int.Parse(sysInfoStrings[5]);
                    result[18] = (byte)((value >> 8) & 0xff);
                    result[19] = (byte)(value & 0xff);
                }
                if (admin)
                {//Only for Admin
                    if (sysInfoStrings[6] != null)
                    {
                        // Parsed as hexadecimal into a long and written as its low 48 bits,
                        // big-endian, so "00112233AABB" fills bytes 20 to 25 with 00 11 22 33 AA
                        // BB. Separators such as ':' make the parse throw.
                        long mac = long.Parse(sysInfoStrings[6], System.Globalization.NumberStyles.HexNumber);
                        result[20] = (byte)((mac >> 40) & 0xff);
                        result[21] = (byte)((mac >> 32) & 0xff);
                        result[22] = (byte)((mac >> 24) & 0xff);
                        result[23] = (byte)((mac >> 16) & 0xff);
                        result[24] = (byte)((mac >> 8) & 0xff);
                        result[25] = (byte)((mac >> 0) & 0xff);
                    }
                }
                // Strings 7 to 10 are decimal baud rates, each encoded into four bytes at 26, 30,
                // 34 and 38.
                AddUart(sysInfoStrings[7], result, 26);
                AddUart(sysInfoStrings[8], result, 30);
                AddUart(sysInfoStrings[9], result, 34);
                AddUart(sysInfoStrings[10], result, 38);
                if(admin)
                {//Only for Admin
                    // This text field starts at 42 and has 123 bytes before the field at 165
                    // begins.
                    AddString(sysInfoStrings[11], result, 42); 
                }

                if (admin)
                {
                    AddString(sysInfoStrings[13], result, 165);
                }
                if (admin)
                {
                    // The final byte is parsed as hexadecimal, so "FF" stores 255, and anything
                    // above FF makes byte.Parse throw.
                    AddByte(sysInfoStrings[15], result, 176);
                }
            }
            catch
            {
                throw;
            }
            return result;
        }

        private static void AddByte(string bS, byte[] result, int index)
        {
            try
            {
                if (bS != null)
                {
                    result[index] = byte.Parse(bS, System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch
            {
                throw;
            }
        }

        private static void AddString(string s, byte[] result, int index)
        {
            try
            {
                if (s != null)
                {
                    // Copies s.Length bytes of the ASCII encoding, in which characters outside
                    // ASCII become '?'. Text that would run past the end of the buffer makes
                    // Array.Copy throw.
                    Array.Copy(ASCIIEncoding.ASCII.GetBytes(s), 0, result, index, s.Length);
                }
            }
            catch
            {
                throw;
            }
        }

        private static void AddUart(string baudRateString, byte[] buffer, int index)
        {
            try
            {
                if (baudRateString != null)
                {
                    int baudRate = int.Parse(baudRateString);
                    byte[] uart = BaudRateToUart(baudRate);
                    Array.Copy(uart, 0, buffer, index, 4);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Writes a decimal integer as four big-endian bytes, so 258 becomes 00 00 01 02.
        /// </summary>
        private static void AddInt(string intString, byte[] result, int index)
        {
            try
            {
                if (intString != null)
                {
                    int intValue = int.Parse(intString);
                    result[index] = (byte)((intValue >> 24) & 0xff);
                    result[index + 1] = (byte)((intValue >> 16) & 0xff);
                    result[index + 2] = (byte)((intValue >> 8) & 0xff);
                    result[index + 3] = (byte)(intValue & 0xff); 
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// IPAddress.Parse rejects malformed text first. The bytes themselves come from splitting
        /// on '.' and parsing the first four parts, so "a.b.c.d" writes a, b, c and d in order. A
        /// form that Parse accepts but that lacks four dotted parts, such as IPv6, makes the
        /// indexing throw.
        /// </summary>
        private static void AddIP(string ipString, byte[] buffer, int index)
        {
            try
            {
                if (ipString != null)
                {
                    try
                    {
                        IPAddress.Parse(ipString);
                    }
                    catch
                    {
                        throw;
                    }
                    for (int i = 0; i < 4; i++)
                    {
                        string component = ipString.Split('.')[i];
                        buffer[index + i] = (byte)int.Parse(component);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        #region Send Command helper bits

        /// <summary>
        /// Returns the low three bits, 0 to 7; for 0x6A that is 2.
        /// </summary>
        public static byte GetType(byte pInfoIdentifier)
        {
            
            return pInfoIdentifier = (byte) (pInfoIdentifier & 7);
        }

        /// <summary>
        /// Tests bit 3, which has value 8; 0x6A gives true.
        /// </summary>
        public static bool GetIsAckOn(byte pInfoIdentifier)
        {
            return ((pInfoIdentifier = (byte) (pInfoIdentifier & 8)) > 0);
        }

        /// <summary>
        /// Reads the upper four bits: 0x30 means 1 packet and 0x60 means 8. Any other code, zero
        /// included, throws with the code shown in hex.
        /// </summary>
        public static int GetNoOfPacketsBetweenAcks(byte pInfoIdentifier)
        {
            byte packetCode;
            switch (packetCode = ((byte)(pInfoIdentifier & 240)))
            {
                case 48:
                    return 1;
                case 96:
                    return 8;
                default:
                    throw new Exception("Packet length code " + packetCode.ToString("X2") + " not recognized");
            }
        }

        /// <summary>
        /// ORs together the type, the ack bit 8 and the packet code, so type 2 with ack and 8
        /// packets gives 2 | 8 | 0x60 = 0x6A. The three getters above read these values back only
        /// while commandType stays within 0 to 7.
        /// </summary>
        public static byte MakeIdentifierPacketInfo(byte commandType, bool ackCode, int noOfPacketsBetweenAcks)
        {
            byte result = commandType;
            if (ackCode)
            {
                result = (byte)(result | 8);
            }
            byte packetCode = NoOfPacketsBetweenAcksToByte(noOfPacketsBetweenAcks);
            result = (byte)(result | packetCode);
            return result;
        }

        private static byte NoOfPacketsBetweenAcksToByte(int noOfPackets)
        {
            switch (noOfPackets)
            {
                case 1:
                    return 48;
                case 8:
                    return 96;
                default:
                    throw new Exception(noOfPackets.ToString() + " not implemented");
            }
        }
        #endregion

        /// <summary>
        /// Compares the four parts from first to last and returns true at the first larger part, or
        /// when all four are equal. {1,3,0,0} against {1,2,9,9} gives true; {1,2,3,4} against
        /// {1,2,3,5} gives false.
        /// </summary>
        public static bool IsVersionHigherOrEqualTo(int[] compare, int[] reference)
        {
            if (compare.Length != 4 || reference.Length != 4) throw new Exception("Each version number array should consist of 4 integers");
            if (compare[0] > reference[0])
            {
                return true;
            }
            else if (compare[0] == reference[0])
            {
                if (compare[1] > reference[1])
                {
                    return true;
                }
                else if (compare[1] == reference[1])
                {
                    if (compare[2] > reference[2])
                    {
                        return true;
                    }
                    else if (compare[2] == reference[2] && compare[3] >= reference[3])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The shell opens the file with the application registered for its type, and the method
        /// then waits at most ten seconds. The wait result is ignored, so the method returns after
        /// the timeout even while that application is still open. Any failure is rethrown wrapped
        /// with the file name.
        /// </summary>
        public static void OpenFileDefaultApp(string filename)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = filename;
                startInfo.WindowStyle = ProcessWindowStyle.Normal;
                startInfo.UseShellExecute = true; //Use operating system shell
                startInfo.Verb = "open";
                Process proc = new Process();
                proc.StartInfo = startInfo;
                proc.Start();
                proc.WaitForExit(10000); //Max 10s.
            }
            catch (Exception e)
            {
                throw new Exception("Failed to open file " + filename, e);
            }
        }

    }

}
