/*
 * Fetches guest account information for a printed card number. GetAccountInformation builds a
 * request with the configured merchant id and runs ProcessGetAccountInformation inside the window
 * controller's wait action. It then checks the reply with ResultHandler.CheckGuestResult before
 * returning it. ProcessGetAccountInformation hands the request and the connection properties to
 * the Paytronix processor's generic ProcessGet. Failures are logged against the order id and
 * rethrown, so the caller decides how to react.
 */
#region Using Directives

using Syrator.Gift.Paytronix;
using Syrator.Gift.Paytronix.Messages.Guest;
using Pos.Loyalty.Paytronix.Handlers.Response;
using Pos.Loyalty.Paytronix.Logger;
using System;

#endregion

namespace Pos.Loyalty.Paytronix.Handlers.Accounts
{
    public class PaytronixExternalLoyaltyGuestAccounts : IPaytronixExternalLoyaltyGuestAccounts
    {
        #region Member Variables

        private readonly IPaytronixLogger _logger;

        private readonly ILoyaltyPaytronix _paytronixProcessor;

        private readonly IPaytronixConnectionProperties _connectionProperties;

        private readonly IPaytronixLoyaltyWindowController _paytronixLoyaltyWindowController;

        #endregion

        #region Constructor

        public PaytronixExternalLoyaltyGuestAccounts(
            IPaytronixConnectionProperties connectionProperties, IPaytronixLogger logger, ILoyaltyPaytronix paytronixProcessor, IPaytronixLoyaltyWindowController paytronixLoyaltyWindowController)
        {
            _connectionProperties = connectionProperties;
            _logger = logger;
            _paytronixProcessor = paytronixProcessor;
            _paytronixLoyaltyWindowController = paytronixLoyaltyWindowController;
        }

        #endregion

        #region Public Methods

        public AccountInformationResponse GetAccountInformation(string printedCardNumber, string orderIdString)
        {
            LogMethod(orderIdString, nameof(PaytronixExternalLoyaltyGuestAccounts) + "." + nameof(GetAccountInformation));
            try
            {
                var accountInformationRequest = new AccountInformationRequest { merchantId = _connectionProperties.MerchantId, printedCardNumber = printedCardNumber };
                var accountInformationResponse = new AccountInformationResponse();

                // The processor call runs inside the controller's wait action, and the wait
                // action's return value becomes the response checked below.
                accountInformationResponse = _paytronixLoyaltyWindowController?.PerformWaitAction(() => ProcessGetAccountInformation(accountInformationRequest));

                // An exception thrown by this check lands in the catch below, just like a failed
                // call.
                ResultHandler.CheckGuestResult(accountInformationResponse);
                return accountInformationResponse;
            }
            catch(Exception ex)
            {
                // Any exception, including one from the result check, is logged with the order id
                // string and then rethrown unchanged.
                _logger?.LogError(orderIdString, string.Empty, "Failed to get account information in method: GetAccountInformation\nError: " + ex?.Message);
                throw;
            }
        }

        #endregion

        private AccountInformationResponse ProcessGetAccountInformation(AccountInformationRequest accountInformationRequest)
        {
            // The request goes to the processor's ProcessGet, typed on both request and response,
            // together with the connection properties and the fixed names "accountInformation" and
            // "guest".
            return _paytronixProcessor.ProcessGet<AccountInformationRequest, AccountInformationResponse>(accountInformationRequest, _connectionProperties, "accountInformation", "guest");
        }

        #region Private Methods

        private void LogMethod(string orderId, string methodName = "", string orderIdNoLocation = "")
        {
            var methodDescription = nameof(PaytronixExternalLoyaltyGuestAccounts) + "." + methodName;
            // A null order id is logged as an empty string.
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation, "Beginning logic for method: " + methodDescription);
        }
        #endregion
    }
}
