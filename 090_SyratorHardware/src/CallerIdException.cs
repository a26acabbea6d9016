using System;

namespace Syrator.Hardware
{
    ///<summary>
    /// Thrown when calling methods when the caller id service is not definied
    /// or it has already been closed but an operation is still trying it.
    /// </summary>
    public class CallerIdException : Exception
    {
        /// <summary>
        /// Wraps another exception and passes a null message to the base class.
        /// </summary>
        internal CallerIdException(Exception inner)
            : base(null, inner)
        { }

        internal CallerIdException(string message)
            : base(message)
        { }
    }
}
