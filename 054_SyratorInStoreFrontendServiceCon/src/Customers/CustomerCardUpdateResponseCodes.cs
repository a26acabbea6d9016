namespace Syrator.InStoreFrontendService.Contracts.Customers
{
    /// <summary>
    /// The result codes of a refused customer card replacement.
    /// </summary>
    public class CustomerCardUpdateResponseCodes
    {
        public const int CustomerNotFound = 1001;
    }
}
