using System.Collections.Generic;

namespace Pos.State.Utility
{
    /// <summary>
    /// Reads values a card host leaves in a transaction's additional data.
    /// </summary>
    public static class PaymentHelper
    {
        private const string NonCashAdjustmentAmount = "NonCashAdjustmentAmount";

        /// <summary>
        /// The non-cash adjustment (surcharge) the host applied; 0 when absent or unreadable.
        /// </summary>
        public static decimal GetNonCashAdjustmentAmount(IDictionary<string, string> additionalData)
        {
            decimal amount = 0m;
            if (additionalData != null && additionalData.TryGetValue(NonCashAdjustmentAmount, out var value))
            {
                decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out amount);
            }
            return amount;
        }
    }
}
