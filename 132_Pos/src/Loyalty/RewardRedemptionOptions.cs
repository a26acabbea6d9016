namespace Pos.Loyalty
{
    /// <summary>
    /// Undefined sits at 128, apart from the real options, and marks a value not yet chosen. Zero
    /// means None rather than unset.
    /// </summary>
    public enum RewardRedemptionOptions : byte
    {
        None        = 0,
        Required    = 1,
        Multiple    = 2,
        Undefined   = 128,
    }
}
