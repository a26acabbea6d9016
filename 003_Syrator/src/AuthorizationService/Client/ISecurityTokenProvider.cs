/*
 * Declares members that supply a JWT security token, parsed or as a string, and clear the current
 * one.
 */
using System.Threading.Tasks;

using System.IdentityModel.Tokens.Jwt;

namespace Syrator.AuthorizationService.Client
{
    public interface ISecurityTokenProvider
    {
        void ClearCurrentSecurityToken();

        Task<JwtSecurityToken> GetSecurityTokenAsync();

        Task<string> GetSecurityTokenStringAsync();
    }
}
