using System;
using System.Data.SQLite;
using Microsoft.Extensions.Options;

namespace Syrator.Maintenance.WindowsService.Persistence
{
    /// <summary>
    /// Implements <see cref="ISqliteConnectionFactory"/>.
    /// </summary>
    public class SqliteConnectionFactory : ISqliteConnectionFactory
    {
        private readonly PersistenceOptions _options;

        /// <summary>
        /// Initializes an instance of the <see cref="SqliteConnectionFactory"/> class.
        /// </summary>
        /// <param name="options">An instance of <see cref="IOptions{PersistenceOptions}"/>.</param>
        public SqliteConnectionFactory(IOptions<PersistenceOptions> options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            // The options value is read once here, so later changes to the options are not seen by
            // this factory.
            _options = options.Value;
        }

        /// <inheritdoc/>
        public SQLiteConnection Create()
        {
            // Each call returns a new, unopened connection; the caller opens it and owns its
            // disposal.
            return new SQLiteConnection(_options.SqliteConnectionString);
        }
    }
}
