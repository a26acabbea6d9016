/*
 * Carries no data beyond PosException; its type alone identifies it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderContainsDeferredItemsException : PosException
    {
        public OrderContainsDeferredItemsException()
        {
        }
    }
}
