/*
 * An empty PosException subtype; its type is the only signal.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class InvalidDepositTypeException : PosException
    {
        public InvalidDepositTypeException()
        {
        }
    }
}
