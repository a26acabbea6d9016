/*
 * Fetches location settings, either one settings record by id or the location's current settings
 * filtered by version. The XML body is read into LocationSettings, and then the identity and
 * version fields sent beside it are copied over it. Null is returned in two cases: when the
 * service says the settings are up to date, and on a failed 404.
 */
namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    using System;
    using Syrator.Foundation;
    using Syrator.InStoreFrontendService.Contracts.Settings;
    using global::InStoreFrontendService.Client;
    using Pos.InStoreClientService.Message;
    using Pos.Settings;
    using RestSharp;

    public class GetLocationSettingsHandler : TerminalRequestHandler<GetLocationSettingsRequest, LocationSettings>
    {
        public GetLocationSettingsHandler(TerminalRequestHandlerArgs<GetLocationSettingsRequest> args) : base(args, Method.GET) { }

        protected override string GetResource()
        {
            // A non-empty Id picks the direct path. Otherwise the query form is used, and
            // IncludeChanges is true only for terminal 0; for example, Version 7 with TerminalId 0
            // gives "locationSettings?Version=7&IncludeChanges=True".
            string resource = Request.Id != Guid.Empty ?
                $"locationSettings/{Request.Id}" :
                $"locationSettings?Version={Request.Version}&IncludeChanges={Request.TerminalId == 0}";
            return GetLocationResource(resource);
        }

        protected override LocationSettings GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);
            GetLocationSettingsResponse locationSetting = ResponseEnvelope.Data.ToObject<GetLocationSettingsResponse>();

            if(locationSetting.SettingsAreUpToDate)
            {
                return null;
            }

            // The fields set below come from the response metadata and replace any values the XML
            // held for them.
            LocationSettings result = XmlSerializer.ReadObject<LocationSettings>("LocationSettings", locationSetting.SettingsXml);

            result.GroupLocationName = locationSetting.GroupLocationName;
            result.GroupLocationNumber = locationSetting.GroupLocationNumber;
            result.LocationSystemName = locationSetting.LocationSystemName;
            result.LocationSystemNumber = locationSetting.LocationSystemNumber;
            result.Version = locationSetting.Version;
            result.Id = locationSetting.Id;
            result.ParentId = locationSetting.ParentId;
            return result;
        }

        protected override LocationSettings ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            if (!isSuccessResult && restResponse.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                return null;
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
