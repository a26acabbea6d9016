/*
 * Contract every gift processor implements. Operations take the merchant account type, connection
 * properties, invoice, card and a GiftCardTransactionInfo, and return a bool. Sale, Refund and
 * CashOut hand back the authorized or cashed-out amount through out parameters. Issue, Reload and
 * CashOut each have a matching void operation.
 */
using System;

namespace Syrator.Credit
{
    /// <summary>
    /// A gift card processor plug-in (Syrator.Gift.{Name}.{Name} in the assembly
    /// Syrator.Gift.{Name}, built with an ILoggerFactory).
    /// </summary>
    public interface IProcessGiftCards
    {
        bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo);
        bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount);
        /// <summary>
        /// These two take no merchant account or connection properties, unlike every other
        /// operation here.
        /// </summary>
        string[] FormatCustomDisplayIntoIndividualLines(string output);
        string GetTranslatedCardNumber(IGiftCard card);
        /// <summary>
        /// HasOption lets a caller check GiftProcessorOptions, such as CashOut or Void, before
        /// calling the matching operation.
        /// </summary>
        bool HasOption(GiftProcessorOptions option);
        bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo);
        /// <summary>
        /// Sale and Refund are the only operations that also take a business date and report an
        /// authorized amount.
        /// </summary>
        bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount);
        bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo);
        bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount);
        bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo);
        bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo);
        bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo);
    }
}
