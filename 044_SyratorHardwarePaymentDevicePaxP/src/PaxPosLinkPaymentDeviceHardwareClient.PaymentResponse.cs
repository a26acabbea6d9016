/*
 * Builds a snapshot of the payment device's payment response by reading the POSLink object's
 * current PaymentResponse and moving its fields into the library's own PaxPosLinkPaymentResponse
 * type.
 */
using Syrator.Credit;
using Syrator.Extensions;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Integration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Payment.Common;
using System.Xml.Serialization;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        #region Get Information

        /// <summary>
        /// Sends nothing to the device; it only reads _posLink.PaymentResponse at call time, so it
        /// reports whatever response that object holds when called.
        /// </summary>
        public PaxPosLinkPaymentResponse PaymentResponse()
        {
            // Each call returns a new object whose twelve properties are assigned one-to-one by
            // name, with no conversion or validation.
            return new PaxPosLinkPaymentResponse()
            {
                ExtData = _posLink.PaymentResponse.ExtData,
                ApprovedAmount = _posLink.PaymentResponse.ApprovedAmount,
                RemainingBalance = _posLink.PaymentResponse.RemainingBalance,
                CardType = _posLink.PaymentResponse.CardType,
                HostCode = _posLink.PaymentResponse.HostCode,
                BogusAccountNum = _posLink.PaymentResponse.BogusAccountNum,
                AuthCode = _posLink.PaymentResponse.AuthCode,
                RefNum = _posLink.PaymentResponse.RefNum,
                ResultCode = _posLink.PaymentResponse.ResultCode,
                ResultTxt = _posLink.PaymentResponse.ResultTxt,
                Timestamp = _posLink.PaymentResponse.Timestamp,
                Message = _posLink.PaymentResponse.Message
            };
        }
        #endregion
    }
}
