/*
 * Builds a dictionary of system parameters keyed by short codes, each entry holding a type,
 * description, unit and format. The SystemParameters constructor reads a tab-separated definition
 * file, taken from SysParamsPath if that is set or else from beside the executing assembly. It
 * then adds generated entries for harmonic limits, compensation constants and per-harmonic
 * percentages and pass/fail flags. Any loading failure, such as a short line, an unknown type or a
 * duplicate key, surfaces as a CalrevelGeneralException wrapping the cause.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ZalraNo.Parsing
{
    public class SystemParameters : Dictionary<string, Parameter>
    {
        /// <summary>
        /// Shared by all instances; set it before constructing SystemParameters to load a different
        /// file.
        /// </summary>
        private static string sysParamsPath = null;

        public static string SysParamsPath
        {
            get { return SystemParameters.sysParamsPath; }
            set { SystemParameters.sysParamsPath = value; }
        }

        public SystemParameters()
        {
            try
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Parsing\system_parameters.txt";
                if (sysParamsPath != null) path = sysParamsPath;
                // If the file does not exist, nothing is added, not even the generated entries
                // below, and no error is raised.
                if (File.Exists(path))
                {
                    using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
                    {
                        string str = "";
                        // Reading stops at end of file or at the first empty line, so anything
                        // after a blank line is ignored.
                        while ((str = reader.ReadLine()) != null && str.Length > 0)
                        {
                            // read key - description - format - type
                            string[] tok = str.Split('\t');
                            // Columns are used by position: 0 is the key, 1 the description, 3 the
                            // type name, 4 the format and unit, and 5 the unit; column 2 is
                            // skipped. A line with fewer than six tab-separated columns throws and
                            // aborts the load.
                            Parameter param = new Parameter(tok[0], GetParameterType(tok[3]))
                            {
                                Description = tok[1],
                                Unit = tok[5],
                                FormatAndUnit = tok[4]
                            };

                            // Dictionary.Add throws on a repeated key, so a key listed twice, or
                            // one that matches a generated key added later, fails the whole load.
                            Add(tok[0], param);
                        }
                    }

                    // Adds keys "02" to "63", one AF voltage limit for each harmonic order from 2
                    // to 63.
                    for (int i = 2; i < 64; i++)
                    {
                        Parameter param = new Parameter(i.ToString("00"), Parameter.ParameterType.AF)
                        {
                            Description = "Voltage limit for " + i.ToString() + " harmonic",
                            Unit = "% of 1st harmonics"
                        };
                        Add(param.Key, param);
                    }

                    int num = 1;
                    // Runs over the 50 characters from 'A' to 'r' and numbers them 1 to 50, so
                    // "UA" is harmonic 1 and "Ur" harmonic 50. The range includes the six ASCII
                    // characters between 'Z' and 'a'.
                    for (char c = 'A'; c < 's'; c++)
                    {
                        Parameter param = new Parameter("U" + c, Parameter.ParameterType.AF)
                        {
                            Description = "Compensation constant, " + num.ToString() + " harmonic",
                            Unit = ""
                        };
                        num++;
                        Add(param.Key, param);
                    }

                    // The three loops pass 62 characters in all, and each call adds six keys,
                    // giving 372 entries such as "P0", "Jz" or "NA".
                    for (char c = '0'; c <= '9'; c++)
                    {
                        AddHarmonicsParameters(c);
                    }

                    for (char c = 'A'; c <= 'Z'; c++)
                    {
                        AddHarmonicsParameters(c);
                    }

                    for (char c = 'a'; c <= 'z'; c++)
                    {
                        AddHarmonicsParameters(c);
                    }
                }
            }
            catch (Exception exc)
            {
                throw new CalrevelGeneralException("Failed to load system parameters", exc);
            }
        }

        /// <summary>
        /// For one suffix character, adds P, J and K keys as AF percentages for U1 to U3, and L, M
        /// and N keys as UC pass/fail flags for the same channels.
        /// </summary>
        private void AddHarmonicsParameters(char c)
        {
            Parameter param = new Parameter("P" + c, Parameter.ParameterType.AF)
            {
                Description = "U1 harmonic",
                Unit = "%"
            };
            Add(param.Key, param);
            param = new Parameter("J" + c, Parameter.ParameterType.AF)
            {
                Description = "U2 harmonic",
                Unit = "%"
            };
            Add(param.Key, param);
            param = new Parameter("K" + c, Parameter.ParameterType.AF)
            {
                Description = "U3 harmonic",
                Unit = "%"
            };
            Add(param.Key, param);
            param = new Parameter("L" + c, Parameter.ParameterType.UC)
            {
                Description = "U1 harmonic fail/pass",
                Unit = "0/1 (fail/pass)"
            };
            Add(param.Key, param);
            param = new Parameter("M" + c, Parameter.ParameterType.UC)
            {
                Description = "U2 harmonic fail/pass",
                Unit = "0/1 (fail/pass)"
            };
            Add(param.Key, param);
            param = new Parameter("N" + c, Parameter.ParameterType.UC)
            {
                Description = "U3 harmonic fail/pass",
                Unit = "0/1 (fail/pass)"
            };
            Add(param.Key, param);
        }

        /// <summary>
        /// Matches the type column exactly and case-sensitively; an unrecognized name throws, and
        /// the constructor wraps that error in its load failure.
        /// </summary>
        private Parameter.ParameterType GetParameterType(string p)
        {
            switch (p)
            {
                case "AF":
                    return Parameter.ParameterType.AF;
                case "AUS":
                    return Parameter.ParameterType.AUS;
                case "AUC":
                    return Parameter.ParameterType.AUC;
                case "UC":
                    return Parameter.ParameterType.UC;
                case "BAUD":
                    return Parameter.ParameterType.BAUD;
                case "STR":
                    return Parameter.ParameterType.STR;
                case "TF":
                    return Parameter.ParameterType.TF;
                default:
                    throw new CalrevelGeneralException("Parameter type " + p + " not recognized.");
            }
        }
    }

    public class Parameter
    {
        private string key;
        private ParameterType type;
        private string description = "";
        private string unit = "";
        private string formatAndUnit = "";



        public enum ParameterType { AF, AUS, AUC, BAUD, UC, STR, TF };

        public Parameter(string key, ParameterType type)
        {
            this.key = key;
            this.type = type;
        }

        #region properties

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public ParameterType Type
        {
            get { return type; }
            set { type = value; }
        }


        public string FormatAndUnit
        {

            get { return formatAndUnit; }
            set { formatAndUnit = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        #endregion


        /// <summary>
        /// Produces "Key - Description - Unit", for example "02 - Voltage limit for 2 harmonic - %
        /// of 1st harmonics".
        /// </summary>
        public override string ToString()
        {
            return Key + " - " + Description +
              " - " + Unit;
        }
    }
}
