using System.Data.SQLite;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    /// <summary>
    /// Each call returns a connection that the caller must dispose.
    /// </summary>
    public interface ISqliteConnectionFactory
    {
        /// <summary>
        /// Create a <see cref="SQLiteConnection"/>
        /// </summary>
        /// <returns>SQLiteConnection</returns>
        SQLiteConnection Create();
    }
}
