namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    /// <summary>
    /// The characters and code page of the terminal's text messages: requests are fixed-width
    /// fields padded with spaces and ended by a carriage return and line feed, sent and read in
    /// Windows-1252.
    /// </summary>
    internal static class TenderRetailConstants
    {
        internal const char CarriageReturn = '\r';

        internal const int EnglishWindows1252 = 1252;

        internal const char Linefeed = '\n';

        internal const char Space = ' ';
    }
}
