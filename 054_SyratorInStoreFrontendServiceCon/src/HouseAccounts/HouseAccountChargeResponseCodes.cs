namespace Syrator.InStoreFrontendService.Contracts.HouseAccounts
{
    /// <summary>
    /// The result codes of a refused house account charge.
    /// </summary>
    public class HouseAccountChargeResponseCodes
    {
        public const int LimitExceeded = 1001;
        public const int AutoCaptureError = 1002;
        public const int NotAuthorized = 1003;
    }
}
