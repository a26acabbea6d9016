/*
 * Turns a payment device's Sale, Void, Adjust or Refund result into a flat string-to-string print
 * model for a card receipt. Each public method checks for the expected result subtype and
 * non-empty AdditionalData, then parses an order id from the invoice number and loads the Order
 * through the client interface. It asks ReceiptPaymentDetail for amounts and builds the dictionary
 * with the matching Create helper, which ends by calling AddFooterData. A wrong subtype or missing
 * data returns null, while other exceptions are logged and rethrown. The builders differ: only
 * sale and refund print the entry method, only sale and adjust print a tip line, and only sale
 * prints a surcharge.
 */
using Syrator.Credit;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.WelvaVio.Enums;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Constants;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Interfaces;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Models;
using Syrator.Hardware.PaymentDevice.WelvaVio.Print.Utility;
using Syrator.Services;
using Microsoft.Extensions.Logging;
using Payment.Common;
using Pos;
using Pos.State;
using Pos.Windows;
using System;
using Syrator.Hardware.PaymentDevice.WelvaVio.Extensions;
using System.Collections.Generic;

namespace Syrator.Hardware.PaymentDevice.WelvaVio.Print.DCDirect
{
    /// <summary>
    /// ReceiptWidth, PaymentInfoPaddingWidth and AddFooterData are not declared in this class and
    /// resolve through the PrintService base.
    /// </summary>
    internal class CreditCardPrintTransformation : PrintService, IPrintTransformation
    {
        private readonly ILogger _logger;
        private readonly ILoggerFactory _loggerFactory;
        /// <summary>
        /// Used only after an as-cast to ClientInterface. If the resolved instance is some other
        /// implementation, the casts yield null, so no order is loaded and the employee name is
        /// left empty.
        /// </summary>
        private readonly IClientInterface _clientInterface;
        private readonly IReceiptPaymentDetail _receiptPaymentDetail;
        /// <summary>
        /// Constructor for <see cref="CreditCardPrintTransformation"/>
        /// </summary>
        /// <param name="loggerFactory">Logger Factory</param>
        public CreditCardPrintTransformation(ILoggerFactory loggerFactory)
        {
            _loggerFactory = loggerFactory;
            _logger = _loggerFactory.CreateLogger<CreditCardPrintTransformation>();
            // Taken from the global service provider at construction time rather than passed in,
            // so every transformation shares whatever instance was registered then.
            _clientInterface = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IClientInterface>(false);
            // Created directly and kept for the object's lifetime; it turns an order and a result
            // into the subtotal, tax, tip and approved amounts.
            _receiptPaymentDetail = new ReceiptPaymentDetail();
        }

        /// <summary>
        /// Implementation for Transformation of Adjust Response to Receipt Print Model
        /// </summary>
        /// <param name="response">Response of Adjust Operation</param>
        /// <returns>Transformed Print Model</returns>
        public Dictionary<string, string> AdjustTransformation(PaymentDeviceBaseResult response)
        {
            // response.GetType() runs before the try block, so a null response throws
            // NullReferenceException without reaching the logging catch.
            _logger.LogInformation($"{nameof(AdjustTransformation)}: For Response Type {response.GetType()}");
            try
            {
                // A result of another type returns null instead of throwing. Past this check res
                // is non-null, so the ?. on the next line never short-circuits.
                if (!(response is PaymentDeviceAdjustResult res))
                {
                    return null;
                }
                var additionalData = res?.AdditionalData;
                // An empty AdditionalData collection is handled the same way as a missing one: a
                // warning and a null model.
                if (additionalData == null || additionalData.Count <= 0)
                {
                    _logger.LogWarning($"AdjustTransformation: additionalData is null");
                    return null;
                }

                // get GetOrderDetails
                string invoiceNumber = additionalData.GetValue(PrintModelConstants.Invoice);
                Order order = GetOrderDetails(invoiceNumber);

                // Get PaymentDetails
                PaymentDetails paymentDetails = _receiptPaymentDetail.GetAdjustPaymentDetail(order, res);

                // Order may be null here, and paymentDetails may be null too; the builder passes
                // nulls through to the PrintUtility helpers.
                Dictionary<string, string> printModel = CreateAdjustTransformationModel(res, additionalData, order, paymentDetails);
                _logger.LogInformation($"{nameof(AdjustTransformation)}: For Response Type {response.GetType()}, return the transformed printModel with total items in the dictionary count: {printModel.Count}");
                return printModel;

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(AdjustTransformation)} : " + ex.Message);
                // A bare throw rethrows the same exception with its original stack trace once it
                // has been logged.
                throw;
            }
        }

