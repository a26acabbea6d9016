/*
 * Decides, after each chunk of device text is read, whether to stop reading and how long the next
 * read may wait. Every call deserializes the whole text received so far. It then looks for a reply
 * matching one of the expected types and the reference number. If there is none, it falls back to
 * the processing status in the last NonFinancial ("36") message. The caller's stopwatch and stream
 * are changed in place: the stopwatch is restarted while the device reports progress, and the
 * stream's ReadTimeout is set to the time left.
 */
using Syrator.Hardware.PaymentDevice.Elavon.RequestResponse;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Syrator.Hardware.PaymentDevice.Elavon
{
    public class ElavonResponseHandler : IElavonResponseHandler
    {
        private IElavonSerializer _elavonSerializer;

        private const int READ_TIMEOUT = 80000;

        private readonly IElavonFieldsHelper _fieldsHelper;

        public ElavonResponseHandler(IElavonSerializer elavonSerializer)
        {
            _elavonSerializer = elavonSerializer;

            _fieldsHelper = new ElavonFieldsHelper();
        }

        bool DoesObjectHaveEOM(BaseElavonRequestResponse requestObj, string fullServerResponse)
        {
            var tranCode = requestObj.GetFieldRaw(ElavonFields.TransactionType);
            var idxTranCode = fullServerResponse.IndexOf(tranCode);

            var idxEot = fullServerResponse.IndexOf('\u0004', idxTranCode);

            return !(idxEot == -1);
        }

        /// <summary>
        /// Returns true to stop reading. needInquiryForTimeout is set only when less than 2 ms of
        /// the 80000 ms window is left; in that case the caller must follow up with an inquiry.
        /// </summary>
        public bool IsResponseComplete(string[] expectedResponseTypes, string serverResponse, Stopwatch stopwatch, Stream stream, int? transactionReferenceNumber, ref bool needInquiryForTimeout)
        {
            if (TimeLeft(READ_TIMEOUT, stopwatch) < 2)
            {
                needInquiryForTimeout = true;
                stopwatch.Stop();

                return true;
            }

            var status = GetResponseStatus(transactionReferenceNumber, expectedResponseTypes, serverResponse);

            switch (status)
            {
                case ElavonProcessingStatus.Completed:
                    stopwatch.Stop();

                    return true;
                case ElavonProcessingStatus.Processing:
                case ElavonProcessingStatus.Unknown:
                    // While the device is still processing, the 80-second window starts over, so a
                    // long customer interaction does not time out.
                    stopwatch.Restart();

                    stream.ReadTimeout = READ_TIMEOUT;
                    break;
                case ElavonProcessingStatus.ReceivingResponse:
                case ElavonProcessingStatus.Other:
                    // Once a reply has started arriving, the clock is not reset; only the
                    // remainder of the current window is allowed.
                    stream.ReadTimeout = TimeLeft(READ_TIMEOUT, stopwatch);
                    break;
            }

            return false;
        }

        private ElavonProcessingStatus GetResponseStatus(int? transactionReferenceNumber, string[] expectedResponseTypes, string serverResponse)
        {
            // Blank text means nothing has arrived yet, so it is treated as still processing.
            if (string.IsNullOrWhiteSpace(serverResponse))
            {
                return ElavonProcessingStatus.Processing;
            }

            var responseObjects = _elavonSerializer.Deserialize(serverResponse);

            var response = responseObjects.FirstOrDefault(t => t != null && expectedResponseTypes.Contains(t.TransactionType) && t.TransactionReferenceNumber == transactionReferenceNumber);

            if (response != null)
            {
                return DoesObjectHaveEOM(response, serverResponse) ?
                    ElavonProcessingStatus.Completed :
                    ElavonProcessingStatus.ReceivingResponse;
            }

            // Only the last "36" message counts, so the newest progress report decides the status.
            var lastProcessingAttempt = responseObjects.LastOrDefault(t => t != null && t.TransactionType == "36") as NonFinancial;
            return _fieldsHelper.GetProcessingStatus(lastProcessingAttempt?.UserData);
        }

        /// <summary>
        /// Remaining milliseconds, never below 1: 80000 − 79999 elapsed gives 1, and a larger
        /// elapsed time also gives 1. That keeps ReadTimeout positive and lets IsResponseComplete's
        /// "&lt; 2" test detect expiry.
        /// </summary>
        private int TimeLeft(int fullTimeMilliseconds, Stopwatch sw)
        {
            return Math.Max(fullTimeMilliseconds - (int)sw.ElapsedMilliseconds, 1);
        }
    }
}
