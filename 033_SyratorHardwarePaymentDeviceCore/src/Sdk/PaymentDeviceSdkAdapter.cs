/*
 * Converts SDK sale, refund and session responses into the payment library's result types and maps
 * payment types in both directions. Sale and refund details are flattened into name-value pairs
 * under fixed keys, and result codes are cast between enums by number. The type mapping recognises
 * credit cards alone, so for example Credit becomes CreditCard and back, while None becomes null
 * and then None again.
 */
using Syrator.Hardware;
using Syrator.Hardware.PaymentDevice;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.CoreSdk.Enums;
using Syrator.Hardware.PaymentDevice.CoreSdk.Responses;
using Payment.Common;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Core.Sdk
{
    public class PaymentDeviceSdkAdapter
    {
        /// <summary>
        /// ApprovedAmount and TipAmount go into the result's own fields; everything else about the
        /// card and authorization becomes string entries in the pairs.
        /// </summary>
        public PaymentDeviceSaleResult TransformSaleResult(PaymentDeviceSaleResponseSdk sdkResult)
        {
            NameValuePairs saleData = new NameValuePairs();
            // A non-credit SDK type gives null, and ToString on an empty Nullable returns an empty
            // string, so PaymentType_Packed is then present but empty; Credit gives "CreditCard".
            PaymentType? types = this.GetPaymentTypeFromSdkPaymentType(sdkResult.PaymentType);
            saleData.Add(new NameValuePair("PaymentType_Packed", types.ToString()));
            saleData.Add(new NameValuePair("CardType_Packed", sdkResult.CardType.ToString()));
            saleData.Add(new NameValuePair("AccountNumber_Packed", sdkResult.AccountNumber));
            saleData.Add(new NameValuePair("Cardholder_Packed", sdkResult.Cardholder));
            saleData.Add(new NameValuePair("AuthorizationCode_Packed", sdkResult.AuthorizationCode));
            saleData.Add(new NameValuePair("ReferenceNumber", sdkResult.ReferenceNumber));
            saleData.Add(new NameValuePair("CardToken", sdkResult.CardToken));
            // The terminal's id of the sale, by which a void names it (FakePay's RequestId).
            saleData.Add(new NameValuePair("RequestId", sdkResult.RequestId));
            saleData.Add(new NameValuePair("ExpirationDate_Packed", sdkResult.ExpirationDate.ToString()));
            saleData.Add(new NameValuePair("Signature", sdkResult.Signature));
            saleData.Add(new NameValuePair("SignatureMimeType", sdkResult.SignatureMimeType));
            // The cast keeps the numeric value, so it depends on both result code enums using the
            // same numbers. An SDK code with no match becomes an unnamed value rather than an
            // error.
            PaymentDeviceSaleResult result = new PaymentDeviceSaleResult((PaymentDeviceResultCode)sdkResult.ResultCode, sdkResult.ApprovedAmount,
                sdkResult.TipAmount, saleData, null);
            return result;
        }

        public PaymentDeviceBaseResult TransformBeginSessionResult(PaymentDeviceBeginSessionResponseSdk sdkResult)
        {
            // Only the result code and the SDK message cross over; the declared return type is the
            // base result.
            return new PaymentDeviceBeginSessionResult((PaymentDeviceResultCode)sdkResult.ResultCode, sdkResult.Message);
        }

        public PaymentDeviceBaseResult TransformEndSessionResult(PaymentDeviceEndSessionResponseSdk sdkResult)
        {
            // Only the result code is carried over.
            return new PaymentDeviceEndSessionResult((PaymentDeviceResultCode)sdkResult.ResultCode);
        }

        public PaymentDeviceRefundResult TransformRefundResult(PaymentDeviceRefundResponseSdk sdkResult)
        {
            // Refund data is a subset of the sale data: it has no card token, request id, expiry
            // or signature entries, and no tip amount reaches the result.
            NameValuePairs refundData = new NameValuePairs();

            PaymentType? types = this.GetPaymentTypeFromSdkPaymentType(sdkResult.PaymentType);

            refundData.Add(new NameValuePair("PaymentType_Packed", types.ToString()));
            refundData.Add(new NameValuePair("CardType_Packed", sdkResult.CardType.ToString()));
            refundData.Add(new NameValuePair("AccountNumber_Packed", sdkResult.AccountNumber));
            refundData.Add(new NameValuePair("Cardholder_Packed", sdkResult.Cardholder));
            refundData.Add(new NameValuePair("AuthorizationCode_Packed", sdkResult.AuthorizationCode));
            refundData.Add(new NameValuePair("ReferenceNumber", sdkResult.ReferenceNumber));
           
            return new PaymentDeviceRefundResult((PaymentDeviceResultCode)sdkResult.ResultCode, sdkResult.ApprovedAmount, refundData, null);
        }

        /// <summary>
        /// Only a credit card maps (the SDK's payment types have no cash); every other SDK value,
        /// including None, becomes null.
        /// </summary>
        public PaymentType? GetPaymentTypeFromSdkPaymentType(PaymentDevicePaymentTypeSdk paymentDevicePaymentType)
        {
            switch (paymentDevicePaymentType)
            {
                case PaymentDevicePaymentTypeSdk.Credit:
                    return PaymentType.CreditCard;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Inverse of the mapping above: CreditCard gives Credit, while null and every other
        /// payment type give None.
        /// </summary>
        public PaymentDevicePaymentTypeSdk GetPaymentDevicePaymentTypeSdk(PaymentType? paymentType)
        {
            if (!paymentType.HasValue)
                return PaymentDevicePaymentTypeSdk.None;

            if (paymentType.HasValue)
            {
                switch (paymentType.Value)
                {
                    case PaymentType.CreditCard:
                        return PaymentDevicePaymentTypeSdk.Credit;
                }
            }
            return PaymentDevicePaymentTypeSdk.None;
        }
    }
}
