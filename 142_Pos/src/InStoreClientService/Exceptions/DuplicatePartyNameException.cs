/*
 * Adds no fields to PosException; the type itself is the signal.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class DuplicatePartyNameException : PosException
    {
        public DuplicatePartyNameException()
        {
        }
    }
}
