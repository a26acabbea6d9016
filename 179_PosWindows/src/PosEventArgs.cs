using System;
using Pos.State;
using Pos.State.Events;
using Pos.State.Processing;

namespace Pos.Windows
{
    /// <summary>
    /// A state event the client has processed, with the options it was processed with.
    /// </summary>
    public class PosEventArgs : EventArgs
    {
        public PosEventArgs(EventBase eventData, EventProcessOptions options, IState preModifiedState = null)
        {
            EventData = eventData;
            Options = options;
            PreModifiedState = preModifiedState;
        }

        public EventBase EventData { get; }

        public EventProcessOptions Options { get; }

        /// <summary>
        /// The state as it was before the event changed it.
        /// </summary>
        public IState PreModifiedState { get; }
    }
}
