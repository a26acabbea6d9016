/*
 * Disposable database connection contract that tracks the current and default database, opens and
 * closes, and creates text or stored-procedure commands with an optional timeout.
 */
using System;

namespace Syrator.Data
{
    public interface IConnection : IDisposable
    {
        string Database { get; }
        string DefaultDatabase { get; }
        void ChangeDatabase(string database);
        void Close();
        Command CreateCommand(string text, int timeout = 0);
        Command CreateStoredProcedure(string name, int timeout = 0);
        void Open();
    }
}
