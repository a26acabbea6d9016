/*
 * Data-free exception raised when a partial payment is refused.
 */
using Pos.Exceptions;

namespace Pos.State.Exceptions
{
    public class PartialPaymentsNotAllowedException : PosException
    {
        public PartialPaymentsNotAllowedException()
        { }
    }
}
