/*
 * Pays part or all of an order's balance from a stored-value card through the gift card service.
 * TryApplyGiftCard checks its inputs and setup in a fixed order and returns the first matching
 * TryApplyGiftCardResponse, so only one reason is ever reported. It then tenders the smaller of
 * the order balance and the card balance against the client's gift card tender type. Exceptions
 * from the checks and the tender are logged and turned into Failure instead of being thrown. The
 * till number lookup is virtual so a subclass can replace it.
 */
using System;
using System.Linq;
using Syrator.Gift.Paytronix.Messages.Guest;
using Payment.Common;
using Pos.Loyalty.Paytronix.Logger;
using Pos.Ordering;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;

namespace Pos.Loyalty.Paytronix.Handlers.GiftCard
{
    public class PaytronixExternalLoyaltyGiftCard : IPaytronixExternalLoyaltyGiftCard
    {
        private IPaytronixLogger _logger;
        private IClientInterface _clientInterface;
        private IGiftCardService _paytronixGiftCardService;
        private IPrinterHelper _printerHelper;

        public PaytronixExternalLoyaltyGiftCard(
            IPaytronixLogger logger,
            IClientInterface clientInterface,
            IGiftCardService giftCardService,
            IPrinterHelper printerHelper)
        {
            _logger = logger;
            _clientInterface = clientInterface;
            _paytronixGiftCardService = giftCardService;
            _printerHelper = printerHelper;
        }

        /// <summary>
        /// <param name="order"></param>
        /// <param name="orderBalance"></param>
        /// <param name="storedValueBalanceInformation"></param>
        /// <returns>True if balance was tendered</returns>
        /// </summary>
        public TryApplyGiftCardResponse TryApplyGiftCard(Order order, decimal orderBalance, string accountNumber,
            BalanceInformation storedValueBalanceInformation)
        {
            LogMethod(order?.Id.ToString(), string.Empty, nameof(TryApplyGiftCard));
            try
            {
                // The null order check comes before any use of order; the earlier log call
                // tolerates null.
                if (order == null)
                {
                    return TryApplyGiftCardResponse.OrderIsNull;
                }

                if (storedValueBalanceInformation.balance == 0)
                {
                    //print out debug not info
                    _logger?.LogDebug(order?.Id.ToString(), string.Empty,
                        $"Could not apply Gift Card so no Gift Card tender will be applied in TryApplyGiftCard\n" +
                        $"Balance on StoredValueBalanceInformation: {storedValueBalanceInformation.balance}");
                    return TryApplyGiftCardResponse.StoredValueBalanceIsZero;
                }

                // A zero order balance is checked only after the card balance, so a card at zero
                // reports StoredValueBalanceIsZero even when nothing is owed.
                if (orderBalance == 0)
                {
                    return TryApplyGiftCardResponse.ZeroOrderBalance;
                }

                // The || chain stops at a null service, so the property reads never run on null.
                if (_paytronixGiftCardService == null || !_paytronixGiftCardService.IsProcessorConfigured ||
                    !_paytronixGiftCardService.IsProcessorInitialized)
                {
                    _logger?.LogError(order?.Id.ToString(), string.Empty, $"GiftCard Service not ready to use in TryApplyGiftCard:\n" +
                                                                          $"GiftCardService Null?: {_paytronixGiftCardService == null}\n" +
                                                                          $"IsProcessorConfigured: {_paytronixGiftCardService?.IsProcessorConfigured}\n" +
                                                                          $"IsProcessorInitialized: {_paytronixGiftCardService?.IsProcessorInitialized}"
                    );
                    return TryApplyGiftCardResponse.ProcessorNotAvailable;
                }

                // Only the account number is filled in; the other three gift card fields are
                // empty.
                var giftCard = new State.Ordering.GiftCard(accountNumber, string.Empty, string.Empty, string.Empty);
                // tender is null only when the client interface is null; if no gift card tender
                // exists, FirstOrDefault gives a default element whose Value is null.
                var tender = _clientInterface?.Tenders.FirstOrDefault(t => t.Value?.Type == TenderType.GiftCard);
                // Zero means no till number, including when the client interface is not a
                // ClientInterface.
                var tillNumber = GetCurrentEmployeeTillNumber();
                
                // Any of the three conditions stops the tender with InvalidSettings.
                if ((tender.HasValue ? tender.Value.Value : null) == null || tillNumber == 0 || _clientInterface == null)
                {
                    _logger?.LogError(order?.Id.ToString(), string.Empty, $"Failed to apply Gift Card to Order when attempting to apply stored value in TryApplyGiftCard\n" +
                                                                          $"Is Gift Card Null?: {!tender.HasValue}\n" +
                                                                          $"Is Till 0?: {tillNumber == 0}\n" +
                                                                          $"Is ClientInterface Null?: {_clientInterface == null}"
                    );
                    return TryApplyGiftCardResponse.InvalidSettings;
                }
                
                var giftCardTender = tender.Value;
                // Takes the smaller of the two balances. For example, order 25 with card 10 gives
                // 25 - 10 = 15 > 0, so 10 is tendered; order 8 with card 10 gives -2, so 8 is
                // tendered; equal balances tender the order balance.
                var amount = (orderBalance - storedValueBalanceInformation.balance) <= decimal.Zero
                    ? orderBalance
                    : storedValueBalanceInformation.balance;

                // The till number is read again for this call; a false return becomes
                // FailedToTender.
                var success = _paytronixGiftCardService.Tender(order, giftCardTender.Value, giftCard, amount, decimal.Zero, GetCurrentEmployeeTillNumber(), _printerHelper, null);
                if (!success)
                {
                    _logger?.LogError(order?.Id.ToString(), string.Empty, $"Failed to apply Gift Card tender in TryApplyGiftCard");
                    return TryApplyGiftCardResponse.FailedToTender;
                }

                return TryApplyGiftCardResponse.Success;
            }
            catch (Exception ex)
            {
                // Unlike the customer lookup methods, exceptions from the try block end as Failure
                // rather than reaching the caller.
                _logger?.LogError(order?.Id.ToString(), string.Empty, $"Could not complete logic in PaytronixExternalLoyaltyGiftCard.TryApplyGiftCard\n", ex);
                return TryApplyGiftCardResponse.Failure;
            }
        }
        
        /// <summary>
        /// Logs an information line naming this class and methodName, with an empty string in place
        /// of a null order id.
        /// </summary>
        private void LogMethod(string orderId, string methodName, string orderIdNoLocation = "")
        {
            var message = $"PaytronixExternalLoyaltyGiftCard.{methodName}";
            _logger?.LogInformation(orderId ?? string.Empty, orderIdNoLocation,
                $"Beginning logic for method: {message}");
        }
        
        /// <summary>
        /// Layer of abstraction for testing purposes
        /// </summary>
        /// <returns></returns>
        protected virtual int GetCurrentEmployeeTillNumber() =>
            (_clientInterface as ClientInterface)?.GetCurrentEmployeeTillNumber() ?? 0;
    }
}
