/*
 * Which terminal program, if any, the service is connected to.
 */
namespace Syrator.Maintenance.WindowsService.Constants
{
    public enum ServiceConnectivityStatus
    {
        KitchenConnected,
        RegisterConnected,
        Disconnected
    }
}
