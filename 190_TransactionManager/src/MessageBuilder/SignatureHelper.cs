using System;
using System.Text;

namespace TransactionManager.MessageBuilder
{
    /// <summary>
    /// Signature point formats of the terminal: the 3-byte-array form (each point three bytes,
    /// x in the first twelve bits and y in the last twelve, FFFFFF lifting the pen), sent in
    /// Base64, and the 4-byte-array form the POS takes (x and y two bytes each, low byte first,
    /// FFFFFFFF lifting the pen), sent as hex.
    /// </summary>
    public static class SignatureHelper
    {
        public static string ConvertFrom3BABase64StringTo4BAHexString(string strBase64, bool blnUpperCase)
        {
            byte[] points = Convert.FromBase64String(strBase64);
            StringBuilder hex = new StringBuilder(points.Length / 3 * 8);
            for (int i = 0; i + 2 < points.Length; i += 3)
            {
                if (points[i] == 0xFF && points[i + 1] == 0xFF && points[i + 2] == 0xFF)
                {
                    hex.Append("FFFFFFFF");
                    continue;
                }
                int x = (points[i] << 4) | (points[i + 1] >> 4);
                int y = ((points[i + 1] & 0x0F) << 8) | points[i + 2];
                hex.AppendFormat("{0:X2}{1:X2}{2:X2}{3:X2}", x & 0xFF, x >> 8, y & 0xFF, y >> 8);
            }
            return blnUpperCase ? hex.ToString() : hex.ToString().ToLowerInvariant();
        }
    }
}
