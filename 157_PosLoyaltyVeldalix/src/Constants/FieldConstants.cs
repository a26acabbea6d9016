/*
 * Declares two enums, one naming Veldalix loyalty fields and one naming product types, both with
 * default zero-based values.
 */
namespace Pos.Loyalty.VELDALIX.Constants
{
    public enum VeldalixField
    {
        LoyaltyUserId,
        VeldalixTransactionId,
        CustomerTitle,
        Lookup,
        MatchingId,
        VELDALIXPreValidate,
        BalanceData
    }

    public enum VeldalixProductType
    {
        item, offer, combo
    }
}
