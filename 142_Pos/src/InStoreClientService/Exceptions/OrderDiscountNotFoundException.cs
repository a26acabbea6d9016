/*
 * An empty PosException subtype that callers match on by type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class OrderDiscountNotFoundException : PosException
    {
        public OrderDiscountNotFoundException()
        {
        }
    }
}
