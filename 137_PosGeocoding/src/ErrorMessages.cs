namespace Pos.Geocoding
{
    /// <summary>
    /// The messages the geocoding provider logs; {0} is the service URL.
    /// </summary>
    internal static class ErrorMessages
    {
        internal static string GeocodeNullCoordinate => "The geocoding service at {0} returned a result without coordinates.";

        internal static string GeocodeNullResponse => "The geocoding service at {0} returned no result.";
    }
}
