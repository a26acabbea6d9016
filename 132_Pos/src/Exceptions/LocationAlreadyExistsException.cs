/*
 * Derives directly from Exception, not PosException, and adds no data.
 */
using System;

namespace Pos.Exceptions
{
    public class LocationAlreadyExistsException : Exception
    {
        #region Construction

        public LocationAlreadyExistsException() { }

        #endregion
    }
}
