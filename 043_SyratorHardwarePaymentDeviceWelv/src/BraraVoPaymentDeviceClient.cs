/*
 * Client-side entry point for the host's payment requests. Each request carries its device, and
 * the client forwards it to that device's typed methods. Results go back unchanged except in two
 * cases. Initialize rebuilds the device result into an initialize result. Manage validates the
 * request, prints any returned data, shows any returned message and reports success or delegates
 * the failure handling to the base class.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Settings;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Services;
using Pos.Windows;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    /// <summary>
    /// Adapter that casts request.PaymentDevice to BraraVoPaymentDevice and forwards to it, so any
    /// other device type fails at the cast.
    /// </summary>
    public class BraraVoPaymentDeviceClient : PaymentDeviceClient
    {
        private delegate PaymentDeviceManagerResult ManagerDelegate();

        /// <summary>
        /// All three dependencies go to the base class; this class keeps no state of its own.
        /// </summary>
        public BraraVoPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            : base(clientInterface, locationSettings, orderingPrintService)
        {
        }

        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            return ((BraraVoPaymentDevice)request.PaymentDevice).Adjust(request);
        }

        /// <summary>
        /// The device is never contacted here, matching the device's own BeginSession, which also
        /// reports success unconditionally.
        /// </summary>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            return new PaymentDeviceBeginSessionResult(PaymentDeviceResultCode.Success);
        }

        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            throw new NotImplementedException();
        }

        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            throw new NotImplementedException();
        }

        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            throw new NotImplementedException();
        }

        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The device ignores the property bag, so passing null is enough.
        /// </summary>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            var initResult = ((BraraVoPaymentDevice)request.PaymentDevice).Initialize(null);
            // A failed initialize keeps its exception message when there is one. A success, or a
            // failure with an empty message, is reported by result code alone.
            if (initResult.ResultCode != PaymentDeviceResultCode.Success && !string.IsNullOrEmpty(initResult.Exception.Message))
            {
                return new PaymentDeviceInitializeResult(initResult.ResultCode, initResult.Exception.Message);
            }

            return new PaymentDeviceInitializeResult(initResult.ResultCode);
        }

        /// <summary>
        /// Each guard checks one link of the chain used below: request, then device, then manager.
        /// A null link fails here with its named argument rather than deeper in the call.
        /// </summary>
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            Pos.Utilities.Guard.ArgumentNotNull(request, "request");
            Pos.Utilities.Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            Pos.Utilities.Guard.ArgumentNotNull(request.PaymentDevice.Manager, "request.PaymentDevice.Manager");

            // This result is only returned on the success path; failures build their own result
            // through ProcessUnsuccessfulResult.
            PaymentDeviceManageResult result = new PaymentDeviceManageResult(PaymentDeviceResultCode.Success);
            var managerResult = ((BraraVoPaymentDevice)request.PaymentDevice).ManageDeviceActions(request);

            // The lambda tells the base class how to build a manage result from a code and a
            // message.
            if (managerResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(request.PaymentDevice, managerResult, (i, j) => new PaymentDeviceManageResult(i, j));

            // Print data is printed before any message is shown. A non-empty message is shown in
            // an error message box, yet the method still reports Success.
            this.Print(managerResult.PrintData);
            var message = managerResult.Message;

            if (!string.IsNullOrEmpty(message))
            {
                Pos.Windows.PosClientMessageBox.Show(message, Pos.Windows.Enums.MessageBoxIconType.Error);
            }

            return result;
        }

        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            return ((BraraVoPaymentDevice)request.PaymentDevice).Refund(request);
        }

        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            throw new NotImplementedException();
        }

        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            return ((BraraVoPaymentDevice)request.PaymentDevice).Sale(request);
        }

        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            throw new NotImplementedException();
        }

        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            throw new NotImplementedException();
        }

        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            // This uses "as" rather than a cast, so a device of another type gives null and a
            // NullReferenceException instead of an InvalidCastException.
            return (request.PaymentDevice as BraraVoPaymentDevice).Void(request);
        }
    }
}
