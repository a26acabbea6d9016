/*
 * An empty PosException subtype; its type alone identifies it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class TableHasOpenOrdersException : PosException
    {
        public TableHasOpenOrdersException()
        {
        }
    }
}
