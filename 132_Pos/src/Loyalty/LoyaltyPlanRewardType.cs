/*
 * Loyalty plan reward kinds stored as one byte, numbered 0 to 12 without gaps; any byte above 12
 * casts to an unnamed value.
 */
namespace Pos.Loyalty
{
    public enum LoyaltyPlanRewardType : byte
    {
        Lottery     = 0,
        OneTime     = 1,
        Repeated    = 2,
        Tiered      = 3,
        CheckInCheckOut = 4,
        CurrentCycle = 5,
        Accumulate = 6,
        BookingCheckInCheckOut = 7,
        NotAvailable = 8,
        AmountOff = 9,
        PointMultiplier = 10,
        SalesItem = 11,
        VoucherPeriodMarquee = 12,
    }
}
