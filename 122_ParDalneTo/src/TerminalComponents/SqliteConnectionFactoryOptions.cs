/*
 * Holds the SQLite connection string; Validate rejects null, empty or whitespace-only strings with
 * the options name in the error.
 */
namespace Par.DalneTo.TerminalComponents
{
    internal class SqliteConnectionFactoryOptions : OptionsBase
    {
        public string? ConnectionString { get; set; }

        public override void Validate(string name)
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                throw CreateException(name, "A connection string must be specified.");
            }
        }
    }
}
