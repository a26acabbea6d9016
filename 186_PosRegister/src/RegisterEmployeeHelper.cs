using Pos.Windows;

namespace Pos.Register
{
    /// <summary>
    /// Employee helpers of the register.
    /// </summary>
    public static class RegisterEmployeeHelper
    {
        /// <summary>
        /// The card number of a swiped employee card, read from track 1 when present, else from
        /// track 2, as an approver's card is read; null when the tracks do not parse.
        /// </summary>
        public static string GetEmployeeCardNumber(IMagStripeData magStripeData)
        {
            string cardNumber, name, expirationDate;
            var valid = !string.IsNullOrEmpty(magStripeData.Track1)
                ? Employee.ParseTrack1Data(magStripeData.Track1, out cardNumber, out name, out expirationDate)
                : Employee.ParseTrack2Data(magStripeData.Track2, out cardNumber, out expirationDate);
            return valid ? cardNumber : null;
        }
    }
}
