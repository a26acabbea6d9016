/*
 * Exposes the PAX POS Link batch result and transaction cancellation through this hardware client.
 * BatchReponse maps the fields of _posLink.BatchResponse onto a new PaxPosLinkBatchResponse, and
 * CancelRequest passes cancellation to _posLink. Both depend on the _posLink instance held by the
 * partial class.
 */
namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    using Syrator.Hardware.PaymentDevice.Core;
    using Microsoft.Extensions.Logging;
    using Pos.Core;
    using Pos.State;

    /// <summary>
    /// Represents a <see cref="IPaymentDeviceHardwareClient"/> for PAX POS Link.
    /// </summary>
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        /// <inheritdoc/>
        public PaxPosLinkBatchResponse BatchReponse()
        {
            // Each call reads _posLink.BatchResponse afresh when it runs, and this client caches
            // none of the values.
            return new PaxPosLinkBatchResponse()
            {
                ResultCode = _posLink.BatchResponse.ResultCode,
                BatchNum = _posLink.BatchResponse.BatchNum,
                CreditAmount = _posLink.BatchResponse.CreditAmount,
                CreditCount = _posLink.BatchResponse.CreditCount,
                DebitAmount = _posLink.BatchResponse.DebitAmount,
                DebitCount = _posLink.BatchResponse.DebitCount,
                ExtData = _posLink.BatchResponse.ExtData,
                ResultTxt = _posLink.BatchResponse.ResultTxt
            };
        }

        /// <inheritdoc/>
        public void CancelRequest()
        {
            // Any outcome of the cancellation stays with _posLink, since nothing is returned to
            // the caller.
            _posLink.CancelTrans();
        }
    }
}
