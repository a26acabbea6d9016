/*
 * Exception for a failure talking to the authorization service; the two-argument constructor keeps
 * the underlying exception as InnerException so the cause travels with it.
 */
using System;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// An error communicating with the authorization service.
    /// </summary>
    public class AuthorizationServiceClientException : Exception
    {
        public AuthorizationServiceClientException(string message)
            : base(message)
        {
        }

        public AuthorizationServiceClientException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
