/*
 * Data-free exception raised when a party reaches its order limit.
 */
using Pos.Exceptions;

namespace Pos.State.Exceptions
{
    public class MaxOrdersPerPartyReachedException : PosException
    {
        public MaxOrdersPerPartyReachedException()
        { }
    }
}
