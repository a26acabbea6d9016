/*
 * Adds no fields to PosException; callers match on the type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class InvalidDepositAmountException : PosException
    {
        public InvalidDepositAmountException()
        {
        }
    }
}
