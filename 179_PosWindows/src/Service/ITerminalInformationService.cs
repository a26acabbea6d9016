using System;
using Pos.State.Events;
using Pos.Windows.EventArguments;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines the terminal information service, which tracks and publishes
    /// information about the current terminal.
    /// </summary>
    public interface ITerminalInformationService : ITerminalStatusService
    {
        /// <summary>
        /// Event that is raised when the terminal information changes.
        /// </summary>
        event EventHandler<TerminalInformationEventArgs> TerminalInformationChanged;

        /// <summary>
        /// Responds to the event-processed notification
        /// </summary>
        /// <param name="newEvent"></param>
        void HandleEventProcessed(EventBase newEvent);

        /// <summary>
        /// Updates the information for the current terminal and the employee currently
        /// using the terminal.
        /// </summary>
        /// <param name="terminalId">The terminal's identifier.</param>
        /// <remarks>
        /// <para>You can use this method explicitly to update the local terminal information, e.g.,
        ///   when a station login delegation has been applied in the Store and Forward Station
        ///   use case.</para>
        /// </remarks>
        void UpdateTerminalInformation(int terminalId);

        /// <summary>
        /// Updates the information about the current terminal and the employee currently using
        /// the terminal.
        /// </summary>
        /// <param name="terminalId">The terminal's identifier.</param>
        /// <param name="employeeId">The employee's identifier.</param>
        /// <remarks>
        /// <para>You can use this method explicitly to update the local terminal information, e.g.,
        ///   when a station login delegation has been applied in the Store and Forward Station
        ///   use case.</para>
        /// </remarks>
        void UpdateTerminalInformation(int terminalId, int employeeId);
    }
}
