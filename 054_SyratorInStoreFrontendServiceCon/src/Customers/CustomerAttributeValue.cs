namespace Syrator.InStoreFrontendService.Contracts.Customers
{

    /// <summary>
    /// The value a customer has for one customer attribute.
    /// </summary>
    public class CustomerAttributeValue
    {
        public int CustomerAttributeId { get; set; }

        public string Value { get; set; }
    }
}
