using Payment.Contactless.Providers.Models;

namespace Payment.Contactless.Providers
{
    /// <summary>
    /// Processes the order post conclude tender for contactless payment.
    /// </summary>
    public interface IContactlessProvider
    {
        /// <summary>
        /// Pushes the order to CheckPlease for processing contactless payment.
        /// </summary>
        /// <param name="order"></param>
        /// <returns>bool</returns>
        bool ProcessOrderForContactlessPayment(ContactlessModel order);

        /// <summary>
        /// Gets the QR code data for GoToMyCheck provider
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns>string</returns>
        string GetPaymentQRCodeData(long orderId);
        
        /// <summary>
        /// Removes the contactless payment
        /// </summary>
        /// <param name="payment"></param>
        /// <returns>bool</returns>
        bool RemovePayment(ContactlessOrderPayment payment);

        /// <summary>
        /// Gets the DigitalServiceFee surcharge name which needs to override configured name in Contactless
        /// </summary>
        string DigitalServiceFeeSurcharge { get; }

        /// <summary>
        /// Check if contactless payment is enabled for site
        /// </summary>
        bool IsContactlessPaymentEnabled { get; }

    }
}
