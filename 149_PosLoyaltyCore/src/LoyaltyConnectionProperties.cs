namespace Pos.Loyalty.Core
{
    /// <summary>
    /// Base for a loyalty provider's connection data; the protected constructor forces a subclass.
    /// </summary>
    public abstract class LoyaltyConnectionProperties
    {
        protected LoyaltyConnectionProperties()
        {
        }
    }
}
