/*
 * Asks the service to promote one location settings record, given by id, with a POST that has no
 * body override and no custom failure handling.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using Client;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class PromoteLocationSettingsHandler : VoidRequestHandler<PromoteLocationSettingsRequest>
    {
        public PromoteLocationSettingsHandler(TerminalRequestHandlerArgs<PromoteLocationSettingsRequest> args) : base(args, Method.POST) { }

        protected override string GetResource()
        {
            return GetLocationResource($"locationSettings/{Request.Id}/promote");
        }
    }
}
