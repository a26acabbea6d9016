/*
 * Disposable base contract for upload triggers: it takes a data access object and runs through
 * Execute or ExecuteNow, each with an optional log message.
 */
using System;
using Pos.Register.Interfaces.DataAccess;

namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IJournalUploadTrigger : IDisposable
    {
        void Execute(string logMessage = "");
        void ExecuteNow(string logMessage = "");
        void SetDataAccess(IDataAccess dataAccess);
    }
}
