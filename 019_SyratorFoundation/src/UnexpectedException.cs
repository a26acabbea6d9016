using System;

namespace Syrator.Foundation
{

    /// <summary> Thrown when an unexpected error occurrs and an unhandled exception event could not be fired. </summary>

    public class UnexpectedException : Exception
    {
        /// <summary>
        /// Carries no message or inner exception; the type itself signals the failure.
        /// </summary>
        public UnexpectedException()
        {
        }
    }

}
