/*
 * Contract for starting and stopping a remote reporting service.
 */
namespace InStore.CommunicationHub.Logging.Report
{
    public interface IRemoteReportingService
    {
        void Start();
        void Stop();
    }
}
