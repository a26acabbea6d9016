/*
 * Connects the point-of-sale payment-device client contract to a Canadian EMV card terminal. Most
 * operations validate the request, pack the values the device needs into a property bag with
 * PaymentDevicePackager, call the matching method on request.PaymentDevice, and convert the
 * device's result into the POS result type. Device settings are loaded once in the constructor and
 * sent to the device by Initialize. Sale, Refund and Void print customer and merchant receipt
 * copies from any print data the device returns, then flatten the transaction details into
 * NameValuePairs. Manage offers a chooser of eight device maintenance actions and runs the chosen
 * one behind a modal progress window.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.DatacapCanadianEmv.Properties;
using Syrator.Integration.Settings;
using Syrator.Services;
using Payment.Common;
using Pos;
using Pos.Settings;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Pos.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PaymentDeviceProcessorType = Syrator.Hardware.PaymentDevice.Core.PaymentDeviceProcessorType;

namespace Syrator.Hardware.PaymentDevice.DatacapCanadianEmv
{
    /// <summary>
    /// The only instance state is the settings snapshot taken at construction. Printing and failure
    /// handling come from the inherited PaymentDeviceClient members.
    /// </summary>
    public class DatacapCanadianEmvPaymentDeviceClient : PaymentDeviceClient
    {
        #region Fields
        /// <summary>
        /// Settings for the current terminal, read once at construction. Initialize reads them and
        /// returns a failure with a message when they are null.
        /// </summary>
        private DatacapCanadianPaymentDeviceSettings _datacapCanadianSettings;
        #endregion

        #region Constructors
        public DatacapCanadianEmvPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IIntegrationSettingsFactory integrationSettingsFactory)
            : base(clientInterface, locationSettings, orderingPrintService)
        {
            // The factory is checked here because the base constructor never receives it.
            if (integrationSettingsFactory == null)
                throw new ArgumentNullException("integrationSettingsFactory");

            // Settings are looked up for the terminal that the client interface reports as
            // current. A null result is not rejected here; it makes Initialize fail later.
            _datacapCanadianSettings = integrationSettingsFactory.GetPaymentDeviceSettings<DatacapCanadianPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
        }

        public DatacapCanadianEmvPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
            : this(clientInterface, locationSettings, orderingPrintService, Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
        {
        }
        #endregion

        /// <summary>
        /// Shared signature of the eight maintenance methods on the device manager. A chosen button
        /// can then carry the method to run, and Manage can invoke it without knowing which one it
        /// is.
        /// </summary>
        private delegate PaymentDeviceManagerResult ManagerDelegate();

        /// <summary>
        /// This client does not offer Adjust, Cancel, or the customer email and phone prompts.
        /// Callers get NotSupportedException instead of a failure result.
        /// </summary>
        public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            // An invoice number equal to its type's default is rejected before anything reaches
            // the device. The invoice number is the only value sent to start the session.
            Guard.ArgumentNotDefault(request.InvoiceNumber, "request.InvoiceNumber");

            var paymentDeviceAdditionalData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.InvoiceNumber, request.InvoiceNumber)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.BeginSession(paymentDeviceAdditionalData);

            // A failed start goes to the inherited failure handler, and the lambda turns the
            // handler's two values into this method's result type. Initialize, Refund, Sale,
            // SummarizeBatch and Void also pass true as the last argument; Manage passes false.
            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (i, j) =>
                    new PaymentDeviceBeginSessionResult(i, j), true);

            // On success only the device's result code is returned, with no message.
            return new PaymentDeviceBeginSessionResult(paymentDeviceResult.ResultCode, (string)null);
        }

        public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
        {
            throw new NotSupportedException();
        }

        public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Each batch total is read from the request with an explicit type (uint counts,
            // decimal totals, ulong for the overall count) and repacked under the same field. The
            // device therefore receives exactly these types, and changing a type here changes what
            // the device gets.
            var closePaymentCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.ClosePaymentCount);
            var closePaymentTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.ClosePaymentTotal);
            var creditCardSalesCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.CreditCardSalesCount);
            var creditCardSalesTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.CreditCardSalesTotal);
            var creditCardReturnsCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.CreditCardReturnsCount);
            var creditCardReturnsTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.CreditCardReturnsTotal);
            var debitCardSalesCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.DebitCardSalesCount);
            var debitCardSalesTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.DebitCardSalesTotal);
            var debitCardReturnsCount = GetValue<uint>(request.AdditionalData, PaymentDeviceField.DebitCardReturnsCount);
            var debitCardReturnsTotal = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.DebitCardReturnsTotal);
            var totalAmount = GetValue<decimal>(request.AdditionalData, PaymentDeviceField.TotalAmount);
            var totalCount = GetValue<ulong>(request.AdditionalData, PaymentDeviceField.TotalCount);

            var paymentDevicePackager = new PaymentDevicePackager();
            paymentDevicePackager.Pack(PaymentDeviceField.ClosePaymentCount, closePaymentCount);
            paymentDevicePackager.Pack(PaymentDeviceField.ClosePaymentTotal, closePaymentTotal);
            paymentDevicePackager.Pack(PaymentDeviceField.CreditCardSalesCount, creditCardSalesCount);
            paymentDevicePackager.Pack(PaymentDeviceField.CreditCardSalesTotal, creditCardSalesTotal);
            paymentDevicePackager.Pack(PaymentDeviceField.CreditCardReturnsCount, creditCardReturnsCount);
            paymentDevicePackager.Pack(PaymentDeviceField.CreditCardReturnsTotal, creditCardReturnsTotal);
            paymentDevicePackager.Pack(PaymentDeviceField.DebitCardSalesCount, debitCardSalesCount);
            paymentDevicePackager.Pack(PaymentDeviceField.DebitCardSalesTotal, debitCardSalesTotal);
            paymentDevicePackager.Pack(PaymentDeviceField.DebitCardReturnsCount, debitCardReturnsCount);
            paymentDevicePackager.Pack(PaymentDeviceField.DebitCardReturnsTotal, debitCardReturnsTotal);
            paymentDevicePackager.Pack(PaymentDeviceField.TotalAmount, totalAmount);
            paymentDevicePackager.Pack(PaymentDeviceField.TotalCount, totalCount);

            var paymentDeviceAdditionalData = paymentDevicePackager.PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.CloseBatch(paymentDeviceAdditionalData);

            // The device's result code is passed straight through with no message, whether the
            // close succeeded or not. Closing a batch does not handle print data.
            var paymentDeviceCloseBatchResult = new PaymentDeviceCloseBatchResult(paymentDeviceResult.ResultCode, (string)null);

            return paymentDeviceCloseBatchResult;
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
        /// Maps the POS processor enum to the device library's enum of the same name. Null stays
        /// null, so a missing processor setting is packed as null. Any value other than the five
        /// listed throws NotSupportedException, which escapes from Initialize instead of becoming a
        /// failure result.
        /// </summary>
        private PaymentDeviceProcessorType? GetPaymentDeviceProcessorType(Pos.PaymentDeviceProcessorType? processorType)
        {
            if (processorType == null)
                return null;

            switch (processorType)
            {
                case Pos.PaymentDeviceProcessorType.BDOCanada:
                    return PaymentDeviceProcessorType.BDOCanada;
                case Pos.PaymentDeviceProcessorType.ChasePaymentechCanada:
                    return PaymentDeviceProcessorType.ChasePaymentechCanada;
                case Pos.PaymentDeviceProcessorType.DigitalCash:
                    return PaymentDeviceProcessorType.DigitalCash;
                case Pos.PaymentDeviceProcessorType.EVOCanada:
                    return PaymentDeviceProcessorType.EVOCanada;
                case Pos.PaymentDeviceProcessorType.DrameMex:
                    return PaymentDeviceProcessorType.DrameMex;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sends the stored connection and merchant settings to the device in one call. Nothing
        /// from the request is used except the device itself.
        /// </summary>
        public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Missing settings produce a failure result with a message instead of an exception,
            // and the device is not called.
            if (_datacapCanadianSettings == null)
            {
                return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Failure, "Error retrieving settings");
            }

            var processorType = GetPaymentDeviceProcessorType(_datacapCanadianSettings.ProcessorType);
            // An unset PromptForTip means prompting: null becomes true, while an explicit false is
            // kept.
            var promptForTip = _datacapCanadianSettings.PromptForTip.GetValueOrDefault(true);

            // Com port, host list, merchant id and terminal id are passed as stored, with no
            // checks here. The device receives exactly these six fields.
            var paymentDeviceAdditionalData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.ComPort, _datacapCanadianSettings.ComPort)
                .Pack(PaymentDeviceField.HostList, _datacapCanadianSettings.HostList)
                .Pack(PaymentDeviceField.MerchantId, _datacapCanadianSettings.MerchantId)
                .Pack(PaymentDeviceField.ProcessorType, processorType)
                .Pack(PaymentDeviceField.PromptForTip, promptForTip)
                .Pack(PaymentDeviceField.TerminalId, _datacapCanadianSettings.TerminalId)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.Initialize(paymentDeviceAdditionalData);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (i, j) =>
                    new PaymentDeviceInitializeResult(i, j), true);

            return new PaymentDeviceInitializeResult(paymentDeviceResult.ResultCode, (string)null);
        }

        private ManagerDelegate GetManagerDelegate(IPaymentDeviceManager paymentDeviceManager)
        {
            ManagerDelegate managerDelegate = null;
            // The cast throws InvalidCastException before any dialog appears if the device's
            // manager does not implement the Canadian EMV manager interface.
            var pdm = (IDatacapCanadianEmvPaymentDeviceManager)paymentDeviceManager;
            // Each button pairs a localized label with a bound manager method. The methods are
            // only wrapped here, not called.
            var buttonChoices = new[]
            {
                new ButtonChoice(Resources.EMVKeyChange, new ManagerDelegate(pdm.EmvKeyChange)),
                new ButtonChoice(Resources.EMVOfflineDeclineReport, new ManagerDelegate(pdm.EmvOfflineDeclineReport)),
                new ButtonChoice(Resources.EMVPadReset, new ManagerDelegate(pdm.EmvPadReset)),
                new ButtonChoice(Resources.EMVParamDownload, new ManagerDelegate(pdm.EmvParamDownload)),
                new ButtonChoice(Resources.EMVParameterReport, new ManagerDelegate(pdm.EmvParameterReport)),
                new ButtonChoice(Resources.EMVPublicKeyReport, new ManagerDelegate(pdm.EmvPublicKeyReport)),
                new ButtonChoice(Resources.EMVStatisticsReport, new ManagerDelegate(pdm.EmvStatisticsReport)),
                new ButtonChoice(Resources.ServerVersion, new ManagerDelegate(pdm.ServerVersion))
            };

            var buttonChooserDlg = new ButtonChooserDlg();
            // With no OK button, the dialog ends either by choosing one of the eight actions or by
            // closing without a choice.
            buttonChooserDlg.ShowOKButton = false;
            buttonChooserDlg.Title = Resources.ManagePaymentDevice;
            buttonChooserDlg.ButtonChoices.AddRange(buttonChoices);

            // When Show returns false, the method returns null. Otherwise SelectedItem must hold
            // the delegate given to the chosen ButtonChoice, or the cast fails.
            var show = buttonChooserDlg.Show();
            if (show)
            {
                managerDelegate = (ManagerDelegate)buttonChooserDlg.SelectedItem;
            }

            return managerDelegate;
        }

        /// <summary>
        /// Runs one device maintenance action: the user picks it, it runs behind a progress window,
        /// and then the code either reports the failure or prints and shows the output.
        /// </summary>
        public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
            Guard.ArgumentNotNull(request.PaymentDevice.Manager, "request.PaymentDevice.Manager");

            // This success result is built up front. It is returned both when nothing was chosen
            // and after a successful action, so leaving the chooser counts as success.
            var paymentDeviceManageResult = new PaymentDeviceManageResult(PaymentDeviceResultCode.Success, (string)null);

            var managerDelegate = GetManagerDelegate(request.PaymentDevice.Manager);
            if (managerDelegate == null)
            {
                return paymentDeviceManageResult;
            }

            // The chosen operation runs as a task while this thread shows a modal progress window.
            // The continuation is registered on the current synchronization context before
            // ShowDialog and hides the window once the task ends, whether it succeeded or threw.
            // FromCurrentSynchronizationContext throws if the calling thread has no context, so
            // Manage has to be called from a thread that has one, such as the UI thread.
            var currentTask = Task.Factory.StartNew(() => managerDelegate());
            currentTask.ContinueWith(task => ProgressBarWindow.Hide(), TaskScheduler.FromCurrentSynchronizationContext());

            ProgressBarWindow.ShowDialog(WindowController.GetOwnerWindow(), Resources.ContactingPaymentDevice);

            // Result waits for the task if it is still running. If the maintenance operation
            // threw, Result raises an AggregateException wrapping that exception.
            var paymentDeviceManagerResult = currentTask.Result;
            // Failures pass false as the handler's last argument, unlike the other operations, and
            // skip both printing and the message box.
            if (paymentDeviceManagerResult.ResultCode != PaymentDeviceResultCode.Success)
            {
                return ProcessUnsuccessfulResult(request.PaymentDevice, paymentDeviceManagerResult,
                    (i, j) => new PaymentDeviceManageResult(i, j), false);
            }

            // On success the manager's print data is printed, and a non-empty message is shown to
            // the user. A null or empty message shows nothing.
            Print(paymentDeviceManagerResult.PrintData);

            var message = paymentDeviceManagerResult.Message;
            if (!string.IsNullOrEmpty(message))
            {
                PosClientMessageBox.Show(message);
            }

            return paymentDeviceManageResult;
        }

        /// <summary>
        /// Prints the device's receipt lines twice, customer copy first and merchant copy second.
        /// It returns without printing when the result has no PrintData key or the list is null or
        /// empty. French headers and copy labels are used only when the receipt language equals the
        /// French resource string; any other value, including null, gives the default labels.
        /// </summary>
        private void ProcessPrintData(PaymentDeviceResult result)
        {
            if (!result.ResultData.ContainsKey(PaymentDeviceField.PrintData.ToString()))
                return;

            var resultPackager = new PaymentDevicePackager(result.ResultData);

            var printData = resultPackager.Unpack<List<string>>(PaymentDeviceField.PrintData);
            if (printData == null || printData.Count == 0)
                return;

            var receiptLanguage = resultPackager.Unpack<string>(PaymentDeviceField.ReceiptLanguage);
            var isFrench = receiptLanguage == Resources.French;

            var transactionReceipt = isFrench ? Resources.ReleveDeTransaction : Resources.TransactionReceipt;

            // Each call builds a fresh list: title, blank line, device lines, blank line, copy
            // label. The two copies differ only in that last label, and three device lines print
            // as seven.
            var printSideCopy = new Action<string>(copyType =>
            {
                var strings = new List<string>();
                strings.Add(transactionReceipt);
                strings.Add(string.Empty);
                strings.AddRange(printData);
                strings.Add(string.Empty);
                strings.Add(copyType);

                Print(strings);
            });

            // Customer copy
            var customerCopy = isFrench ? Resources.CopieClient : Resources.CustomerCopy;
            printSideCopy(customerCopy);

            // Merchant copy
            var merchantCopy = isFrench ? Resources.CopieMarchand : Resources.MerchantCopy;
            printSideCopy(merchantCopy);
        }

        public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The POS payment type read from the request is converted to the device's payment type
            // before packing. Only the payment type and the amount are sent.
            var paymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));
            var paymentDeviceAdditionalData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.PaymentType, paymentType)
                .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.Refund(paymentDeviceAdditionalData);

            // Process print data regardless of success or failure.
            this.ProcessPrintData(paymentDeviceResult);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (i, j) =>
                    new PaymentDeviceRefundResult(i, j, null, null), true);

            // Successful results are flattened for the POS. The refunded amount is read back from
            // that flattened data, not taken from the request, so it matches what the device
            // reported.
            var resultData = UnpackTransactionResultData(paymentDeviceResult.ResultData);

            var amount = GetValue<decimal>(resultData, PaymentDeviceField.TransactionAmount);

            return new PaymentDeviceRefundResult(paymentDeviceResult.ResultCode, amount, resultData, null);
        }

        public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Registration sends an empty bag and returns the device's code with no message,
            // whether or not it succeeded.
            var paymentDeviceAdditionalData = new PaymentDevicePackager().PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.Register(paymentDeviceAdditionalData);

            var paymentDeviceRegisterResult = new PaymentDeviceRegisterResult(paymentDeviceResult.ResultCode, (string)null);

            return paymentDeviceRegisterResult;
        }

        public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // The POS payment type comes from the request's additional data and is converted to
            // the device's type. The email-receipt flag is forwarded with it and the amount.
            var paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
            var customerEmailReceipt = GetValue<bool>(request.AdditionalData, PaymentDeviceField.CustomerEmailReceipt);
            var paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);

            var paymentDeviceAdditionalData = new PaymentDevicePackager()
            .Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType)
            .Pack(PaymentDeviceField.TransactionAmount, request.Amount)
            .Pack(PaymentDeviceField.CustomerEmailReceipt, customerEmailReceipt)
            .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.Sale(paymentDeviceAdditionalData);

            // Process print data regardless of success or failure.
            this.ProcessPrintData(paymentDeviceResult);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (i, j) =>
                    new PaymentDeviceSaleResult(i, j, null, null), true);

            var resultData = UnpackTransactionResultData(paymentDeviceResult.ResultData);
            var transactionAmount = GetValue<decimal>(resultData, PaymentDeviceField.TransactionAmount);

            var tipAmount = GetValue<decimal>(resultData, PaymentDeviceField.TransactionTipAmount);

            // The device's transaction amount is treated as including the tip, so the tip is split
            // out. For example, a reported 25.00 with a 3.00 tip gives a sale amount of 22.00 and
            // a tip of 3.00.
            var amount = transactionAmount - tipAmount;

            return new PaymentDeviceSaleResult(paymentDeviceResult.ResultCode, amount, tipAmount, resultData, null);
        }

        public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // No input is needed, so an empty bag is sent to request the batch summary.
            var paymentDeviceAdditionalData = new PaymentDevicePackager()
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.SummarizeBatch(paymentDeviceAdditionalData);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (i, j) =>
                    new PaymentDeviceSummarizeBatchResult(i, j), true);

            // The twelve fields are unpacked with the same types CloseBatch packs, then stored as
            // strings keyed by field name. Decimal ToString uses the current culture, so the
            // decimal separators follow the thread's culture.
            var resultPackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
            var closePaymentCount = resultPackager.Unpack<uint>(PaymentDeviceField.ClosePaymentCount);
            var closePaymentTotal = resultPackager.Unpack<decimal>(PaymentDeviceField.ClosePaymentTotal);
            var creditCardSalesCount = resultPackager.Unpack<uint>(PaymentDeviceField.CreditCardSalesCount);
            var creditCardSalesTotal = resultPackager.Unpack<decimal>(PaymentDeviceField.CreditCardSalesTotal);
            var creditCardReturnsCount = resultPackager.Unpack<uint>(PaymentDeviceField.CreditCardReturnsCount);
            var creditCardReturnsTotal = resultPackager.Unpack<decimal>(PaymentDeviceField.CreditCardReturnsTotal);
            var debitCardSalesCount = resultPackager.Unpack<uint>(PaymentDeviceField.DebitCardSalesCount);
            var debitCardSalesTotal = resultPackager.Unpack<decimal>(PaymentDeviceField.DebitCardSalesTotal);
            var debitCardReturnsCount = resultPackager.Unpack<uint>(PaymentDeviceField.DebitCardReturnsCount);
            var debitCardReturnsTotal = resultPackager.Unpack<decimal>(PaymentDeviceField.DebitCardReturnsTotal);
            var totalAmount = resultPackager.Unpack<decimal>(PaymentDeviceField.TotalAmount);
            var totalCount = resultPackager.Unpack<ulong>(PaymentDeviceField.TotalCount);

            var data = new NameValuePairs();
            data.Add(PaymentDeviceField.ClosePaymentCount.ToString(), closePaymentCount.ToString());
            data.Add(PaymentDeviceField.ClosePaymentTotal.ToString(), closePaymentTotal.ToString());
            data.Add(PaymentDeviceField.CreditCardSalesCount.ToString(), creditCardSalesCount.ToString());
            data.Add(PaymentDeviceField.CreditCardSalesTotal.ToString(), creditCardSalesTotal.ToString());
            data.Add(PaymentDeviceField.CreditCardReturnsCount.ToString(), creditCardReturnsCount.ToString());
            data.Add(PaymentDeviceField.CreditCardReturnsTotal.ToString(), creditCardReturnsTotal.ToString());
            data.Add(PaymentDeviceField.DebitCardSalesCount.ToString(), debitCardSalesCount.ToString());
            data.Add(PaymentDeviceField.DebitCardSalesTotal.ToString(), debitCardSalesTotal.ToString());
            data.Add(PaymentDeviceField.DebitCardReturnsCount.ToString(), debitCardReturnsCount.ToString());
            data.Add(PaymentDeviceField.DebitCardReturnsTotal.ToString(), debitCardReturnsTotal.ToString());
            data.Add(PaymentDeviceField.TotalAmount.ToString(), totalAmount.ToString());
            data.Add(PaymentDeviceField.TotalCount.ToString(), totalCount.ToString());

            // The ulong total count is also returned on its own, next to the string pairs.
            return new PaymentDeviceSummarizeBatchResult(paymentDeviceResult.ResultCode, totalCount, data);
        }

        /// <summary>
        /// Shared by Refund, Sale and Void. It unpacks nine transaction fields from the device's
        /// raw result and stores each under its field name, turning amounts, card type and payment
        /// type into strings. It then records the account number, authorization code, card type and
        /// payment type again through the PaymentDevicePacker setters.
        /// </summary>
        private NameValuePairs UnpackTransactionResultData(IDictionary<string, object> resultData)
        {
            var resultPackager = new PaymentDevicePackager(resultData);
            var accountNumber = resultPackager.Unpack<string>(PaymentDeviceField.AccountNumber);
            var accountType = resultPackager.Unpack<string>(PaymentDeviceField.AccountType);
            var transactionAmount = resultPackager.Unpack<decimal>(PaymentDeviceField.TransactionAmount);
            var authorizationCode = resultPackager.Unpack<string>(PaymentDeviceField.AuthorizationCode);
            var cardType = resultPackager.Unpack<CardType>(PaymentDeviceField.CardType);
            var invoiceNumber = resultPackager.Unpack<string>(PaymentDeviceField.InvoiceNumber);
            var paymentType = resultPackager.Unpack<PaymentDevicePaymentType>(PaymentDeviceField.PaymentType);
            var transactionId = resultPackager.Unpack<string>(PaymentDeviceField.TransactionId);
            var transactionTipAmount = resultPackager.Unpack<decimal>(PaymentDeviceField.TransactionTipAmount);

            var data = new NameValuePairs();
            data.Add(PaymentDeviceField.AccountNumber.ToString(), accountNumber);
            data.Add(PaymentDeviceField.AccountType.ToString(), accountType);
            data.Add(PaymentDeviceField.TransactionAmount.ToString(), transactionAmount.ToString());
            data.Add(PaymentDeviceField.AuthorizationCode.ToString(), authorizationCode);
            data.Add(PaymentDeviceField.CardType.ToString(), cardType.ToString());
            data.Add(PaymentDeviceField.InvoiceNumber.ToString(), invoiceNumber);
            data.Add(PaymentDeviceField.PaymentType.ToString(), paymentType.ToString());
            data.Add(PaymentDeviceField.TransactionId.ToString(), transactionId);
            data.Add(PaymentDeviceField.TransactionTipAmount.ToString(), transactionTipAmount.ToString());

            // The device payment type is mapped back to the POS payment type before it is stored.
            // This is the reverse of the conversion Sale and Refund make before calling the
            // device.
            var paymentTypeValue = PaymentDeviceClient.GetPaymentType(paymentType);
            PaymentDevicePacker.SetAccountNumber(data, accountNumber);
            PaymentDevicePacker.SetAuthorizationCode(data, authorizationCode);
            PaymentDevicePacker.SetCardType(data, cardType);
            PaymentDevicePacker.SetPaymentType(data, paymentTypeValue);

            return data;
        }

        public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            // Like Register, verification sends an empty bag and returns the device's code
            // unchecked, with no message.
            var paymentDeviceAdditionalData = new PaymentDevicePackager().PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.VerifyRegistration(paymentDeviceAdditionalData);

            return new PaymentDeviceVerifyRegistrationResult(paymentDeviceResult.ResultCode, null);
        }

        public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
        {
            Guard.ArgumentNotNull(request, "request");
            // Void also requires AdditionalData, because the original transaction's authorization
            // code, invoice number and transaction id are read from it.
            Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
            Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");

            var authorizationCode = GetValue(request.AdditionalData, PaymentDeviceField.AuthorizationCode);
            var invoiceNumber = GetValue(request.AdditionalData, PaymentDeviceField.InvoiceNumber);
            var transactionId = GetValue(request.AdditionalData, PaymentDeviceField.TransactionId);
            // The device is sent the amount plus the tip: a 20.00 charge with a 3.00 tip is voided
            // as 23.00. This matches Sale, where the device total included the tip.
            var totalTransactionAmount = request.Amount + request.TipAmount;

            var paymentDeviceAdditionalData = new PaymentDevicePackager()
                .Pack(PaymentDeviceField.AuthorizationCode, authorizationCode)
                .Pack(PaymentDeviceField.InvoiceNumber, invoiceNumber)
                .Pack(PaymentDeviceField.IsRefund, request.IsRefund)
                .Pack(PaymentDeviceField.TransactionId, transactionId)
                .Pack(PaymentDeviceField.TransactionAmount, totalTransactionAmount)
                .PropertyBag;

            var paymentDevice = request.PaymentDevice;
            var paymentDeviceResult = paymentDevice.Void(paymentDeviceAdditionalData);

            // Process print data regardless of success or failure.
            this.ProcessPrintData(paymentDeviceResult);

            if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
                return ProcessUnsuccessfulResult(paymentDevice, paymentDeviceResult, (i, j) =>
                    new PaymentDeviceVoidResult(i, j, null, null), true);

            var data = UnpackTransactionResultData(paymentDeviceResult.ResultData);

            // Void reports no amount of its own, only the result code and the flattened
            // transaction data.
            return new PaymentDeviceVoidResult(paymentDeviceResult.ResultCode, data, null);
        }
    }
}
