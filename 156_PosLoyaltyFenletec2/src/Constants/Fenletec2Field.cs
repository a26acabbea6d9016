/*
 * Keys for the Fenletec data the integration keeps: customer identity, program and points
 * settings, redemption references, payment identifiers, and markers such as
 * ReceiptDetailsProcessed.
 */
namespace Pos.Loyalty.Fenletec2.Constants
{
    public enum Fenletec2Field
    {
        CustomerTitle,
        UserId,
        BankedRewardsBalance,
        ProgramType,
        PointsConversionType,
        RedemptionRef,
        SingleScanCode,
        Barcode,
        PaymentType,
        ExistingPayRequest,
        PaymentReferenceId,
        PaymentTransactionId,
        FenletecKey,
        ReceiptDetailsProcessed,
        RedemptionCodeRedeemed,
        RedemptionCodeRedemptionId,
        RedemptionData,
        UserAsQRCode,
        UserEmail,
        MembershipLevel,
        SaveOrderTransactionDetails
    }
}
