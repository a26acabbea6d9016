/*
 * Base for service clients. It keeps the options and one args builder, and BuildRequestHandlerArgs
 * turns a request plus the current options into handler args with a fresh REST client on each
 * call.
 */
using System;
using InStoreFrontendService.Client.RequestHandlers;

namespace InStoreFrontendService.Client
{
    public class HttpInStoreFrontendService
    {
        /// <summary>
        /// Settable by subclasses, and each later build reads whatever options are current.
        /// </summary>
        protected HttpInStoreFrontendServiceOptions Options { get; set; }

        protected RequestHandlerArgsBuilder RequestHandlerArgsBuilder { get; }

        public HttpInStoreFrontendService(HttpInStoreFrontendServiceOptions options)
        {
            Options = options ?? throw new ArgumentNullException(nameof(options));
            RequestHandlerArgsBuilder = new RequestHandlerArgsBuilder();
        }

        /// <summary>
        /// Generic method for building a RequestHandlerArgs from the passed in request.
        /// </summary>
        protected RequestHandlerArgs<TRequest> BuildRequestHandlerArgs<TRequest>(TRequest request, Microsoft.Extensions.Logging.ILogger logger = null)
        {
            return RequestHandlerArgsBuilder.BuildArgs<RequestHandlerArgs<TRequest>, TRequest>(request, Options, logger);
        }
    }
}
