/*
 * An empty PosException subtype, recognized only by its type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class PartyTooLargeException : PosException
    {
        public PartyTooLargeException()
        {
        }
    }
}
