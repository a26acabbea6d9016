using System.Diagnostics.CodeAnalysis;
using Par.DalneTo.Models;
using Par.DalneTo.TerminalComponents;
using Pos.Register.DalneTo.Mappers;
using Pos.Register.DataLake;
using Pos.Register.DataTracking;
using Pos.State;
using Pos.State.Data;
using Pos.State.Events;
using Pos.State.TillManagement;
using Pos.State.Utility;
using STATE = Pos.State;

namespace Pos.Register.DalneTo
{
    /// <summary>
    /// Provides functionality for publishing the terminal state events.
    /// </summary>
    internal interface IStateEventProcessor
    {
        /// <summary>
        /// Processes the event.
        /// </summary>
        /// <param name="event">The event.</param>
        void ProcessEvent(EventBase @event);
    }
}
