/*
 * Serializes an optional CVV2 and security code pair into a fixed-width group string, or returns
 * null when both are empty so the caller can leave the group out.
 */
using Syrator.Payment.Vantiv;
using System.Text;

namespace Syrator.Gift.Vantiv.Request.GroupData
{
    internal class GiftCardCvv2AndSecurityCode
    {
        private readonly string _cvv2;
        private readonly string _securityCode;

        internal GiftCardCvv2AndSecurityCode(string cvv2, string securityCode)
        {
            _cvv2 = cvv2;
            _securityCode = securityCode;
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(_cvv2) && string.IsNullOrEmpty(_securityCode))
            {
                return null;
            }
            else
            {
                var stringBuilder = new StringBuilder();

                stringBuilder.Append("G018");

                // The flag character records whether a CVV2 is present; with CVV2 "123" and no
                // security code the result is "G018", "1", "123 ", four spaces, then the
                // separator.
                if (string.IsNullOrEmpty(_cvv2))
                {
                    stringBuilder.Append("0");
                }
                else
                {
                    stringBuilder.Append("1");
                }

                if (string.IsNullOrEmpty(_cvv2))
                {
                    stringBuilder.Append("    ");
                }
                else
                {
                    // PadRight only widens, so a value longer than four characters is written
                    // whole and lengthens the group.
                    stringBuilder.Append(_cvv2.PadRight(4));
                }

                if (string.IsNullOrEmpty(_securityCode))
                {
                    stringBuilder.Append("    ");
                }
                else
                {
                    stringBuilder.Append(_securityCode.PadRight(4));
                }

                stringBuilder.Append(Define.GroupDataGroupSeparator);

                return stringBuilder.ToString();
            }
        }
    }
}
