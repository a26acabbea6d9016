/*
 * Carries the parameters of a request to combine the parts of a split order item. Validate
 * overrides the RequestHandler hook by passing all of them, with the state and location settings,
 * to CombineSplitOrderItemValidator and running its Execute.
 */
using Pos.Settings;
using Pos.State;
using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    /// <summary>
    /// Validates combining the parts of a split order item; processing does nothing.
    /// </summary>
    internal class CombineSplitOrderItemRequestHandler : RequestHandler
    {
        private readonly int _terminalId;
        private readonly int _employeeId;
        private readonly long _orderId;
        private readonly IdList _selectedOrderItemIds;
        private readonly byte _denominator;
        private readonly short _splitItemId;
        private readonly IState _state;
        private readonly ILocationSettings _locationSettings;

        /// <summary>
        /// The constructor only stores its arguments, so no id, denominator or split item is
        /// checked before Validate runs.
        /// </summary>
        internal CombineSplitOrderItemRequestHandler(int terminalId, int employeeId, long orderId, IdList selectedOrderItemIds, byte denominator, short splitItemId,
            IState state, ILocationSettings locationSettings)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _selectedOrderItemIds = selectedOrderItemIds;
            _denominator = denominator;
            _splitItemId = splitItemId;
            _state = state;
            _locationSettings = locationSettings;
        }

        protected override void Validate()
        {
            // A new validator is built on every call from the values captured at construction.
            // Note that it takes the location settings before the state, the reverse of this
            // constructor's order.
            var validator = new CombineSplitOrderItemValidator(_terminalId, _employeeId, _orderId, _selectedOrderItemIds, _denominator, _splitItemId,
                _locationSettings, _state);
            validator.Execute();
        }
    }
}
