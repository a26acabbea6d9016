/*
 * Data-free exception raised when a split order already exists.
 */
using Pos.Exceptions;

namespace Pos.State.Exceptions
{
    public class SplitOrderAlreadyCreatedException : PosException
    {
        public SplitOrderAlreadyCreatedException()
        { }
    }
}
