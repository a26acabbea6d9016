/*
 * Exposes a read-only latitude and longitude for any coordinate type.
 */
namespace Pos.Geocoding
{
    public interface IGeoCoordinate
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
