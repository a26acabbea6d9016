/*
 * Contract with a single operation for purging old logs.
 */
namespace InStore.CommunicationHub.Logging
{
    internal interface ILogHelper
    {
        void PurgeOldLogs();
    }
}
