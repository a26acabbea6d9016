/*
 * Carries no members beyond PosException; callers match on its type.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class RefundOrderAlreadySentException : PosException
    {
        public RefundOrderAlreadySentException()
        {
        }
    }
}
