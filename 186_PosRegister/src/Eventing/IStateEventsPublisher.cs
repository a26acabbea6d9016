using System.Collections.Generic;
using Pos.State.Events;
using Pos.State.Persistence;
using Pos.State.Terminal;

namespace Pos.Register.Eventing
{
    /// <summary>
    /// Interface for handling the publisher of new event data.
    /// </summary>
    public interface IStateEventsPublisher
    {
        /// <summary>
        /// Indicate we have connected to the server.
        /// </summary>
        void ConnectedToServer();

        /// <summary>
        /// Indicate we have disconnected from the server.
        /// </summary>
        void DisconnectedFromServer();

        /// <summary>
        /// Flush all server requests.
        /// </summary>
        /// <returns></returns>
        bool Flush();

        /// <summary>
        /// Force any pending work to be flushed
        /// </summary>
        /// <returns></returns>
        bool ForceFlush();

        /// <summary>
        /// Is there any pending work not yet published to the service
        /// </summary>
        bool HasPendingWork { get; }

        /// <summary>
        /// Publish an event to the server.
        /// </summary>
        /// <param name="stateEvent"></param>
        /// <remarks>Usually an event is published based on the StateServer indexer.</remarks>
        void Publish(EventBase stateEvent);

        /// <summary>
        /// Publish events to the server based on individual events inside of the journal entry.
        /// </summary>
        /// <param name="journalEntries"></param>
        void Publish(IEnumerable<JournalEntry> journalEntries);

        /// <summary>
        /// Publish terminal configurations to the server.
        /// </summary>
        /// <param name="terminalStatusInfo"></param>
        void Publish(TerminalStatusInfo terminalStatusInfo);

        /// <summary>
        /// Publish multiple terminal configurations to the server.
        /// </summary>
        /// <param name="terminalStatusInfos"></param>
        void Publish(IEnumerable<TerminalStatusInfo> terminalStatusInfos);
    }
}
