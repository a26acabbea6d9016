using System;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// Options of an <see cref="AuthorizationServiceClient"/>.
    /// </summary>
    public class AuthorizationServiceClientOptions
    {
        public string ServiceBaseUrl { get; set; }

        public TimeSpan RequestTimeout { get; set; } = AuthorizationServiceClientConstants.DefaultRequestTimeout;

        /// <exception cref="ArgumentException">The base URL is missing or the timeout is not positive.</exception>
        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(ServiceBaseUrl))
                throw new ArgumentException($"{nameof(ServiceBaseUrl)} is required.");
            if (RequestTimeout <= TimeSpan.Zero)
                throw new ArgumentException($"{nameof(RequestTimeout)} must be positive.");
        }
    }
}
