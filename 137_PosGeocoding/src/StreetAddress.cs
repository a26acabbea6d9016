namespace Pos.Geocoding
{
    /// <summary>
    /// The parts of a street address that are sent to and read back from the geocoding provider.
    /// </summary>
    public class StreetAddress
    {
        public string Address { get; set; }

        public string City { get; set; }

        public string StateProvince { get; set; }

        public string PostalCode { get; set; }
    }
}
