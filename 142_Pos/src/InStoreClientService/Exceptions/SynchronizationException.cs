/*
 * A PosException that can carry a message, which it passes to the base constructor.
 */
using Pos.Exceptions;

namespace Pos.InStoreClientService.Exceptions
{
    public class SynchronizationException : PosException
    {
        public SynchronizationException()
        {
        }

        public SynchronizationException(string message)
            : base(message)
        {
        }

    }
}
