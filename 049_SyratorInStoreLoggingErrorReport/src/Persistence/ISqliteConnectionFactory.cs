/*
 * Declares a factory that hands out SQLite connections for the persistence layer.
 */
using System.Data.SQLite;

namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public interface ISqliteConnectionFactory
    {
        SQLiteConnection Create();
    }
}
