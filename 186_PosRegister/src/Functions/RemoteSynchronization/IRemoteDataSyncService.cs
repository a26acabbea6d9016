/*
 * Service contract that schedules synchronization, or ensures it has happened, for one
 * SyncDataType at a time.
 */
namespace Pos.Register.Functions.RemoteSynchronization
{
    public interface IRemoteDataSyncService
    {
        bool EnsureSynchronized(SyncDataType type);
        void Initialize();
        void ScheduleSynchronize(SyncDataType type);
    }
}
