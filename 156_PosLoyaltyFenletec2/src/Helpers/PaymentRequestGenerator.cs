/*
 * Fills one payment request from the order and the caller's values; it reads no settings and holds
 * no state apart from the version generator, and the menu lines are passed through as given.
 */
using System;
using System.Collections.Generic;
using Fenletec.PosLib.Common.Models;
using Pos.State;

namespace Pos.Loyalty.Fenletec2.Helpers
{
    using MenuItem = global::Fenletec.PosLib.Common.Models.MenuItem;

    /// <summary>
    /// Builds the mobile payment for what the order still owes plus the tip, with the order's
    /// lines, totals, destination and employee, under the order's persistent key.
    /// </summary>
    public class PaymentRequestGenerator : IPaymentRequestGenerator
    {
        private readonly IPosVersionGenerator _posVersionGenerator;

        public PaymentRequestGenerator(IPosVersionGenerator posVersionGenerator)
        {
            _posVersionGenerator = posVersionGenerator;
        }

        /// <summary>
        /// Payable is the open balance plus tip, so 18.40 owed with a 3.00 tip sends 21.40 as a
        /// double; ReceiptAmount and SubtotalAmount both carry SubTotal. The open time goes out in
        /// UTC round-trip "O" format, and a null employee or destination leaves its fields null.
        /// </summary>
        public PaymentCreateRequest GeneratePaymentRequest(Order order, Destination destination, List<MenuItem> menuItems, string fenletecKey, string qrCode, string paymentType, decimal tipAmount, string currencyCode, Employee employee)
        {
            return new PaymentCreateRequest
            {
                PaymentType = paymentType,
                CurrencyCode = currencyCode,
                QRCode = qrCode,
                Payable = decimal.ToDouble(order.Balance + tipAmount),
                POSType = Properties.Resources.PosType,
                PosVersion = _posVersionGenerator.GetPosVersion(),
                EmployeeId = employee?.Id.ToString(),
                EmployeeName = employee?.FullName,
                RevenueId = destination?.Id.ToString(),
                RevenueCode = destination?.Name,
                ReceiptAmount = decimal.ToDouble(order.SubTotal),
                SubtotalAmount = decimal.ToDouble(order.SubTotal),
                ReceiptDateTime = order.OpenTime.ToUniversalTime().ToString("O"),
                FenletecKey = fenletecKey,
                TransactionNo = order.Id.ToString(),
                MenuItems = menuItems,
            };
        }
    }
}
