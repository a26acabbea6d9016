using System;

namespace Pos.Register.Data.Schema
{
    /// <summary>
    /// The register's databases are opened with <see cref="Constants.Password"/> on SQLite3
    /// Multiple Ciphers. Microsoft.Data.Sqlite runs a statement before it sends the password,
    /// which that library answers only for a file opened with its key, so the data source carries
    /// the key as a URI parameter too.
    /// </summary>
    public static class EncryptedSqlite
    {
        public static string DataSource(string path)
        {
            return "file:" + path + "?key=" + Uri.EscapeDataString(Constants.Password);
        }
    }
}
