/*
 * Derives straight from Exception, so a catch of PosException misses it.
 */
using System;

namespace Pos.InStoreClientService.Exceptions
{
    public class LocationDisabledException : Exception
    {
        public LocationDisabledException()
        {
        }
    }
}
