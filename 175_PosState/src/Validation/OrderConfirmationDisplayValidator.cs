/*
 * Two checks around an order confirmation display update. One rejects an update that names any
 * display id missing from the configured displays. The other reports whether the current display
 * state already matches the claimable and claimed models the update carries.
 */
using System.Linq;

using Pos.State.Interfaces;

namespace Pos.State.Validation
{
    public class OrderConfirmationDisplayValidator : IOrderConfirmationDisplayValidator
    {
        public bool HasOrderConfirmationDisplayStateChanged(IState state,
                                                            IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels,
                                                            IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels)
        {
            // The state has changed once every display holds what the override event sets on it.
            foreach (var display in state.GetOrderConfirmationDisplayState().OrderConfirmationDisplays)
            {
                // Only the first model with a display's id is used; later duplicates are ignored.
                var claimable = orderConfirmationDisplaysClaimableTerminalModels.FirstOrDefault(x => x.OcdId == display.Id);
                var claimed = orderConfirmationDisplaysClaimedTerminalModels.FirstOrDefault(x => x.OcdId == display.Id);

                // SequenceEqual is order-sensitive, so claimable ids [1, 2] and [2, 1] do not
                // match. A missing claimable model counts as an empty list, and a missing claimed
                // model matches only a display with no claimed terminal.
                if (!display.ClaimableTerminalIds.SequenceEqual(claimable?.TerminalIds ?? Enumerable.Empty<int>())
                    || display.ClaimedTerminalId != claimed?.TerminalId
                    || display.AutoClaimableRegisterId != claimable?.AutoClaimableRegisterId)
                {
                    return false;
                }
            }

            // Models naming displays that are not in state are not examined here; with no displays
            // the result is true.
            return true;
        }

        public void ValidateUpdateOrderConfirmationDisplayEvent(IState state,
                                                                IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels,
                                                                IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels)
        {
            // Without display settings nothing can be checked, so this is a load error rather than
            // a mismatch.
            if (state.GetOrderConfirmationDisplaySettings() == null)
            {
                throw new StateValidationException(StateValidationErrorCode.OrderConfirmationDisplayLoadError);
            }

            var validOrderConfirmationDisplays = state
                .GetOrderConfirmationDisplaySettings()
                .Select(x => x.Id)
                .ToList();

            var valid = true;

            foreach (var orderConfirmationDisplaysClaimableTerminalModel in 
                     orderConfirmationDisplaysClaimableTerminalModels.Select(y => y.OcdId))
            {
                // Scanning stops at the first claimable model whose display id is not configured.
                if (!validOrderConfirmationDisplays.Exists(o => o == orderConfirmationDisplaysClaimableTerminalModel))
                {
                    valid = false;
                    break;
                }
            }

            if (valid)
            {
                // Claimed models are checked only if every claimable model passed; a failure in
                // either list raises the same mismatch code.
                foreach (var orderConfirmationDisplaysClaimedTerminalModel in 
                         orderConfirmationDisplaysClaimedTerminalModels.Select(y => y.OcdId))
                {
                    if (!validOrderConfirmationDisplays.Exists(o => o == orderConfirmationDisplaysClaimedTerminalModel))
                    {
                        valid = false;
                        break;
                    }
                }
            }

            if (!valid)
            {
                throw new StateValidationException(
                    StateValidationErrorCode.OrderConfirmationDisplayMismatch);
            }
        }
    }
}
