/*
 * Hands out a token string from the frontend service authenticator and caches it until it reports
 * itself expired. GetSecurityTokenStringAsync fetches the first token on demand and replaces an
 * expired one. ClearCurrentSecurityToken drops the cached token, so the next call authenticates
 * again. The work runs synchronously, and every Task returned has already completed.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;
using Syrator.AuthorizationService.Client;
using Syrator.Maintenance.WindowsService.Utilities;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.Services;
using Microsoft.Extensions.Logging;

namespace Syrator.Maintenance.WindowsService.SecurityToken
{
    public class SecurityTokenProvider : ISecurityTokenProvider
    {
        private readonly IInStoreFrontendServiceAuthenticator _inStoreFrontendServiceAuthenticator;
        private readonly ILogger<SecurityTokenProvider> _logger;

        private IAuthorizationToken _authToken;

        public SecurityTokenProvider(IInStoreFrontendServiceAuthenticator inStoreFrontendServiceAuthenticator, ILogger<SecurityTokenProvider> logger)
        {
            _inStoreFrontendServiceAuthenticator = inStoreFrontendServiceAuthenticator ?? throw new ArgumentNullException(nameof(inStoreFrontendServiceAuthenticator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            _authToken = null;
        }

        public void ClearCurrentSecurityToken()
        {
            _logger.LogInformation("Authorization token cleared");
            _authToken = null;
        }

        public Task<JwtSecurityToken> GetSecurityTokenAsync()
        {
            return Task.FromResult<JwtSecurityToken>(null);
        }

        public Task<string> GetSecurityTokenStringAsync()
        {
            // A failed fetch leaves the cache null, so every later call tries to authenticate
            // again instead of remembering the failure.
            if (_authToken == null || _authToken.IsExpired)
            {
                _logger.LogDebug("SecurityToken is {Status}, getting new token.", _authToken == null ? "null" : "expired");
                _authToken = GetToken();
            }

            _logger.LogDebug("SecurityToken is valid until {Expiry}.", _authToken?.ExpirationTime);
            // Returns a null string when authentication threw an exception or produced a blank
            // token.
            return Task.FromResult(_authToken?.Value);
        }

        private IAuthorizationToken GetToken()
        {
            try
            {
                // Any exception from the authenticator is caught below and logged, so callers see
                // only a null token and never the exception itself.
                var tokenString = _inStoreFrontendServiceAuthenticator.Authenticate();

                if (string.IsNullOrWhiteSpace(tokenString))
                {
                    _logger.LogError("TokenString could not be retrieved from ISFS authenticator.");
                    return null;
                }

                _authToken = new AuthorizationToken(new SystemClock(), tokenString);

                return _authToken;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "GetToken failed");
                return null;
            }
        }
    }
}
