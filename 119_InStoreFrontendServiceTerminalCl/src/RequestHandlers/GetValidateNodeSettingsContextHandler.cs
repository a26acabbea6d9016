/*
 * Reads the location's node settings validation context with a GET to validateNodeSettingsContext.
 * The Data part of the response envelope is read as the Settings contract response and then mapped
 * into the client reply type.
 */
using Syrator.InStoreFrontendService.Contracts.Settings;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetValidateNodeSettingsContextHandler : TerminalRequestHandler<GetValidateNodeSettingsContextRequest, GetValidateNodeSettingsContextReply>
    {
        public GetValidateNodeSettingsContextHandler(TerminalRequestHandlerArgs<GetValidateNodeSettingsContextRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("validateNodeSettingsContext");
        }

        protected override GetValidateNodeSettingsContextReply GetResultFromResponse(IRestResponse response)
        {
            // The parsed envelope is kept on the handler's ResponseEnvelope property as well as
            // being used here.
            ResponseEnvelope = ParseResponseContent(response.Content);

            var data = ResponseEnvelope.Data.ToObject<GetValidateNodeSettingsContextResponse>();

            return Mapper.Map<GetValidateNodeSettingsContextReply>(data);
        }
    }
}
