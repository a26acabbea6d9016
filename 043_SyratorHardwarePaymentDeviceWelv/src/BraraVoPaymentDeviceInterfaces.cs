/*
 * Declares the public device contract and the internal provider contract. The device contract adds
 * a logger and card and gift-card operations to the core payment-device contract. The provider
 * carries out card transactions, setup, session end and device management.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Microsoft.Extensions.Logging;
using Payment.Common;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    public interface IBraraVoPaymentDevice : IPaymentDevice
    {
        ILogger Logger { get; }
        PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest adjustTipRequest);
        /// <summary>
        /// Gift-card calls reuse the names of the card calls. The overload is chosen at compile
        /// time by the request type, and all four gift-card overloads return
        /// PaymentDeviceGiftCardResult.
        /// </summary>
        PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest adjustTipRequest);
        PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest transRequest);
        PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest transRequest);
        PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest refundRequest);
        PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest refundRequest);
        PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest voidRequest);
        PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest voidRequest);
    }

    internal interface IBraraVoProvider
    {
        IPaymentDeviceManager Manager { get; }

        PaymentDeviceResult Initialize();
        PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest transRequest);
        PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request);
        PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request);
        PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request);
        PaymentDeviceResult EndSession(IDictionary<string, object> propertyBag);
        PaymentDeviceManagerResult ManageDeviceActions(PaymentDeviceManageRequest request);
    }
}
