using Pos.GeoCoding;
using System.Linq;

namespace Pos.Geocoding
{
    /// <summary>
    /// Interface for geocoding providers.
    /// </summary>
    public interface IGeocodingProvider
    {
        /// <summary>
        /// Retrieves the time zone and geocoding coordinates from a postal code.
        /// </summary>
        /// <param name="postalCode">The postal code.</param>
        /// <param name="country">The country.</param>
        /// <returns>The service response or null on failure.</returns>
        PostalCodeInfo GetPostalCodeInfo(string postalCode, string country);

		/// <summary>
		/// Retrieves a formatted output and geocode information for an input address.
		/// </summary>
		/// <param name="address">The input address.</param>
		/// <returns>The service response or null on failure.</returns>
		AddressInfo GetAddressInfo(string address);

		/// <summary>
		/// Retrieves the geocoding coordinates from an address.
		/// </summary>
		/// <param name="address">The address from where to retrieve the coordinates.</param>
		/// <returns>The service response or null on failure.</returns>
		GeoCoordinate GetAddressCoordinates(StreetAddress address);
    }
}
