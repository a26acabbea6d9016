/*
 * Checks the geocoding provider against a loopback geocoding service that holds one registered
 * place and is created before each test and disposed after it. A structured address, a free-text
 * address and a postal code with its country each resolve to that place. A partial match or no
 * match gives null.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Geocoding;
using Stubs.Google;
using Xunit;

namespace Enterprise.Tests.Client
{
    /// <summary>The delivery address geocoded through the provider against the loopback geocoding service.</summary>
    public class GeocodingTests : System.IDisposable
    {
        private readonly GeocodingService _service = new GeocodingService();
        private readonly GoogleGeocodingProvider _provider;

        public GeocodingTests()
        {
            // Registers the only place the service knows, with its street parts, postal code,
            // country and coordinates.
            _service.AddPlace("12", "Main St", "Springfield", "IL", "62701", "US", 39.7990175, -89.6439575);
            _provider = new GoogleGeocodingProvider(_service.Url, NullLogger<GoogleGeocodingProvider>.Instance, 5000);
        }

        public void Dispose() => _service.Dispose();

        [Fact]
        public void AddressAndPostalCodeGiveCoordinates()
        {
            var coordinate = _provider.GetAddressCoordinates(new StreetAddress { Address = "12 Main St", City = "Springfield", StateProvince = "IL", PostalCode = "62701" });
            Assert.Equal(39.7990175, coordinate.Latitude);
            Assert.Equal(-89.6439575, coordinate.Longitude);

            // Free text is parsed back into address parts: the street number and name stay
            // together and the postal code is kept separate.
            var info = _provider.GetAddressInfo("12 Main St, Springfield");
            Assert.Equal("12 Main St", info.StreetAddress.Address);
            Assert.Equal("62701", info.StreetAddress.PostalCode);

            Assert.Equal(39.7990175, _provider.GetPostalCodeInfo("62701", "US").Coordinates.Latitude);
        }

        [Fact]
        public void UnknownStreetOrNoResultGivesNull()
        {
            // only the postal code matches: a partial match without a street is refused
            Assert.Null(_provider.GetAddressCoordinates(new StreetAddress { Address = "99 Elm St", City = "Springfield", PostalCode = "62701" }));
            // When the service finds nothing the provider returns null rather than throwing.
            Assert.Null(_provider.GetAddressInfo("1 Nowhere Rd"));
        }
    }
}
