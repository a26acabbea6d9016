/*
 * Holds the state, location settings, state processor and combo-replaced event passed to its
 * constructor. As written, its processing and validation steps make no change to the state.
 */
using Pos.Settings;
using Pos.State.Events;
using Pos.State.Interfaces;
using Pos.State.Ordering;

namespace Pos.State.Processing.EventProcessors
{
    public class ReplaceComboProcessor : EventProcessor
    {
        private readonly IState _state;
        private readonly ILocationSettings _locationSettings;
        private readonly IStateProcessor _stateProcessor;
        private readonly ComboReplacedEvent _comboReplacedEvent;

        /// <summary>
        /// Keeps the references exactly as given, and none of them are null-checked here.
        /// </summary>
        public ReplaceComboProcessor(IState state, ILocationSettings locationSettings, IStateProcessor stateProcessor, ComboReplacedEvent comboReplacedEvent)
        {
            _state = state;
            _locationSettings = locationSettings;
            _stateProcessor = stateProcessor;
            _comboReplacedEvent = comboReplacedEvent;
        }

        protected override void Process()
        {

        }

        protected override void Validate()
        {
        }
    }
}
