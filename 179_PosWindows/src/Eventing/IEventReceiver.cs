using Pos.State.Events;

namespace Pos.Windows.Eventing
{
    /// <summary>
    /// Methods for receiving and processing events
    /// </summary>
    public interface IEventReceiver
    {
        /// <summary>
        /// Pause the handling and processing of incoming events
        /// </summary>
        void PauseEventProcessing();

        /// <summary>
        /// Resume the handling and processing of incoming events
        /// </summary>
        void ResumeEventProcessing();

        /// <summary>
        /// Receive an event that needs to be processed
        /// </summary>
        /// <param name="eventBase">The event</param>
        void Receive(EventBase eventBase);
    }
}
