/*
 * Contract every credit processor implements. Each operation takes the merchant account type and
 * connection properties, fills the supplied CreditCardTransactionInfo and returns a bool. Amounts
 * that can differ from the request come back through out parameters. The Is/Can properties and
 * HasOption let a caller check support before calling an operation.
 */
using System;

namespace Syrator.Credit
{
    /// <summary>
    /// A credit card processor plug-in (Syrator.Credit.{Name}.{Name} in the assembly
    /// Syrator.Credit.{Name}, built with an ILoggerFactory).
    /// </summary>
    public interface IProcessCreditCards
    {
        bool AreVoiceApprovalsSupported { get; }
        bool CanAdjustBaseAmount { get; }
        bool IsPreAuthSupported { get; }
        bool IsSaleSupported { get; }
        bool IsTrack2Required { get; }
        bool IsVoidRefundSupported { get; }

        /// <summary>
        /// Adjust takes a business date, invoice, amount and tip but no card, working from the
        /// transaction info. CanAdjustBaseAmount reports whether the base amount may change.
        /// </summary>
        bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo);
        bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber);
        /// <summary>
        /// BatchSummary hands back the open batch's totals; BatchClose takes such a summary and
        /// returns a control number through an out parameter.
        /// </summary>
        bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo, out BatchSummary summary);
        bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo);
        bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo);
        bool HasOption(CreditProcessorOptions option);
        /// <summary>
        /// PreAuth takes both a purchase amount and an authorization amount and reports the
        /// approval through approvedAmount. PreAuthCapture takes both amounts again plus the tip,
        /// but no card.
        /// </summary>
        bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount);
        bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip, CreditCardTransactionInfo transactionInfo);
        bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, CreditCardTransactionInfo transactionInfo);
        /// <summary>
        /// Sale reports the approved amount through approvedAmount. Refund, VoidSale and VoidRefund
        /// return only the bool.
        /// </summary>
        bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount);
        bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo);
        bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo);
    }
}
