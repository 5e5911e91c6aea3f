/*
 * Converts Calrevel-format data into model objects and back: text parameter files, event lines and
 * fixed-layout binary responses. It also formats numbers, durations and times for display.
 * Parameter text is one line per entry, a two-character key followed by its value, ended by a "$"
 * line. The shared sysParams table decides, by each key's Type, how the value is converted. Binary
 * responses are read by small Parse* helpers that take a ref index cursor and advance it by the
 * bytes they consume, so a caller chains them in the order of the layout. The display helpers read
 * the shared nfiView format, which callers may replace through NfiView.
 */
namespace ZalraNo.Parsing
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Text.RegularExpressions;

    using ZalraNo;
    using ZalraNo.Model;
    using ZalraNo.Model.Event;
    using ZalraNo.Utils;

    /// <summary>
    /// Parser for Calrevel formatted data.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// String names for the SPC value formats, spelled like the Parameter.ParameterType
        /// members; GetDataAsHashTable compares configuration values against SPC_STR.
        /// </summary>
        public const string SPC_AF = "AF";

        public const string SPC_AUS = "AUS";

        public const string SPC_AUC = "AUC";

        public const string SPC_UC = "UC";

        public const string SPC_STR = "STR";

        public const string SPC_TF = "TF";

        public const string SPC_BAUD = "BAUD";

        private static NumberFormatInfo standardNumberFormat = new NumberFormatInfo();

        /// <summary>
        /// Table of known parameter keys and their types, shared by every caller. ParseParameters
        /// refuses to run while it is empty, and ParseParam passes values through unchanged for
        /// keys it lacks.
        /// </summary>
        private static SystemParameters sysParams = new SystemParameters();

        /// <summary>
        /// Number format used by DoubleToUnit and UnitStringToDouble; set by the static constructor
        /// and replaceable through NfiView.
        /// </summary>
        private static NumberFormatInfo nfiView = new NumberFormatInfo();

        private static MatchEvaluator v;

        /// <summary>
        /// Gets a loaded instance of SystemParameters.
        /// Use for parsing and the viewing of parameters
        /// </summary>
        public static SystemParameters SysParams
        {
            get
            {
                // Returns the shared instance itself, not a copy, so what callers see here is
                // exactly what the parse methods consult.
                return sysParams;
            }
        }

        static Parser()
        {
            standardNumberFormat.NumberDecimalSeparator = ".";
            // The UI culture's NumberFormat may be read-only, so it is cloned before
            // NumberDecimalDigits is changed; later changes to the thread culture are not picked
            // up.
            nfiView = (NumberFormatInfo)System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.Clone();
            nfiView.NumberDecimalDigits = 2;
        }

        public static System.Text.Encoding GetEncoding()
        {
            // Code page 28591 is used by ByteArr2String, GetDataAsHashTable and the StreamReader
            // in ParseParameters; the binary field helpers further down decode with ASCII instead.
            return System.Text.Encoding.GetEncoding(28591);
        }

        public static string ByteArr2String(byte[] bytes)
        {
            try
            {
                string res = GetEncoding().GetString(bytes);
                // Everything from the first '\0' onward is dropped, so a fixed-size buffer padded
                // with zeros yields only its text; a buffer starting with '\0' gives an empty
                // string.
                if (res.IndexOf('\0') != -1)
                {
                    res = res.Substring(0, res.IndexOf('\0'));
                }

                return res;
            }
            catch (Exception e)
            {
                throw new CalrevelParsingException("Failed to convert byte array to string" + bytes.ToString(), e);
            }
        }

        public static string AsciiWithEscapeToString(string ascii)
        {
            Regex regEx = new Regex("\\\\u([0-9A-F]{4})");
            return regEx.Replace(ascii, (match) =>
            {
                // Substring(2) drops the backslash and 'u', leaving the four hex digits that are
                // parsed into a UTF-16 code unit.
                return ((char)Int32.Parse(match.Value.Substring(2), NumberStyles.HexNumber)).ToString();
            });
        }

        public static string StringToAsciiWithEscape(string s)
        {
            // Uses four uppercase hex digits, the same shape AsciiWithEscapeToString matches, so
            // the two round-trip.
            return StringToAsciiWithEscape(s, "\\u{0}", "X4");
        }

        public static string StringToAsciiWithEscape(string s, string escapeFormat, string numberFormat)
        {
            char[] chars = s.ToCharArray();
            List<char> nonAsciiChars = new List<char>();
            foreach (char c in chars)
            {
                // Distinct code units above 127 are collected first, so each one is replaced once
                // across the whole string; each half of a surrogate pair is escaped on its own.
                if (c > 127 && !nonAsciiChars.Contains(c))
                {
                    nonAsciiChars.Add(c);
                }
            }

            foreach (char c in nonAsciiChars)
            {
                int code = c;
                s = s.Replace(c.ToString(), String.Format(escapeFormat, code.ToString(numberFormat)));
            }

            return s;
        }

        /// <summary>
        /// Parses a string to an Event
        /// </summary>
        /// <param name="s"></param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns></returns>
        public static Event ParseEvent(string s)
        {
            //memos{hex_id}; SC; StorageOn; AF0; AF1; AF2; AF3; AF4; AF5; AF6; AF7; AF8; AF9; S0; S1; S2; "Power on";
            try
            {
                // A limit of 19 keeps any ';' inside the trailing text in the last portion instead
                // of splitting it further.
                string[] portions = s.Split(new char[] { ';' }, 19);
                // A line with fewer than 18 separators fails here; the throw is caught below and
                // wrapped again as "Parse failed."
                if (portions.Length < 19)
                {
                    throw new CalrevelParsingException("Less than 19 substrings");
                }

                Event newEvent = new Event();
                // The id and the three later integer fields are hexadecimal, so "1F" becomes 31.
                newEvent.EventId = Int32.Parse(portions[0], System.Globalization.NumberStyles.HexNumber);
                // The date, time and milliseconds arrive as three separate fields; rejoining them
                // with ';' gives the "yyyy-MM-dd;HH:mm:ss;fff" shape that string2DateTime reads by
                // position.
                string dateTimeString = portions[1] + ";" + portions[2] + ";" + portions[3];
                newEvent.Time = string2DateTime(dateTimeString);
                newEvent.EventType = portions[4];
                // Ten consecutive AF-format fields, each read by SpcAFToDouble, so a "Nan..."
                // field becomes NaN rather than an error.
                newEvent.F0 = SpcAFToDouble(portions[5]);
                newEvent.F1 = SpcAFToDouble(portions[6]);
                newEvent.F2 = SpcAFToDouble(portions[7]);
                newEvent.F3 = SpcAFToDouble(portions[8]);
                newEvent.F4 = SpcAFToDouble(portions[9]);
                newEvent.F5 = SpcAFToDouble(portions[10]);
                newEvent.F6 = SpcAFToDouble(portions[11]);
                newEvent.F7 = SpcAFToDouble(portions[12]);
                newEvent.F8 = SpcAFToDouble(portions[13]);
                newEvent.F9 = SpcAFToDouble(portions[14]);
                newEvent.S0 = Int32.Parse(portions[15], System.Globalization.NumberStyles.HexNumber);
                newEvent.S1 = Int32.Parse(portions[16], System.Globalization.NumberStyles.HexNumber);
                newEvent.S2 = Int32.Parse(portions[17], System.Globalization.NumberStyles.HexNumber);
                // The remainder of the line is kept as it is, including any trailing ';' or
                // quotes.
                newEvent.Text = portions[18];
                return newEvent;
            }
            catch (Exception e)
            {
                // Any failure, including a bad hex or date field, surfaces as a
                // CalrevelParsingException with the original as inner exception.
                throw new CalrevelParsingException("Parse failed.", e);
            }
        }

        /// <summary>
        /// Converts given String in format major.minor.build.revision to an array of ints
        /// </summary>
        /// <param name="versionString">in format major.minor.build.revision</param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns>ints representing the versions</returns>
        public static int[] VersionStringToIntArray(string versionString)
        {
            // Each part is parsed as hexadecimal, so "1.A.0.3" gives {1, 10, 0, 3}. Parts after
            // the fourth are ignored, and fewer than four parts makes the indexing below throw.
            string[] versionStrings = versionString.Split(new Char[] { '.' });
            int[] versions = new int[4];
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    versions[i] = Int32.Parse(versionStrings[i], System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch
            {
                throw;
            }

            return versions;
        }

        /// <summary>
        /// Converts a string in SPC format for DateTime to a DateTime object
        /// </summary>
        /// <param name="strVal">date time string in SPC format</param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns>Parsed DateTime object</returns>
        public static DateTime string2DateTime(string strVal)
        {
            try
            {
                DateTime retDateTime;
                // Fields are read by fixed position, so any single separator character works: year
                // 0-3, month 5-6, day 8-9, hour 11-12, minute 14-15, second 17-18, milliseconds
                // 20-22.
                string year = strVal.Substring(0, 4);
                string month = strVal.Substring(5, 2);
                string day = strVal.Substring(8, 2);
                string hour = "0";
                string minute = "0";
                string second = "0";
                string millisecond = "0";
                // A date-only string of ten characters gives midnight. A string longer than ten
                // but shorter than 19 fails in Substring and is wrapped below.
                if (strVal.Length > 10)
                {
                    hour = strVal.Substring(11, 2);
                    minute = strVal.Substring(14, 2);
                    second = strVal.Substring(17, 2);
                    // Milliseconds are read only past character 19, so a 19-character "date;time"
                    // string gets zero milliseconds.
                    if (strVal.Length > 19)
                    {
                        millisecond = strVal.Substring(20, 3);
                    }
                }

                // Out-of-range parts, such as month 13, make the DateTime constructor throw; that
                // is reported by the same wrapped exception as text that is not a number.
                retDateTime = new DateTime(Int32.Parse(year), Int32.Parse(month), Int32.Parse(day), Int32.Parse(hour), Int32.Parse(minute), Int32.Parse(second), Int32.Parse(millisecond));
                return retDateTime;
            }
            catch (Exception e)
            {
                throw new CalrevelParsingException("Failed to parse string as DateTime, string: " + strVal, e);
            }
        }

        /// <summary>
        /// Takes a double and converts it to a string in SPC format for AF
        /// </summary>
        /// <param name="d">the double to convert</param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns>a string in SPC format</returns>
        public static string DoubleToSpcAF(double d)
        {
            try
            {
                // The sign is split off first so the scaling below only handles positive
                // magnitudes.
                string sign = "+";
                if (d < 0)
                {
                    sign = "-";
                    d = -d;
                }

                string addOn;
                int exponent = 0;
                if (d == 0)
                {
                    // Zero would never reach the 1..10 range by repeated multiplying, so it gets a
                    // fixed string.
                    return "+0.000E+00";
                }

                // The test uses the value rounded to three decimals because that is what gets
                // printed. 9.9996 rounds to 10.000, so it is divided once to 0.99996 with exponent
                // 1 and prints "+1.000E+01" rather than "+10.000E+00". 2500 divides three times to
                // "+2.500E+03".
                if (Math.Round(d, 3, MidpointRounding.AwayFromZero) >= 10)
                {
                    while (Math.Round(d, 3, MidpointRounding.AwayFromZero) >= 10)
                    {
                        d /= 10;
                        exponent += 1;
                    }

                    addOn = "E+" + exponent.ToString("00");
                }
                else if (d < 1)
                {
                    // Values below one are scaled up and the exponent counts the steps, so 0.05
                    // becomes 5 with exponent 2 and prints "+5.000E-02".
                    while (d < 1)
                    {
                        d *= 10;
                        exponent += 1;
                    }

                    // Scaling up can land on a mantissa that rounds to 10. 0.0099996 reaches
                    // 9.9996 at exponent 3, so it is stepped back to 0.99996 and exponent 2,
                    // giving "+1.000E-02".
                    if (Math.Round(d, 3, MidpointRounding.AwayFromZero) >= 10)
                    {
                        d /= 10;
                        exponent -= 1;
                    }

                    addOn = "E-" + exponent.ToString("00");
                }
                else 
                {
                    addOn = "E+" + exponent.ToString("00");
                }

                // The exponent always has at least two digits because of the "00" format, giving
                // "E+03" or "E-02".
                string retStr = sign + d.ToString("0.000") + addOn;

                // The current culture's decimal separator may be a comma, and the SPC format
                // always needs a point.
                return retStr.Replace(',', '.');
            }
            catch (Exception e)
            {
                throw new CalrevelParsingException("Failed to convert double " + d.ToString() + " to SpcAF", e);
            }
        }

        /// <summary>
        /// Will try to convert a string in SPC format for AF to a double.
        /// </summary>
        /// <param name="spcVal">the string to convert</param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns>the parsed double object</returns>
        public static double SpcAFToDouble(string spcVal)
        {
            double retDouble = 0;
            try
            {
                // Only this exact capitalization is recognized, and it is checked before the
                // positional reads, which would fail on it.
                if (spcVal.StartsWith("Nan"))
                {
                    return Double.NaN;
                }

                // The layout is fixed: sign at 0, one integer digit at 1, a separator at 2 that is
                // skipped, three decimals at 3-5, 'E' at 6 that is skipped, the exponent sign at
                // 7, and exponent digits from 8 on.
                string sign = spcVal.Substring(0, 1);
                string intPart = spcVal.Substring(1, 1);
                string decPart = spcVal.Substring(3, 3);
                string exponentSign = spcVal.Substring(7, 1);
                string exponent = spcVal.Substring(8);

                // The digits are joined and divided by 1000 so the separator character never goes
                // to Double.Parse. For "-1.234E+02", "1234" / 1000 = 1.234, times 100 = 123.4,
                // then negated to -123.4.
                retDouble = Double.Parse(intPart + decPart);
                retDouble /= 1000;
                int exp = Int32.Parse(exponent);
                // An exponent sign other than '+' or '-' leaves the mantissa unscaled instead of
                // failing.
                if (exponentSign.Equals("+"))
                {
                    retDouble *= Math.Pow(10, exp);
                }
                else if (exponentSign.Equals("-"))
                {
                    retDouble /= Math.Pow(10, exp);
                }

                if (sign.Equals("-"))
                {
                    retDouble = -retDouble;
                }
            }
            catch (Exception e)
            {
                throw new CalrevelParsingException("Failed to parse double " + spcVal, e);
            }

            return retDouble;
        }

		/// <summary>
		/// Parses parameters from a byte array containing Calrevel formatted data (SPC-files)
		/// </summary>
		/// <param name="bytes"></param>
		/// <exception cref="CalrevelParsingException"></exception>
		/// <returns></returns>
		public static ParameterCollection ParseParameters(byte[] bytes)
		{
			try
			{
			// The MemoryStream is disposed here, and the StreamReader in the stream overload
			// disposes it as well; disposing twice is harmless.
			using (MemoryStream ms = new MemoryStream(bytes))
			{
				return ParseParameters(ms);
			}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Parses parameters from a byte array containing Calrevel formatted data (SPC-files)
		/// </summary>
		/// <param name="bytes"></param>
		/// <exception cref="CalrevelParsingException"></exception>
		/// <returns></returns>
		public static ParameterCollection ParseParameters(byte[] bytes, bool skipoverFailedParsings)
		{
			try
			{
			using (MemoryStream ms = new MemoryStream(bytes))
			{
				return ParseParameters(ms, skipoverFailedParsings);
			}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Parses parameters from a stream containing Calrevel formatted data (SPC-files)
		/// </summary>
		/// <param name="stream"></param>
		/// <exception cref="CalrevelParsingException"></exception>
		/// <returns></returns>
		public static ParameterCollection ParseParameters(Stream stream)
        {
            // Without skipping, the first value that cannot be converted aborts the whole parse,
            // except for key X2.
            return ParseParameters(stream, false);
        }

        /// <summary>
        /// Parses parameters from a stream containing Calrevel formatted data (SPC-files)
        /// </summary>
        /// <param name="stream"></param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns></returns>
        public static ParameterCollection ParseParameters(Stream stream, bool skipOverFailedParsings)
        {
            // Without a parameter table no key could be typed, so this refuses to parse at all.
            if (sysParams.Count == 0)
            {
                throw new CalrevelParsingException("Failed to parse parameters, no system parameters loaded");
            }

            ParameterCollection parameters = new ParameterCollection();

            // Disposing the StreamReader also closes the caller's stream, so the stream cannot be
            // read again after this call.
            using (StreamReader strRead = new StreamReader(stream, GetEncoding()))
            {
                string line = strRead.ReadLine();
                // Reading stops at the first line starting with "$" or at end of input, so
                // anything after the terminator is ignored.
                while (line != null && !line.StartsWith("$"))
                {
                    // to make sure we can read files where last line is missing $
                    if (line.Length > 2)
                    {
                        // The key is always the first two characters. A line of exactly two
                        // characters has no value and is skipped by the length check above.
                        string key = line.Substring(0, 2);
                        // TrimStart with an empty array removes leading whitespace, so "A1  12"
                        // gives key "A1" and value "12".
                        string valStr = line.Substring(2).TrimStart(new char[] {});

                        if (sysParams.ContainsKey(key))
                        {
                            // If conversion fails and is tolerated below, this placeholder object
                            // is what gets stored for the key.
                            object val = new object();
                            Parameter.ParameterType paramType = sysParams[key].Type;
                            try
                            {
                                switch (paramType)
                                {
                                    case Parameter.ParameterType.AF:
                                        // An AF value containing a space is treated as unset and
                                        // stored as Double.MaxValue instead of being parsed; "Nan"
                                        // values still go to SpcAFToDouble, which returns NaN.
                                        if (valStr.Contains(" ") && !valStr.StartsWith("Nan"))
                                        {
                                            val = Double.MaxValue;
                                        }
                                        else
                                        {
                                            val = SpcAFToDouble(valStr);
                                        }

                                        break;
                                    case Parameter.ParameterType.BAUD:
                                        // Only the five codes in SPCValueToBaudString are
                                        // accepted; any other code throws and falls into the catch
                                        // below.
                                        val = SPCValueToBaudString(valStr);
                                        break;
                                    case Parameter.ParameterType.AUS:
                                    case Parameter.ParameterType.AUC:
                                    case Parameter.ParameterType.UC:
                                        val = valStr;
                                        break;
                                    case Parameter.ParameterType.STR:
                                        // STR values are written with a trailing '\0' by the
                                        // byte-array serializer, so every '\0' is removed on
                                        // reading.
                                        val = valStr.Replace("\0", "");
                                        break;
                                    case Parameter.ParameterType.TF:
                                        // TF values must fit the fixed positions string2DateTime
                                        // reads.
                                        val = string2DateTime(valStr);
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                // Failures are swallowed when skipping is requested or when the
                                // key is X2; the placeholder object is then still added below.
                                if (skipOverFailedParsings == false && key.Equals("X2") == false)
                                {
                                    throw new CalrevelParsingException("Failed to parse parameter " + key + " as type " + paramType.ToString(), e);
                                }
                            }

                            // The converted value's runtime type follows the parameter type:
                            // double for AF, string for BAUD, AUS, AUC, UC and STR, and DateTime
                            // for TF.
                            parameters.Add(key, val);
                        }
                        else
                        {
                            // Unknown keys are listed separately and also stored as their raw
                            // text, so they can be written back unchanged.
                            parameters.NotRecognizedParameters.Add(key);
                            parameters.Add(key, valStr);
                        }
                    }

                    line = strRead.ReadLine();
                }
            }

            return parameters;
        }

        /// <summary>
        /// Can be used to parse single parameters
        /// </summary>
        /// <param name="key"></param>
        /// <param name="valString">value string</param>
        /// <exception cref="CalrevelParsingException"></exception>
        /// <returns></returns>
        public static object ParseParam(string key, string valString)
        {
            // Unknown keys return the input string as it is.
            object val = valString;
            // Unlike ParseParameters, this has no Double.MaxValue rule for AF values containing
            // spaces, so such a value goes to SpcAFToDouble. Any failure throws, with no skipping
            // or X2 exception.
            if (sysParams.ContainsKey(key))
            {
                Parameter.ParameterType paramType = sysParams[key].Type;
                try
                {
                    switch (paramType)
                    {
                        case Parameter.ParameterType.AF:
                            val = SpcAFToDouble(valString);
                            break;
                        case Parameter.ParameterType.BAUD:
                            val = SPCValueToBaudString(valString);
                            break;
                        case Parameter.ParameterType.AUS:
                        case Parameter.ParameterType.AUC:
                        case Parameter.ParameterType.UC:
                            val = valString;
                            break;
                        case Parameter.ParameterType.STR:
                            val = valString.Replace("\0", "");
                            break;
                        case Parameter.ParameterType.TF:
                            val = string2DateTime(valString);
                            break;
                    }
                }
                catch (Exception e)
                {
                    throw new CalrevelParsingException("Failed to parse parameter " + key + " as type " + paramType.ToString(), e);
                }
            }

            return val;
        }

        public static byte[] ParseParameters(ParameterCollection parameters)
        {
            try
            {
                // NaN AF values are passed to DoubleToSpcAF rather than left empty.
                return ParseParameters(parameters, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static byte[] ParseParameters(ParameterCollection parameters, bool parseNaNAsEmptyString)
        {
            string returnString = "";
            try
            {
                // first sort parameter keys
                List<string> keys = new List<string>();
                foreach (string key in parameters.Keys)
                {
                    keys.Add(key);
                }

                // Keys are written in sorted order whatever order the collection holds them in, so
                // the output for a given set of values does not depend on insertion order.
                keys.Sort();

                foreach (string key in keys)
                {
                    returnString += key;
                    // Keys missing from the parameter table are written with ToString(), which
                    // lets the raw strings kept for unrecognized keys round-trip.
                    if (sysParams.ContainsKey(key) == false)
                    {
                        returnString += parameters[key].ToString();
                    }
                    else
                    {
                        switch (sysParams[key].Type)
                        {
                            case Parameter.ParameterType.AF:
                                // The unboxing cast requires the stored value to be a double; a
                                // placeholder object or any other type throws here and is wrapped
                                // below.
                                double val = (double)parameters[key];
                                if( Double.IsNaN( val ) )
                                {
                                    // With the flag set, the break leaves only the key on the
                                    // line, so a NaN becomes an empty value.
                                    if( parseNaNAsEmptyString )
                                    {
                                        break;
                                    }
                                }

                                returnString += DoubleToSpcAF(val);
                                break;
                            case Parameter.ParameterType.BAUD:
                                // Unknown baud strings do not fail here; BaudStringToSPCValue
                                // falls back to "0F".
                                returnString += BaudStringToSPCValue((string)parameters[key]);
                                break;
                            case Parameter.ParameterType.AUS:
                            case Parameter.ParameterType.AUC:
                            case Parameter.ParameterType.UC:
                                returnString += ((string)parameters[key]);
                                break;
                            case Parameter.ParameterType.STR:
                                // The '\0' terminator appended here is what the readers strip from
                                // STR values.
                                returnString += ((string)parameters[key]) + "\0";
                                break;
                            case Parameter.ParameterType.TF:
                                // The invariant culture fixes the separators to
                                // "yyyy-MM-dd;HH:mm:ss;fff", matching the positions
                                // string2DateTime reads.
                                returnString += ((DateTime)parameters[key]).ToString("yyyy-MM-dd;HH:mm:ss;fff", CultureInfo.InvariantCulture);
                                break;
                        }
                    }

                    // Every entry, including the last, ends with CRLF, and the final "$" follows
                    // on its own line with no line break after it.
                    returnString += "\r\n";
                }

                returnString += "$";
            }
            catch (Exception e)
            {
                throw new CalrevelParsingException("Failed to make byte array from parameter collection", e);
            }

            // ASCII encoding turns any character above 127 into '?', so non-ASCII text in values
            // does not survive this step.
            return System.Text.Encoding.ASCII.GetBytes(returnString);
        }

        /// <summary>
        /// Maps the two-character device codes to display strings; any other code, including
        /// lowercase hex, throws a CalrevelGeneralException.
        /// </summary>
        public static string SPCValueToBaudString(string spcVal)
        {
            string ret;
            switch (spcVal)
            {
                case "03":
                    ret = "230400";
                    break;
                case "07":
                    ret = "115200";
                    break;
                case "0F":
                    ret = "57600";
                    break;
                case "2F":
                    ret = "19200";
                    break;
                case "5F":
                    ret = "9600";
                    break;
                default:
                    throw new CalrevelGeneralException("Failed to parse baud rate from string " + spcVal);
            }

            return ret;
        }

        /// <summary>
        /// Reverse of SPCValueToBaudString for the same five rates.
        /// </summary>
        public static string BaudStringToSPCValue(string viewVal)
        {
            string ret;
            switch (viewVal)
            {
                case "230400":
                    ret = "03";
                    break;
                case "115200":
                    ret = "07";
                    break;
                case "57600":
                    ret = "0F";
                    break;
                case "19200":
                    ret = "2F";
                    break;
                case "9600":
                    ret = "5F";
                    break;
                default:
                    // Unlike the reverse mapping, an unknown rate does not throw; it is written as
                    // the 57600 code.
                    ret = "0F";
                    break;
            }

            return ret;
        }

        /// <summary>
        /// A lighter reading of the same parameter text: values stay raw strings, and only the
        /// application configuration decides which are STR.
        /// </summary>
        public static Hashtable GetDataAsHashTable(byte[] byteArr)
        {
            Hashtable ht = new Hashtable();

            Encoding enc = GetEncoding();

            try
            {
                string parsed = enc.GetString(byteArr);
                StringReader r = new StringReader(parsed);
                string line = r.ReadLine();
                // The terminator must be a line exactly equal to "$", unlike ParseParameters,
                // which stops at any line starting with "$".
                while (line != null && !line.Equals("$"))
                {
                    if(line.Length > 2 )
                    {
                        string key = line.Substring(0, 2);
                        string value = line.Substring(2).TrimStart(new char[] { });

                        // strip null characters from parameters of STR type
                        string formatKey = key + "_FORMAT";
                        // For key "A1" the setting read is "A1_FORMAT"; a missing setting returns
                        // null and the value is kept with its '\0' characters.
                        string keyType = ConfigurationManager.AppSettings[formatKey];
                        if (keyType != null && keyType == Parser.SPC_STR)
                        {
                            value = value.Replace( "\0", "" );
                        }

                        // When a key appears more than once, the first value is kept and later
                        // ones are ignored.
                        if (!ht.ContainsKey(key))
                        {
                            ht.Add(key, value);
                        }
                    }

                    line = r.ReadLine();
                }
            }
            catch (Exception e)
            {
                throw new CalrevelParsingException("Unable to get data as Hashtable", e);
            }

            return ht;
        }

        /// <summary>
        /// Parses REAL_TIME_DATA
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static RealTimeData ParseRealTimeData(byte[] data)
        {
            try
            {
                // The no-flag overload assumes the leading status byte is present and starts
                // reading at offset 1.
                return ParseRealTimeData(data, true);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Parses REAL_TIME_EXTRA_PORT
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static RealTimeExtraPort ParseRealTimeExtraPort(byte[] data)
        {
            try
            {
                RealTimeExtraPort ret = new RealTimeExtraPort();

                int index = 0;

                // The timestamp is a 19-character field without milliseconds, so the floats start
                // at byte 19. Each float then takes four bytes in the order assigned below.
                ret.Time = ParseTimeNoMillisec(data, ref index);
                ret.Freq = ParseSingleBitConverter(data, ref index);

                ret.U1 = ParseSingleBitConverter(data, ref index);
                ret.U2 = ParseSingleBitConverter(data, ref index);
                ret.U3 = ParseSingleBitConverter(data, ref index);
                ret.PhU2 = ParseSingleBitConverter(data, ref index);
                ret.PhU3 = ParseSingleBitConverter(data, ref index);

                ret.I1 = ParseSingleBitConverter(data, ref index);
                ret.I2 = ParseSingleBitConverter(data, ref index);
                ret.I3 = ParseSingleBitConverter(data, ref index);
                ret.PhI1 = ParseSingleBitConverter(data, ref index);
                ret.PhI2 = ParseSingleBitConverter(data, ref index);
                ret.PhI3 = ParseSingleBitConverter(data, ref index);

                // The four total power values are divided by 1000 on reading; the other fields are
                // stored as read.
                ret.PTotImp = ParseSingleBitConverter(data, ref index) / 1000;
                ret.PTotExp = ParseSingleBitConverter(data, ref index) / 1000;
                ret.QTotImp = ParseSingleBitConverter(data, ref index) / 1000;
                ret.QTotExp = ParseSingleBitConverter(data, ref index) / 1000;
                ret.CosPhi1 = ParseSingleBitConverter(data, ref index);
                ret.CosPhi2 = ParseSingleBitConverter(data, ref index);
                ret.CosPhi3 = ParseSingleBitConverter(data, ref index);

                ret.Ifl1 = ParseSingleBitConverter(data, ref index);
                ret.Ifl2 = ParseSingleBitConverter(data, ref index);
                ret.Ifl3 = ParseSingleBitConverter(data, ref index);

                return ret;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Parses REAL_TIME_DATA
        /// </summary>
        /// <param name="data"></param>
        /// <param name="okByteIncluded"></param>
        /// <returns></returns>
        public static RealTimeData ParseRealTimeData(byte[] data, bool okByteIncluded)
        {
            try
            {
                // Offset 1 skips the leading status byte, and offset 0 is used when the caller has
                // already removed it.
                int index = 1;
                if (!okByteIncluded)
                {
                    index = 0;
                }

                RealTimeData ret = new RealTimeData();
                // The 23-character timestamp comes first, then 23 floats (92 bytes), then two more
                // timestamps and two floats, reading to offset 1 + 23 + 92 + 46 + 8 = 170 when the
                // status byte is present.
                ret.UnitTime = ParseTime(data, ref index);

                ret.U1 = ParseSingleBitConverter(data, ref index);
                ret.U2 = ParseSingleBitConverter(data, ref index);
                ret.U3 = ParseSingleBitConverter(data, ref index);
                ret.U4 = ParseSingleBitConverter(data, ref index);
                ret.PhU1 = ParseSingleBitConverter(data, ref index);
                ret.PhU2 = ParseSingleBitConverter(data, ref index);
                ret.PhU3 = ParseSingleBitConverter(data, ref index);
                ret.PhU4 = ParseSingleBitConverter(data, ref index);

                ret.I1 = ParseSingleBitConverter(data, ref index);
                ret.I2 = ParseSingleBitConverter(data, ref index);
                ret.I3 = ParseSingleBitConverter(data, ref index);
                ret.I4 = ParseSingleBitConverter(data, ref index);
                ret.PhI1 = ParseSingleBitConverter(data, ref index);
                ret.PhI2 = ParseSingleBitConverter(data, ref index);
                ret.PhI3 = ParseSingleBitConverter(data, ref index);
                ret.PhI4 = ParseSingleBitConverter(data, ref index);

                ret.PowActive = ParseSingleBitConverter(data, ref index);
                ret.PowReactive = ParseSingleBitConverter(data, ref index);
                ret.PowApparent = ParseSingleBitConverter(data, ref index);
                ret.EnergyActive = ParseSingleBitConverter(data, ref index);
                ret.EnergyReactive = ParseSingleBitConverter(data, ref index);
                ret.Frequency = ParseSingleBitConverter(data, ref index);
                ret.Unbalance = ParseSingleBitConverter(data, ref index);

                ret.DataFrom = ParseTime(data, ref index);
                ret.DataTo = ParseTime(data, ref index);

                ret.FileSize = ParseSingleBitConverter(data, ref index);
                ret.MemorySize = ParseSingleBitConverter(data, ref index);			// memory size in MB

                ret.MemorySize *= 1024 * 1024;													// memory size in bytes

                return ret;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Parses a REAL_TIME_FLICKER_HARMONICS
        /// </summary>
        /// <param name="data"></param>
        /// <param name="channels"></param>
        /// <returns></returns>
        public static RealTimeFlickerHarmonics ParseRealTimeFlickerHarmonics(byte[] data, string[] channels)
        {
            // The buffer is read from offset 16. An 8-character hex field is consumed and its
            // value discarded, then two bytes are skipped, so the 17 flicker and THD floats start
            // at offset 26.
            RealTimeFlickerHarmonics ret = new RealTimeFlickerHarmonics();
            try
            {
                int index = 16;
                // The parsed value is not kept; the call only moves the cursor past the field and
                // fails if the field is not valid hex.
                ParseHex(data, 8, ref index );
                index += 2;
                ret.Ifl_U1 = ParseSingleBitConverter(data, ref index );
                ret.Ifl_U2 = ParseSingleBitConverter(data, ref index );
                ret.Ifl_U3 = ParseSingleBitConverter(data, ref index );
                ret.Pst_U1 = ParseSingleBitConverter(data, ref index );
                ret.Pst_U2 = ParseSingleBitConverter(data, ref index );
                ret.Pst_U3 = ParseSingleBitConverter(data, ref index );

                ret.Plt_U1 = ParseSingleBitConverter(data, ref index );
                ret.Plt_U2 = ParseSingleBitConverter(data, ref index );
                ret.Plt_U3 = ParseSingleBitConverter(data, ref index );
                ret.THD_U1 = ParseSingleBitConverter(data, ref index );
                ret.THD_U2 = ParseSingleBitConverter(data, ref index );
                ret.THD_U3 = ParseSingleBitConverter(data, ref index );
                ret.THD_U4 = ParseSingleBitConverter(data, ref index );
                ret.THD_I1 = ParseSingleBitConverter(data, ref index );
                ret.THD_I2 = ParseSingleBitConverter(data, ref index );
                ret.THD_I3 = ParseSingleBitConverter(data, ref index );
                ret.THD_I4 = ParseSingleBitConverter(data, ref index );

                if (channels != null && channels.Length > 0)
                {
                    List<string> sortedChannels = new List<string>(channels);
                    // Channel order is decided by ChannelArgsComparer with argument true. The
                    // harmonics block is channel-major: 50 floats for the first channel in that
                    // order, then 50 for the next.
                    sortedChannels.Sort(new ChannelArgsComparer(true));
                    foreach (string ch in sortedChannels)
                    {
                        ret.IndHarmsByChannel.Add(ch, new double[50]);
                    }
                    
                    // Reading runs until every channel has its 50 values, so the buffer must hold
                    // 200 bytes per channel after the THD block, or ParseSingleBitConverter
                    // throws.
                    foreach (string ch in sortedChannels)
                    {
                        for (int i = 0; i < 50; i++)
                        {
                            ret.IndHarmsByChannel[ch][i] = ParseSingleBitConverter(data, ref index );
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Parses a RealTimeWaveform
        /// </summary>
        /// <param name="data"></param>
        /// <param name="channels">the channels in the response</param>
        /// <returns></returns>
        public static RealTimeWaveform ParseRealTimeWaveform(byte[] data, string[] channels)
        {
            RealTimeWaveform ret = new RealTimeWaveform();
            try
            {
                if (channels != null && channels.Length > 0)
                {
                    int index = 16 + 10;
                    // 52 bytes are not sample data, and the rest is split evenly across channels
                    // at four bytes per float. For example, 1252 bytes and 3 channels give (1252 -
                    // 52) / 4 / 3 = 100 samples per channel; integer division drops any leftover
                    // bytes.
                    int measurements = ((data.Length - 52) /4 / channels.Length);
                    List<string> sortedChannels = new List<string>(channels);
                    // This comparer is built without an argument, unlike the one in
                    // ParseRealTimeFlickerHarmonics.
                    sortedChannels.Sort(new ChannelArgsComparer());
                    foreach (string ch in sortedChannels)
                    {
                        ret.WaveformsByChannel.Add(ch, new double[measurements]);
                    }
                    
                    // Samples are interleaved: each measurement holds one float per channel in
                    // sorted order before the next measurement starts.
                    for (int currMeasurement = 0; currMeasurement < measurements; currMeasurement++)
                    {
                        foreach (string ch in sortedChannels)
                        {
                            ret.WaveformsByChannel[ch][currMeasurement] = ParseSingleBitConverter(data, ref index);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Fixed widths of 10, 19, 19, 19 and 4 bytes take offsets 0-70, and the model name is
        /// whatever follows. A buffer shorter than 71 bytes makes Array.Copy throw.
        /// </summary>
        public static Versions_SC ParseVersionsSC(byte[] data)
        {
            Versions_SC ret = new Versions_SC();
            int index = 0;
            try
            {
                ret.SerialNumber = ParseStringWithNullTrunc(data, ref index, 10);
                ret.VersionTopAVR = ParseStringWithNullTrunc(data, ref index, 19);
                ret.VersionMotherBoardAVR = ParseStringWithNullTrunc(data, ref index, 19);
                ret.VersionDSP = ParseStringWithNullTrunc(data, ref index, 19);
                ret.VersionFPGA = ParseStringWithNullTrunc(data, ref index, 4);
                // The cursor is already at 71 here, so the length is the number of bytes left
                // after the fixed fields.
                ret.ModelName = ParseStringWithNullTrunc(data, ref index, data.Length - index);
            }
            catch
            {
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Each field is followed by one separator byte that is skipped: 19-byte version, 19-byte
        /// build time, 19-byte version, 19-byte build time, 79 bytes in all.
        /// </summary>
        public static Versions_PQ100 ParseVersionsPQ100(byte[] data)
        {
            Versions_PQ100 ret = new Versions_PQ100();
            int index = 0;
            try
            {
                ret.AvrVersion = ParseStringWithNullTrunc(data, ref index, 19);
                index++;
                ret.AvrBuildTime = ParseTimeNoMillisec(data, ref index);
                index++;
                ret.DspVersion = ParseStringWithNullTrunc(data, ref index, 19);
                index++;
                ret.DspBuildTime = ParseTimeNoMillisec(data, ref index);
            }
            catch
            {
                throw;
            }

            return ret;
        }

        public static string[] ParseSystemInfo(SystemInfo sysInfo)
        {
            // Slots left null mean "not set". A value counts as not set when it is IPAddress.None,
            // zero or negative, or an empty string; ports of -1 from ParseSystemInfo(byte[])
            // therefore stay null.
            string[] ret = new string[16];
            try
            {
                if (sysInfo.IP != IPAddress.None)
                {
                    ret[0] = sysInfo.IP.ToString();
                }

                if (sysInfo.Subnet != IPAddress.None)
                {
                    ret[1] = sysInfo.Subnet.ToString();
                }

                if (sysInfo.Gateway != IPAddress.None)
                {
                    ret[2] = sysInfo.Gateway.ToString();
                }

                if (sysInfo.Port > 0)
                {
                    ret[3] = sysInfo.Port.ToString();
                }

                if (sysInfo.RemoteIP != IPAddress.None)
                {
                    ret[4] = sysInfo.RemoteIP.ToString();
                }

                if (sysInfo.RemotePort > 0)
                {
                    ret[5] = sysInfo.RemotePort.ToString();
                }

                if (sysInfo.MACAddress > 0)
                {
                    ret[6] = sysInfo.DisplayMACAddress;
                }

                if (sysInfo.ComBaudRate > 0)
                {
                    ret[7] = sysInfo.ComBaudRate.ToString();
                }

                if (sysInfo.CLBaudRate > 0)
                {
                    ret[8] = sysInfo.CLBaudRate.ToString();
                }

                if (sysInfo.RS485BaudRate > 0)
                {
                    ret[9] = sysInfo.RS485BaudRate.ToString();
                }

                if (sysInfo.USBBaudRate > 0)
                {
                    ret[10] = sysInfo.USBBaudRate.ToString();
                }

                if (!String.IsNullOrEmpty(sysInfo.ModelName))
                {
                    ret[11] = sysInfo.ModelName;
                }

                if (!String.IsNullOrEmpty(sysInfo.AvrVersion))
                {
                    ret[12] = sysInfo.AvrVersion;
                }

                if (!String.IsNullOrEmpty(sysInfo.SerialNumber))
                {
                    ret[13] = sysInfo.SerialNumber;
                }

                if (sysInfo.ResetStatus > 0)
                {
                    // Reset status and FPGA are shown as two uppercase hex digits, so 10 becomes
                    // "0A".
                    ret[14] = sysInfo.ResetStatus.ToString("X2");
                }

                if (sysInfo.FPGA > 0)
                {
                    ret[15] = sysInfo.FPGA.ToString("X2");
                }
            }
            catch
            {
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Unlike ParseRealTimeWaveform, the layout is channel-major: all 1024 * periods floats of
        /// one channel come before the next, in the order of CHANNEL_NAME_ARRAY. A periods value of
        /// zero gives empty arrays.
        /// </summary>
        public static RealTimeTestWaveforms ParseRealTimeTestWaveforms(byte[] data, int periods)
        {
            RealTimeTestWaveforms ret = new RealTimeTestWaveforms();
            int index = 16 + 10;
            foreach (string ch in ret.CHANNEL_NAME_ARRAY)
            {
                ret.WaveformsByChannel.Add(ch, new double[1024 * periods]);
                for (int currMeasurement = 0; currMeasurement < 1024 * periods; currMeasurement++)
                {
                    ret.WaveformsByChannel[ch][currMeasurement] = ParseSingleBitConverter(data, ref index);
                }
            }

            return ret;
        }

        /// <summary>
        /// Parses RealTimeTestData object
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static RealTimeTestData ParseRealTimeTestData(byte[] data)
        {
            RealTimeTestData ret = new RealTimeTestData();
            try
            {
                // The header is skipped to offset 26. Fourteen shorts, one int, two shorts and two
                // bytes follow, then fifteen 12-byte ASCII floats and a 23-byte timestamp, ending
                // at offset 267.
                int index = 16 + 10;
                ret.ADU1 = ParseShortBitConverter(data, ref index);
                ret.ADU2 = ParseShortBitConverter(data, ref index);
                ret.ADU3 = ParseShortBitConverter(data, ref index);

                ret.ADI1 = ParseShortBitConverter(data, ref index);
                ret.ADI2 = ParseShortBitConverter(data, ref index);
                ret.ADI3 = ParseShortBitConverter(data, ref index);
                ret.ADI4 = ParseShortBitConverter(data, ref index);

                ret.ADHV1 = ParseShortBitConverter(data, ref index);
                ret.ADHV2 = ParseShortBitConverter(data, ref index);
                ret.ADHV3 = ParseShortBitConverter(data, ref index);

                ret.ADG1 = ParseShortBitConverter(data, ref index);
                ret.ADG2 = ParseShortBitConverter(data, ref index);
                ret.ADG3 = ParseShortBitConverter(data, ref index);
                ret.ADG4 = ParseShortBitConverter(data, ref index);

                // FREQ_CTR1 is four bytes, and FREQ_CTR2 next to it is only two.
                ret.FREQ_CTR1 = ParseIntBitConverter(data, ref index);
                ret.FREQ_CTR2 = ParseShortBitConverter(data, ref index);

                ret.NO_BAD_BLOCKS = ParseShortBitConverter(data, ref index);

                ret.FPGA_PQX1 = ParseByte(data, ref index);
                ret.FPGA_CB = ParseByte(data, ref index);

                // Each value is ten characters in SPC AF format followed by two bytes that
                // ParseAsciiFloat skips.
                ret.U1_Data = ParseAsciiFloat(data, ref index);
                ret.U2_Data = ParseAsciiFloat(data, ref index);
                ret.U3_Data = ParseAsciiFloat(data, ref index);

                ret.I1_Data = ParseAsciiFloat(data, ref index);
                ret.I2_Data = ParseAsciiFloat(data, ref index);
                ret.I3_Data = ParseAsciiFloat(data, ref index);
                ret.I4_Data = ParseAsciiFloat(data, ref index);

                ret.HV1_Data = ParseAsciiFloat(data, ref index);
                ret.HV2_Data = ParseAsciiFloat(data, ref index);
                ret.HV3_Data = ParseAsciiFloat(data, ref index);

                ret.G1_Data = ParseAsciiFloat(data, ref index);
                ret.G2_Data = ParseAsciiFloat(data, ref index);
                ret.G3_Data = ParseAsciiFloat(data, ref index);
                ret.G4_Data = ParseAsciiFloat(data, ref index);

                ret.Freq_Data = ParseAsciiFloat(data, ref index);

                // Read last, so it starts at offset 244.
                ret.Time = ParseTime(data, ref index);
            }
            catch
            {
                throw;
            }

            return ret;
        }

        public static SystemInfo ParseSystemInfo(byte[] data)
        {
            SystemInfo sysinfo = new SystemInfo();

            int index = 0;

            try
            {
                // 177 bytes covers every read below, the last being the FPGA byte at offset 176.
                if (data.Length < 177)
                {
                    throw new Exception("Data must be at least 177 bytes long");
                }

                sysinfo.IP = ParseIP(data, ref index);

                sysinfo.Subnet = ParseIP(data, ref index);
                sysinfo.Gateway = ParseIP(data, ref index);
                // The bytes are reversed before BitConverter, so on a little-endian machine the
                // first byte is the high byte: bytes 0x1F 0x90 give 8080.
                sysinfo.Port = (int)BitConverter.ToUInt16(SwapBytes( ParseBytes(data, 2, ref index)), 0);
                // A zero port becomes -1 so that ParseSystemInfo(SystemInfo) leaves its slot
                // empty.
                if (sysinfo.Port == 0)
                {
                    sysinfo.Port = -1;
                }

                sysinfo.RemoteIP = ParseIP(data, ref index);
                sysinfo.RemotePort = (int)BitConverter.ToUInt16(SwapBytes( ParseBytes(data, 2, ref index)), 0);
                if (sysinfo.RemotePort == 0)
                {
                    sysinfo.RemotePort = -1;
                }

                // Reads offsets 20-25. The baud fields then take 26-41, the model name 42-105 and
                // the version 106-124.
                sysinfo.MACAddress = ParseMacAddress(data, ref index);
                // Each four-byte field is converted by CommandsUtil.UartToBaudRate.
                sysinfo.ComBaudRate = CommandsUtil.UartToBaudRate(ParseBytes(data, 4, ref index));
                sysinfo.CLBaudRate = CommandsUtil.UartToBaudRate(ParseBytes(data, 4, ref index));
                sysinfo.RS485BaudRate = CommandsUtil.UartToBaudRate(ParseBytes(data, 4, ref index));
                sysinfo.USBBaudRate = CommandsUtil.UartToBaudRate(ParseBytes(data, 4, ref index));
                sysinfo.ModelName = ParseStringWithNullTrunc(data, ref index, 64);
                sysinfo.AvrVersion = ParseStringWithNullTrunc(data, ref index, 19);

                // skip to pos 165
                index = 165;
                // Bytes 125-164 are not read; the serial number takes 165-174.
                sysinfo.SerialNumber = ParseStringWithNullTrunc(data, ref index, 10);
                // Read directly by absolute offset, not through the cursor.
                sysinfo.ResetStatus = data[175];
                sysinfo.FPGA = data[176];
            }
            catch (Exception e)
            {
                throw e;
            }

            return sysinfo;
        }

        /// <summary>
        /// Each record is eight bytes: a two-character code, a four-hex-digit value and two skipped
        /// bytes. Reading repeats until the cursor reaches the end, so a trailing partial record
        /// makes Array.Copy throw.
        /// </summary>
        public static LicenseInfo ParseLicense(byte[] data)
        {
            LicenseInfo ret = new LicenseInfo();
            int index = 0;

            try
            {
                // all response strings are 2-bytes terminated
                while (index < data.Length)
                {
                    string command = ParseStringWithNullTrunc(data, ref index, 2);
                    // Four ASCII hex digits, so "0001" gives 1.
                    int val = ParseInt(data, ref index);
                    index += 2;
                    switch (command)
                    {
                        case "01":
                            // A feature flag is set only for a value of exactly 1; any other
                            // value, including 2, clears it.
                            ret.Inrush = (val == 1);
                            break;
                        case "02":
                            ret.FaultRecorder = (val == 1);
                            break;
                        case "03":
                            ret.DigitalOutputs = val;
                            break;
                        case "04":
                            ret.PstxIfl = (val == 1);
                            break;
                        default:
                            // An unknown code stops the whole parse, even after earlier records
                            // were read.
                            throw new Exception("Unknown a0 " + command);
                    }
                }
            }
            catch 
            {
                throw;
            }

            return ret;
        }

        /// <summary>
        /// The header is 24 bytes of ASCII hex with two separator bytes skipped after the first
        /// three fields. There is no try/catch, so the helpers' exceptions pass through unwrapped.
        /// </summary>
        public static BlockHeader ParseBlockHeader(byte[] data)
        {
            BlockHeader blockHeader = new BlockHeader();
            int index = 0;

            blockHeader.NoOfBlocksLeft = ZalraNo.Parsing.Parser.ParseInt(data, ref index);
            index += 2;	// byte '\0'

            blockHeader.BlockId = ZalraNo.Parsing.Parser.ParseInt(data, ref index);
            index += 2;	// byte '\0'
 
            blockHeader.Info = ZalraNo.Parsing.Parser.ParseShort(data, ref index);
            index += 2;	// byte '\0'

            // Eight hex digits read as a long, so values up to 0xFFFFFFFF fit.
            blockHeader.DataLength = ZalraNo.Parsing.Parser.ParseLong(data, ref index);
            
            return blockHeader;
        }

        /// <summary>
        /// Copies a raw slice and advances the cursor; a slice running past the end throws before
        /// the cursor moves.
        /// </summary>
        private static byte[] ParseBytes(byte[] data, int noOfBytes, ref int index)
        {
            byte[] ret = new byte[noOfBytes];
            try
            {
                Array.Copy(data, index, ret, 0, noOfBytes);
                index += noOfBytes;
            }
            catch
            {
                throw;
            }

            return ret;
        }

        /// <summary>
        /// OK, here we assume that the MAC address is returned as a ulong which will have 8 bytes
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private static ulong ParseMacAddress(byte[] data, ref int index)
        {
            try
            {
                byte[] ret = new byte[8];
                // The six MAC bytes go into positions 2-7, leaving the top two bytes zero once the
                // array is reversed.
                Array.Copy(data, index, ret, 2, 6);
                index += 6;

                // After reversal on a little-endian machine, bytes 00 11 22 33 44 55 read as
                // 0x001122334455, with the first byte most significant.
                ret = SwapBytes(ret);

                return BitConverter.ToUInt64(ret, 0);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reverses the whole array, not pairs; for two bytes it swaps them, and for eight it
        /// reverses all eight.
        /// </summary>
        private static byte[] SwapBytes(byte[] b1)
        {
            byte[] b2 = new Byte[b1.Length];
            for (int i = 0; i < b1.Length; i++)
            {
                b2[b1.Length - 1 - i] = b1[i];
            }

            return b2;
        }

        private static IPAddress ParseIP(byte[] data, ref int index)
        {
            try
            {
                byte[] bytes = new byte[4];
                Array.Copy(data, index, bytes, 0, 4);
                IPAddress ret = new IPAddress(bytes);
                // An all-zero address is reported as IPAddress.None, which the display code treats
                // as not set.
                if (ret.ToString().Equals("0.0.0.0"))
                {
                    ret = IPAddress.None;
                }

                index += 4;

                return ret;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The cursor moves 12 bytes, ten characters of value plus two separator bytes. On failure
        /// it is left at the start of the field, which is the index in the message.
        /// </summary>
        public static double ParseAsciiFloat(byte[] data, ref int index)
        {
            double ret = Double.NaN;
            try
            {
                Encoding ascii = Encoding.ASCII;
                ret = SpcAFToDouble(ascii.GetString(data, index, 10));
                index += 10 + 2;
            }
            catch (Exception e)
            {
                throw new Exception("Parse ASCII Float failed at index " + index.ToString(), e);
            }

            return ret;
        }

        /// <summary>
        /// Parses a float (single precision floating point IEEE754 32-bit)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static double ParseSingleBitConverter(byte[] data, ref int index)
        {
            try
            {
                // BitConverter uses the machine's byte order; the value is widened from float to
                // double.
                double ret = BitConverter.ToSingle(data, index);
                index += 4;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse double failed at index " + index.ToString(), e);
            }
        }

        public static short ParseShortBitConverter(byte[] data, ref int index)
        {
            try
            {
                // Two raw bytes in machine byte order.
                short ret = BitConverter.ToInt16(data, index);
                index += 2;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse double failed at index " + index.ToString(), e);
            }
        }

        public static int ParseIntBitConverter(byte[] data, ref int index)
        {
            try
            {
                // Four raw bytes in machine byte order, unlike ParseInt, which reads four ASCII
                // hex characters.
                int ret = BitConverter.ToInt32(data, index);
                index += 4;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse int failed at index " + index.ToString(), e);
            }
        }

        private static int ParseHex(byte[] data, int noOfBytes, ref int index)
        {
            try
            {
                // The field is ASCII hex text; eight characters can exceed Int32, and "80000000"
                // or above makes Int32.Parse throw.
                int ret = Int32.Parse(Encoding.ASCII.GetString(data, index, noOfBytes), NumberStyles.HexNumber);
                index += noOfBytes;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parsing hex number failed at index " + index.ToString(), e);
            }
        }

        public static long ParseLong(byte[] data, ref int index)
        {
            try
            {
                // Eight ASCII hex characters, so the result stays between 0 and 0xFFFFFFFF.
                long ret = Int64.Parse(Encoding.ASCII.GetString(data, index, 8), NumberStyles.HexNumber);
                index += 8;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse long failed at index " + index.ToString(), e);
            }
        }

        public static int ParseInt(byte[] data, ref int index)
        {
            try
            {
                // Four ASCII hex characters, so the result ranges from 0 to 65535.
                int ret = Int32.Parse(Encoding.ASCII.GetString(data, index, 4), NumberStyles.HexNumber);
                index += 4;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse int failed at index " + index.ToString(), e);
            }
        }

        public static short ParseShort(byte[] data, ref int index)
        {
            try
            {
                // Two ASCII hex characters, so the result ranges from 0 to 255.
                short ret = Int16.Parse(Encoding.ASCII.GetString(data, index, 2), NumberStyles.HexNumber);
                index += 2;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse short failed at index " + index.ToString(), e);
            }
        }

        public static byte ParseByte(byte[] data, ref int index)
        {
            try
            {
                // One raw byte with no conversion.
                byte ret = data[index];
                index += 1;
                return ret;
            }
            catch (Exception e)
            {
                throw new Exception("Parse byte failed at index " + index.ToString(), e);
            }
        }

        public static DateTime ParseTime(byte[] data, ref int index)
        {
            string s = "";
            try
            {
                // A 23-character field holds the date, time and milliseconds at the positions
                // string2DateTime expects.
                s = ParseStringWithNullTrunc(data, ref index, 23);
                return string2DateTime(s);
            }
            catch (Exception e)
            {
                throw new Exception("Failed to parse DateTime at index " + index.ToString(), e);
            }
        }

        public static DateTime ParseTimeNoMillisec(byte[] data, ref int index)
        {
            string s = "";
            try
            {
                s = ParseStringWithNullTrunc(data, ref index, 19);
                // The 19-character field lacks milliseconds, and appending ";000" brings it to the
                // 23 characters that string2DateTime reads with zero milliseconds.
                return string2DateTime(s + ";000");
            }
            catch (Exception e)
            {
                throw new Exception("Failed to parse DateTime at index " + index.ToString(), e);
            }
        }

        public static Event ParseEvent(byte[] data, ref int index)
        {
            string s = "";
            try
            {
                // Each event occupies a fixed 256-byte field; the text left after padding is
                // removed goes to ParseEvent(string).
                s = ParseStringWithNullTrunc(data, ref index, 256);
                return ParseEvent(s);
            }
            catch (Exception e)
            {
                throw new Exception("Failed to parse event at index " + index.ToString(), e);
            }
        }

        /// <summary>
        /// Despite the name, it does not stop at the first '\0'. All noOfBytes bytes are consumed,
        /// and every '\0' is removed wherever it occurs.
        /// </summary>
        public static string ParseStringWithNullTrunc(byte[] data, ref int index, int noOfBytes)
        {
            try
            {
                string ret = "";
                byte[] strData = new byte[noOfBytes];
                Array.Copy(data, index, strData, 0, noOfBytes);

                index += noOfBytes;

                // ASCII decoding turns bytes above 127 into '?'. Trim runs before the '\0'
                // removal, so whitespace followed by '\0' padding survives: "AB \0\0" becomes "AB
                // ".
                ret = Encoding.ASCII.GetString(strData).Trim();

                ret = ret.Replace("\0", "");

                return ret;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Replacing this changes how every DoubleToUnit and UnitStringToDouble call formats and
        /// parses numbers.
        /// </summary>
        public static NumberFormatInfo NfiView
        {
            get
            {
                return nfiView;
            }

            set
            {
                nfiView = value;
            }
        }

        public static string SecondsToTimeString(double d)
        {
            // Up to 60 seconds the value is shown with unit prefixes through DoubleToUnit, so 42
            // gives "42.000 s" and 0.005 gives "5.0000 ms".
            if (d > 60)
            {
                string ret = "";
                // A TimeSpan tick is 100 ns, so seconds times 10,000,000 gives ticks; the fraction
                // below one tick is truncated.
                TimeSpan ts = new TimeSpan((Int64)(d * 10000000));
                if (ts.Days > 0)
                {
                    ret += ts.Days.ToString() + " d ";
                }

                if (ts.Hours > 0)
                {
                    ret += ts.Hours.ToString() + " h ";
                }

                // Days and hours appear only when non-zero, but minutes and seconds are always
                // shown, so 3725 gives "1 h 2 min 5 s".
                ret += ts.Minutes.ToString() + " min ";
                ret += ts.Seconds.ToString() + " s";
                return ret;
            }

            return DoubleToUnit(d, "s");
        }

        public static string SecondsToTimeStringShort(double d)
        {
            string s = SecondsToTimeString(d);

            string[] strArr = s.Split(new char[] { ' ' });
            // Keeps only the first two number-and-unit pairs: "1 d 3 h 5 min 9 s" becomes "1 d 3
            // h", while "2 min 5 s" has four parts and is returned as is.
            if (strArr.Length > 4)
            {
                return String.Format("{0} {1} {2} {3}", strArr);
            }

            return s;
        }

        /// <summary>
        /// Uses the shared nfiView for number formatting.
        /// </summary>
        public static string DoubleToUnit(double d, string unit, bool includeNumberString)
        {
            return DoubleToUnit(d, unit, includeNumberString, nfiView);
        }

        public static string DoubleToUnit(double d, string unit)
        {
            return DoubleToUnit(d, unit, true);
        }

        public static string DoubleToUnit(double d, string unit, bool includeNumberString, IFormatProvider formatProvider)
        {
            if (Double.IsNaN(d))
            {
                return "";
            }

            // The sign is printed separately with a space, and the magnitude goes through the
            // three-argument overload, which formats with nfiView rather than the formatProvider
            // passed in.
            if (d < 0)
            {
                return "- " + DoubleToUnit(Math.Abs(d), unit, includeNumberString);
            }

            // Zero skips prefix selection and later gets format "F0", giving "0 s". Values from
            // 0.01 up to but not including 1000 get no prefix.
            if (d != 0 )
            {
                // Below 1e-5 the value is multiplied by a million and shown in µ, so 2e-6 becomes
                // 2 µ; from 1e-5 up to 0.01 it is shown in m.
                if (d < 0.00001)
                {
                    d *= 1000000; unit = "µ" + unit;
                }
                else if (d < 0.01)
                {
                    d *= 1000; unit = "m" + unit;
                }
                else if (d >= 1e12)
                {
                    d = d / 1e12; unit = "T" + unit;
                }
                else if (d >= 1e9)
                {
                    d = d / 1e9; unit = "G" + unit;
                }
                else if (d >= 1e6)
                {
                    d = d / 1e6; unit = "M" + unit;
                }
                else if (d >= 1000)
                {
                    d = d / 1000; unit = "k" + unit;
                }
            }

            // Later checks override earlier ones, so the smallest matching threshold decides the
            // format: 2.5 gives "F4", and 2500 V scaled to 2.5 gives "2.5000 kV".
            string formatString = "F0";

            if (d > 0)
            {
                if (d < 1000)
                {
                    formatString = "F2";
                }

                if (d < 100)
                {
                    formatString = "F3";
                }

                if (d < 10)
                {
                    formatString = "F4";
                }

                if (d < 0.1)
                {
                    formatString = "F5";
                }

                if (d < 0.01)
                {
                    formatString = "F6";
                }

                // A value still below 0.001 after scaling, which can happen only with the µ
                // prefix, for example 1e-10 giving 1e-4, switches to exponential notation with
                // three decimals.
                if (d < 0.001)
                {
                    formatString = "e3";
                }
            }

            // With includeNumberString false, only the prefixed unit is returned, such as "kV".
            string ret = includeNumberString ? d.ToString(formatString, formatProvider) + " " : "";
            return ret + unit;
        }

        /// <summary>
        /// Expects "number unit" separated by a single space, with the number in nfiView's format.
        /// </summary>
        public static double UnitStringToDouble(string unitstring)
        {
            try
            {
                string[] unitArr = unitstring.Split(new char[] { ' ' });
                double value = Double.Parse(unitArr[0], nfiView);
                string unit = unitArr[1];
                // A prefix is recognized only when the unit is longer than one character, so "m"
                // on its own is not scaled. Only the µ and m prefixes are undone; k, M, G and T
                // leave the number as written.
                if (unit.Length > 1)
                {
                    if (unit.StartsWith("µ"))
                    {
                        value = value / 1000000;
                    }
                    else if (unit.StartsWith("m"))
                    {
                        value = value / 1000;
                    }
                }

                return value;
            }
            catch
            {
            }

            // Any failure, such as a missing unit part or an unparsable number, returns NaN
            // instead of throwing.
            return Double.NaN;
        }

        public static string DateTimeToString(DateTime time)
        {
            // Includes milliseconds by default.
            return DateTimeToString(time, true);
        }

        public static string DateTimeToString(DateTime time, bool includeMilliSeconds)
        {
            string longTimePattern = DateTimeFormatInfo.CurrentInfo.LongTimePattern;

            if (includeMilliSeconds)
            {
                string decSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

                // sets seconds to .fff instead of :ss
                longTimePattern = Regex.Replace(longTimePattern, "(:ss|:s)", string.Format("$1{0}fff", decSeparator));
            }
                        
            // The date uses the culture's short date format; the time uses the long time pattern,
            // which was extended with milliseconds above when requested. In a pattern with no ":s"
            // or ":ss", no milliseconds are added.
            return time.ToString("d") + " " + time.ToString(longTimePattern);
        }

        /// <summary>
        /// Gives a shorter, relative form for recent times and falls back to the day and month for
        /// older ones.
        /// </summary>
        public static string DateTimeToStringAdapted(DateTime time)
        {
            // The min and max sentinels are shown as a dash instead of a date.
            if (time == DateTime.MinValue || time == DateTime.MaxValue)
            {
                return " - ";
            }

            string str = Parser.DateTimeToString(time);
            TimeSpan ts = DateTime.Now - time;
            double days = Math.Abs(ts.TotalDays);
            string year = (time.Year == DateTime.Now.Year) ? "" : (" " + time.Year.ToString());
            // The absolute difference is used, so future times within 24 hours are also treated as
            // today.
            if (days < 1)
            {
                // Within 24 hours, an equal day-of-month can only mean the same calendar date,
                // since consecutive dates never share a day number.
                if (time.Day == DateTime.Now.Day)
                {
                    str = AppTextsCalrevel.TODAY + " " + time.ToLongTimeString();
                    return str;
                }
            }

            // Under two weeks away the weekday is added. The year appears only when it differs
            // from the current year.
            if (days < 14)
            {
                str = time.ToString("ddd") + " " + time.ToString("d MMM") + year + " " + time.ToShortTimeString();
            }
            else
            {
                str = time.ToString("d MMM") + year + " " + time.ToShortTimeString();
            }
            return str;
        }
    }
}
