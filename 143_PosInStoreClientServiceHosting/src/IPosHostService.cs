using System;
using Pos.InStoreClientService.Data;
using Pos.InStoreClientService.Message;
using Pos.State.Events;
using Pos.State.Terminal;

namespace Pos.InStoreClientService.Hosting
{
    /// <summary>
    /// Encapsulates the POS host object
    /// </summary>
    public interface IPosHostService
    {
        /// <summary>
        /// Starts a client session
        /// </summary>
        /// <param name="request"><see cref="BeginSessionRequest"/> Request that is sent from <see cref="SessionClient.BeginSessionAsync(System.Guid,System.Guid,int,short,string,System.Version, long)"/>.</param>
        /// <param name="environmentInfo">The environment that is needed for synchronization of the state.</param>
        /// <param name="groupId">The group in which you have fetched info about in database</param>
        /// <returns>The result of BeginSession which contains the data set, global settings version and/or location settings version.</returns>
        BeginSessionResult BeginSession(BeginSessionRequest request, EnvironmentInfo environmentInfo, Guid groupId);

        /// <summary>
        /// Clears the service context
        /// </summary>
        void ClearContext();

        /// <summary>
        /// Ends a client session
        /// </summary>
        /// <param name="request"><see cref="EndSessionRequest"/> Request that is sent from <see cref="SessionClient.EndSession(Pos.InStoreClientService.Message.EndSessionRequest)"/>.</param>
        /// <param name="clientId">The serviceClient guid that is used</param>
        void EndSession(EndSessionRequest request, Guid clientId);

        /// <summary>
        /// Gets the statuses of all terminals
        /// </summary>
        /// <param name="request"><see cref="GetTerminalStatusesRequest"/> which should be sent from host service client when terminal status are checked.</param>
        /// <returns>The <see cref="TerminalStatusInfos"/> for the terminals.</returns>
        TerminalStatusInfos GetTerminalStatuses(GetTerminalStatusesRequest request);

        /// <summary>
        /// Sets the service context
        /// </summary>
        /// <param name="locationId">Current location ID</param>
        /// <param name="terminalId">Terminal ID</param>
        /// <param name="employeeId">Employee ID</param>
        /// <remarks>This is called only for an In-Store POS Service (i.e. running on the POS device),</remarks>
        void SetContext(Guid locationId, int terminalId, int employeeId);

        /// <summary>
        /// Synchronizes the state between the client and the host
        /// </summary>
        /// <param name="request"><see cref="SynchronizeStateRequest"/> which should be sent from host service client when synchronize obj.</param>
        /// <param name="requestProcessor">The requestProcessor obj which should be processed with succeed event.</param>
        /// <param name="groupId">The group which is used to synchronizeState for certain group.</param>
        /// <param name="onEventSynchronized">This is a callback action to notify when an event is about to be synchronized. Passes in the event that is about to be synchronized.</param>
        void SynchronizeState(SynchronizeStateRequest request, RequestProcessor requestProcessor, Guid groupId, Action<EventBase> onEventSynchronized = null);

        /// <summary>
        /// Updates the statuses of a terminal
        /// </summary>
        /// <param name="request"><see cref="UpdateTerminalStatusRequest"/> which should be sent from host service client when update terminal status are changed.</param>
        void UpdateTerminalStatus(UpdateTerminalStatusRequest request);
    }
}
