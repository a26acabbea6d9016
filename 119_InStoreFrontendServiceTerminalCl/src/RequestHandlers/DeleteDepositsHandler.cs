/*
 * Sends a DELETE to the location's deposits resource with the ids of the deposits to remove as the
 * request body. The void base handler makes the call. ProcessResponse turns the outcome into an
 * exception whose message names a bad request, a missing resource or an unrecognized status.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class DeleteDepositsHandler : VoidRequestHandler<DeleteDepositsRequest>
    {
        public DeleteDepositsHandler(TerminalRequestHandlerArgs<DeleteDepositsRequest> args)
            : base(args, Method.DELETE)
        {
        }

        protected override object GetBody()
        {
            // The id collection itself is the whole body; no wrapper object is sent.
            return Request.DepositIds;
        }

        protected override string GetResource()
        {
            return GetLocationResource("deposits");
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // deposits were not deleted
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw CreateException("Bad request.");
                case HttpStatusCode.NotFound:
                    throw CreateException("Resource not found.");
            }

            // Any status other than the two above falls through to this generic exception.
            throw CreateException("Unrecognized error response.");
        }
    }
}
