using System;
using Pos.State.Events;
using Pos.State.Processing;

namespace Pos.Windows
{
    /// <summary>
    /// A state event the client has processed, with the options it was processed with.
    /// </summary>
    public class PosEventArgs : EventArgs
    {
        public PosEventArgs(EventBase eventData, EventProcessOptions options)
        {
            EventData = eventData;
            Options = options;
        }

        public EventBase EventData { get; }

        public EventProcessOptions Options { get; }
    }
}
