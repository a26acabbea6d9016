using System;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// The credentials a security token provider authenticates with.
    /// </summary>
    public class SecurityTokenProviderOptions
    {
        public string ClientId { get; set; }

        public string Password { get; set; }

        /// <exception cref="ArgumentException">The client ID or the password is missing.</exception>
        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(ClientId))
                throw new ArgumentException($"{nameof(ClientId)} is required.");
            if (string.IsNullOrWhiteSpace(Password))
                throw new ArgumentException($"{nameof(Password)} is required.");
        }
    }
}
