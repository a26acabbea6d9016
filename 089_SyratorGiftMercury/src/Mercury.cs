/*
 * Sends gift card requests to a payment processor as XML and turns the XML replies into results
 * for the caller. The methods that reach the processor share one path: log their inputs through
 * LogMethodInfo, cast the connection properties to MercuryConnectionProperties, start from the
 * common fields built by GetGiftTransaction, add a TranCode, invoice and reference fields and the
 * account node, wrap everything in a TStream element, and send it. Sale logs and sends inline, and
 * the others go through the private ProcessTransaction wrapper, which does the same logging around
 * the same base send. The reply's CmdResponse/CmdStatus then decides the outcome. An approved
 * reply copies values into transactionInfo or out parameters, while DECLINED or ERROR becomes a
 * GiftCardException.
 */
using Syrator.Credit;
using Syrator.Payment.Mercury;
using Syrator.Payment.Mercury.Logger;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Syrator.Gift.Mercury
{
    /// <summary>
    /// Gift card processor built on MercuryBase; the actual send is base.ProcessTransaction, and
    /// the merchant id, interface version and development-environment flag used when building
    /// requests are reached through this instance rather than defined in this class.
    /// </summary>
    public class Mercury : MercuryBase, IProcessGiftCards
    {
        /// <summary>
        /// Request/response logger built once in the constructor around the same ILogger held in
        /// Logger; every request, response and debug entry written by this class goes through it,
        /// and no shown code reassigns it after construction.
        /// </summary>
        private IMercuryLogger _mercuryLogger;

        /// <summary>
        /// Accepts a null factory: the null-conditional call then yields null and the NullLogger
        /// fallback is used instead, so Logger is never left null.
        /// </summary>
        public Mercury(ILoggerFactory loggerFactory)
        {
            this.Logger = loggerFactory?.CreateLogger<Mercury>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<Mercury>();
            // Must run after Logger is assigned, because the MercuryLogger wraps that instance;
            // swapping these two lines would hand it the previous value of Logger. The false
            // argument is passed as it stands.
            this._mercuryLogger = new MercuryLogger(this.Logger, false);
        }

        #region IProcessGiftCards Methods

        /// <summary>
        /// This overload, with a single amount and a cashedOutAmount out parameter, always throws
        /// NotSupportedException; the cash-out that reaches the processor is the overload taking a
        /// business date and returning auth code, reference and card number.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the Transaction element with the fields every outgoing request shares: a fixed
        /// IpPort, the merchant id for the given account type, TranType "PrePaid" and the interface
        /// version in Memo. Callers append TranCode, InvoiceNo, RefNo and the rest afterward, so
        /// these common nodes always come first in the serialized XML.
        /// </summary>
        private XElement GetGiftTransaction(MerchantAccountType merchantAccountType, MercuryConnectionProperties mercuryConnectionProperties)
        {
            XElement xTransaction = new XElement("Transaction");
            xTransaction.Add(new XElement("IpPort", "9100"));
            xTransaction.Add(new XElement("MerchantID", GetMerchantId(merchantAccountType, mercuryConnectionProperties)));
            xTransaction.Add(new XElement("TranType", "PrePaid"));
            xTransaction.Add(new XElement("Memo", GetInterfaceVersion()));
            // OperatorID "test" is added only when the base class reports the development
            // environment; otherwise requests carry no OperatorID node at all.
            if (this._mercuryDevEnvironmentUsed)
            {
                xTransaction.Add(new XElement("OperatorID", "test"));
            }

            return xTransaction;
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// EnforceRefNumber is the only option reported as supported; every other
        /// GiftProcessorOptions value returns false.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            if (option == GiftProcessorOptions.EnforceRefNumber)
                return true;

            return false;
        }

        #endregion

        #region Gift Transaction

        /// <summary>
        /// Asks the processor for the card's current balance and stores it in
        /// transactionInfo.Balance. Returns true on approval, throws GiftCardException on DECLINED
        /// or ERROR, and also returns true with Balance left at 0 when the status matches none of
        /// the three cases.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo(nameof(Balance), merchantAccountType, connectionProperties, transactionInfo);
            // Read up front so the same number tags both the request and the response log entries
            // made by ProcessTransaction.
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            // Direct cast: any other ConnectionProperties subtype throws InvalidCastException
            // here, after the debug log but before any request is built or sent.
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Set properties in the giftCardTransactionInfo object that will later be populated with transaction data returned from the payment processor:
            transactionInfo.Balance = 0.0m;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "Balance"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            // For Balance both InvoiceNo and RefNo carry the caller's invoice number.
            xTransaction.Add(new XElement("RefNo", invoiceNumber));

            AddAccountNode(xTransaction, card);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            // The wrapper logs the serialized TStream, sends it with the shared trailing false
            // argument, then logs the raw reply before returning it.
            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(Balance), terminalTransactionNumber);

            // A reply that is not well-formed XML makes XElement.Parse throw XmlException, which
            // propagates to the caller unchanged.
            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            XElement xDSIXReturnCode = xCmdResponse.Element("DSIXReturnCode");
            // ToUpper makes the status comparison case-insensitive, so a reply of "Approved" lands
            // in the APPROVED case. If CmdResponse or CmdStatus is missing, the Element result is
            // null and the dereference throws NullReferenceException.
            string status = xCmdStatus.Value.ToUpper();
            // Statuses other than APPROVED, DECLINED and ERROR fall out of the switch and the
            // method returns true.
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xAmount = xTranResponse.Element("Amount");
                    XElement xBalance = xAmount.Element("Balance");
                    xTranResponse.Element("AcctNo");

                    // decimal.Parse uses the current culture, so a reply Balance of "25.00"
                    // becomes 25.00m under a culture whose decimal separator is a period; a
                    // non-numeric value throws FormatException.
                    transactionInfo.Balance = decimal.Parse(xBalance.Value);

                    break;
                case "DECLINED":
                    // The processor's TextResponse becomes the exception message without any
                    // prefix.
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    // Errors get a fixed prefix and a newline ahead of the processor text, so a
                    // TextResponse of "X" yields "Error processing gift transaction:\nX".
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Cashes out the card with a NoNSFSale request whose Purchase is fixed at zero. On
        /// approval it returns the authorized amount, auth code, reference number and account
        /// number through the out parameters and touches no transactionInfo fields.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount, out string authCode, out string refNo, out string cardNumber)
        {
            this.LogMethodInfo(nameof(CashOut), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Set properties in the giftCardTransactionInfo object that will later be populated with transaction data returned from the payment processor:
            authCode = string.Empty;
            // C# requires every out parameter to be set before a normal return, and these defaults
            // are what the caller receives when the status matches no switch case.
            refNo = string.Empty;
            cardNumber = string.Empty;
            authorizedAmount = 0.0m;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "NoNSFSale"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            xTransaction.Add(new XElement("RefNo", invoiceNumber));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            // Purchase is the fixed string "0.00" rather than a caller-supplied amount; the amount
            // actually taken is read back from the reply's Amount/Authorize node.
            xAmount.Add(new XElement("Purchase", "0.00"));
            xTransaction.Add(xAmount);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(CashOut), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            // Same case-insensitive status handling as Balance; any unmatched status returns true
            // with the empty and zero defaults set above.
            string status = xCmdStatus.Value.ToUpper();
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");
                    XElement xTranResponseAmount = xTranResponse.Element("Amount");
                    XElement xTranResponseAmountAuthorized = xTranResponseAmount.Element("Authorize");

                    authCode = xTranResponseAuthCode.Value;
                    refNo = xTranResponseReferenceNumber.Value;
                    // The account number is returned exactly as the processor sent it, without the
                    // masking Sale applies.
                    cardNumber = xTranResponseAcctNo.Value;
                    // For example, an Authorize value of "18.40" sets authorizedAmount to 18.40m;
                    // a missing Amount or Authorize node throws NullReferenceException before any
                    // assignment.
                    authorizedAmount = decimal.Parse(xTranResponseAmountAuthorized.Value);

                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Charges purchaseAmount to the card with a NoNSFSale request marked Duplicate Override,
        /// adding CVV data when present. On approval it fills transactionInfo with auth code,
        /// reference number, masked account number, remaining balance and, when the reply has one,
        /// the CVV result, and returns the authorized amount separately.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            this.LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Set properties in the giftCardTransactionInfo object that will later be populated with transaction data returned from the payment processor:
            transactionInfo.AuthorizationCode = string.Empty;
            // These fields are reset before sending, so a thrown exception or an unmatched status
            // leaves them empty or zero rather than holding values from a previous transaction on
            // the same object.
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            authorizedAmount = 0.0m;
            transactionInfo.Balance = 0.0m;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "NoNSFSale"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            xTransaction.Add(new XElement("RefNo", invoiceNumber));
            // Sale is the only request in this class that sends Duplicate with the value
            // "Override".
            xTransaction.Add(new XElement("Duplicate", "Override"));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            // F2 rounds to two decimals and keeps the sign, so 12.5m is sent as "12.50" and 3.456m
            // as "3.46"; unlike Refund, no absolute value is taken.
            xAmount.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
            xTransaction.Add(xAmount);

            // CVVData is added only for a non-empty Cvv; a null or empty one sends no node at all.
            if (!string.IsNullOrEmpty(transactionInfo.Cvv))
            {
                xTransaction.Add(new XElement("CVVData", transactionInfo.Cvv));
            }

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            // Sale performs the request/response logging itself around a direct
            // base.ProcessTransaction call, matching what the private ProcessTransaction wrapper
            // does for the other methods.
            if (this._mercuryLogger != null)
            {
                this._mercuryLogger.LogRequest(xTStream.ToString(), nameof(Sale), terminalTransactionNumber);
            }

            // The trailing false is the same argument every send in this class passes to the base
            // method.
            string result = base.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, false);

            if (this._mercuryLogger != null)
            {
                this._mercuryLogger.LogResponse(result, nameof(Sale), terminalTransactionNumber);
            }

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            string status = xCmdStatus.Value.ToUpper();
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");
                    XElement xTranResponseAmount = xTranResponse.Element("Amount");
                    XElement xTranResponseAmountAuthorized = xTranResponseAmount.Element("Authorize");
                    XElement xTranResponseAmountBalance = xTranResponseAmount.Element("Balance");
                    // CVVResult is optional in the reply, so unlike the nodes above it may be null
                    // and is checked below before use.
                    XElement xTranResponseCVVResult = xTranResponse.Element("CVVResult");

                    transactionInfo.AuthorizationCode = xTranResponseAuthCode.Value;
                    transactionInfo.ReferenceNumber = xTranResponseReferenceNumber.Value;
                    // Sale is the only method here that passes the returned account number through
                    // CardHelper.MaskGiftCardNumber before storing it.
                    transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(xTranResponseAcctNo.Value);
                    authorizedAmount = decimal.Parse(xTranResponseAmountAuthorized.Value);
                    // Balance is the value left on the card as reported by the reply; for example
                    // "7.50" becomes 7.50m.
                    transactionInfo.Balance = decimal.Parse(xTranResponseAmountBalance.Value);
                    // CvvResult is set only when the reply carries a CVVResult node, and it is
                    // never written when that node is absent. "M" is a match, "N" a mismatch, and
                    // any other code a check that was not made.
                    if (xTranResponseCVVResult != null)
                    {
                        transactionInfo.CvvResult = xTranResponseCVVResult.Value switch
                        {
                            "M" => CvvResult.Match,
                            "N" => CvvResult.NoMatch,
                            _ => CvvResult.NotVerified,
                        };
                    }
                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    // Unlike the other methods, this message has a space after the newline before
                    // the processor's text.
                    throw new GiftCardException("Error processing gift transaction:\n " + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Wraps the base send with request and response logging under requestName and
        /// transactionNumber; callers pass the short terminal transaction number, which widens to
        /// long. If the send throws, no response is logged and the exception propagates.
        /// </summary>
        private string ProcessTransaction(MerchantAccountType merchantAccountType, string transaction, MercuryConnectionProperties mercuryConnectionProperties, string requestName, long transactionNumber)
        {
            this._mercuryLogger?.LogRequest(transaction, requestName, transactionNumber);
            string result = base.ProcessTransaction(merchantAccountType, transaction, mercuryConnectionProperties, false);
            this._mercuryLogger?.LogResponse(result, requestName, transactionNumber);

            return result;
        }

        /// <summary>
        /// Returns purchaseAmount to the card with a Return request and fills transactionInfo the
        /// way Sale does, except that the account number is stored unmasked and no CVV or Duplicate
        /// node is sent.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            this.LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Set properties in the giftCardTransactionInfo object that will later be populated with transaction data returned from the payment processor:
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            authorizedAmount = 0.0m;
            transactionInfo.Balance = 0.0m;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "Return"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            xTransaction.Add(new XElement("RefNo", invoiceNumber));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            // Math.Abs lets callers pass the refund as a positive or negative amount: both -7.25m
            // and 7.25m are sent as "7.25".
            xAmount.Add(new XElement("Purchase", Math.Abs(purchaseAmount).ToString("F2")));
            xTransaction.Add(xAmount);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(Refund), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            string status = xCmdStatus.Value.ToUpper();
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");
                    XElement xTranResponseAmount = xTranResponse.Element("Amount");
                    XElement xTranResponseAmountAuthorized = xTranResponseAmount.Element("Authorize");
                    XElement xTranResponseAmountBalance = xTranResponseAmount.Element("Balance");

                    transactionInfo.AuthorizationCode = xTranResponseAuthCode.Value;
                    transactionInfo.ReferenceNumber = xTranResponseReferenceNumber.Value;
                    // Stored exactly as the reply gives it, without masking.
                    transactionInfo.MaskedCardNumber = xTranResponseAcctNo.Value;
                    authorizedAmount = decimal.Parse(xTranResponseAmountAuthorized.Value);
                    // A missing Authorize or Balance node throws NullReferenceException, leaving
                    // the fields already assigned above in place.
                    transactionInfo.Balance = decimal.Parse(xTranResponseAmountBalance.Value);
                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Issues the card for purchaseAmount with an Issue request. On approval it stores auth
        /// code, reference number and account number in transactionInfo; no amount or balance is
        /// read back from the reply.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo(nameof(Issue), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Set properties in the giftCardTransactionInfo object that will later be populated with transaction data returned from the payment processor:
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            // Balance is not reset here, unlike Sale and Refund, because this method never writes
            // it.
            transactionInfo.MaskedCardNumber = string.Empty;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "Issue"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            xTransaction.Add(new XElement("RefNo", invoiceNumber));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            xAmount.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
            xTransaction.Add(xAmount);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(Issue), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            string status = xCmdStatus.Value.ToUpper();
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");
                    XElement xTranResponseAcqRefData = xTranResponse.Element("AcqRefData");

                    transactionInfo.AuthorizationCode = xTranResponseAuthCode.Value;
                    transactionInfo.ReferenceNumber = xTranResponseReferenceNumber.Value;
                    transactionInfo.MaskedCardNumber = xTranResponseAcctNo.Value;

                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Adds purchaseAmount to the card with a Reload request and handles the reply the same way
        /// as Issue, storing auth code, reference number and unmasked account number on approval.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo(nameof(Reload), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Set properties in the giftCardTransactionInfo object that will later be populated with transaction data returned from the payment processor:
            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "Reload"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            xTransaction.Add(new XElement("RefNo", invoiceNumber));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            xAmount.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
            xTransaction.Add(xAmount);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(Reload), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            string status = xCmdStatus.Value.ToUpper();
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");

                    transactionInfo.AuthorizationCode = xTranResponseAuthCode.Value;
                    transactionInfo.ReferenceNumber = xTranResponseReferenceNumber.Value;
                    transactionInfo.MaskedCardNumber = xTranResponseAcctNo.Value;

                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Reverses an earlier sale by sending VoidSale with the reference number and authorization
        /// code already held in transactionInfo, so transactionInfo must still carry what Sale
        /// stored. The reply only decides whether to throw; nothing is copied back to the caller.
        /// </summary>
        public bool VoidSale(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "VoidSale"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            // Unlike the requests that start a transaction, RefNo here is the processor's
            // reference from the original sale rather than the invoice number.
            xTransaction.Add(new XElement("RefNo", transactionInfo.ReferenceNumber));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            xAmount.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
            xTransaction.Add(xAmount);

            // TranInfo/AuthCode carries the original authorization code; a null or empty code
            // produces an empty AuthCode element.
            XElement xTranInfo = new XElement("TranInfo");
            xTranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
            xTransaction.Add(xTranInfo);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(VoidSale), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            string status = xCmdResponse.Element("CmdStatus").Value.ToUpper();
            // There is no APPROVED case: every status other than DECLINED or ERROR, approved or
            // not, returns true.
            switch (status)
            {
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reverses an issue with a VoidIssue request. Unlike VoidSale it sends the invoice number
        /// as RefNo, with the stored authorization code in TranInfo/AuthCode, and nothing from the
        /// reply is stored.
        /// </summary>
        public bool VoidIssue(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo(nameof(VoidIssue), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;
            
            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "VoidIssue"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            xTransaction.Add(new XElement("RefNo", invoiceNumber));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            xAmount.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
            xTransaction.Add(xAmount);

            XElement xTranInfo = new XElement("TranInfo");
            xTranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
            xTransaction.Add(xTranInfo);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(VoidIssue), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            XElement xCmdStatus = xCmdResponse.Element("CmdStatus");
            string status = xCmdStatus.Value.ToUpper();
            switch (status)
            {
                // On approval TranResponse must be present, or the Element call on it throws
                // NullReferenceException even though none of the values are assigned anywhere.
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");

                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        public bool VoidRefund(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            // A refund is voided with the same VoidSale request, using the RefNo and AuthCode held
            // in transactionInfo; there is no separate void-refund TranCode in this class.
            return this.VoidSale(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        /// <summary>
        /// Reverses a reload with a VoidReload request built from values held in transactionInfo;
        /// like the other voids it copies nothing back and throws only on DECLINED or ERROR.
        /// </summary>
        public bool VoidReload(MerchantAccountType merchantAccountType, Credit.ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo(nameof(VoidReload), merchantAccountType, connectionProperties, transactionInfo);
            short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
            MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;

            // Required transaction nodes...
            XElement xTransaction = GetGiftTransaction(merchantAccountType, mercuryConnectionProperties);
            xTransaction.Add(new XElement("TranCode", "VoidReload"));
            xTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
            // RefNo carries transactionInfo.AuthorizationCode, the same value sent again in
            // TranInfo/AuthCode below, rather than the stored reference number or the invoice
            // number.
            xTransaction.Add(new XElement("RefNo", transactionInfo.AuthorizationCode));

            AddAccountNode(xTransaction, card);

            XElement xAmount = new XElement("Amount");
            xAmount.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
            xTransaction.Add(xAmount);

            XElement xTranInfo = new XElement("TranInfo");
            xTranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
            xTransaction.Add(xTranInfo);

            XElement xTStream = new XElement("TStream");
            xTStream.Add(xTransaction);

            string result = this.ProcessTransaction(merchantAccountType, xTStream.ToString(), mercuryConnectionProperties, nameof(VoidReload), terminalTransactionNumber);

            XElement xResult = XElement.Parse(result);

            #region Process Transaction Response

            XElement xCmdResponse = xResult.Element("CmdResponse");
            // CmdStatus is read in one chained call, so a missing CmdResponse or CmdStatus throws
            // NullReferenceException here.
            string status = xCmdResponse.Element("CmdStatus").Value.ToUpper();
            switch (status)
            {
                case "APPROVED":
                    XElement xTranResponse = xResult.Element("TranResponse");
                    XElement xTranResponseAcctNo = xTranResponse.Element("AcctNo");
                    XElement xTranResponseAuthCode = xTranResponse.Element("AuthCode");
                    XElement xTranResponseReferenceNumber = xTranResponse.Element("RefNo");

                    break;
                case "DECLINED":
                    throw new GiftCardException(xCmdResponse.Element("TextResponse").Value);
                case "ERROR":
                    XElement errorNode = xCmdResponse.Element("TextResponse");
                    throw new GiftCardException("Error processing gift transaction:\n" + errorNode.Value);
            }

            #endregion

            return true;
        }

        #endregion

        /// <summary>
        /// Writes a debug entry naming the method, account type, the connection's JsonSettings and
        /// the terminal id, tagged with the terminal transaction number. connectionProperties is
        /// dereferenced directly, so a null one throws NullReferenceException before any request is
        /// built, while a null transactionInfo only blanks the terminal id and number in this
        /// entry.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            this._mercuryLogger?.LogDebug(Environment.NewLine
                + "Beginning logic for " + methodName + ": "
                + $"{Environment.NewLine} Merchant Account Type: {merchantAccountType}"
                + Environment.NewLine + " ConnectionProperty: " + connectionProperties.JsonSettings
                + $"{Environment.NewLine} Gift Transaction Info: {transactionInfo?.TerminalId}",
                transactionInfo?.TerminalTransactionNumber);
        }
    }
}
