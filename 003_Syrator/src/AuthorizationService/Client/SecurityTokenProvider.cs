using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Pos.Windows.Service;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// Hands on the authorization token the terminal holds for the in-store frontend service
    /// (it comes with that service's options), so the upgrade service's client sends the
    /// terminal's own token.
    /// </summary>
    public class SecurityTokenProvider : ISecurityTokenProvider
    {
        private readonly IInStoreFrontendServiceOptionsProvider _optionsProvider;
        private readonly ILogger<SecurityTokenProvider> _logger;
        private string _token;

        public SecurityTokenProvider(IInStoreFrontendServiceOptionsProvider optionsProvider, ILogger<SecurityTokenProvider> logger)
        {
            _optionsProvider = optionsProvider;
            _logger = logger;
        }

        public void ClearCurrentSecurityToken()
        {
            _token = null;
        }

        public async Task<JwtSecurityToken> GetSecurityTokenAsync()
        {
            var token = await GetSecurityTokenStringAsync();
            return string.IsNullOrEmpty(token) ? null : new JwtSecurityToken(token);
        }

        /// <summary>
        /// Null when no options provider was registered or the terminal holds no token yet.
        /// </summary>
        public Task<string> GetSecurityTokenStringAsync()
        {
            if (_token == null)
            {
                try
                {
                    _token = _optionsProvider?.GetOptions()?.AuthorizationToken;
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, "Unable to read the in-store frontend service token");
                }
            }

            return Task.FromResult(_token);
        }
    }
}
