/*
 * Declares an asynchronous contract for authenticating a client by id and password, and for
 * creating, updating, deleting and reading client identities and fetching a client's RSA public
 * key; these other calls each take a token string.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

using Syrator.AuthorizationService.Client.Contracts;

namespace Syrator.AuthorizationService.Client
{
    public interface IAuthorizationServiceClient
    {
        /// <summary>
        /// Only this call takes no token.
        /// </summary>
        Task<AuthenticationResult> AuthenticateAsync(string clientId, string password);

        Task CreateClientIdentityAsync(ClientIdentity identity, string token);

        Task UpdateClientIdentityAsync(ClientIdentity identity, string token);

        Task DeleteClientIdentityAsync(string clientId, string token);

        Task<ClientIdentity> GetClientIdentityAsync(string clientId, string token);

        Task<IList<ClientIdentity>> GetClientIdentitiesAsync(string token);

        Task<RsaPublicKey> GetPublicKeyAsync(string clientId, string token);
    }
}
