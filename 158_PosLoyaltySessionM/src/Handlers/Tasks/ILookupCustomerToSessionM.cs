/*
 * Declares one lookup that resolves a User from account info, an order and a Transaction; error
 * messages are shown by default.
 */
using Pos.Loyalty.Core;
using Pos.Loyalty.SessionM.Client;
using Pos.Loyalty.SessionM.Entity;
using Pos.Loyalty.SessionM.Response;
using Pos.State;

namespace Pos.Loyalty.SessionM.Handlers.Tasks
{
    public interface ILookupCustomerToSessionM
    {
        User LookupCustomerInternal(LoyaltyAccountInfo userLookupInfo, Order order, Transaction transaction, bool showErrorMessage = true);
    }
}
