/*
 * Builds the amounts block of a payment receipt as one fixed-width text string from a dynamic
 * receipt-fill object, the transaction response and the order. A refund flagged by the additional
 * data shows its approved amount with a leading minus. Any response code other than "00000"
 * replaces the whole block with a centered failure line.
 */
using Syrator.Hardware.PaymentDevice.BraraVo.Enums;
using Pos.State;
using Payment.Common.Services.NonCashAdjustment;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.Core.Interfaces;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    public partial class BraraVoPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient, IAppleVASPaymentDevice, INonCashAdjustmentSettings, IRefundWithoutCardPaymentDevice, IPreAuthorizationSupportedDevice
    {
        private string PaymentInfo(dynamic fill, BraraVoTransResponse response, Order order, NameValuePairs additionalData = null)
        {
            decimal adjustment;

            // Example: SubTotal 10.00, Surcharge 1.50 and Tax 0.80 print as TOTAL AMOUNT 12.30.
            decimal totalAmount = fill.SubTotal + fill.Surcharge + fill.Tax;

            // A failed parse leaves the value at 0, which drops the adjustment line below. Parsing
            // happens before the minus is added, so the value stays unsigned.
            decimal.TryParse(fill.TotalApprovedAmount, out adjustment);

            bool isNegativeAmount = false;

            if (fill.ReceiptType == ReceiptType.REFUND.ToString() && IsRefundPayment(additionalData))
            {
                isNegativeAmount = true;
                // This changes the caller's fill object, and it runs even when the failure line is
                // returned.
                fill.TotalApprovedAmount = string.Format("-{0}", fill.TotalApprovedAmount);
            }

            if (response.ResponseCode != "00000")
            {
                return StringHelper.PadCenter("** Transaction Failed **", RECEIPT_WIDTH, ' ');
            }

            // The TAX line prints order.Tax, while the total above adds fill.Tax.
            return string.Format("SUB TOTAL                   {0}{1}\r\n{2}\r\nTAX                         {3}{4:F2}\r\n                    ____________________\r\nTOTAL AMOUNT                {5}{6}{7}\r\n{8}\r\nAUTHORIZED AMOUNT           {9}{10}\r\n                            {11}",
                                fill.CurrencyName, fill.SubTotal.ToString("F2"), GetSurchargesInfo(fill, order),
                                fill.CurrencyName, order.Tax, fill.CurrencyName, totalAmount.ToString("F2"), fill.TipAmount, 
                                (fill.ReceiptType == ReceiptType.REFUND.ToString() && isNegativeAmount) || fill.NonCashAdjustmentAmount == 0.00m || adjustment == 0.00m
                                    ? string.Empty
                                    : string.Format("{0}{1}{2}", fill.NonCashAdjustmentName.PadRight(28), fill.CurrencyName, fill.NonCashAdjustmentAmount.ToString("F2")),
                                fill.CurrencyName, fill.TotalApprovedAmount, fill.TipLines);
        }
    }
}
