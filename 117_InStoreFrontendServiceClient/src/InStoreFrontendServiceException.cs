/*
 * The single exception type the client throws, either wrapping a cause under a fixed message or
 * carrying a status or server message.
 */
using System;

namespace InStoreFrontendService.Client
{
    public class InStoreFrontendServiceException : Exception
    {
        public InStoreFrontendServiceException(Exception innerException)
            : base("See inner exception.", innerException)
        {
        }

        public InStoreFrontendServiceException(string message)
            : base(message)
        {
        }
    }
}
