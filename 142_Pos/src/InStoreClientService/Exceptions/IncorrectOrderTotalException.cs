/*
 * A PosException with no extra data; only its type identifies it.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class IncorrectOrderTotalException : PosException
    {
        public IncorrectOrderTotalException()
        {
        }
    }
}
