/*
 * Declares offer validation against an order: checking one lookup code and assigning the customer,
 * validating a set of Discounts and adding them (optionally putting an offer back if its lock
 * failed), and validating a modified list. The code check records its caller's name through
 * CallerMemberName.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Response;
using Pos.State;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
  using Discount = Pos.Loyalty.SessionM.Client.Discount;

  public interface IValidateOfferAndProcess
  {
    bool ValidateOfferCodeAndAssignCustomerToOrder(Order order, string offerLookupCode, LocalRequestInfo localRequestInfo, [CallerMemberName] string callingMethodName = "", bool showErrorMessage = true);
    void ValidateOffersAndAssignToOrder(Order order, IEnumerable<Discount> offers, LocalRequestInfo localRequestInfo, bool addOfferBackIfLockFailed = false);
    bool ModifyOffersValidateAndAssignToOrder(Order order, List<Discount> offers);
  }
}
