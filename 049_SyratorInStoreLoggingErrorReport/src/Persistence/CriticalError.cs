/*
 * Immutable pairing of a stored error text with its SQLite row id, which is later used to delete
 * it.
 */
namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public class CriticalError
    {
        public string Error { get; }
        public int Id { get; }

        public CriticalError(int id, string error)
        {
            Id = id;
            Error = error;
        }
    }
}
