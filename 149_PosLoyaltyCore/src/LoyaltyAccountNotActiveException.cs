namespace Pos.Loyalty.Core
{
    /// <summary>
    /// The provider reports the loyalty account as not active yet; callers catch it before
    /// LoyaltyException to order the default loyalty item instead.
    /// </summary>
    public class LoyaltyAccountNotActiveException : LoyaltyException
    {
        public LoyaltyAccountNotActiveException(string message) : base(message) { }
    }
}
