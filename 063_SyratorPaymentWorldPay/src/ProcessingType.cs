namespace Syrator.Payment.WorldPay
{
    /// <summary>
    /// Sent zero-padded as two digits: 10 or 11.
    /// </summary>
    public enum ProcessingType
    {
        /// <summary>
        ///     Captures the data using Host Prepaid Direct - Terminal Capture to an
        ///     ISO host system using ISO 8583 Version 1993
        /// </summary>
        TerminalCapture = 10,

        /// <summary>
        ///     Captures the data using (Host Prepaid) Capture to an ISO host system
        ///     using ISO 8583 Version 1993
        /// </summary>
        HostCapture = 11,
    }
}
