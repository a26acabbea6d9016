using System;

namespace Pos.ExternalPayments.Fenletec
{
    /// <summary>
    /// The mobile payment sent for an order, kept as JSON in the order's data until it is known
    /// whether the service took it, so a payment left pending can be looked up by its transaction
    /// number and date.
    /// </summary>
    public class FenletecPaymentData
    {
        public string TransactionNumber { get; set; }

        public string UserAsQRCode { get; set; }

        public string PaymentType { get; set; }

        public DateTime PaymentDate { get; set; }
    }
}
