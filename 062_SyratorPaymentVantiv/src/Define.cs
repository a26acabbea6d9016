using System.Text;

namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Vantiv defines.
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// Group Data Field Separator.
        /// </summary>
        public static readonly char GroupDataFieldSeparator = Encoding.GetEncoding("iso-8859-1").GetChars(new byte[] { 0X1C })[0];

        /// <summary>
        /// Group Data Group Separator.
        /// </summary>
        public static readonly char GroupDataGroupSeparator = Encoding.GetEncoding("iso-8859-1").GetChars(new byte[] { 0X1D })[0];

        /// <summary>
        /// Group Data Record Separator.
        /// </summary>
        public static readonly char GroupDataRecordSeparator = Encoding.GetEncoding("iso-8859-1").GetChars(new byte[] { 0X1E })[0];
    }
}
