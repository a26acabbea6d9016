/*
 * A PosException with no extra fields; its type alone identifies it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class ItemSentException : PosException
    {
        public ItemSentException()
        {
        }
    }
}
