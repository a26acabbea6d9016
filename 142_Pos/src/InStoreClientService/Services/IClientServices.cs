/*
 * Two service contracts. One records a terminal's client status against state. The other sets a
 * location's environment type and returns the Location.
 */
using Pos.Clients;
using System;
using Pos.Global;
using Pos.State;

namespace Pos.InStoreClientService.Services
{
    public interface IClientTerminalStatusService
    {
       void UpdateTerminalStatus(IState state, Guid locationId, Int32 terminalId, ClientStatus status);
    }

    public interface IClientLocationUpdateService
    {
        Location UpdateLocationEnvironmentType(Guid locationId, LocationEnvironmentType locationEnvironmentType);
    }
}
