/*
 * Maps baud-rate strings to two-character command codes and back, using two switch tables that
 * mirror each other.
 */
namespace ZalraNo.Connection {
    public class COM_HelperClass {

        /// <summary>
        /// Converts a string to its command code.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string BaudStringToCommandCode(string val) {

            switch (val) {
                case "230400":
                    return "03";
                case "115200":
                    return "07";
                case "57600":
                    return "0F";
                case "19200":
                    return "2F";
                case "9600":
                    return "5F";
                // Any unlisted string, including null or empty, falls back to the 57600 code "0F",
                // so the method never throws on bad input.
                default:
                    return "0F";
            }

        }

        /// <summary>
        /// Converts a command code to its string representation.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string CommandCodeToBaudString(string val) {

            switch (val) {
                case "03":
                    return "230400";
                case "07":
                    return "115200";
                case "0F":
                    return "57600";
                case "2F":
                    return "19200";
                case "5F":
                    return "9600";
                // Unknown codes map to "57600", the same rate the other method falls back to, so
                // unknown input on either side ends at 57600.
                default:
                    return "57600";
            }

        }
    }
}
