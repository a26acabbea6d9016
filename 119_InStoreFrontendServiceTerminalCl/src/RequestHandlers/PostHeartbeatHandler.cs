/*
 * Sends a heartbeat for this terminal by POSTing the interval as text to
 * terminals/{TerminalId}/heartbeat. TerminalId comes from the base handler, not from the request.
 */
using System;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class PostHeartbeatRequest
    {
        public TimeSpan HeartbeatInterval { get; set; }

        public PostHeartbeatRequest(TimeSpan heartbeatInterval)
        {
            HeartbeatInterval = heartbeatInterval;
        }
    }

    public class PostHeartbeartHandler : VoidRequestHandler<PostHeartbeatRequest>
    {
        public PostHeartbeartHandler(TerminalRequestHandlerArgs<PostHeartbeatRequest> args) : base(args, Method.POST)
        {
        }

        /// <summary>
        /// The "c" format is culture-invariant, so 30 seconds is sent as "00:00:30" and 90 minutes
        /// as "01:30:00".
        /// </summary>
        protected override object GetBody() => Request.HeartbeatInterval.ToString("c");

        protected override string GetResource() => GetLocationResource($"terminals/{TerminalId}/heartbeat");
    }
}
