/*
 * Contract for balance inquiries. GetBalance queries a card, optionally as an ID-customer inquiry.
 * ShowBalanceInquiryWindow displays a reply against an order and its wallets.
 * GetAnonymousAccountToken obtains a token from a printed account number.
 */
#region Using Directives

using System.Collections.Generic;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.Ordering;
using Pos.State;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Accounts
{
    public interface IPaytronixExternalLoyaltyTransactionAccounts
    {
        #region Interface Methods

        BalanceInquiryResponse GetBalance(CardInfo cardInfo, int currentEmployeeId, int currentTerminalId, long orderId, bool IsIdCustomer = false);    

        bool ShowBalanceInquiryWindow(BalanceInquiryResponse balanceInquiryResponse, Order order, List<wallet> wallets);

        string GetAnonymousAccountToken(string accountNumber, long orderId, int currentEmployeeId, int currentTerminalId);
        #endregion
    }
}
