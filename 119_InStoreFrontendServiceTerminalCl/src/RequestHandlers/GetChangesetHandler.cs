/*
 * Fetches one settings changeset by id and rebuilds it from the XML the service returns. A failed
 * 404 counts as an empty answer rather than an error, and other outcomes are left to the base
 * handling.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Syrator.InStoreFrontendService.Contracts.Settings;
    using Client;
    using Pos.InStoreClientService.Message;
    using Pos.Settings.Changes;
    using Changeset = Pos.Settings.Changes.Changeset;
    using RestSharp;

    public class GetChangesetHandler : TerminalRequestHandler<GetChangesetRequest, GetChangesetReply>
    {
        public GetChangesetHandler(TerminalRequestHandlerArgs<GetChangesetRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            return GetLocationResource($"changesets/{Request.ChangesetId}");
        }

        protected override GetChangesetReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            // Data is converted to the contract response first; its validation errors are passed
            // on even when no XML came back.
            GetChangesetResponse getChangesetResponse = ResponseEnvelope.Data.ToObject<GetChangesetResponse>();
            Changeset resultChangeset = null;

            if(getChangesetResponse.ChangesetXml != null)
            {
                // A null ChangesetXml skips this read and leaves Changeset null in the reply.
                resultChangeset = Syrator.Foundation.XmlSerializer.ReadObject<Changeset>("Changeset", getChangesetResponse.ChangesetXml);
            }
            return new GetChangesetReply
            {
                Changeset = resultChangeset,
                ValidationErrors = getChangesetResponse.ValidationErrors
            };
        }

        protected override GetChangesetReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // A failed 404 returns a reply whose Changeset is null and whose ValidationErrors are
            // left unset, so callers see a missing changeset, not an exception.
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return new GetChangesetReply { Changeset = null };
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
