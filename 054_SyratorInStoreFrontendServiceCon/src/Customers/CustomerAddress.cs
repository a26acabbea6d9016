namespace Syrator.InStoreFrontendService.Contracts.Customers
{

    /// <summary>
    /// A customer's address as the service keeps it (mapped to and from Pos.CustomerAddress).
    /// </summary>
    public class CustomerAddress
    {
        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public Pos.GeoCoding.GeoCoordinate AddressCoordinate { get; set; }

        public string City { get; set; }

        public string Company { get; set; }

        public string Country { get; set; }

        public int Id { get; set; }

        public string Notes { get; set; }

        public string PostalCode { get; set; }

        public string State { get; set; }
    }
}
