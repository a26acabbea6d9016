/*
 * A PosException without members; only its type carries meaning.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderBeingEditedException : PosException
    {
        public OrderBeingEditedException()
        {
        }
    }
}
