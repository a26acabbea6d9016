/*
 * Queries and controls Windows services by name: installed, running, start and stop.
 */
namespace Pos.Register.InStoreApi.Services;

public interface IServiceController
{
    bool IsServiceInstalled(string serviceName);
    bool IsServiceRunning(string serviceName);
    void StartService(string serviceName);
    void StopService(string serviceName);
}
