/*
 * Gets a customer's order history as a list of historical orders. The envelope's Data holds that
 * list as a JSON string, which is deserialized a second time with the type names it carries.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System.Collections.Generic;
    using Syrator.InStoreFrontendService.Contracts.Customers;
    using Client;
    using Newtonsoft.Json;
    using Pos.Historical;
    using Pos.InStoreClientService.Message;
    using RestSharp;

    public class GetCustomerActivityHandler : TerminalRequestHandler<GetCustomerActivityRequest, List<HistoricalOrder>>
    {
        /// <summary>
        /// Built once in the static constructor and shared by every instance.
        /// TypeNameHandling.Objects reads the $type names in the JSON, and the binder from
        /// GetHistoricalOrdersHandler maps those names to types.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings;

        static GetCustomerActivityHandler()
        {
            _serializerSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects, SerializationBinder = new GetHistoricalOrdersHandler.HistoricalOrderSerializationBinder() };
        }

        public GetCustomerActivityHandler(TerminalRequestHandlerArgs<GetCustomerActivityRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            return GetLocationResource($"customers/{Request.CustomerId}/activity");
        }

        protected override List<HistoricalOrder> GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            // The cast takes the token's text, which must itself be JSON for the list.
            return JsonConvert.DeserializeObject<List<HistoricalOrder>>((string)ResponseEnvelope.Data, _serializerSettings);
        }
    }
}
