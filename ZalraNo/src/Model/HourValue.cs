/*
 * Stores one hour's readings: four energy channels and four generic Value slots, all NaN until
 * set, plus a status code. ToString renders the energy channels and then picks its output by
 * status.
 */
using System;

namespace ZalraNo.Model
{
    public class HourValue
    {
        public enum StatusCode
        {
            OK = 0,
            MISSING = 1, // Indicates a missing hour, i.e. primary value for the hour is missing
            ESTIMATED = 2,
            UNIMPLEMENTED = 999

        };

        public const String ENERGY_ACTIVE = "Active";
        public const String ENERGY_REACTIVE = "Reactive";

        /// <summary>
        /// Not initialised, so a new instance has status OK, the enum's zero value.
        /// </summary>
        private StatusCode status;

        private double value1 = double.NaN;
        private double value2 = double.NaN;
        private double value3 = double.NaN;
        private double value4 = double.NaN;

        private double activeImported = double.NaN;
        private double activeExported = double.NaN;
        private double reactiveImported = double.NaN;
        private double reactiveExported = double.NaN;

        public HourValue()
        {
        }

        public double Value1
        {
            get { return value1; }
            set { this.value1 = value; }
        }

        public double Value2
        {
            get { return value2; }
            set { this.value2 = value; }
        }

        public double Value3
        {
            get { return value3; }
            set { this.value3 = value; }
        }

        public double Value4
        {
            get { return value4; }
            set { this.value4 = value; }
        }
        public double ActiveImported
        {
            get { return activeImported; }
            set { this.activeImported = value; }
        }

        public double ActiveExported
        {
            get { return activeExported; }
            set { this.activeExported = value; }
        }

        public double ReactiveImported
        {
            get { return reactiveImported; }
            set { this.reactiveImported = value; }
        }

        public double ReactiveExported
        {
            get { return reactiveExported; }
            set { this.reactiveExported = value; }
        }

        /// <summary>
        /// Builds a new array on each call in the fixed order active imported, active exported,
        /// reactive imported, reactive exported; writing into it does not change this object.
        /// </summary>
        public double[] EnergyVals_4Channels
        {
            get { return new double[] { activeImported, activeExported, reactiveImported, reactiveExported }; }
        }



        public StatusCode Status
        {
            get { return status; }
            set { status = value; }
        }

        public override String ToString()
        {
            String retS = "";
            foreach (double val in this.EnergyVals_4Channels)
            {
                // Each channel is multiplied by 1000 before Parser.DoubleToUnit formats it with
                // "Wh", so 1.5 is passed as 1500; NaN channels print as "?".
                retS += Double.IsNaN(val) ? "? " : ZalraNo.Parsing.Parser.DoubleToUnit((val * 1000.0), "Wh") + " ";
            }
            // OK returns the channel string as is, ESTIMATED prefixes it with "E: ", MISSING
            // returns just "X" and drops the values, and UNIMPLEMENTED or any other value gives
            // "unknown status".
            if (this.status == StatusCode.OK)
            {
                return retS;
            }
            else if (this.status == StatusCode.MISSING)
            {
                return "X";
            }
            else if (this.status == StatusCode.ESTIMATED)
            {
                return "E: " + retS;
            }
            else
            {
                return "unknown status";
            }
        }



    }

}
