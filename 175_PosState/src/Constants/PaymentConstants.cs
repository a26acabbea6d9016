using System;

namespace Pos.State.Constants
{
    /// <summary>
    /// Payment event constants for use in the ExtraDataParams table
    /// </summary>
    public class PaymentConstants
    {
        /// <summary>
        /// Event param for the non cash adjustment details
        /// </summary>
        public const String NonCashAdjustmentDetails = "NonCashAdjustmentDetails";

        /// <summary>
        /// Event param for banking events to indicate a refund payment
        /// </summary>
        public const string IsRefundPayment = "IsRefundPayment";
    }
}
