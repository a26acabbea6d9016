// Stand-in for SQL Server Compact's SqlCeConnection (System.Data.SqlServerCe, not served; SQL CE runs
// on Windows only) that the register's Register.sdf access (162 SqlCeDataAccess) opens: a SQLite
// connection (Microsoft.Data.Sqlite) on the file that the connection string's Data Source names. The
// SQL CE password, encryption and flush keywords have no SQLite counterpart and are dropped.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : SqliteConnection
    {
        public SqlCeConnection(string connectionString)
            : base(new SqliteConnectionStringBuilder { DataSource = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"] }.ToString())
        {
        }

        public new SqlCeTransaction BeginTransaction() => new SqlCeTransaction(base.BeginTransaction());
    }
}
