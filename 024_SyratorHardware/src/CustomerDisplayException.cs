/*
 * Wraps customer display failures, either around a caught exception or with a plain message.
 */
namespace Syrator.Hardware
{
    using System;

    public class CustomerDisplayException : Exception
    {
        internal CustomerDisplayException(Exception inner)
            : base(null, inner) { }

        internal CustomerDisplayException(string message)
            : base(message) { }
    }
}
