/*
 * Asks the location's changesets/pendingPublishPackages endpoint, by POST, which publish packages
 * are pending. GetBody translates the client request into the Settings contract and uses the
 * mapper for its scope and operation enums. GetResultFromResponse reads the Data part of the
 * response envelope as the contract response and maps it back into the client reply type.
 */
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetPendingPublishPackagesHandler : TerminalRequestHandler<GetPendingPublishPackagesRequest, Pos.InStoreClientService.Message.GetPendingPublishPackagesReply>
    {
        public GetPendingPublishPackagesHandler(TerminalRequestHandlerArgs<GetPendingPublishPackagesRequest> args) : base(args, Method.POST)
        {
        }

        protected override object GetBody()
        {
            // The context fields of the client request become the plain filter fields of the
            // contract, and the business date comes from CurrentLocationBusinessDate.
            return new Syrator.InStoreFrontendService.Contracts.Settings.GetPendingPublishPackagesRequest
            {
                BusinessDate = Request.CurrentLocationBusinessDate,
                IsRetry = Request.ContextIsRetry,
                PackageSearchLimitedToDate = Request.ContextPackageSearchLimitedToDate,
                PackageSearchLimitedToPackageId = Request.ContextPackageSearchLimitedToPackageId,
                QueryScope = Mapper.Map<Syrator.InStoreFrontendService.Contracts.Settings.PackageQueryScope>(Request.ContextQueryScope),
                RequestType = Mapper.Map<Syrator.InStoreFrontendService.Contracts.Settings.RequestTypes>(Request.Operation),
                Timestamp = Request.Timestamp
            };
        }

        protected override string GetResource()
        {
            return GetLocationResource("changesets/pendingPublishPackages");
        }

        protected override GetPendingPublishPackagesReply GetResultFromResponse(IRestResponse response)
        {
            // The parsed envelope is stored on the handler's ResponseEnvelope property as well as
            // being used here.
            ResponseEnvelope = ParseResponseContent(response.Content);

            var data = ResponseEnvelope.Data.ToObject<Syrator.InStoreFrontendService.Contracts.Settings.GetPendingPublishPackagesResponse>();

            // The result takes two steps: the JSON Data becomes the contract type, and the mapper
            // then turns that into the reply type the caller sees.
            return Mapper.Map<GetPendingPublishPackagesReply>(data);
        }
    }
}
