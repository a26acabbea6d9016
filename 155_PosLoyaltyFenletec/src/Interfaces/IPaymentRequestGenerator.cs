using Pos.State;
using Pos.Loyalty.Fenletec.Client;
using System.Collections.Generic;

namespace Pos.Loyalty.Fenletec.Interfaces
{
    using MenuItem = Pos.Loyalty.Fenletec.Client.MenuItem;

    /// <summary>
    /// Interface for payment request generator.
    /// </summary>
    public interface IPaymentRequestGenerator
    {
        /// <summary>
        /// Generate Payment Request
        /// </summary>
        /// <param name="order">The order the payment is for</param>
        /// <param name="destination">Order destination</param>
        /// <param name="menuItems">List of menu items to be used</param>
        /// <param name="fenletecKey">Fenletec key</param>
        /// <param name="qrCode">QR Code</param>
        /// <param name="paymentType">Payment Type</param>
        /// <param name="tipAmount">Tip Amount</param>
        /// <param name="currencyCode">Currency Code</param>
        /// <param name="employee">The employee initializing the payment request</param>
        /// <returns>Generated PostPaymentRequest</returns>
        PostPaymentRequest GeneratePaymentRequest(Order order, Destination destination, List<MenuItem> menuItems, string fenletecKey, string qrCode, string paymentType, decimal tipAmount, string currencyCode, Employee employee);
    }
}
