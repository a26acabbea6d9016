/*
 * Reads the highest journal sequence number for a group and business date. The query carries the
 * group id and a yyyy-MM-dd date, and a successful envelope's Data is converted to an int for the
 * reply. Bad request and not found are turned into exceptions with their own messages. All other
 * statuses go to the base handler.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Journal;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetHighestSequenceRequestHandler : TerminalRequestHandler<GetHighestSequenceRequest, GetHighestSequenceReply>
    {
        public GetHighestSequenceRequestHandler(TerminalRequestHandlerArgs<GetHighestSequenceRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            string businessDate = Request.BusinessDate.ToString("yyyy-MM-dd");
            return GetLocationResource($"journals/highestSequence?groupId={Request.GroupId}&businessDate={businessDate}");
        }

        protected override GetHighestSequenceReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // An explicit conversion reads Data as an integer; a numeric value such as 17 becomes
            // a reply holding 17.
            return new GetHighestSequenceReply((int) ResponseEnvelope.Data);
        }

        protected override GetHighestSequenceReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // The status is checked whether or not the result counted as a success, so these two
            // codes always throw.
            switch (restResponse.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    throw CreateException("Get Highest Sequence Failed: Bad request");
                case HttpStatusCode.NotFound:
                    throw CreateException("Get Highest Sequence Failed: Resource not found");
            }
            // Only statuses other than 400 and 404 reach the base handler.
            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
