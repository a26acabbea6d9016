// Stand-in for SQL Server Compact's SqlCeCommand (System.Data.SqlServerCe, not served; SQL CE runs on
// Windows only): a SQLite command (Microsoft.Data.Sqlite). SQL CE's @@IDENTITY (the id of the last
// row inserted on the connection) is SQLite's last_insert_rowid().
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : SqliteCommand
    {
        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            Connection = connection;
            CommandText = commandText;
        }

        public override string CommandText
        {
            get => base.CommandText;
            set => base.CommandText = value?.Replace("@@IDENTITY", "last_insert_rowid()");
        }

        public new SqlCeTransaction Transaction
        {
            set => base.Transaction = (SqliteTransaction)value?.Inner;
        }
    }
}
