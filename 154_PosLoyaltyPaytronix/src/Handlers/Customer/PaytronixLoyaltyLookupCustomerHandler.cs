/*
 * Looks up a loyalty customer for an order, attaches the account to it and applies account perks.
 * LookupCustomerWithAccountInfo queries Paytronix by card number, while
 * LookupCustomerWithNoAccountInfo lets the user pick an account in AccountLookupWindow. Both then
 * assign the customer through the assign handler, store a customer title in the order's additional
 * data and call CheckAndApplyRewardsAndGiftTender. That method reads the guest account's perks
 * and, depending on which configured perk codes appear, redeems all rewards, applies stored value
 * as a tender, or both. Communication failures are shown in a message box rather than thrown.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Syrator.Credit;
using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Pos.Loyalty.Core;
using Pos.Loyalty.Paytronix.Constants;
using Pos.Loyalty.Paytronix.Handlers.Accounts;
using Pos.Loyalty.Paytronix.Handlers.GiftCard;
using Pos.Loyalty.Paytronix.Handlers.Redeem;
using Pos.Loyalty.Paytronix.Handlers.Response;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Loyalty.Paytronix.Messages;
using Pos.Loyalty.Paytronix.Properties;
using Pos.Ordering;
using Pos.State;
using Pos.Windows;
using Pos.Windows.Common;
using Pos.Windows.Exceptions;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Customer
{
    public class PaytronixLoyaltyLookupCustomerHandler : IPaytronixLoyaltyLookupCustomerHandler
    {
        #region Member Variables

        /// <summary>
        /// Prefixed to communication error messages shown to the user.
        /// </summary>
        private const string ErrorPrefix = "Paytronix is currently unavailable:\n";
        private IPaytronixLogger _logger;
        private IPaytronixLoyaltyCaller _paytronixLoyaltyCaller;
        private IPaytronixLoyaltyWindowController _paytronixLoyaltyWindowController;
        private IClientInterface _clientInterface;
        private ILoyaltyPaytronix _paytronixProcessor;
        private IPaytronixConnectionProperties _connectionProperties;
        private readonly PaytronixSettings _paytronixSettings;
        private IPaytronixExternalLoyaltyTransactionRedeem _paytronixExternalLoyaltyTransactionRedeem;
        private readonly IPaytronixExternalLoyaltyGuestAccounts _paytronixExternalLoyaltyGuestAccounts;
        private readonly IPaytronixExternalLoyaltyGiftCard _paytronixExternalLoyaltyGiftCard;
        private IAssignCustomerHandler _assignCustomerHandler;

        #endregion

        #region Constructors and Destructor

        /// <summary>
        /// Main constructor: every collaborator is injected, including the handler that attaches
        /// the customer to the order.
        /// </summary>
        public PaytronixLoyaltyLookupCustomerHandler(
            IPaytronixLogger logger, IPaytronixLoyaltyCaller paytronixLoyaltyCaller, IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController,
            IClientInterface clientInterface, ILoyaltyPaytronix paytronixProcessor, IPaytronixConnectionProperties connectionProperties, PaytronixSettings paytronixSettings,
            IPaytronixExternalLoyaltyTransactionRedeem paytronixExternalLoyaltyTransactionRedeem, IPaytronixExternalLoyaltyGuestAccounts paytronixExternalLoyaltyGuestAccounts,
            IPaytronixExternalLoyaltyGiftCard paytronixExternalLoyaltyGiftCard, IAssignCustomerHandler assignCustomerHandler)
        {
            _logger = logger;
            _paytronixLoyaltyCaller = paytronixLoyaltyCaller;
            _paytronixLoyaltyWindowController = paytronixLoyaltyWindowController;
            _clientInterface = clientInterface;
            _paytronixProcessor = paytronixProcessor;
            _connectionProperties = connectionProperties;
            _paytronixSettings = paytronixSettings;
            _paytronixExternalLoyaltyTransactionRedeem = paytronixExternalLoyaltyTransactionRedeem;
            _paytronixExternalLoyaltyGuestAccounts = paytronixExternalLoyaltyGuestAccounts;
            _paytronixExternalLoyaltyGiftCard = paytronixExternalLoyaltyGiftCard;
            _assignCustomerHandler = assignCustomerHandler;
        }

        /// <summary>
        /// Overload that builds a default AssignCustomerHandler from the same client interface.
        /// </summary>
        public PaytronixLoyaltyLookupCustomerHandler(
            IPaytronixLogger logger, IPaytronixLoyaltyCaller paytronixLoyaltyCaller, IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController,
            IClientInterface clientInterface, ILoyaltyPaytronix paytronixProcessor, IPaytronixConnectionProperties connectionProperties, PaytronixSettings paytronixSettings,
            IPaytronixExternalLoyaltyTransactionRedeem paytronixExternalLoyaltyTransactionRedeem, IPaytronixExternalLoyaltyGuestAccounts paytronixExternalLoyaltyGuestAccounts,
            IPaytronixExternalLoyaltyGiftCard paytronixExternalLoyaltyGiftCard) : this(logger, paytronixLoyaltyCaller, paytronixLoyaltyWindowController, clientInterface, paytronixProcessor,
            connectionProperties, paytronixSettings, paytronixExternalLoyaltyTransactionRedeem, paytronixExternalLoyaltyGuestAccounts, paytronixExternalLoyaltyGiftCard,
            new AssignCustomerHandler(clientInterface))
        { }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns false when the account query fails, finds no rows, or a later step throws;
        /// otherwise it returns the result of CheckAndApplyRewardsAndGiftTender. Order and
        /// accountInfo are dereferenced without checks, so both must be non-null. showMessage
        /// controls only the two pop-ups before the customer is assigned; errors after that are
        /// always shown.
        /// </summary>
        public bool LookupCustomerWithAccountInfo(Order order, LoyaltyAccountInfo accountInfo, int currentEmployeeId, int currentTerminalId, bool showMessage, List<wallet> wallets)
        {
            var cardNumber = accountInfo.AccountNumber;
            var accountQueryRequest = new AccountQueryRequest();
            // The query matches the "cardnum" field against the account number.
            var accountQuery = new accountQuery { name = "cardnum", value = cardNumber };
            accountQueryRequest.accountQueries.Add(accountQuery);

            // The header carries program id "PX" and the order id as returned by
            // OrderIdHelper.GetNoLocation.
            var orderIdNoLocation = OrderIdHelper.GetNoLocation(order.Id);
            accountQueryRequest.headerInfo = _paytronixLoyaltyCaller?.GetHeaderInfo("PX", currentEmployeeId, currentTerminalId, orderIdNoLocation.ToString());
            AccountQueryResponse accountQueryResponse = null;

            try
            {
                // The lambda stores the reply in the captured local, so the wait action's return
                // value is not needed. Only communication exceptions are caught here; any other
                // exception propagates to the caller.
                _paytronixLoyaltyWindowController?.PerformWaitAction(() =>
                {
                    accountQueryResponse = _paytronixLoyaltyCaller?.ProcessAccountQueryResponse(accountQueryRequest);
                    return accountQueryResponse;
                });
            }
            catch (CardProcessorCommunicationException cardProcessorCommunicationException)
            {
                if (showMessage)
                {
                    PosClientMessageBox.Show(ErrorPrefix + cardProcessorCommunicationException.Message);
                }
                return false;
            }

            // A missing response or zero rows means no account matched, and nothing is assigned to
            // the order.
            if (accountQueryResponse == null || accountQueryResponse?.rows.Count < 1)
            {
                if (showMessage)
                {
                    PosClientMessageBox.Show(Pos.Loyalty.Paytronix.Properties.Resources.AccountNotFound);
                }
                return false;
            }

            try
            {
                // The customer is assigned with the full number and its CardHelper mask before any
                // perk handling.
                _assignCustomerHandler?.AssignCustomer(order.Id, cardNumber, CardHelper.MaskGiftCardNumber(cardNumber));

                // The title is chosen in this order: phone number, then email address, then order
                // name. For example, an empty phone and a non-empty email give the email. When all
                // three are empty, no title is stored.
                var customerTitle = !string.IsNullOrEmpty(accountInfo.PhoneNumber) ? accountInfo.PhoneNumber : accountInfo.EmailAddress;
                if (string.IsNullOrEmpty(customerTitle))
                {
                    customerTitle = order.Name;
                }

                if (!string.IsNullOrEmpty(customerTitle))
                {
                    SetOrderCustomerTitle(order, customerTitle);
                }

                return CheckAndApplyRewardsAndGiftTender(cardNumber, order, wallets, currentEmployeeId, currentTerminalId);
            }
            catch (ClientException paytronixClientException)
            {
                // ClientException and any other exception from assignment or perk handling are
                // shown to the user and reported as a failed lookup.
                PosClientMessageBox.Show(paytronixClientException.Message);
                return false;
            }
            catch (System.Exception ex)
            {
                PosClientMessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns false when the dialog returns false or a ClientException is caught. A null
        /// dialog result also proceeds, and with no SelectedAccount the method returns true having
        /// assigned nothing. Otherwise it returns the result of CheckAndApplyRewardsAndGiftTender,
        /// and other exceptions propagate.
        /// </summary>
        public bool LookupCustomerWithNoAccountInfo(Order order, int currentEmployeeId, int currentTerminalId, List<wallet> wallets)
        {
            var paytronixAccountLookup = new AccountLookupWindow(_connectionProperties, _paytronixSettings, _paytronixProcessor);
            var result = paytronixAccountLookup.ShowDialog();
            if (result == false)
            {
                return false;
            }

            var selectedAccount = paytronixAccountLookup.SelectedAccount;
            if (selectedAccount != null)
            {
                try
                {
                    _assignCustomerHandler?.AssignCustomer(order.Id, selectedAccount.PrintedCardNumber, selectedAccount.MaskedCardNumber);
                    // The title is first and last name joined by a space and trimmed, so "Sam" and
                    // "" give "Sam". When both names are empty, SetOrderCustomerTitle skips the
                    // title.
                    SetOrderCustomerTitle(order, $"{selectedAccount.FirstName} {selectedAccount.LastName}".Trim());
                    return CheckAndApplyRewardsAndGiftTender(selectedAccount.PrintedCardNumber, order, wallets, currentEmployeeId, currentTerminalId);
                }
                catch (ClientException paytronixClientException)
                {
                    PosClientMessageBox.Show(paytronixClientException.Message);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Protected and Private Methods

        /// <summary>
        /// Writes the title to the order's additional data under
        /// PaytronixConstants.CustomerTitleKey, ignoring a null order or an empty title. Being
        /// virtual, it can be overridden by a subclass.
        /// </summary>
        protected virtual void SetOrderCustomerTitle(Order order, string customerTitle)
        {
            if (order == null || string.IsNullOrEmpty(customerTitle))
            {
                return;
            }

            _clientInterface.SetOrderAdditionalData(order.Id, PaytronixConstants.CustomerTitleKey, customerTitle);
        }

        /// <summary>
        /// Returns false if any perk code equals ApplyAllRewardsPerk, and true otherwise. When both
        /// configured perks are present, rewards are redeemed before stored value is applied. If
        /// the account information could not be read, perks is null, nothing is applied and the
        /// method returns true.
        /// </summary>
        private bool CheckAndApplyRewardsAndGiftTender(string accountNumber, Order order, List<wallet> wallets, int currentEmployeeId, int currentTerminalId)
        {
            var accountInformation = GetAccountInformation(accountNumber, order);
            var perks = accountInformation?.fields?.perks;
            var applyRewards = true;

            if (perks != null && perks.Any(p => p.code == _paytronixSettings.ApplyAllRewardsPerk))
            {
                applyRewards = false;
                ProcessAllRewards(order, accountNumber, wallets, currentEmployeeId, currentTerminalId);
            }

            if (perks != null && perks.Any(p => p.code == _paytronixSettings.ApplyStoredValuePerk))
            {
                ProcessApplyStoredValue(order, accountNumber, accountInformation?.storedValueBalance);
            }

            return applyRewards;
        }

        /// <summary>
        /// Redeems every reward through the redeem handler with applyAllRewards set. The three
        /// failure values of RedeemRewardsEnum map to false, while Success or a null redeem handler
        /// map to true.
        /// </summary>
        private bool ProcessAllRewards(Order order, string accountNumber, List<wallet> wallets, int currentEmployeeId, int currentTerminalId)
        {
            LogMethod(order?.Id.ToString(), nameof(ProcessAllRewards));
            var redeemRewardsResponse = _paytronixExternalLoyaltyTransactionRedeem?.RedeemRewards(order, accountNumber, currentEmployeeId, currentTerminalId, wallets, true);
            if (redeemRewardsResponse != null)
            {
                switch (redeemRewardsResponse)
                {
                    case RedeemRewardsEnum.CardProcessorCommunicationException:
                    case RedeemRewardsEnum.ClientException:
                    case RedeemRewardsEnum.Failure:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Tries to tender the order's full current balance from the account's stored value. The
        /// order must be non-null, because order.Balance is read directly.
        /// </summary>
        private void ProcessApplyStoredValue(Order order, string accountNumber, Syrator.Gift.Paytronix.Messages.Guest.BalanceInformation storedValueBalanceInformation)
        {
            LogMethod(order?.Id.ToString(), orderIdNoLocation: "ProcessApplyStoredValue");
            _paytronixExternalLoyaltyGiftCard?.TryApplyGiftCard(order, order.Balance, accountNumber, storedValueBalanceInformation);
        }

        /// <summary>
        /// Returns null after showing a message when Paytronix cannot be reached. Any other
        /// exception is logged and rethrown. LookupCustomerWithAccountInfo catches all such
        /// exceptions, while LookupCustomerWithNoAccountInfo catches only ClientException.
        /// </summary>
        private Syrator.Gift.Paytronix.Messages.Guest.AccountInformationResponse GetAccountInformation(string printedCardNumber, Order order)
        {
            LogMethod(order?.Id.ToString(), "GetAccountInformation", "");
            Syrator.Gift.Paytronix.Messages.Guest.AccountInformationResponse accountInformationResponse = null;

            try
            {
                accountInformationResponse = _paytronixExternalLoyaltyGuestAccounts?.GetAccountInformation(printedCardNumber, order?.Id.ToString());
                return accountInformationResponse;
            }
            catch (CardProcessorCommunicationException cardProcessorCommunicationException)
            {
                PosClientMessageBox.Show(ErrorPrefix + cardProcessorCommunicationException.Message);
                // The assignment in the try block never completed, so this returns null.
                return accountInformationResponse;
            }
            catch (System.Exception ex)
            {
                _logger?.LogError(order?.Id.ToString(), string.Empty, "Failed to GetAccountInformation in PaytronixExternalLoyaltyTransactionCustomer.GetAccountInformation\nException Message: " + ex.Message);
                throw;
            }
        }

        private void LogMethod(string orderId, string methodName = "", string orderIdNoLocation = "")
        {
            var methodDescription = nameof(PaytronixExternalLoyaltyTransactionRedeem) + methodName;
            // A null order id is logged as an empty string.
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation, "Beginning logic for method: " + methodDescription);
        }

        #endregion
    }
}
