/*
 * Exposes a file name together with explicit calls to acquire and release its lock.
 */
namespace Pos.Register.Service.DataLake
{
    public interface IDataLakeDatabaseFile
    {
        string FileName { get; }

        void AquireLock();

        void ReleaseLock();
    }
}
