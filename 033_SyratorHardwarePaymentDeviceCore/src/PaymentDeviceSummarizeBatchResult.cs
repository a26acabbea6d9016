using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Result of summarizing the batch; TransactionCount is 0 unless the success constructor is
    /// used.
    /// </summary>
    public class PaymentDeviceSummarizeBatchResult : PaymentDeviceBaseResult
    {
        private readonly ulong _transactionCount;

        public ulong TransactionCount => _transactionCount;

        public PaymentDeviceSummarizeBatchResult(PaymentDeviceResultCode resultCode, string message) : base(resultCode, message) { }

        /// <summary>
        /// NOTE: Only to be used for resultCode = OK (AdditionalData carries sales data in these situations)
        /// </summary>
        /// <param name="resultCode"></param>
        /// <param name="transactionCount"></param>
        /// <param name="additionalData"></param>
        public PaymentDeviceSummarizeBatchResult(PaymentDeviceResultCode resultCode, ulong transactionCount, NameValuePairs additionalData = null) : base(resultCode, null, additionalData)
        {
            _transactionCount = transactionCount;
        }
    }
}
