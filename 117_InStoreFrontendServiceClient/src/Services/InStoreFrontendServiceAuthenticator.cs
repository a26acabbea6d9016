/*
 * Obtains a token by running an AuthenticateHandler with the stored options, private key and
 * signer. Each Authenticate call builds fresh args and a new handler, so retry state never carries
 * over between calls.
 */
using System;
using InStoreFrontendService.Client.RequestHandlers;

namespace InStoreFrontendService.Client.Services
{    
    public class InStoreFrontendServiceAuthenticator : IInStoreFrontendServiceAuthenticator
    {
        private readonly HttpInStoreFrontendServiceOptions _options;
        private readonly byte[] _privateKey;
        private readonly IHmacRequestSigner _requestSigner;        

        public InStoreFrontendServiceAuthenticator(HttpInStoreFrontendServiceOptions options, byte[] privateKey, IHmacRequestSigner requestSigner)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
            
            // A null key counts as length 0, so null and empty keys both throw.
            if ((privateKey?.Length ?? 0) <= 0)
            {
                throw new ArgumentException("Invalid private key.", nameof(privateKey));
            }

            _privateKey = privateKey;
            _requestSigner = requestSigner ?? throw new ArgumentNullException(nameof(requestSigner));
        }

        public string Authenticate()
        {
            var authenticateRequest = new AuthenticateRequest();
            // This writes to the options object passed in, so anything else holding it also sees
            // the 20 second timeout. The builder next reads it as 20000 ms.
            _options.Timeout = TimeSpan.FromSeconds(20);
            var args = new RequestHandlerArgsBuilder().BuildArgs<RequestHandlerArgs<AuthenticateRequest>, AuthenticateRequest>(authenticateRequest, _options);

            var handler = new AuthenticateHandler(_requestSigner, _privateKey, args);
            var token = handler.Execute();

            return token;
        }
    }
}
