/*
 * Applies a kitchen reroute to the target queue, branching on the event's own Version rather than
 * on the state's. In newer versions it collects every kitchen terminal state and passes them to
 * StateProcessorHelper with the view, target queue and persist flag. In older versions it sets the
 * reroute queue and persist flag only on the terminal named by the event. Validate does nothing.
 */
using System;
using System.Linq;

using Pos.State.Events;
using Pos.State.Processing.Helpers;

namespace Pos.State.Processing
{
    public class RerouteKitchenDisplayEventProcessor :  EventProcessor
    {
        private readonly RerouteKitchenDisplayEvent _event;
        private readonly IState _state;

        private decimal CurrentStateVersion => _event.Version;

        public RerouteKitchenDisplayEventProcessor(RerouteKitchenDisplayEvent @event, IState state)
        {
            this._event = @event ?? throw new ArgumentNullException(nameof(@event));
            this._state = state ?? throw new ArgumentNullException(nameof(state));
        }

        protected override void Process()
        {
            // Example: 3.8500 takes the helper path. 3.9003 lies between 3.9 and 3.9005, so it
            // takes the single-terminal path.
            if ((CurrentStateVersion >= 3.81010m && CurrentStateVersion < 3.90000M) || (CurrentStateVersion >= 3.90050M))
            {
                var terminals = _state.GetTerminalStates().Where(x => x.Value is KitchenTerminalState).Select(x => x.Value as KitchenTerminalState).ToList();

                // With no kitchen terminals, nothing is rerouted.
                if (!terminals.Any())
                {
                    return;
                }

                StateProcessorHelper.ApplyKitchenViewReroute(terminals, _event.KitchenViewId, _event.ToKitchenQueueId, _event.PersistAtEndOfDay);
            }
            else
            {
                var state = (KitchenTerminalState)_state.GetTerminalState(_event.KitchenTerminalId);
                state.RerouteQueueId = _event.ToKitchenQueueId;
                state.PersistAtEndOfDate = _event.PersistAtEndOfDay;
            }
        }

        protected override void Validate()
        {
        }
    }
}
