/*
 * Sends each InComm operation as a real request: every public method pairs a parameter builder
 * from the base class with a request constructor and runs both through HandleRequest.
 * HandleRequest turns the outcome into a result code. When a request fails with a WebException
 * after it was built, its parameters go to a cancellation queue that was created with this client.
 * Cancel and preauthorize calls opt out of that queueing.
 */
using System;
using System.Net;

namespace Pos.PrepaidItems.InComm
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class InCommServiceClient : InCommServiceClientBase
    {
        private readonly InCommTransactionCancellationQueue _cancellationQueue;

        public InCommServiceClient(
            string serverUri,
            string accessId,
            string privateAccessKey,
            string retailerName,
            string storeId,
            string terminalId)
            : base(serverUri, accessId, privateAccessKey, retailerName, storeId, terminalId)
        {
            _cancellationQueue = new InCommTransactionCancellationQueue(this);
        }

        /// <summary>
        /// Parameters are built inside the lambda when HandleRequest runs, so each call gets a new
        /// transaction id from CreateRequestParameters.
        /// </summary>
        public override PrepaidItemProcessorResult ActivateCode(string code, string upc, decimal amount)
        {
            return
                HandleRequest(
                    () => CreateActivateCodeParameters(code, upc, amount),
                    i => new ActivateCodeRequest(i));
        }

        /// <summary>
        /// Takes ready-made parameters instead of building them, so no new transaction id is
        /// generated and the given TransactionId is sent unchanged; failures here are never queued
        /// for cancellation.
        /// </summary>
        public PrepaidItemProcessorResult CancelTransaction(InCommRequest.RequestParameters parameters)
        {
            return
                HandleRequest<CancelRequest>(
                    () => parameters,
                    i => new CancelRequest(i),
                    false);
        }

        public override PrepaidItemProcessorResult DeactivateCode(string code, string upc, decimal amount)
        {
            return
                HandleRequest(
                    () => CreateDeactivateCodeParameters(code, upc, amount),
                    i => new DeactivateCodeRequest(i));
        }

        /// <summary>
        /// Null parameters, which UnpackParameters returns on a missing or mistyped field, give the
        /// shared InvalidRequest result and send no request.
        /// </summary>
        private PrepaidItemProcessorResult HandleRequest<T>(
            Func<InCommRequest.RequestParameters> getParameters,
            Func<InCommRequest.RequestParameters, T> getRequest,
            bool cancelTransactionOnError = true) where T : InCommRequest
        {
            var parameters = getParameters();

            if (parameters == null) return InvalidRequest;

            T request = null;

            try
            {
                request = getRequest(parameters);
                request.Execute();
            }
            catch (WebException ex)
            {
                // Cancellation is queued only when the request object exists, meaning the
                // WebException came from Execute, and the caller allowed it; a failure inside the
                // request constructor queues nothing.
                if ((request != null) && cancelTransactionOnError)
                    QueueTransactionCancellation(parameters);

                return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.CommunicationError, ex);
            }
            catch (Exception ex)
            {
                // Any other exception, including one thrown while the request is being built, maps
                // to Error with no cancellation.
                return new PrepaidItemProcessorResult(PrepaidItemProcessorResultCode.Error, ex);
            }

            // Once Execute returns without throwing, GotSuccessResponseCode chooses between
            // Success and ProcessorError, and the response data is returned in both cases.
            return new PrepaidItemProcessorResult(
                request.GotSuccessResponseCode ? PrepaidItemProcessorResultCode.Success : PrepaidItemProcessorResultCode.ProcessorError, 
                request.ResponseData);
        }

        public override PrepaidItemProcessorResult Preauthorize(System.Collections.Generic.IDictionary<string, object> propertyBag)
        {
            return
                HandleRequest(
                    () => UnpackPreauthorizeParameters(propertyBag),
                    i => new PreauthorizeRequest(i),
                    false);
        }

        private void QueueTransactionCancellation(InCommRequest.RequestParameters parameters)
        {
            _cancellationQueue.QueueCancellation(parameters);
        }

        public override PrepaidItemProcessorResult RequestActiveCode(string upc, decimal amount)
        {
            return
                HandleRequest(
                    () => CreateRequestActiveCodeParameters(upc, amount),
                    i => new RequestActiveCodeRequest(i));
        }

        public override PrepaidItemProcessorResult RequestPin(string upc, decimal amount)
        {
            return
                HandleRequest(
                    () => CreateRequestPinParameters(upc, amount),
                    i => new RequestPinRequest(i));
        }

        public override PrepaidItemProcessorResult ReturnActiveCode(string code, string upc, decimal amount)
        {
            return
                HandleRequest(
                    () => CreateReturnActiveCodeParameters(code, upc, amount),
                    i => new ReturnActiveCodeRequest(i));
        }

        public override PrepaidItemProcessorResult ReturnPin(string pin, string upc, decimal amount)
        {
            return
                HandleRequest(
                    () => CreateReturnPinParameters(pin, upc, amount),
                    i => new ReturnPinRequest(i));
        }
    }
}
