/*
 * Declares a disposable upload trigger: Execute and ExecuteNow take an optional log message, and
 * SetDataAccess supplies the data access neither method receives.
 */
using Pos.Register.Interfaces.DataAccess;
using System;

namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization.Triggers
{
    public interface IJournalUploadTrigger : IDisposable
    {
        void Execute(string logMessage = "");
        void ExecuteNow(string logMessage = "");
        void SetDataAccess(IDataAccess dataAccess);
    }
}
