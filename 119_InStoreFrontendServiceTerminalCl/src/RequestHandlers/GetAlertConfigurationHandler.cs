/*
 * Fetches the location's active alerts, keyed by an integer, as a dictionary of Alert objects. The
 * activeOnly flag is fixed in the resource, so inactive alerts are never asked for. A not-found
 * reply is treated as "no alerts" and yields an empty dictionary. Other statuses go to the base
 * handler, which on success reaches GetResultFromResponse.
 */
using System.Collections.Generic;
using System.Net;
using InStoreFrontendService.TerminalClient.CustomConverters;
using Newtonsoft.Json;
using Pos.Alerting;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetAlertConfigurationHandler : TerminalRequestHandler<AlertConfigurationRequest, Dictionary<int, Alert>>
    {
        public GetAlertConfigurationHandler(TerminalRequestHandlerArgs<AlertConfigurationRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("Alerts?activeOnly=true");
        }

        protected override Dictionary<int, Alert> GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var jsonSerializerSettings = new JsonSerializerSettings();
            // AlertConverter is added so Json.NET reads each Alert value through it rather than by
            // default property matching.
            jsonSerializerSettings.Converters.Add(new AlertConverter());

            // Data is turned back into JSON text and deserialized again so the custom settings
            // apply; the JSON object's keys become the integer dictionary keys.
            return JsonConvert.DeserializeObject<Dictionary<int, Alert>>(ResponseEnvelope.Data.ToString(), jsonSerializerSettings);
        }

        protected override Dictionary<int, Alert> ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult)
            {
                switch (restResponse.StatusCode)
                {
                    // Only a failing 404 is softened; every other failure is left to the base
                    // handler.
                    case HttpStatusCode.NotFound:
                        // return an empty set if there are no active alerts
                        return new Dictionary<int, Alert>();
                }
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
