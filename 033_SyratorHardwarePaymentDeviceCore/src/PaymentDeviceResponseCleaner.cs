using System;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Stateless, so the single shared instance can be used from any caller.
    /// </summary>
    public sealed class PaymentDeviceResponseCleaner : IPaymentDeviceResponseCleaner
    {
        private static readonly IPaymentDeviceResponseCleaner _instance = new PaymentDeviceResponseCleaner();
        public static IPaymentDeviceResponseCleaner Instance { get { return _instance; } }

        /// <summary>
        /// Prevent external instaniation (Singleton pattern).
        /// </summary>
        private PaymentDeviceResponseCleaner()
        {
        }

        /// <summary>
        /// Trims the text and, where a second part follows the separator, lowercases that part and capitalizes its first letter.
        /// e.g: "Approved : AUTHORIZATION CODE" becomes "Approved : Authorization code".
        /// </summary>
        /// <param name="inputText">Text to be formatted/normalize.</param>
        /// <param name="separator">Delimiter used for splitting the text.</param>
        public string NormalizeMessageTextCasing(string inputText, char separator)
        {
            string result = string.Empty;
            // Null, empty or whitespace input returns an empty string rather than null.
            if (string.IsNullOrWhiteSpace(inputText)) return result;

            // Only the first two parts are kept; text after a second separator is dropped, so
            // "A:B:C" becomes "A : B".
            var parts = inputText.Trim().Split(separator);
            result = parts[0].Trim();

            if (parts.Length > 1 && !string.IsNullOrWhiteSpace(parts[1]))
            {
                string secondPart = parts[1].Trim().ToLower();
                // The separator is rebuilt with one space on each side whatever spacing the input
                // had.
                result += string.Format(" {0} {1}", separator, secondPart.FirstOrDefault().ToString().ToUpper() + secondPart.Substring(1));
            }

            return result;
        }
    }
}
