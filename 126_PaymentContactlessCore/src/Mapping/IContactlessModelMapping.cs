/*
 * Mapping contract used by the client; the implementation shown returns null on failure for both
 * calls.
 */
using Payment.Contactless.Core.Models;
using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Core.Mapping
{
    public interface IContactlessModelMapping
    {
        ContactlessModel MapOrder(ContactlessOrder order);

        ContactlessOrderPayment MapPayment(OrderPayment payment);
    }
}
