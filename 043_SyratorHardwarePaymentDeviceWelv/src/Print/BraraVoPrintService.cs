/*
 * Turns a payment device result into receipt text and sends it to the POS printer. ProcessReceipt
 * first checks a per-type enable flag in BraraVoConfig and then hands the result to one of four
 * per-type methods. Each of those methods asks the factory for a print transformation, converts
 * the result into a print model, has the receipt builder render the text, and prints it before
 * returning that text. Printing splits the text into lines and sends one framed copy per
 * configured draft copy through a new PrintTask. Three services come from the global
 * ServiceProvider at construction, so they must be registered before this class is built.
 */
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.WelvaVio.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Syrator.Hardware.PaymentDevice.WelvaVio.Properties;
using Syrator.Hardware.PaymentDevice.WelvaVio.Utility;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos.Loyalty.Core.Tasks;
using Pos.Settings;
using Pos.Windows;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print
{
    /// <summary>
    /// This class prepares receipt and handles printing using PosCore
    /// </summary>
    internal class BraraVoPrintService : IBraraVoPrintService
    {
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Each Process*Receipt method overwrites this with the factory's result before using it,
        /// so the instance created in the constructor is replaced on the first receipt.
        /// </summary>
        private IPrintTransformation _printTransformation;
        private IPrintTransformationFactory _printTransformationFactory;
        private readonly IReceiptBuilder _receiptBuilder;
        private readonly IClientInterface _clientInterface;
        private readonly IOrderingPrintService _orderingPrintService;
        private readonly ILocationSettings _settings;
        public BraraVoPrintService(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
            _logger = loggerFactory.CreateLogger<BraraVoPrintService>();
            // These three come from the global ServiceProvider instance rather than the
            // constructor's parameters. The client interface and ordering print service back every
            // PrintTask, and the location settings supply the draft-copy count and labels.
            this._clientInterface = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>();
            this._orderingPrintService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IOrderingPrintService>();
            this._settings = Syrator.Services.ServiceProvider.Instance.ResolveInstance<ILocationSettings>();

            _printTransformation = new DCDirect.CreditCardPrintTransformation(_loggerFactory);
            _printTransformationFactory = new PrintTransformationFactory(_loggerFactory);
            _receiptBuilder = new ReceiptBuilder(_loggerFactory);
        }

        /// <summary>
        /// Process and print the receipt 
        /// </summary>
        /// <param name="receiptType">Receipt Type</param>
        /// <returns>Proccessed Receipt String</returns>
        public string ProcessReceipt(ReceiptType receiptType, PaymentDeviceBaseResult response)
        {
            _logger.LogInformation($"{nameof(ProcessReceipt)}: Receipt Type: {receiptType}");

            // When the flag is off, nothing is built or printed and the caller gets an empty
            // string.
            if (!IsReceiptPrintEnabled(receiptType))
            {
                _logger.LogInformation($"{nameof(ProcessReceipt)}: For Receipt : {receiptType}, Receipt Printing is not enabled");
                return string.Empty;
            }
            var receipt = string.Empty;

            // A receipt type other than these four matches no case, so receipt stays empty,
            // nothing is printed and an empty string is returned.
            switch (receiptType)
            {
                case ReceiptType.SALE:
                    receipt = this.ProcessSaleReceipt(receiptType, response);
                    break;
                case ReceiptType.VOID:
                    receipt = this.ProcessVoidReceipt(receiptType, response);
                    break;
                case ReceiptType.REFUND:
                    receipt = this.ProcessRefundReceipt(receiptType, response);
                    break;
                case ReceiptType.ADJUST:
                    receipt = this.ProcessAdjustReceipt(receiptType, response);
                    break;
            }
            _logger.LogInformation($"{nameof(ProcessReceipt)}: Receipt - {receiptType} is generated and returned");
            return receipt;
        }

        private bool IsReceiptPrintEnabled(ReceiptType receiptType)
        {
            // Defaults to true, so a receipt type outside the four cases counts as enabled; each
            // config lookup also passes true as its second argument.
            var IsPrintEnabled = true;
            switch (receiptType)
            {
                case ReceiptType.SALE:
                    IsPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Sale", true);
                    break;
                case ReceiptType.VOID:
                    IsPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Void", true);
                    break;
                case ReceiptType.REFUND:
                    IsPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Refund", true);
                    break;
                case ReceiptType.ADJUST:
                    IsPrintEnabled = BraraVoConfig.Instance.GetValue("Print.EnableTransactionReceipt.Adjust", true);
                    break;
            }
            _logger.LogInformation($"{nameof(IsReceiptPrintEnabled)}: For Receipt Type: {receiptType}, Print Transaction Receipt: {IsPrintEnabled}");
            return IsPrintEnabled;
        }

        /// <summary>
        /// The void, refund and adjust methods run the same four steps and differ only in which
        /// transformation method they call. Printing happens before the text is returned, so an
        /// exception while printing means the caller gets no text.
        /// </summary>
        private string ProcessSaleReceipt(ReceiptType receiptType, PaymentDeviceBaseResult response)
        {
            // The factory returns a credit-card transformation for sale, void, refund and adjust
            // results.
            _printTransformation = _printTransformationFactory.GetPrintTransformation(response);
            var printModel = _printTransformation.SaleTransformation(response);
            var receiptText = _receiptBuilder.GenerateTransactionReceipt(receiptType, printModel);
            this.CreateDataForPrint(receiptText);

            return receiptText;
        }

        private string ProcessVoidReceipt(ReceiptType receiptType, PaymentDeviceBaseResult response)
        {
            _printTransformation = _printTransformationFactory.GetPrintTransformation(response);
            var printModel = _printTransformation.VoidTransformation(response);
            var receiptText = _receiptBuilder.GenerateTransactionReceipt(receiptType, printModel);
            this.CreateDataForPrint(receiptText);

            return receiptText;
        }

        private string ProcessRefundReceipt(ReceiptType receiptType, PaymentDeviceBaseResult response)
        {
            _printTransformation = _printTransformationFactory.GetPrintTransformation(response);
            var printModel = _printTransformation.RefundTransformation(response);
            var receiptText = _receiptBuilder.GenerateTransactionReceipt(receiptType, printModel);
            this.CreateDataForPrint(receiptText);

            return receiptText;
        }

        private string ProcessAdjustReceipt(ReceiptType receiptType, PaymentDeviceBaseResult response)
        {
            _printTransformation = _printTransformationFactory.GetPrintTransformation(response);
            var printModel = _printTransformation.AdjustTransformation(response);
            var receiptText = _receiptBuilder.GenerateTransactionReceipt(receiptType, printModel);
            this.CreateDataForPrint(receiptText);

            return receiptText;
        }

        private void CreateDataForPrint(string receiptText)
        {
            // Splits only on Environment.NewLine, so the builder's line breaks must match the
            // platform's to become separate lines. StringSplitOptions.None keeps blank lines, so
            // the layout's spacing survives.
            var printLines = receiptText.Split(new[] { System.Environment.NewLine },
                    System.StringSplitOptions.None);

            // Copy numbers run from 1 through DraftCopies inclusive. A count of 0 prints nothing,
            // but the receipt text is still returned to the caller. Only numbers 1 to 4 have their
            // own label text.
            for (int i = 1; i <= this._settings.Options.Printing.Credit.DraftCopies; ++i)
            {
                // The label is right-aligned in 27 characters. A 4-character label becomes 6
                // characters with its surrounding spaces and gets 21 leading spaces; a label
                // already 27 or more characters long is left unchanged.
                var printData = AnnotatePrintData(GetDraftTextCopy(i).PadLeft(27), printLines);

                this.Print(printData);
            }
        }

        /// <summary>
        /// Frames one copy as the TransactionReceipt template line, a blank line, the receipt
        /// lines, another blank line, and then the copy label. A new list is built for each copy.
        /// </summary>
        private static List<string> AnnotatePrintData(string draftCopy, string[] printLines)
        {
            var printData = new List<string> { ReceiptTemplates.TransactionReceipt, string.Empty };
            printData.AddRange(printLines);
            printData.Add(string.Empty);
            printData.Add(draftCopy);
            return printData;
        }

        /// <summary>
        /// Maps copy numbers 1 to 4 to their configured labels and wraps the label in one space on
        /// each side. Any other number leaves the label null, which interpolation renders as
        /// nothing, so only two spaces are returned.
        /// </summary>
        private string GetDraftTextCopy(int number)
        {
            var printOption = this._settings.Options.Printing.Credit;

            string result = null;

            switch (number)
            {
                case 1:
                    result = printOption.DraftTextCopy1;
                    break;
                case 2:
                    result = printOption.DraftTextCopy2;
                    break;
                case 3:
                    result = printOption.DraftTextCopy3;
                    break;
                case 4:
                    result = printOption.DraftTextCopy4;
                    break;
            }

            return $" {result} ";
        }

        /// <summary>
        /// Virtual so a subclass can replace the physical print step. Each call builds a fresh
        /// PrintTask over the ordering print service and client interface and executes it with the
        /// framed lines.
        /// </summary>
        protected virtual void Print(IList<string> printData)
        {
            var task = new PrintTask(this._orderingPrintService, this._clientInterface);

            task.Execute(printData);
        }
    }
}
