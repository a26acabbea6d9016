/*
 * Internal contract for deciding whether an inquiry succeeded, given the order, the parsed
 * responses, the expected response types and an optional reference number.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    interface IElavonInquiryChecker
    {
        #region Methods

        bool IsInquirySuccessful(string orderId, List<BaseElavonRequestResponse> responseObjects, string[] expectedResponseTypes,
            int? transactionReferenceNumber);

        #endregion Methods
    }
}
