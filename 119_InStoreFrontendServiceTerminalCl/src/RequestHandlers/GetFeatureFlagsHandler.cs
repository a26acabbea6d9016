/*
 * Reads the location's feature flags and returns them as a dictionary keyed by string. The
 * envelope's Data is taken as JSON text and deserialized into that dictionary inside a
 * GetFeatureFlagsReply. A failing not-found status becomes an empty reply, and every other outcome
 * goes through the base handler.
 */
using System.Collections.Generic;
using System.Net;
using InStoreFrontendService.Client.RequestHandlers;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Newtonsoft.Json;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetFeatureFlagsHandler : TerminalRequestHandler<GetFeatureFlagsRequest, GetFeatureFlagsReply>
    {
        public GetFeatureFlagsHandler(TerminalRequestHandlerArgs<GetFeatureFlagsRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("Configuration/FeatureFlags");
        }

        protected override GetFeatureFlagsReply GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            // The dictionary is built from Data's JSON text with default Json.NET settings, so no
            // custom converters take part.
            return new GetFeatureFlagsReply(JsonConvert.DeserializeObject<Dictionary<string, FeatureFlag>>(ResponseEnvelope.Data.ToString()));
        }

        protected override GetFeatureFlagsReply ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult)
            {
                switch (restResponse.StatusCode)
                {
                    case HttpStatusCode.NotFound:
                        // return an empty set if there are no active feature flags
                        return new GetFeatureFlagsReply();
                }
            }

            // Successes and failures other than 404 are handled by the base class.
            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
