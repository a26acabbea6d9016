namespace Syrator.InStoreFrontendService.Contracts.Customers
{

    /// <summary>
    /// A customer's phone number as the service keeps it (mapped to and from Pos.CustomerPhoneNumber).
    /// </summary>
    public class CustomerPhoneNumber
    {
        public string AreaCode { get; set; }

        public string Extension { get; set; }

        public int Id { get; set; }

        public string Number { get; set; }

        public Pos.PhoneNumberType Type { get; set; }
    }
}
