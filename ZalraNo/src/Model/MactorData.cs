/*
 * Collects time-stamped values per parameter code in a ValuesByParameter dictionary, where each
 * code owns a SortedTimeValues list ordered by time. Add creates a parameter's list on first use
 * and stores values in it. HasEnergy and HasEventTicker check whether any code from the static
 * energy or event lists has a list. The static parameter lists are built on first access, and the
 * same instances are shared by every caller.
 */
using System.Collections.Generic;
using ZalraNo.Utils;
using System;

namespace ZalraNo.Model
{
    public class MactorData
    {
        /// <summary>
        /// Parameter codes used as dictionary keys. The eight energy codes and the five event codes
        /// make up the static lists below.
        /// </summary>
        public const string P_ENERGY_ACTIVE_IMPORTED = "1.8.0";
        public const string P_ENERGY_ACTIVE_EXPORTED = "2.8.0";
        public const string P_ENERGY_REACTIVE_IMPORTED = "3.8.0";
        public const string P_ENERGY_REACTIVE_EXPORTED = "4.8.0";
        public const string P_ENERGY_ACTIVE_IMPORTED_MAX = "1.6.0";
        public const string P_ENERGY_ACTIVE_EXPORTED_MAX = "2.6.0";
        public const string P_ENERGY_REACTIVE_IMPORTED_MAX = "3.6.0";
        public const string P_ENERGY_REACTIVE_EXPORTED_MAX = "4.6.0";
        public const string P_NO_SHORT_INTERRUPTS = "129.40";
        public const string P_NO_LONG_INTERRUPTS = "130.40";
        public const string P_NO_SAGS = "12.32";
        public const string P_NO_SWELLS = "12.36";
        public const string P_TOTAL_INTERRUPTS_SECONDS = "12.42";

        private ValuesByParameter parameterValues = new ValuesByParameter();

        public ValuesByParameter Values {
            get { return parameterValues; }
            set { parameterValues = value; }
        }

        private static List<string> energyParam;
        private static List<string> eventParam;

        private static List<string> allParameters;

        /// <summary>
        /// The list is created only when the key is missing, so repeated calls keep existing
        /// values. ParameterName is set to the key. Any exception here is swallowed.
        /// </summary>
        public void Add(string parameter) {
            try {
                if (!Values.ContainsKey(parameter)) {
                    Values.Add(parameter, new SortedTimeValues());
                    Values[parameter].ParameterName = parameter;
                }
            }
            catch { }
        }

        /// <summary>
        /// Makes sure the list exists first. SortedList.Add throws ArgumentException if the
        /// parameter already has a value at the same time, and that exception reaches the caller.
        /// </summary>
        public void Add(string parameter, DateTime time, object value) {
            try {
                Add(parameter);
                SortedTimeValues sortedValues = Values[parameter];

                sortedValues.Add(time, value);
            }
            catch { throw; }
        }

        /// <summary>
        /// True as soon as any parameter key exists, even if its list holds no values.
        /// </summary>
        public bool HasData {
            get {
                return Values.Keys.Count > 0;
            }
        }

        /// <summary>
        /// True if any of the eight energy codes has a list, whether or not that list holds values.
        /// </summary>
        public bool HasEnergy {
            get {
                if (HasData)
                    foreach (string param in EnergyParameters)
                        if (Values.ContainsKey(param))
                            return true;
                return false;
            }
        }

        public bool HasEventTicker {
            get {
                if (HasData)
                    foreach (string param in EventTickerParameters) {
                        if (Values.ContainsKey(param))
                            return true;
                    }
                return false;
            }
        }

        /// <summary>
        /// Built once on first access. Callers get the shared list itself, so any change they make
        /// affects every later caller.
        /// </summary>
        public static List<string> EnergyParameters { 
            get {
                if (energyParam == null) {
                    energyParam = new List<string>();
                    energyParam.Add(P_ENERGY_ACTIVE_IMPORTED);
                    energyParam.Add(P_ENERGY_ACTIVE_EXPORTED);
                    energyParam.Add(P_ENERGY_REACTIVE_IMPORTED);
                    energyParam.Add(P_ENERGY_REACTIVE_EXPORTED);
                    energyParam.Add(P_ENERGY_ACTIVE_IMPORTED_MAX);
                    energyParam.Add(P_ENERGY_ACTIVE_EXPORTED_MAX);
                    energyParam.Add(P_ENERGY_REACTIVE_IMPORTED_MAX);
                    energyParam.Add(P_ENERGY_REACTIVE_EXPORTED_MAX);
                }
                return energyParam;
            }
        }

        public static List<string> EventTickerParameters {
            get {
                if (eventParam == null) {
                    eventParam = new List<string>();
                    eventParam.Add(P_NO_SHORT_INTERRUPTS);
                    eventParam.Add(P_NO_LONG_INTERRUPTS);
                    eventParam.Add(P_NO_SAGS);
                    eventParam.Add(P_NO_SWELLS);
                    eventParam.Add(P_TOTAL_INTERRUPTS_SECONDS);
                }
                return eventParam;
            }
        }

        /// <summary>
        /// Contains all 13 codes: the energy codes first, then the event codes, in the same order
        /// as those lists. It is built separately, so it is a different list instance from the
        /// other two.
        /// </summary>
        public static List<string> AllParameters {
            get {
                if (allParameters == null) {
                    allParameters = new List<string> { P_ENERGY_ACTIVE_IMPORTED, P_ENERGY_ACTIVE_EXPORTED,
                        P_ENERGY_REACTIVE_IMPORTED, P_ENERGY_REACTIVE_EXPORTED, P_ENERGY_ACTIVE_IMPORTED_MAX,
                        P_ENERGY_ACTIVE_EXPORTED_MAX, P_ENERGY_REACTIVE_IMPORTED_MAX, P_ENERGY_REACTIVE_EXPORTED_MAX, 
                        P_NO_SHORT_INTERRUPTS, P_NO_LONG_INTERRUPTS, P_NO_SAGS, P_NO_SWELLS, P_TOTAL_INTERRUPTS_SECONDS };
                }
                return allParameters;
            } 
        }
    }
}
