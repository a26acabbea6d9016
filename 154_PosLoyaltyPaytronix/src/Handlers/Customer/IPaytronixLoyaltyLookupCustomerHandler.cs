/*
 * Contract for attaching a loyalty customer to an order. It works either from supplied account
 * info, with messages optional, or without account info, and each way returns success as a bool.
 * LookupCustomerEnum lists the possible lookup outcomes.
 */
#region Using Directives

using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Core;
using Pos.State;
using System.Collections.Generic;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public interface IPaytronixLoyaltyLookupCustomerHandler
    {
        bool LookupCustomerWithAccountInfo(Order order, LoyaltyAccountInfo accountInfo, int currentEmployeeId, int currentTerminalId, bool showMessage, List<wallet> wallets);

        bool LookupCustomerWithNoAccountInfo(Order order, int currentEmployeeId, int currentTerminalId, List<wallet> wallets);
    }

    public enum LookupCustomerEnum
    {
        Success,
        NoCustomerAssigned,
        FailedLookupAlreadyAssignedCustomer,
        FailedLookupAndAssignCustomer,
        Failure
    }
}
