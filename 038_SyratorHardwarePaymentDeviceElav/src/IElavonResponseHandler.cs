/*
 * Decides whether a response is complete, given the expected types, the raw text, an elapsed-time
 * stopwatch, the stream and a ref flag it may set.
 */
using System.Diagnostics;
using System.IO;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    interface IElavonResponseHandler
    {
        #region Methods

        bool IsResponseComplete(string[] expectedResponseTypes, string serverResponse, Stopwatch stopwatch, Stream stream,
            int? transactionReferenceNumber, ref bool needInquiryForTimeout);

        #endregion Methods
    }
}
