/*
 * Declares the journal synchronization client: set up with a client interface and service factory,
 * it reads sequences and journal rows, sends journal entries through a given IDataAccess, and
 * raises StateSynchronized.
 */
using Syrator.InStoreFrontendService.Contracts.Journal;
using Pos.Register.Interfaces.DataAccess;
using Pos.Windows;
using Pos.Windows.Service;
using System;
using System.Collections.Generic;

namespace Pos.Register.StateSynchronization.Services.Interfaces.Synchronization
{
    public interface IStateSynchronizationClient
    {
        event EventHandler StateSynchronized;

        int GetHighestSequence();

        int GetHighestSequenceWithoutBusinessDate();

        List<JournalRow> GetJournalEntries();
        void Initialize(IClientInterface clientInterface, IInStoreFrontendServiceFactory inStoreFrontendServiceFactory);

        void SendJournalEntries(IDataAccess dataAccess, string logMessage);

        /// <summary>
        /// logMessage defaults to an empty string here, while the other two send methods require
        /// the caller to pass it.
        /// </summary>
        void TrySendJournalEntriesToSQLServer(IDataAccess dataAccess, string logMessage = "");

        void SendJournalEntriesAtEndOfDay(IDataAccess dataAccess, string logMessage);
    }
}
