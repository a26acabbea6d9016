
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core.Interfaces
{
    /// <summary>
    /// Interface that extends IPaymentDevice to "PreAuth" support for payment methods such as credit cards
    /// </summary>
    public interface IPreAuthorizationSupportedDevice
    {
        /// <summary>
        /// Pre-authorizes the request on the selected payment device client.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The response.</returns>
        PaymentDeviceSaleResult PreAuth(PaymentDeviceSaleRequest request);
    }
}
