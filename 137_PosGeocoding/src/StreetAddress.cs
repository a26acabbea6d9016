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

        /// <summary>
        /// A customer's address as the ordering screens hand it to the provider (182 passes
        /// CustomerAddress): both street lines, city, state and postal code.
        /// </summary>
        public static implicit operator StreetAddress(Pos.CustomerAddress address)
        {
            return address == null ? null : new StreetAddress
            {
                Address = ((address.Address1 ?? string.Empty) + " " + (address.Address2 ?? string.Empty)).Trim(),
                City = address.City,
                StateProvince = address.State,
                PostalCode = address.PostalCode
            };
        }
    }
}
