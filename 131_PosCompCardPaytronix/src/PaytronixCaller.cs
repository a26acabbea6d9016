/*
 * Binds one connection-properties object to a Paytronix processor, so callers pass only a request
 * message. Each method forwards its request, the stored connection properties and a fixed pair of
 * strings (an operation name and a service name) to the processor's generic Process or ProcessGet,
 * and returns the typed response. Account information uses ProcessGet with the "guest" service;
 * the other requests use Process with "transaction". GetHeaderInfo builds the header that requests
 * carry from the same connection properties.
 */
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Messages.Guest;
using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Paytronix.Messages;

namespace Pos.CompCard.Paytronix
{
    public class PaytronixCaller : IPaytronixCaller
    {
        /// <summary>
        /// Shared by every call, so all requests from one instance go to the same merchant, store
        /// and URL.
        /// </summary>
        private readonly IPaytronixConnectionProperties _connectionProperties;
        private readonly ILoyaltyPaytronix _paytronixProcessor;

        public PaytronixCaller(IPaytronixConnectionProperties connectionProperties, ILoyaltyPaytronix paytronixProcessor)
        {
            _connectionProperties = connectionProperties;
            _paytronixProcessor = paytronixProcessor;
        }

        public AccountInformationResponse ProcessGetAccountInformation(AccountInformationRequest accountInformationRequest)
        {
            // The ?. operator makes this return null rather than throw when no processor was
            // supplied.
            return _paytronixProcessor?.ProcessGet<AccountInformationRequest, AccountInformationResponse>(accountInformationRequest, _connectionProperties, "accountInformation", "guest");
        }

        public AccountQueryResponse ProcessAccountQueryResponse(AccountQueryRequest accountQueryRequest)
        {
            return _paytronixProcessor?.Process<AccountQueryRequest, AccountQueryResponse>(accountQueryRequest, _connectionProperties, "accountQuery", "transaction");
        }

        public AddRedeemResponse ProcessAddRedeemResponse(AddRedeemRequest addRedeemRequest)
        {
            return _paytronixProcessor?.Process<AddRedeemRequest, AddRedeemResponse>(addRedeemRequest, _connectionProperties, "addRedeem", "transaction");
        }

        public BalanceInquiryResponse ProcessGetBalanceInquiry(BalanceInquiryRequest balanceInquiryRequest)
        {
            return _paytronixProcessor?.Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceInquiryRequest, _connectionProperties, "balanceInquiry", "transaction");
        }

        public HeaderInfo GetHeaderInfo(string programId, int currentEmployeeId, int currentTerminalId, string orderId)
        {
            // The returned header is what requests such as LoadMapRequest carry in headerInfo.
            return _paytronixProcessor?.GetHeaderInfo(_connectionProperties, programId, currentEmployeeId, currentTerminalId, orderId);
        }

        public VoidAddRedeemResponse ProcessVoidAddRedeem(VoidAddRedeemRequest voidAddRedeemRequest)
        {
            return _paytronixProcessor.Process<VoidAddRedeemRequest, VoidAddRedeemResponse>(voidAddRedeemRequest, _connectionProperties, "voidAddRedeem", "transaction");
        }
    }
}
