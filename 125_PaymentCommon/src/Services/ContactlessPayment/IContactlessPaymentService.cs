/*
 * Declares contactless payment operations on an order: processing and updating it, producing QR
 * code data, and recognizing or removing a contactless payment, plus a flag for whether the
 * feature is enabled.
 */
using Pos.State;
using Pos.State.Ordering;


namespace Payment.Common.Services.ContactlessPayment
{
    public interface IContactlessPaymentService
    {
        bool IsContactlessPaymentEnabled { get; }
        bool ProcessContactlessPaymentOrder(Order order);
        string GetPaymentQRCodeData(Order order);
        bool RemovePayment(IPayment payment);
        bool IsContactlessPayment(IPayment payment);
        bool UpdateContactlessPaymentOrder(Order order);
    }
}
