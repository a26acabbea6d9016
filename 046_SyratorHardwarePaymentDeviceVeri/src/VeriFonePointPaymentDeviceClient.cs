/*
 * Translates point-of-sale payment requests into property bags for a VeriFone Point device and
 * maps the device's replies back into typed POS results. Each operation follows the same path:
 * check the request, pack fields with PaymentDevicePackager, call the matching method on the
 * request's device, and on a non-success code hand the raw result to the base class's
 * ProcessUnsuccessfulResult; on success it unpacks amounts, card and transaction data into
 * NameValuePairs and mirrors them through PaymentDevicePacker. Settings loaded once at
 * construction drive tenders, pre-auth, swipe-ahead, charity round-up and SAF messaging. Instance
 * state carries across calls: the detected reader kind used by card capture and the time of the
 * last SAF notice. Cash sales and cash voids also set and clear tax exemption on the current
 * order, and several operations print device-supplied receipts in the configured number of copies.
 */
namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    using Pos.Utilities;
    using Syrator.Credit;
    using Syrator.Hardware.PaymentDevice.Core;
    using Syrator.Hardware.PaymentDevice.VeriFonePoint.Properties;
    using Syrator.Integration.Settings;
    using Syrator.Services;
    using Microsoft.Extensions.Logging;
    using Payment.Common;
    using Payment.Common.Structures.GiftProcessor;
    using Pos.State.Ordering;
    using Pos.Windows;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// This class handles communications for Orderpad to Payment Device.
    /// </summary>
    public class VeriFonePointPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient
    {
        /// <summary>
        /// Holds the device type for the connection.
        /// </summary>
        private VeriFoneDeviceType _deviceType;

        /// <summary>
        /// Set once by the constructor, which rejects null, and queried again at call time for gift
        /// card, gift provider, SvsGiftSettings and credit card option settings. Because it is a
        /// public field, outside code can also replace it after construction.
        /// </summary>
        public IIntegrationSettingsFactory _integrationSettingsFactory;
        /// <summary>
        /// May stay null when no service provider or logger factory is registered, which is why
        /// every log call below uses the null-conditional operator.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Holds the VeriFonePoint settings.
        /// </summary>
        private VerifonePointPaymentDeviceSettings _verifonePointSettings;

        /// <summary>
        /// Time of the last SAF notice shown by Sale. It starts at DateTime's default value, so the
        /// first SAF sale on a new instance always passes the interval check; separate client
        /// instances throttle independently.
        /// </summary>
        private DateTime _lastSAFTransaction;
        /// <summary>
        /// Source of the order that Sale, VoidInternal, Activate and Reload act on, always reached
        /// through the virtual GetCurrentOrder.
        /// </summary>
        private ICurrentOrderRetriever _currentOrderRetriever;
        private IClientInterface _clientInterface;
        /// <summary>
        /// Marks or clears tax exemption on the current order: a cash sale sets it and a cash void
        /// clears it.
        /// </summary>
        private ITaxExemptionHandler _taxExemptionHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeriFonePointPaymentDeviceClient" /> class.
        /// </summary>
        /// <param name="clientInterface">The client interface</param>
        /// <param name="locationSettings">The location settings</param>
        /// <param name="orderingPrintService">The ordering print service</param>
        /// <param name="integrationSettingsFactory">integration settings factory.</param>
        public VeriFonePointPaymentDeviceClient(IClientInterface clientInterface, Pos.Settings.ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IIntegrationSettingsFactory integrationSettingsFactory)
            : base(clientInterface, locationSettings, orderingPrintService)
        {
            // The logger is resolved through the global service provider; if either the provider
            // instance or the logger factory is missing, the chain yields null instead of
            // throwing.
            _logger = Syrator.Services.ServiceProvider.Instance?.ResolveInstance<ILoggerFactory>(true)?.CreateLogger(typeof(VeriFonePointPaymentDeviceClient));
            // Validated before use because the next line and several later operations call into
            // the factory.
            this._integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException(nameof(integrationSettingsFactory));
            // Settings are read once here for this location and the current terminal, so later
            // setting changes are not seen by this instance. Initialize returns a failure if this
            // lookup gave null.
            this._verifonePointSettings = _integrationSettingsFactory.GetPaymentDeviceSettings<VerifonePointPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
            // Default collaborators; the optional-argument constructor replaces these after this
            // body has run.
            this._currentOrderRetriever = new CurrentOrderRetriever(); this._taxExemptionHandler = new TaxExemptionHandler(); }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeriFonePointPaymentDeviceClient" /> class.
        /// </summary>
        /// <param name="clientInterface">The client interface</param>
        /// <param name="locationSettings">The location settings</param>
        /// <param name="orderingPrintService">The ordering print service</param>
        /// <param name="currentOrderRetriever"> The current order retriever </param>
        /// <param name="taxExemptionHandler"> The tax exsmption handler </param>
        public VeriFonePointPaymentDeviceClient(IClientInterface clientInterface, Pos.Settings.ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, ICurrentOrderRetriever currentOrderRetriever = null, ITaxExemptionHandler taxExemptionHandler = null)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
            // Runs after the chained constructor, so a supplied retriever or handler replaces the
            // defaults it created, while passing null keeps a fresh default instance.
            this._currentOrderRetriever = currentOrderRetriever ?? new CurrentOrderRetriever(); this._taxExemptionHandler = taxExemptionHandler ?? new TaxExemptionHandler(); }

        /// <summary>Initializes a new instance of the <see cref="VeriFonePointPaymentDeviceClient" /> class.</summary>
        /// <param name="clientInterface">The client interface</param>
        /// <param name="locationSettings">The location settings</param>
        /// <param name="orderingPrintService">The ordering print service</param>
        public VeriFonePointPaymentDeviceClient(IClientInterface clientInterface, Pos.Settings.ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }

        #region PaymentDeviceClient Implementation

        /// <summary>
        /// This method will allow the modification to a recently processed transaction.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the modification.</returns>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            // AdditionalData must hold the values stored with the original sale; they are both
            // sent back to the device and copied into the adjusted result.
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Extract the desired result data.
            var accountNumber = GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            var cardholder = GetValue(request.AdditionalData, PaymentDeviceField.Cardholder);
            var expirationDate = GetValue(request.AdditionalData, PaymentDeviceField.ExpirationDate);
            var paymentType = GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            // The device identifies the sale to adjust by this number, which is sent below as
            // TransactionId.
            var transactionNumber = GetValue<uint>(request.AdditionalData, PaymentDeviceField.TransactionNumber);

            // Parse out the payment type.
            PaymentDevicePaymentType parsedPaymentType;
            // If the stored text does not name a PaymentDevicePaymentType member, TryParse leaves
            // the enum's zero value and the adjust is still sent with it, because the return value
            // is ignored.
            Enum.TryParse(paymentType, out parsedPaymentType);

            // The device receives the gross figure with the tip included, alongside the tip on its
            // own. For example, Amount 20.00 with TipAmount 3.00 sends TransactionAmount 23.00 and
            // TipAmount 3.00.
            var amount = request.Amount + request.TipAmount;
            var data = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, parsedPaymentType)
                .Pack(PaymentDeviceField.TipAmount, request.TipAmount)
                .Pack(PaymentDeviceField.TransactionAmount, amount)
                .Pack(PaymentDeviceField.TransactionId, transactionNumber)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Adjust(data);
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                // In the reply, payment type and transaction number overwrite the request's
                // values, while account number, cardholder and expiration date are carried over
                // unchanged from the request.
                var packager = new PaymentDevicePackager(result.ResultData);

                // Extract the desired result data.
                var amountApproved = packager.Unpack<decimal>(PaymentDeviceField.AmountApproved);
                var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
                var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
                var cardType = packager.Unpack<CardType>(PaymentDeviceField.CardType);
                parsedPaymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
                var tipApproved = packager.Unpack<decimal>(PaymentDeviceField.TipAmount);
                transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);

                // The approved figure includes the tip, so the tip is taken back out. An approval
                // of 23.00 with a 3.00 tip yields 20.00 as the amount, and the tip is returned
                // separately.
                var totalAmountDue = amountApproved - tipApproved;

                // Raw values are keyed by PaymentDeviceField names; the payment type here is the
                // device enum's text, while the POS form is recorded through PaymentDevicePacker
                // below.
                var additionalData = new NameValuePairs
            {
                { PaymentDeviceField.AccountNumber.ToString(), accountNumber },
                { PaymentDeviceField.AmountApproved.ToString(), amountApproved.ToString() },
                { PaymentDeviceField.AuthorizationCode.ToString(), authCode },
                { PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString() },
                { PaymentDeviceField.Cardholder.ToString(), cardholder },
                { PaymentDeviceField.CardType.ToString(), cardType.ToString() },
                { PaymentDeviceField.ExpirationDate.ToString(), expirationDate },
                { PaymentDeviceField.PaymentType.ToString(), parsedPaymentType.ToString() },
                { PaymentDeviceField.TipAmount.ToString(), tipApproved.ToString() },
                { PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString() }
            };

                // Convert the payment type to its POS enum type.
                var posPaymentType = GetPaymentType(parsedPaymentType);

                // Pack data that Orderpad comsumes
                PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
                PaymentDevicePacker.SetAuthorizationCode(additionalData, authCode);
                PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
                PaymentDevicePacker.SetCardholder(additionalData, cardholder);
                PaymentDevicePacker.SetCardType(additionalData, cardType);
                PaymentDevicePacker.SetExpirationDate(additionalData, expirationDate);
                // Void later chooses between refund and void from the value read back with
                // PaymentDevicePacker.GetPaymentType, so this POS type must be set on every
                // successful result.
                PaymentDevicePacker.SetPaymentType(additionalData, posPaymentType);

                // The transaction number is returned as text and comes from the device's reply,
                // not from the request.
                return new PaymentDeviceAdjustResult(result.ResultCode, totalAmountDue, transactionNumber.ToString(), tipApproved, additionalData);
            }

            // Non-success codes go to the base class, which receives the device and the raw result
            // and builds the typed failure through the supplied factory.
            return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceAdjustResult(resultCode, resultMessage), true);
        }

        /// <summary>
        /// Begins a session on the payment device.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the operation.</returns>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // A default invoice number is rejected before anything is sent to the device.
            Guard.ArgumentNotDefault(request.InvoiceNumber, "request.InvoiceNumber");

            // Swipe-ahead comes from the request here, whereas UploadOrderDetails takes it from
            // the settings.
            var data = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.Invoice, request.InvoiceNumber)
                .Pack(PaymentDeviceField.SwipeAheadEnabled, request.IsSwipeAheadEnabled)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.BeginSession(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceBeginSessionResult(resultCode, resultMessage), true);
            }

            // On success only the result code is returned; nothing from the reply's data is read.
            return new PaymentDeviceBeginSessionResult(result.ResultCode);
        }

        /// <summary>
        /// This method will cancel the current transaction.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the cancel.</returns>
        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");


            // Create the data to be passed to the payment device.
            var data = new PaymentDevicePackager().PropertyBag;

            var paymentDevice = request.PaymentDevice;
            PaymentDeviceResult result = null;
            // The request flag selects which device operation is cancelled; both use the same
            // empty bag and the same result handling.
            if (request.IsCancelingGetCustomerInformation)
            {
                result = paymentDevice.CancelGetCustomerInformation(data);
            }
            else
            {
                result = paymentDevice.Cancel(data);
            }

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceCancelResult(resultCode, resultMessage), false);
            }

            return new PaymentDeviceCancelResult(result.ResultCode);
        }

        /// <summary>
        /// Capture the card data.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the operation.</returns>
        public override PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            IPaymentDevice paymentDevice = request.PaymentDevice;

            // Determine if the device has been MX checked.
            if (this._deviceType == VeriFoneDeviceType.Unknown || this._deviceType == VeriFoneDeviceType.Mx)
            {
                // Determine the input method.
                CardInputMethod inputMethod = PaymentDeviceHelper.GetPaymentDevicePaymentType(this._verifonePointSettings.CardInputMethod);

                var mxData = new PaymentDevicePackager().Pack(PaymentDeviceField.CardInputMethod, inputMethod);

                // The extra keys below are added to the bag by raw name rather than through Pack.
                var giftCardSettings = this._integrationSettingsFactory.GetGiftCardOptionSettings<GiftCardOptionsSettings>(Settings);
                if (giftCardSettings?.RequireCvvForManualEntry ?? false)
                {
                    // Added only when the options object exists and the option is true; a missing
                    // object or option leaves the key out.
                    mxData.PropertyBag.Add("CVVRequired", true);
                }

                // The comparison ignores case and a null provider name counts as no match, so
                // BinRange is added only for that provider.
                if (_integrationSettingsFactory.GetGiftProviderName(Settings)?.Equals("svs", StringComparison.InvariantCultureIgnoreCase) ?? false)
                {
                    SvsGiftSettings svsGiftSettings = this._integrationSettingsFactory.GetGiftSettings<SvsGiftSettings>(Settings, typeof(SvsGiftSettings));
                    mxData.PropertyBag.Add("BinRange", svsGiftSettings.SVSCardNumberRanges);
                }
                // Call the payment dvice client to do the work.
                var mxResult = paymentDevice.CaptureCardData(mxData.PropertyBag);

                // Unpack the data.
                var mxPackager = new PaymentDevicePackager(mxResult.ResultData);
                // On success the reader kind is remembered as Mx, so the next call takes this path
                // again.
                if (mxResult.ResultCode == PaymentDeviceResultCode.Success)
                {
                    this._deviceType = VeriFoneDeviceType.Mx;
                    // The card data is the track 2 the terminal read.
                    var cardDataValue = mxPackager.Unpack<string>(PaymentDeviceField.Track2Data);

                    // The track data is stored under CardData, the same key the fallback sale path
                    // uses, so callers read card data from one key whichever path ran.
                    var additionalData =
                        new NameValuePairs
                        {
                        { PaymentDeviceField.CardData.ToString(), cardDataValue },
                        };

                    // The expiration date is copied only when the device returned that key, so
                    // callers must cope with its absence.
                    if (mxResult.ResultData.ContainsKey(PaymentDeviceField.ExpirationDate.ToString()))
                    {
                        additionalData.Add(PaymentDeviceField.ExpirationDate.ToString(), mxPackager.Unpack<string>(PaymentDeviceField.ExpirationDate));
                    }

                    return new PaymentDeviceCaptureCardDataResult(mxResult.ResultCode, additionalData);
                }

                // Only a Failure carrying the not-MX device code falls through to the sale path;
                // any other Failure ends here. A result code that is neither Success nor Failure
                // also falls through, without changing the reader kind.
                if (mxResult.ResultCode == PaymentDeviceResultCode.Failure)
                {
                    // Determine whether the device is not MX.
                    if (mxPackager.Unpack<int>(PaymentDeviceField.DeviceResultCode) == (int)PaymentDeviceResultCode.VeriFonePointNotMxReader)
                    {
                        this._deviceType = VeriFoneDeviceType.NotMx;
                    }
                    else
                    {
                        return base.ProcessUnsuccessfulResult(paymentDevice, mxResult, (resultCode, resultMessage) => new PaymentDeviceCaptureCardDataResult(resultCode, resultMessage), true);
                    }
                }
            }

            // Fallback card read: a zero-amount sale whose tender is string.Empty when auto-tender
            // is on and the gift card tender resource otherwise. Sale, by contrast, sends null for
            // the auto-tender case.
            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.TransactionAmount, decimal.Zero).Pack(PaymentDeviceField.Tender, this._verifonePointSettings.AutoTenderEnabled ? string.Empty : Resources.GiftCardTender).PropertyBag;
            var result = paymentDevice.Sale(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                // Any receipts the device returned with the failed read are printed before the
                // failure is reported.
                this.ProcessPrintData(result);

                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceCaptureCardDataResult(resultCode, resultMessage), true);
            }

            // Unpack the data.
            var packager = new PaymentDevicePackager(result.ResultData);
            // The card data comes back as the POS tender's data (POS_TENDER1_DATA).
            var cardData = packager.Unpack<string>(PaymentDeviceField.AdditionalTender);

            // The tender data is returned under CardData, matching the reader path above.
            var responseData =
                new NameValuePairs
                {
                    { PaymentDeviceField.CardData.ToString(), cardData },
                };

            return new PaymentDeviceCaptureCardDataResult(result.ResultCode, responseData);
        }

        /// <summary>
        /// Sends the settings' pre-auth flag under CompletePreAuthTransactions and closes the
        /// device's batch.
        /// </summary>
        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.CompletePreAuthTransactions, this._verifonePointSettings.PreAuthEnabled).PropertyBag;
            // Only the device's code is returned. Unlike the other operations, failures are not
            // passed through ProcessUnsuccessfulResult, so no failure message is built here.
            return new PaymentDeviceCloseBatchResult(request.PaymentDevice.CloseBatch(data).ResultCode);
        }

        /// <summary>
        /// Get the customer's email address from a payment device.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the operation.</returns>
        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "PaymentDevice");

            var data = new PaymentDevicePackager().PropertyBag;
            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.GetCustomerEmailAddress(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceGetCustomerEmailAddressResult(resultCode, resultMessage), false);
            }

            // The email text is unpacked from CustomerEmailAddress only after a successful result.
            var emailAddress = new PaymentDevicePackager(result.ResultData).Unpack<string>(PaymentDeviceField.CustomerEmailAddress);

            return new PaymentDeviceGetCustomerEmailAddressResult(result.ResultCode, emailAddress);
        }

        /// <summary>
        /// Get the customer's phone number from a payment device.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the operation.</returns>
        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "PaymentDevice");

            var data = new PaymentDevicePackager().PropertyBag;
            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.GetCustomerPhoneNumber(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceGetCustomerPhoneNumberResult(resultCode, resultMessage), false);
            }

            var phoneNumber = new PaymentDevicePackager(result.ResultData).Unpack<string>(PaymentDeviceField.CustomerPhoneNumber);
            return new PaymentDeviceGetCustomerPhoneNumberResult(result.ResultCode, phoneNumber);
        }

        /// <summary>
        /// Initializes the payment device with the specified settings.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the initialization.</returns>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Settings can be null if the factory found none for this terminal; the failure is
            // returned before the device is touched.
            if (this._verifonePointSettings == null)
            {
                return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Failure, Resources.MessageErrorRetrievingSettings);
            }

            // Connection details and the charity round-up flag come from the settings loaded at
            // construction.
            var data = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.TcpIpAddress, this._verifonePointSettings.TcpIpAddress)
                .Pack(PaymentDeviceField.Port, this._verifonePointSettings.Port)
                .Pack(PaymentDeviceField.CharityRoundUp, this._verifonePointSettings.CharityRoundUp)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Initialize(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceInitializeResult(resultCode, resultMessage), false);
            }

            return new PaymentDeviceInitializeResult(result.ResultCode);
        }

        /// <summary>
        /// Reports the same CharityRoundUp flag that Initialize sends to the device.
        /// </summary>
        public bool IsDonationRoundUpEnabled()
        {
            return this._verifonePointSettings.CharityRoundUp;
        }

        /// <summary>
        /// Perform a manage operation on the payment device.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of the operation.</returns>
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            // Manage is not offered by this client; callers get NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Performs the specified print data.
        /// </summary>
        /// <param name="printData">The print data.</param>
        protected override void Print(IList<string> printData)
        {
            // A new print task is created for every call, using the base class's print service and
            // client interface.
            new VerifonePrintTask(this.OrderingPrintService, this.ClientInterface).Execute(printData);
        }

        /// <summary>
        /// Prints device-supplied receipts, optionally adding a tip line and a signature block
        /// first. Sale passes both flags; CaptureCardData, RefundInternal, VoidInternal and the
        /// gift card Void pass neither, and the last three print before checking whether the device
        /// succeeded.
        /// </summary>
        private void ProcessPrintData(PaymentDeviceResult result, bool addSignatureLine = false, bool addTipLine = false)
        {
            // No PrintData key means no receipts, so nothing is logged or printed.
            if (!result.ResultData.ContainsKey(PaymentDeviceField.PrintData.ToString()))
            {
                // nothing to print
                return;
            }

            // The receipts are edited in place below, so the added tip and signature lines become
            // part of every copy printed for that receipt.
            List<ReceiptData> printReceiptData = new PaymentDevicePackager(result.ResultData).Unpack<List<ReceiptData>>(PaymentDeviceField.PrintData);
            if (printReceiptData.Count == 0)
            {
                // nothing to print
                return;
            }

            _logger?.LogInformation($"Verifone ProcessPrintData, addSignatureLine: {addSignatureLine}, addTipLine: {addTipLine}");

            #region add tip line

            // Failures while adding the tip line are logged and swallowed, so the receipts still
            // print without it.
            try
            {
                if (addTipLine == true)
                {
                    printReceiptData.ForEach(x =>
                    {
                        int insertTipLineIndex = 0;

                        // Every line is checked and the index is overwritten on each match, so the
                        // last line containing Total: wins. IndexOf then returns the first line
                        // with identical text.
                        x.TextLines.ForEach(tl =>
                        {
                            if (tl.Contains("Total:"))
                            {
                                insertTipLineIndex = x.TextLines.IndexOf(tl);
                            }
                        });

                        // Zero doubles as the not-found value, so a receipt with no Total: line
                        // gets no tip line. Example: lines A, Sub: 5, Total: 10, Thanks give index
                        // 2, and the three new lines go in at 3, before Thanks.
                        if (insertTipLineIndex > 0)
                        {
                            // Insert two blank lines followed by tip line
                            x.TextLines.InsertRange(insertTipLineIndex + 1, new string[] { null, null, " + Tip: ____________" });
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                _logger?.LogError("Could not add tip line to receipt\r\n" + ex.Message);
            }

            #endregion

            // A signature line is appended only when requested. The receipts are printed either
            // way.
            if (addSignatureLine == true)
            {
                // Three blank lines and then the four signature and agreement resource lines are
                // appended to the end of every receipt, after any tip line.
                printReceiptData.ForEach(x =>
                {
                    // Append at the end of receipt a signature line
                    x.TextLines.AddRange(new string[]
                    {
                        null,
                        null,
                        null,
                        Resources.SignatureLine,
                        Resources.AgreeToPayAbove,
                        Resources.TotalAmountAccording,
                        Resources.ToCardIssuerAgreement
                    });
                });
            }

            // Each receipt is printed DraftCopies times. With two receipts and two copies Print
            // runs four times, and zero copies prints nothing.
            foreach (var receipt in printReceiptData)
            {
                // print how many receipts are configured
                for (var i = 1; i <= Settings.Options.Printing.Credit.DraftCopies; i++)
                {
                    // The copy number i selects the label text, which goes below a blank line at
                    // the foot of each printed copy.
                    var salesDraft = GetDraftTextCopy(i);
                    // A fresh list for each copy keeps labels from piling up on the receipt's own
                    // lines across iterations.
                    var textLines = new List<string>();
                    textLines.AddRange(receipt.TextLines);
                    textLines.Add(string.Empty);
                    textLines.Add(salesDraft);

                    this.Print(textLines);
                }
            }
        }

        /// <summary>
        /// Processes the refund.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            // The caller's AdditionalData is overwritten to Cash before refunding, so
            // RefundInternal reads Cash back and never takes its Manual branch from this entry
            // point.
            PaymentDevicePacker.SetPaymentType(request.AdditionalData, PaymentType.Cash);
            return this.RefundInternal(request);
        }

        /// <summary>
        /// Refund internal.
        /// </summary>
        /// <param name="request">The request.</param>
        private PaymentDeviceRefundResult RefundInternal(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The POS type read here decides whether the original transaction number travels with
            // the refund.
            var posPaymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var originalTransactionNumber = GetValue<uint>(request.AdditionalData, PaymentDeviceField.TransactionNumber);
            var devicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(posPaymentType);

            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.PaymentType, devicePaymentType).Pack(PaymentDeviceField.TransactionAmount, request.Amount);
            // Only Manual refunds, which arrive from Void, reference the original transaction;
            // other refunds send only type and amount.
            if (posPaymentType == PaymentType.Manual)
            {
                data.Pack(PaymentDeviceField.TransactionId, originalTransactionNumber);
            }

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Refund(data.PropertyBag);
            // Receipts are printed before the result code is checked, so they print on failure
            // too, without tip or signature lines.
            this.ProcessPrintData(result);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceRefundResult(resultCode, resultMessage), true);
            }

            // Extract the desired result data
            data = new PaymentDevicePackager(result.ResultData);

            var accountNumber = data.Unpack<string>(PaymentDeviceField.AccountNumber);
            var amountRefunded = data.Unpack<decimal>(PaymentDeviceField.AmountApproved);
            var availableBalance = data.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var cardholder = data.Unpack<string>(PaymentDeviceField.Cardholder);
            var cardType = data.Unpack<CardType>(PaymentDeviceField.CardType);
            var expirationDate = data.Unpack<string>(PaymentDeviceField.ExpirationDate);
            devicePaymentType = data.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var transactionNumber = data.Unpack<uint>(PaymentDeviceField.TransactionNumber);

            // Build the result to return to VXO
            var additionalData = new NameValuePairs();
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            additionalData.Add(PaymentDeviceField.AmountApproved.ToString(), amountRefunded.ToString());
            additionalData.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            additionalData.Add(PaymentDeviceField.Cardholder.ToString(), cardholder);
            additionalData.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            additionalData.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), devicePaymentType.ToString());
            additionalData.Add(PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString());

            // Converts the device type returned in the reply, which may differ from the type sent,
            // back to the POS enum.
            posPaymentType = GetPaymentType(devicePaymentType);

            // Add additional data
            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
            PaymentDevicePacker.SetCardholder(additionalData, cardholder);
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetExpirationDate(additionalData, expirationDate);
            PaymentDevicePacker.SetPaymentType(additionalData, posPaymentType);

            // Unlike Sale and Adjust, the refunded amount is returned as the device approved it,
            // with no tip subtracted.
            return new PaymentDeviceRefundResult(result.ResultCode, amountRefunded, additionalData);
        }

        /// <summary>
        /// Registers the specified transaction data request.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of registration.</returns>
        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The entry code is read as an unsigned 16-bit value, the same type VerifyRegistration
            // unpacks when the device asks for registration.
            var entryCode = GetValue<ushort>(request.AdditionalData, PaymentDeviceField.RegistrationEntryCode);
            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.EntryCode, entryCode).PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Register(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceRegisterResult(resultCode, resultMessage), false);
            }

            return new PaymentDeviceRegisterResult(result.ResultCode);
        }

        /// <summary>
        /// Sales the specified transaction data request.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of only the sale.</returns>
        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var paymentDevice = request.PaymentDevice;
            // Read before the call so the device knows whether to prompt for keyed entry.
            var useManualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);
            // The order is needed only for cash: for the amount override below and for tax
            // exemption after approval.
            var currentOrder = this.GetCurrentOrder();
            var amount = request.Amount;

            // Map the data so it is understood by the payment device.
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);

            var devicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);
            // For cash the request amount is replaced by the order's subtotal. For example, a 5.00
            // cash remainder on a 40.00 subtotal sends 40.00.
            if (devicePaymentType == PaymentDevicePaymentType.Cash)
            {
                // Send the entire order not just the cash difference
                amount = currentOrder.SubTotal;
            }

            // Tender is null when auto-tender is on; otherwise it is the gift card tender resource
            // only in Integrated gift card mode, and null in any other mode. Pre-auth inclusion
            // follows the settings flag.
            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.TransactionAmount, amount)
                .Pack(PaymentDeviceField.Tender, _verifonePointSettings.AutoTenderEnabled ? null : ((_verifonePointSettings.GiftCardProcessingMode == Pos.GiftCardProcessingMode.Integrated) ? Resources.GiftCardTender : null))
                .Pack(PaymentDeviceField.UseManualEntry, useManualEntry)
                .Pack(PaymentDeviceField.IncludePreAuthorizationTransactions, this._verifonePointSettings.PreAuthEnabled)
                .Pack(PaymentDeviceField.PaymentType, devicePaymentType);

            var result = paymentDevice.Sale(data.PropertyBag);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                // A failed sale still prints whatever receipts the device returned, without tip or
                // signature lines.
                this.ProcessPrintData(result);

                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceSaleResult(resultCode, resultMessage), true);
            }

            // Extract the desired result data.
            var packager = new PaymentDevicePackager(result.ResultData);
            var accountNumber = packager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var approvedAmount = packager.Unpack<decimal>(PaymentDeviceField.AmountApproved);
            var batchNumber = packager.Unpack<string>(PaymentDeviceField.BatchNumber);
            var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var cardholder = packager.Unpack<string>(PaymentDeviceField.Cardholder);
            var cardType = packager.Unpack<CardType>(PaymentDeviceField.CardType);
            var cardLabel = packager.Unpack<string>(PaymentDeviceField.CardLabel);
            var cardSchemeId = packager.Unpack<string>(PaymentDeviceField.CardSchemeId);
            var expirationDate = packager.Unpack<string>(PaymentDeviceField.ExpirationDate);
            var paymentDevicePaymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var cvmResults = packager.Unpack<string>(PaymentDeviceField.CvmResults);
            var emvData = packager.Unpack<byte[]>(PaymentDeviceField.EmvData);
            var singatureRequired = packager.Unpack<string>(PaymentDeviceField.SignatureRequired);

            var tipApproved = packager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            var transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);

            // IsSAF is read by raw key and may be absent or not a bool; the check near the end
            // acts only on a true bool.
            packager.PropertyBag.TryGetValue("IsSAF", out object b);

            // default
            string aid = string.Empty;

            // The value is read from PaymentDeviceField.EMVData, a different member from the
            // EmvData bytes unpacked above.
            try
            {
                // Not all payment transactions will return AID value.
                aid = packager.Unpack<string>(PaymentDeviceField.EMVData);
            }
            catch (KeyNotFoundException NfEx)
            {
                // A missing value is logged and leaves aid as an empty string; other exceptions
                // from this unpack are not caught here.
                _logger?.LogError("VeriFonePointPaymentDeviceClient AID error: " + NfEx);
            }

            // A cash approval marks the current order tax exempt; VoidInternal clears the flag
            // again when a cash payment is voided.
            if (paymentDevicePaymentType == PaymentDevicePaymentType.Cash)
            {
                this._taxExemptionHandler.SetTaxExempt(currentOrder.Id, true, string.Empty);
            }

            // Determine whether signature should be printed.
            var creditCardOptionSettings = this._integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);
            // A signature line is printed only for EMV payments, and then either always, when the
            // ceiling is not applied, or when the approved amount reaches the ceiling. With a
            // 25.00 ceiling applied, 30.00 prints one and 20.00 does not.
            bool printSignatureLine = paymentDevicePaymentType == PaymentDevicePaymentType.Emv
                                      && (creditCardOptionSettings.ApplyCeilingToSwipedCards == false || creditCardOptionSettings.SignatureRequiredCeiling <= approvedAmount);

            // The tip line is governed by the printing options, whatever the payment type.
            var addTipLine = Settings.Options.Printing.Credit.AddTipLine;

            // The receipts print only after a successful sale, so the tip and signature lines
            // never appear on a failed sale's receipts.
            this.ProcessPrintData(result, printSignatureLine, addTipLine);

            // The approved amount includes the tip, so the returned amount excludes it: 23.00
            // approved with a 3.00 tip returns 20.00 plus tip 3.00, while AdditionalData keeps the
            // gross 23.00.
            var adjustedAmountApproved = approvedAmount - tipApproved;

            // EmvData bytes are stored as Base64 text, or null when absent. The device payment
            // type's text sits here, while the POS type is set through PaymentDevicePacker below.
            var additionalData = new NameValuePairs
        {
            { PaymentDeviceField.AccountNumber.ToString(), accountNumber },
            { PaymentDeviceField.AmountApproved.ToString(), approvedAmount.ToString() },
            { PaymentDeviceField.AuthorizationCode.ToString(), authCode },
            { PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString() },
            { PaymentDeviceField.Cardholder.ToString(), cardholder },
            { PaymentDeviceField.CardType.ToString(), cardType.ToString() },
            { PaymentDeviceField.CardLabel.ToString(), cardLabel },
            { PaymentDeviceField.CardSchemeId.ToString(), cardSchemeId },
            { PaymentDeviceField.ExpirationDate.ToString(), expirationDate },
            { PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString() },
            { PaymentDeviceField.CvmResults.ToString(), cvmResults },
            { PaymentDeviceField.EmvData.ToString(), emvData != null ? System.Convert.ToBase64String(emvData) : null },
            { PaymentDeviceField.SignatureRequired.ToString(), singatureRequired },
            { PaymentDeviceField.TipAmount.ToString(), tipApproved.ToString() },
            { PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString() },
            { PaymentDeviceField.EMVData.ToString(), aid },
            };

            // Convert the payment type to its POS enum type.
            var posPaymentType = GetPaymentType(paymentDevicePaymentType);

            // Add additional data
            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, authCode);
            PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
            PaymentDevicePacker.SetCardholder(additionalData, cardholder);
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetExpirationDate(additionalData, expirationDate);
            PaymentDevicePacker.SetPaymentType(additionalData, posPaymentType);

            try
            {
                // The notice is shown only when the reply flagged a true IsSAF bool and SAF
                // messages are enabled in the settings.
                if (b is bool && _verifonePointSettings.SAFDisplayMessageEnabled && Convert.ToBoolean(b) == true)
                {
                    var time = DateTime.Now;
                    // Throttles the notice to once per configured interval. With 30 minutes and a
                    // notice at 10:00, a SAF sale at 10:20 shows nothing, and one at 10:31 shows
                    // the notice and resets the time.
                    if (_lastSAFTransaction.AddMinutes(_verifonePointSettings.SAFDisplayMessageInterval) < time)
                    {
                        this._lastSAFTransaction = time;
                        _logger?.LogInformation($"{nameof(VeriFonePointPaymentDeviceClient)} SAF transaction recored at {this._lastSAFTransaction.ToLocalTime()}");
                        DisplaySAF();
                    }
                }
            }
            catch (Exception S)
            {
                // Any exception in the notice path, including one from the message box, is logged,
                // and the approved sale is still returned.
                _logger?.LogError("VeriFonePointPaymentDeviceClient SAF error: " + S);
            }

            return new PaymentDeviceSaleResult(result.ResultCode, adjustedAmountApproved, tipApproved, additionalData);
        }

        /// <summary>
        /// Virtual, so a subclass can replace the UI call.
        /// </summary>
        protected virtual void DisplaySAF()
        {
            // Dispatcher.Invoke runs the message on the application's UI thread and waits for it
            // to finish before Sale continues.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                PosClientMessageBox.Show("Payment processed in SAF mode, advise your Supervisor/Manager");
            }));
        }

        /// <summary>
        /// Summarizes the device's batch with an empty request bag and returns the record count
        /// unpacked as an unsigned 64-bit value.
        /// </summary>
        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var data = new PaymentDevicePackager().PropertyBag;
            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.SummarizeBatch(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceSummarizeBatchResult(resultCode, resultMessage), true);
            }

            var batchSummaryList = new PaymentDevicePackager(result.ResultData).Unpack<ulong>(PaymentDeviceField.RecordCount);

            return new PaymentDeviceSummarizeBatchResult(result.ResultCode, batchSummaryList);
        }

        /// <summary>
        /// Requests the detailed ordered information from API.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The result</returns>
        public override PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The swipe-ahead setting is nullable; an unset value is sent as false.
            var data = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.OrderDetails, request.OrderedDetails)
                .Pack(PaymentDeviceField.SwipeAheadEnabled, this._verifonePointSettings.IsSwipeAheadEnabled ?? false)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.UploadOrderDetails(data);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceUploadOrderDetailsResult(resultCode, resultMessage), true);
            }
            // The success result carries an empty string as its second argument.
            return new PaymentDeviceUploadOrderDetailsResult(result.ResultCode, string.Empty);
        }

        /// <summary>
        /// Verifies the payment device registration status.
        /// </summary>
        /// <param name="request">The transaction data request.</param>
        /// <returns>The transaction data result of registration verification.</returns>
        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var data = new PaymentDevicePackager().PropertyBag;
            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.VerifyRegistration(data);
            // Filled only when registration is required, and passed along to the failure result in
            // every non-success case.
            var additionalData = new NameValuePairs();

            // Let the caller know
            if (result.ResultCode == PaymentDeviceResultCode.Success)
            {
                // Success returns immediately; every other code, including RegistrationRequired,
                // ends in ProcessUnsuccessfulResult.
                return new PaymentDeviceVerifyRegistrationResult(result.ResultCode);
            }
            else if (result.ResultCode == PaymentDeviceResultCode.RegistrationRequired)
            {
                var entryCode = new PaymentDevicePackager(result.ResultData).Unpack<ushort>(PaymentDeviceField.RegistrationEntryCode);
                // The entry code is zero-padded to four digits for the prompt, so 42 becomes 0042,
                // while additionalData keeps the unpadded 42.
                var prompt = string.Format(Resources.PaymentDeviceEntryCodePrompt, entryCode.ToString("D4"));
                additionalData.Add(PaymentDeviceField.RegistrationEntryCode.ToString(), entryCode.ToString());
                // The prompt is added to the device result itself, so it is part of what
                // ProcessUnsuccessfulResult receives.
                result.ResultData.Add(PaymentDeviceField.AdditionalText.ToString(), prompt);
            }
            return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceVerifyRegistrationResult(resultCode, resultMessage, additionalData), false);
        }

        /// <summary>
        /// Processes the void.
        /// </summary>
        /// <param name="request">The request.</param>
        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            // Read through PaymentDevicePacker, so a missing type yields null and takes the normal
            // void path.
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            // A Manual payment is reversed as a refund of the approved amount, which already
            // includes the tip, for example 23.00. All other payment types take the normal void path.
            if (paymentType.HasValue && paymentType.Value == PaymentType.Manual)
            {
                // The amount to refund is the stored approved amount, not request.Amount plus tip.
                var amountApproved = this.GetValue<decimal>(request.AdditionalData, PaymentDeviceField.AmountApproved);
                var refundRequest = new PaymentDeviceRefundRequest(request.PaymentDevice, amountApproved, request.AdditionalData);
                var refundResult = this.RefundInternal(refundRequest);
                // The refund result is repackaged as a void result with the refund's code, message
                // and data.
                return new PaymentDeviceVoidResult(refundResult.ResultCode, refundResult.Message, refundResult.AdditionalData);
            }

            return this.VoidInternal(request);
        }

        /// <summary>
        /// Processes the void internal.
        /// </summary>
        /// <param name="request">The request.</param>
        private PaymentDeviceVoidResult VoidInternal(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var accountNumber = GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            var cardholder = GetValue(request.AdditionalData, PaymentDeviceField.Cardholder);
            var expirationDate = GetValue(request.AdditionalData, PaymentDeviceField.ExpirationDate);
            var paymentType = GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            var transactionNumber = GetValue<uint>(request.AdditionalData, PaymentDeviceField.TransactionNumber);
            // CardSchemeId is carried from the request into the result unchanged and is not sent
            // to the device.
            var cardSchemeId = GetValue<string>(request.AdditionalData, PaymentDeviceField.CardSchemeId);

            PaymentDevicePaymentType devicePaymentType;
            // Text that does not parse leaves the enum's zero value, as in Adjust.
            Enum.TryParse(paymentType, out devicePaymentType);

            // Send the information to the device client
            var data = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, devicePaymentType)
                .Pack(PaymentDeviceField.TransactionId, transactionNumber)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount + request.TipAmount)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            // The device gets the gross amount, request Amount plus TipAmount, so 20.00 and 3.00
            // void 23.00.
            var result = paymentDevice.Void(data);
            // Receipts print whether or not the void succeeds.
            this.ProcessPrintData(result);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return base.ProcessUnsuccessfulResult(paymentDevice, result, (resultCode, resultMessage) => new PaymentDeviceVoidResult(resultCode, resultMessage), true);
            }

            var packager = new PaymentDevicePackager(result.ResultData);

            // Extract the rest of the data
            var amountVoided = packager.Unpack<decimal>(PaymentDeviceField.AmountApproved);
            var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            // Unlike the account number and expiration date, which come from the request, the
            // cardholder is taken from the device's reply.
            var cardholderAck = packager.Unpack<string>(PaymentDeviceField.Cardholder);
            var cardType = packager.Unpack<CardType>(PaymentDeviceField.CardType);

            devicePaymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);

            var additionalData = new NameValuePairs();
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            additionalData.Add(PaymentDeviceField.AmountApproved.ToString(), amountVoided.ToString());
            additionalData.Add(PaymentDeviceField.AuthorizationCode.ToString(), authCode);
            additionalData.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            additionalData.Add(PaymentDeviceField.Cardholder.ToString(), cardholderAck);
            additionalData.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            additionalData.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), devicePaymentType.ToString());
            additionalData.Add(PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString());
            additionalData.Add(PaymentDeviceField.CardSchemeId.ToString(), cardSchemeId);

            // Convert the payment type to its POS enum type.
            var posPaymentType = GetPaymentType(devicePaymentType);

            // Add additional data
            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, authCode);
            PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
            PaymentDevicePacker.SetCardholder(additionalData, cardholderAck);
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetExpirationDate(additionalData, expirationDate);
            PaymentDevicePacker.SetPaymentType(additionalData, posPaymentType);

            // Return the result to the caller
            if (posPaymentType == PaymentType.Cash)
            {
                // Undoes the tax exemption a cash sale set, on whichever order is current at the
                // time of the void.
                this._taxExemptionHandler.SetTaxExempt(this.GetCurrentOrder().Id, false, string.Empty);
            }

            return new PaymentDeviceVoidResult(result.ResultCode, additionalData);
        }

        /// <summary>
        /// Activates a gift card and adds a value
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
        {
            // Validate the argument
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            // With no current order, zero is sent as OrderId.
            long orderId = GetCurrentOrder()?.Id ?? 0;
            // Manual entry is requested only when the card number is exactly the empty string; a
            // null number does not match.
            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber).Pack(PaymentDeviceField.TransactionAmount, request.Amount).Pack(PaymentDeviceField.UseManualEntry, (request.GiftCardNumber == string.Empty)).PropertyBag;
            // OrderId is added by raw key, outside Pack.
            data.Add("OrderId", orderId);

            var result = request.GiftPaymentDevice.GiftCardActivate(data);
            var packager = new PaymentDevicePackager(result.ResultData);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                // Gift card failures bypass ProcessUnsuccessfulResult and return the device's
                // AdditionalText as the message.
                var resultMessage = packager.Unpack<string>(PaymentDeviceField.AdditionalText);
                return new PaymentDeviceGiftCardResult(result.ResultCode, resultMessage);
            }

            // Extract the required data
            var accountNumber = packager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var amountApproved = packager.Unpack<decimal>(PaymentDeviceField.AmountApproved);
            var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var paymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);
            var invoiceNumber = packager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            var retreivalRef = packager.Unpack<string>(PaymentDeviceField.RetreivalReferenceNumber);

            var additionalData = new NameValuePairs();
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            additionalData.Add(PaymentDeviceField.AmountApproved.ToString(), amountApproved.ToString());
            additionalData.Add(PaymentDeviceField.AuthorizationCode.ToString(), authCode);
            additionalData.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), paymentType.ToString());
            additionalData.Add(PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString());
            additionalData.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber.ToString());
            additionalData.Add(PaymentDeviceField.RetreivalReferenceNumber.ToString(), retreivalRef.ToString());

            // The code is always Success here, since every other code returned above.
            return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Success, string.Empty, additionalData);
        }

        /// <summary>
        /// Adjusts the amount remaining on a gift card
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
        {
            // Adjusting a gift card is not offered by this client.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes all remaining funds from a gift card and returns the dollar value removed
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
        {
            // Cashing out a gift card is not offered by this client.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks the balance in a gift card
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
        {
            // Validate the arguments
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            // A balance check sends no amount and no OrderId, only the card number and the
            // manual-entry flag.
            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber).Pack(PaymentDeviceField.UseManualEntry, (request.GiftCardNumber == string.Empty)).PropertyBag;
            var result = request.GiftPaymentDevice.GiftCardCheckBalance(data);
            var packager = new PaymentDevicePackager(result.ResultData);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                var resultMessage = packager.Unpack<string>(PaymentDeviceField.AdditionalText);
                return new PaymentDeviceGiftCardResult(result.ResultCode, resultMessage);
            }

            // Extract the required data
            var accountNumber = packager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var paymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);

            var additionalData = new NameValuePairs();
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            additionalData.Add(PaymentDeviceField.AuthorizationCode.ToString(), authCode);
            additionalData.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), paymentType.ToString());
            additionalData.Add(PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString());

            return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Success, "", additionalData);
        }

        /// <summary>
        /// Returns a removed value to a gift card that was subtracted by a sale
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
        {
            // Gift card refunds are not offered through this interface method.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds value to a gift card
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
        {
            // Validate the argument
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            // Same packing as Activate, but sent to GiftCardReload instead.
            long orderId = GetCurrentOrder()?.Id ?? 0;
            var data = new PaymentDevicePackager().Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber).Pack(PaymentDeviceField.TransactionAmount, request.Amount).Pack(PaymentDeviceField.UseManualEntry, (request.GiftCardNumber == string.Empty)).PropertyBag;
            data.Add("OrderId", orderId);

            var result = request.GiftPaymentDevice.GiftCardReload(data);
            var packager = new PaymentDevicePackager(result.ResultData);
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                var resultMessage = packager.Unpack<string>(PaymentDeviceField.AdditionalText);
                return new PaymentDeviceGiftCardResult(result.ResultCode, resultMessage);
            }

            // Extract the required data
            var accountNumber = packager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var amountApproved = packager.Unpack<decimal>(PaymentDeviceField.AmountApproved);
            var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var paymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);
            var invoiceNumber = packager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            var retreivalRef = packager.Unpack<string>(PaymentDeviceField.RetreivalReferenceNumber);


            var additionalData = new NameValuePairs();
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            additionalData.Add(PaymentDeviceField.AmountApproved.ToString(), amountApproved.ToString());
            additionalData.Add(PaymentDeviceField.AuthorizationCode.ToString(), authCode);
            additionalData.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), paymentType.ToString());
            additionalData.Add(PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString());
            additionalData.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber.ToString());
            additionalData.Add(PaymentDeviceField.RetreivalReferenceNumber.ToString(), retreivalRef.ToString());

            return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Success, string.Empty, additionalData);
        }

        /// <summary>
        /// Sales the specified gift card request
        /// </summary>
        /// <param name="request">The gift card request</param>
        /// <returns>The transaction data result of only the sale</returns>
        public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
        {
            try
            {
                // The gift device must also be an IPaymentDevice; if it is not, the cast throws
                // InvalidCastException and a Failure with its message is returned.
                var tdRequest = new PaymentDeviceSaleRequest((IPaymentDevice)request.GiftPaymentDevice, request.Amount, request.AdditionalData);
                // Forces GiftCard as the POS type before the card Sale path reads it, so the
                // device type is derived from GiftCard whatever the caller stored.
                PaymentDevicePacker.SetPaymentType(tdRequest.AdditionalData, PaymentType.GiftCard);
                // Runs the full card sale, including receipt printing, the tip and signature rules
                // and the SAF notice.
                var tdResult = this.Sale(tdRequest);
                // The sale's print data is carried over together with its code, message and data;
                // exceptions other than the cast failure propagate.
                return new PaymentDeviceGiftCardResult(tdResult.ResultCode, tdResult.Message, tdResult.AdditionalData, tdResult.PrintData);
            }
            catch (InvalidCastException iEx)
            {
                _logger?.LogError(iEx.Message);
                return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Failure, iEx.Message);
            }
        }

        /// <summary>
        /// Void a gift card transaction
        /// </summary>
        /// <param name="request">The payment device request</param>
        /// <returns>The transaction data result</returns>
        public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
        {
            // Validate the arguments
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");

            // These are the values stored with the original transaction. Account number,
            // cardholder and expiration date are echoed back in the result rather than taken from
            // the device.
            var accountNumber = base.GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            var cardholder = base.GetValue(request.AdditionalData, PaymentDeviceField.Cardholder);
            var expirationDate = base.GetValue(request.AdditionalData, PaymentDeviceField.ExpirationDate);
            var paymentType = base.GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            var transactionNumber = base.GetValue<uint>(request.AdditionalData, PaymentDeviceField.TransactionNumber);

            PaymentDevicePaymentType devicePaymentType;
            Enum.TryParse(paymentType, out devicePaymentType);

            // Send the information to the device client
            var data = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, devicePaymentType)
                .Pack(PaymentDeviceField.TransactionId, transactionNumber)
                .PropertyBag;

            // The gift void sends only the type and transaction id, with no amount.
            var result = request.GiftPaymentDevice.GiftCardVoid(data);
            // Receipts print before the result is checked.
            this.ProcessPrintData(result);
            var packager = new PaymentDevicePackager(result.ResultData);

            // Unsuccessful device result
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                var resultMessage = packager.Unpack<string>(PaymentDeviceField.AdditionalText);
                return new PaymentDeviceGiftCardResult(result.ResultCode, resultMessage);
            }

            // Extract the rest of the data
            var amountVoided = packager.Unpack<decimal>(PaymentDeviceField.AmountApproved);
            var authCode = packager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = packager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var cardType = packager.Unpack<CardType>(PaymentDeviceField.CardType);

            devicePaymentType = packager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            transactionNumber = packager.Unpack<uint>(PaymentDeviceField.TransactionNumber);

            var additionalData = new NameValuePairs();
            additionalData.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            additionalData.Add(PaymentDeviceField.AmountApproved.ToString(), amountVoided.ToString());
            additionalData.Add(PaymentDeviceField.AuthorizationCode.ToString(), authCode);
            additionalData.Add(PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString());
            additionalData.Add(PaymentDeviceField.Cardholder.ToString(), cardholder);
            additionalData.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            additionalData.Add(PaymentDeviceField.ExpirationDate.ToString(), expirationDate);
            additionalData.Add(PaymentDeviceField.PaymentType.ToString(), devicePaymentType.ToString());
            additionalData.Add(PaymentDeviceField.TransactionNumber.ToString(), transactionNumber.ToString());

            // Convert the payment type to its POS enum type.
            var posPaymentType = GetPaymentType(devicePaymentType);

            // Add additional data
            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, authCode);
            PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
            PaymentDevicePacker.SetCardholder(additionalData, cardholder);
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetExpirationDate(additionalData, expirationDate);
            PaymentDevicePacker.SetPaymentType(additionalData, posPaymentType);

            // Return the result to the caller
            return new PaymentDeviceGiftCardResult(PaymentDeviceResultCode.Success, string.Empty, additionalData);
        }

        /// <summary>
        /// Virtual, so a subclass can supply the order. Sale, VoidInternal, Activate and Reload all
        /// obtain the order here.
        /// </summary>
        protected virtual Pos.State.Order GetCurrentOrder()
        {
            return _currentOrderRetriever.GetCurrentOrder();
        }

        #endregion
    }
}
