using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Syrator.AuthorizationService.Client
{
    /// <summary>
    /// HTTP message handler that sends each request with the bearer token of the security token
    /// provider (no Authorization header while the provider has no token).
    /// </summary>
    public class BearerAuthorizationHandler : DelegatingHandler
    {
        private readonly ISecurityTokenProvider _securityTokenProvider;

        public BearerAuthorizationHandler(ISecurityTokenProvider securityTokenProvider)
        {
            _securityTokenProvider = securityTokenProvider ?? throw new ArgumentNullException(nameof(securityTokenProvider));
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var token = await _securityTokenProvider.GetSecurityTokenStringAsync().ConfigureAwait(false);
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
