/*
 * Wraps an ILoyaltyPaytronix processor so that handlers pass only a request. Each method adds the
 * stored connection properties plus a fixed operation name and group name. No method inspects or
 * changes what the processor returns.
 */
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Messages.Guest;
using Syrator.Gift.Paytronix.Structures;

namespace Pos.Loyalty.Paytronix.Handlers
{
    /// <summary>
    /// Binds the stored connection properties to each processor call: the operation name and the
    /// service group ("transaction" or "guest") of each request.
    /// </summary>
    public class PaytronixLoyaltyCaller : IPaytronixLoyaltyCaller
    {
        private readonly IPaytronixConnectionProperties _connectionProperties;
        private readonly ILoyaltyPaytronix _paytronixProcessor;

        public PaytronixLoyaltyCaller(IPaytronixConnectionProperties connectionProperties, ILoyaltyPaytronix paytronixProcessor)
        {
            _connectionProperties = connectionProperties;
            _paytronixProcessor = paytronixProcessor;
        }

        public AccountInformationResponse ProcessGetAccountInformation(AccountInformationRequest accountInformationRequest)
        {
            // This is the only call that uses ProcessGet and the guest group; every other method
            // uses Process with the transaction group.
            return _paytronixProcessor.ProcessGet<AccountInformationRequest, AccountInformationResponse>(accountInformationRequest, _connectionProperties, "accountInformation", "guest");
        }

        public Messages.AccountQueryResponse ProcessAccountQueryResponse(Messages.AccountQueryRequest accountQueryRequest)
        {
            // Uses this assembly's Messages types, the same query type that AccountLookupWindow
            // sends, rather than the processor library's message types.
            return _paytronixProcessor.Process<Messages.AccountQueryRequest, Messages.AccountQueryResponse>(accountQueryRequest, _connectionProperties, "accountQuery", "transaction");
        }

        public AddRedeemResponse ProcessAddRedeemResponse(AddRedeemRequest addRedeemRequest)
        {
            return _paytronixProcessor.Process<AddRedeemRequest, AddRedeemResponse>(addRedeemRequest, _connectionProperties, "addRedeem", "transaction");
        }

        public BalanceInquiryResponse ProcessGetBalanceInquiry(BalanceInquiryRequest balanceInquiryRequest)
        {
            return _paytronixProcessor.Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceInquiryRequest, _connectionProperties, "balanceInquiry", "transaction");
        }

        public BalanceInquiryResponse ProcessIdCustomerInquiry(BalanceInquiryRequest balanceInquiryRequest)
        {
            // Uses the same request and response types as the balance inquiry; only the operation
            // name differs, identifyCustomer instead of balanceInquiry.
            return _paytronixProcessor.Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceInquiryRequest, _connectionProperties, "identifyCustomer", "transaction");
        }

        /// <summary>
        /// Lets callers build a header without holding the connection properties; orderId passes
        /// through unchanged.
        /// </summary>
        public HeaderInfo GetHeaderInfo(string programId, int currentEmployeeId, int currentTerminalId, string orderId)
        {
            return _paytronixProcessor.GetHeaderInfo(_connectionProperties, programId, currentEmployeeId, currentTerminalId, orderId);
        }

        /// <summary>
        /// Sends the void under the voidAddRedeem operation in the transaction group, like
        /// addRedeem.
        /// </summary>
        public VoidAddRedeemResponse ProcessVoidAddRedeem(VoidAddRedeemRequest voidAddRedeemRequest)
        {
            return _paytronixProcessor.Process<VoidAddRedeemRequest, VoidAddRedeemResponse>(voidAddRedeemRequest, _connectionProperties, "voidAddRedeem", "transaction");
        }
    }
}
