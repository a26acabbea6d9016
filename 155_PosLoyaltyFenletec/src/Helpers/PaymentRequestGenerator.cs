using System;
using System.Collections.Generic;
using Pos.Loyalty.Fenletec.Client;
using Pos.Loyalty.Fenletec.Entity;
using Pos.Loyalty.Fenletec.Interfaces;
using Pos.State;

namespace Pos.Loyalty.Fenletec.Helpers
{
    using MenuItem = Pos.Loyalty.Fenletec.Client.MenuItem;

    /// <summary>
    /// The payment of the order's balance and tip, with the order's lines, totals, destination and
    /// employee under the order's key; a single scan code is sent as such, a wallet code as the
    /// native QR code, any other code as the user's QR code.
    /// </summary>
    public class PaymentRequestGenerator : IPaymentRequestGenerator
    {
        private readonly IPosVersionGenerator _posVersionGenerator;

        public PaymentRequestGenerator(IPosVersionGenerator posVersionGenerator)
        {
            _posVersionGenerator = posVersionGenerator;
        }

        public PostPaymentRequest GeneratePaymentRequest(Order order, Destination destination, List<MenuItem> menuItems, string fenletecKey, string qrCode, string paymentType, decimal tipAmount, string currencyCode, Employee employee)
        {
            var request = new PostPaymentRequest
            {
                PaymentType = paymentType,
                Payable = order.Balance + tipAmount,
                Amount = order.Balance + tipAmount,
                SubtotalAmount = order.SubTotal,
                CurrencyCode = currencyCode,
                PosVersion = _posVersionGenerator.GetPosVersion(),
                EmployeeId = employee?.Id.ToString(),
                EmployeeName = employee?.FullName,
                RevenueId = destination?.Id.ToString(),
                RevenueCode = destination?.Name,
                ReceiptDateTime = FenletecRequest.FormatReceiptTimestamp(order.OpenTime),
                FenletecKey = fenletecKey,
                TransactionNumber = $"{order.Id}-{DateTime.UtcNow.Ticks}",
                MenuItems = menuItems,
            };
            var qrCodeType = FenletecQRCodeHelper.GetQRCodeType(qrCode);
            if (qrCodeType == QRCodeType.SingleScanCode)
            {
                request.SingleScanCode = qrCode;
            }
            else if (Enum.TryParse(paymentType, out FenletecPaymentType nativeType) && nativeType != FenletecPaymentType.PaypalBA)
            {
                request.QrCodeNative = qrCode;
            }
            else
            {
                request.UserAsQRCode = qrCode;
            }
            return request;
        }
    }
}
