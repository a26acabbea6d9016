using System;
using Pos.Clients;
using Pos.InStoreClientService.Message;
using Pos.State;

namespace Pos.Windows
{
    /// <summary>
    /// The terminal's state as the service host holds it (ClientInterface).
    /// </summary>
    public interface IServiceHostRepository
    {
        int CurrentTerminalId { get; }

        Guid LocationId { get; }

        GetChangesetReply GetChangeset(int changesetId);

        TerminalState GetTerminalState(int terminalId);

        bool LoadTerminalStatuses();

        void UpdateTerminalStatus(ClientStatus status);
    }
}
