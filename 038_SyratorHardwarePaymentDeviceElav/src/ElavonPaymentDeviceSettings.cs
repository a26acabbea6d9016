namespace Syrator.Hardware.PaymentDevice.Elavon
{
    /// <summary>
    /// Payment Device settings
    /// </summary>
    public class ElavonPaymentDeviceSettings
    {
        /// <summary>
        /// Gets or sets the Chain.
        /// </summary>
        public string Chain
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Location.
        /// </summary>
        public string Location
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Port.
        /// </summary>
        public ushort? Port
        {
            // Nullable, so a missing port can be told apart from a configured value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ReportingId.
        /// </summary>
        public string ReportingId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TcpIpAddress.
        /// </summary>
        public string TcpIpAddress
        {
            // ElavonPaymentDeviceCommunicator parses its address with IPAddress.Parse, so an
            // address string passed there must be a literal IP address, not a host name.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the TerminalId.
        /// </summary>
        public string TerminalId
        {
            get;
            set;
        }

    }
}
