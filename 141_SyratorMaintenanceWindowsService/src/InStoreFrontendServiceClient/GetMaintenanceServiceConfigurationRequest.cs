/*
 * Empty request type, because the configuration fetch needs no parameters beyond the location.
 */
namespace Syrator.Maintenance.WindowsService.InStoreFrontendServiceClient
{
    public class GetMaintenanceServiceConfigurationRequest
    {
    }
}
