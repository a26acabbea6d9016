using System.Linq;

using Pos.State.Interfaces;

namespace Pos.State.Validation
{
    public class OrderConfirmationDisplayValidator : IOrderConfirmationDisplayValidator
    {
        public void ValidateUpdateOrderConfirmationDisplayEvent(IState state,
                                                                IOrderConfirmationDisplaysClaimableTerminalModels orderConfirmationDisplaysClaimableTerminalModels,
                                                                IOrderConfirmationDisplaysClaimedTerminalModels orderConfirmationDisplaysClaimedTerminalModels)
        {
            // A null settings list is rejected here; an empty list instead makes every supplied
            // display id invalid.
            if (state.GetOrderConfirmationDisplaySettings() == null)
            {
                throw new StateValidationException(StateValidationErrorCode.ValidateUpdateOrderConfirmationDisplayNullOrderConfirmationDisplaySettings);
            }

            var validOrderConfirmationDisplays = state
                .GetOrderConfirmationDisplaySettings()
                .Select(x => x.Id)
                .ToList();

            var valid = true;

            // Every display id in both the claimable and the claimed lists must exist in the
            // settings; the first unknown id stops the scan.
            foreach (var orderConfirmationDisplaysClaimableTerminalModel in 
                     orderConfirmationDisplaysClaimableTerminalModels.Select(y => y.OcdId))
            {
                if (!validOrderConfirmationDisplays.Exists(o => o == orderConfirmationDisplaysClaimableTerminalModel))
                {
                    valid = false;
                    break;
                }
            }

            if (valid)
            {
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

            // A single error code is used for an unknown id in either list.
            if (!valid)
            {
                throw new StateValidationException(
                    StateValidationErrorCode.ValidateUpdateOrderConfirmationDisplayInvalidOrderConfirmationDisplayId);
            }
        }
    }
}
