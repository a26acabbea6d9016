namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// Kinds of scanned codes; the summaries give the shapes that tell them apart.
    /// </summary>
    public enum QRCodeType
    {
        /// <summary>
        /// COUPON CODE	XXXXXXXX-XXXXXXXX-XXXXXXXX-XXXXXXXX-XXXXXXXXX-XXXXXXXX-XXXXXXXX-XXXXXXXXX-??????? where ?=AZ az 09 @ _ - . + space
        /// </summary>
        CouponCode,

        /// <summary>
        /// PHONE, CARD NUMBER, CARD HASH, EMAIL XXXXXXXXXX(10 digits)YYYYYY where YYYYYY is not*REDEMPTION* or *REDEEM* or *CHECKIN* or *CHECKINN*
        /// </summary>
        Customer,

        /// <summary>
        /// REDEMPTION CODE* REDEMPTION* YYYYYY where YYYYYY is not * REDEMPTION * or* REDEEM* or* CHECKIN * or *CHECKINN*
        /// </summary>
        RedemptionCode,

        /// <summary>
        /// * SINGLE_SCAN_TOKEN = lt012356789ABCDE where ‘lt’ is 2 lowercase letters or 16 randomly generated characters /[0-9][a-z][A-Z]/
        /// Customer generated on their app (i.e. no special format.)
        ///
        /// From https://dev3.fenletec.com/manual/ "In the case of the SINGLE SCAN TOKEN the token will be a 16 digit token composed of the characters [lt] where l is the lowercase L and t is the value lt followed by a random set of 14 alphanumeric characters 0-9 a-z A-Z"
        /// </summary>
        SingleScanToken,

        /// <summary>
        /// Retrieved via the Post Payment API call begins with "PY" and is 3x+16 characters
        /// where x is the number of items in the check.
        /// </summary>
        SingleScanPaymentToken,

        /// <summary>
        /// not currently used
        /// </summary>
        SingleScanCode,

        /// <summary>
        /// Returned when a scan matches none of the other shapes.
        /// </summary>
        Unknown,

        /// <summary>
        /// VenmoCI
        ///
        /// CI followed by a random set of 10 alphanumeric.
        /// Venmo CheckIn.
        /// </summary>
        VenmoCI,

        /// <summary>
        /// paypalci (iOS)
        /// paypalci-android (Android)
        /// CI followed by 7-31 randomly generated alphanumeric characters. Pay pal CheckIn
        /// </summary>
        PaypalCI,
        /// <summary>
        /// Apple Pay (named by the external payment provider, 135)
        /// </summary>
        ApplePay,
    }
}
