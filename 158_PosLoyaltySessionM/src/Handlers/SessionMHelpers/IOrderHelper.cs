/*
 * Declares order-level helpers for SessionM offers: reading the discounts and offers on an order;
 * adding, updating, removing and clearing offers; attaching a customer; and listing removed offers
 * for a given selection. It also builds the LocalRequestInfo that client calls need, shows
 * messages and triggers order recalculation.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.State;
using System.Collections.Generic;

namespace Pos.Loyalty.SessionM.Handlers.SessionMHelpers
{
  using Discount = Pos.Loyalty.SessionM.Client.Discount;

  public interface IOrderHelper
  {
    Discount[] GetAllDiscountsInOrder(Order order);
    List<Discount> GetAllSessionMOffersInOrder(Order order);
    bool OrderHasNoActiveItems(Order order);
    void ClearSessionMOffers(Order order);
    bool AddOrUpdateOfferToOrder(Order order, Discount offer);
    bool AssignCustomerToOrder(Order order, User user, LoyaltyAccountInfo userLookupInfo);
    bool RemoveOfferFromOrder(Order order, Discount offer);
    List<Discount> GetRemovedOffers(Order order, List<Discount> selectedOffers);
    LocalRequestInfo GetLocalInfo(Order order);
    void ShowMessageBox(string message);
    void RunOrderRecalculation(Order order);
  }
}
