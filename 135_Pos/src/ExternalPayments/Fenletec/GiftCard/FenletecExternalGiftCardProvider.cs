/*
 * Checks whether the gift card service can take a Fenletec gift card, and applies one as a payment
 * on an order. IsGiftProcessorConfigured requires the service to exist, be configured and be
 * initialized, and the location's gift provider to be Givex. ApplyGiftCard rejects a null order,
 * resolves a till, and picks the first non-deleted gift card tender from the location settings. It
 * then enforces that tender's tip rule and hands the payment to the gift card service. Its result
 * codes feed GetGiftCardFailureMessage, which turns three of them into staff-facing text.
 */
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.ExternalPayments.Fenletec.GiftCard;
using Pos.State;
using Pos.State.Ordering;
using Pos.Windows;
using Pos.Windows.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.ExternalPayments.Fenletec.GiftCard
{
    /// <summary>
    /// Applies a Fenletec gift card payment to an order through the gift card service, after checking
    /// the till and tender, and maps failures to staff messages.
    /// </summary>
    public class FenletecExternalGiftCardProvider : IFenletecExternalGiftCardProvider
    {
        private readonly IClientInterface _clientInterface;
        private readonly IGiftCardService _fenletecGiftCardService;
        private readonly IPrinterHelper _printerHelper;
        private readonly ILogger<FenletecExternalPaymentProvider> _logger;
        /// <summary>
        /// Resolves the gift provider name from the client settings, which decides whether Givex is
        /// the active provider.
        /// </summary>
        private readonly Syrator.Integration.Settings.IIntegrationSettingsFactory _integrationSettingsFactory;
        public FenletecExternalGiftCardProvider(IClientInterface clientInterface,
                                              IGiftCardService giftCardService,
                                              IPrinterHelper printerHelper,
                                              ILogger<FenletecExternalPaymentProvider> logger,
                                              Syrator.Integration.Settings.IIntegrationSettingsFactory integrationSettingsFactory)
        {
            _clientInterface = clientInterface;
            _fenletecGiftCardService = giftCardService;
            _printerHelper = printerHelper;
            _logger = logger;
            _integrationSettingsFactory = integrationSettingsFactory;
        }
        /// <summary>
        /// Returns true only when all three service checks pass and the provider name matches Givex
        /// ignoring case, so "GIVEX" also qualifies; a null name fails the == true comparison and
        /// returns false.
        /// </summary>
        public bool IsGiftProcessorConfigured(long orderId)
        {
            if (_fenletecGiftCardService != null && _fenletecGiftCardService.IsProcessorConfigured && _fenletecGiftCardService.IsProcessorInitialized)
            {
                var currentGiftProcessorProvider = _integrationSettingsFactory.GetGiftProviderName(_clientInterface.Settings);

                // Only a Givex processor can process orders with fenletec gift card payment
                if (currentGiftProcessorProvider?.Equals("Givex", StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    return true;
                }

                // Reached when the service is ready but another provider, or none, is configured;
                // the provider name is logged as it stands.
                _logger?.LogInformation(orderId.ToString(), string.Empty,
                                          $"Gift Processor {currentGiftProcessorProvider} is configured instead of Givex which can not process fenletec gift cards in IsGiftProcessorConfigured:\n");
                return false;
            }

            // The null-conditional reads keep this log line from throwing when the service itself
            // is null.
            _logger?.LogInformation(orderId.ToString(), string.Empty,
                                            "GiftCard Service not ready to use in IsGiftProcessorConfigured:\n" +
                                            string.Format("GiftCardService Null?: {0}\n", _fenletecGiftCardService == null) +
                                            string.Format("IsProcessorConfigured: {0}\n", _fenletecGiftCardService?.IsProcessorConfigured) +
                                            string.Format("IsProcessorInitialized: {0}", _fenletecGiftCardService?.IsProcessorInitialized));
            return false;
        }

        public FenletecGiftCardResponse ApplyGiftCard(Order order, Pos.State.Ordering.GiftCard giftCard, decimal paymentAmount, decimal tipAmount)
        {
            _logger?.LogInformation(order?.Id.ToString() ?? string.Empty, "Beginning logic for method: FenletecExternalGiftCardProvider.ApplyGiftCard");

            try
            {


                // Checked before any till or tender work, so a null order never reaches the
                // service.
                if (order == null)
                {
                    return FenletecGiftCardResponse.OrderIsNull;
                }

                var till = new State.Till();
                // The out argument replaces the placeholder till. A failed lookup returns
                // TillNotAssinged, which GetGiftCardFailureMessage maps to the cash drawer
                // message.
                if (!_clientInterface.TryGetTillForTender(EmployeeTillOptions.TillRequiredForDatecs, order, out till, 0, true))
                {
                    _logger?.LogWarning(order?.Id.ToString(), string.Empty,
                                            "Failed to apply Gift Card to Order when attempting to apply stored value in ApplyGiftCard\n" +
                                            $"as till is {till.Number}\n");
                    return FenletecGiftCardResponse.TillNotAssinged;
                }

                // This is an explicit cast: if the client interface does not implement
                // ILocationSettings it throws, and the catch below returns Failure.
                var clientSettings = (Pos.Settings.ILocationSettings)_clientInterface;

                // When no tender matches, FirstOrDefault yields a default pair whose Tender is
                // null, which sends control to the else branch and InvalidSettings. If several
                // gift card tenders exist, only the first match is used.
                KeyValuePair<int, Tender>? currentTender =
                   clientSettings?.Tenders.FirstOrDefault(t => t.Value?.Type == TenderType.GiftCard && t.Value?.IsDeleted == false);


                if (currentTender?.Value != null)
                {
                    var tender = currentTender.Value;
                    // Rejected before the service is called: a 2.00 tip on a tender with AllowTips
                    // false returns TipsNotEnabledForTender, while a 0 tip passes.
                    if (!tender.Value.AllowTips && tipAmount > 0)
                    {
                        return FenletecGiftCardResponse.TipsNotEnabledForTender;
                    }

                    // The service receives the resolved till number and the printer helper; a
                    // false result becomes FailedToTender.
                    if (!_fenletecGiftCardService.Tender(order, tender.Value, giftCard, paymentAmount, tipAmount, till.Number, _printerHelper, null))
                    {
                        _logger?.LogInformation(order?.Id.ToString(), string.Empty,
                                                       "Failed to apply Gift Card tender in ApplyGiftCard");
                        return FenletecGiftCardResponse.FailedToTender;
                    }
                    return FenletecGiftCardResponse.Success;
                }
                else
                {
                    _logger?.LogWarning(order?.Id.ToString(), string.Empty,
                                            "Failed to apply Gift Card to Order when attempting to apply stored value in ApplyGiftCard\n" +
                                            $"Is Gift Card Null?: {!currentTender.HasValue}\n" +
                                            $"Is Till 0?: {till.Number == 0}\n" +
                                            $"Is ClientInterface Null?: {_clientInterface == null}");
                }

                return FenletecGiftCardResponse.InvalidSettings;
            }
            catch (Exception ex)
            {
                // Any exception, including one from the cast or the service, is logged and
                // reported as the generic Failure code.
                _logger.LogError(ex, order?.Id + "Could not complete logic in FenletecExternalGiftCardProvider.ApplyGiftCard\n");
                return FenletecGiftCardResponse.Failure;
            }
        }

        /// <summary>
        /// Codes without a case here (Success, OrderIsNull, FailedToTender, ProcessorNotAvailable
        /// and Failure) return an empty string, so no message text comes back for them.
        /// </summary>
        public string GetGiftCardFailureMessage(FenletecGiftCardResponse response)
        {
            string message = string.Empty;
            switch (response)
            {
                case FenletecGiftCardResponse.TillNotAssinged:
                    message = Properties.Resources.YouAreNotAssignedToCashDrawer;
                    break;
                case FenletecGiftCardResponse.InvalidSettings:
                    message = Properties.Resources.TenderNotConfigured;
                    break;
                case FenletecGiftCardResponse.TipsNotEnabledForTender:
                    message = Properties.Resources.TipsNotEnabledForTender;
                    break;
            }

            return message;
        }
    }
}
