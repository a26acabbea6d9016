/*
 * Data-free exception raised when an order cannot be split automatically.
 */
using Pos.Exceptions;

namespace Pos.State.Exceptions
{
    public class OrderIneligibleForAutoSplitException : PosException
    {
        public OrderIneligibleForAutoSplitException()
        { }
    }
}
