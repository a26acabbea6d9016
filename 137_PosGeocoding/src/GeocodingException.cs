/*
 * Wraps another exception under a fixed message; the details live in the inner exception.
 */
using System;

namespace Pos.Geocoding
{
    public class GeocodingException : Exception
    {
        public GeocodingException(Exception innerException)
            : base("Check inner exception", innerException)
        {
        }
    }
}
