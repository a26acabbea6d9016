using System;

namespace Syrator.Foundation
{

    /// <summary> Thrown when a component attempts to create a service which does not exist or is not associated with the component's assembly file.  </summary>

    public class UnknownServiceException : Exception
    {
        /// <summary>
        /// Carries no message; the type itself names the failure.
        /// </summary>
        public UnknownServiceException()
        {
        }
    }

}
