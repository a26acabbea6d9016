namespace Syrator.Hardware
{
    /// <summary>
    /// Defaults suit the serial drawer: COM1 at 9600 baud when nothing else is stored.
    /// </summary>
    public class CashDrawerSettings
    {
        public string LogicalName { get; set; }
        public int ComPort { get; set; }
        public int BaudRate { get; set; }

        /// <summary>
        /// Reported as the drawer number in status change events by the OPOS, POS for .NET and
        /// serial servers.
        /// </summary>
        public byte Number { get; set; }

        public CashDrawerSettings()
        {
            ComPort = 1;
            BaudRate = 9600;
        }
    }
}
