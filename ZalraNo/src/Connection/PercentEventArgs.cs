namespace ZalraNo.Connection
{
    /// <summary>
    /// Event arguments function with a percentage.
    /// </summary>
    public class PercentEventArgs
    {
        /// <summary>
        /// The percentage.
        /// </summary>
        private double percDouble;

        /// <summary>
        /// The serial number.
        /// </summary>
        private string serialNumber = "9999999999";

        /// <summary>
        /// Initializes a new instance of the <see cref="PercentEventArgs"/> class.
        /// </summary>
        public PercentEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PercentEventArgs"/> class.
        /// </summary>
        /// <param name="percent">The percent.</param>
        public PercentEventArgs(double percent)
        {
            this.percDouble = percent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PercentEventArgs"/> class.
        /// </summary>
        /// <param name="percent">The percent.</param>
        /// <param name="SN">The serial number.</param>
        public PercentEventArgs(double percent, string SN)
        {
            this.percDouble = percent;
            this.serialNumber = SN;
        }

        /// <summary>
        /// Gets or sets the percent double.
        /// </summary>
        /// <value>The percent double.</value>
        public double PercentDouble
        {
            get
            {
                return this.percDouble;
            }

            set
            {
                this.percDouble = value;
            }
        }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        public string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }

            set
            {
                this.serialNumber = value;
            }
        }
    }
}
