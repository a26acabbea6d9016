/*
 * Fetches the group domain for a terminal id and maps the contract GroupDomain to the POS one. A
 * failed 404 yields a reply built with no arguments instead of an error, and other outcomes are
 * left to the base handling.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Syrator.InStoreFrontendService.Contracts.Groups;
    using Client;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class GetGroupDomainByLocationHandler : TerminalRequestHandler<GetGroupDomainByLocationRequest, GetGroupDomainByLocationReply>
    {
        public GetGroupDomainByLocationHandler(TerminalRequestHandlerArgs<GetGroupDomainByLocationRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // The terminal id goes in as a query value, formatted by its default ToString and not
            // escaped.
            return GetLocationResource($"groupDomains?terminalId={Request.DomainTerminalId}");
        }

        protected override GetGroupDomainByLocationReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            GroupDomain groupDomain = ResponseEnvelope.Data.ToObject<GroupDomain>();

            return new GetGroupDomainByLocationReply(Mapper.Map<Pos.Groups.GroupDomain>(groupDomain));
        }

        protected override GetGroupDomainByLocationReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return new GetGroupDomainByLocationReply();
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
