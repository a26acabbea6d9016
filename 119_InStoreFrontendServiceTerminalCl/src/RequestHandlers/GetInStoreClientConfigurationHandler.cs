/*
 * Reads the configuration for the in-store client from the location's service. The envelope's Data
 * is converted into InStoreClientConfiguration. There is no ProcessResponse override, so every
 * status is handled by the base class.
 */
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetInStoreClientConfigurationHandler : TerminalRequestHandler<GetInStoreClientConfigurationRequest, InStoreClientConfiguration>
    {
        public GetInStoreClientConfigurationHandler(TerminalRequestHandlerArgs<GetInStoreClientConfigurationRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("configuration/inStoreClient");
        }

        protected override InStoreClientConfiguration GetResultFromResponse(IRestResponse response)
        {
            // Parsing and conversion happen in one expression; the envelope is not stored in
            // ResponseEnvelope here.
            return ParseResponseContent(response.Content).Data.ToObject<InStoreClientConfiguration>();
        }
    }
}
