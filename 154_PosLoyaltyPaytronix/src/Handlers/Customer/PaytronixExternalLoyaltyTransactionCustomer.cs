/*
 * Finds the loyalty customer for a POS order and attaches it, either from card details or from a
 * loyalty token. LookupCustomer stops with a message when the order already has a customer, then
 * hands off to the lookup handler, choosing the account-number path or the swipe prompt.
 * LookupCustomerWithLoyaltyToken turns a token into a printed card number through the accounts
 * service, runs LookupCustomer with that number, and may then show the balance window and redeem
 * rewards. Both public methods log any exception and rethrow it.
 */
using System;
using System.Collections.Generic;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Paytronix.Handlers.Accounts;
using Pos.Loyalty.Paytronix.Handlers.GiftCard;
using Pos.Loyalty.Paytronix.Handlers.Redeem;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Ordering;
using Pos.Windows;
using Pos.Loyalty.Paytronix.Properties;
using Pos.Loyalty.Core;
using Pos.State;

namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public class PaytronixExternalLoyaltyTransactionCustomer : IPaytronixExternalLoyaltyTransactionCustomer
    {
        private IPaytronixLogger _logger;
        /// <summary>
        /// Does the real lookup work; the long constructor builds it, the short one takes it as
        /// given.
        /// </summary>
        private IPaytronixLoyaltyLookupCustomerHandler _paytronixLoyaltyLookupCustomerHandler;
        private IPaytronixExternalLoyaltyTransactionAccounts
            _paytronixExternalLoyaltyTransactionAccounts;

        private IPaytronixExternalLoyaltyTransactionRedeem _paytronixExternalLoyaltyTransactionRedeem;

        /// <summary>
        /// Used for testing purposes
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="paytronixExternalLoyaltyTransactionRedeem"></param>
        /// <param name="paytronixExternalLoyaltyTransactionAccounts"></param>
        /// <param name="paytronixLoyaltyLookupCustomerHandler"></param>
        public PaytronixExternalLoyaltyTransactionCustomer(IPaytronixLogger logger,
            IPaytronixExternalLoyaltyTransactionRedeem paytronixExternalLoyaltyTransactionRedeem,
            IPaytronixExternalLoyaltyTransactionAccounts paytronixExternalLoyaltyTransactionAccounts,
            IPaytronixLoyaltyLookupCustomerHandler paytronixLoyaltyLookupCustomerHandler)
        {
            _logger = logger;
            _paytronixLoyaltyLookupCustomerHandler = paytronixLoyaltyLookupCustomerHandler;
            _paytronixExternalLoyaltyTransactionAccounts = paytronixExternalLoyaltyTransactionAccounts;
            _paytronixExternalLoyaltyTransactionRedeem = paytronixExternalLoyaltyTransactionRedeem;
        }

        /// <summary>
        /// All dependencies except the accounts service go into a new
        /// PaytronixLoyaltyLookupCustomerHandler; the logger, redeem and accounts services also
        /// reach the fields through the other constructor.
        /// </summary>
        public PaytronixExternalLoyaltyTransactionCustomer(IPaytronixLogger logger, IClientInterface clientInterface,
            ILoyaltyPaytronix paytronixProcessor, IPaytronixLoyaltyCaller paytronixLoyaltyCaller,
            IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController,
            IPaytronixConnectionProperties connectionProperties, PaytronixSettings paytronixSettings,
            IPaytronixExternalLoyaltyTransactionRedeem paytronixExternalLoyaltyTransactionRedeem,
            IPaytronixExternalLoyaltyGiftCard paytronixExternalLoyaltyGiftCard,
            IPaytronixExternalLoyaltyGuestAccounts paytronixExternalLoyaltyGuestAccounts,
            IPaytronixExternalLoyaltyTransactionAccounts paytronixExternalLoyaltyTransactionAccounts) : this(logger,
            paytronixExternalLoyaltyTransactionRedeem, paytronixExternalLoyaltyTransactionAccounts,
            new PaytronixLoyaltyLookupCustomerHandler(logger, paytronixLoyaltyCaller, paytronixLoyaltyWindowController,
                clientInterface, paytronixProcessor, connectionProperties, paytronixSettings,
                paytronixExternalLoyaltyTransactionRedeem, paytronixExternalLoyaltyGuestAccounts,
                paytronixExternalLoyaltyGiftCard))
        {
        }

        /// <summary>
        /// Returns false when the order already has a customer; otherwise returns the lookup
        /// handler's result, or true when no handler is set.
        /// </summary>
        public bool LookupCustomer(Order order, LoyaltyAccountInfo accountInfo, int currentEmployeeId,
            int currentTerminalId, List<wallet> wallets,
            bool showMessage = true)
        {
            /*============================================================
             * Looks up customers as they are add a payment or first time
             * add a card.
             ============================================================*/

            //check if customer has already been assigned
            try
            {
                LogMethod(order?.Id.ToString(), $"{nameof(LookupCustomer)} Show Message: {showMessage}");

                // An order that already has a customer gets a message box and no second lookup.
                if (order.CustomerAssigned)
                {
                    PosClientMessageBox.Show(Properties.Resources.CustomerAlreadyAssigned);
                    return false;
                }

                //Customer is gotten from SWIPE-ABLE CARD. WE DO NOT HANDLE GIFT CARD IN LOOKUP CUSTOMER
                if (!string.IsNullOrEmpty(accountInfo.AccountNumber))
                {
                    // The ?? true means a null lookup handler counts as success.
                    return _paytronixLoyaltyLookupCustomerHandler?.LookupCustomerWithAccountInfo(order, accountInfo,
                               currentEmployeeId,
                               currentTerminalId, showMessage, wallets) ??
                           true;
                }
                //No Account Information, ask user to swipe card
                return _paytronixLoyaltyLookupCustomerHandler?.LookupCustomerWithNoAccountInfo(order, currentEmployeeId,
                           currentTerminalId, wallets) ??
                       true;
            }
            catch (Exception e)
            {
                // throw; keeps the original stack trace after logging.
                _logger?.LogError(order?.Id.ToString(), string.Empty,
                    $"Failed to LookUpCustomer in PaytronixExternalLoyaltyTransactionCustomer.LookupCustomer\nException Message: {e?.Message}");
                throw;
            }
        }


        /// <summary>
        /// Resolves the token to a printed card number, assigns that account and may redeem
        /// rewards; returns Failure only when no card number comes back, and Success otherwise.
        /// </summary>
        public LookupCustomerResponse LookupCustomerWithLoyaltyToken(Order order, string loyaltyToken,
            int currentEmployeeId, int currentTerminalId, List<wallet> wallets)
        {
            /*============================================================
             * Looks up customers with a provided loyalty token,
             * Loyalty token is gotten from stored value query.
             ============================================================*/
            try
            {
                LookupCustomerResponse lookupCustomerResponse = new LookupCustomerResponse();
                BalanceInquiryResponse balanceInquiryResponse = null;

                // The card is identified by token only, with swipeFlag false.
                var cardInfo = new CardInfo
                {
                    accountToken = loyaltyToken,
                    swipeFlag = false
                };

                // A null accounts service leaves the response null, which the next check treats as
                // a failure.
                balanceInquiryResponse = _paytronixExternalLoyaltyTransactionAccounts?.GetBalance(cardInfo,
                    currentEmployeeId,
                    currentTerminalId, order.Id, false);

                // Without a printed card number the lookup cannot continue, so Failure is returned
                // with LoyaltyAccountId left null.
                string printedCardNumber = balanceInquiryResponse?.printedCardNumber;
                if (printedCardNumber == null)
                {
                    _logger?.LogError(order?.Id.ToString(), string.Empty,
                        $"Failed to retrieve account information.\n" +
                        $"BalanceInquiryResponse Null?: {balanceInquiryResponse}");
                    lookupCustomerResponse.Result = LookupCustomerEnum.Failure;
                    return lookupCustomerResponse;
                }

                //Update cardInfo with new card number
                cardInfo.printedCardNumber = printedCardNumber;

                // Repeats the balance call with the card number now set and the final flag true;
                // its return value is discarded, and the first response is the one shown later.
                _paytronixExternalLoyaltyTransactionAccounts?.GetBalance(cardInfo, currentEmployeeId, currentTerminalId,
                    order.Id, true);


                // The account info is built from the printed card number, so LookupCustomer can
                // take its account-number path.
                LoyaltyAccountInfo accountInfo = LoyaltyAccountInfo.FromAccountNumber(printedCardNumber);

                lookupCustomerResponse.LoyaltyAccountId = printedCardNumber;

                // showMessage stays at its default of true here.
                var assigned = LookupCustomer(order, accountInfo, currentEmployeeId, currentTerminalId, wallets);
                
                // Rewards are redeemed only if the customer was assigned and the balance window
                // returns true; a null accounts service makes the comparison false.
                if (assigned && _paytronixExternalLoyaltyTransactionAccounts?.ShowBalanceInquiryWindow(balanceInquiryResponse, order, wallets) == true)
                {
                     _paytronixExternalLoyaltyTransactionRedeem?.RedeemRewards(order, printedCardNumber, currentEmployeeId,
                        currentTerminalId, wallets, false);
                }

                // Success is set whether or not the customer was assigned or rewards redeemed.
                lookupCustomerResponse.Result = LookupCustomerEnum.Success;

                return lookupCustomerResponse;
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so callers see the original exception.
                _logger?.LogError(order?.Id.ToString(), string.Empty,
                    $"Failed logic in PaytronixExternalLoyaltyTransactionCustomer.LookupCustomerWithLoyaltyToken\nException Message: {ex.Message}");
                throw;
            }
        }


        /// <summary>
        /// Writes an information line built from a fixed prefix and the given text, with an empty
        /// string in place of a null order id.
        /// </summary>
        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            var message = $"PaytronixExternalLoyaltyTransactionRedeem{methodName}";
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation,
                $"Beginning logic for method: {message}");
        }
    }
}
