/*
 * Sets a journal sequence status with a PUT to the location's journals/sequenceStatus endpoint.
 * Every status that reaches ProcessResponse ends in an exception: 400 and 404 have their own
 * messages, and any other code gets an unrecognized-error message.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Journal;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class SetSequenceStatusHandler : VoidRequestHandler<SetSequenceStatusCommand>
    {
        public SetSequenceStatusHandler(TerminalRequestHandlerArgs<SetSequenceStatusCommand> args)
            : base(args, Method.PUT) { }

        protected override string GetResource()
        {
            return GetLocationResource("journals/sequenceStatus");
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // The switch has no default, so codes other than 400 and 404 leave it and reach the
            // final throw.
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw CreateException("Bad request.");
                case HttpStatusCode.NotFound:
                    throw CreateException("Resource not found.");
            }
            throw CreateException("Unrecognized error response.");
        }
    }
}
