/*
 * Features a caller can query with IProcessGiftCards.HasOption. The members have no explicit
 * values, so they are numbered by position from zero, and inserting one renumbers every later
 * member.
 */
namespace Syrator.Credit
{
    /// <summary>
    /// The optional features a gift processor may report through IProcessGiftCards.HasOption.
    /// </summary>
    public enum GiftProcessorOptions
    {
        AutoGenerateTerminalTransactionNumber,
        CashOut,
        EnforceRefNumber,
        HandlesPartialAuthorizations,
        HasSecurityCode,
        IgnoreCvv,
        ManualKeyId,
        NoInvoiceNumberRequired,
        OfflineFloor,
        ProcessCancelAfterGiftCardSaleInPaymentSystems,
        Reload,
        RequiresCvv,
        SupportsPartialAuth,
        SupportsRefundOnExpiredCards,
        Track,
        Track2LuhnReversed,
        TranslateGiftCard,
        Void,
    }
}
