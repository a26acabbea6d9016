/*
 * Reads the order data feed configuration from the location's service. On success the envelope's
 * Data is taken as JSON text and deserialized into OrderDataFeedConfiguration. A failing not-found
 * status returns a new, empty configuration instead of an error. Every other outcome is passed to
 * the base handler.
 */
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Message;
using Newtonsoft.Json;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetOrderDataFeedConfigurationHandler : TerminalRequestHandler<OrderDataFeedConfigurationRequest, OrderDataFeedConfiguration>
    {
        public GetOrderDataFeedConfigurationHandler(TerminalRequestHandlerArgs<OrderDataFeedConfigurationRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // The path segment is used exactly as written; the resource is resolved relative to
            // the location.
            return GetLocationResource("DalneTo/Configuration");
        }

        protected override OrderDataFeedConfiguration GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            // Data is written back to JSON text and deserialized with default settings.
            return JsonConvert.DeserializeObject<OrderDataFeedConfiguration>(ResponseEnvelope.Data.ToString());
        }

        protected override OrderDataFeedConfiguration ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult)
            {
                switch (restResponse.StatusCode)
                {
                    case HttpStatusCode.NotFound:
                        // return an empty configuration if no data feed is set up
                        return new OrderDataFeedConfiguration();
                }
            }

            // Successes and failures other than 404 follow the base handler.
            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
