/*
 * Refreshes each order confirmation display in state from two supplied model lists, matched on
 * OcdId. Claimable terminal ids and the auto-claimable register id come from the claimable models,
 * and the claimed terminal id comes from the claimed models. Through EventProcessor.Execute,
 * Validate runs first and passes the state and both lists to OrderConfirmationDisplayValidator. A
 * display with no matching model ends up with an empty claimable list and null claimed and
 * auto-claimable ids.
 */
using System.Collections.Generic;
using System.Linq;
using Pos.State.Interfaces;
using Pos.State.Validation;

namespace Pos.State.Processing.EventProcessors
{
    internal class UpdateOrderConfirmationDisplaysProcessor : EventProcessor
    {
        private readonly IOrderConfirmationDisplaysClaimableTerminalModels _orderConfirmationDisplaysClaimableTerminalModels;
        private readonly IOrderConfirmationDisplaysClaimedTerminalModels _orderConfirmationDisplaysClaimedTerminalModels;
        private readonly IOrderConfirmationDisplayValidator _orderConfirmationDisplayValidator;
        private readonly IState _state;

        internal UpdateOrderConfirmationDisplaysProcessor(
            IState state, 
            IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels, 
            IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels
        )
        {
            _state = state;
            _orderConfirmationDisplaysClaimableTerminalModels = orderConfirmationDisplaysClaimableTerminalModels;
            _orderConfirmationDisplaysClaimedTerminalModels = orderConfirmationDisplaysClaimedTerminalModels;
            _orderConfirmationDisplayValidator = new OrderConfirmationDisplayValidator();
        }

        protected override void Process()
        {
            var ocdState = _state.GetOrderConfirmationDisplayState();

            foreach (var orderConfirmationDisplay in ocdState.OrderConfirmationDisplays)
            {
                // FirstOrDefault keeps only the first model for a display id, so any later model
                // with the same OcdId is ignored.
                var orderConfirmationDisplayClaimableTerminalModels = _orderConfirmationDisplaysClaimableTerminalModels.FirstOrDefault(x => x.OcdId == orderConfirmationDisplay.Id);
                var claimableTerminalIds = orderConfirmationDisplayClaimableTerminalModels?.TerminalIds;

                // Clearing before refilling stops earlier ids from lingering. For example, old ids
                // {1,2} with model ids {3} leave {3}, and a missing or empty model leaves none.
                orderConfirmationDisplay.ClaimableTerminalIds.Clear();
                if (claimableTerminalIds != null && claimableTerminalIds.Any())
                {
                    orderConfirmationDisplay.ClaimableTerminalIds.AddRange(claimableTerminalIds);
                }

                var orderConfirmationDisplayClaimedTerminalModel = _orderConfirmationDisplaysClaimedTerminalModels.FirstOrDefault(x => x.OcdId == orderConfirmationDisplay.Id);
                var claimedTerminalId = orderConfirmationDisplayClaimedTerminalModel?.TerminalId;
                // This is assigned even when no claimed model matches, which sets
                // ClaimedTerminalId to null and clears any earlier value.
                orderConfirmationDisplay.ClaimedTerminalId = claimedTerminalId;

                // This repeats the claimable lookup above with the same predicate, so
                // AutoClaimableRegisterId comes from the same model that supplied the claimable
                // ids.
                var orderConfirmationDisplayClaimableTerminalModel = _orderConfirmationDisplaysClaimableTerminalModels.FirstOrDefault(x => x.OcdId == orderConfirmationDisplay.Id);
                var autoClaimableRegisterId = orderConfirmationDisplayClaimableTerminalModel?.AutoClaimableRegisterId;
                orderConfirmationDisplay.AutoClaimableRegisterId = autoClaimableRegisterId;
            }
        }

        protected override void Validate()
        {
            _orderConfirmationDisplayValidator.ValidateUpdateOrderConfirmationDisplayEvent(_state, _orderConfirmationDisplaysClaimableTerminalModels, _orderConfirmationDisplaysClaimedTerminalModels);
        }
    }
}
