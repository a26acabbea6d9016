/*
 * Returns a new, unopened SQLite connection on every call, built from the configured connection
 * string; callers open and dispose it.
 */
using System.Data.SQLite;
using Microsoft.Extensions.Options;

namespace Syrator.InStore.Logging.ErrorReporting.Persistence
{
    public class SqliteConnectionFactory : ISqliteConnectionFactory
    {
        private readonly ErrorReportingOptions _options;

        public SqliteConnectionFactory(
            IOptions<ErrorReportingOptions> options
        )
        {
            // A null options wrapper and a null Value both end in the ArgumentNullException below.
            var value = options?.Value;
            _options = value ?? throw new System.ArgumentNullException(nameof(options));
        }

        public SQLiteConnection Create() => new SQLiteConnection(_options.SqliteConnectionString);
    }
}
