/*
 * Per-call inputs for a handler's constructor. The handler requires Request, RestClient and a
 * non-empty LocationId and copies the rest as given.
 */
using System;
using Microsoft.Extensions.Logging;
using RestSharp;

namespace InStoreFrontendService.Client.RequestHandlers
{
    public class RequestHandlerArgs<TRequest>
    {
        public string AuthorizationToken { get; set; }

        public Guid LocationId { get; set; }

        public ILogger Logger { get; set; }

        public IRestClient RestClient { get; set; }

        public TRequest Request { get; set; }

        public int TerminalId { get; set; }

        public string Version { get; set; }
    }
}
