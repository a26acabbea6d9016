namespace Pos.Register
{
    /// <summary>
    /// Number formats of the register's report windows.
    /// </summary>
    public static class ReportFormatHelper
    {
        /// <summary>
        /// A decimal with its significant digits only: 2.50 shows as 2.5, 3.00 as 3.
        /// </summary>
        public static string GetDecimalWithoutTrailingZerosFormatString()
        {
            return "0." + new string('#', 28);
        }
    }
}
