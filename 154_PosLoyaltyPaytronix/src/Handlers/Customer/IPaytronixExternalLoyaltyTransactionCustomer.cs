/*
 * Contract for looking up the customer on an order. Lookup from account info returns a bool and
 * can suppress messages; lookup from a loyalty token returns a LookupCustomerResponse.
 */
#region Using Directives

using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Core;
using Pos.State;
using System.Collections.Generic;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public interface IPaytronixExternalLoyaltyTransactionCustomer
    {
        bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, int currentEmployeeId, int currentTerminalId, List<wallet> wallets, bool showMessage = true);

        LookupCustomerResponse LookupCustomerWithLoyaltyToken(Order order, string loyaltyToken, int currentEmployeeId, int currentTerminalId, List<wallet> wallets);
    }
}
