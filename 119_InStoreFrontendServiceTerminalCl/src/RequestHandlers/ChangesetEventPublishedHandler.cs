/*
 * Tells the location's changesets/changesetPublishedEvent endpoint, by POST, that a changeset
 * event was published. A 400 reply throws here, and every other status is left to the base
 * handler.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts.Settings;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class ChangesetEventPublishedHandler : VoidRequestHandler<ChangesetEventPublishedRequest>
    {
        public ChangesetEventPublishedHandler(TerminalRequestHandlerArgs<ChangesetEventPublishedRequest> args)
            : base(args, Method.POST) { }

        protected override string GetResource() => GetLocationResource("changesets/changesetPublishedEvent");

        protected override object GetBody()
        {
            // Only the business date, sequence and journal data are copied from Request.
            // LocationId comes from the handler, so the body always names the handler's location.
            return new ChangesetEventPublishedRequest
            {
                LocationId = LocationId,
                BusinessDate = Request.BusinessDate,
                Sequence = Request.Sequence,
                JournalData = Request.JournalData
            };
        }

        protected override Void ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (restResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                throw CreateException("Changeset Event Published Failed: Bad request.");
            }

            // Every status other than 400, success included, gets the base class's handling.
            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
