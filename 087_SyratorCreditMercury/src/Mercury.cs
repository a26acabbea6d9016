/*
 * Runs credit-card operations over an XML request and reply exchange. Each public operation first
 * logs its entry. It then builds a Transaction element, through GetCreditTransaction for card
 * operations or the inherited GetAdminTransaction for batch operations, and appends its own
 * children. It wraps that element in a TStream root and sends the text through the private
 * ProcessTransaction wrapper. The reply is parsed with XElement.Parse and handled by the
 * upper-cased CmdResponse/CmdStatus value. Approved or successful replies copy RecordNo, AuthCode,
 * RefNo, AcqRefData and ProcessData back into the caller's CreditCardTransactionInfo or
 * BatchSummary, where later calls such as PreAuthCapture, Adjust and the voids read them again;
 * declines and errors become CreditCardException.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Syrator.Payment.Mercury;
using Syrator.Payment.Mercury.Logger;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Syrator.Credit.Mercury
{
	/// <summary>
	/// Each IProcessCreditCards call maps to one request, except VoidSale, which may send two.
	/// Connection settings arrive on every call as ConnectionProperties and are cast to
	/// MercuryConnectionProperties, so passing any other subtype throws InvalidCastException before
	/// a request is built. The only state kept between calls is the logger pair set up in the
	/// constructor.
	/// </summary>
	public class Mercury : MercuryBase, IProcessCreditCards
	{
		/// <summary>
		/// Wraps Logger and is written to by every operation. Every use goes through ?., so a null
		/// here would only silence the entry, request and response logging, never the operations
		/// themselves.
		/// </summary>
		private IMercuryLogger _mercuryLogger;

		/// <summary>
		/// These capability flags are fixed answers for the host to read. Nothing in this class
		/// reads them, so changing one alters what the host chooses to call, not how the methods
		/// below behave.
		/// </summary>
		public bool AreVoiceApprovalsSupported => true;

		public bool CanAdjustBaseAmount => true;

		public bool IsPreAuthSupported => false;
		public bool IsSaleSupported => true;
		public bool IsVoidRefundSupported => true;
		public bool IsTrack2Required => false;

		/// <summary>
		/// A null factory, or one whose CreateLogger returns null, falls back to NullLogger, so
		/// Logger is never null. The MercuryLogger wrapper is built after that assignment so it
		/// wraps whichever logger was chosen; swapping the two lines would hand it an unset Logger.
		/// </summary>
		public Mercury(ILoggerFactory loggerFactory)
		{
			Logger = loggerFactory?.CreateLogger<Mercury>() ?? new NullLogger<Mercury>();

			_mercuryLogger = new MercuryLogger(Logger, true);
		}

		/// <summary>
		/// The cast to ICardBase makes overload resolution pick the other AddAccountNode, which
		/// writes the base account data, instead of recursing into this one. The cardholder Name is
		/// appended after that data and left out entirely when it is null or empty.
		/// </summary>
		private void AddAccountNode(XElement transaction, ICreditCard card)
		{
			AddAccountNode(transaction, (ICardBase)card);
			if (!string.IsNullOrEmpty(card.Name))
				transaction.Add(new XElement("Name", card.Name));
		}

		/// <summary>
		/// Changes the amounts of an earlier transaction, identified by its stored RecordNumber,
		/// ReferenceNumber and AuthorizationCode. Those fields must already hold an earlier
		/// approval's results before this is called.
		/// </summary>
		public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			DateTime businessDate, string invoiceNumber, decimal amount, decimal tip,
			CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(Adjust), merchantAccountType, connectionProperties, transactionInfo);
			// Widened to long? only so the logger can tag the request and the response with the
			// terminal's transaction number.
			short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			var mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;
			var creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "AdjustByRecordNo"));
			creditTransaction.Add(new XElement("RecordNo", transactionInfo.RecordNumber));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RefNo", transactionInfo.ReferenceNumber));
			XElement amounts = new XElement("Amount");
			// Purchase and Gratuity are always both sent with two decimals, even when the tip is
			// zero. For example, amount 40 and tip 6.5 give Purchase 40.00 and Gratuity 6.50.
			amounts.Add(new XElement("Purchase", amount.ToString("F2")));
			amounts.Add(new XElement("Gratuity", tip.ToString("F2")));
			creditTransaction.Add(amounts);
			XElement tranInfo = new XElement("TranInfo");
			tranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
			creditTransaction.Add(tranInfo);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			// XElement.Parse throws XmlException if the reply is not well-formed XML. Nothing here
			// catches it, so it reaches the caller as is.
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(),
				mercuryConnectionProperties, nameof(Adjust), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			// The reply must contain CmdResponse/CmdStatus, and ToUpper makes the comparison
			// case-insensitive. A status other than APPROVED, DECLINED or ERROR goes through
			// without an exception and without updating transactionInfo, and the method still
			// returns true.
			string status = cmdResponse.Element("CmdStatus").Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
					{
						XElement textResponse = cmdResponse.Element("TextResponse");
						// Errors get a fixed message prefix, while declines pass the reply's
						// TextResponse through unchanged as the exception message.
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
					}
				}
				else
					throw new CreditCardException(cmdResponse.Element("TextResponse").Value);
			}
			else
			{
				XElement tranResponse = response.Element("TranResponse");
				XElement acctNo = tranResponse.Element("AcctNo");
				XElement authCode = tranResponse.Element("AuthCode");
				XElement refNo = tranResponse.Element("RefNo");
				XElement acqRefData = tranResponse.Element("AcqRefData");
				XElement recordNo = tranResponse.Element("RecordNo");
				// Only RecordNumber is refreshed from an adjust reply. A reply lacking RecordNo
				// sets it to an empty string, which later record-number requests would then send.
				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
			}

			return true;
		}

		/// <summary>
		/// The summary object is both input and output. Its counts and amounts are sent to close
		/// the batch, then overwritten from the reply when the status is SUCCESS.
		/// </summary>
		public bool BatchClose(MerchantAccountType merchantAccountType,
			ConnectionProperties connectionProperties, BatchSummary summary,
			CreditCardTransactionInfo transactionInfo, out string controlNumber)
		{
			// Logged at information level, unlike the debug-level entry that LogMethodInfo writes
			// for the card operations.
			_mercuryLogger?.LogInformation($"No logic required for {nameof(BatchClose)}: " +
			                               $"\n Merchant Account Type: {merchantAccountType}" +
			                               $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
			                               $"\n Credit Transaction Info: {transactionInfo.TerminalId}",
				transactionInfo?.TerminalTransactionNumber);

			short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			// controlNumber starts empty and stays empty for any status other than SUCCESS or the
			// tolerated error handled below.
			controlNumber = string.Empty;
			XElement adminTransaction = null;
			string password = string.Empty;
			// Merchant and ECommerce build the same admin header through GetAdminTransaction; the
			// two branches differ only in which password field they read.
			switch (merchantAccountType)
			{
				case MerchantAccountType.Merchant:
					adminTransaction = this.GetAdminTransaction(merchantAccountType, mercuryConnectionProperties);
					password = mercuryConnectionProperties.Password;
					break;
				case MerchantAccountType.ECommerce:
					adminTransaction = this.GetAdminTransaction(merchantAccountType, mercuryConnectionProperties);
					password = mercuryConnectionProperties.ECommercePassword;
					break;
			}
			// Amounts are formatted with F2 and counts are written as plain integers. For example,
			// a NetBatchTotal of 1234.5 is sent as 1234.50 and a count of 7 as 7.
			adminTransaction.Add(new XElement("TranCode", "BatchClose"));
			adminTransaction.Add(new XElement("BatchNo", summary.BatchNumber));
			adminTransaction.Add(new XElement("BatchItemCount", summary.BatchItemCount));
			adminTransaction.Add(new XElement("NetBatchTotal", summary.NetBatchTotal.ToString("F2")));
			adminTransaction.Add(new XElement("CreditPurchaseCount", summary.CreditPurchaseCount));
			adminTransaction.Add(new XElement("CreditPurchaseAmount", summary.CreditPurchaseAmount.ToString("F2")));
			adminTransaction.Add(new XElement("CreditReturnCount", summary.CreditReturnCount));
			adminTransaction.Add(new XElement("CreditReturnAmount", summary.CreditReturnAmount.ToString("F2")));
			adminTransaction.Add(new XElement("DebitPurchaseCount", summary.DebitPurchaseCount));
			adminTransaction.Add(new XElement("DebitPurchaseAmount", summary.DebitPurchaseAmount.ToString("F2")));
			adminTransaction.Add(new XElement("DebitReturnCount", summary.DebitReturnCount));
			adminTransaction.Add(new XElement("DebitReturnAmount", summary.DebitReturnAmount.ToString("F2")));
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(adminTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, "BatchClose", new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			string status = cmdResponse.Element("CmdStatus").Value.ToUpper();
			if (!(status == "SUCCESS"))
			{
				if (status == "ERROR")
				{
					XElement textResponse = cmdResponse.Element("TextResponse");
					// An ERROR whose TextResponse contains INV BAL/SETL is tolerated. No exception
					// is thrown, controlNumber becomes null rather than empty, summary keeps the
					// values that were sent, and the method returns true. The null controlNumber
					// is the only sign of this case to the caller.
					if (!textResponse.Value.Contains("INV BAL/SETL"))
						throw new CreditCardException("Error processing batch close: " + textResponse.Value);
					controlNumber = null;
				}
			}
			else
			{
				XElement batchClose = response.Element("BatchClose");
				summary.BatchNumber = batchClose.Element("BatchNo").Value;
				XElement batchItemCount = batchClose.Element("BatchItemCount");
				// A reply without BatchItemCount is recorded as one item. Every other batch field,
				// and ControlNo, is read without a null check and must be present, or the read
				// throws.
				if (batchItemCount == null)
					summary.BatchItemCount = 1;
				else
					summary.BatchItemCount = int.Parse(batchItemCount.Value);
				summary.NetBatchTotal = decimal.Parse(batchClose.Element("NetBatchTotal").Value);
				summary.CreditPurchaseCount = int.Parse(batchClose.Element("CreditPurchaseCount").Value);
				summary.CreditPurchaseAmount = decimal.Parse(batchClose.Element("CreditPurchaseAmount").Value);
				summary.CreditReturnCount = int.Parse(batchClose.Element("CreditReturnCount").Value);
				summary.CreditReturnAmount = decimal.Parse(batchClose.Element("CreditReturnAmount").Value);
				summary.DebitPurchaseCount = int.Parse(batchClose.Element("DebitPurchaseCount").Value);
				summary.DebitPurchaseAmount = decimal.Parse(batchClose.Element("DebitPurchaseAmount").Value);
				summary.DebitReturnCount = int.Parse(batchClose.Element("DebitReturnCount").Value);
				summary.DebitReturnAmount = decimal.Parse(batchClose.Element("DebitReturnAmount").Value);
				controlNumber = batchClose.Element("ControlNo").Value;
			}

			return true;
		}

		/// <summary>
		/// Asks for the open batch's current totals and returns them in a newly built, zeroed
		/// BatchSummary. Any optional field the reply omits keeps its zero or empty default.
		/// </summary>
		public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
		{
			_mercuryLogger?.LogInformation($"No logic required for {nameof(BatchSummary)}: " +
			                               $"\n Merchant Account Type: {merchantAccountType}" +
			                               $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
			                               $"\n Credit Transaction Info: {transactionInfo.TerminalId}",
				transactionInfo?.TerminalTransactionNumber);

			short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			var mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;
			// Built before the request, so the out parameter is fully assigned even when an
			// unexpected status falls through and the method returns true with these defaults.
			summary = new BatchSummary
			{
				BatchNumber = string.Empty,
				BatchItemCount = 0,
				NetBatchTotal = 0.0m,
				CreditPurchaseCount = 0,
				CreditPurchaseAmount = 0.0m,
				CreditReturnCount = 0,
				CreditReturnAmount = 0.0m,
				DebitPurchaseCount = 0,
				DebitPurchaseAmount = 0.0m,
				DebitReturnCount = 0,
				DebitReturnAmount = 0.0m
			};

			// Unlike BatchClose, the admin header here is built the same way for every account
			// type, with no branch on merchantAccountType.
			var adminTransaction = this.GetAdminTransaction(merchantAccountType, mercuryConnectionProperties);
			adminTransaction.Add(new XElement("TranCode", "BatchSummary"));
			var xtransaction = new XElement("TStream");
			xtransaction.Add(adminTransaction);
			var response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(BatchSummary), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			string status = cmdResponse.Element("CmdStatus").Value.ToUpper();
			if (!(status == "SUCCESS"))
			{
				if (status == "ERROR")
				{
					XElement textResponse = cmdResponse.Element("TextResponse");
					// The ?. lets an ERROR reply without a TextResponse still raise
					// CreditCardException; its message then ends right after the prefix.
					throw new CreditCardException("Error processing batch summary: " + textResponse?.Value);
				}
			}
			else
			{
				XElement batchSummary = response.Element("BatchSummary");
				XElement batchNo = batchSummary.Element("BatchNo");
				// BatchNo, BatchItemCount and NetBatchTotal are optional in the reply. The eight
				// credit and debit count and amount fields read after them are required and parsed
				// without a null check.
				if (batchNo != null)
					summary.BatchNumber = batchNo.Value;
				XElement batchItemCount = batchSummary.Element("BatchItemCount");
				if (batchItemCount != null)
					summary.BatchItemCount = int.Parse(batchItemCount.Value);
				XElement netBatchTotal = batchSummary.Element("NetBatchTotal");
				if (netBatchTotal != null)
					summary.NetBatchTotal = decimal.Parse(netBatchTotal.Value);
				summary.CreditPurchaseCount = int.Parse(batchSummary.Element("CreditPurchaseCount").Value);
				summary.CreditPurchaseAmount = decimal.Parse(batchSummary.Element("CreditPurchaseAmount").Value);
				summary.CreditReturnCount = int.Parse(batchSummary.Element("CreditReturnCount").Value);
				summary.CreditReturnAmount = decimal.Parse(batchSummary.Element("CreditReturnAmount").Value);
				summary.DebitPurchaseCount = int.Parse(batchSummary.Element("DebitPurchaseCount").Value);
				summary.DebitPurchaseAmount = decimal.Parse(batchSummary.Element("DebitPurchaseAmount").Value);
				summary.DebitReturnCount = int.Parse(batchSummary.Element("DebitReturnCount").Value);
				summary.DebitReturnAmount = decimal.Parse(batchSummary.Element("DebitReturnAmount").Value);
			}

			return true;
		}

		/// <summary>
		/// Sends nothing to the processor. It only writes the entry log and reports success.
		/// </summary>
		public bool CancelAuthorization(MerchantAccountType merchantAccountType,
			ConnectionProperties connectionProperties, string invoiceNumber,
			CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(CancelAuthorization), merchantAccountType, connectionProperties, transactionInfo);

			return true;
		}

		/// <summary>
		/// Always throws NotSupportedException, whatever its arguments, including an empty or null
		/// list.
		/// </summary>
		public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			List<CreditCardTransactionInfo> transactions)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Every operation sends through here, so the request and the response are logged under the
		/// same request name and terminal transaction number. The boolean passed to the inherited
		/// overload is the same for all calls. If the inherited call throws, the response entry is
		/// not logged and the exception reaches the operation's caller.
		/// </summary>
		private string ProcessTransaction(MerchantAccountType merchantAccountType, string transaction,
			MercuryConnectionProperties mercuryConnectionProperties, string requestName,
			long? transactionNumber)
		{
			_mercuryLogger?.LogRequest(transaction, requestName, transactionNumber);

			var response = this.ProcessTransaction(merchantAccountType, transaction, mercuryConnectionProperties, true);

			_mercuryLogger?.LogResponse(response, requestName, transactionNumber);

			return response;
		}

		/// <summary>
		/// Issues a Return for the given card and amount, independent of any earlier RecordNumber.
		/// The tip is not sent, and only the absolute value of amount is used, so -12.34 and 12.34
		/// both send Purchase 12.34.
		/// </summary>
		public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			DateTime businessDate,
			string invoiceNumber, decimal amount, decimal tip, ICreditCard card,
			CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
			short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "Return"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			// The literal RecordNumberRequested takes the place of a real record number in the
			// request. The RecordNo that comes back in TranResponse is stored below and later used
			// by VoidRefund.
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			this.AddAccountNode(creditTransaction, card);
			XElement amounts = new XElement("Amount");
			amounts.Add(new XElement("Purchase", Math.Abs(amount).ToString("F2")));
			creditTransaction.Add(amounts);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(Refund), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			string status = cmdResponse.Element("CmdStatus").Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
					{
						XElement textResponse = cmdResponse.Element("TextResponse");
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
					}
				}
				else
					throw new CreditCardException(cmdResponse.Element("TextResponse").Value);
			}
			else
			{
				XElement tranResponse = response.Element("TranResponse");
				XElement acctNo = tranResponse.Element("AcctNo");
				XElement authCode = tranResponse.Element("AuthCode");
				XElement refNo = tranResponse.Element("RefNo");

				// AuthCode is read without a null check, so an approved return must include it;
				// RefNo, AcqRefData and RecordNo fall back to empty strings. IsSettled is set to
				// true as soon as the return is approved.
				transactionInfo.AuthorizationCode = authCode.Value;
				transactionInfo.IsSettled = true;
				transactionInfo.ReferenceNumber = refNo != null ? refNo.Value : "";

				XElement acqRefData = tranResponse.Element("AcqRefData");
				transactionInfo.AcquirerReferenceData = acqRefData != null ? acqRefData.Value : "";
				XElement recordNo = tranResponse.Element("RecordNo");
				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
			}

			return true;
		}

		/// <summary>
		/// Authorizes and captures in a single request with PartialAuth set to Allow, so
		/// approvedAmount can be less than amount. The tip is not part of the request.
		/// </summary>
		public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
		{
			LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			// Reset first so the out value is defined on every return path; an unexpected status
			// returns true with zero.
			approvedAmount = 0.0m;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "Sale"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			this.AddAccountNode(creditTransaction, card);
			XElement amounts = new XElement("Amount");
			amounts.Add(new XElement("Purchase", amount.ToString("F2")));
			creditTransaction.Add(amounts);
			// address must be non-null here. The AVS block is added only when a zip code is
			// present, and CVVData only when CVV text is present.
			if (!string.IsNullOrEmpty(address.ZipCode))
			{
				XElement avs = new XElement("AVS");
				avs.Add(new XElement("Zip", address.ZipCode));
				creditTransaction.Add(avs);
			}
			if (!string.IsNullOrEmpty(cvvData))
				creditTransaction.Add(new XElement("CVVData", new object[2]
				{
					cvvData,
					new XAttribute("Mask", false)
				}));
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(Sale), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			XElement cmdStatus = cmdResponse.Element("CmdStatus");
			// TextResponse is fetched before the status check because the approved path also needs
			// it to detect a partial approval. It must therefore be present on every reply.
			XElement textResponse = cmdResponse.Element("TextResponse");
			string status = cmdStatus.Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
				}
				else
					throw new CreditCardException(textResponse.Value);
			}
			else
			{
				XElement tranResponse = response.Element("TranResponse");
				XElement acctNo = tranResponse.Element("AcctNo");
				XElement authCode = tranResponse.Element("AuthCode");
				XElement refNo = tranResponse.Element("RefNo");
				XElement acqRefData = tranResponse.Element("AcqRefData");
				XElement avsResult = tranResponse.Element("AVSResult");
				XElement cvvResult = tranResponse.Element("CVVResult");
				XElement recordNo = tranResponse.Element("RecordNo");
				XElement processData = tranResponse.Element("ProcessData");
				transactionInfo.AuthorizationCode = authCode.Value;
				transactionInfo.ReferenceNumber = refNo != null ? refNo.Value : "";
				transactionInfo.AcquirerReferenceData = acqRefData != null ? acqRefData.Value : "";
				transactionInfo.ProcessData = processData != null ? processData.Value : "";
				transactionInfo.IsSettled = true;

				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
				// A partial approval is recognized by a TextResponse equal to PARTIAL AP in any
				// letter case, and the amount actually approved is then read from
				// TranResponse/Amount/Authorize. For example, amount 50.00 with Authorize 30.00
				// gives approvedAmount 30.00; any other approved text gives 50.00.
				if (textResponse.Value.ToUpper() == "PARTIAL AP")
				{
					XElement authorize = tranResponse.Element("Amount").Element("Authorize");
					approvedAmount = decimal.Parse(authorize.Value);
				}
				else
					approvedAmount = amount;
				// Every approval sets both results to Validated, whatever the reply holds.
				transactionInfo.AvsResult = AvsResult.Validated;
				transactionInfo.CvvResult = CvvResult.Validated;
			}

			return true;
		}

		/// <summary>
		/// Records a sale in one of two ways. With an empty voiceAuthCode it sends a Sale that
		/// needs a new authorization; otherwise it sends a VoiceAuth carrying that code. There is
		/// no approvedAmount output, and only identifiers are copied back on approval.
		/// </summary>
		public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(ForceCapture), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			// Elements serialize in the order they are added, so with a voice code the TranInfo
			// element lands between TranCode and InvoiceNo.
			if (string.IsNullOrEmpty(voiceAuthCode))
				creditTransaction.Add(new XElement("TranCode", "Sale"));
			else
			{
				creditTransaction.Add(new XElement("TranCode", "VoiceAuth"));
				XElement tranInfo = new XElement("TranInfo");
				tranInfo.Add(new XElement("AuthCode", voiceAuthCode));
				creditTransaction.Add(tranInfo);
			}
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			this.AddAccountNode(creditTransaction, card);
			XElement amounts = new XElement("Amount");
			amounts.Add(new XElement("Purchase", amount.ToString("F2")));
			creditTransaction.Add(amounts);
			// AVS and CVV are sent only on the Sale path, and address is only dereferenced on that
			// path. A voice-authorized capture sends neither, even when they are supplied. Here
			// CVVData has no Mask attribute.
			if (string.IsNullOrEmpty(voiceAuthCode))
			{
				if (!string.IsNullOrEmpty(address.ZipCode))
				{
					XElement avs = new XElement("AVS");
					avs.Add(new XElement("Zip", address.ZipCode));
					creditTransaction.Add(avs);
				}
				if (!string.IsNullOrEmpty(cvvData))
					creditTransaction.Add(new XElement("CVVData", cvvData));
			}
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(ForceCapture), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			XElement cmdStatus = cmdResponse.Element("CmdStatus");
			XElement textResponse = cmdResponse.Element("TextResponse");
			string status = cmdStatus.Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
				}
				else
					throw new CreditCardException(textResponse.Value);
			}
			else
			{
				XElement tranResponse = response.Element("TranResponse");
				XElement acctNo = tranResponse.Element("AcctNo");
				XElement authCode = tranResponse.Element("AuthCode");
				XElement refNo = tranResponse.Element("RefNo");
				XElement acqRefData = tranResponse.Element("AcqRefData");
				XElement avsResult = tranResponse.Element("AVSResult");
				XElement cvvResult = tranResponse.Element("CVVResult");
				XElement recordNo = tranResponse.Element("RecordNo");
				XElement processData = tranResponse.Element("ProcessData");
				// Copies back the same fields as Sale, but leaves the AVS and CVV result flags
				// unchanged.
				transactionInfo.AuthorizationCode = authCode.Value;
				transactionInfo.ReferenceNumber = refNo != null ? refNo.Value : "";
				transactionInfo.AcquirerReferenceData = acqRefData != null ? acqRefData.Value : "";
				transactionInfo.ProcessData = processData != null ? processData.Value : "";
				transactionInfo.IsSettled = true;
				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
			}

			return true;
		}

		/// <summary>
		/// Builds the common header that every card request starts with. Callers append their
		/// TranCode and other children after it, so MerchantID, TranType and Memo always come
		/// first. When the inherited development-environment flag is set, an OperatorID of test is
		/// added as well.
		/// </summary>
		private XElement GetCreditTransaction(
			MerchantAccountType merchantAccountType,
			MercuryConnectionProperties mercuryConnectionProperties)
		{
			var transaction = new XElement("Transaction");
			transaction.Add(new XElement("MerchantID", this.GetMerchantId(merchantAccountType, mercuryConnectionProperties)));
			transaction.Add(new XElement("TranType", "Credit"));
			transaction.Add(new XElement("Memo", this.GetInterfaceVersion()));
			if (_mercuryDevEnvironmentUsed)
				transaction.Add(new XElement("OperatorID", "test"));
			return transaction;
		}

		/// <summary>
		/// Reports VaultCreation as the only supported option; every other CreditProcessorOptions
		/// value yields false.
		/// </summary>
		public bool HasOption(CreditProcessorOptions option) =>
			option == CreditProcessorOptions.VaultCreation;

		/// <summary>
		/// Authorizes without capturing. The RecordNumber, AuthorizationCode and
		/// AcquirerReferenceData it stores are what PreAuthCapture later sends, so PreAuth must run
		/// first on the same transactionInfo.
		/// </summary>
		public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			DateTime businessDate, string invoiceNumber, decimal purchaseAmount,
			decimal authAmount, ICreditCard card, string cvvData, CardAddress address,
			CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
		{
			LogMethodInfo(nameof(PreAuth), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			approvedAmount = 0.0m;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "PreAuth"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			// RefNo is sent as the invoice number itself, here and again in PreAuthCapture.
			creditTransaction.Add(new XElement("RefNo", invoiceNumber));
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			this.AddAccountNode(creditTransaction, card);
			XElement amounts = new XElement("Amount");
			// Purchase and Authorize are sent as separate values. For example, purchase 40 and
			// authorize 48 give Purchase 40.00 and Authorize 48.00.
			amounts.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
			amounts.Add(new XElement("Authorize", authAmount.ToString("F2")));
			creditTransaction.Add(amounts);
			if (!string.IsNullOrEmpty(address.ZipCode))
			{
				XElement avs = new XElement("AVS");
				avs.Add(new XElement("Zip", address.ZipCode));
				creditTransaction.Add(avs);
			}
			if (!string.IsNullOrEmpty(cvvData))
				creditTransaction.Add(new XElement("CVVData", cvvData));
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(PreAuth), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			XElement cmdStatus = cmdResponse.Element("CmdStatus");
			XElement textResponse = cmdResponse.Element("TextResponse");
			string status = cmdStatus.Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
				}
				else
					throw new CreditCardException(textResponse.Value);
			}
			else
			{
				XElement tranResponse = response.Element("TranResponse");
				XElement acctNo = tranResponse.Element("AcctNo");
				XElement authCode = tranResponse.Element("AuthCode");
				XElement acqRefData = tranResponse.Element("AcqRefData");
				XElement avsResult = tranResponse.Element("AVSResult");
				XElement cvvResult = tranResponse.Element("CVVResult");
				XElement recordNo = tranResponse.Element("RecordNo");
				XElement processData = tranResponse.Element("ProcessData");
				// Unlike Sale, this leaves ReferenceNumber and IsSettled untouched.
				transactionInfo.AuthorizationCode = authCode.Value;
				transactionInfo.AcquirerReferenceData = acqRefData != null ? acqRefData.Value : "";
				transactionInfo.ProcessData = processData != null ? processData.Value : "";
				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
				// On a full approval, approvedAmount is purchaseAmount, not authAmount. For
				// example, purchase 40.00 with authorize 48.00 approved in full returns 40.00,
				// while a PARTIAL AP reply returns the Authorize value from the reply instead.
				if (textResponse.Value.ToUpper() == "PARTIAL AP")
				{
					XElement authorize = tranResponse.Element("Amount").Element("Authorize");
					approvedAmount = decimal.Parse(authorize.Value);
				}
				else
					approvedAmount = purchaseAmount;
				transactionInfo.AvsResult = AvsResult.Validated;
				transactionInfo.CvvResult = CvvResult.Validated;
			}

			return true;
		}

		/// <summary>
		/// Captures a prior PreAuth by its stored RecordNumber and echoes that PreAuth's
		/// AuthorizationCode and AcquirerReferenceData. On approval these identifiers are replaced
		/// by the capture's own and IsSettled becomes true.
		/// </summary>
		public bool PreAuthCapture(MerchantAccountType merchantAccountType,
			ConnectionProperties connectionProperties, DateTime businessDate,
			string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip,
			CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(PreAuthCapture), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "PreAuthCaptureByRecordNo"));
			creditTransaction.Add(new XElement("RecordNo", transactionInfo.RecordNumber));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RefNo", invoiceNumber));
			XElement amounts = new XElement("Amount");
			amounts.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
			amounts.Add(new XElement("Authorize", authAmount.ToString("F2")));
			// Gratuity is included only for a positive tip. A tip of zero or below leaves the
			// element out, so only Purchase and Authorize are sent.
			if (tip > 0.0m)
				amounts.Add(new XElement("Gratuity", tip.ToString("F2")));
			creditTransaction.Add(amounts);
			XElement tranInfo = new XElement("TranInfo");
			tranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
			tranInfo.Add(new XElement("AcqRefData", transactionInfo.AcquirerReferenceData));
			creditTransaction.Add(tranInfo);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(PreAuthCapture), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			XElement cmdStatus = cmdResponse.Element("CmdStatus");
			XElement textResponse = cmdResponse.Element("TextResponse");
			string status = cmdStatus.Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
				}
				else
					throw new CreditCardException(textResponse.Value);
			}
			else
			{
				XElement tranResponse = response.Element("TranResponse");
				XElement acctNo = tranResponse.Element("AcctNo");
				XElement authCode = tranResponse.Element("AuthCode");
				XElement refNo = tranResponse.Element("RefNo");
				XElement acqRefData = tranResponse.Element("AcqRefData");
				XElement recordNo = tranResponse.Element("RecordNo");
				XElement processData = tranResponse.Element("ProcessData");
				transactionInfo.AuthorizationCode = authCode.Value;
				transactionInfo.ReferenceNumber = refNo != null ? refNo.Value : "";
				transactionInfo.AcquirerReferenceData = acqRefData != null ? acqRefData.Value : "";
				transactionInfo.ProcessData = processData != null ? processData.Value : "";
				transactionInfo.IsSettled = true;
				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
			}

			return true;
		}

		/// <summary>
		/// Voids an earlier Return identified by its stored RecordNumber and AuthorizationCode.
		/// RefNo is sent only when the stored ReferenceNumber is non-empty, because Refund stores
		/// an empty string when its reply has no RefNo.
		/// </summary>
		public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			decimal amount, CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(VoidRefund), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "VoidReturnByRecordNo"));
			creditTransaction.Add(new XElement("RecordNo", transactionInfo.RecordNumber));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			if (!string.IsNullOrEmpty(transactionInfo.ReferenceNumber))
				creditTransaction.Add(new XElement("RefNo", transactionInfo.ReferenceNumber));
			XElement amounts = new XElement("Amount");
			amounts.Add(new XElement("Purchase", amount.ToString("F2")));
			creditTransaction.Add(amounts);
			XElement tranInfo = new XElement("TranInfo");
			tranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
			creditTransaction.Add(tranInfo);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(VoidRefund), new long?((long)terminalTransactionNumber)));
			XElement cmdResponse = response.Element("CmdResponse");
			string status = cmdResponse.Element("CmdStatus").Value.ToUpper();
			if (!(status == "APPROVED"))
			{
				if (!(status == "DECLINED"))
				{
					if (status == "ERROR")
					{
						XElement textResponse = cmdResponse.Element("TextResponse");
						throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
					}
				}
				else
					throw new CreditCardException(cmdResponse.Element("TextResponse").Value);
			}
			else
			{
				// Only RecordNumber is refreshed; it is set to an empty string when the reply has
				// no RecordNo.
				XElement recordNo = response.Element("TranResponse").Element("RecordNo");
				transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
			}

			return true;
		}

		/// <summary>
		/// Voids a sale by record number, first trying with reversal data when the sale left
		/// ProcessData behind. At most two requests are sent, because the loop repeats only once,
		/// after a reversal attempt that did not get an exact Approved/REVERSED reply.
		/// </summary>
		public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			decimal amount, CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			// ProcessData is filled by approvals in Sale, ForceCapture, PreAuth and
			// PreAuthCapture. A non-empty value makes the first attempt add AcqRefData and
			// ProcessData to TranInfo.
			bool subsequentRequest = !string.IsNullOrEmpty(transactionInfo.ProcessData);
			bool resend = true;

			do
			{
				XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
				creditTransaction.Add(new XElement("TranCode", "VoidSaleByRecordNo"));
				creditTransaction.Add(new XElement("RecordNo", transactionInfo.RecordNumber));
				creditTransaction.Add(new XElement("Frequency", "OneTime"));
				creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
				if (!string.IsNullOrEmpty(transactionInfo.ReferenceNumber))
					creditTransaction.Add(new XElement("RefNo", transactionInfo.ReferenceNumber));
				XElement amounts = new XElement("Amount");
				amounts.Add(new XElement("Purchase", amount.ToString("F2")));
				creditTransaction.Add(amounts);
				XElement tranInfo = new XElement("TranInfo");
				tranInfo.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
				if (subsequentRequest)
				{
					tranInfo.Add(new XElement("AcqRefData", transactionInfo.AcquirerReferenceData));
					tranInfo.Add(new XElement("ProcessData", transactionInfo.ProcessData));
				}

				creditTransaction.Add(tranInfo);
				XElement xtransaction = new XElement("TStream");
				xtransaction.Add(creditTransaction);
				XElement response = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(),
					mercuryConnectionProperties, nameof(VoidSale), new long?((long)terminalTransactionNumber)));
				XElement cmdResponse = response.Element("CmdResponse");
				XElement cmdStatus = cmdResponse.Element("CmdStatus");
				if (subsequentRequest)
				{
					// This check is case-sensitive, unlike the upper-cased status test below:
					// CmdStatus must be exactly Approved and TextResponse exactly REVERSED.
					// Anything else clears subsequentRequest, and continue jumps to the while
					// test, where resend is still true. The void is then sent again without the
					// reversal data, and the first reply is discarded.
					if (cmdStatus.Value != "Approved" || cmdResponse.Element("TextResponse").Value != "REVERSED")
					{
						subsequentRequest = false;
						continue;
					}
				}

				// From here the loop ends after this pass whatever the outcome. A successful
				// reversal also reaches this line and is handled as a normal approval.
				resend = false;
				string status = cmdStatus.Value.ToUpper();
				if (!(status == "APPROVED"))
				{
					if (!(status == "DECLINED"))
					{
						if (status == "ERROR")
						{
							XElement textResponse = cmdResponse.Element("TextResponse");
							throw new CreditCardException("Error processing credit transaction: " + textResponse.Value);
						}
					}
					else
						throw new CreditCardException(cmdResponse.Element("TextResponse").Value);
				}
				else
				{
					// Only RecordNumber is updated from the accepted reply, and it is set to an
					// empty string when RecordNo is absent.
					XElement recordNo = response.Element("TranResponse").Element("RecordNo");
					transactionInfo.RecordNumber = recordNo != null ? recordNo.Value : "";
				}
			} while (resend);

			return true;
		}

		/// <summary>
		/// Writes a debug entry when an operation starts. It is tagged with the terminal
		/// transaction number so it lines up with the request and response entries that
		/// ProcessTransaction writes for the same call.
		/// </summary>
		private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo)
		{
			_mercuryLogger?.LogDebug($"Beginning logic for {methodName}: " +
			                         $"\n Merchant Account Type: {merchantAccountType}" +
			                         $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
			                         $"\n Credit Transaction Info: {transactionInfo.TerminalId}",
				transactionInfo?.TerminalTransactionNumber);
		}
	}
}
