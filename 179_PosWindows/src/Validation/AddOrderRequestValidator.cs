/*
 * Checks an add-order request in a fixed order and throws on the first failure. The party must
 * exist and be open, a terminal must exist, and a quick-service location must have a lane. The
 * lane id is used only to report which lane could not be found.
 */
using Pos.Clients;
using Pos.Exceptions;
using Pos.State;
using Pos.State.Exceptions;

namespace Pos.Windows.Validation
{
    public class AddOrderRequestValidator
    {
        private readonly Lane _lane;
        private readonly int _laneId;
        private readonly LocationType _locationType;
        private readonly Party _party;
        private readonly Terminal _terminal;

        public AddOrderRequestValidator(Lane lane, int laneId, LocationType locationType, Party party, Terminal terminal)
        {
            _lane = lane;
            _laneId = laneId;
            _locationType = locationType;
            _party = party;
            _terminal = terminal;
        }

        public void Execute()
        {
            if (_party == null)
            {
                throw new InvalidPartyException();
            }

            if (_party.Closed)
            {
                throw new PartyClosedException();
            }

            if (_terminal == null)
            {
                throw new InvalidTerminalException();
            }

            // Only quick-service (take-out) orders need a lane. Other location types accept a null lane.
            if (_locationType == LocationType.QuickService && _lane == null)
            {
                // Stores the requested lane id on the exception, because the lane object is null
                // and cannot identify it.
                throw new InvalidLaneException
                {
                    Data = { { "LaneId", _laneId} }
                };

            }
        }

    }
}
