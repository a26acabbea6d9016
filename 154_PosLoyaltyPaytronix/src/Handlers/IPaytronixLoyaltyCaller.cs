/*
 * Contract for the individual Paytronix calls: account information, account query, add/redeem and
 * its void, and regular and ID-customer balance inquiries. It also builds the HeaderInfo sent with
 * requests from a program id, employee, terminal and order id string. The account query types come
 * from this project's Messages namespace.
 */
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Messages.Guest;
using Syrator.Gift.Paytronix.Structures;

namespace Pos.Loyalty.Paytronix.Handlers
{
    public interface IPaytronixLoyaltyCaller
    {
        AccountInformationResponse ProcessGetAccountInformation(AccountInformationRequest accountInformationRequest);
        Messages.AccountQueryResponse ProcessAccountQueryResponse(Messages.AccountQueryRequest accountQueryRequest);
        AddRedeemResponse ProcessAddRedeemResponse(AddRedeemRequest addRedeemRequest);
        BalanceInquiryResponse ProcessGetBalanceInquiry(BalanceInquiryRequest balanceInquiryRequest);
        BalanceInquiryResponse ProcessIdCustomerInquiry(BalanceInquiryRequest balanceInquiryRequest);
        HeaderInfo GetHeaderInfo(string programId, int currentEmployeeId, int currentTerminalId, string orderId);
        VoidAddRedeemResponse ProcessVoidAddRedeem(VoidAddRedeemRequest voidAddRedeemRequest);
    }
}
