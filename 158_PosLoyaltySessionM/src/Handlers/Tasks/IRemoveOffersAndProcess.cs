/*
 * Declares two ways to remove offers from an order. The batch form takes LocalRequestInfo, returns
 * a bool and can soft-delete; the other removes a single offer softly.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.State;
using System.Collections.Generic;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
  using Discount = Pos.Loyalty.SessionM.Client.Discount;

  public interface IRemoveOffersAndProcess
  {
    bool RemoveOffersFromOrderAndUnlockWithPrompt(Order order, List<Discount> offersToRemove, LocalRequestInfo localRequestInfo, bool softDelete = false);
    void SoftRemoveOfferFromOrder(Order order, Discount offer);
  }
}
