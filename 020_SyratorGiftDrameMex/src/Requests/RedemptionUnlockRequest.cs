/*
 * Builds a Redemption prepaid request through the PrepaidRequest constructor, then puts the given
 * lock number into the additional amounts group's HoldInfo element, the same element that
 * BalanceLockResponse and RedemptionUnlockResponse read a lock number from.
 */
namespace Syrator.Gift.DrameMex.Requests
{
    #region

    using Credit;
    using Payment.DrameMex;

    #endregion

    internal class RedemptionUnlockRequest : PrepaidRequest
    {
        #region Constructors

        internal RedemptionUnlockRequest(
            IGiftCard card, string lockNumber, decimal amount, string invoiceNumber, int terminalId,
            short terminalTransactionNumber, MerchantAccountType merchantAccountType,
            DrameMexConnectionProperties connectionProperties)
            : base(
                TxnTypeType.Redemption, card, amount, invoiceNumber, terminalId, terminalTransactionNumber,
                merchantAccountType, connectionProperties)
        {
            AdditionalAmountsGroup.HoldInfo = lockNumber;
            // Marks the partial authorization capability field as specified so it is included in
            // the additional amounts group.
            AdditionalAmountsGroup.PartialAuthorizationApprovalCapabilitiesSpecified = true;
        }

        #endregion
    }
}
