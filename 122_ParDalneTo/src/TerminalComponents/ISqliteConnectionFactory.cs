/*
 * Creates a Microsoft.Data.Sqlite connection through a single factory method.
 */
using Microsoft.Data.Sqlite;

namespace Par.DalneTo.TerminalComponents
{
   interface ISqliteConnectionFactory
   {
      SqliteConnection CreateConnection();
   }
}
