namespace Syrator.InStoreFrontendService.Contracts.Customers
{
    /// <summary>
    /// The new loyalty card of a customer.
    /// </summary>
    public class CustomerCard
    {
        public string AccountNumber { get; set; }
    }
}
