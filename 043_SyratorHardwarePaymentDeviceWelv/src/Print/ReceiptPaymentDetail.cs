/*
 * Collects the amounts a receipt shows for a sale, void, refund or adjust into a PaymentDetails
 * object, drawing on the order and the device result. Each public method accepts the base result,
 * pattern-matches it to its specific type and returns null on a mismatch. On a match it calls the
 * private overload of the same name, which C# picks because its parameter type is more specific.
 * The approved amount always comes from the result's AdditionalData, and the other totals come
 * from the order.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.WelvaVio.Extensions;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models;
using Payment.Common;
using Pos.State;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
    internal class ReceiptPaymentDetail : IReceiptPaymentDetail
    {        
        public PaymentDetails GetSalePaymentDetail(Order order, PaymentDeviceBaseResult response)
        {
            if (response is PaymentDeviceSaleResult paymentDeviceSaleResult)
            {
                return GetSalePaymentDetail(order, paymentDeviceSaleResult);
            }

            return null;
        }

        public PaymentDetails GetVoidPaymentDetail(Order order, PaymentDeviceBaseResult response)
        {
            if (response is PaymentDeviceVoidResult paymentDeviceVoidResult)
            {
                return GetVoidPaymentDetail(order, paymentDeviceVoidResult);
            }

            return null;
        }

        public PaymentDetails GetRefundPaymentDetail(Order order, PaymentDeviceBaseResult response)
        {
            if (response is PaymentDeviceRefundResult paymentDeviceRefundResult)
            {
                return GetRefundPaymentDetail(order, paymentDeviceRefundResult);
            }

            return null;
        }

        public PaymentDetails GetAdjustPaymentDetail(Order order, PaymentDeviceBaseResult response)
        {
            if (response is PaymentDeviceAdjustResult paymentDeviceAdjustResult)
            {
                return GetAdjustPaymentDetail(order, paymentDeviceAdjustResult);
            }

            return null;
        }

        #region " Payment Details "
        private PaymentDetails GetSalePaymentDetail(Order order, PaymentDeviceSaleResult response)
        {
            // Only the sale detail subtracts the surcharge from the subtotal. A SubTotal of 20.00
            // with a SurchargeTotal of 0.60 gives 19.40 here, while void, refund and adjust report
            // 20.00.
            var subTotal = order.SubTotal - order.SurchargeTotal;

            var paymentDetail = new PaymentDetails()
            {
                SubTotal = subTotal.ToDecimal(),
                SurchargeTotal = order.SurchargeTotal.ToDecimal(),
                Tax = order.Tax.ToDecimal(),
                TipAmount = response.TipAmount.ToDecimal(),
                TotalAmount = order.Total.ToDecimal()
            };
            // If the stored ApprovedAmount is null or not a number, TryParse leaves
            // totalApprovedAmount at 0, so the receipt shows 0 instead of failing.
            decimal.TryParse(response.AdditionalData.GetValue(PaymentDeviceField.ApprovedAmount.ToString()), out var totalApprovedAmount);
            paymentDetail.ApprovedAmount = totalApprovedAmount.ToDecimal();
            return paymentDetail;
        }

        private PaymentDetails GetVoidPaymentDetail(Order order, PaymentDeviceVoidResult response)
        {
            // Void and refund details set no TipAmount, so it keeps the PaymentDetails default.
            var paymentDetail = new PaymentDetails()
            {
                SubTotal = order.SubTotal.ToDecimal(),
                SurchargeTotal = order.SurchargeTotal.ToDecimal(),
                Tax = order.Tax.ToDecimal(),
                TotalAmount = order.Total.ToDecimal()
            };
            decimal.TryParse(response.AdditionalData.GetValue(PaymentDeviceField.ApprovedAmount.ToString()), out var totalApprovedAmount);
            paymentDetail.ApprovedAmount = totalApprovedAmount.ToDecimal();
            return paymentDetail;
        }

        private PaymentDetails GetRefundPaymentDetail(Order order, PaymentDeviceRefundResult response)
        {
            var paymentDetail = new PaymentDetails()
            {
                SubTotal = order.SubTotal.ToDecimal(),
                SurchargeTotal = order.SurchargeTotal.ToDecimal(),
                Tax = order.Tax.ToDecimal(),
                TotalAmount = order.Total.ToDecimal()
            };
            decimal.TryParse(response.AdditionalData.GetValue(PaymentDeviceField.ApprovedAmount.ToString()), out var totalApprovedAmount);
            paymentDetail.ApprovedAmount = totalApprovedAmount.ToDecimal();
            return paymentDetail;
        }

        private PaymentDetails GetAdjustPaymentDetail(Order order, PaymentDeviceAdjustResult response)
        {
            // Adjust matches void and refund except that it carries the result's TipAmount, as a
            // sale does.
            var paymentDetail = new PaymentDetails()
            {
                SubTotal = order.SubTotal.ToDecimal(),
                SurchargeTotal = order.SurchargeTotal.ToDecimal(),
                Tax = order.Tax.ToDecimal(),
                TipAmount = response.TipAmount.ToDecimal(),
                TotalAmount = order.Total.ToDecimal()
            };
            decimal.TryParse(response.AdditionalData.GetValue(PaymentDeviceField.ApprovedAmount.ToString()), out var totalApprovedAmount);
            paymentDetail.ApprovedAmount = totalApprovedAmount.ToDecimal();
            return paymentDetail;
        }
        #endregion
    }
}
