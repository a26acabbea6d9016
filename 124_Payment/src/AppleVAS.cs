/*
 * Runs the Apple VAS exchange for an order with the payment device and passes its results to the
 * loyalty service. Process sends any existing loyalty token to the device and stores the returned
 * card token in the order's additional data. For an order without a customer, it also hands the
 * returned loyalty pass on. ClearTokens removes that stored card token, and OnTransactionCompleted
 * closes the loyalty order once a transaction ends.
 */
using System;
using Syrator;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Loyalty.Core;
using Pos.Loyalty.Core.Models;
using Pos.Ordering;
using Pos.State;
using IntegrationField = Payment.Common.PaymentDeviceField;
using Order = Pos.State.Order;

namespace Payment
{
    public class AppleVAS : IAppleVAS
    {
        private IPaymentDeviceService _paymentDeviceService;
        private ILoyaltyService _loyaltyService;
        private ILogger _logger;

        public AppleVAS(IPaymentDeviceService paymentDeviceService, ILoggerFactory loggerFactory)
        {
            if (paymentDeviceService == null)
            {
                throw new ArgumentNullException("paymentDeviceService");
            }

            if (loggerFactory == null)
            {
                throw new ArgumentNullException("loggerFactory");
            }

            _paymentDeviceService = paymentDeviceService;
            // The loyalty service comes from the global service provider rather than the
            // constructor, so Process and OnTransactionCompleted rely on that registration.
            _loyaltyService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILoyaltyService>(false);
            _logger = loggerFactory.CreateLogger<AppleVAS>();
        }

        public PaymentDeviceGetLoyaltyPaymentTokenResult Process(Order order)
        {
            // Stays empty for an order with no customer, so the device then gets an empty string
            // in place of a loyalty token.
            var cardBin = string.Empty;
            if (order.CustomerAssigned)
            {
                cardBin = _loyaltyService.GetLoyaltyToken(order.CustomerAccountNumber, order.Id);
            }
            PaymentDeviceGetLoyaltyPaymentTokenResult result = _paymentDeviceService.GetLoyaltyAndPaymentTokens(order,cardBin);
            _logger?.LogInformation($"LoyaltyPassData: {result?.LoyaltyPass} for OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}");
            if (result.ResultCode == PaymentDeviceResultCode.Ok)
            {
                _logger?.LogInformation("Getcardbin reuest is succesfull for AppleVAS");
                if (!string.IsNullOrEmpty(result.CardToken))
                {
                    // Stored under the CardToken field name; ClearTokens removes the same key.
                    order.SetAdditionalDataValue(IntegrationField.CardToken.ToString(), result.CardToken);
                }
                // The pass is handed to the loyalty service only when no customer is assigned yet;
                // an order that already has a customer skips this step.
                if (!string.IsNullOrEmpty(result.LoyaltyPass) && !order.CustomerAssigned)
                {
                    AppleVasLoyaltyData appleVasLoyaltyData = new AppleVasLoyaltyData
                    {
                        LoyaltyToken = result.LoyaltyPass
                    };
                    _logger?.LogInformation($"loyalty pass data: {result.LoyaltyPass}");

                    _loyaltyService.ProcessAppleVasLoyalty(appleVasLoyaltyData, order);
                }
            }
            else
            {
                _logger?.LogError("Unable to get the loyalty and payment token. Error: " + result?.Message);
            }
            return result;
        }

        public void ClearTokens(Order order)
        {
            order.ClearAdditionalDataValue(IntegrationField.CardToken.ToString());
        }

        public void OnTransactionCompleted(Order order, bool isTransRequestSuccess)
        {
            // Read from the order's additional data, defaulting to false when the value is absent.
            bool isAppleVasOrder = Pos.Loyalty.Fenletec.FenletecHelper.GetOrderAdditionalDataValue<bool>(order, Pos.Loyalty.Fenletec.FenletecField.AppleVASOrder, false);
            _logger.LogInformation($"isAppleVasOrder: {isAppleVasOrder} for OrderId: {LoyaltyProviderHelper.GetOrderIds(order)}");

            // Both a customer and the Apple VAS flag are required; if either is missing nothing is
            // closed, whatever isTransRequestSuccess says.
            if (!order.CustomerAssigned || !isAppleVasOrder)
            {
                _logger?.LogInformation("Customer is not assigned, so no need to close apple vas loyalty order");
                return;
            }

            _loyaltyService.CloseAppleVASLoyaltyOrder(order, isTransRequestSuccess);
        }
    }
}
