/*
 * A PosException without fields; only the type distinguishes it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class RefundOrderHasSentItemsException : PosException
    {
        public RefundOrderHasSentItemsException()
        {
        }
    }
}
