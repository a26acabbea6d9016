/*
 * Handles balance inquiries for a loyalty card. GetBalance builds a request with a "PX" header and
 * runs either the ID-customer or the regular inquiry inside the window controller's wait action,
 * then checks the reply. GetAnonymousAccountToken reuses GetBalance for a printed card number and
 * extracts the token from the reply. ShowBalanceInquiryWindow turns a reply into the balance
 * dialog. Communication failures are shown to the user instead of thrown, and
 * GetAnonymousAccountToken also logs every other exception and returns an empty string.
 */
#region Using Directives

using System;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Paytronix.Constants;
using Pos.Loyalty.Paytronix.Handlers.Response;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Ordering;
using Pos.State;
using Pos.Windows;
using System.Collections.Generic;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Accounts
{
    public class PaytronixExternalLoyaltyTransactionAccounts : IPaytronixExternalLoyaltyTransactionAccounts
    {
        #region Member Variables

        private const string ErrorPrefix = "Paytronix is currently unavailable:\n";

        private readonly IPaytronixLogger _logger;

        private readonly IPaytronixLoyaltyCaller _paytronixLoyaltyCaller;

        private readonly IPaytronixLoyaltyWindowController _paytronixLoyaltyWindowController;

        #endregion

        #region Constructors and Destructor

        public PaytronixExternalLoyaltyTransactionAccounts
        (
            IPaytronixLogger paytronixLogger, IPaytronixLoyaltyCaller paytronixLoyaltyCaller, IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController
        )
        {
            _logger = paytronixLogger;
            _paytronixLoyaltyCaller = paytronixLoyaltyCaller;
            _paytronixLoyaltyWindowController = paytronixLoyaltyWindowController;
        }

        #endregion

        /// <summary>
        /// isIdCustomer selects ProcessIdCustomerInquiry instead of ProcessGetBalanceInquiry, and
        /// both send the same request. On a CardProcessorCommunicationException the user sees the
        /// error and the method returns whatever response was assigned, which is null if the
        /// inquiry itself threw. Other exceptions are logged with the order id and rethrown.
        /// </summary>
        public BalanceInquiryResponse GetBalance(CardInfo cardInfo, int currentEmployeeId, int currentTerminalId, long orderId, bool isIdCustomer = false)
        {
            BalanceInquiryResponse balanceInquiryResponse = null;
            // The header is built from program id "PX", the employee, the terminal and the order
            // id converted to a string.
            var balanceInquiryRequest = new BalanceInquiryRequest
            {
                cardInfo = cardInfo,
                headerInfo = _paytronixLoyaltyCaller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, orderId.ToString())
            };
            try
            {

                if (isIdCustomer)
                {
                    balanceInquiryResponse = _paytronixLoyaltyWindowController.PerformWaitAction(() => _paytronixLoyaltyCaller?.ProcessIdCustomerInquiry(balanceInquiryRequest));
                }
                else
                {
                    balanceInquiryResponse = _paytronixLoyaltyWindowController.PerformWaitAction(() => _paytronixLoyaltyCaller?.ProcessGetBalanceInquiry(balanceInquiryRequest));
                }
                // An exception from CheckResult goes to the same catch blocks as a failed call.
                ResultHandler.CheckResult(balanceInquiryResponse);
                return balanceInquiryResponse;
            }
            catch (CardProcessorCommunicationException cardProcessorCommunicationException)
            {
                PosClientMessageBox.Show(ErrorPrefix + cardProcessorCommunicationException.Message);
                return balanceInquiryResponse;
            }
            catch (Exception ex)
            {
                _logger?.LogError(orderId.ToString(), string.Empty, "Failed logic at PaytronixExternalLoyaltyTransactionAccounts.GetBalance" + "\nException Message: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the dialog result is true; a false or null result gives false.
        /// </summary>
        public bool ShowBalanceInquiryWindow(BalanceInquiryResponse balanceInquiryResponse, Order order, List<wallet> wallets)
        {
            var orderId = order?.Id ?? 0;
            LogMethod(order?.Id.ToString(), nameof(ShowBalanceInquiryWindow), orderId.ToString());
            // A missing stored-value balance shows as 0. Otherwise the text goes through
            // decimal.Parse, so "12.50" becomes 12.50 and non-numeric text throws.
            var total = balanceInquiryResponse.svCurrentBalance == null ? 0 : decimal.Parse(balanceInquiryResponse.svCurrentBalance);

            // The last argument tells the window whether an order is present.
            var balanceInquiryWindow = new BalanceInquiryWindow(balanceInquiryResponse.rewardPoints, balanceInquiryResponse.balancePoints, total, balanceInquiryResponse.customerName, balanceInquiryResponse.tierName, wallets, order != null);

            var result = balanceInquiryWindow.ShowDialog();
            if (result != null && result == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds an unswiped CardInfo from the account number and runs a regular, non-ID-customer
        /// balance inquiry. A thrown exception, a null response and an empty token all end as an
        /// empty string. Exceptions are logged before that empty string is returned.
        /// </summary>
        public string GetAnonymousAccountToken(string accountNumber, long orderId, int currentEmployeeId, int currentTerminalId)
        {
            try
            {
                var cardInfo = new CardInfo
                {
                    printedCardNumber = accountNumber,
                    swipeFlag = false
                };

                var balanceInquiryResponse = GetBalance(cardInfo, currentEmployeeId, currentTerminalId, orderId);

                return string.IsNullOrEmpty(balanceInquiryResponse?.anonymousAccountToken) ? string.Empty : balanceInquiryResponse.anonymousAccountToken;

            }
            catch (Exception ex)
            {
                _logger?.LogError(orderId.ToString(), string.Empty, "Failed to retrieve loyalty token in " + nameof(GetAnonymousAccountToken) + "\nException Message: " + ex.Message);
                return string.Empty;
            }
        }

        #region Private Methods

        private void LogMethod(string orderId, string methodName = "", string orderIdNoLocation = "")
        {
            var methodDescription = "PaytronixExternalLoyaltyTransactionRedeem" + methodName;
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation, "Beginning logic for method: " + methodDescription);
        }

        #endregion
    }
}
