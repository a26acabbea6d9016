/*
 * Releases order confirmation displays by clearing their claimed terminal on the cloned display
 * list. The change is then pushed back through the client as claimed and claimable models, after
 * which the client's change notification is raised.
 */
using Pos.State;
using Pos.State.Interfaces;
using Pos.State.Processing.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Windows.Utilities
{
   public static class OrderConfirmationDisplayUtility
   {
      public static List<IOrderConfirmationDisplay> ReleaseOcds(IClientInterface client, ISet<int> ocdIdsToRelease, Order order = null)
      {            
         var ocds = client.GetOrderConfirmationDisplays().Clone();

         // Release OCDs
         foreach (var o in ocds.Where(o => ocdIdsToRelease.Contains(o.Id)))
            o.ClaimedTerminalId = null;
         SendOcdUpdate(ocds, client);

         // The result is read again from the client after the update and filtered to the requested
         // ids.
         return client.GetOrderConfirmationDisplays().Where(o => ocdIdsToRelease.Contains(o.Id)).ToList();
      }

      public static void SendOcdUpdate(IOrderConfirmationDisplays ocds, IClientInterface client)
      {
         IOrderConfirmationDisplaysClaimableTerminalModels updatedClaimableTerminals;
         IOrderConfirmationDisplaysClaimedTerminalModels updatedClaimedTerminals;

         // Create update models
         UpdateOrderConfirmationDisplaysHelper.CreateUpdateOcdModels(ocds, out updatedClaimableTerminals, out updatedClaimedTerminals);

         // Update OCDs on redis.
         client.UpdateOrderConfirmationDisplays(updatedClaimedTerminals, updatedClaimableTerminals);
         // Listeners are notified only after the update call has returned.
         client.OnCurrentOCDChange();
      }
   }
}
