/*
 * Applies a gift card as a tender on an order through a gift card service and reports the outcome
 * as a response code. IsGiftProcessorConfigured is a readiness check: the service must be present,
 * configured and initialized, and the integration settings must name Givex as the gift provider.
 * ApplyGiftCard needs a non-null order, a nonzero till and a non-deleted gift card tender before
 * it hands the work to the service. GetGiftCardFailureMessage turns some of those codes into
 * resource text for display.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Pos.ExternalPayments.Fenletec2.Properties;
using Pos.Extensions;
using Pos.State;
using Pos.State.Ordering;
using Pos.Settings;
using Pos.Windows;
using Payment.Common;
using Syrator.Integration.Settings;
using Pos.Ordering;

namespace Pos.ExternalPayments.Fenletec2.GiftCard
{
    using Resources = Pos.ExternalPayments.Fenletec2.Properties.Resources;

    public class Fenletec2ExternalGiftCardProvider : IFenletec2ExternalGiftCardProvider
    {
        private readonly IClientInterface _clientInterface;
        private readonly IGiftCardService _fenletec2GiftCardService;
        private readonly IPrinterHelper _printerHelper;
        private readonly ILogger<Fenletec2ExternalPaymentProvider> _logger;
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;

        public Fenletec2ExternalGiftCardProvider(IClientInterface clientInterface, IGiftCardService giftCardService, IPrinterHelper printerHelper, ILogger<Fenletec2ExternalPaymentProvider> logger, IIntegrationSettingsFactory integrationSettingsFactory)
        {
            _clientInterface = clientInterface;
            _fenletec2GiftCardService = giftCardService;
            _printerHelper = printerHelper;
            _logger = logger;
            _integrationSettingsFactory = integrationSettingsFactory;
        }

        /// <summary>
        /// Returns true only when the service exists, reports itself configured and initialized,
        /// and the gift provider name equals Givex ignoring case; each false path is logged with
        /// the order id.
        /// </summary>
        public bool IsGiftProcessorConfigured(long orderId)
        {
            if (_fenletec2GiftCardService == null || _fenletec2GiftCardService.IsProcessorConfigured == false || _fenletec2GiftCardService.IsProcessorInitialized == false)
            {
                _logger?.LogInformation(orderId.ToString(), string.Empty, "GiftCard Service not ready to use in IsGiftProcessorConfigured:\n" +
                   $"GiftCardService Null?: {_fenletec2GiftCardService == null}\n" +
                   $"IsProcessorConfigured: {_fenletec2GiftCardService?.IsProcessorConfigured}\n" +
                   $"IsProcessorInitialized: {_fenletec2GiftCardService?.IsProcessorInitialized}");
                return false;
            }
            var giftProcessorName = _integrationSettingsFactory.GetGiftProviderName(_clientInterface.Settings);
            // A null provider name makes the comparison yield null rather than true, so it falls
            // through to the logged false return.
            if (giftProcessorName?.Equals("Givex", StringComparison.InvariantCultureIgnoreCase) == true)
                return true;
            _logger?.LogInformation(orderId.ToString(), string.Empty, $"Gift Processor {giftProcessorName} is configured instead of Givex which can not process fenletec gift cards in IsGiftProcessorConfigured:\n");

            return false;
        }


        /// <summary>
        /// Returns a response code instead of throwing: any exception raised in the body is logged
        /// and mapped to Failure.
        /// </summary>
        public Fenletec2GiftCardResponse ApplyGiftCard(Order order, Pos.State.Ordering.GiftCard giftCard, decimal paymentAmount, decimal tipAmount)
        {
            _logger?.LogInformation((order?.Id).ToString(), "Beginning logic for method: Fenletec2ExternalGiftCardProvider.ApplyGiftCard");
            try
            {
                if (order == null)
                    return Fenletec2GiftCardResponse.OrderIsNull;
                // A till number of 0 means no cash drawer is assigned, so nothing is tendered and
                // TillNotAssinged is returned.
                var employeeTillId = _clientInterface.GetCurrentEmployeeTillNumber();
                if (employeeTillId.Equals(0))
                {
                    _logger?.LogWarning(order?.Id.ToString(), string.Empty, "Failed to apply Gift Card to Order when attempting to apply stored value in ApplyGiftCard\n" +
                        $"as till is {employeeTillId}\n");
                    return Fenletec2GiftCardResponse.TillNotAssinged;
                }
                //Check if gift card exists inside BOH, if not add a new one
                var fenletecGiftCard = _clientInterface?.Tenders.FirstOrDefault(t => t.Value?.Type == TenderType.GiftCard && t.Value?.IsDeleted != true);
                // Only the first non-deleted GiftCard tender is used; if none is found, the call
                // ends in InvalidSettings.
                if (fenletecGiftCard?.Value != null)
                {
                    // The service does the actual tender with the found tender's value, the till
                    // and the printer helper; a false return becomes FailedToTender.
                    if (!_fenletec2GiftCardService.Tender(order, fenletecGiftCard.Value.Value, giftCard, paymentAmount, tipAmount, employeeTillId, _printerHelper, null))
                    {
                        _logger?.LogInformation(order?.Id.ToString(), string.Empty, "Failed to apply Gift Card tender in ApplyGiftCard");
                        return Fenletec2GiftCardResponse.FailedToTender;
                    }
                    return Fenletec2GiftCardResponse.Success;
                }
                _logger?.LogWarning(order?.Id.ToString(), string.Empty, "Failed to apply Gift Card to Order when attempting to apply stored value in ApplyGiftCard\n" +
                        $"Is Gift Card Null?: {fenletecGiftCard == null}\n" +
                        $"Is Till 0?: {employeeTillId == 0}\n" +
                        $"Is ClientInterface Null?: {_clientInterface == null}");
                return Fenletec2GiftCardResponse.InvalidSettings;
            }
            catch (Exception e)
            {
                _logger.LogError(e, order?.Id + "Could not complete logic in Fenletec2ExternalGiftCardProvider.ApplyGiftCard\n");
                return Fenletec2GiftCardResponse.Failure;
            }

        }

        /// <summary>
        /// Only TillNotAssinged and InvalidSettings map to resource text; every other code,
        /// including Failure and FailedToTender, yields an empty string.
        /// </summary>
        public string GetGiftCardFailureMessage(Fenletec2GiftCardResponse response)
        {
            var message = string.Empty;
            switch (response)
            {
                case Fenletec2GiftCardResponse.TillNotAssinged:
                    message = Resources.YouAreNotAssignedToCashDrawer;
                    break;
                case Fenletec2GiftCardResponse.InvalidSettings:
                    message = Resources.TenderNotConfigured;
                    break;
            }
            return message;
        }
    }
}
