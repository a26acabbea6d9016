/*
 * Fetches the terminal's group settings with a GET to groupSettings?version={Version}. The XML in
 * SettingsXml is read into GroupSettings, and the returned version is copied onto it. A failed 404
 * is returned as null, while every other outcome goes through the base ProcessResponse.
 */
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using RestSharp;
using System.Net;
using System.Net.Http;
using Syrator.InStoreFrontendService.Contracts.Settings;

namespace InStoreFrontendService.TerminalClient.RequestHandlers
{
    /// <summary>
    /// Handler used to get group assignment/settings for a terminal.
    /// </summary>
    public class GetGroupSettingsHandler : TerminalRequestHandler<GetGroupSettingsRequest, GroupSettings>
    {
        /// <summary>
        /// Constructs the handler.
        /// </summary>
        public GetGroupSettingsHandler(TerminalRequestHandlerArgs<GetGroupSettingsRequest> args) : base(args, Method.GET)
        {
        }

        /// <inheritdoc />
        protected override string GetResource() => GetLocationResource($"groupSettings?version={Request.Version}");

        /// <inheritdoc />
        protected override GroupSettings GetResultFromResponse(IRestResponse response)
        {
            ResponseEnvelope = ParseResponseContent(response.Content);

            var groupSettingsResponse = ResponseEnvelope.Data.ToObject<GetGroupSettingsResponse>();

            var result = Syrator.Foundation.XmlSerializer.ReadObject<GroupSettings>(nameof(GroupSettings),
                groupSettingsResponse.SettingsXml);
            // The version assigned here comes from the JSON envelope, not from the XML, so the
            // returned object carries the version the service reported.
            result.Version = groupSettingsResponse.Version;

            return result;
        }

        protected override GroupSettings ProcessResponse(IRestResponse restResponse, bool isSuccessResult)
        {
            // Only a failed 404 is intercepted here. A successful response or any other status
            // still reaches the base implementation.
            if (!isSuccessResult && restResponse.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            return base.ProcessResponse(restResponse, isSuccessResult);
        }
    }
}
