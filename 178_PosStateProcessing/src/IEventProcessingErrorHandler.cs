using System;
using Pos.State;

namespace Pos.State.Processing
{
    /// <summary>
    /// Pairs the failing event with the exception it raised.
    /// </summary>
    public class EventProcessingErrorArgs : EventArgs
    {
        public EventProcessingErrorArgs(
            ProcessEvent processEvent,
            Exception exception)
        {
            Exception = exception;
            ProcessEvent = processEvent;
        }

        public Exception Exception { get; }

        public ProcessEvent ProcessEvent { get; }
    }

    public interface IEventProcessingErrorHandler
    {
        void OnEventProcessingError(EventProcessingErrorArgs args);
    }
}
