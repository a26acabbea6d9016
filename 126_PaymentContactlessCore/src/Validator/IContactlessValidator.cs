/*
 * Validation contract with separate rules for new and updated orders, each reporting a message
 * through an out parameter, plus a payment classification check.
 */
using Payment.Contactless.Core.Models;

namespace Payment.Contactless.Core.Validator
{
    public interface IContactlessValidator
    {
        bool ValidateContactlessPaymentOrder(ContactlessOrder order, out string errorMessage);

        bool IsContactlessPayment(OrderPayment payment);

        bool ValidateUpdateOrderForContactlessPayment(ContactlessOrder order, out string errorMessage);
    }
}
