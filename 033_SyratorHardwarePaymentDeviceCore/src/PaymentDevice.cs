/*
 * Serves as the common base for payment terminal drivers. Callers reach a driver through the
 * IPaymentDevice interface, and each explicit member forwards into Execute. Execute waits for
 * initialization where needed, runs the driver's abstract operation under a process-wide lock and
 * turns exceptions into PaymentDeviceResult codes. A manual-reset event links Initialize to the
 * money-moving calls, which wait up to five seconds for it. BeginSession and EndSession track a
 * session flag around the driver's own session hooks. The nested Parameters type unpacks a
 * requested set of fields from the property bag into typed properties, and small helpers read XML
 * values and write log entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
using Syrator.Hardware.PaymentDevice.Core.Resources;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Logging;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.Core
{
    /// <summary>
    /// Subclasses supply the device work through the abstract members, while this class fixes the
    /// interface surface with its locking, waiting and exception handling. Code that holds a
    /// PaymentDevice reference and calls Sale or another public abstract member directly reaches
    /// the driver without Execute. It then gets neither the lock, nor the initialization wait, nor
    /// the conversion of exceptions into results.
    /// </summary>
    public abstract class PaymentDevice : IPaymentDevice, IDisposable
    {
        /// <summary>
        /// Capability flags each driver reports; the explicit IPaymentDevice getters further down
        /// return these values unchanged.
        /// </summary>
        public abstract bool IsAdjustBaseAmountSupported { get; }
        public abstract bool IsAdjustTipAmountSupported { get; }
        public abstract bool IsCancelSupported { get; }
        public abstract bool IsDraftRequired { get; }
        public abstract bool IsGetCustomerEmailAddressSupported { get; }
        public abstract bool IsGetCustomerPhoneNumberSupported { get; }
        public abstract bool IsPaymentAmountRequired { get; }
        public abstract bool IsRefundPaymentTypeRequired { get; }
        public abstract bool IsSalePaymentTypeRequired { get; }
        public abstract IPaymentDeviceManager Manager { get; }
        public abstract IEnumerable<PaymentDevicePaymentType> SupportedPaymentTypes { get; }

        public abstract PaymentDeviceResult Adjust(IDictionary<string, object> propertyBag);
        /// <summary>
        /// Driver hook behind BeginSession. Within this class its result is returned to the caller
        /// as is, and only a result code of Ok marks the session as started.
        /// </summary>
        protected abstract PaymentDeviceResult ForceNewSessionForNewInvoice(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult Cancel(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult CancelGetCustomerInformation(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult CloseBatch(IDictionary<string, object> propertyBag);
        /// <summary>
        /// Driver hook behind EndSession. It runs only when EndSession is forced or a session is
        /// marked started, and the flag is cleared afterwards whatever this returns.
        /// </summary>
        protected abstract PaymentDeviceResult EndSessionInternal(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult GetCustomerEmailAddress(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult GetCustomerPhoneNumber(IDictionary<string, object> propertyBag);
        /// <summary>
        /// When reached through IPaymentDevice, the completion of this call, successful or not,
        /// releases every caller waiting in EnsureInitialized.
        /// </summary>
        public abstract PaymentDeviceResult Initialize(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult Refund(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult Register(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult Sale(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult SummarizeBatch(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult Unregister(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult VerifyRegistration(IDictionary<string, object> propertyBag);
        public abstract PaymentDeviceResult Void(IDictionary<string, object> propertyBag);

        /// <summary>
        /// Set by the constructor and may be null; the logging helpers below check for that before
        /// writing.
        /// </summary>
        protected ILogger Logger { get; }

        /// <summary>
        /// Upper bound, in milliseconds, that a call needing initialization waits for the event
        /// before running anyway.
        /// </summary>
        private const int _initializedEventMillisecondsTimeout = 5000;
        /// <summary>
        /// Starts unsignaled and is set after an Initialize made through the interface. As a
        /// manual-reset event it stays signaled, so later waits return at once, and nothing in this
        /// class resets it.
        /// </summary>
        private readonly ManualResetEvent _initializedEvent = new ManualResetEvent(false);

        protected PaymentDevice(ILogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Releases the wait handle through the Dispose(bool) pattern, so subclasses can override
        /// Dispose(bool) to free their own resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the managed path disposes the event. After that, a call that waits on it throws
        /// ObjectDisposedException, which Execute catches and returns as an Error result.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _initializedEvent.Dispose();
            }
        }

        /// <summary>
        /// BeginSession sets this to true on an Ok result, and EndSession sets it back to false.
        /// Because the property is virtual, a driver may override the getter, and the explicit
        /// interface property reads through that override.
        /// </summary>
        public virtual bool IsSessionStarted { get; private set; }

        /// <summary>
        /// Blocks the calling thread until Initialize has completed through the interface or the
        /// timeout passes.
        /// </summary>
        private void EnsureInitialized()
        {
            // The boolean returned by WaitOne is not checked, so after 5000 ms the request
            // proceeds whether or not the device was initialized. Example: with Initialize never
            // called, every Sale through the interface pauses five seconds and then runs.
            _initializedEvent.WaitOne(_initializedEventMillisecondsTimeout);
        }

        /// <summary>
        /// Common path for every interface call: an optional wait, then the request runs under the
        /// lock, and any exception becomes a result instead of propagating. On success the
        /// request's own result is passed back unchanged.
        /// </summary>
        protected PaymentDeviceResult Execute(Func<PaymentDeviceResult> request, bool initializationRequired = false)
        {
            try
            {
                // The wait happens before the lock is taken, because Initialize also takes this lock.
                if (initializationRequired)
                {
                    EnsureInitialized();
                }

                // Serialize the requests through the device.
                lock (_lock)
                {
                    // _lock is static, so this one lock is shared by all PaymentDevice instances
                    // in the process. Two drivers therefore cannot run requests at the same time,
                    // and a Cancel made through the interface waits until a running Sale returns
                    // and releases the lock.
                    return request();
                }
            }
            catch (Exception ex) when (ex is COMException || ex is System.IO.IOException || ex is RuntimeBinderException || ex is System.Net.Sockets.SocketException || ex is TimeoutException)
            {
                // COM, I/O, dynamic-binding, socket and timeout failures map to the Exception
                // code. Example: a TimeoutException from a driver's Sale is logged and returned as
                // a result with code Exception, no payload and the exception attached.
                LogError(Messages.UnexpectedException, ex);
                return new PaymentDeviceResult(PaymentDeviceResultCode.Exception, null, ex);
            }
            catch (Exception ex)
            {
                // Every other exception maps to the Error code. This includes a FormatException
                // from GetElementValue, a NotSupportedException from Parameters.UnpackParameters
                // and an ObjectDisposedException from a disposed wait handle.
                LogError(Messages.UnexpectedException, ex);
                return new PaymentDeviceResult(PaymentDeviceResultCode.Error, null, ex);
            }
        }

        /// <summary>
        /// Returns default(T) when the document, its root or the element is missing. Only the first
        /// matching descendant at any depth is read. Convert.ChangeType uses the invariant culture
        /// and throws on text it cannot convert, for example "solmeren" read as int.
        /// </summary>
        protected T GetElementValue<T>(XDocument document, string elementName)
        {
            var value = default(T);
            if (document == null || document.Root == null)
            {
                return value;
            }

            // The string name is converted to an XName with no namespace. Elements under a default
            // xmlns therefore do not match, and the method returns default(T).
            var element = document.Root.Descendants(elementName).FirstOrDefault();
            if (element != null)
            {
                // An element that is present but empty yields an empty string when T is string,
                // while for a numeric T the empty text throws FormatException. Example:
                // <Amount>12.50</Amount> read as decimal gives 12.50m under any current culture.
                value = (T)Convert.ChangeType(element.Value, typeof(T), CultureInfo.InvariantCulture);
            }

            return value;
        }

        protected void LogDiagnostic(string message)
        {
            // Null or empty messages are dropped, as is everything when no logger was supplied.
            if (Logger == null || string.IsNullOrEmpty(message))
            {
                return;
            }

            Logger.LogDebug(message);
        }

        private void LogError(string message, Exception exception = null)
        {
            // Unlike the other two helpers, this one does not filter empty messages; with a null
            // exception only the message is logged.
            Logger?.LogError(exception, message);
        }

        protected void LogInformation(string message)
        {
            // Same guard as LogDiagnostic, but entries are written at Information level.
            if (Logger == null || string.IsNullOrEmpty(message))
            {
                return;
            }

            Logger.LogInformation(message);
        }

        /// <summary>
        /// Drivers pass the fields an operation needs. For example, UnpackParameters(bag,
        /// PaymentDeviceField.TransactionAmount, PaymentDeviceField.Invoice) fills only those two
        /// properties.
        /// </summary>
        protected Parameters UnpackParameters(IDictionary<string, object> propertyBag, params PaymentDeviceField[] fields)
        {
            return Parameters.UnpackParameters(propertyBag, fields);
        }

        /// <summary>
        /// One static lock object for the whole class hierarchy; being private, it is used only by
        /// Execute.
        /// </summary>
        static readonly object _lock = new object();

        public static string NL = Environment.NewLine;

        /// <summary>
        /// Plain holder of typed request values. A property not named in the unpack call keeps its
        /// type's default: null for strings, 0 for amounts and counts, false for flags. A zero
        /// amount can therefore mean either zero or not requested.
        /// </summary>
        public class Parameters
        {
            public static Parameters UnpackParameters(IDictionary<string, object> propertyBag, params PaymentDeviceField[] fields)
            {
                var parameters = new Parameters();
                // A fresh packager wraps the caller's property bag on each call; how a missing or
                // mistyped entry is read is decided by PaymentDevicePackager.
                var packager = new PaymentDevicePackager(propertyBag);
                // Fields are read in the order given. Listing the same field twice reads it twice,
                // and the last value stands.
                foreach (var field in fields)
                {
                    switch (field)
                    {
                        case PaymentDeviceField.AccountNumber:
                            parameters.AccountNumber = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.AcquirerReferenceData:
                            parameters.AcquirerReferenceData = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.AdditionalTenderName:
                            parameters.AdditionalTenderName = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.ApprovalNumber:
                            parameters.ApprovalNumber = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.AuthorizationCode:
                            parameters.AuthorizationCode = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.BackendReference:
                            parameters.BackendReference = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.ReturnBackendReference:
                            parameters.ReturnBackendReference = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.BatchNumber:
                            parameters.BatchNumber = packager.Unpack<uint>(field);
                            break;
                        case PaymentDeviceField.CardInputMethod:
                            parameters.CardInputMethod = packager.Unpack<CardInputMethod>(field);
                            break;
                        case PaymentDeviceField.ComPort:
                            parameters.ComPort = packager.Unpack<byte>(field);
                            break;
                        case PaymentDeviceField.CompletePreAuthTransactions:
                            parameters.CompletePreAuthTransactions = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.CreditRefundAmount:
                            parameters.CreditRefundAmount = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.CreditRefundCount:
                            parameters.CreditRefundCount = packager.Unpack<uint>(field);
                            break;
                        case PaymentDeviceField.CreditSaleAmount:
                            parameters.CreditSaleAmount = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.CreditSaleCount:
                            parameters.CreditSaleCount = packager.Unpack<uint>(field);
                            break;
                        case PaymentDeviceField.DebitRefundAmount:
                            parameters.DebitRefundAmount = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.DebitRefundCount:
                            parameters.DebitRefundCount = packager.Unpack<uint>(field);
                            break;
                        case PaymentDeviceField.DebitSaleAmount:
                            parameters.DebitSaleAmount = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.DebitSaleCount:
                            parameters.DebitSaleCount = packager.Unpack<uint>(field);
                            break;
                        case PaymentDeviceField.EmailAddress:
                            parameters.EmailAddress = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.EntryCode:
                            parameters.EntryCode = packager.Unpack<ushort>(field);
                            break;
                        case PaymentDeviceField.ForceOffline:
                            parameters.ForceOffline = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.Hostname:
                            parameters.Hostname = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.Invoice:
                            parameters.Invoice = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.IsDonationRoundUpEnabled:
                            parameters.IsDonationRoundUpEnabled = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.IsRefund:
                            parameters.IsRefund = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.SwipeAheadEnabled:
                        // Both field names fill IsSwipeAheadEnabled; if a caller lists both,
                        // whichever comes later in fields wins.
                        case PaymentDeviceField.IsSwipeAheadEnabled:
                            parameters.IsSwipeAheadEnabled = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.MaxTransactions:
                            parameters.MaxTransactions = packager.Unpack<short>(field);
                            break;
                        case PaymentDeviceField.MerchantId:
                            parameters.MerchantId = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.OfflineTransactionPurchaseLimit:
                            parameters.OfflineTransactionPurchaseLimit = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.OrderDetails:
                            parameters.OrderDetails = packager.Unpack<IPaymentDeviceOrderDetails>(field);
                            break;
                        case PaymentDeviceField.OriginalTransactionType:
                            parameters.OriginalTransactionType = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.PaymentType:
                            parameters.PaymentType = packager.Unpack<PaymentDevicePaymentType>(field);
                            break;
                        case PaymentDeviceField.PreAuthEnabled:
                            parameters.PreAuthEnabled = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.POSPackageID:
                            parameters.POSPackageID = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.PhoneNumber:
                            parameters.PhoneNumber = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.ProcessData:
                            parameters.ProcessData = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.ProcessorType:
                            parameters.ProcessorType = packager.Unpack<PaymentDeviceProcessorType>(field);
                            break;
                        case PaymentDeviceField.PromptForTip:
                            parameters.PromptForTip = packager.Unpack<bool>(field);
                            break;
                        case PaymentDeviceField.Port:
                            parameters.Port = packager.Unpack<ushort>(field);
                            break;
                        case PaymentDeviceField.RecordNumber:
                            parameters.RecordNumber = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.ReferenceNumber:
                            parameters.ReferenceNumber = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.SecureDeviceValue:
                            parameters.SecureDeviceValue = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.TerminalId:
                            parameters.TerminalId = packager.Unpack<string>(field);
                            break;
                        case PaymentDeviceField.TipAmount:
                            parameters.TipAmount = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.TransactionAmount:
                            parameters.TransactionAmount = packager.Unpack<decimal>(field);
                            break;
                        case PaymentDeviceField.TransactionCount:
                            parameters.TransactionCount = packager.Unpack<ulong>(field);
                            break;
                        case PaymentDeviceField.TransactionId:
                            parameters.TransactionId = packager.Unpack<uint>(field);
                            break;
                        case PaymentDeviceField.UseManualEntry:
                            parameters.UseManualEntry = packager.Unpack<bool>(field);
                            break;
                        default:
                            // Any field not handled above stops the whole unpack with
                            // NotSupportedException, and Execute turns that into an Error result.
                            throw new NotSupportedException(string.Format(Messages.UnableToUnpack, field.ToString()));
                    }
                }
                return parameters;
            }

            public string AccountNumber { get; set; }
            public string AcquirerReferenceData { get; set; }
            public string AdditionalTenderName { get; set; }
            public string ApprovalNumber { get; set; }
            public string AuthorizationCode { get; set; }
            public string BackendReference { get; set; }
            public string ReturnBackendReference { get; set; }
            public uint BatchNumber { get; set; }
            public CardInputMethod CardInputMethod { get; set; }
            public bool CompletePreAuthTransactions { get; set; }
            public byte ComPort { get; set; }
            public decimal CreditRefundAmount { get; set; }
            public uint CreditRefundCount { get; set; }
            public decimal CreditSaleAmount { get; set; }
            public uint CreditSaleCount { get; set; }
            public decimal DebitRefundAmount { get; set; }
            public uint DebitRefundCount { get; set; }
            public decimal DebitSaleAmount { get; set; }
            public uint DebitSaleCount { get; set; }
            public string EmailAddress { get; set; }
            public ushort EntryCode { get; set; }
            public decimal ExtendedPrice { get; set; }
            public bool ForceOffline { get; set; }
            public string Hostname { get; set; }
            public string Invoice { get; set; }
            public bool IsDonationRoundUpEnabled { get; set; }
            public bool IsRefund { get; set; }
            public bool IsSwipeAheadEnabled { get; set; }
            public short MaxTransactions { get; set; }
            public string MerchantId { get; set; }
            public IPaymentDeviceOrderDetails OrderDetails { get; set; }
            public decimal OfflineTransactionPurchaseLimit { get; set; }
            public string OriginalTransactionType { get; set; }
            public PaymentDevicePaymentType PaymentType { get; set; }
            public string PhoneNumber { get; set; }
            public ushort Port { get; set; }
            public string POSPackageID { get; set; }
            public bool PreAuthEnabled { get; set; }
            public string ProcessData { get; set; }
            public PaymentDeviceProcessorType ProcessorType { get; set; }
            public bool PromptForTip { get; set; }
            public string RecordNumber { get; set; }
            public string ReferenceNumber { get; set; }
            public ushort SecondaryPort { get; set; }
            public string SecureDeviceValue { get; set; }
            public string TerminalId { get; set; }
            public decimal TipAmount { get; set; }
            public int? Timeout { get; set; }
            public decimal TransactionAmount { get; set; }
            public ulong TransactionCount { get; set; }
            public uint TransactionId { get; set; }
            public bool UseManualEntry { get; set; }
        }

        /// <summary>
        /// Explicit interface members. The capability getters here return the abstract properties
        /// unchanged, without locking or waiting.
        /// </summary>
        bool IPaymentDevice.IsAdjustBaseAmountSupported
        {
            get
            {
                return this.IsAdjustBaseAmountSupported;
            }
        }

        bool IPaymentDevice.IsAdjustTipAmountSupported
        {
            get
            {
                return this.IsAdjustTipAmountSupported;
            }
        }

        bool IPaymentDevice.IsCancelSupported
        {
            get
            {
                return this.IsCancelSupported;
            }
        }

        bool IPaymentDevice.IsDraftRequired
        {
            get
            {
                return this.IsDraftRequired;
            }
        }

        bool IPaymentDevice.IsGetCustomerEmailAddressSupported
        {
            get
            {
                return this.IsGetCustomerEmailAddressSupported;
            }
        }

        bool IPaymentDevice.IsGetCustomerPhoneNumberSupported
        {
            get
            {
                return this.IsGetCustomerPhoneNumberSupported;
            }
        }

        bool IPaymentDevice.IsPaymentAmountRequired
        {
            get
            {
                return this.IsPaymentAmountRequired;
            }
        }

        bool IPaymentDevice.IsRefundPaymentTypeRequired
        {
            get
            {
                return this.IsRefundPaymentTypeRequired;
            }
        }

        bool IPaymentDevice.IsSalePaymentTypeRequired
        {
            get
            {
                return this.IsSalePaymentTypeRequired;
            }
        }

        /// <summary>
        /// Reads through the virtual property, so a driver's override decides what interface
        /// callers see.
        /// </summary>
        bool IPaymentDevice.IsSessionStarted
        {
            get
            {
                return this.IsSessionStarted;
            }
        }

        IPaymentDeviceManager IPaymentDevice.Manager
        {
            get
            {
                return this.Manager;
            }
        }

        /// <summary>
        /// Always returns Legacy, and because the property is not virtual a driver cannot change it
        /// by overriding.
        /// </summary>
        public PaymentDeviceFlowType FlowType
        {
            get { return PaymentDeviceFlowType.Legacy; }
        }

        IEnumerable<PaymentDevicePaymentType> IPaymentDevice.SupportedPaymentTypes
        {
            get
            {
                return this.SupportedPaymentTypes;
            }
        }

        /// <summary>
        /// Inside the lambda, this.Adjust binds to the public abstract member rather than back to
        /// this explicit implementation, so there is no recursion. The true argument makes the call
        /// wait for initialization, as do CloseBatch, Refund, Sale, SummarizeBatch and Void.
        /// </summary>
        PaymentDeviceResult IPaymentDevice.Adjust(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Adjust(propertyBag), true);
        }

        /// <summary>
        /// BeginSession, Cancel, CaptureCardData, EndSession, the two customer-information calls,
        /// Register, Unregister and VerifyRegistration take the lock without waiting for
        /// initialization.
        /// </summary>
        PaymentDeviceResult IPaymentDevice.BeginSession(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.BeginSession(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.Cancel(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Cancel(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.CaptureCardData(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.CaptureCardData(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.CloseBatch(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.CloseBatch(propertyBag), true);
        }

        /// <summary>
        /// Goes through EndSession with forceEndSession left false. An interface caller without a
        /// started session therefore gets Ok without the driver being contacted.
        /// </summary>
        PaymentDeviceResult IPaymentDevice.EndSession(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.EndSession(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.GetCustomerEmailAddress(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.GetCustomerEmailAddress(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.GetCustomerPhoneNumber(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.GetCustomerPhoneNumber(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.Initialize(IDictionary<string, object> propertyBag)
        {
            // Runs without the initialization wait, since that wait exists for this very call to
            // finish.
            var deviceResult = Execute(() => this.Initialize(propertyBag));

            // Set after Execute returns even when the result is Error or Exception, because
            // Execute catches every exception. Waiting calls are released either way.
            _initializedEvent.Set();
            return deviceResult;
        }

        PaymentDeviceResult IPaymentDevice.Refund(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Refund(propertyBag), true);
        }

        PaymentDeviceResult IPaymentDevice.Register(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Register(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.Sale(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Sale(propertyBag), true);
        }

        PaymentDeviceResult IPaymentDevice.SummarizeBatch(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.SummarizeBatch(propertyBag), true);
        }

        PaymentDeviceResult IPaymentDevice.Unregister(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Unregister(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.VerifyRegistration(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.VerifyRegistration(propertyBag));
        }

        PaymentDeviceResult IPaymentDevice.Void(IDictionary<string, object> propertyBag)
        {
            return Execute(() => this.Void(propertyBag), true);
        }

        /// <summary>
        /// A non-Ok result leaves IsSessionStarted as it was, so a failed attempt after a
        /// successful one still reads as started.
        /// </summary>
        public PaymentDeviceResult BeginSession(IDictionary<string, object> propertyBag)
        {
            var deviceResult = ForceNewSessionForNewInvoice(propertyBag);
            if (deviceResult.ResultCode == PaymentDeviceResultCode.Ok)
            {
                IsSessionStarted = true;
            }
            return deviceResult;
        }

        /// <summary>
        /// Default for drivers without a separate card-capture step: it reports Ok and does
        /// nothing.
        /// </summary>
        public virtual PaymentDeviceResult CaptureCardData(IDictionary<string, object> propertyBag) => new PaymentDeviceResult(PaymentDeviceResultCode.Ok);

        /// <summary>
        /// Example: with no session started, EndSession(bag) returns Ok immediately, while
        /// EndSession(bag, true) still calls EndSessionInternal.
        /// </summary>
        public PaymentDeviceResult EndSession(IDictionary<string, object> propertyBag, bool forceEndSession = false)
        {
            PaymentDeviceResult deviceResult = new PaymentDeviceResult(PaymentDeviceResultCode.Ok);

            if (forceEndSession || this.IsSessionStarted)
            {
                deviceResult = EndSessionInternal(propertyBag);
                // Cleared whatever EndSessionInternal returned. Even after a failed end the flag
                // is false, and a second EndSession without force does nothing.
                IsSessionStarted = false;
            }
            return deviceResult;
        }

        /// <summary>
        /// The default yields an empty string; drivers that read EMV data override it.
        /// </summary>
        public virtual string ExtractEMVData(NameValuePairs emvData) => string.Empty;

        /// <summary>
        /// The default reports Ok without sending anything to the device.
        /// </summary>
        public virtual PaymentDeviceResult UploadOrderDetails(IDictionary<string, object> propertyBag) => new PaymentDeviceResult(PaymentDeviceResultCode.Ok);
    }
}
