/*
 * Reads the assumed AWS credentials configured for the location. On success GetResultFromResponse
 * takes the envelope's Data as JSON text and deserializes it into AwsCredentials. A failing
 * not-found status returns a freshly constructed AwsCredentials instead of an error. Every other
 * outcome is passed to the base handler.
 */
using System.Net;
using Syrator.InStoreFrontendService.Contracts;
using InStoreFrontendService.Client.RequestHandlers;
using Newtonsoft.Json;
using Pos.InStoreClientService.Message;
using RestSharp;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetAssumedAwsCredentialsRequestHandler : TerminalRequestHandler<AssumedAwsCredentialsRequest, AwsCredentials>
    {
        public GetAssumedAwsCredentialsRequestHandler(TerminalRequestHandlerArgs<AssumedAwsCredentialsRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            return GetLocationResource("configuration/assumedAwsCredentials");
        }

        protected override AwsCredentials GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            // Data is turned back into a string and parsed again with default Json.NET settings.
            return JsonConvert.DeserializeObject<AwsCredentials>(ResponseEnvelope.Data.ToString());
        }

        protected override AwsCredentials ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult)
            {
                switch (restResponse.StatusCode)
                {
                    case HttpStatusCode.NotFound:
                        // return empty credentials if there are no assumed credentials set
                        return new AwsCredentials();
                }
            }

            // Successes and failures other than 404 follow the base handler's normal path.
            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
