namespace Syrator.Payment.WorldPay
{
    /// <summary>
    /// Operations this connector can request; members are numbered from 0 in the order listed.
    /// </summary>
    public enum ApiRequest
    {
        /// <summary>
        ///     An authorization is done to verify that the cardholder has the ability to purchase the
        ///     merchandise or service by credit.
        /// </summary>
        Authorize = 0,

        /// <summary>
        ///     The Cancel Authorization can cancel Credit and Debit authorizations.
        /// </summary>
        CancelAuthorization,

        /// <summary>
        ///     A credit is a transaction to "refund" a customer for the merchandise or services returned.
        /// </summary>
        Credit,

        /// <summary>
        ///     Credit Order.
        /// </summary>
        CreditOrder,

        /// <summary>
        ///     Forces a successful transaction to settle to the batch on the host. Forced Settle is handled
        ///     like a regular Credit Card Settle. The difference between a regular Settle and Force Settle
        ///     is that regular Settle determines which transactions to settle based on whether the
        ///     HostStore.TransStatus is Inactive (can be settled) or Active (not settled). Using Force
        ///     Settle, the transactions are matched by TransactionNumber only. It's important to note that
        ///     transactions settled this way are flagged internally as Forced so the batch settlement can be
        ///     handled properly. Forcing a settlement of a failed transaction for a debit or SPS FSA
        ///     processing code is not permitted.
        /// </summary>
        ForceSettle,

        /// <summary>
        ///     Gift Add Value.
        /// </summary>
        GiftAddValue,

        /// <summary>
        ///     Gift Card Activation.
        /// </summary>
        GiftActivation,

        /// <summary>
        ///     Gift Balance.
        /// </summary>
        GiftBalance,

        /// <summary>
        ///     Gift Redemption.
        /// </summary>
        GiftRedeem,

        /// <summary>
        ///     Gift Void.
        /// </summary>
        GiftVoid,
        
        /// <summary>
        ///     Gift VoidSale.
        /// </summary>
        GiftVoidSale,
        
        /// <summary>
        ///     A sale is a credit card transaction that authorizes the host to deposit the sales amount into
        ///     a merchant's account. Settlement occurs during the batch close process which prepares all
        ///     credit card transaction data for submission to Paymentech for payment processing.
        /// </summary>
        Sale,

        /// <summary>
        ///     The Settle API is used to settle a batch of transactions.
        /// </summary>
        Settle,

        // The names the credit and gift processors use.
        Refund = Credit,
        Activation = GiftActivation,
        AddValue = GiftAddValue,
        BalanceInquiry = GiftBalance,
    }
}
