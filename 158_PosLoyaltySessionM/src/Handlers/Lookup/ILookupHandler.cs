/*
 * Declares customer lookup for an order, with or without supplied account info; each form returns
 * a bool.
 */
using Pos.Loyalty.Core;
using Pos.State;

namespace Pos.Loyalty.SessionM.Handlers.Lookup
{
  public interface ILookupHandler
  {
    bool LookupCustomer(Order order);
    bool LookupCustomer(Order order, LoyaltyAccountInfo userLookupInfo, bool showMessage = true);
  }
}
