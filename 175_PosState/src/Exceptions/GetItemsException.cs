/*
 * Exception raised with a message when getting items fails.
 */
using Pos.Exceptions;

namespace Pos.State.Exceptions
{
    public class GetItemsException : PosException
    {
        public GetItemsException(string message) : base(message)
        {
        }
    }
}
