/*
 * Declares an exception type derived from PosException that adds no fields or constructor
 * arguments of its own.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class RefundOrderSentException : PosException
    {
        public RefundOrderSentException()
        {
        }
    }
}
