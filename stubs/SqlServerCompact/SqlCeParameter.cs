// Stand-in for SQL Server Compact's SqlCeParameter (System.Data.SqlServerCe, not served; SQL CE runs
// on Windows only) that the register's data access (095 IDataAccess) takes: a SQLite parameter
// (Microsoft.Data.Sqlite), so the queries run on SQLite with the same names and values.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeParameter : SqliteParameter
    {
        public SqlCeParameter()
        {
        }

        public SqlCeParameter(string name, object value) : base(name, value)
        {
        }
    }
}
