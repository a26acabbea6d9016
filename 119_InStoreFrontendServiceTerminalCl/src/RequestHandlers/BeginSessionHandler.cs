/*
 * Starts a terminal session by POSTing the request, mapped to ClientSessionInformation, to
 * sessions/{TerminalNumber}/begin under the location resource. On success the envelope's Data
 * becomes BeginSessionInformation and is then mapped to BeginSessionResult. On failure the
 * envelope's result code picks one of twelve specific exceptions. Any other code falls back to a
 * generic exception whose message depends only on whether the status was 400.
 */
using System;
using System.Net;
using Pos.ClientService;
using Pos.Exceptions;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Exceptions;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class BeginSessionHandler : 
        TerminalRequestHandler<BeginSessionRequest, BeginSessionResult>
    {
        public BeginSessionHandler(TerminalRequestHandlerArgs<BeginSessionRequest> args) 
            : base(args, Method.POST) { }
        
        protected override object GetBody() => 
            Mapper.Map<Syrator.InStoreFrontendService.Contracts.Session.ClientSessionInformation>(Request);

        protected override string GetResource() => GetLocationResource($"sessions/{Request.TerminalNumber}/begin");

        /// <summary>
        /// This method parses the envelope itself, so ProcessResponse can call it directly without
        /// parsing first. The contract type sits between the raw JSON and the mapped result.
        /// </summary>
        protected override BeginSessionResult GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            var beginSessionInformation =
                ResponseEnvelope.Data.ToObject<Syrator.InStoreFrontendService.Contracts.Session.BeginSessionInformation>();
            return Mapper.Map<BeginSessionResult>(beginSessionInformation);
        }

        protected override BeginSessionResult ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (isSuccessResult)
            {
                return GetResultFromResponse(restResponse);
            }

            // The envelope is parsed here as well because the success branch above returns before
            // reaching this line.
            ResponseEnvelope = ParseResponseContent(restResponse.Content);

            // Codes are matched before the HTTP status, so a known code decides the exception
            // whatever the status is. These exceptions are created directly rather than through
            // SetExceptionData.
            switch (ResponseEnvelope.ResultCode)
            {
                case 1007:
                    throw new LocationNotFoundException();

                case 1001:
                    throw new DuplicateClientException();

                case 1002:
                    throw new InactiveTerminalException();

                case 1003:
                    throw new InvalidOperationException();

                case 1004:
                    throw new InvalidTerminalException();

                case 1005:
                    throw new InvalidTokenException();

                case 1006:
                    throw new LocationDisabledException();

                case 1008:
                    throw new NoSettingsException();

                case 1009:
                    throw new TerminalHostingException();

                case 1010:
                    throw new TerminalTypeMismatchException();

                case 1011:
                    throw new BeginSessionConcurrencyExceededException();

                case 1012:
                    throw new InvalidSessionException();
            }

            // This line is reached only when the result code matched none of the cases above.
            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw CreateException("Bad request.");
            }

            throw CreateException("Unrecognized error response.");
        }
    }
}
