/*
 * Creates a prepaid request of type PreAuthOnly by passing every argument straight to the
 * PrepaidRequest constructor, which fills the card and common groups; the class adds no fields or
 * behavior of its own.
 */
namespace Syrator.Gift.DrameMex.Requests
{
    #region

    using Payment.DrameMex;

    #endregion

    internal class BalanceLockRequest : PrepaidRequest
    {
        #region Constructors

        internal BalanceLockRequest(
            Credit.IGiftCard card, decimal amount, string invoiceNumber, int terminalId, short terminalTransactionNumber,
            Credit.MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
            : base(
                TxnTypeType.PreAuthOnly, card, amount, invoiceNumber, terminalId, terminalTransactionNumber,
                merchantAccountType, connectionProperties)
        {
        }

        #endregion
    }
}
