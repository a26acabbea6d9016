/*
 * Contract for asynchronously writing one report string to a remote store.
 */
namespace InStore.CommunicationHub.Logging.Report
{
    public interface IRemoteReportingRepository
    {
        Task WriteReportAsync(string report);
    }
}
