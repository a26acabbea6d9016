/*
 * Builds COM objects from class IDs and fills their properties through dynamic binding to drive a
 * payment device. Initialize creates the shared _posLink object and attaches a communication
 * setting for the given host and port. The request methods each create a fresh request object,
 * fill it and attach it to _posLink. They all dereference _posLink, so Initialize must run first.
 */
using System;
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
        public void Initialize(string hostname, ushort port)
        {
            // Calling Initialize again replaces _posLink, so any request attached earlier is
            // dropped with the old object.
            _posLink = Activator.CreateInstance(Type.GetTypeFromCLSID(_posLinkClassId));
            dynamic commSetting = Activator.CreateInstance(Type.GetTypeFromCLSID(_posLinkCommSettingClassId));

            commSetting.CommType = CommTypeValue;
            commSetting.DestIP = hostname;
            // The port is assigned as decimal text, so 8080 becomes "8080".
            commSetting.DestPort = port.ToString();
            commSetting.TimeOut = TimeOutValue;

            _posLink.CommSetting = commSetting;
        }

        public void ManageRequest(int transType)
        {
            dynamic manageRequest = Activator.CreateInstance(Type.GetTypeFromCLSID(_posLinkManageRequestClassId));
            manageRequest.TransType = transType;
            _posLink.ManageRequest = manageRequest;
        }

        public void ManageResponse()
        {
            var response = _posLink.ManageResponse;
        }

        public void PaymentRequest(string amount, string invoice, bool promptForGratuity, int tenderType, int transactionType, string referenceNumber = null)
        {
            dynamic paymentRequest = Activator.CreateInstance(Type.GetTypeFromCLSID(_posLinkPaymentRequestClassId));
            paymentRequest.Amount = amount;
            paymentRequest.ECRRefNum = invoice;
            paymentRequest.TenderType = tenderType;
            paymentRequest.TransType = transactionType;
            if (promptForGratuity)
            {
                // ExtData is only set when a gratuity prompt is asked for; otherwise it is left
                // untouched.
                paymentRequest.ExtData = "<TipRequest>1</TipRequest>";
            }

            // A null or empty reference number leaves OrigRefNum unset.
            if (!string.IsNullOrEmpty(referenceNumber))
            {
                paymentRequest.OrigRefNum = referenceNumber;
            }

            _posLink.PaymentRequest = paymentRequest;
        }
    }
}
