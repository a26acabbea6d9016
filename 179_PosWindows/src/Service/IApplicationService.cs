using Pos.State.Events;
using Pos.State.Processing;

namespace Pos.Windows.Service
{
    /// <summary>
    /// Defines application-scoped services
    /// </summary>
    public interface IApplicationService
    {
        /// <summary>
        /// Sends an Event object that needs to be processed to the state service.
        /// </summary>
        /// <param name="eventToProcess">An Event having one of two base classes: OrderStandardEvent or
        /// StandardEvent.</param>
        void ProcessEvent(EventBase eventToProcess, EventProcessOptions eventProcessOptions);
    }
}
