/*
 * Internal contract that sends an already serialized request string to the device and returns the
 * parsed responses. needInquiryForTimeout is passed by ref so the implementation can change it for
 * the caller.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    interface IElavonPaymentDeviceCommunicator
    {
        #region Methods

        List<BaseElavonRequestResponse> GetResponseFromPaymentDevice(string orderId, string requestString, string[] expectedResponseTypes, ref bool needInquiryForTimeout);

        void SendCancelRequest(string orderId, string requestString);

        #endregion Methods
    }
}
