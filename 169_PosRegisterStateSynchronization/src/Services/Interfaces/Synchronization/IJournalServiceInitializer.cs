/*
 * Declares setup with the in-store frontend service factory, processing of journal events, and
 * stopping a timer.
 */
using Pos.Windows.Service;

namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization
{
    public interface IJournalServiceInitializer
    {
        void Initialize(IInStoreFrontendServiceFactory inStoreFrontendServiceFactory);
        void ProcessJournalEvents();
        void StopTimer();
    }
}
