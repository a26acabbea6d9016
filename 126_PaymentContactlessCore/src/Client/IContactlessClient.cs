/*
 * Contract for the contactless payment feature: an enabled flag and a surcharge value, plus order
 * submission, order update, payment removal, payment classification and QR code lookup.
 */
using Payment.Contactless.Core.Models;

namespace Payment.Contactless.Core.Client
{
    public interface IContactlessClient
    {
        bool IsContactlessPaymentEnabled { get; }

        string DigitalServiceFeeSurcharge { get; }

        bool ProcessContactlessPaymentOrder(ContactlessOrder order);

        string GetPaymentQRCodeData(long orderId);

        bool RemovePayment(OrderPayment payment);

        bool IsContactlessPayment(OrderPayment payment);

        bool UpdateContactlessPaymentOrder(Models.ContactlessOrder order);
    }
}
