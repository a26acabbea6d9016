using System.Collections.Generic;
using Pos.State;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// This is an initial structure, that includes touchpoints used in the Core POS payment devices. The only diffrence from the legacy structure is, that it is a single
    /// statefull object
    /// </summary>
    public interface IUnifiedPaymentDevice
    {
        /// <summary>
        /// When true, callers must supply the amount for a sale or refund.
        /// </summary>
        bool IsPaymentAmountRequired { get; }

        IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes { get; }

        void Initialize(Pos.Settings.ILocationSettings settings, Pos.Windows.IClientInterface clientInterface);

        PaymentDeviceRefundResult Refund(Order order, PaymentType? paymentType, decimal amount, bool useManualEntry);

        PaymentDeviceSaleResult Sale(Order order, PaymentType? paymentType, decimal amount, bool useManualEntry);

        /// <summary>
        /// Void is given the whole Order plus userData, while VoidRefund gets only an order id
        /// string plus a terminal id.
        /// </summary>
        PaymentDeviceVoidResult Void(Order order, PaymentType? paymentType, decimal transactionAmount, string maskedAccountNumber, string expirationDate, string transactionReferenceNumber, string userData);

        PaymentDeviceVoidResult VoidRefund(string orderId, PaymentType? paymentType, decimal transactionAmount, string maskedAccountNumber, string expirationDate, string transactionReferenceNumber, string terminalId);
    }
}
