/*
 * Bundles the failed event and the exception it raised with the state, location settings and
 * options in effect, so an error handler gets its whole context in one object.
 */
namespace Pos.State.Processing
{
    using System;
    using Pos.State.Events;
    using Pos.Settings;

    public class EventProcessingErrorArgs
    {
        public ILocationSettings Settings { get; }
        public IState State { get; }
        public EventBase Event { get; }
        public Exception Exception { get; }
        public EventProcessOptions Options { get; }

        /// <summary>
        /// Internal, so only this assembly builds these; handlers can only read the values.
        /// </summary>
        internal EventProcessingErrorArgs(EventBase @event, Exception exception, IState state, ILocationSettings settings, EventProcessOptions options)
        {
            Event = @event;
            Exception = exception;
            Settings = settings;
            State = state;
            Options = options;
        }
    }
}
