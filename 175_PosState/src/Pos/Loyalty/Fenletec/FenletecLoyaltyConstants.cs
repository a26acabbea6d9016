namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// Indicates what field to look for in the extra data for event param keys.
    /// </summary>
    public enum FenletecField
    {
        /// <summary>
        /// Barcode
        /// </summary>
        Barcode,
        /// <summary>
        /// CheckInCreated
        /// </summary>
        CheckInCreated,
        /// <summary>
        /// CustomerTitle
        /// </summary>
        CustomerTitle,
        /// <summary>
        /// FenletecKey
        /// </summary>
        FenletecKey,
        /// <summary>
        /// RedemptionCodeRedeemed
        /// </summary>
        RedemptionCodeRedeemed,
        /// <summary>
        /// RedemptionCodeRedemptionId
        /// </summary>
        RedemptionCodeRedemptionId,
        /// <summary>
        /// RedemptionData
        /// </summary>
        RedemptionData,
        /// <summary>
        /// ReceiptDetailsProcessed
        /// </summary>
        ReceiptDetailsProcessed,
        /// <summary>
        /// PaymentReferenceId
        /// </summary>
        PaymentReferenceId,
        /// <summary>
        /// PaymentTransactionId
        /// </summary>
        PaymentTransactionId,
        /// <summary>
        /// UserAsQRCode
        /// </summary>
        UserAsQRCode,
        /// <summary>
        /// SingleScanCode
        /// </summary>
        SingleScanCode,
        /// <summary>
        /// UserEmail
        /// </summary>
        UserEmail,
        /// <summary>
        /// AppleVASOrder
        /// </summary>
        AppleVASOrder,
        /// <summary>
        /// PaymentType
        /// </summary>
        PaymentType,
        /// <summary>
        /// ExistingPayRequest
        /// </summary>
        ExistingPayRequest
    }

    /// <summary>
    /// How to lookup a user
    /// </summary>
    public enum UserLookupMode
    {
        /// <summary>
        /// CardNumber
        /// </summary>
        CardNumber,
        /// <summary>
        /// EmailAddress
        /// </summary>
        EmailAddress,
        /// <summary>
        /// PhoneNumber
        /// </summary>
        PhoneNumber,
        /// <summary>
        /// QRCode
        /// </summary>
        QRCode,
        /// <summary>
        /// SingleScanToken
        /// </summary>
        SingleScanToken,
        /// <summary>
        /// SingleScanPaymentToken
        /// </summary>
        SingleScanPaymentToken,
        /// <summary>
        /// AppleNfcData
        /// </summary>
        AppleNfcData,
        /// <summary>
        /// SingleScanCode
        /// </summary>
        SingleScanCode,
        /// <summary>
        /// Paypal transaction
        /// </summary>
        PaypalCI,
        /// <summary>
        /// Venmo transaction
        /// </summary>
        VenmoCI,
        // The names FenletecClient (155) looks users up by.
        ByCardNumber = CardNumber,
        ByEmail = EmailAddress,
        ByPhoneNumber = PhoneNumber,
        ByUserQrCode = QRCode,
        BySingleScan = SingleScanToken,
        ByAppleNfcData = AppleNfcData,
        ByCheckInCode = 10,
        // the Apple Pay payment of the external payment provider (135)
        ApplePay
    }
}
