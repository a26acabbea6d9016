/*
 * Adapts point-of-sale payment requests to a payment device. Each operation packs request fields
 * and terminal settings into a property bag with PaymentDevicePackager, calls the matching method
 * on request.PaymentDevice, and turns the device's result code and data into the typed result the
 * caller expects. Terminal settings are loaded once in the constructor and shared by every
 * operation; Adjust, Sale, Refund and the non-debit void path also pack the offline limits from
 * them. Transaction responses go through ProcessPrintData, which filters print lines and may print
 * draft copies, then through UnpackTransactionResultData, which renames device keys to the names
 * Adjust and VoidInternal read from AdditionalData. Debit voids run as an opposite sale or refund,
 * and Manage runs a user-chosen maintenance action on a background task behind a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.DatacapUSEmv.Properties;
using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Pos.Settings;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Controls;
using Pos.State.Ordering;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.PaymentDevice.DatacapUSEmv
{
    /// <summary>
    /// Overrides the base client's operations for one device family. Cancel,
    /// GetCustomerEmailAddress and GetCustomerPhoneNumber are not supported and throw
    /// NotSupportedException. Every supported override guards request and request.PaymentDevice
    /// before it touches the device.
    /// </summary>
    public class DatacapUSEmvPaymentDeviceClient : PaymentDeviceClient
    {
        /// <summary>
        /// ProcessPrintData removes print lines that equal this text exactly, before the lines are
        /// reused for draft receipts. A line with extra spaces or different casing is kept.
        /// </summary>
        private const string CreditDraftReceiptOfflineMessage = "AUTH CODE: OFFLIN";
        private const string CustomerReceiptOfflineMessage = "OFFLIN";
        /// <summary>
        /// Can be null when no service provider or logger factory is available, so every use goes
        /// through the null-conditional operator.
        /// </summary>
        private ILogger _logger;
        /// <summary>
        /// Resolved once per client for the current terminal. Initialize is the only method that
        /// checks it for null. Adjust, Sale, Refund, VoidInternal and SummarizeBatch read its
        /// members directly, so they depend on the settings having been found.
        /// </summary>
        private DatacapUSPaymentDeviceSettings _datacapUSSettings;
        /// <summary>
        /// Kept after construction because ProcessPrintData looks up the credit card option
        /// settings through it on every call.
        /// </summary>
        private readonly IIntegrationSettingsFactory _integrationSettingsFactory;

        public DatacapUSEmvPaymentDeviceClient(IClientInterface clientInterface,
            ILocationSettings locationSettings,
            IOrderingPrintService orderingPrintService,
            IIntegrationSettingsFactory integrationSettingsFactory)
            : base(clientInterface, locationSettings, orderingPrintService)
        {

            // The null-conditional chain leaves the logger null instead of throwing when the
            // global service provider or the logger factory is missing. The client then runs
            // without logging.
            _logger = Syrator.Services.ServiceProvider.Instance?.ResolveInstance<ILoggerFactory>(true)?.CreateLogger(typeof(DatacapUSEmvPaymentDeviceClient));
            // The factory is checked before it is used, so a missing factory fails here with
            // ArgumentNullException and not later with a null dereference.
            _integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException(nameof(integrationSettingsFactory));
            // Settings are keyed by both the location and the terminal the client runs on, so two
            // terminals at the same location can hold different device settings.
            _datacapUSSettings = integrationSettingsFactory.GetPaymentDeviceSettings<DatacapUSPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
        }

        /// <summary>
        /// Convenience constructor that takes the settings factory from the global service provider
        /// and delegates to the main constructor. If the provider resolves no factory, the main
        /// constructor throws ArgumentNullException.
        /// </summary>
        public DatacapUSEmvPaymentDeviceClient(IClientInterface clientInterface,
            ILocationSettings locationSettings,
            IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }

        /// <summary>
        /// Sends a tip adjustment for an earlier transaction. The original transaction's
        /// identifiers come back as strings from AdditionalData under the names
        /// UnpackTransactionResultData writes, and the new tip and amount come from the request.
        /// </summary>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var acqRefData = GetValue(request.AdditionalData, PaymentDeviceField.AcqRefData);
            var authorizationCode = GetValue(request.AdditionalData, PaymentDeviceField.AuthorizationCode);
            var invoiceNumber = GetValue(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            var paymentTypeString = GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            var track2 = GetValue(request.AdditionalData, PaymentDeviceField.Track2);
            var expiryDate = GetValue(request.AdditionalData, PaymentDeviceField.ExpiryDate);
            var recordNumber = GetValue(request.AdditionalData, PaymentDeviceField.RecordNumber);
            PaymentDevicePaymentType paymentType;
            // The payment type is stored as an enum name string. When TryParse fails, because the
            // string is empty or unrecognised, paymentType keeps the enum's default value and that
            // default is packed. No error is raised.
            Enum.TryParse(paymentTypeString, out paymentType);

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AcqRefData, acqRefData)
                .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                .Pack(PaymentDeviceField.InvoiceNumber, invoiceNumber)
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.Track2, track2)
                .Pack(PaymentDeviceField.ExpiryDate, expiryDate)
                .Pack(PaymentDeviceField.RecordNumber, recordNumber)
                .Pack(PaymentDeviceField.TipAmount, request.TipAmount)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.UseManualEntry, PaymentDevicePacker.GetUseManualEntry(request.AdditionalData));

            // Offline behaviour comes from the terminal settings, not the request. Unset limits
            // become 0 and 0.0M before packing. Sale, Refund and VoidInternal pack the same three
            // fields in the same way.
            var offline = _datacapUSSettings.ForceOffline;
            var maximumNumberOfOfflineTransactions = _datacapUSSettings.MaximumNumberOfOfflineTransactions ?? 0;
            var maximumTransactionAmount = _datacapUSSettings.MaximumTransactionAmount ?? 0.0M;

            packager.Pack(PaymentDeviceField.Offline, offline)
                .Pack(PaymentDeviceField.MaximumNumberOfOfflineTransactions, maximumNumberOfOfflineTransactions)
                .Pack(PaymentDeviceField.MaximumTransactionAmount, maximumTransactionAmount);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Adjust(packager.PropertyBag);

            // Runs before the result code is checked, so any print data the device returned is
            // filtered and may produce draft copies even when the adjust did not succeed.
            ProcessPrintData(result);

            // Non-success codes go to the base class's failure handler. The lambda builds the
            // failure result from the two values the handler supplies. Adjust, like most
            // operations here, passes true as the last argument, while Manage passes false.
            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                    result,
                                                    (i, j) => new PaymentDeviceAdjustResult(i, j), true);
            }

            // The unpacked data holds the device's Authorized value under Balance and its
            // BackendReference under RecordNumber. The lines below read those renamed keys.
            var resultData = UnpackTransactionResultData(result.ResultData);

            var balance = GetValue<decimal>(resultData, PaymentDeviceField.Balance);

            // The masked account number is taken from the RecordNumber entry, which
            // UnpackTransactionResultData fills from the device's BackendReference field and not
            // from AccountNumber.
            var maskedAccountNumber = GetValue<string>(resultData, PaymentDeviceField.RecordNumber);
            var adjustAmount = GetValue<decimal>(resultData, PaymentDeviceField.TipAmount);
            // The Balance entry holds the device's authorized total including the tip, so the tip
            // is subtracted to get the base amount. For example, an authorized 25.00 with a 5.00
            // tip gives an amount of 20.00 and an adjust amount of 5.00.
            var amount = balance - adjustAmount;

            return new PaymentDeviceAdjustResult(result.ResultCode, amount, maskedAccountNumber, adjustAmount, resultData);
        }

        /// <summary>
        /// Opens a device session tied to one invoice. The invoice number must not be its type's
        /// default value, and it is the only field sent.
        /// </summary>
        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            Guard.ArgumentNotDefault(request.InvoiceNumber, "request.InvoiceNumber");

            var packagedData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.InvoiceNumber, request.InvoiceNumber).PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.BeginSession(packagedData);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                    result,
                                                    (i, j) => new PaymentDeviceBeginSessionResult(i, j), true);
            }

            return new PaymentDeviceBeginSessionResult(result.ResultCode);
        }

        /// <summary>
        /// Cancel is not supported by this client and always throws, whatever the request.
        /// </summary>
        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Closes the batch with totals taken from AdditionalData. The keys are the same ones
        /// SummarizeBatch writes into its result data, and in both places the credit sale dollar
        /// total travels under the generic Amount key.
        /// </summary>
        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var addCreditSaleTransactionCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.AddCreditSaleTransactionCount);
            var addDebitSaleDollarTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.AddDebitSaleDollarTotal);
            var addDebitSaleTransactionCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.AddDebitSaleTransactionCount);
            var addDebitReturnDollarTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.AddDebitReturnDollarTotal);
            var addDebitReturnTransactionCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.AddDebitReturnTransactionCount);
            var openCreditSaleDollarTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.OpenCreditSaleDollarTotal);
            var openCreditSaleTransactionCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.OpenCreditSaleTransactionCount);
            var openCreditReturnDollarTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.OpenCreditReturnDollarTotal);
            var openCreditReturnTransactionCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.OpenCreditReturnTransactionCount);
            var addCreditSaleDollarTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.Amount);
            var batchNumber = GetValue<ulong>(request.AdditionalData, PaymentDeviceField.BatchNumber);

            var packagedData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AddCreditSaleTransactionCount, addCreditSaleTransactionCount)
                .Pack(PaymentDeviceField.AddDebitSaleDollarTotal, addDebitSaleDollarTotal)
                .Pack(PaymentDeviceField.AddDebitSaleTransactionCount, addDebitSaleTransactionCount)
                .Pack(PaymentDeviceField.AddDebitReturnDollarTotal, addDebitReturnDollarTotal)
                .Pack(PaymentDeviceField.AddDebitReturnTransactionCount, addDebitReturnTransactionCount)
                .Pack(PaymentDeviceField.OpenCreditSaleDollarTotal, openCreditSaleDollarTotal)
                .Pack(PaymentDeviceField.OpenCreditSaleTransactionCount, openCreditSaleTransactionCount)
                .Pack(PaymentDeviceField.OpenCreditReturnDollarTotal, openCreditReturnDollarTotal)
                .Pack(PaymentDeviceField.OpenCreditReturnTransactionCount, openCreditReturnTransactionCount)
                .Pack(PaymentDeviceField.Amount, addCreditSaleDollarTotal)
                .Pack(PaymentDeviceField.BatchNumber, batchNumber).PropertyBag;

            // The device receives only these eleven totals and the batch number, so any value
            // missing from AdditionalData is sent as whatever GetValue returns for that key.
            var result = request.PaymentDevice.CloseBatch(packagedData);

            // Only the result code is returned. A failed close is not passed through
            // ProcessUnsuccessfulResult, so the device's message goes no further.
            return new PaymentDeviceCloseBatchResult(result.ResultCode);
        }

        public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends the terminal's connection and merchant settings to the device. It must succeed
        /// before transactions are sent, since every later call relies on the same settings object.
        /// </summary>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Missing settings fail here with a plain failure result and no device call. This is
            // the only place the null case is handled.
            if (_datacapUSSettings == null)
            {
                return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Failure, "Error retrieving settings");
            }

            // An unset PromptForTip setting means the device prompts for a tip.
            var promptForTip = _datacapUSSettings.PromptForTip.GetValueOrDefault(true);

            var packagedData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ComPort, _datacapUSSettings.ComPort)
                .Pack(PaymentDeviceField.HostList, _datacapUSSettings.HostList)
                .Pack(PaymentDeviceField.MerchantId, _datacapUSSettings.MerchantId)
                .Pack(PaymentDeviceField.PromptForTip, promptForTip)
                .Pack(PaymentDeviceField.SecureDevice, _datacapUSSettings.SecureDevice)
                .Pack(PaymentDeviceField.TerminalId, _datacapUSSettings.TerminalId).PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Initialize(packagedData);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                    result,
                                                    (i, j) => new PaymentDeviceInitializeResult(i, j), true);
            }

            return new PaymentDeviceInitializeResult(result.ResultCode);
        }

        /// <summary>
        /// Signature shared by the three maintenance actions on the manager, so any of them can be
        /// stored in a button choice and run the same way.
        /// </summary>
        private delegate PaymentDeviceManagerResult ManagerDelegate();

        /// <summary>
        /// Shows a button dialog with the three maintenance actions and returns the delegate of the
        /// chosen one, or null when the dialog is dismissed without a choice.
        /// </summary>
        private ManagerDelegate GetManagerDelegate(IPaymentDeviceManager paymentDeviceManager)
        {
            ManagerDelegate result = null;

            // A direct cast, so a manager that does not implement this interface throws
            // InvalidCastException before any dialog appears.
            var manager = (IDatacapUSEmvPaymentDeviceManager)paymentDeviceManager;

            // Each button carries the bound manager method as its value. The cast on SelectedItem
            // below relies on the chosen item being one of these delegates.
            var choices =
                new[]
                {
                    new ButtonChoice(Resources.EMVPadReset, new ManagerDelegate(manager.EmvPadReset), null, true),
                    new ButtonChoice(Resources.EMVParamDownload, new ManagerDelegate(manager.EmvParamDownload), null, true),
                    new ButtonChoice(Resources.ServerVersion, new ManagerDelegate(manager.ServerVersion), null, true)
                };

            var chooser = new ButtonChooserDlg
            {
                ShowOKButton = false,
                Title = Resources.ManagePaymentDevice
            };
            chooser.ButtonChoices.AddRange(choices);
            // When Show returns false, result stays null and Manage treats that as nothing to do.
            if (chooser.Show())
            {
                result = (ManagerDelegate)chooser.SelectedItem;
            }

            return result;
        }

        /// <summary>
        /// Lets the user run one maintenance action on the device, waits for it behind a modal
        /// progress window, then prints and shows whatever the action returned.
        /// </summary>
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            Guard.ArgumentNotNull(request.PaymentDevice.Manager, "request.PaymentDevice.Manager");

            // Created up front and returned both on cancel and on success. The caller sees Success
            // in both cases and never sees managerResult itself.
            var result = new PaymentDeviceManageResult(PaymentDeviceResultCode.Success);

            var managerDelegate = GetManagerDelegate(request.PaymentDevice.Manager);

            // No action chosen: return Success without contacting the device.
            if (managerDelegate == null)
            {
                return result;
            }

            // The action runs off the UI thread so that the modal progress window can be shown
            // while the device is busy.
            var task = Task.Factory.StartNew(() => managerDelegate());
            // The continuation is scheduled on the current synchronization context, so it runs on
            // the UI thread that owns the progress window. FromCurrentSynchronizationContext
            // throws InvalidOperationException when no context is set, so this must be called from
            // a UI thread.
            task.ContinueWith(i => ProgressBarWindow.Hide(), TaskScheduler.FromCurrentSynchronizationContext());

            // ShowDialog blocks until the continuation above hides the window, and that only
            // happens once the task has finished.
            ProgressBarWindow.ShowDialog(WindowController.GetOwnerWindow(),
                                            Resources.ContactingPaymentDevice, null, false, ProgressBarWindow.ProgressBarWindowType.Horizontal);

            // By this point the task has completed, so Result does not block. An exception thrown
            // by the action is rethrown here wrapped in an AggregateException.
            var managerResult = task.Result;

            // Unlike the other operations, this failure path passes false as the handler's last
            // argument.
            if (managerResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(request.PaymentDevice,
                                                 managerResult,
                                                 (i, j) => new PaymentDeviceManageResult(i, j), false);
            }

            // Device print output is printed only on success, before any message is shown.
            Print(managerResult.PrintData);

            var message = managerResult.Message;
            // A message is shown only when the device returned non-empty text.
            if (!String.IsNullOrEmpty(message))
            {
                PosClientMessageBox.Show(message);
            }

            return result;
        }

        /// <summary>
        /// Filters the device's print lines in place. For swiped cards it may also print draft
        /// receipt copies, one per configured copy, each made of a header, the device lines and a
        /// copy label.
        /// </summary>
        private void ProcessPrintData(PaymentDeviceResult result)
        {
            // Responses without a PrintData entry need no filtering or printing, so the method
            // returns without reading the settings.
            if (!result.ResultData.ContainsKey(PaymentDeviceField.PrintData.ToString()))
            {
                return;
            }

            // The filtered list is packed back through the same packager, so later reads of
            // PrintData from it see only the kept lines.
            var unpackager = new PaymentDevicePackager(result.ResultData);
            var printData = unpackager.Unpack<List<string>>(PaymentDeviceField.PrintData);
            // Only exact matches are removed. For example, the list ["APPROVED", "AUTH CODE:
            // OFFLIN"] becomes ["APPROVED"].
            printData = printData.Where(k => k != CreditDraftReceiptOfflineMessage).ToList();
            unpackager.Pack(PaymentDeviceField.PrintData, printData);

            // When PaymentType or Balance is absent, the type stays Unknown and the amount stays
            // 0. An Unknown type makes the check below return without printing.
            var paymentType = PaymentDevicePaymentType.Unknown;
            decimal amount = 0;
            if (unpackager.PropertyBag.ContainsKey(PaymentDeviceField.PaymentType.ToString()))
            {
                paymentType = unpackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            }

            if (unpackager.PropertyBag.ContainsKey(PaymentDeviceField.Balance.ToString()))
            {
                amount = unpackager.Unpack<decimal>(PaymentDeviceField.Balance);
            }

            // Re-read after filtering, so the draft receipts never contain the removed offline
            // line.
            var datacapPrintData = unpackager.Unpack<List<string>>(PaymentDeviceField.PrintData);
            // Credit card options are resolved from the base client's Settings on each call.
            var datacapUSSettings =
                _integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(this.Settings);

            // Drafts print only for swiped cards with at least one print line, and only when the
            // signature ceiling does not exempt the amount. With ApplyCeilingToSwipedCards set and
            // a ceiling of 25.00, an amount of 10.00 prints nothing, while 25.00 or 30.00 prints,
            // because the comparison is strict. With the flag off, every swiped card with print
            // lines gets drafts.
            if (paymentType != PaymentDevicePaymentType.Swipe ||
                (datacapUSSettings.ApplyCeilingToSwipedCards && datacapUSSettings.SignatureRequiredCeiling > amount) ||
                (datacapPrintData == null || datacapPrintData.Count == 0))
                return;
            // Builds and prints one draft: a header line, a blank line, the device lines, another
            // blank line and the copy label passed in.
            Action<String> PrintTextinCopies = (i) =>
            {
                List<string> printText = new List<string>();
                printText.Add(Resources.TransactionReceipt);
                printText.Add(string.Empty);
                printText.AddRange(datacapPrintData);
                printText.Add(string.Empty);
                printText.Add(i);
                Print(printText);
            };
            // Copies are numbered from 1 up to and including DraftCopies, so a setting of 0 prints
            // no drafts and 2 prints copies 1 and 2.
            for (var copies = 1; copies <= Settings.Options.Printing.Credit.DraftCopies; copies++)
            {
                var textToBePrinted = GetDraftTextCopy(copies);
                // The copy label is right-aligned in a 27-character field by padding on the left.
                // A label already 27 characters or longer is printed unchanged.
                PrintTextinCopies(textToBePrinted.PadLeft(27));
            }
        }

        /// <summary>
        /// Sends a refund for the requested amount. No reference to an earlier transaction is
        /// packed, only the amount, the manual-entry flag and the offline limits.
        /// </summary>
        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.UseManualEntry, PaymentDevicePacker.GetUseManualEntry(request.AdditionalData));

            
            var offline = _datacapUSSettings.ForceOffline;
            var maximumNumberOfOfflineTransactions = _datacapUSSettings.MaximumNumberOfOfflineTransactions ?? 0;
            var maximumTransactionAmount = _datacapUSSettings.MaximumTransactionAmount ?? 0.0M;

            packager.Pack(PaymentDeviceField.Offline, offline)
                .Pack(PaymentDeviceField.MaximumNumberOfOfflineTransactions, maximumNumberOfOfflineTransactions)
                .Pack(PaymentDeviceField.MaximumTransactionAmount, maximumTransactionAmount);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Refund(packager.PropertyBag);
            
            // As in Adjust, print data is processed before the result code is checked.
            ProcessPrintData(result);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                 result,
                    (i, j) => new PaymentDeviceRefundResult(i, j, null, null), true);
            }

            var resultData = UnpackTransactionResultData(result.ResultData);
            // Balance holds the device's authorized amount after UnpackTransactionResultData
            // renames it, and that value is reported as the refunded amount.
            var amount = GetValue<decimal>(resultData, PaymentDeviceField.Balance);
            return new PaymentDeviceRefundResult(result.ResultCode, amount, resultData);
        }

        /// <summary>
        /// Registers the device with an empty property bag and returns only the device's result
        /// code. Failures are not routed through ProcessUnsuccessfulResult.
        /// </summary>
        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var packagedData = new PaymentDevicePackager().PropertyBag;

            var result = request.PaymentDevice.Register(packagedData);

            return new PaymentDeviceRegisterResult(result.ResultCode);
        }

        /// <summary>
        /// Runs a sale for the requested amount and splits the authorized amount into what the
        /// request accepts and any excess.
        /// </summary>
        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The POS payment type read from AdditionalData is converted to the device's payment
            // type enum before packing.
            var paymentType = request.AdditionalData.GetPaymentType();
            // The TipAdded flag travels from AdditionalData to the device unchanged.
            var tipAdded = GetValue<bool>(request.AdditionalData, PaymentDeviceField.TipAdded);

            var paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);

            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .Pack(PaymentDeviceField.UseManualEntry, PaymentDevicePacker.GetUseManualEntry(request.AdditionalData))
                .Pack(PaymentDeviceField.TipAdded, tipAdded);

            var offline = _datacapUSSettings.ForceOffline;
            var maximumNumberOfOfflineTransactions = _datacapUSSettings.MaximumNumberOfOfflineTransactions ?? 0;
            var maximumTransactionAmount = _datacapUSSettings.MaximumTransactionAmount ?? 0.0M;

            packager.Pack(PaymentDeviceField.Offline, offline)
                .Pack(PaymentDeviceField.MaximumNumberOfOfflineTransactions, maximumNumberOfOfflineTransactions)
                .Pack(PaymentDeviceField.MaximumTransactionAmount, maximumTransactionAmount);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Sale(packager.PropertyBag);

            // Runs before the result code is checked, so drafts can print for an unsuccessful sale
            // when the device returned print data.
            ProcessPrintData(result);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                // Only a plain Failure code marks the sale result as retryable. Any other
                // non-success code builds a result with the flag false. The failure message's
                // casing is normalized before it is stored.
                var onErrorRetry = result.ResultCode == PaymentDeviceResultCode.Failure;
                return ProcessUnsuccessfulResult(paymentDevice,
                                                    result,
                                                    (i, j) => new PaymentDeviceSaleResult(i, PaymentDeviceResponseCleaner.Instance.NormalizeMessageTextCasing(j, '-'), onErrorRetry, null), true);
            }

            var resultData = UnpackTransactionResultData(result.ResultData);

            var amount = GetValue<decimal>(resultData, PaymentDeviceField.Balance);
            var tipAmount = GetValue<decimal>(resultData, PaymentDeviceField.TipAmount);

            decimal acceptedPayment = 0;
            decimal overPayment = 0;

            // An authorized amount at or below the request is accepted whole, which also covers a
            // partial approval. For example, a request of 20.00 authorized at 15.00 accepts 15.00
            // with no overpayment, while 25.00 authorized accepts 20.00 and records 5.00 as
            // overpayment.
            if (amount <= request.Amount)
            {
                acceptedPayment = amount;
            }
            else
            {
                acceptedPayment = request.Amount;
                overPayment = amount - acceptedPayment;
            }

            return new PaymentDeviceSaleResult(result.ResultCode, acceptedPayment, overPayment, resultData, null);
        }

        /// <summary>
        /// Public but not an override. It sends a reference number to the device's
        /// store-and-forward setup and returns the device's offline counters and totals as strings.
        /// SummarizeBatch calls it before summarizing when store-and-forward is enabled.
        /// </summary>
        public StoreAndForwardInitializeResult StoreAndForwardInitialize(
            StoreAndForwardInitializeRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The reference number is the only field sent. SummarizeBatch supplies a fixed prefix
            // followed by the assembly version.
            var referenceNumber = GetValue(request.AdditionalData, PaymentDeviceField.ReferenceNumber);

            var packagedData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ReferenceNumber, referenceNumber).PropertyBag;

            var paymentDevice = request.PaymentDevice;
            // Requires the concrete device type, so any other IPaymentDevice implementation throws
            // InvalidCastException here.
            var result = ((DatacapUSEmvPaymentDevice)paymentDevice).StoreAndForwardInitialize(packagedData);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                 result,
                                                 (i, j) => new StoreAndForwardInitializeResult(i, j), true);
            }

            // Every field below is read without a presence check, so the device response must
            // contain all of them.
            var unpackager = new PaymentDevicePackager(result.ResultData);

            var OfflineHosts = unpackager.Unpack<uint>(PaymentDeviceField.OfflineHosts);
            var OfflineTransactions = unpackager.Unpack<uint>(PaymentDeviceField.OfflineTransactions);
            var OfflineDeclines = unpackager.Unpack<uint>(PaymentDeviceField.OfflineDeclines);
            var purchaseTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.PurchaseTransactionCount);
            var safDebitSaleTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.SafDebitSaleTransactionCount);
            var safDebitReturnTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.SafDebitReturnTransactionCount);
            var debitReturnTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.DebitReturnTransactionCount);
            var safCreditReturnDollarTotal = unpackager.Unpack<uint>(PaymentDeviceField.SafCreditReturnDollarTotal);
            var safCreditSaleDollarTotal = unpackager.Unpack<uint>(PaymentDeviceField.SafCreditSaleDollarTotal);
            var safDebitReturnDollarTotal = unpackager.Unpack<uint>(PaymentDeviceField.SafDebitReturnDollarTotal);
            var safDebitSaleDollarTotal = unpackager.Unpack<uint>(PaymentDeviceField.SafDebitSaleDollarTotal);
            var safCreditReturnTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.SafCreditReturnTransactionCount);
            var debitReturnDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.DebitReturnDollarTotal);
            var debitSaleDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.DebitSaleDollarTotal);
            var onLineTransTimerFrequency = unpackager.Unpack<decimal>(PaymentDeviceField.OnLineTransTimerFrequency);
            var offLineTransTimerFrequency = unpackager.Unpack<decimal>(PaymentDeviceField.OffLineTransTimerFrequency);
            var offLineStatus = unpackager.Unpack<string>(PaymentDeviceField.OffLineStatus);
            var oldestOfflineTransactionDate = unpackager.Unpack<string>(PaymentDeviceField.OldestOfflineTransactionDate);
            var offlineTransactionCount = unpackager.Unpack<string>(PaymentDeviceField.OfflineTransactionCount);
            var offlineAmount = unpackager.Unpack<string>(PaymentDeviceField.OfflineAmount);

            // Each value is converted to its string form under its field name, so callers read the
            // numbers back by parsing strings.
            var tempresultdata = new NameValuePairs();

            tempresultdata.Add(PaymentDeviceField.OfflineHosts.ToString(), OfflineHosts.ToString());
            tempresultdata.Add(PaymentDeviceField.OfflineTransactions.ToString(), OfflineTransactions.ToString());
            tempresultdata.Add(PaymentDeviceField.OfflineDeclines.ToString(), OfflineDeclines.ToString());
            tempresultdata.Add(PaymentDeviceField.PurchaseTransactionCount.ToString(), purchaseTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.SafDebitSaleTransactionCount.ToString(), safDebitSaleTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.SafDebitReturnTransactionCount.ToString(), safDebitReturnTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.DebitReturnTransactionCount.ToString(), debitReturnTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.SafCreditReturnDollarTotal.ToString(), safCreditReturnDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.SafCreditSaleDollarTotal.ToString(), safCreditSaleDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.SafDebitReturnDollarTotal.ToString(), safDebitReturnDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.SafDebitSaleDollarTotal.ToString(), safDebitSaleDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.SafCreditReturnTransactionCount.ToString(), safCreditReturnTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.DebitReturnDollarTotal.ToString(), debitReturnDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.DebitSaleDollarTotal.ToString(), debitSaleDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.OnLineTransTimerFrequency.ToString(), onLineTransTimerFrequency.ToString());
            tempresultdata.Add(PaymentDeviceField.OffLineTransTimerFrequency.ToString(), offLineTransTimerFrequency.ToString());
            tempresultdata.Add(PaymentDeviceField.OffLineStatus.ToString(), offLineStatus.ToString());
            tempresultdata.Add(PaymentDeviceField.OldestOfflineTransactionDate.ToString(), oldestOfflineTransactionDate.ToString());
            tempresultdata.Add(PaymentDeviceField.OfflineTransactionCount.ToString(), offlineTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.OfflineAmount.ToString(), offlineAmount.ToString());

            return new StoreAndForwardInitializeResult(result.ResultCode, tempresultdata);
        }

        /// <summary>
        /// Summarizes the open batch and returns its counters, totals and batch number. When
        /// store-and-forward is enabled, store-and-forward setup runs first.
        /// </summary>
        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var packagedData = new PaymentDevicePackager().PropertyBag;

            var paymentDevice = request.PaymentDevice;

            // The result of StoreAndForwardInitialize is discarded, so a failed setup does not
            // stop the batch summary.
            if (_datacapUSSettings.SupportStoreAndForward)
            {
                var resultData = new NameValuePairs();
                var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                resultData.Add(PaymentDeviceField.ReferenceNumber.ToString(),
                                    "SyratorPOS:" + executingAssembly.GetName().Version.ToString(3));
                var storeAndForwardInitializeRequest = new StoreAndForwardInitializeRequest(paymentDevice, resultData);
                this.StoreAndForwardInitialize(storeAndForwardInitializeRequest);
            }


            // The summary request carries no fields, only an empty property bag.
            var result = paymentDevice.SummarizeBatch(packagedData);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                 result,
                                                 (i, j) => new PaymentDeviceSummarizeBatchResult(i, j), true);
            }

            var unpackager = new PaymentDevicePackager(result.ResultData);
            // The host item count is the device's credit sale transaction count, and it is written
            // back under that same key.
            var hostItemCount = unpackager.Unpack<uint>(PaymentDeviceField.AddCreditSaleTransactionCount);
            var addDebitSaleDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.AddDebitSaleDollarTotal);
            var addDebitSaleTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.AddDebitSaleTransactionCount);
            var addDebitReturnDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.AddDebitReturnDollarTotal);
            var addDebitReturnTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.AddDebitReturnTransactionCount);
            var openCreditSaleDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.OpenCreditSaleDollarTotal);
            var openCreditSaleTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.OpenCreditSaleTransactionCount);
            var openCreditReturnDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.OpenCreditReturnDollarTotal);
            var openCreditReturnTransactionCount = unpackager.Unpack<uint>(PaymentDeviceField.OpenCreditReturnTransactionCount);
            // The credit sale dollar total is read from the Amount key, matching the key
            // CloseBatch reads it from.
            var addCreditSaleDollarTotal = unpackager.Unpack<decimal>(PaymentDeviceField.Amount);
            var batchNumber = unpackager.Unpack<ulong>(PaymentDeviceField.BatchNumber);

            var tempresultdata = new NameValuePairs();
            tempresultdata.Add(PaymentDeviceField.AddCreditSaleTransactionCount.ToString(), hostItemCount.ToString());
            tempresultdata.Add(PaymentDeviceField.AddDebitSaleDollarTotal.ToString(), addDebitSaleDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.AddDebitSaleTransactionCount.ToString(), addDebitSaleTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.AddDebitReturnDollarTotal.ToString(), addDebitReturnDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.AddDebitReturnTransactionCount.ToString(), addDebitReturnTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.OpenCreditSaleDollarTotal.ToString(), openCreditSaleDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.OpenCreditSaleTransactionCount.ToString(), openCreditSaleTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.OpenCreditReturnDollarTotal.ToString(), openCreditReturnDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.OpenCreditReturnTransactionCount.ToString(), openCreditReturnTransactionCount.ToString());
            tempresultdata.Add(PaymentDeviceField.Amount.ToString(), addCreditSaleDollarTotal.ToString());
            tempresultdata.Add(PaymentDeviceField.BatchNumber.ToString(), batchNumber.ToString());

            // The batch number is returned both as a typed value and as a string entry in the
            // result data.
            return new PaymentDeviceSummarizeBatchResult(result.ResultCode, batchNumber, tempresultdata);
        }

        /// <summary>
        /// Checks the device's registration with an empty property bag and returns only the result
        /// code, as Register does.
        /// </summary>
        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var packagedData = new PaymentDevicePackager().PropertyBag;

            var result = request.PaymentDevice.VerifyRegistration(packagedData);

            return new PaymentDeviceVerifyRegistrationResult(result.ResultCode);
        }

        /// <summary>
        /// Translates a transaction response into the string pairs callers keep. Device keys are
        /// renamed: Authorized becomes Balance, Invoice becomes InvoiceNumber, BackendReference
        /// becomes RecordNumber and ReturnBackendReference becomes ReferenceNumber. VoidInternal
        /// packs these names back the other way, so a stored result can drive a later void.
        /// </summary>
        private NameValuePairs UnpackTransactionResultData(IDictionary<string, object> resultData)
        {
            var unpackager = new PaymentDevicePackager(resultData);

            var accountNumber = unpackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var acqRefData = unpackager.Unpack<string>(PaymentDeviceField.AcqRefData);
            var balance = unpackager.Unpack<decimal>(PaymentDeviceField.Authorized);
            var authorizationCode = unpackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var cardType = unpackager.Unpack<CardType>(PaymentDeviceField.CardType);
            var invoiceNumber = unpackager.Unpack<string>(PaymentDeviceField.Invoice);
            var paymentType = unpackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var track2 = unpackager.Unpack<string>(PaymentDeviceField.Track2);
            var expiryDate = unpackager.Unpack<string>(PaymentDeviceField.ExpiryDate);
            var recordNumber = unpackager.Unpack<string>(PaymentDeviceField.BackendReference);
            var referenceNumber = unpackager.Unpack<string>(PaymentDeviceField.ReturnBackendReference);
            var tipAmount = unpackager.Unpack<decimal>(PaymentDeviceField.TipAmount);
            // EMVData is the only guarded field. A missing entry that surfaces as
            // KeyNotFoundException is logged and the identifier stays empty, while every other
            // field is read without a guard.
            string applicationIdentifier = "";
            try
            {
                applicationIdentifier = unpackager.Unpack<string>(PaymentDeviceField.EMVData);
            } catch(System.Collections.Generic.KeyNotFoundException ex)
            {
                _logger?.LogError("DatacapUSEmvPaymentDeviceClient AID error: " + ex.ToString());
            }

            var tempresultdata = new NameValuePairs();
            tempresultdata.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            tempresultdata.Add(PaymentDeviceField.AcqRefData.ToString(), acqRefData);
            tempresultdata.Add(PaymentDeviceField.Balance.ToString(), balance.ToString());
            tempresultdata.Add(PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode);
            tempresultdata.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            tempresultdata.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber);
            tempresultdata.Add(PaymentDeviceField.PaymentType.ToString(), paymentType.ToString());
            tempresultdata.Add(PaymentDeviceField.Track2.ToString(), track2);
            tempresultdata.Add(PaymentDeviceField.ExpiryDate.ToString(), expiryDate);
            tempresultdata.Add(PaymentDeviceField.RecordNumber.ToString(), recordNumber);
            tempresultdata.Add(PaymentDeviceField.ReferenceNumber.ToString(), referenceNumber);
            tempresultdata.Add(PaymentDeviceField.TipAmount.ToString(), tipAmount.ToString());
            tempresultdata.Add(PaymentDeviceField.EMVData.ToString(), applicationIdentifier);

            // The base class maps the device payment type to the POS payment type used by the
            // typed setter below.
            var posPaymentType = GetPaymentType(paymentType);

            // Besides the string entries, the account number, authorization code, card type and
            // payment type are also stored through typed setters, so callers can read them either
            // way.
            tempresultdata.SetAccountNumber(accountNumber);
            tempresultdata.SetAuthorizationCode(authorizationCode);
            tempresultdata.SetCardType(cardType);
            tempresultdata.SetPaymentType(posPaymentType);

            return tempresultdata;
        }

        /// <summary>
        /// Debit payments are voided by running the opposite transaction. Every other payment type,
        /// and a missing one, uses the device's own void through VoidInternal.
        /// </summary>
        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            var paymentType = request.AdditionalData.GetPaymentType();
            if ((paymentType.HasValue) && (paymentType.Value == PaymentType.Debit))
            {
                return VoidDebit(request);
            }
            return VoidInternal(request);
        }

        /// <summary>
        /// Reverses a debit with the opposite transaction: voiding a refund runs a new sale and
        /// voiding a sale runs a refund, each for the amount plus the tip. For example, 20.00 with
        /// a 3.00 tip sends 23.00. The original AdditionalData is passed on, so Sale reads its
        /// payment type and TipAdded flag from it.
        /// </summary>
        private PaymentDeviceVoidResult VoidDebit(PaymentDeviceVoidRequest request)
        {
            var newAmount = request.Amount + request.TipAmount;
            PaymentDeviceBaseResult result = null;
            if (request.IsRefund)
            {
                var saleRequest = new PaymentDeviceSaleRequest(request.PaymentDevice, newAmount, request.AdditionalData);
                result = this.Sale(saleRequest);
            }
            else
            {
                var refundRequest = new PaymentDeviceRefundRequest(request.PaymentDevice, newAmount, request.AdditionalData);
                result = this.Refund(refundRequest);
            }
            // Carries the code, message and additional data of the sale or refund over into a void
            // result, whether or not it succeeded.
            return new PaymentDeviceVoidResult(result.ResultCode, result.Message, result.AdditionalData);
        }

        /// <summary>
        /// Voids through the device using the original transaction's identifiers from
        /// AdditionalData, together with the refund flag, tip and amount.
        /// </summary>
        private PaymentDeviceVoidResult VoidInternal(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var acqRefData = GetValue(request.AdditionalData, PaymentDeviceField.AcqRefData);
            var authorizationCode = GetValue(request.AdditionalData, PaymentDeviceField.AuthorizationCode);
            var invoiceNumber = GetValue(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            var paymentTypeString = GetValue(request.AdditionalData, PaymentDeviceField.PaymentType);
            var track2 = GetValue(request.AdditionalData, PaymentDeviceField.Track2);
            var expiryDate = GetValue(request.AdditionalData, PaymentDeviceField.ExpiryDate);
            var recordNumber = GetValue(request.AdditionalData, PaymentDeviceField.RecordNumber);
            var referenceNumber = GetValue(request.AdditionalData, PaymentDeviceField.ReferenceNumber);
            PaymentDevicePaymentType paymentType;
            // As in Adjust, a payment type string that does not parse leaves the enum at its
            // default value.
            Enum.TryParse(paymentTypeString, out paymentType);

            // Fields are packed under the device's key names, undoing the renames done in
            // UnpackTransactionResultData: InvoiceNumber goes out as Invoice, RecordNumber as
            // BackendReference and ReferenceNumber as ReturnBackendReference.
            var packager = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AcqRefData, acqRefData)
                .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                .Pack(PaymentDeviceField.Invoice, invoiceNumber)
                .Pack(PaymentDeviceField.IsRefund, request.IsRefund)
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.Track2, track2)
                .Pack(PaymentDeviceField.ExpiryDate, expiryDate)
                .Pack(PaymentDeviceField.BackendReference, recordNumber)
                .Pack(PaymentDeviceField.ReturnBackendReference, referenceNumber)
                .Pack(PaymentDeviceField.TipAmount, request.TipAmount)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount);

            var offline = _datacapUSSettings.ForceOffline;
            var maximumNumberOfOfflineTransactions = _datacapUSSettings.MaximumNumberOfOfflineTransactions ?? 0;
            var maximumTransactionAmount = _datacapUSSettings.MaximumTransactionAmount ?? 0.0M;

            packager.Pack(PaymentDeviceField.Offline, offline)
                .Pack(PaymentDeviceField.MaximumNumberOfOfflineTransactions, maximumNumberOfOfflineTransactions)
                .Pack(PaymentDeviceField.MaximumTransactionAmount, maximumTransactionAmount);

            var paymentDevice = request.PaymentDevice;
            var result = paymentDevice.Void(packager.PropertyBag);

            // Print data is processed before the result code check, as in the other transaction
            // operations.
            ProcessPrintData(result);

            if (result.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(paymentDevice,
                                                 result,
                                                 (i, j) => new PaymentDeviceVoidResult(i, j, null, null), true);
            }

            // On success the response is unpacked with the same renaming as sales, so the void
            // result exposes the same keys.
            var resultData = UnpackTransactionResultData(result.ResultData);
            return new PaymentDeviceVoidResult(result.ResultCode, resultData, null);
        }
    }
}
