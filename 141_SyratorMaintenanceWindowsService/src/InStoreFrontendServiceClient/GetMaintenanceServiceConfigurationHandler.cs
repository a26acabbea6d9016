/*
 * Fetches the maintenance service configuration for the current location with a GET request. It
 * then converts the Data part of the parsed response into a MaintenanceServiceConfiguration.
 */
using Syrator.Maintenance.WindowsService.Configurations;
using InStoreFrontendService.Client;
using InStoreFrontendService.Client.RequestHandlers;
using RestSharp;

namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    public class GetMaintenanceServiceConfigurationHandler : RequestHandler<GetMaintenanceServiceConfigurationRequest, MaintenanceServiceConfiguration>
    {
        public GetMaintenanceServiceConfigurationHandler(RequestHandlerArgs<GetMaintenanceServiceConfigurationRequest> args) : base(args, Method.GET)
        {
        }

        protected override string GetResource()
        {
            // LocationId is put into the path, so location 42 requests
            // v1/locations/42/configuration/maintenanceService.
            return $"v1/locations/{LocationId}/configuration/maintenanceService";
        }

        protected override MaintenanceServiceConfiguration GetResultFromResponse(IRestResponse response)
        {
            var parsedContent = ParseResponseContent(response.Content);
            // The whole response is parsed first, and only its Data part becomes the result.
            return parsedContent.Data.ToObject<MaintenanceServiceConfiguration>();
        }
    }
}
