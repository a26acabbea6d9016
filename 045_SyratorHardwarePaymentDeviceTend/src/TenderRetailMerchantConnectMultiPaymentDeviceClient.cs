/*
 * Drives a payment terminal for the point of sale. Each operation takes a request and packs the
 * fields it needs into a property bag with PaymentDevicePackager: the terminal ID from
 * per-terminal settings, plus amounts, invoice or payment type. It then calls the matching method
 * on the request's device and turns the device result into a typed result. Failed device calls go
 * through the base class's ProcessUnsuccessfulResult, or ProcessUnsuccessfulGiftCardResult for
 * gift cards. Successful transactions are flattened into NameValuePairs by
 * UnpackTransactionResultData or UnpackGiftTransactionResultData, and most transaction methods
 * hand the device result to ProcessPrintData first, so journal text prints whatever the outcome.
 * Settings are read once in the constructor and shared by every call, Manage runs a device action
 * off the UI thread behind a modal progress window, and debit voids are replayed as the opposite
 * transaction instead of a device void.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.TenderRetail.Properties;
using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.Windows.Interfaces;

namespace Syrator.Hardware.PaymentDevice.TenderRetail
{
    /// <summary>
    /// Serves both the card operations inherited from PaymentDeviceClient and the gift-card
    /// operations of IGiftCardPaymentDeviceClient. The gift methods share names such as Sale,
    /// Refund, Void and Adjust with the overrides and are told apart only by their
    /// PaymentDeviceGiftCardRequest parameter.
    /// </summary>
    public class TenderRetailMerchantConnectMultiPaymentDeviceClient : PaymentDeviceClient, IGiftCardPaymentDeviceClient
    {
        /// <summary>
        /// Within this class it is read only by the constructor, to look up the settings for this
        /// location and terminal.
        /// </summary>
        public IIntegrationSettingsFactory _integrationSettingsFactory;

        /// <summary>
        /// Fetched once at construction and shared by every operation, which reads TerminalId from
        /// it; Initialize also sends TcpIpAddress and Port. Initialize returns an Error result when
        /// this is null, while the other methods read it directly.
        /// </summary>
        private TenderRetailPaymentDeviceSettings _tenderRetailSettings;

        /// <summary>
        /// Rejects a null factory before using it, then resolves settings keyed by the location and
        /// the client's current terminal ID, so one client instance is tied to one terminal's
        /// settings.
        /// </summary>
        public TenderRetailMerchantConnectMultiPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IIntegrationSettingsFactory integrationSettingsFactory)
            : base(clientInterface, locationSettings, orderingPrintService)
        {
            _integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException("integrationSettingsFactory");

            _tenderRetailSettings = _integrationSettingsFactory.GetPaymentDeviceSettings<TenderRetailPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
        }

        /// <summary>
        /// Gets the factory from the service provider; if that resolves to null, the chained
        /// constructor throws ArgumentNullException.
        /// </summary>
        public TenderRetailMerchantConnectMultiPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }

        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            // Tip adjustment through the general interface is not offered; callers get
            // NotSupportedException.
            throw new NotSupportedException();
        }

        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // The invoice number must not be the default value of its type; it is the only field
            // sent to open a session, with no terminal ID.
            Guard.ArgumentNotDefault(request.InvoiceNumber, "request.InvoiceNumber");

            var packager = new PaymentDevicePackager().Pack(PaymentDeviceField.Invoice, request.InvoiceNumber);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.BeginSession(packager.PropertyBag);

            // On failure the base class builds the result from the device's code and message
            // through the factory lambda; on success only the code is returned.
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceBeginSessionResult(i, j));
            }

            return new PaymentDeviceBeginSessionResult(result.ResultCode);
        }

        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Cancel sends only the terminal ID.
            var packager = new PaymentDevicePackager().Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Cancel(packager.PropertyBag);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                // Passes an extra false argument to ProcessUnsuccessfulResult, as Initialize and
                // Manage do; the transaction methods use the shorter call.
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceCancelResult(i, j), false);
            }

            return new PaymentDeviceCancelResult(result.ResultCode);
        }

        public override PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var paymentDevice = request.PaymentDevice;

            // First asks the device to read a card. Three outcomes follow: Success returns the
            // card number at once, Error or DeclineCard is reported as a failure, and any other
            // code falls through to the zero-amount sale prompt below.
            var captureCardDataPackager = new PaymentDevicePackager().Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId);
            var captureCardDataResult = paymentDevice.CaptureCardData(captureCardDataPackager.PropertyBag);
            var captureCardDataResultDataPackager = new PaymentDevicePackager(captureCardDataResult.ResultData);

            if (captureCardDataResult.ResultCode == PaymentDeviceResultCode.Success)
            {
                // The device reports the number under CardNumber, but the result carries it under
                // CardAccountNumber, so it is re-keyed here.
                var cardNumber = captureCardDataResultDataPackager.Unpack<string>(PaymentDeviceField.CardNumber);

                var additionalData = new NameValuePairs()
                {
                    {PaymentDeviceField.CardAccountNumber.ToString(), cardNumber},
                };

                return new PaymentDeviceCaptureCardDataResult(captureCardDataResult.ResultCode, additionalData);
            }

            if (captureCardDataResult.ResultCode == PaymentDeviceResultCode.Error || captureCardDataResult.ResultCode == PaymentDeviceResultCode.DeclineCard)
            {
                return ProcessUnsuccessfulResult(paymentDevice, captureCardDataResult, (i, j) => new PaymentDeviceCaptureCardDataResult(i, j));
            }

            // Fallback path: a sale packed with amount 0m and the gift-card tender prompt, whose
            // only use here is to get an account number back from the device.
            var saleRequestPackager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.TransactionAmount, 0m)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.Prompt, Resources.GiftCardTender);

            var saleRequestResult = paymentDevice.Sale(saleRequestPackager.PropertyBag);

            if (saleRequestResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                // Journal text from the failed fallback sale is printed before the failure is
                // returned; neither success path here prints anything.
                ProcessPrintData(saleRequestResult);

                return ProcessUnsuccessfulResult(paymentDevice, saleRequestResult, (i, j) => new PaymentDeviceCaptureCardDataResult(i, j));
            }

            // The sale result already uses the CardAccountNumber key, so the value is copied under
            // the same name.
            var accountNumber = new PaymentDevicePackager(saleRequestResult.ResultData).Unpack<string>(PaymentDeviceField.CardAccountNumber);

            var data = new NameValuePairs()
            {
                {PaymentDeviceField.CardAccountNumber.ToString(), accountNumber},
            };

            return new PaymentDeviceCaptureCardDataResult(saleRequestResult.ResultCode, data);
        }

        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var packager = new PaymentDevicePackager().Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId);

            // Only the result code is passed on; any message or data the device returns is
            // dropped.
            return new PaymentDeviceCloseBatchResult(request.PaymentDevice.CloseBatch(packager.PropertyBag).ResultCode);
        }

        public override PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Ending a session sends an empty property bag, and again only the code is kept.
            var packager = new PaymentDevicePackager();

            return new PaymentDeviceEndSessionResult(request.PaymentDevice.EndSession(packager.PropertyBag).ResultCode);
        }

        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            // Customer e-mail capture is not offered by this client.
            throw new NotSupportedException();
        }

        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            // Customer phone number capture is not offered either.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Signature of the actions offered in the management dialog: each runs with no arguments
        /// and returns a PaymentDeviceManagerResult.
        /// </summary>
        private delegate PaymentDeviceManagerResult ManagerDelegate();

        private ManagerDelegate GetManagerDelegate(IPaymentDeviceManager paymentDeviceManager)
        {
            ManagerDelegate managerDelegate = null;
            // Direct cast, so a manager that does not implement
            // ITenderRetailMerchantConnectMultiPaymentDeviceManager throws InvalidCastException
            // before any dialog appears.
            var genericPaymentDeviceManager = (ITenderRetailMerchantConnectMultiPaymentDeviceManager)paymentDeviceManager;

            // Each ButtonChoice pairs a label with the delegate to run; pin-pad initialization is
            // the only choice offered.
            var buttonChoices = new[]
            {
                new ButtonChoice(Resources.InitializePinPad, new ManagerDelegate(genericPaymentDeviceManager.InitializePinPad)),
            };

            ButtonChooserDlg dlg = new ButtonChooserDlg()
            {
                ShowOKButton = false,
                Title = Resources.ManagePaymentDevice,
            };

            dlg.ButtonChoices.AddRange(buttonChoices);

            // When Show returns false the delegate stays null, which Manage treats as nothing
            // chosen; otherwise SelectedItem is cast back to the delegate.
            if (dlg.Show())
            {
                managerDelegate = (ManagerDelegate)dlg.SelectedItem;
            }

            return managerDelegate;
        }

        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // A missing settings record yields an Error result with a fixed message instead of a
            // null reference on the next line.
            if (_tenderRetailSettings == null)
            {
                return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Error, "Error retrieving settings");
            }

            // Initialize is the only call that sends the network address and port along with the
            // terminal ID.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.IPAddress, _tenderRetailSettings.TcpIpAddress)
                .Pack(PaymentDeviceField.Port, _tenderRetailSettings.Port)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Initialize(packager.PropertyBag);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceInitializeResult(i, j), false);
            }

            return new PaymentDeviceInitializeResult(result.ResultCode);
        }

        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // The manager must be present because GetManagerDelegate casts it.
            Guard.ArgumentNotNull(request.PaymentDevice.Manager, "request.PaymentDevice.Manager");

            // The same Success result is returned both when nothing is chosen and after a
            // successful action, so callers cannot tell these apart by the code.
            PaymentDeviceManageResult result = new PaymentDeviceManageResult(PaymentDeviceResultCode.Success);

            var managerDelegate = GetManagerDelegate(request.PaymentDevice.Manager);

            if (managerDelegate == null)
            {
                return result;
            }

            // The chosen action runs on a thread-pool task so the UI thread stays free to show the
            // progress window.
            Task<PaymentDeviceManagerResult> managerTask = Task.Factory.StartNew(() => managerDelegate());
            // Registered before the dialog opens and scheduled on the UI synchronization context,
            // so the progress window is hidden on the UI thread once the action ends, whether it
            // returned or threw.
            managerTask.ContinueWith((i) => ProgressBarWindow.Hide(), TaskScheduler.FromCurrentSynchronizationContext());

            // ShowDialog is modal and holds this method here until the continuation hides the
            // window.
            ProgressBarWindow.ShowDialog(WindowController.GetOwnerWindow(), Resources.ContactingPaymentDevice);

            // The task has finished by now, so Result returns without waiting; if the action
            // threw, Result rethrows it wrapped in an AggregateException.
            var managerResult = managerTask.Result;

            if (managerResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(request.PaymentDevice, managerResult, (i, j) => new PaymentDeviceManageResult(i, j), false);
            }

            // Reached only on success: the manager's print data is printed, then any non-empty
            // message is shown to the user.
            this.Print(managerResult.PrintData);

            string message = managerResult.Message;
            if (!String.IsNullOrEmpty(message))
            {
                PosClientMessageBox.Show(message);
            }

            return result;
        }

        private void ProcessPrintData(PaymentDeviceResult result)
        {
            // Nothing to do when the device sent no JournalPrint entry.
            if (!result.ResultData.ContainsKey(PaymentDeviceField.JournalPrint.ToString()))
            {
                return;
            }

            var packager = new PaymentDevicePackager(result.ResultData);

            // An Error whose message is exactly "UNKNOWN [0]" prints nothing, even when journal
            // data is present.
            if (result.ResultCode == PaymentDeviceResultCode.Error && packager.Unpack<string>(PaymentDeviceField.ErrorMessage) == "UNKNOWN [0]")
            {
                return;
            }

            var printView = packager.Unpack<List<DraftData>>(PaymentDeviceField.JournalPrint);

            // A null or empty journal list is skipped.
            if (printView == null || printView.Count == 0)
            {
                return;
            }

            // Each draft is printed as its own job, framed by one blank line above and one below;
            // a draft with 3 text lines prints 5 lines.
            foreach (var draftData in printView)
            {
                List<string> printData = new List<string>() { string.Empty };
                printData.AddRange(draftData.TextLines);
                printData.Add(string.Empty);

                Print(printData);
            }
        }

        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The invoice and payment type come from the request's additional data; the POS
            // payment type is converted to the device's own payment-type enum before packing.
            var invoice = GetValue(request.AdditionalData, PaymentDeviceField.Invoice);
            var paymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.Invoice, invoice)
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Refund(packager.PropertyBag);

            // Journal text prints before the result code is checked, so a declined refund still
            // prints.
            ProcessPrintData(result);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceRefundResult(i, j, null));
            }

            // The device's Amount is stored as text in the pairs and parsed back here as the
            // decimal returned with the refund result.
            var additionalData = UnpackTransactionResultData(result.ResultData);
            var balance = GetValue<decimal>(additionalData, PaymentDeviceField.Amount);
            return new PaymentDeviceRefundResult(result.ResultCode, balance, additionalData);
        }

        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Registration calls the device's VerifyRegistration with an empty property bag, the
            // same call VerifyRegistration makes, so the two methods send the same request.
            var packager = new PaymentDevicePackager();

            return new PaymentDeviceRegisterResult(request.PaymentDevice.VerifyRegistration(packager.PropertyBag).ResultCode);
        }

        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var paymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));
            // The manual-entry flag from the additional data is packed for the device as read.
            var manualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.ManualEntry, manualEntry);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Sale(packager.PropertyBag);

            // Journal text prints before the result code is checked, as in Refund.
            ProcessPrintData(result);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceSaleResult(i, j, null));
            }

            var additionalData = UnpackTransactionResultData(result.ResultData);
            var balance = GetValue<decimal>(additionalData, PaymentDeviceField.Amount);
            var tipAmount = GetValue<decimal>(additionalData, PaymentDeviceField.TipAmount);

            // The reported amount defaults to the requested one. When the device's Amount is not
            // more than the request, that Amount is taken as including the tip and the tip is
            // subtracted: request 50, device Amount 30 and TipAmount 5 give 25. When the device
            // reports more, for example 60, the requested 50 is kept.
            var saleResultAmount = request.Amount;

            if (balance <= request.Amount)
            {
                saleResultAmount = balance - tipAmount;
            }

            return new PaymentDeviceSaleResult(result.ResultCode, saleResultAmount, tipAmount, additionalData);
        }

        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var packager = new PaymentDevicePackager().Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.SummarizeBatch(packager.PropertyBag);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceSummarizeBatchResult(i, j));
            }

            // Each batch total is unpacked with its expected numeric type and stored as text in
            // the additional data through ToString.
            var resultDataPackager = new PaymentDevicePackager(result.ResultData);

            var declinedCount = resultDataPackager.Unpack<uint>(PaymentDeviceField.DeclinedCount);
            var saleAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.SaleAmount);
            var refundCount = resultDataPackager.Unpack<uint>(PaymentDeviceField.RefundCount);
            var refundAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.RefundAmount);
            var voidCount = resultDataPackager.Unpack<uint>(PaymentDeviceField.VoidCount);
            var voidAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.VoidAmount);

            var additionalData = new NameValuePairs()
            {
                { PaymentDeviceField.DeclinedCount.ToString(), declinedCount.ToString() },
                { PaymentDeviceField.SaleAmount.ToString(), saleAmount.ToString() },
                { PaymentDeviceField.RefundCount.ToString(), refundCount.ToString() },
                { PaymentDeviceField.RefundAmount.ToString(), refundAmount.ToString() },
                { PaymentDeviceField.VoidCount.ToString(), voidCount.ToString() },
                { PaymentDeviceField.VoidAmount.ToString(), voidAmount.ToString() },
            };

            // The batch's transaction count (sales and refunds) is passed as the result's count.
            return new PaymentDeviceSummarizeBatchResult(result.ResultCode, resultDataPackager.Unpack<ulong>(PaymentDeviceField.BatchTotalTransactionCount), additionalData);
        }

        private NameValuePairs UnpackTransactionResultData(IDictionary<string, object> resultData)
        {
            var resultDataPackager = new PaymentDevicePackager(resultData);

            // AvailableBalance is unpacked here but is not one of the initial pairs; it is
            // recorded only through the packer setter below.
            var accountNumber = resultDataPackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var amount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.Amount);
            var authorizationCode = resultDataPackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = resultDataPackager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var cardType = resultDataPackager.Unpack<Syrator.Credit.CardType>(PaymentDeviceField.CardType);
            var invoice = resultDataPackager.Unpack<string>(PaymentDeviceField.Invoice);
            var paymentDevicePaymentType = resultDataPackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var promptResponse = resultDataPackager.Unpack<string>(PaymentDeviceField.PromptResponse);
            var retrievalReferenceNumber = resultDataPackager.Unpack<string>(PaymentDeviceField.RetrievalReferenceNumber);
            var tipAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.TipAmount);

            // Numbers and enums are stored as their ToString text, so Sale and Refund parse Amount
            // and TipAmount back with GetValue<decimal>.
            var additionalData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), accountNumber },
                { PaymentDeviceField.Amount.ToString(), amount.ToString() },
                { PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode },
                { PaymentDeviceField.CardType.ToString(), cardType.ToString() },
                { PaymentDeviceField.Invoice.ToString(), invoice },
                { PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString() },
                { PaymentDeviceField.PromptResponse.ToString(), promptResponse },
                { PaymentDeviceField.RetrievalReferenceNumber.ToString(), retrievalReferenceNumber },
                { PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString() },
            };

            // The device payment type is mapped back to the POS PaymentType before it is stored
            // through the packer.
            var paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);

            // The packer setters record the values through PaymentDevicePacker, the same helper
            // Sale, Refund and Void use to read the payment type from additional data.
            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, authorizationCode);
            PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
            PaymentDevicePacker.SetCardType(additionalData, cardType);
            PaymentDevicePacker.SetPaymentType(additionalData, paymentType);

            return additionalData;
        }

        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Empty property bag; only the result code is returned.
            var packager = new PaymentDevicePackager();

            return new PaymentDeviceVerifyRegistrationResult(request.PaymentDevice.VerifyRegistration(packager.PropertyBag).ResultCode);
        }

        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            // Debit transactions are reversed by VoidDebit; every other payment type, including a
            // missing one, goes to VoidInternal and the device's own void.
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            if (paymentType.HasValue && paymentType.Value == PaymentType.Debit)
            {
                return VoidDebit(request);
            }

            return VoidInternal(request);
        }

        private PaymentDeviceVoidResult VoidDebit(PaymentDeviceVoidRequest request)
        {
            // The reversal covers amount plus tip: Amount 20 and TipAmount 3 give 23.
            var amount = request.Amount + request.TipAmount;

            PaymentDeviceBaseResult result;
            // A refund is undone with a sale and a sale with a refund, each reusing the request's
            // additional data for payment type, and for Refund also the invoice.
            if (request.IsRefund)
            {
                var paymentDeviceSaleRequest = new PaymentDeviceSaleRequest(request.PaymentDevice, amount, request.AdditionalData);
                result = this.Sale(paymentDeviceSaleRequest);
            }
            else
            {
                var paymentDeviceRefundRequest = new PaymentDeviceRefundRequest(request.PaymentDevice, amount, request.AdditionalData);
                result = this.Refund(paymentDeviceRefundRequest);
            }

            // Code, message and additional data are copied from whichever result came back;
            // printing and failure handling already happened inside Sale or Refund.
            return new PaymentDeviceVoidResult(result.ResultCode, result.Message, result.AdditionalData);
        }

        public PaymentDeviceVoidResult VoidInternal(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The account number is taken from the request and reused in the result, while the
            // other result fields come from the device.
            var accountNumber = GetValue(request.AdditionalData, PaymentDeviceField.AccountNumber);
            var authorizationCode = GetValue<string>(request.AdditionalData, PaymentDeviceField.AuthorizationCode);
            var invoice = GetValue(request.AdditionalData, PaymentDeviceField.Invoice);
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var promptResponse = GetValue(request.AdditionalData, PaymentDeviceField.PromptResponse);
            var paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);

            // Only credit-card voids include the tip in the amount: Amount 10 and TipAmount 2 send
            // 12 for CreditCard, and 10 for any other type.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                .Pack(PaymentDeviceField.Invoice, invoice)
                .Pack(PaymentDeviceField.IsRefund, request.IsRefund)
                .Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.PromptResponse, promptResponse)
                .Pack(PaymentDeviceField.TransactionAmount, paymentType == PaymentType.CreditCard ? request.Amount + request.TipAmount : request.Amount);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Void(packager.PropertyBag);

            // Journal text prints before the result code is checked.
            ProcessPrintData(result);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice, result, (i, j) => new PaymentDeviceVoidResult(i, j));
            }

            var resultDataPackager = new PaymentDevicePackager(result.ResultData);
            var resultAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.Amount);
            var resultAvailableBalance = resultDataPackager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var resultCardholder = resultDataPackager.Unpack<string>(PaymentDeviceField.Cardholder);
            var resultCardType = resultDataPackager.Unpack<Syrator.Credit.CardType>(PaymentDeviceField.CardType);
            var resultAuthCode = resultDataPackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var resultRetrievalReferenceNumber = resultDataPackager.Unpack<string>(PaymentDeviceField.RetrievalReferenceNumber);
            // promptResponse and paymentDevicePaymentType are overwritten with the device's
            // values, so the result reflects what the device reports and not what the request
            // held.
            promptResponse = resultDataPackager.Unpack<string>(PaymentDeviceField.PromptResponse);
            paymentDevicePaymentType = resultDataPackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);

            var additionalData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), accountNumber },
                { PaymentDeviceField.Amount.ToString(), resultAmount.ToString() },
                { PaymentDeviceField.AuthorizationCode.ToString(), resultAuthCode },
                { PaymentDeviceField.AvailableBalance.ToString(), resultAvailableBalance.ToString() },
                { PaymentDeviceField.Cardholder.ToString(), resultCardholder },
                { PaymentDeviceField.CardType.ToString(), resultCardType.ToString() },
                { PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString() },
                { PaymentDeviceField.PromptResponse.ToString(), promptResponse},
                { PaymentDeviceField.RetrievalReferenceNumber.ToString(), resultRetrievalReferenceNumber},
            };

            // The device payment type is converted to PaymentType for the packer; a void result
            // also records the cardholder, which the sale path does not.
            var resultPaymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);

            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, resultAuthCode);
            PaymentDevicePacker.SetAvailableBalance(additionalData, resultAvailableBalance);
            PaymentDevicePacker.SetCardholder(additionalData, resultCardholder);
            PaymentDevicePacker.SetCardType(additionalData, resultCardType);
            PaymentDevicePacker.SetPaymentType(additionalData, resultPaymentType);

            return new PaymentDeviceVoidResult(result.ResultCode, additionalData);
        }

        public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            // Gift-card requests send the card number as AccountNumber along with terminal ID,
            // amount and invoice.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.Invoice, request.Invoice);

            // Gift operations call the request's GiftPaymentDevice, not a PaymentDevice property.
            var pdResult = request.GiftPaymentDevice.GiftCardActivate(packager.PropertyBag);

            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                // GiftPaymentDevice is handed to the failure handler as IPaymentDevice; the as
                // cast yields null when it does not implement that interface.
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);

            // Balance is read as text from the pairs, where UnpackGiftTransactionResultData copied
            // the device's GiftCardBalance.
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);

            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
        {
            // Gift-card adjust is not offered.
            throw new NotSupportedException();
        }

        public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            // No TransactionAmount is packed for cash-out, only card number, terminal ID and
            // invoice.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.Invoice, request.Invoice);

            var pdResult = request.GiftPaymentDevice.GiftCardCashOut(packager.PropertyBag);

            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);
            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            // A balance enquiry also sends no amount.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.Invoice, request.Invoice);

            var pdResult = request.GiftPaymentDevice.GiftCardCheckBalance(packager.PropertyBag);

            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);
            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        private string GetOriginalTransactionTypeCode(NameValuePairs additionalData)
        {
            // Turns the stored name of the gift transaction being voided into the code sent with a
            // gift void.
            string originalTransactionType = GetValue(additionalData, PaymentDeviceField.OriginalTransactionType);
            string originalTransactionTypeCode = "";

            // Only the four listed names produce a code; null, blank or any other value leaves the
            // empty string, which Void still packs.
            if (!string.IsNullOrWhiteSpace(originalTransactionType))
            {
                switch (originalTransactionType)
                {
                    case "VoidSale"://sale
                        {
                            originalTransactionTypeCode = "33";
                            break;
                        }
                    case "VoidCashOut":
                        {
                            originalTransactionTypeCode = "K3";
                            break;
                        }
                    case "VoidIssue":
                        {
                            originalTransactionTypeCode = "23";
                            break;
                        }
                    case "VoidReload":
                        {
                            originalTransactionTypeCode = "Y3";
                            break;
                        }
                }
            }

            return originalTransactionTypeCode;
        }

        public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.Invoice, request.Invoice);

            // Same request fields as Activate; only the device call differs.
            var pdResult = request.GiftPaymentDevice.GiftCardRefund(packager.PropertyBag);

            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);
            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.Invoice, request.Invoice);

            // Same request fields as gift Refund and Sale, sent to GiftCardReload.
            var pdResult = request.GiftPaymentDevice.GiftCardReload(packager.PropertyBag);

            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);
            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.Invoice, request.Invoice);

            // Same request fields as gift Refund and Reload, sent to GiftCardSale.
            var pdResult = request.GiftPaymentDevice.GiftCardSale(packager.PropertyBag);

            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);
            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        protected PaymentDeviceGiftCardResult ProcessUnsuccessfulGiftCardResult(IPaymentDevice paymentDevice, PaymentDeviceResult result, Func<PaymentDeviceResultCode, string, PaymentDeviceGiftCardResult> newResult)
        {
            // Keeps the account number and invoice the device sent back, so the caller still has
            // them after a failure.
            var resultDataPackager = new PaymentDevicePackager(result.ResultData);
            var accountNumber = resultDataPackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var invoice = resultDataPackager.Unpack<string>(PaymentDeviceField.Invoice);

            var additionalData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), accountNumber},
                { PaymentDeviceField.Invoice.ToString(), invoice },
            };

            // The base class supplies the code and message through newResult; the additional data
            // of its result is dropped and replaced with the two fields above.
            var resultBase = base.ProcessUnsuccessfulResult(paymentDevice, result, newResult);

            return new PaymentDeviceGiftCardResult(resultBase.ResultCode, resultBase.Message, additionalData);
        }

        public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
        {
            Guard.ArgumentNotNull(request, "request");

            // A gift void also sends the code for the original transaction type from
            // GetOriginalTransactionTypeCode, even when that code is empty.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AccountNumber, request.GiftCardNumber)
                .Pack(PaymentDeviceField.TerminalId, _tenderRetailSettings.TerminalId)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.Invoice, request.Invoice)
                .Pack(PaymentDeviceField.OriginalTransactionType, GetOriginalTransactionTypeCode(request.AdditionalData));

            var pdResult = request.GiftPaymentDevice.GiftCardVoid(packager.PropertyBag);

            // Journal text prints before the result code is checked, as in the other gift
            // operations.
            ProcessPrintData(pdResult);

            if (pdResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                var pd = request.GiftPaymentDevice as IPaymentDevice;
                return ProcessUnsuccessfulGiftCardResult(pd, pdResult, (i, j) => new PaymentDeviceGiftCardResult(i, j, null));
            }

            var additionalData = UnpackGiftTransactionResultData(pdResult.ResultData);
            var balance = GetValue<string>(additionalData, PaymentDeviceField.Balance);
            return new PaymentDeviceGiftCardResult(pdResult.ResultCode, balance, additionalData);
        }

        private NameValuePairs UnpackGiftTransactionResultData(IDictionary<string, object> resultData)
        {
            var resultDataPackager = new PaymentDevicePackager(resultData);

            var accountNumber = resultDataPackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var amount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.Amount);
            var authorizationCode = resultDataPackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var availableBalance = resultDataPackager.Unpack<decimal>(PaymentDeviceField.AvailableBalance);
            var showAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.ShowAmount);
            var invoice = resultDataPackager.Unpack<string>(PaymentDeviceField.Invoice);
            var lastFour = resultDataPackager.Unpack<string>(PaymentDeviceField.LastFour);
            var paymentDevicePaymentType = resultDataPackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var tipAmount = resultDataPackager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            // The balance is read as text and stored under both GiftCardBalance and Balance, so
            // every gift method can read it back with the Balance key.
            var balance = resultDataPackager.Unpack<string>(PaymentDeviceField.GiftCardBalance);

            // Only the last four characters are stored. Shorter or missing values are kept as they are.
            lastFour = lastFour == null || lastFour.Length < 4 ? lastFour : lastFour.Substring(lastFour.Length - 4);

            var additionalData = new NameValuePairs()
            {
                { PaymentDeviceField.AccountNumber.ToString(), accountNumber },
                { PaymentDeviceField.Amount.ToString(), amount.ToString() },
                { PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode },
                { PaymentDeviceField.AvailableBalance.ToString(), availableBalance.ToString() },
                { PaymentDeviceField.Invoice.ToString(), invoice },
                { PaymentDeviceField.LastFour.ToString(), lastFour },
                { PaymentDeviceField.PaymentType.ToString(), paymentDevicePaymentType.ToString() },
                { PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString() },
                { PaymentDeviceField.GiftCardBalance.ToString(), balance },
                { PaymentDeviceField.Balance.ToString(), balance },
            };

            // Mapped to PaymentType as in the credit path; the gift path records no card type or
            // cardholder through the packer.
            var paymentType = PaymentDeviceClient.GetPaymentType(paymentDevicePaymentType);

            PaymentDevicePacker.SetAccountNumber(additionalData, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(additionalData, authorizationCode);
            PaymentDevicePacker.SetAvailableBalance(additionalData, availableBalance);
            PaymentDevicePacker.SetPaymentType(additionalData, paymentType);

            return additionalData;
        }
    }
}
