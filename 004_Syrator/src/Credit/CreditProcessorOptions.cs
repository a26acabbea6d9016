/*
 * Features a caller can query with IProcessCreditCards.HasOption. The members have no explicit
 * values, so each is numbered by its position from zero, and inserting one shifts every later
 * number.
 */
namespace Syrator.Credit
{
    /// <summary>
    /// The optional features a credit processor may report through IProcessCreditCards.HasOption.
    /// </summary>
    public enum CreditProcessorOptions
    {
        AllowRepeatInvoiceNumber,
        AutoBatchClose,
        Balance,
        BalanceInResponse,
        CaptureDataNeededToAdjust,
        CapturePartialApprovals,
        IncludeBusinessDateInHost,
        Partial,
        PartialAuthSupported,
        RequiresExpediter,
        RequiresSemiIntegratedSetup,
        RetainOriginalDatePlusInvoiceNumber,
        SupportsTips,
        Token,
        TransactionNumbersArePerTerminal,
        UpdateMultiTranTransactions,
        VaultCreation,
        VoiceAuth,
    }
}
