/*
 * Holds the parameters of one command request as mutable properties: command text, an override
 * string with its flag, raw bytes, string arguments, a file path, a From/To time range and several
 * request flags. Each reference field starts as an empty string or empty array rather than null,
 * though the setters accept null.
 */
using System;

namespace ZalraNo.Connection
{
    public class CommandData
    {
        private String command = "";
        public String Command
        {
            get { return command; }
            set { command = value; }
        }

        private String overrideCommandString = "";
        public String OverrideCommandString
        {
            get { return overrideCommandString; }
            set { overrideCommandString = value; }
        }

        private bool overrideCommand = false;
        public bool OverrideCommand
        {
            get { return overrideCommand; }
            set { overrideCommand = value; }
        }

        /// <summary>
        /// The getter hands out the stored array itself, so writing into it changes this object's
        /// bytes; the same holds for Arguments.
        /// </summary>
        private byte[] commandBytes = new byte[] { };
        public byte[] CommandBytes
        {
            get { return commandBytes; }
            set { commandBytes = value; }
        }

        private String[] arguments = new String[] { };
        public String[] Arguments
        {
            get { return arguments; }
            set { arguments = value; }
        }


        private String filePath = "";
        public String FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        /// <summary>
        /// From starts at DateTime.MaxValue and To at DateTime.MinValue, so an unset range is
        /// inverted: From stays later than To until both are assigned, and any check that From
        /// &lt;= To fails.
        /// </summary>
        private DateTime from = DateTime.MaxValue;
        public DateTime From
        {
            get { return from; }
            set { from = value; }
        }

        private DateTime to = DateTime.MinValue;
        public DateTime To
        {
            get { return to; }
            set { to = value; }
        }

        private bool reqMedMinMax = false;
        public bool ReqMedMinMax
        {
            get { return reqMedMinMax; }
            set { reqMedMinMax = value; }
        }

        private bool reqHarmonics = false;
        public bool ReqHarmonics
        {
            get { return reqHarmonics; }
            set { reqHarmonics = value; }
        }

        private bool reqFreq = false;
        public bool ReqFreq
        {
            get { return reqFreq; }
            set { reqFreq = value; }
        }

        private bool interHarm = false;
        public bool InterHarm
        {
            get { return interHarm; }
            set { interHarm = value; }
        }

        /// <summary>
        /// The backing field is named hourValues but is exposed only through ReqEnergy; both names
        /// refer to the same flag.
        /// </summary>
        private bool hourValues = false;
        public bool ReqEnergy
        {
            get { return hourValues; }
            set { hourValues = value; }
        }

        private bool reqAllExceptEnergy = false;
        public bool ReqAllExceptEnergy
        {
            get { return reqAllExceptEnergy; }
            set { reqAllExceptEnergy = value; }
        }

    }
}
