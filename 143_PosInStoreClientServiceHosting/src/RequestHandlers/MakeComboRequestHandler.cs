/*
 * Carries the parameters of a request to turn ordered items into a combo. Validate overrides the
 * RequestHandler hook by passing them, with the state and location settings, to MakeComboValidator
 * and running its Execute.
 */
using System.Collections.Generic;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.State.Validation.Operations;

namespace Pos.InStoreClientService.Hosting.RequestHandlers
{
    /// <summary>
    /// Validates making a combo of ordered items; processing does nothing.
    /// </summary>
    internal class MakeComboRequestHandler : RequestHandler
    {
        private readonly int _terminalId;
        private readonly int _employeeId;
        private readonly long _orderId;
        /// <summary>
        /// The caller's list is kept by reference, so changes made to it before Validate runs are
        /// what the validator sees.
        /// </summary>
        private readonly List<OrderItem> _componentItems;
        private readonly IState _state;
        private readonly ILocationSettings _locationSettings;

        /// <summary>
        /// The constructor only stores its arguments, so all checking is left to Validate.
        /// </summary>
        internal MakeComboRequestHandler(int terminalId, int employeeId, long orderId, List<OrderItem> componentItems, IState state, ILocationSettings locationSettings)
        {
            _terminalId = terminalId;
            _employeeId = employeeId;
            _orderId = orderId;
            _componentItems = componentItems;
            _state = state;
            _locationSettings = locationSettings;
        }

        protected override void Validate()
        {
            var validator = new MakeComboValidator(_terminalId, _employeeId, _orderId, _componentItems, _locationSettings, _state);
            validator.Execute();
        }
    }
}
