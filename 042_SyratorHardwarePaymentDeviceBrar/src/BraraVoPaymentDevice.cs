/*
 * Adapts a payment terminal SDK to the generic payment device interface. Each typed operation
 * (sale, pre-auth, void, refund, tip adjust, close transaction, user input, card BIN, gift card
 * actions) passes its request object straight to IBraraVoExternalSDK.ProcessRequest with matching
 * request and response type arguments and returns the SDK's typed response unchanged. The SDK is
 * either injected or built with a shared XML serializer and a request policy provider; when built,
 * it is also registered in the global service provider, where BraraVoPaymentDeviceListener
 * resolves it. Initialize must succeed before requests are sent, and Terminate or Dispose ends the
 * SDK session.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.BraraVo.Request;
using Syrator.Hardware.PaymentDevice.BraraVo.Policies;
using Syrator.Services;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Syrator.Hardware.PaymentDevice.BraraVo
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class BraraVoPaymentDevice : IBraraVoPaymentDevice
    {
        /// <summary>
        /// The single SDK instance that every typed operation, Initialize, Terminate, Dispose and
        /// WaitForLastRequestToClose go through; set once by a constructor and nulled only by the
        /// finalizer.
        /// </summary>
        private IBraraVoExternalSDK _braraVoExternalSdk;
        /// <summary>
        /// Created per device; in the factory constructor the same instance is passed into the SDK,
        /// so requests and responses are converted to XML by this object.
        /// </summary>
        private readonly BraraVoRequestResponseXMLSerializer _serializer;

        public event Action<string> PaymentProcessingEvent;

        public ILogger Logger { get; }

        /// <summary>
        /// Uses the supplied SDK as is and does not register it globally, so a listener created
        /// afterwards cannot resolve it through the service provider from this constructor.
        /// </summary>
        public BraraVoPaymentDevice(IBraraVoExternalSDK externalSDK, ILogger logger)
        {
            _serializer = new BraraVoRequestResponseXMLSerializer();
            _braraVoExternalSdk = externalSDK;
            Logger = logger;
        }

        public BraraVoPaymentDevice(ILoggerFactory loggerFactory, [CanBeNull] object extraData)
        {
            _serializer = new BraraVoRequestResponseXMLSerializer();
            var requestPolicyProvider = new ADSDKRequestPolicyProvider(loggerFactory);
            // extraData is optional; a null value reaches the SDK as a null string, otherwise its
            // ToString() text is passed.
            _braraVoExternalSdk = new BraraVoExternalSDK(_serializer, loggerFactory, requestPolicyProvider, extraData?.ToString());
            Logger = loggerFactory.CreateLogger<BraraVoPaymentDevice>();

            // Overwrites any earlier registration, so the most recently built device's SDK is the
            // one a later-constructed BraraVoPaymentDeviceListener resolves in its constructor.
            Services.ServiceProvider.Instance.RegisterInstance(_braraVoExternalSdk, AlreadyRegisteredBehaviors.OverwriteIfExists);
        }

        ~BraraVoPaymentDevice()
        {
            _braraVoExternalSdk.Exit();
            _braraVoExternalSdk = null;
        }

        public bool IsAdjustBaseAmountSupported => false;

        public bool IsAdjustTipAmountSupported => true;

        /// <summary>
        /// The getter-only properties here are never assigned in this class, so the flags stay
        /// false and Manager and SupportedPaymentTypes stay null.
        /// </summary>
        public bool IsCancelSupported { get; }

        public bool IsDraftRequired { get; }

        public bool IsGetCustomerEmailAddressSupported { get; }

        public bool IsGetCustomerPhoneNumberSupported => true;

        public bool IsPaymentAmountRequired => true;

        public bool IsRefundPaymentTypeRequired { get; }

        public bool IsSalePaymentTypeRequired { get; }

        public bool IsSessionStarted { get; }

        public IPaymentDeviceManager Manager { get; }

        public IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes { get; }

        public PaymentDeviceFlowType FlowType => PaymentDeviceFlowType.New;

        public PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public BraraVoTransResponse Adjust(BraraVoAdjustTipRequest adjustTipRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoAdjustTipRequest, BraraVoTransResponse>(adjustTipRequest);
        }

        /// <summary>
        /// Reports success without contacting the SDK; EndSession does the same, so the session
        /// calls impose no ordering on the typed operations.
        /// </summary>
        public PaymentDeviceResult BeginSession(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success);
        }

        public PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag)
        {
            // Indexing propertyBag directly would throw for a missing key; TryGetValue leaves
            // emvData null instead, which becomes an empty CloseReasonCode below. A null
            // propertyBag itself throws here.
            propertyBag.TryGetValue(Payment.Common.PaymentDeviceField.EMVData.ToString(), out var emvData);
            // POSID and CCTID are always sent as "1"; only the reason code varies with the
            // caller's input.
            var closeTransactionRequest = new BraraVoCloseTransactionRequest
            {
                POSID = "1",
                CCTID = "1",
                CloseReasonCode = emvData == null ? "" : emvData.ToString()
            };
            // The close response is discarded, so Cancel reports Success whenever ProcessRequest
            // returns; exceptions from the SDK propagate to the caller.
            CloseTransaction(closeTransactionRequest);
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success);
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

        public BraraVoCloseTransactionResponse CloseTransaction(BraraVoCloseTransactionRequest closeTransactionRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoCloseTransactionRequest, BraraVoCloseTransactionResponse>(closeTransactionRequest);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// With disposing true the SDK is disposed; a false call does nothing, so no cleanup runs
        /// through this path from unmanaged contexts.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _braraVoExternalSdk.Dispose();
            }
        }

        public PaymentDeviceResult EndSession(IDictionary<string, object> propertyBag)
        {
            return new PaymentDeviceResult(Payment.Common.PaymentDeviceResultCode.Success);
        }

        /// <summary>
        /// Builds receipt text as one "LABEL: value" line per field, in a fixed order, skipping
        /// fields whose value is null or empty. For example, ApprovalCode "A12" and BatchNumber "7"
        /// with all else empty yields "APPROVAL: A12" and "BATCH #: 7" each followed by a newline;
        /// an all-empty input returns an empty string.
        /// </summary>
        public string ExtractEMVData(Syrator.NameValuePairs emvData)
        {
            var sb = new StringBuilder();
            var approval = emvData.GetValue(Payment.Common.PaymentDeviceField.ApprovalCode.ToString());
            if (!string.IsNullOrEmpty(approval))
            {
                sb.AppendLine("APPROVAL: " + approval);
            }
            var posRef = emvData.GetValue(Payment.Common.PaymentDeviceField.TransactionID.ToString());
            if (!string.IsNullOrEmpty(posRef))
            {
                sb.AppendLine("POS REF: " + posRef);
            }
            var belteTraRef = emvData.GetValue(Payment.Common.PaymentDeviceField.ReferenceNumber.ToString());
            if (!string.IsNullOrEmpty(belteTraRef))
            {
                sb.AppendLine("BELTETRA REF: " + belteTraRef);
            }
            var aid = emvData.GetValue(Payment.Common.PaymentDeviceField.ApplicationID.ToString());
            if (!string.IsNullOrEmpty(aid))
            {
                sb.AppendLine("AID: " + aid);
            }
            var tvr = emvData.GetValue(Payment.Common.PaymentDeviceField.TerminalVerificationResults.ToString());
            if (!string.IsNullOrEmpty(tvr))
            {
                sb.AppendLine("TVR: " + tvr);
            }
            var tsi = emvData.GetValue(Payment.Common.PaymentDeviceField.TransactionStatusIndicator.ToString());
            if (!string.IsNullOrEmpty(tsi))
            {
                sb.AppendLine("TSI: " + tsi);
            }
            var appLabel = emvData.GetValue(Payment.Common.PaymentDeviceField.ApplicationLabel.ToString());
            if (!string.IsNullOrEmpty(appLabel))
            {
                sb.AppendLine("APP LABEL: " + appLabel);
            }
            var batchNumb = emvData.GetValue(Payment.Common.PaymentDeviceField.BatchNumber.ToString());
            if (!string.IsNullOrEmpty(batchNumb))
            {
                sb.AppendLine("BATCH #: " + batchNumb);
            }
            // The ENTRY METHOD line is filled from the CardType field.
            var entryMethod = emvData.GetValue(Payment.Common.PaymentDeviceField.CardType.ToString());
            if (!string.IsNullOrEmpty(entryMethod))
            {
                sb.AppendLine("ENTRY METHOD: " + entryMethod);
            }
            var verifiedFlags = emvData.GetValue(Payment.Common.PaymentDeviceField.CardholderVerificationMethod.ToString());
            if (!string.IsNullOrEmpty(verifiedFlags))
            {
                // Only "1", "2" and "3" add a verification line; any other non-empty value adds
                // nothing.
                switch (verifiedFlags)
                {
                    case "1":
                        sb.AppendLine("SIGNATURE VERIFIED: Yes");
                        break;
                    case "2":
                        sb.AppendLine("PIN VERIFIED: Yes");
                        break;
                    case "3":
                        sb.AppendLine("PIN AND SIGNATURE VERIFIED: Yes");
                        break;
                    default: break;
                }
            }

            return sb.ToString();
        }

        public PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public BraraVoGetUserInputResponse GetUserInput(BraraVoGetUserInputRequest getUserInputRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoGetUserInputRequest, BraraVoGetUserInputResponse>(getUserInputRequest);
        }
        public BraraVoGetCardBINResponse GetCardBin(BraraVoGetCardBINRequest getCardBinRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoGetCardBINRequest, BraraVoGetCardBINResponse>(getCardBinRequest);
        }

        /// <summary>
        /// An empty or whitespace message from the SDK means success. Any other text is wrapped in
        /// an Exception and the result code becomes Error; for instance, "port busy" yields Error
        /// with an exception whose message is "port busy". Nothing is thrown here for a failed
        /// initialization.
        /// </summary>
        public PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag)
        {
            var responseCode = Payment.Common.PaymentDeviceResultCode.Success;
            var errmessage = _braraVoExternalSdk.Initialize();

            Exception ex = null;

            if (!string.IsNullOrWhiteSpace(errmessage))
            {
                ex = new Exception(errmessage);
                responseCode = Payment.Common.PaymentDeviceResultCode.Error;
            }

            return new PaymentDeviceResult(responseCode, null, ex);
        }

        public PaymentDeviceResult Refund(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public BraraVoTransResponse Refund(BraraVoRefundRequest refundRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoRefundRequest, BraraVoTransResponse>(refundRequest);
        }

        public PaymentDeviceResult Register(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult Sale(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sale, GiftCardSale and PreAuth all call ProcessRequest with the same request and
        /// response types, so the type arguments alone do not tell the SDK which operation is
        /// meant; that has to come from the request's contents.
        /// </summary>
        public BraraVoTransResponse Sale(BraraVoTransRequest transRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoTransRequest, BraraVoTransResponse>(transRequest);
        }

        public PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calls Exit on the SDK but leaves the field set, unlike the finalizer; Dispose instead
        /// calls the SDK's Dispose.
        /// </summary>
        public void Terminate()
        {
            _braraVoExternalSdk.Exit();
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

        public PaymentDeviceResult Void(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public BraraVoTransResponse Void(BraraVoVoidRequest voidRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoVoidRequest, BraraVoTransResponse>(voidRequest);
        }

        /// <summary>
        /// The default of -1 waits without a time limit. WaitOne's result is discarded, so a caller
        /// cannot tell whether the SDK signalled completion or the timeout elapsed.
        /// </summary>
        public void WaitForLastRequestToClose(int timeoutMilliseconds = -1)
        {
            _braraVoExternalSdk.LastRequestComplete.WaitOne(timeoutMilliseconds);
        }

        #region Gift Card Members

        public PaymentDeviceResult GiftCardActivate(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Activation is sent as a gift card issue request and answered with the common transaction
        /// response type.
        /// </summary>
        public BraraVoTransResponse GiftCardActivate(BraraVoGiftCardIssueRequest transRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoGiftCardIssueRequest, BraraVoTransResponse>(transRequest);
        }

        public PaymentDeviceResult GiftCardAdjust(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult GiftCardCashOut(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public BraraVoTransResponse GiftCardCashOut(BraraVoGiftCardCashOutRequest giftCardCashOutRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoGiftCardCashOutRequest, BraraVoTransResponse>(giftCardCashOutRequest);
        }

        public PaymentDeviceResult GiftCardCheckBalance(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public BraraVoTransResponse GiftCardCheckBalance(BraraVoGiftCardCheckBalanceRequest giftCardCheckBalanceRequest)
        {
            // Balance checks return the same BraraVoTransResponse type as sales; the balance, if
            // any, is read from that response by the caller.
            var responseObject = _braraVoExternalSdk.ProcessRequest<BraraVoGiftCardCheckBalanceRequest, BraraVoTransResponse>(giftCardCheckBalanceRequest);

            return responseObject;
        }

        public PaymentDeviceResult GiftCardRefund(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        public PaymentDeviceResult GiftCardReload(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public BraraVoTransResponse GiftCardReload(BraraVoGiftCardReloadRequest giftCardReloadRequest)
        {
            var responseObject = _braraVoExternalSdk.ProcessRequest<BraraVoGiftCardReloadRequest, BraraVoTransResponse>(giftCardReloadRequest);

            return responseObject;
        }

        public PaymentDeviceResult GiftCardSale(IDictionary<string, object> propertyBag)
        {
            throw new NotSupportedException();
        }

        public BraraVoTransResponse GiftCardSale(BraraVoTransRequest transRequest)
        {
            var responseObject = _braraVoExternalSdk.ProcessRequest<BraraVoTransRequest, BraraVoTransResponse>(transRequest);

            return responseObject;
        }

        public PaymentDeviceResult GiftCardVoid(IDictionary<string, object> propertyBag)
        {
            throw new NotImplementedException();
        }

        #endregion

        public BraraVoTransResponse PreAuth(BraraVoTransRequest transRequest)
        {
            return _braraVoExternalSdk.ProcessRequest<BraraVoTransRequest, BraraVoTransResponse>(transRequest);
        }
    }
}
