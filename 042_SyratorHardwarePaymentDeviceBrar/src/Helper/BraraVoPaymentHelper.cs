using System.Security.Cryptography;

namespace Syrator.Hardware.PaymentDevice.BraraVo.Helper
{
    /// <summary>
    /// A static class with extension method(s).
    /// Extension methods are required to use by the product service.
    /// </summary>
    public static class BraraVoPaymentHelper
    {
        /// <summary>
        /// Gets masked card number.
        /// It is extension method over string.
        /// </summary>
        /// <param name="cardNumber">The plan card number.</param>
        /// <returns>The masked card number as string.</returns>
        public static string ToMask(this string cardNumber)
        {
            // Null and empty both map to an empty string, so callers never get null back.
            if (string.IsNullOrEmpty(cardNumber))
            {
                return string.Empty;
            }

            // Inputs of 1 to 4 characters come back unmasked, since all of them would be the
            // visible tail.
            if (cardNumber.Length < 5)
            {
                return cardNumber;
            }

            // Keeps the last four characters and masks the rest one for one. For example,
            // "4111111111111111" (16 characters) becomes 12 asterisks followed by "1111".
            var startGap = cardNumber.Length - 4;
            return new string('*', startGap) + cardNumber.Substring(startGap);
        }
    }
}
