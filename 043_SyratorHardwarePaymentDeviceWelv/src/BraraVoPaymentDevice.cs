/*
 * Payment device that hands each card operation to a provider chosen from terminal settings and
 * prints receipts for the operations that succeed. The constructor builds the provider and the
 * print service once, and the device keeps both for its whole life. Adjust, Refund, Sale and Void
 * share one pattern. The provider runs the transaction; a failed result is logged and returned
 * unprinted; a successful one is passed to the print service with the matching receipt type.
 * Session, initialize and manage calls go straight to the provider, except BeginSession, which
 * answers success by itself.
 */
using System;
using System.Collections.Generic;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.WelvaVio.DCDirect.BusinessLogic;
using Syrator.Hardware.PaymentDevice.WelvaVio.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Microsoft.Extensions.Logging;
using Syrator.Services;
using Syrator.Settings;
using Payment.Common;
using Pos.Settings;
using Pos.Utilities;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.WelvaVio
{
    public class BraraVoPaymentDevice : IBraraVoPaymentDevice, IPaymentDevice
    {
        private readonly IBraraVoProvider _braraVoProvider;
        private readonly IBraraVoPrintService _braraVoPrintService;


        /// <summary>
        /// The factory resolves its dependencies from the service provider and reads settings for
        /// the current terminal. GetProvider returns null for any provider type other than
        /// DCDirect, and then every member that forwards to _braraVoProvider throws
        /// NullReferenceException when called.
        /// </summary>
        public BraraVoPaymentDevice(ILoggerFactory loggerFactory)
        {
            Logger = loggerFactory.CreateLogger<BraraVoPaymentDevice>();
            _braraVoProvider = new BraraVoProviderFactory().GetProvider(loggerFactory);
            _braraVoPrintService = new BraraVoPrintService(loggerFactory);
        }

        #region Logging Properties

        public ILogger Logger { get; }

        #endregion

        #region Lifecycle Capabilities

        /// <summary>
        /// These fixed capability answers tell the host what it may ask for. Tip amounts can be
        /// adjusted but base amounts cannot, and sales and refunds must carry an amount and refunds
        /// a payment type.
        /// </summary>
        public bool IsAdjustBaseAmountSupported
        {
            get { return false; }
        }

        public bool IsAdjustTipAmountSupported
        {
            get { return true; }
        }

        public bool IsCancelSupported { get; }

        public bool IsDraftRequired { get; }

        public bool IsGetCustomerEmailAddressSupported
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsGetCustomerPhoneNumberSupported
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsPaymentAmountRequired
        {
            get { return true; }
        }

        public bool IsRefundPaymentTypeRequired
        {
            get { return true; }
        }

        public bool IsSalePaymentTypeRequired { get; }

        public bool IsSessionStarted { get; }

        /// <summary>
        /// The manager comes from the provider, so it is whatever the provider exposes at the
        /// moment of reading. The client's Manage guards that it is not null.
        /// </summary>
        public IPaymentDeviceManager Manager => _braraVoProvider.Manager;

        public IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes { get; }

        public PaymentDeviceFlowType FlowType
        {
            get { return PaymentDeviceFlowType.New; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The provider does the work. Only a Success result leads to an ADJUST receipt; any other
        /// code is logged as a warning and handed back untouched, so the caller sees the provider's
        /// code and message.
        /// </summary>
        public PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest adjustTipRequest)
        {
            var result = _braraVoProvider.Adjust(adjustTipRequest);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                Logger.LogWarning($"{nameof(Adjust)}: Adjust Tip transaction is unsuccessful with ResultCode: {result.ResultCode} and Message: {result.Message}");
                return result;
            }

            Logger.LogInformation(nameof(Adjust) + ": Calling ProcessReceipt");

            _braraVoPrintService.ProcessReceipt(ReceiptType.ADJUST, result);
            return result;
        }

        public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest adjustTipRequest)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The device needs no session setup, so this never calls the provider and always reports
        /// Success.
        /// </summary>
        public PaymentDeviceResult BeginSession(IDictionary<string, object> propertyBag)
        {
            //nothing to do
            return new PaymentDeviceResult(PaymentDeviceResultCode.Success);
        }

        public PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike BeginSession, ending a session reaches the provider and passes the property bag
        /// through.
        /// </summary>
        public PaymentDeviceResult EndSession(IDictionary<string, object> propertyBag)
        {
            return _braraVoProvider.EndSession(propertyBag);
        }

        public string ExtractEMVData(NameValuePairs emvData)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The property bag is not used; the client calls this with null, and the provider
        /// initializes from the settings it was built with.
        /// </summary>
        public PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            return _braraVoProvider.Initialize();
        }

        /// <summary>
        /// Same flow as Adjust: a failed refund returns without a receipt, and a successful one
        /// prints a REFUND receipt before the result is returned.
        /// </summary>
        public PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest refundRequest)
        {
            var result = _braraVoProvider.Refund(refundRequest);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                Logger.LogWarning($"{nameof(Refund)}: Refund transaction is unsuccessful with ResultCode: {result.ResultCode} and Message: {result.Message}");
                return result;
            }

            Logger.LogInformation(nameof(Refund) + ": Calling ProcessReceipt");

            _braraVoPrintService.ProcessReceipt(ReceiptType.REFUND, result);
            return result;
        }

        public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest refundRequest)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A successful sale prints a SALE receipt only when its amount is non-zero. For example, a
        /// sale whose result Amount is 0.00 is returned with no receipt, although the "Calling
        /// ProcessReceipt" line is still logged.
        /// </summary>
        public PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest transRequest)
        {
            var result = _braraVoProvider.Sale(transRequest);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                Logger.LogWarning($"{nameof(Sale)}: Sale transaction is unsuccessful with ResultCode: {result.ResultCode} and Message: {result.Message}");
                return result;
            }

            Logger.LogInformation(nameof(Sale) + ": Calling ProcessReceipt");

            // The check compares the amount with exactly zero; any non-zero amount, including a
            // negative one, prints.
            if (result.Amount != 0.00M)
            {
                _braraVoPrintService.ProcessReceipt(ReceiptType.SALE, result);
            }

            return result;
        }

        public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest transRequest)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same flow as Refund, with a VOID receipt printed only after the provider reports
        /// Success.
        /// </summary>
        public PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest voidRequest)
        {
            var result = _braraVoProvider.Void(voidRequest);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                Logger.LogWarning($"{nameof(Void)}: Void transaction is unsuccessful with ResultCode: {result.ResultCode} and Message: {result.Message}");
                return result;
            }

            Logger.LogInformation(nameof(Void) + ": Calling ProcessReceipt");

            _braraVoPrintService.ProcessReceipt(ReceiptType.VOID, result);
            return result;
        }

        public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest voidRequest)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// This forwards the manage request unchanged. The client turns the returned result into
        /// print output, a message box or an unsuccessful-result response.
        /// </summary>
        public PaymentDeviceManagerResult ManageDeviceActions(PaymentDeviceManageRequest request)
        {
            return _braraVoProvider.ManageDeviceActions(request);
        }
    }
}
