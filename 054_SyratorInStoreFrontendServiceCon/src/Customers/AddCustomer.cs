using System;

namespace Syrator.InStoreFrontendService.Contracts.Customers
{
    /// <summary>
    /// The body of customers/addCustomer: the customer a terminal adds, with its location and
    /// business date (mapped by name from AddCustomerCommand).
    /// </summary>
    public class AddCustomer
    {
        public Guid LocationId { get; set; }

        public DateTime BusinessDate { get; set; }

        public Customer Customer { get; set; }
    }
}
