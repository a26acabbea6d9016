/*
 * Sets the client status on a terminal's state when that terminal has state, and does nothing when
 * the state lookup returns null.
 */
using System;
using Pos.Clients;
using Pos.InStoreClientService.Services;
using Pos.State;

namespace Pos.Windows.Service
{
    public class ClientTerminalStatusService : IClientTerminalStatusService
    {
        public void UpdateTerminalStatus(IState state, Guid locationId, int terminalId, ClientStatus status)
        {
            var terminalState = state.GetTerminalState(terminalId);
            
            if (terminalState != null)
            {
                terminalState.Status.ClientStatus = status;
            }
        }
        
        /// <summary>
        /// Same update, but it reads the terminal state through the state object's no-lock
        /// accessor.
        /// </summary>
        public void UpdateTerminalStatusWithNoLock(IState state, Guid locationId, int terminalId, ClientStatus status)
        {
            var terminalState = state.GetTerminalStateWithNoLock(terminalId);
            
            if (terminalState != null)
            {
                terminalState.Status.ClientStatus = status;
            }
        }
    }
}
