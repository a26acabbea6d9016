using System;
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;

namespace Pos.Register.Data.Schema
{
    /// <summary>
    /// The register's databases are opened with <see cref="Constants.Password"/>, which needs a
    /// SQLite with encryption: this selects SQLite3 Multiple Ciphers (SQLCipher and others) for
    /// Microsoft.Data.Sqlite, once, after its own start-up has chosen the plain e_sqlite3.
    /// Microsoft.Data.Sqlite runs a statement before it sends the password, which that library
    /// can only do on an encrypted file that was opened with the key, so the data source carries
    /// the key as a URI parameter too.
    /// </summary>
    public static class EncryptedSqlite
    {
        private static readonly object Lock = new object();
        private static bool _initialized;

        public static string DataSource(string path)
        {
            lock (Lock)
            {
                if (!_initialized)
                {
                    RuntimeHelpers.RunClassConstructor(typeof(SqliteConnection).TypeHandle);
                    SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3mc());
                    _initialized = true;
                }
            }
            return "file:" + path + "?key=" + Uri.EscapeDataString(Constants.Password);
        }
    }
}
