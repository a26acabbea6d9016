/*
 * Builds a batch request as a late-bound COM object and stores it on the shared dynamic _posLink
 * object.
 */
namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    using System;

    using Syrator.Hardware.PaymentDevice.Core;

    using Microsoft.Extensions.Logging;

    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        private const string CommTypeValue = "TCP";
        private const string TimeOutValue = "-1";

        private dynamic _posLink;
        
        public PaxPosLinkPaymentDeviceHardwareClient(ILogger logger) : base(logger)
        {
        }

        public void BatchRequest(PaxPosLinkPaymentDevice.BatchTransactionType transType, PaxPosLinkPaymentDevice.SAFIndicator indicator = PaxPosLinkPaymentDevice.SAFIndicator.None)
        {
            // Members set on this dynamic object bind at run time, so a misspelled property fails
            // only when executed.
            dynamic batchRequest = Activator.CreateInstance(Type.GetTypeFromCLSID(_posLinkBatchRequestClassId));
            batchRequest.TransType = (int)transType;
            // The indicator is sent only for SAFUpload and DeleteSAFFile, and only when not None.
            if (transType == PaxPosLinkPaymentDevice.BatchTransactionType.SAFUpload || transType == PaxPosLinkPaymentDevice.BatchTransactionType.DeleteSAFFile)
            {
                if (indicator != PaxPosLinkPaymentDevice.SAFIndicator.None)
                {
                    // The enum's integer value is sent as text, so a member valued 1 becomes "1".
                    batchRequest.SAFIndicator = ((int)indicator).ToString();
                }
            }

            // Replaces any batch request previously assigned.
            _posLink.BatchRequest = batchRequest;
        }
    }
}
