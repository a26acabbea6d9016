/*
 * Adds nothing to PosException; its type alone carries the case.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class PartyTooSmallException : PosException
    {
        public PartyTooSmallException()
        {
        }
    }
}
