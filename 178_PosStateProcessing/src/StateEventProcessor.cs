/*
 * Base for processors of EventBase events. It holds the event, settings, state, an optional
 * StateProcessor and a logger for subclasses. Execute gates on the state version: from 4.5008 it
 * runs Validate through ValidateEventData and calls base.Execute only if validation succeeded, and
 * below that it calls base.Execute directly. Subclasses supply Validate and Process, and may
 * override ValidateEventData to change the log message.
 */
using System;
using Microsoft.Extensions.Logging;
using Pos.State.Events;
using Pos.State.Kitchen;
using Pos.Settings;
using Pos.Utilities;

namespace Pos.State.Processing
{
    public abstract class StateEventProcessor<TEventType> : EventProcessor where TEventType : EventBase
    {
        private readonly TEventType _stateEvent;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        /// <summary>
        /// Assigned only by the second constructor; it stays null when the first constructor is
        /// used.
        /// </summary>
        private readonly StateProcessor _stateProcessor;

        protected TEventType StateEvent => _stateEvent;

        protected ILocationSettings Settings => _settings;

        protected IState State => _state;

        protected StateProcessor StateProcessor => _stateProcessor;
        
        /// <summary>
        /// The log category is this generic base closed over the event type, not the concrete
        /// subclass.
        /// </summary>
        protected ILogger<StateEventProcessor<TEventType>> Logger { get; }

        public StateEventProcessor(TEventType stateEvent, ILocationSettings settings, IState state, ILoggerFactory loggerFactory)
        {
            _stateEvent = stateEvent;
            _settings = settings;
            _state = state;
            Logger = loggerFactory.CreateLogger<StateEventProcessor<TEventType>>();
        }

        public StateEventProcessor(TEventType stateEvent, ILocationSettings settings, IState state, StateProcessor stateProcessor, ILoggerFactory loggerFactory) : this(stateEvent, settings, state, loggerFactory)
        {
            _stateProcessor = Guard.ArgumentNotNull(stateProcessor, nameof(stateProcessor));
        }

        public override void Execute()
        {
            // Example: 4.5008 validates first, while 4.5007 goes straight to base.Execute.
            if (State.CurrentStateVersion >= 4.5008m)
            {
                if (ValidateEventData())
                {
                    base.Execute();
                }
            }
            else
            {
                base.Execute();
            }
        }

        protected virtual bool ValidateEventData()
        {
            // Any exception from Validate, including a failed cast, is logged with the event's
            // Type and TerminalId. The method then returns false, so Execute does nothing further
            // for this event.
            try
            {
                Validate();
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error occurred while processing event data for {Type} Event. Could not load one or more state data for terminal Id: {TerminalId}.", StateEvent.Type, StateEvent.TerminalId);
                return false;
            }
        }
    }
}
