/*
 * Connection settings copied into every handler args: bearer token, absolute base URL, location,
 * terminal, timeout and client version.
 */
using System;

namespace InStoreFrontendService.Client
{
    public class HttpInStoreFrontendServiceOptions
    {
        public string AuthorizationToken { get; set; }

        public string BaseUrl { get; set; }

        public Guid LocationId { get; set; }

        public int TerminalId { get; set; }

        public TimeSpan Timeout { get; set; }

        public string Version { get; set; }
    }
}
