namespace Pos.Loyalty
{
    /// <summary>
    /// The byte value is stored, so numbers must not change. Lottery equals zero and is the
    /// default.
    /// </summary>
    public enum LoyaltyPlanRewardType : byte
    {
        Lottery     = 0,
        OneTime     = 1,
        Repeated    = 2,
        Tiered      = 3,
    }
}
