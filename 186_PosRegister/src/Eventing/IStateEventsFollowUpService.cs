using Pos.State.Events;
using Pos.State.Processing;

namespace Pos.Register.Eventing
{
    /// <summary>
    /// Provides roll-up of work to be done when events are finalized by the state servers
    /// </summary>
    public interface IStateEventsFollowUpService
    {
        /// <summary>
        /// Process work that needs to happen after an event is finalized.
        /// </summary>
        /// <param name="stateEvent">The event that was finalized.</param>
        /// <param name="options">Options agreed to be followed for event processing.</param>
        void OrganizeFollowUpTasks(EventBase stateEvent, EventProcessOptions options);
    }
}
