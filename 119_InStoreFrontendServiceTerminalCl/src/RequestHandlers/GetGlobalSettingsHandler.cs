/*
 * Fetches global settings with a GET to globalSettings?version={Version}. The envelope's Data
 * carries the settings as XML, which is deserialized into GlobalSettings and stamped with the
 * version the service returned. A failed 404 yields null instead of going through the base
 * handling.
 */
using System.Net.Http;
using Pos.Global.Settings;
using Pos.InStoreClientService.Message;
using RestSharp;
using Syrator.InStoreFrontendService.Contracts.Settings;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    public class GetGlobalSettingsHandler : TerminalRequestHandler<GetGlobalSettingsRequest, GlobalSettings>
    {
        public GetGlobalSettingsHandler(TerminalRequestHandlerArgs<GetGlobalSettingsRequest> args) : base(args, Method.GET)
        {
        }


        protected override string GetResource() => GetLocationResource($"globalSettings?version={Request.Version}");

        protected override GlobalSettings GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var settings = ResponseEnvelope.Data.ToObject<GetGlobalSettingsResponse>();
            var result = Syrator.Foundation.XmlSerializer.ReadObject<GlobalSettings>(nameof(GlobalSettings), settings.SettingsXml);
            if (result != null)
            {
                // Version is nullable in the response, and .Value throws InvalidOperationException
                // when the service sent none.
                result.Version = settings.Version.Value;
            }
            return result;
        }

        protected override GlobalSettings ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // Null here means no settings were found, so callers must accept a null result.
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return null;
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
