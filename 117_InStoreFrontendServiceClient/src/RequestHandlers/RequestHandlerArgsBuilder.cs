/*
 * Builds handler args by copying the options fields and wrapping the request. It creates a new
 * RestClient on every call, so each handler gets its own base URL and timeout.
 */
using System;
using Microsoft.Extensions.Logging;
using RestSharp;

namespace InStoreFrontendService.Client.RequestHandlers
{
    public class RequestHandlerArgsBuilder
    {
        /// <summary>
        /// Generic method for building RequestHandlerArgs from the passed in request.
        /// Build the RequestHandlerArgs from TRequest and Options.
        /// </summary>
        public TArgs BuildArgs<TArgs, TRequest>(TRequest request, HttpInStoreFrontendServiceOptions options, ILogger logger = null)
            where TArgs : RequestHandlerArgs<TRequest>, new()
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            if (options is null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            // BaseUrl must be an absolute URI string, because a relative or null value makes the
            // Uri constructor throw. Timeout becomes whole milliseconds: 20 seconds gives 20000,
            // and fractions are dropped by the cast.
            var requestHandlerArgs = new TArgs
            {
                AuthorizationToken = options.AuthorizationToken,
                LocationId = options.LocationId,
                Logger = logger,
                Request = request,
                RestClient = new RestClient
                {
                    BaseUrl = new Uri(options.BaseUrl),
                    Timeout = (int) options.Timeout.TotalMilliseconds
                },
                TerminalId = options.TerminalId,
                Version = options.Version
            };

            return requestHandlerArgs;
        }
    }
}
