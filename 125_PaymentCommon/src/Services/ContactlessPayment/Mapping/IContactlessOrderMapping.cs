using Pos.State;
using Pos.State.Ordering;

namespace Payment.Common.Services.ContactlessPayment.Mapping
{
    public interface IContactlessOrderMapping
    {
        /// <summary>
        /// Maps the POS order to a format that is consumable by the contactless middleware.
        /// </summary>
        /// <param name="order">The POS Order</param>
        /// <returns>Mapped ContactlessOrder</returns>
        Payment.Contactless.Core.Models.ContactlessOrder MapOrder(Order order);

        /// <summary>
        /// Maps the POS Payment to a format that is consumable by the contactless middleware.
        /// </summary>
        /// <param name="payment">The POS Payment</param>
        /// <returns>Mapped OrderPayment</returns>
        Payment.Contactless.Core.Models.OrderPayment MapPayment(IPayment payment);

        /// <summary>
        /// Map the contactless surcharge to the digital service fee.
        /// </summary>
        /// <param name="order">The order being updated</param>
        /// <param name="digitalServiceFee">The ContactLess surcharge</param>
        void MapDigitalServiceFee(Payment.Contactless.Core.Models.ContactlessOrder order, Pos.Surcharge digitalServiceFee);     
    }
}
