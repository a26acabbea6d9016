/*
 * Derives from Exception rather than PosException; it can be created empty, from a message, or
 * wrapping an inner exception.
 */
using System;

namespace Pos.Exceptions
{
    public class GeoCodeException : Exception
    {
        #region Construction
        public GeoCodeException() { }

        public GeoCodeException(Exception inner) : base(null, inner) { }

        public GeoCodeException(String message) : base(message) { }
        #endregion
    }
}
