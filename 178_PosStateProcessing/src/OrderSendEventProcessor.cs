/*
 * Routes an order to a destination and, for future orders, settles which lane the order's party
 * belongs to. Process sets the destination and chooses LaneId, which stays readable by callers
 * afterward. It may turn the party into a tab. For a future order whose party has no table and is
 * not a tab, it assigns a lane order number and registers the party with the lane.
 */
using Pos.Exceptions;
using Pos.Settings;
using Pos.State.Validation.Operations;
using System.Linq;

namespace Pos.State.Processing
{
    public class OrderSendEventProcessor : EventProcessor
    {
        private readonly int _destinationId;
        private readonly long _orderId;
        private readonly ILocationSettings _settings;
        private readonly IState _state;
        private readonly IOperationValidator _validator;
        public int LaneId { get; private set; }

        public OrderSendEventProcessor(long orderId, int destinationId, IState state, ILocationSettings settings,
            IOperationValidator validator)
        {
            _orderId = orderId;
            _destinationId = destinationId;
            _state = state;
            _settings = settings;
            _validator = validator;
        }

        protected override void Process()
        {
            var order = _state.Orders.GetById(_orderId);
            var party = _state.Parties.GetById(order.PartyId);
            order.DestinationId = _destinationId;
            LaneId = order.LaneId;
            if (order.IsFutureOrder)
            {
                // From state version 42.0030, a kiosk order that already has a nonzero lane keeps
                // it, and every other future order takes the configured future-ordering lane;
                // earlier versions always take the configured lane.
                if (_state.CurrentStateVersion >= 42.0030m)
                {
                    if (order.Source != OrderSource.Kiosk || LaneId == 0)
                        LaneId = _settings.Options.FutureOrdering.LaneId;
                }
                else
                {
                    LaneId = _settings.Options.FutureOrdering.LaneId;
                }
                // With lane id 0 the party is made a tab, so the lane block below is skipped for
                // it.
                if (LaneId == 0)
                    party.IsTab = true;
            }

            var lane = _state.GetLaneState(LaneId);

            if (!party.IsTab && party.TableId == 0)
            {
                if (lane == null)
                    throw new InvalidLaneException();

                if (order.IsFutureOrder)
                {
                    // Inside this version window the party reuses the order's existing number;
                    // outside it, both order and party get the lane's next order number.
                    if (_state.CurrentStateVersion >= 38.0170m && _state.CurrentStateVersion < StateModelConstants.StateVersionNumberWithCorrectPartyLaneId)
                    {
                        party.LaneNumber = order.Number;
                    }
                    else
                    {
                        var laneNumber = lane.GetNextOrderNumber();
                        order.Number = laneNumber;
                        party.LaneNumber = laneNumber;
                    }

                    // Checked first so that a party already in the lane is not added again.
                    if (!lane.Parties.Keys.Contains(party.Id))
                        lane.AddParty(party);
                }
            }

        }

        protected override void Validate()
        {
            // When no validator was supplied, the send runs without validation.
            _validator?.Execute();
        }
    }
}
