using Syrator.AuthorizationService.Client.Contracts;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// Represents a typed client for the authorization service.
    /// </summary>
    public interface IAuthorizationServiceClient
    {
        /// <summary>
        /// Authenticates the specified client.
        /// </summary>
        /// <param name="clientId">The client ID</param>
        /// <param name="password">The clients password</param>
        /// <returns>An authentication result including the token and public key for the client.</returns>
        /// <exception cref="TimeoutException">A timeout occurred waiting for a response from the authorization service.</exception>
        /// <exception cref="System.Security.Authentication.AuthenticationException">Unable to authenticate the client using the provided credentials.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        Task<AuthenticationResult> AuthenticateAsync(
            string clientId,
            string password);

        /// <summary>
        /// Creates an authorization record.
        /// </summary>
        /// <param name="identity">The client identity to create.</param>
        /// <param name="token">The authorization token.</param>
        /// <returns>Task.</returns>
        /// <exception cref="TimeoutException">A timeout occurred waiting for a response from the authorization service.</exception>
        /// <exception cref="InvalidClientIdentityException">The client identity is invalid.</exception>
        /// <exception cref="ClientIdentityExistsException">An authorization record with same client ID already exists.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        Task CreateClientIdentityAsync(
            ClientIdentity identity,
            string token);
        /// <summary>
        /// Deletes an authorization record.
        /// </summary>
        /// <param name="clientId">The client ID.</param>
        /// <param name="token">The authorization token.</param>
        /// <returns>Task.</returns>
        /// <exception cref="TimeoutException">A timeout occurred waiting for a response from the authorization service.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        Task DeleteClientIdentityAsync(
            string clientId,
            string token);

        /// <summary>
        /// Gets an authorization record.
        /// </summary>
        /// <param name="clientId">The client ID.</param>
        /// <param name="token">The authorization token.</param>
        /// <returns>The authorization record or <c>null</c> if not found.</returns>
        /// <exception cref="TimeoutException">A timeout occurred waiting for a response from the authorization service.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        Task<ClientIdentity> GetClientIdentityAsync(
            string clientId,
            string token);

        /// <summary>
        /// Gets a list of all authorization records.
        /// </summary>
        /// <param name="token">The authorization token.</param>
        /// <returns>The list of all authorization records.</returns>
        /// <exception cref="TimeoutException">A timeout occurred waiting for a response from the authorization service.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        Task<System.Collections.Generic.IList<ClientIdentity>> GetClientIdentitiesAsync(
            string token);

        /// <summary>
        /// Gets the public key.
        /// </summary>
        /// <param name="clientId">The client ID.</param>
        /// <param name="token">The authorization token.</param>
        /// <returns>The <see cref="RsaPublicKey"/> used to verify messages from the client.</returns>
        /// <exception cref="TimeoutException">A timeout occurred waiting for a response from the authorization service.</exception>
        /// <exception cref="ClientIdentityNotFoundException">The client ID was not found.</exception>
        /// <exception cref="AuthorizationServiceClientException">An error occurred communicating with the authorization service.</exception>
        Task<RsaPublicKey> GetPublicKeyAsync(
            string clientId,
            string token);

        /// <summary>
        /// Updates an authorization record.
        /// </summary>
        /// <param name="identity">The client identity to update.</param>
        /// <param name="token">The authorization token.</param>
        /// <returns>Task.</returns>
        Task UpdateClientIdentityAsync(
            ClientIdentity identity,
            string token);
    }
}
