namespace Pos.CompCard.Paytronix
{
    using Syrator.Gift.Paytronix.Messages;
    using Syrator.Gift.Paytronix.Messages.Guest;
    using Syrator.Gift.Paytronix.Structures;
    using Pos.Loyalty.Paytronix.Messages;

    /// <summary>
    /// Enables abstraction of how paytronix calls are made
    /// </summary>
    public interface IPaytronixCaller
    {
        /// <summary>
        /// Processes the call to get account information.
        /// </summary>
        /// <param name="accountInformationRequest">The account information request.</param>
        /// <returns>The account information response.</returns>
        AccountInformationResponse ProcessGetAccountInformation(AccountInformationRequest accountInformationRequest);

        /// <summary>
        /// Processes the call to get account query.
        /// </summary>
        /// <param name="accountQueryRequest">The account query request.</param>
        /// <returns>The account query response.</returns>
        AccountQueryResponse ProcessAccountQueryResponse(AccountQueryRequest accountQueryRequest);

        /// <summary>
        /// Processes the call to get add redeem response.
        /// </summary>
        /// <param name="addRedeemRequest">The add redeem request.</param>
        /// <returns>The add redeem response.</returns>
        AddRedeemResponse ProcessAddRedeemResponse(AddRedeemRequest addRedeemRequest);

        /// <summary>
        /// Processes the voiding of the add redeem response.
        /// </summary>
        /// <param name="voidAddRedeemRequest">The void add redeem request.</param>
        /// <returns>The void add redeem response.</returns>
        VoidAddRedeemResponse ProcessVoidAddRedeem(VoidAddRedeemRequest voidAddRedeemRequest);

        /// <summary>
        /// Processes the call to get balance inquiry.
        /// </summary>
        /// <param name="balanceInquiryRequest">The balance inquiry request.</param>
        /// <returns>The balance inquiry response.</returns>
        BalanceInquiryResponse ProcessGetBalanceInquiry(BalanceInquiryRequest balanceInquiryRequest);

        /// <summary>
        /// Gets the header information to use with specific calls.
        /// </summary>
        /// <param name="programId">The program identifier.</param>
        /// <param name="currentEmployeeId">The current employee identifier.</param>
        /// <param name="currentTerminalId">The current terminal identifier.</param>
        /// <param name="orderId">The order identifier.</param>
        /// <returns>The header information.</returns>
        HeaderInfo GetHeaderInfo(string programId, int currentEmployeeId, int currentTerminalId, string orderId);
    }
}
