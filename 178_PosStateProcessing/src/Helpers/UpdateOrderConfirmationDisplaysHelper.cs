/*
 * Turns each order confirmation display into one claimed-terminal model and one claimable-terminal
 * model, gathering them into two collections returned through out parameters. Both collections end
 * with the same number of entries, in the displays' order.
 */
using Pos.State.Interfaces;

namespace Pos.State.Processing.Helpers
{
    public static class UpdateOrderConfirmationDisplaysHelper
    {
        public static void CreateUpdateOcdModels(IOrderConfirmationDisplays ocds
            , out IOrderConfirmationDisplaysClaimableTerminalModels ocdClaimableTerminalModels
            , out IOrderConfirmationDisplaysClaimedTerminalModels ocdClaimedTerminalModels)
        {
            var claimableModels = new OrderConfirmationDisplaysClaimableTerminalModels();
            var claimedModels = new OrderConfirmationDisplaysClaimedTerminalModels();
            foreach (var ocd in ocds)
            {
                // populate ocdClaimedTerminalModels for later update to settings and eventual persistence
                var ocdClaimedTerminalModel = new OrderConfirmationDisplayClaimedTerminalModel() { OcdId = ocd.Id, TerminalId = ocd.ClaimedTerminalId };
                claimedModels.Add(ocdClaimedTerminalModel);
                // populate ocdClaimableTerminalModels for later update to settings and eventual persistence
                int autoClaimingRegisterId = ocd.AutoClaimableRegisterId.HasValue ? ocd.AutoClaimableRegisterId.Value : 0;
                var ocdClaimableTerminalModel = new OrderConfirmationDisplayClaimableTerminalModel(ocd.Id, ocd.ClaimableTerminalIds, autoClaimingRegisterId);
                claimableModels.Add(ocdClaimableTerminalModel);
            }
            // output models
            ocdClaimableTerminalModels = claimableModels;
            ocdClaimedTerminalModels = claimedModels;
        }
    }
}
