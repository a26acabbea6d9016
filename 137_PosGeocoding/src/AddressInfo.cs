/*
 * Pairs coordinates with street address parts; the constructor creates both empty so their fields
 * can be set directly.
 */
using Pos.GeoCoding;

namespace Pos.Geocoding
{
    public class AddressInfo
    {
        public GeoCoordinate Coordinates { get; set; }
        public StreetAddress StreetAddress { get; set; }

        public AddressInfo()
        {
            Coordinates = new GeoCoordinate();
            StreetAddress = new StreetAddress();
        }
    }
}
