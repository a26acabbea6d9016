/*
 * Posts a state synchronization snapshot, mapped from the whole request, to the location's
 * state/synchronize resource, and turns failed responses into exceptions. ProcessResponse first
 * checks for 404 before reading the content. It then parses the envelope and maps the known result
 * codes to specific exceptions. After that it checks for 400, and anything else ends in a generic
 * error.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using InStoreFrontendService.TerminalClient.Services;
using Syrator.InStoreFrontendService.Contracts.State;
using Pos.Exceptions;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Handler for the SynchronizeState request.
    /// </summary>
    public class SynchronizeStateHandler : VoidRequestHandler<SynchronizeStateRequest>
    {
        public SynchronizeStateHandler(TerminalRequestHandlerArgs<SynchronizeStateRequest> args) : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            // The entire request object is the source of the mapped snapshot, not a single
            // property of it.
            return Mapper.Map<StateSynchronizationSnapshot>(Request);
        }

        protected override string GetResource()
        {
            return GetLocationResource("state/synchronize");
        }

        /// <summary>
        /// isSuccessResult is not read here. Every path ends in a throw, so a call to this method
        /// never returns a value.
        /// </summary>
        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // A 404 is rejected before the content is parsed, so ResponseEnvelope stays unset in
            // that case.
            if (restResponse.StatusCode == HttpStatusCode.NotFound)
            {
                throw CreateException("Resource not found.");
            }

            // parse the response
            ResponseEnvelope = ParseResponseContent(restResponse.Content);
            var resultCode = ResponseEnvelope.ResultCode;
            if (resultCode.HasValue)
            {
                // Result code 1001 raises SynchronizationException and 1002 raises
                // TooManyRequestsException. Any other code falls through to the status checks
                // below.
                switch (resultCode)
                {
                    case 1001:
                        throw SetExceptionData(new SynchronizationException());

                    case 1002:
                        throw SetExceptionData(new TooManyRequestsException());
                }
            }
            // For example, a 400 whose result code is 1003, or that has no result code, ends here
            // as "Bad request.".
            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }
            throw CreateException("Unrecognized error response.");
        }
    }
}
