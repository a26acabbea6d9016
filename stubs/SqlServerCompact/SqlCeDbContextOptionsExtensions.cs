// Stand-in for EntityFrameworkCore.SqlServerCompact40 (not served; SQL Server Compact runs on Windows
// only): UseSqlCe hands the context on to SQLite (Microsoft.EntityFrameworkCore.Sqlite) on the file
// that the connection string's Data Source names. The SQL CE password, encryption and flush
// keywords have no SQLite counterpart and are dropped.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlCeDbContextOptionsExtensions
    {
        public static DbContextOptionsBuilder UseSqlCe(this DbContextOptionsBuilder optionsBuilder, string connectionString)
        {
            var sqlCe = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var sqlite = new SqliteConnectionStringBuilder { DataSource = (string)sqlCe["Data Source"] };
            return optionsBuilder.UseSqlite(sqlite.ToString());
        }
    }
}
