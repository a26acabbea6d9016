using System;
using Pos.State.Events;

namespace Pos.State.Processing
{
    /// <summary>
    /// Details about a processed event.
    /// </summary>
    public class EventProcessedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the processed event.
        /// </summary>
        public EventBase Event { get; }

        /// <summary>
        /// Gets the processing options used to process the event.
        /// </summary>
        public EventProcessOptions Options { get; }

        /// <summary>
        /// Gets the state prior to processing the event.
        /// </summary>
        public IState PreModifiedState { get; }

        /// <summary>
        /// Only this assembly creates these args. The pre-modified state lets handlers compare the
        /// state before and after the event, and no argument is checked for null.
        /// </summary>
        internal EventProcessedEventArgs(EventBase evt, EventProcessOptions options, IState preModifiedState)
        {
            this.Event = evt;
            this.Options = options;
            PreModifiedState = preModifiedState;
        }
    }
}
