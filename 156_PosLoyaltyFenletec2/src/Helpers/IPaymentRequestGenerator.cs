using System.Collections.Generic;
using Pos.State;
using Fenletec.PosLib.Common.Models;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    using MenuItem = global::Fenletec.PosLib.Common.Models.MenuItem;

    /// <summary>
    /// Builds the payment/create request from the order.
    /// </summary>
    public interface IPaymentRequestGenerator
    {
        /// <summary>
        /// Creates payment request model to create payment
        /// </summary>
        /// <param name="order">Order</param>
        /// <param name="destination">Destination</param>
        /// <param name="menuItems">MenuItems</param>
        /// <param name="fenletecKey">Unique Id</param>
        /// <param name="qrCode">Fenletec's qr code pbtained from Fenletec mobile app</param>
        /// <param name="paymentType">Type of payment</param>
        /// <param name="tipAmount">Tip amount</param>
        /// <param name="currencyCode">Currency code</param>
        /// <param name="employee">Employee</param>
        PaymentCreateRequest GeneratePaymentRequest(Order order, Destination destination, List<MenuItem> menuItems, string fenletecKey, string qrCode, string paymentType, decimal tipAmount, string currencyCode, Employee employee);
    }
}
