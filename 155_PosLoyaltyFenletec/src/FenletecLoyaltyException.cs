using Pos.Loyalty.Core;

namespace Pos.Loyalty.Fenletec
{
    /// <summary>
    /// Loyalty error raised for Fenletec failures, so callers can catch it apart from other
    /// providers.
    /// </summary>
    public class FenletecLoyaltyException : LoyaltyException
    {
        public FenletecLoyaltyException(string message) : base(message) { }
    }
}
