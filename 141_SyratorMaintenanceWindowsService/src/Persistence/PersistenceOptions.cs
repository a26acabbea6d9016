/*
 * Holds the SQLite connection string, and Validate throws a ConfigurationException when it is
 * null, empty or whitespace.
 */
namespace Syrator.Maintenance.WindowsService.Persistence
{
    public class PersistenceOptions
    {
        public string SqliteConnectionString { get; set; }

        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(SqliteConnectionString))
            {
                throw new Syrator.Extensions.Configuration.ConfigurationException(nameof(SqliteConnectionString) + " is required.");
            }
        }
    }
}
