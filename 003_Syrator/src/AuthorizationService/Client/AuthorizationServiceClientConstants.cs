using System;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// Contains constants for an <see cref="AuthorizationServiceClient"/>.
    /// </summary>
    public static class AuthorizationServiceClientConstants
    {
        /// <summary>
        /// The default request timeout.
        /// </summary>
        public static TimeSpan DefaultRequestTimeout { get; } = TimeSpan.FromSeconds(10);
    }
}
