using System;
using System.Text.Json.Serialization;

namespace Chef.Common.TLog.Tender
{
    /// <summary>
    /// Marked as flags, but DeletedAfterPayment is 3, which equals the first two values combined,
    /// so bit tests cannot tell them apart.
    /// </summary>
    [Flags]
    public enum PaymentMode
    {
        // No modification
        RegularSale = 0,
        IsDeletedBeforeSentKitchen = 1,
        // corresponds to TLOG.IS_OVRING
        // is for a tender previously entered that is "void" and been entered again.  Example: Cash entered twice.
        IsVoidedAfterSentKitchen = 2,
        // Tender was located in an Order that wasn't sent to kitchen yet and was deleted
        // Tender corresponds to the Order that once existed in RES.Batch
        DeletedAfterPayment = 3
    }

    /// <summary>
    /// One tender line of a sale.
    /// </summary>
    public class TLogSaleTender
    {
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int tender_id { get; set; }
        public string third_party_id { get; set; } //  TENDER_PLU_ID
        public string tender_name { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int count { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public decimal amount { get; set; }
        /// <summary>
        /// Stored as an int. A PaymentMode value must be cast before it is assigned here.
        /// </summary>
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int mode { get; set; }
        public string customer_token { get; set; }
        public string cardholder { get; set; }
        /// <summary>
        /// Kept as a string, so it is not written with numeric or boolean handling.
        /// </summary>
        public string is_change { get; set; }
    }
}
