using System;
using System.Collections.Generic;
using Pos.Register.Interfaces.DataAccess;
using Pos.Windows;
using Pos.Windows.Service;
using Syrator.InStoreFrontendService.Contracts.Journal;

namespace Pos.Register.StateSynchronization.Interfaces
{
    public interface IStateSynchronizationClient
    {
        /// <summary>
        /// Raised only after a send finishes without an exception.
        /// </summary>
        event EventHandler StateSynchronized;

        /// <summary>
        /// Asks ISFS for the Highest Journal Entry Sequence.
        /// </summary>
        int GetHighestSequence();

        /// <summary>
        /// Sends Journal Entries to the ISFS.
        /// </summary>
        void SendJournalEntries(IDataAccess dataAccess, string logMessage);

        /// <summary>
        /// Initializes the StateSynchronizationClient by injecting dependencies.
        /// </summary>
        void Initialize(IClientInterface clientInterface, IInStoreFrontendServiceFactory inStoreFrontendServiceFactory);

        /// <summary>
        /// Gets a list of missed Journal Entries from ISFS
        /// </summary>
        List<JournalRow> GetJournalEntries();
    }
}
