/*
 * Declares the translations between Elavon message fields and the point-of-sale types. It covers
 * card type, result code, payment type and processing status read from a response or its raw text,
 * plus the mapping of payment types to and from transaction qualifier strings.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Payment.Common;
using Pos.State.Ordering;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public interface IElavonFieldsHelper
    {
        #region Methods

        CardType GetCardType(BaseElavonRequestResponse response);
        PaymentDeviceResultCode GetResultCode(string paymentDeviceResultCode);
        /// <summary>
        /// Returns two results through out parameters; the nullable PaymentType lets an
        /// implementation report that there is none.
        /// </summary>
        void GetPaymentType(BaseElavonRequestResponse response, out PaymentDevicePaymentType paymentDevicePaymentType, out PaymentType? paymentType);
        ElavonProcessingStatus GetProcessingStatus(string userData);

        CardType MapCardTypeTextToCardType(string cardTypeText);
        string MapPaymentTypeToTransactionQualifier(PaymentType? paymentType);
        PaymentType? MapTransactionQualifierToPaymentType(string transactionQualifier);

        #endregion Methods
    }
}