        private Dictionary<string, string> CreateAdjustTransformationModel(PaymentDeviceAdjustResult res, NameValuePairs additionalData, Order order, PaymentDetails paymentDetails)
        {
            // Adjust model. Keys ending in _Key hold labels and keys ending in _Value hold
            // formatted receipt text, while the bare SubTotal, TotalApprovedAmount and TipAmount
            // keys hold raw amount strings. paymentDetails?.X.ToString() yields null when
            // paymentDetails is null. The initializer calls Add, so repeating a key throws
            // ArgumentException. Like void, date and time fall back to now when missing, and no
            // entry method is printed.
            Dictionary<string, string> result = new()
            {
                { "ReceiptType_Value_With_Padding", ReceiptType.ADJUST.ToString().PadCenter(ReceiptWidth, ' ') },
                { "CardType_Value", GetCardType(additionalData) },
                { "AccountNumber_Value", additionalData.GetValue(PrintModelConstants.AccountNumber) },
                { "Date_Key", DefaultPrintConfig.Date },
                { "TransactionDate_Value", GetTransactionDate(additionalData) },
                { "Time_Key", DefaultPrintConfig.Time },
                { "TransactionTime_Value", GetTransactionTime(additionalData) },
                { "Invoice_Key", DefaultPrintConfig.Invoice },
                { "Invoice_Value", additionalData.GetValue(PrintModelConstants.Invoice) },
                { "RefNum_Key", DefaultPrintConfig.RefNo },
                { "ReferenceNum_Value", additionalData.GetValue(PrintModelConstants.ReferenceNumber) },
                { "EmployeeName_Value", PrintUtility.GetDataForReceipt( "Employee: ", GetEmployeeName(order), false) },
                { "Currency_Value", PrintUtility.GetCurrency() },
                { "SubTotal_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.SubTotal.ToString(), false) },
                { "Tax_Value", PrintUtility.AddTaxWithCurrencyForReceipt(paymentDetails?.Tax.ToString()) },
                { "TotalAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.TotalAmount.ToString(), false) },
                { "TipAmount_Key_Value", PrintUtility.GetDataWithCurrencyForReceipt("TIP AMOUNT", paymentDetails?.TipAmount.ToString(), true, PaymentInfoPaddingWidth) },
                { PrintModelConstants.SubTotal, paymentDetails?.SubTotal.ToString() },
                { PrintModelConstants.TotalApprovedAmount, paymentDetails?.ApprovedAmount.ToString() },
                { PrintModelConstants.TipAmount, paymentDetails?.TipAmount.ToString() },
                { "AuthorizedAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.ApprovedAmount.ToString(), false) },
                { "TransactionResponseText_Value", GetTransactionResponseMessage(res.AdditionalData) },
                { "AID_Value", PrintUtility.GetDataForReceipt("AID: ", additionalData.GetValue(PrintModelConstants.AID), true) },
                { "TVR_Value", PrintUtility.GetDataForReceipt("TVR: ", additionalData.GetValue(PrintModelConstants.TVR), true) },
                { "TSI_Value", PrintUtility.GetDataForReceipt("TSI: ", additionalData.GetValue(PrintModelConstants.TSI), true) },
                { "AppLabel_Value", PrintUtility.GetDataForReceipt("APP LABEL: ", additionalData.GetValue(PrintModelConstants.AppLabel), true) },
            };

            // AddFooterData works on the dictionary itself, since any return value is ignored, and
            // it runs after the body entries are added.
            AddFooterData(result);
            return result;
        }

        /// <summary>
        /// Implementation for Transformation of Refund Response to Receipt Print Model
        /// </summary>
        /// <param name="response">Response of Refund Operation</param>
        /// <returns>Transformed Print Model</returns>
        public Dictionary<string, string> RefundTransformation(PaymentDeviceBaseResult response)
        {
            // As in the adjust path, a null response fails here before the try block.
            _logger.LogInformation($"{nameof(RefundTransformation)}: For Response Type {response.GetType()}");
            try
            {
                if (!(response is PaymentDeviceRefundResult res))
                {
                    return null;
                }
                var additionalData = res?.AdditionalData;
                if (additionalData == null || additionalData.Count <= 0)
                {
                    _logger.LogWarning($"RefundTransformation: additionalData is null");
                    return null;
                }
                // get GetOrderDetails
                string invoiceNumber = additionalData.GetValue(PrintModelConstants.Invoice);
                Order order = GetOrderDetails(invoiceNumber);

                // Get PaymentDetails
                PaymentDetails paymentDetails = _receiptPaymentDetail.GetRefundPaymentDetail(order, res);

                // The builder takes the original res for its response text and additionalData for
                // its fields; both refer to the same collection.
                Dictionary<string, string> printModel = CreateRefundTransformationModel(res, additionalData, order, paymentDetails);
                _logger.LogInformation($"{nameof(RefundTransformation)}: For Response Type {response.GetType()}, return the transformed printModel with total items in the dictionary count: {printModel.Count}");
                return printModel;

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(RefundTransformation)} : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Refund model. It is the only builder whose approved amount comes from AdditionalData's
        /// ApprovedAmount instead of paymentDetails, and it has no tip entries. Date and time are
        /// copied as-is, so a missing value stays null rather than falling back to now.
        /// </summary>
        private Dictionary<string, string> CreateRefundTransformationModel(PaymentDeviceRefundResult res, NameValuePairs additionalData, Order order, PaymentDetails paymentDetails)
        {
            Dictionary<string, string> result = new()
            {
                { "ReceiptType_Value_With_Padding", ReceiptType.REFUND.ToString().PadCenter(ReceiptWidth, ' ') },
                { "CardType_Value", GetCardType(additionalData) },
                { "AccountNumber_Value", additionalData.GetValue(PrintModelConstants.AccountNumber) },
                { "EntryMethod_Key", DefaultPrintConfig.EntryMethod },
                { "EntryMethod_Value", additionalData.GetValue(PrintModelConstants.EntryMethod) },
                { "Date_Key", DefaultPrintConfig.Date },
                { "TransactionDate_Value", additionalData.GetValue(PrintModelConstants.TransactionDate) },
                { "Time_Key", DefaultPrintConfig.Time },
                { "TransactionTime_Value", additionalData.GetValue(PrintModelConstants.TransactionTime) },
                { "Invoice_Key", DefaultPrintConfig.Invoice },
                { "Invoice_Value", additionalData.GetValue(PrintModelConstants.Invoice) },
                { "RefNum_Key", DefaultPrintConfig.RefNo },
                { "ReferenceNum_Value", additionalData.GetValue(PrintModelConstants.ReferenceNumber) },
                { "EmployeeName_Value", PrintUtility.GetDataForReceipt( "Employee: ", GetEmployeeName(order), false) },
                { "Currency_Value", PrintUtility.GetCurrency() },
                { "SubTotal_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.SubTotal.ToString(), false) },
                { "Tax_Value", PrintUtility.AddTaxWithCurrencyForReceipt(paymentDetails?.Tax.ToString()) },
                { "TotalAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.TotalAmount.ToString(), false) },
                { PrintModelConstants.SubTotal, paymentDetails?.SubTotal.ToString() },
                { PrintModelConstants.TotalApprovedAmount, additionalData.GetValue(PrintModelConstants.ApprovedAmount) },
                { "AuthorizedAmount_Value", PrintUtility.AddCurrencyForReceipt(additionalData.GetValue(PrintModelConstants.ApprovedAmount), false) },
                { "TransactionResponseText_Value", GetTransactionResponseMessage(res.AdditionalData) },
                { "AID_Value", PrintUtility.GetDataForReceipt("AID: ", additionalData.GetValue(PrintModelConstants.AID), true) },
                { "TVR_Value", PrintUtility.GetDataForReceipt("TVR: ", additionalData.GetValue(PrintModelConstants.TVR), true) },
                { "TSI_Value", PrintUtility.GetDataForReceipt("TSI: ", additionalData.GetValue(PrintModelConstants.TSI), true) },
                { "AppLabel_Value", PrintUtility.GetDataForReceipt("APP LABEL: ", additionalData.GetValue(PrintModelConstants.AppLabel), true) },
            };

            // Footer entries are added last, as in the other three builders.
            AddFooterData(result);
            return result;
        }

        /// <summary>
        /// Implementation for Transformation of Sale Response to Receipt Print Model
        /// </summary>
        /// <param name="response">Response of Sale Operation</param>
        /// <returns>Transformed Print Model</returns>
        public Dictionary<string, string> SaleTransformation(PaymentDeviceBaseResult response)
        {
            _logger.LogInformation($"{nameof(SaleTransformation)}: For Response Type {response.GetType()}");
            try
            {
                // Only a PaymentDeviceSaleResult is accepted; a void, refund or adjust result
                // passed here returns null.
                if (!(response is PaymentDeviceSaleResult res))
                {
                    return null;
                }
                var additionalData = res?.AdditionalData;
                if (additionalData == null || additionalData.Count <= 0)
                {
                    _logger.LogWarning($"{nameof(SaleTransformation)}: additionalData is null");
                    return null;
                }
                // get order details
                string invoiceNumber = additionalData.GetValue(PrintModelConstants.Invoice);
                Order order = GetOrderDetails(invoiceNumber);

                // get payment detials
                PaymentDetails paymentDetails = _receiptPaymentDetail.GetSalePaymentDetail(order, res);

                Dictionary<string, string> printModel = CreateSaleTransformationModel(res, additionalData, order, paymentDetails);
                _logger.LogInformation($"{nameof(SaleTransformation)}: For Response Type {response.GetType()}, return the transformed printModel with total items in the dictionary count: {printModel.Count}");
                return printModel;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(SaleTransformation)} : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Sale model. It is the superset layout: entry method, surcharge and tip lines all appear.
        /// The surcharge and tip labels are passed PaymentInfoPaddingWidth for alignment. Date and
        /// time are copied from AdditionalData with no fallback.
        /// </summary>
        private Dictionary<string, string> CreateSaleTransformationModel(PaymentDeviceSaleResult res, NameValuePairs additionalData, Order order, PaymentDetails paymentDetails)
        {
            Dictionary<string, string> result = new()
            {
                { "ReceiptType_Value_With_Padding", ReceiptType.SALE.ToString().PadCenter(ReceiptWidth, ' ') },
                { "CardType_Value", GetCardType(additionalData) },
                { "AccountNumber_Value", additionalData.GetValue(PrintModelConstants.AccountNumber) },
                { "EntryMethod_Key", DefaultPrintConfig.EntryMethod },
                { "EntryMethod_Value", additionalData.GetValue(PrintModelConstants.EntryMethod) },
                { "Date_Key", DefaultPrintConfig.Date },
                { "TransactionDate_Value", additionalData.GetValue(PrintModelConstants.TransactionDate) },
                { "Time_Key", DefaultPrintConfig.Time },
                { "TransactionTime_Value", additionalData.GetValue(PrintModelConstants.TransactionTime) },
                { "Invoice_Key", DefaultPrintConfig.Invoice },
                { "Invoice_Value", additionalData.GetValue(PrintModelConstants.Invoice) },
                { "RefNum_Key", DefaultPrintConfig.RefNo },
                { "ReferenceNum_Value", additionalData.GetValue(PrintModelConstants.ReferenceNumber) },
                { "EmployeeName_Value", PrintUtility.GetDataForReceipt( "Employee: ", GetEmployeeName(order), false) },
                { "Currency_Value", PrintUtility.GetCurrency() },
                { "SubTotal_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.SubTotal.ToString(), false) },
                { "Surcharge_Key_Value", PrintUtility.GetDataWithCurrencyForReceipt("SURCHARGE", paymentDetails?.SurchargeTotal.ToString(), true, PaymentInfoPaddingWidth) },
                { "Tax_Value", PrintUtility.AddTaxWithCurrencyForReceipt(paymentDetails?.Tax.ToString()) },
                { "TotalAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.TotalAmount.ToString(), false) },
                { "TipAmount_Key_Value", PrintUtility.GetDataWithCurrencyForReceipt("TIP AMOUNT", paymentDetails?.TipAmount.ToString(), true, PaymentInfoPaddingWidth) },
                { PrintModelConstants.SubTotal, paymentDetails?.SubTotal.ToString() },
                { PrintModelConstants.TipAmount, paymentDetails?.TipAmount.ToString() },
                { PrintModelConstants.TotalApprovedAmount, paymentDetails?.ApprovedAmount.ToString() },
                { "AuthorizedAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.ApprovedAmount.ToString(), false) },
                { "TransactionResponseText_Value", GetTransactionResponseMessage(res.AdditionalData) },
                { "AID_Value", PrintUtility.GetDataForReceipt("AID: ", additionalData.GetValue(PrintModelConstants.AID), true) },
                { "TVR_Value", PrintUtility.GetDataForReceipt("TVR: ", additionalData.GetValue(PrintModelConstants.TVR), true) },
                { "TSI_Value", PrintUtility.GetDataForReceipt("TSI: ", additionalData.GetValue(PrintModelConstants.TSI), true) },
                { "AppLabel_Value", PrintUtility.GetDataForReceipt("APP LABEL: ", additionalData.GetValue(PrintModelConstants.AppLabel), true) },
            };

            // Footer entries are appended after the sale body.
            AddFooterData(result);
            return result;
        }

        /// <summary>
        /// Implementation for Transformation of Void Response to Receipt Print Model
        /// </summary>
        /// <param name="response">Response of Void Operation</param>
        /// <returns>Transformed Print Model</returns>
        public Dictionary<string, string> VoidTransformation(PaymentDeviceBaseResult response)
        {
            _logger.LogInformation($"{nameof(VoidTransformation)}: For Response Type {response.GetType()}");
            try
            {
                // Only a PaymentDeviceVoidResult is accepted; any other subtype returns null
                // without logging.
                if (!(response is PaymentDeviceVoidResult res))
                {
                    return null;
                }
                var additionalData = res?.AdditionalData;
                if (additionalData == null || additionalData.Count <= 0)
                {
                    _logger.LogWarning($"{nameof(VoidTransformation)}: additionalData is null");
                    return null;
                }

                // get order details.
                string invoiceNumber = additionalData.GetValue(PrintModelConstants.Invoice);
                Order order = GetOrderDetails(invoiceNumber);
                // get payment details
                PaymentDetails paymentDetails = _receiptPaymentDetail.GetVoidPaymentDetail(order, res);

                // The builder name is spelled CreateVoidTransfomationModel; calls must use that
                // exact spelling.
                Dictionary<string, string> printModel = CreateVoidTransfomationModel(res,additionalData, order, paymentDetails);
                _logger.LogInformation($"{nameof(VoidTransformation)}: For Response Type {response.GetType()}, return the transformed printModel with total items in the dictionary count: {printModel.Count}");
                return printModel;

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(VoidTransformation)} : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Void model. It matches adjust except for the receipt title and the absence of a tip
        /// line. Date and time go through the fallback helpers, so a blank value prints the current
        /// clock.
        /// </summary>
        private Dictionary<string, string> CreateVoidTransfomationModel(PaymentDeviceVoidResult res, NameValuePairs additionalData, Order order, PaymentDetails paymentDetails)
        {
            Dictionary<string, string> result = new()
            {
                { "ReceiptType_Value_With_Padding", ReceiptType.VOID.ToString().PadCenter(ReceiptWidth, ' ') },
                { "CardType_Value", GetCardType(additionalData) },
                { "AccountNumber_Value", additionalData.GetValue(PrintModelConstants.AccountNumber) },
                { "Date_Key", DefaultPrintConfig.Date },
                { "TransactionDate_Value", GetTransactionDate(additionalData) },
                { "Time_Key", DefaultPrintConfig.Time },
                { "TransactionTime_Value", GetTransactionTime(additionalData) },
                { "Invoice_Key", DefaultPrintConfig.Invoice },
                { "Invoice_Value", additionalData.GetValue(PrintModelConstants.Invoice) },
                { "RefNum_Key", DefaultPrintConfig.RefNo },
                { "ReferenceNum_Value", additionalData.GetValue(PrintModelConstants.ReferenceNumber) },
                { "EmployeeName_Value", PrintUtility.GetDataForReceipt( "Employee: ", GetEmployeeName(order), false) },
                { "Currency_Value", PrintUtility.GetCurrency() },
                { "SubTotal_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.SubTotal.ToString(), false) },
                { "Tax_Value", PrintUtility.AddTaxWithCurrencyForReceipt(paymentDetails?.Tax.ToString()) },
                { "TotalAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.TotalAmount.ToString(), false) },
                { PrintModelConstants.SubTotal, paymentDetails?.SubTotal.ToString() },
                { PrintModelConstants.TotalApprovedAmount, paymentDetails?.ApprovedAmount.ToString() },
                { "AuthorizedAmount_Value", PrintUtility.AddCurrencyForReceipt(paymentDetails?.ApprovedAmount.ToString(), false) },
                { "TransactionResponseText_Value", GetTransactionResponseMessage(res.AdditionalData) },
                { "AID_Value", PrintUtility.GetDataForReceipt("AID: ", additionalData.GetValue(PrintModelConstants.AID), true) },
                { "TVR_Value", PrintUtility.GetDataForReceipt("TVR: ", additionalData.GetValue(PrintModelConstants.TVR), true) },
                { "TSI_Value", PrintUtility.GetDataForReceipt("TSI: ", additionalData.GetValue(PrintModelConstants.TSI), true) },
                { "AppLabel_Value", PrintUtility.GetDataForReceipt("APP LABEL: ", additionalData.GetValue(PrintModelConstants.AppLabel), true) },
            };

            AddFooterData(result);
            return result;
        }

        /// <summary>
        /// The order id is the text before the first hyphen, so "1234-2" gives 1234 and an invoice
        /// without a hyphen is parsed whole. If that text is not a number, TryParse leaves result
        /// at 0 and GetOrder is still called with 0. A null invoiceNumber makes Split throw, which
        /// is logged and rethrown.
        /// </summary>
        private Order GetOrderDetails(string invoiceNumber)
        {
            try
            {
                // When the interface is not a ClientInterface, dataset is null and the method
                // returns a null Order instead of throwing.
                var dataset = _clientInterface as ClientInterface;
                {
                    _ = long.TryParse(invoiceNumber.Split('-')[0], out long result);
                    return dataset?.GetOrder(result, false);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{nameof(GetOrderDetails)} : " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns an empty string unless the credit printing option ShowEmployeeName is exactly
        /// true and an order exists. The == true comparison treats a null anywhere in the settings
        /// chain as false.
        /// </summary>
        private string GetEmployeeName(Order order)
        {
            var dataSet = _clientInterface as ClientInterface;
            string orderEmployee = string.Empty;
            if (dataSet?.Settings?.Options?.Printing?.Credit?.ShowEmployeeName == true && order != null)
            {
                // The owner id indexes the employee list. An unknown id, or a null employee list,
                // yields null rather than an empty string.
                orderEmployee = dataSet?.Settings?.Employees?.GetById(order.OwnerId)?.DisplayName;
            }

            _logger.LogInformation($"{nameof(GetEmployeeName)} : Employee: {orderEmployee} for Order ID: {order?.Id}");
            return orderEmployee;
        }

        /// <summary>
        /// Builds the approval line from the Approval and AuthorizationCode_Packed values.
        /// </summary>
        private string GetTransactionResponseMessage(NameValuePairs additionalData)
        {
            var transactionResponse = additionalData?.GetValue(PrintModelConstants.Approval);
            var authorizationCode = additionalData?.GetValue(PrintModelConstants.AuthorizationCode);
            // String concatenation treats null as empty, so "APPROVED" and "123456" give "APPROVED
            // 123456", and two missing values give a single space.
            return transactionResponse + " " + authorizationCode;
        }

        /// <summary>
        /// A card type other than MXX, including null, is returned as-is. For MXX, the PaymentType
        /// value decides between the Loyalty and PaymentCard names, and anything but an exact
        /// Loyalty match gives PaymentCard.
        /// </summary>
        private string GetCardType(NameValuePairs additionalData)
        {
            var cardType = additionalData.GetValue(PrintModelConstants.CardType);
            if (cardType != CardType.MXX.ToString())
            {
                return cardType;
            }

            return additionalData.GetValue(PrintModelConstants.PaymentType) == PaymentDevicePaymentType.Loyalty.ToString()
                ? PaymentDevicePaymentType.Loyalty.ToString()
                : PaymentDevicePaymentType.PaymentCard.ToString();
        }

        /// <summary>
        /// Used by the adjust and void builders only; sale and refund read the date straight from
        /// AdditionalData.
        /// </summary>
        private string GetTransactionDate(NameValuePairs additionalData)
        {
            var transactionDateTime = additionalData.GetValue(PrintModelConstants.TransactionDate);

            if (string.IsNullOrWhiteSpace(transactionDateTime))
            {
                // Both formats are passed, but only the Date part is kept. The ?. yields null if
                // GetCurrentDateTime returns null.
                return PrintUtility.GetCurrentDateTime(DefaultPrintConfig.DateFormat, DefaultPrintConfig.TimeFormat)?.Date;
            }

            return transactionDateTime;
        }

        /// <summary>
        /// Counterpart of GetTransactionDate for the time, with the same blank or whitespace
        /// fallback.
        /// </summary>
        private string GetTransactionTime(NameValuePairs additionalData)
        {
            var transactionDateTime = additionalData.GetValue(PrintModelConstants.TransactionTime);
            if (string.IsNullOrWhiteSpace(transactionDateTime))
            {
                // The current time is formatted with TimeFormat, so 2:05:09 PM gives 14:05:09.
                return PrintUtility.GetCurrentDateTime(DefaultPrintConfig.DateFormat, DefaultPrintConfig.TimeFormat)?.Time;
            }

            return transactionDateTime;
        }
    }
}
