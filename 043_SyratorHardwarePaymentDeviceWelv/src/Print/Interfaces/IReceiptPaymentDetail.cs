/*
 * Builds the receipt payment detail model from the order and the device result, with one method
 * per transaction type.
 */
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models;
using Payment.Common;
using Pos.State;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces
{
    internal interface IReceiptPaymentDetail
    {
        PaymentDetails GetSalePaymentDetail(Order order, PaymentDeviceBaseResult response);
        PaymentDetails GetVoidPaymentDetail(Order order, PaymentDeviceBaseResult response);
        PaymentDetails GetRefundPaymentDetail(Order order, PaymentDeviceBaseResult response);
        PaymentDetails GetAdjustPaymentDetail(Order order, PaymentDeviceBaseResult response);
    }
}
