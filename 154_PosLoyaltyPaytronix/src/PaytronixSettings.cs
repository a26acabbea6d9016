namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// Loyalty settings supplied by the integration settings factory (the JSON of the location's
    /// Paytronix loyalty options).
    /// </summary>
    public class PaytronixSettings
    {
        public int MerchantId { get; set; }

        public string StoreCode { get; set; }

        public string Url { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Perk codes that, when the guest account holds them, apply every reward or the stored
        /// value on lookup.
        /// </summary>
        public int? ApplyAllRewardsPerk { get; set; }

        public int? ApplyStoredValuePerk { get; set; }

        public int? DefaultLoyaltyItemId { get; set; }

        public bool PrintMemberSummaryOnReceipt { get; set; }

        public bool ShowBalanceInquiryWhenAssigned { get; set; }
    }
}
