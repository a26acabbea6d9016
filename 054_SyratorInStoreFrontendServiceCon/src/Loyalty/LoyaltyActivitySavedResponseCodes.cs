namespace Syrator.InStoreFrontendService.Contracts.Loyalty
{
    /// <summary>
    /// The result codes of a loyalty activity change that was refused.
    /// </summary>
    public class LoyaltyActivitySavedResponseCodes
    {
        public const int CustomerDisabled = 1001;
        public const int CustomerNotFound = 1002;
        public const int OrderNotFound = 1003;
    }
}
