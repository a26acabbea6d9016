namespace Syrator.Hardware
{
    /// <summary>
    /// Messages of the printer drivers shown to the user.
    /// </summary>
    internal static class UserMessages
    {
        internal static string PrinterNotOnline => "Printer not online.";
    }
}
