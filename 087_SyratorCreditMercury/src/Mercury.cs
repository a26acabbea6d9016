using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Syrator.Payment.Mercury;
using Syrator.Payment.Mercury.Logger;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Syrator.Credit.Mercury
{
	public class Mercury : MercuryBase, IProcessCreditCards
	{
		private IMercuryLogger _mercuryLogger;

		public bool AreVoiceApprovalsSupported => true;

		public bool CanAdjustBaseAmount => true;

		public bool IsPreAuthSupported => false;
		public bool IsSaleSupported => true;
		public bool IsVoidRefundSupported => true;
		public bool IsTrack2Required => false;

		public Mercury(ILoggerFactory loggerFactory)
		{
			Logger = loggerFactory?.CreateLogger<Mercury>() ?? new NullLogger<Mercury>();

			_mercuryLogger = new MercuryLogger(Logger, true);
		}

		private void AddAccountNode(XElement transaction, ICreditCard card)
		{
			AddAccountNode(transaction, (ICardBase)card);
			if (!string.IsNullOrEmpty(card.Name))
				transaction.Add(new XElement("Name", card.Name));
		}

		public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			DateTime businessDate, string invoiceNumber, decimal amount, decimal tip,
			CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(Adjust), merchantAccountType, connectionProperties, transactionInfo);
			short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			var mercuryConnectionProperties = (MercuryConnectionProperties)connectionProperties;
			var creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "AdjustByRecordNo"));
			creditTransaction.Add(new XElement("RecordNo", transactionInfo.RecordNumber));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RefNo", transactionInfo.ReferenceNumber));
			XElement element = new XElement("Amount");
			element.Add(new XElement("Purchase", amount.ToString("F2")));
			element.Add(new XElement("Gratuity", tip.ToString("F2")));
			creditTransaction.Add(element);
			XElement content = new XElement("TranInfo");
			content.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
			creditTransaction.Add(content);
			XElement xelement = new XElement("TStream");
			xelement.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xelement.ToString(),
				mercuryConnectionProperties, nameof(Adjust), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			string str = xelement2.Element("CmdStatus").Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
					{
						XElement xelement3 = xelement2.Element("TextResponse");
						throw new CreditCardException("Error processing credit transaction: " + xelement3.Value);
					}
				}
				else
					throw new CreditCardException(xelement2.Element("TextResponse").Value);
			}
			else
			{
				XElement xelement3 = xelement1.Element("TranResponse");
				XElement element1 = xelement3.Element("AcctNo");
				XElement element2 = xelement3.Element("AuthCode");
				XElement element3 = xelement3.Element("RefNo");
				XElement element4 = xelement3.Element("AcqRefData");
				XElement element5 = xelement3.Element("RecordNo");
				transactionInfo.RecordNumber = element5 != null ? element5.Value : "";
			}

			return true;
		}

		public bool BatchClose(MerchantAccountType merchantAccountType,
			ConnectionProperties connectionProperties, BatchSummary summary,
			CreditCardTransactionInfo transactionInfo, out string controlNumber)
		{
			_mercuryLogger?.LogInformation($"No logic required for {nameof(BatchClose)}: " +
			                               $"\n Merchant Account Type: {merchantAccountType}" +
			                               $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
			                               $"\n Credit Transaction Info: {transactionInfo.TerminalId}",
				transactionInfo?.TerminalTransactionNumber);

			short terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			controlNumber = string.Empty;
			XElement xelement1 = (XElement) null;
			string strB = string.Empty;
			switch (merchantAccountType)
			{
				case MerchantAccountType.Merchant:
					xelement1 = this.GetAdminTransaction(merchantAccountType, mercuryConnectionProperties);
					strB = mercuryConnectionProperties.Password;
					break;
				case MerchantAccountType.ECommerce:
					xelement1 = this.GetAdminTransaction(merchantAccountType, mercuryConnectionProperties);
					strB = mercuryConnectionProperties.ECommercePassword;
					break;
			}
			xelement1.Add(new XElement("TranCode", "BatchClose"));
			xelement1.Add(new XElement("BatchNo", summary.BatchNumber));
			xelement1.Add(new XElement("BatchItemCount", summary.BatchItemCount));
			xelement1.Add(new XElement("NetBatchTotal", summary.NetBatchTotal.ToString("F2")));
			xelement1.Add(new XElement("CreditPurchaseCount", summary.CreditPurchaseCount));
			xelement1.Add(new XElement("CreditPurchaseAmount", summary.CreditPurchaseAmount.ToString("F2")));
			xelement1.Add(new XElement("CreditReturnCount", summary.CreditReturnCount));
			xelement1.Add(new XElement("CreditReturnAmount", summary.CreditReturnAmount.ToString("F2")));
			xelement1.Add(new XElement("DebitPurchaseCount", summary.DebitPurchaseCount));
			xelement1.Add(new XElement("DebitPurchaseAmount", summary.DebitPurchaseAmount.ToString("F2")));
			xelement1.Add(new XElement("DebitReturnCount", summary.DebitReturnCount));
			xelement1.Add(new XElement("DebitReturnAmount", summary.DebitReturnAmount.ToString("F2")));
			XElement xelement2 = new XElement("TStream");
			xelement2.Add(xelement1);
			XElement xelement3 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xelement2.ToString(), mercuryConnectionProperties, "BatchClose", new long?((long)terminalTransactionNumber)));
			XElement xelement4 = xelement3.Element("CmdResponse");
			string upper = xelement4.Element("CmdStatus").Value.ToUpper();
			if (!(upper == "SUCCESS"))
			{
				if (upper == "ERROR")
				{
					XElement xelement5 = xelement4.Element("TextResponse");
					if (!xelement5.Value.Contains("INV BAL/SETL"))
						throw new CreditCardException("Error processing batch close: " + xelement5.Value);
					controlNumber = null;
				}
			}
			else
			{
				XElement xelement5 = xelement3.Element("BatchClose");
				summary.BatchNumber = xelement5.Element("BatchNo").Value;
				XElement xelement6 = xelement5.Element("BatchItemCount");
				if (xelement6 == null)
					summary.BatchItemCount = 1;
				else
					summary.BatchItemCount = int.Parse(xelement6.Value);
				summary.NetBatchTotal = decimal.Parse(xelement5.Element("NetBatchTotal").Value);
				summary.CreditPurchaseCount = int.Parse(xelement5.Element("CreditPurchaseCount").Value);
				summary.CreditPurchaseAmount = decimal.Parse(xelement5.Element("CreditPurchaseAmount").Value);
				summary.CreditReturnCount = int.Parse(xelement5.Element("CreditReturnCount").Value);
				summary.CreditReturnAmount = decimal.Parse(xelement5.Element("CreditReturnAmount").Value);
				summary.DebitPurchaseCount = int.Parse(xelement5.Element("DebitPurchaseCount").Value);
				summary.DebitPurchaseAmount = decimal.Parse(xelement5.Element("DebitPurchaseAmount").Value);
				summary.DebitReturnCount = int.Parse(xelement5.Element("DebitReturnCount").Value);
				summary.DebitReturnAmount = decimal.Parse(xelement5.Element("DebitReturnAmount").Value);
				controlNumber = xelement5.Element("ControlNo").Value;
			}

			return true;
		}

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

			var adminTransaction = this.GetAdminTransaction(merchantAccountType, mercuryConnectionProperties);
			adminTransaction.Add(new XElement("TranCode", "BatchSummary"));
			var xelement = new XElement("TStream");
			xelement.Add(adminTransaction);
			var xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xelement.ToString(), mercuryConnectionProperties, nameof(BatchSummary), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			string upper = xelement2.Element("CmdStatus").Value.ToUpper();
			if (!(upper == "SUCCESS"))
			{
				if (upper == "ERROR")
				{
					XElement xelement3 = xelement2.Element("TextResponse");
					throw new CreditCardException("Error processing batch summary: " + xelement3?.Value);
				}
			}
			else
			{
				XElement xelement3 = xelement1.Element("BatchSummary");
				XElement xelement4 = xelement3.Element("BatchNo");
				if (xelement4 != null)
					summary.BatchNumber = xelement4.Value;
				XElement xelement5 = xelement3.Element("BatchItemCount");
				if (xelement5 != null)
					summary.BatchItemCount = int.Parse(xelement5.Value);
				XElement xelement6 = xelement3.Element("NetBatchTotal");
				if (xelement6 != null)
					summary.NetBatchTotal = decimal.Parse(xelement6.Value);
				summary.CreditPurchaseCount = int.Parse(xelement3.Element("CreditPurchaseCount").Value);
				summary.CreditPurchaseAmount = decimal.Parse(xelement3.Element("CreditPurchaseAmount").Value);
				summary.CreditReturnCount = int.Parse(xelement3.Element("CreditReturnCount").Value);
				summary.CreditReturnAmount = decimal.Parse(xelement3.Element("CreditReturnAmount").Value);
				summary.DebitPurchaseCount = int.Parse(xelement3.Element("DebitPurchaseCount").Value);
				summary.DebitPurchaseAmount = decimal.Parse(xelement3.Element("DebitPurchaseAmount").Value);
				summary.DebitReturnCount = int.Parse(xelement3.Element("DebitReturnCount").Value);
				summary.DebitReturnAmount = decimal.Parse(xelement3.Element("DebitReturnAmount").Value);
			}

			return true;
		}

		public bool CancelAuthorization(MerchantAccountType merchantAccountType,
			ConnectionProperties connectionProperties, string invoiceNumber,
			CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(CancelAuthorization), merchantAccountType, connectionProperties, transactionInfo);

			return true;
		}

		public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			List<CreditCardTransactionInfo> transactions)
		{
			throw new NotSupportedException();
		}

		private string ProcessTransaction(MerchantAccountType merchantAccountType, string transaction,
			MercuryConnectionProperties mercuryConnectionProperties, string requestName,
			long? transactionNumber)
		{
			_mercuryLogger?.LogRequest(transaction, requestName, transactionNumber);

			var response = this.ProcessTransaction(merchantAccountType, transaction, mercuryConnectionProperties, true);

			_mercuryLogger?.LogResponse(response, requestName, transactionNumber);

			return response;
		}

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
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			this.AddAccountNode(creditTransaction, (ICreditCard)card);
			XElement content = new XElement("Amount");
			content.Add(new XElement("Purchase", Math.Abs(amount).ToString("F2")));
			creditTransaction.Add(content);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(Refund), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			string str = xelement2.Element("CmdStatus").Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
					{
						XElement xelement3 = xelement2.Element("TextResponse");
						throw new CreditCardException("Error processing credit transaction: " + xelement3.Value);
					}
				}
				else
					throw new CreditCardException(xelement2.Element("TextResponse").Value);
			}
			else
			{
				XElement xelement3 = xelement1.Element("TranResponse");
				XElement element1 = xelement3.Element("AcctNo");
				XElement element2 = xelement3.Element("AuthCode");
				XElement element3 = xelement3.Element("RefNo");

				transactionInfo.AuthorizationCode = element2.Value;
				transactionInfo.IsSettled = true;
				transactionInfo.ReferenceNumber = element3 != null ? element3.Value : "";

				XElement element4 = xelement3.Element("AcqRefData");
				transactionInfo.AcquirerReferenceData = element4 != null ? element4.Value : "";
				XElement element5 = xelement3.Element("RecordNo");
				transactionInfo.RecordNumber = element5 != null ? element5.Value : "";
			}

			return true;
		}

		public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
		{
			LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			approvedAmount = 0.0m;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			creditTransaction.Add(new XElement("TranCode", "Sale"));
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			this.AddAccountNode(creditTransaction, (ICreditCard)card);
			XElement content1 = new XElement("Amount");
			content1.Add(new XElement("Purchase", amount.ToString("F2")));
			creditTransaction.Add(content1);
			if (!string.IsNullOrEmpty(address.ZipCode))
			{
				XElement content2 = new XElement("AVS");
				content2.Add(new XElement("Zip", address.ZipCode));
				creditTransaction.Add(content2);
			}
			if (!string.IsNullOrEmpty(cvvData))
				creditTransaction.Add(new XElement("CVVData", new object[2]
				{
					cvvData,
					new XAttribute("Mask", false)
				}));
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(Sale), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			XElement xelement3 = xelement2.Element("CmdStatus");
			XElement xelement4 = xelement2.Element("TextResponse");
			string str = xelement3.Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + xelement4.Value);
				}
				else
					throw new CreditCardException(xelement4.Value);
			}
			else
			{
				XElement xelement5 = xelement1.Element("TranResponse");
				XElement element1 = xelement5.Element("AcctNo");
				XElement element2 = xelement5.Element("AuthCode");
				XElement element3 = xelement5.Element("RefNo");
				XElement element4 = xelement5.Element("AcqRefData");
				XElement element5 = xelement5.Element("AVSResult");
				XElement element6 = xelement5.Element("CVVResult");
				XElement element7 = xelement5.Element("RecordNo");
				XElement element8 = xelement5.Element("ProcessData");
				transactionInfo.AuthorizationCode = element2.Value;
				transactionInfo.ReferenceNumber = element3 != null ? element3.Value : "";
				transactionInfo.AcquirerReferenceData = element4 != null ? element4.Value : "";
				transactionInfo.ProcessData = element8 != null ? element8.Value : "";
				transactionInfo.IsSettled = true;

				transactionInfo.RecordNumber = element7 != null ? element7.Value : "";
				if (xelement4.Value.ToUpper() == "PARTIAL AP")
				{
					XElement xelement6 = xelement5.Element("Amount").Element("Authorize");
					approvedAmount = decimal.Parse(xelement6.Value);
				}
				else
					approvedAmount = amount;
				transactionInfo.AvsResult = AvsResult.Validated;
				transactionInfo.CvvResult = CvvResult.Validated;
			}

			return true;
		}

		public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(ForceCapture), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
			if (string.IsNullOrEmpty(voiceAuthCode))
				creditTransaction.Add(new XElement("TranCode", "Sale"));
			else
			{
				creditTransaction.Add(new XElement("TranCode", "VoiceAuth"));
				XElement content = new XElement("TranInfo");
				content.Add(new XElement("AuthCode", voiceAuthCode));
				creditTransaction.Add(content);
			}
			creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			this.AddAccountNode(creditTransaction, (ICreditCard)card);
			XElement content1 = new XElement("Amount");
			content1.Add(new XElement("Purchase", amount.ToString("F2")));
			creditTransaction.Add(content1);
			if (string.IsNullOrEmpty(voiceAuthCode))
			{
				if (!string.IsNullOrEmpty(address.ZipCode))
				{
					XElement content2 = new XElement("AVS");
					content2.Add(new XElement("Zip", address.ZipCode));
					creditTransaction.Add(content2);
				}
				if (!string.IsNullOrEmpty(cvvData))
					creditTransaction.Add(new XElement("CVVData", cvvData));
			}
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(ForceCapture), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			XElement xelement3 = xelement2.Element("CmdStatus");
			XElement xelement4 = xelement2.Element("TextResponse");
			string str = xelement3.Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + xelement4.Value);
				}
				else
					throw new CreditCardException(xelement4.Value);
			}
			else
			{
				XElement xelement5 = xelement1.Element("TranResponse");
				XElement element1 = xelement5.Element("AcctNo");
				XElement element2 = xelement5.Element("AuthCode");
				XElement element3 = xelement5.Element("RefNo");
				XElement element4 = xelement5.Element("AcqRefData");
				XElement element5 = xelement5.Element("AVSResult");
				XElement element6 = xelement5.Element("CVVResult");
				XElement element7 = xelement5.Element("RecordNo");
				XElement element8 = xelement5.Element("ProcessData");
				transactionInfo.AuthorizationCode = element2.Value;
				transactionInfo.ReferenceNumber = element3 != null ? element3.Value : "";
				transactionInfo.AcquirerReferenceData = element4 != null ? element4.Value : "";
				transactionInfo.ProcessData = element8 != null ? element8.Value : "";
				transactionInfo.IsSettled = true;
				transactionInfo.RecordNumber = element7 != null ? element7.Value : "";
			}

			return true;
		}

		private XElement GetCreditTransaction(
			MerchantAccountType merchantAccountType,
			MercuryConnectionProperties mercuryConnectionProperties)
		{
			var xelement = new XElement("Transaction");
			xelement.Add(new XElement("MerchantID", this.GetMerchantId(merchantAccountType, mercuryConnectionProperties)));
			xelement.Add(new XElement("TranType", "Credit"));
			xelement.Add(new XElement("Memo", this.GetInterfaceVersion()));
			if (_mercuryDevEnvironmentUsed)
				xelement.Add(new XElement("OperatorID", "test"));
			return xelement;
		}

		public bool HasOption(CreditProcessorOptions option) =>
			option == CreditProcessorOptions.VaultCreation;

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
			creditTransaction.Add(new XElement("RefNo", invoiceNumber));
			creditTransaction.Add(new XElement("RecordNo", "RecordNumberRequested"));
			creditTransaction.Add(new XElement("Frequency", "OneTime"));
			creditTransaction.Add(new XElement("PartialAuth", "Allow"));
			this.AddAccountNode(creditTransaction, (ICreditCard)card);
			XElement content = new XElement("Amount");
			content.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
			content.Add(new XElement("Authorize", authAmount.ToString("F2")));
			creditTransaction.Add(content);
			if (!string.IsNullOrEmpty(address.ZipCode))
			{
				XElement content2 = new XElement("AVS");
				content2.Add(new XElement("Zip", address.ZipCode));
				creditTransaction.Add(content2);
			}
			if (!string.IsNullOrEmpty(cvvData))
				creditTransaction.Add(new XElement("CVVData", cvvData));
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(PreAuth), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			XElement xelement3 = xelement2.Element("CmdStatus");
			XElement xelement4 = xelement2.Element("TextResponse");
			string str = xelement3.Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + xelement4.Value);
				}
				else
					throw new CreditCardException(xelement4.Value);
			}
			else
			{
				XElement xelement5 = xelement1.Element("TranResponse");
				XElement element1 = xelement5.Element("AcctNo");
				XElement element2 = xelement5.Element("AuthCode");
				XElement element3 = xelement5.Element("AcqRefData");
				XElement element4 = xelement5.Element("AVSResult");
				XElement element5 = xelement5.Element("CVVResult");
				XElement element6 = xelement5.Element("RecordNo");
				XElement element7 = xelement5.Element("ProcessData");
				transactionInfo.AuthorizationCode = element2.Value;
				transactionInfo.AcquirerReferenceData = element3 != null ? element3.Value : "";
				transactionInfo.ProcessData = element7 != null ? element7.Value : "";
				transactionInfo.RecordNumber = element6 != null ? element6.Value : "";
				if (xelement4.Value.ToUpper() == "PARTIAL AP")
				{
					XElement xelement6 = xelement5.Element("Amount").Element("Authorize");
					approvedAmount = decimal.Parse(xelement6.Value);
				}
				else
					approvedAmount = purchaseAmount;
				transactionInfo.AvsResult = AvsResult.Validated;
				transactionInfo.CvvResult = CvvResult.Validated;
			}

			return true;
		}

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
			XElement content = new XElement("Amount");
			content.Add(new XElement("Purchase", purchaseAmount.ToString("F2")));
			content.Add(new XElement("Authorize", authAmount.ToString("F2")));
			if (tip > 0.0m)
				content.Add(new XElement("Gratuity", tip.ToString("F2")));
			creditTransaction.Add(content);
			XElement content2 = new XElement("TranInfo");
			content2.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
			content2.Add(new XElement("AcqRefData", transactionInfo.AcquirerReferenceData));
			creditTransaction.Add(content2);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(PreAuthCapture), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			XElement xelement3 = xelement2.Element("CmdStatus");
			XElement xelement4 = xelement2.Element("TextResponse");
			string str = xelement3.Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
						throw new CreditCardException("Error processing credit transaction: " + xelement4.Value);
				}
				else
					throw new CreditCardException(xelement4.Value);
			}
			else
			{
				XElement xelement5 = xelement1.Element("TranResponse");
				XElement element1 = xelement5.Element("AcctNo");
				XElement element2 = xelement5.Element("AuthCode");
				XElement element3 = xelement5.Element("RefNo");
				XElement element4 = xelement5.Element("AcqRefData");
				XElement element5 = xelement5.Element("RecordNo");
				XElement element6 = xelement5.Element("ProcessData");
				transactionInfo.AuthorizationCode = element2.Value;
				transactionInfo.ReferenceNumber = element3 != null ? element3.Value : "";
				transactionInfo.AcquirerReferenceData = element4 != null ? element4.Value : "";
				transactionInfo.ProcessData = element6 != null ? element6.Value : "";
				transactionInfo.IsSettled = true;
				transactionInfo.RecordNumber = element5 != null ? element5.Value : "";
			}

			return true;
		}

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
			XElement content = new XElement("Amount");
			content.Add(new XElement("Purchase", amount.ToString("F2")));
			creditTransaction.Add(content);
			XElement content2 = new XElement("TranInfo");
			content2.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
			creditTransaction.Add(content2);
			XElement xtransaction = new XElement("TStream");
			xtransaction.Add(creditTransaction);
			XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(), mercuryConnectionProperties, nameof(VoidRefund), new long?((long)terminalTransactionNumber)));
			XElement xelement2 = xelement1.Element("CmdResponse");
			string str = xelement2.Element("CmdStatus").Value.ToUpper();
			if (!(str == "APPROVED"))
			{
				if (!(str == "DECLINED"))
				{
					if (str == "ERROR")
					{
						XElement xelement3 = xelement2.Element("TextResponse");
						throw new CreditCardException("Error processing credit transaction: " + xelement3.Value);
					}
				}
				else
					throw new CreditCardException(xelement2.Element("TextResponse").Value);
			}
			else
			{
				XElement element1 = xelement1.Element("TranResponse").Element("RecordNo");
				transactionInfo.RecordNumber = element1 != null ? element1.Value : "";
			}

			return true;
		}

		public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
			string invoiceNumber,
			decimal amount, CreditCardTransactionInfo transactionInfo)
		{
			LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);

			var terminalTransactionNumber = transactionInfo.TerminalTransactionNumber;
			MercuryConnectionProperties mercuryConnectionProperties = (MercuryConnectionProperties) connectionProperties;
			bool subsequentRequest = !string.IsNullOrEmpty(transactionInfo.ProcessData);
			bool flag = true;

			do
			{
				XElement creditTransaction = this.GetCreditTransaction(merchantAccountType, mercuryConnectionProperties);
				creditTransaction.Add(new XElement("TranCode", "VoidSaleByRecordNo"));
				creditTransaction.Add(new XElement("RecordNo", transactionInfo.RecordNumber));
				creditTransaction.Add(new XElement("Frequency", "OneTime"));
				creditTransaction.Add(new XElement("InvoiceNo", invoiceNumber));
				if (!string.IsNullOrEmpty(transactionInfo.ReferenceNumber))
					creditTransaction.Add(new XElement("RefNo", transactionInfo.ReferenceNumber));
				XElement content = new XElement("Amount");
				content.Add(new XElement("Purchase", amount.ToString("F2")));
				creditTransaction.Add(content);
				XElement content2 = new XElement("TranInfo");
				content2.Add(new XElement("AuthCode", transactionInfo.AuthorizationCode));
				if (subsequentRequest)
				{
					content2.Add(new XElement("AcqRefData", transactionInfo.AcquirerReferenceData));
					content2.Add(new XElement("ProcessData", transactionInfo.ProcessData));
				}

				creditTransaction.Add(content2);
				XElement xtransaction = new XElement("TStream");
				xtransaction.Add(creditTransaction);
				XElement xelement1 = XElement.Parse(this.ProcessTransaction(merchantAccountType, xtransaction.ToString(),
					mercuryConnectionProperties, nameof(VoidSale), new long?((long)terminalTransactionNumber)));
				XElement xelement2 = xelement1.Element("CmdResponse");
				XElement xelement3 = xelement2.Element("CmdStatus");
				if (subsequentRequest)
				{
					if (xelement3.Value != "Approved" || xelement2.Element("TextResponse").Value != "REVERSED")
					{
						subsequentRequest = false;
						continue;
					}
				}

				flag = false;
				string str = xelement3.Value.ToUpper();
				if (!(str == "APPROVED"))
				{
					if (!(str == "DECLINED"))
					{
						if (str == "ERROR")
						{
							XElement xelement4 = xelement2.Element("TextResponse");
							throw new CreditCardException("Error processing credit transaction: " + xelement4.Value);
						}
					}
					else
						throw new CreditCardException(xelement2.Element("TextResponse").Value);
				}
				else
				{
					XElement element1 = xelement1.Element("TranResponse").Element("RecordNo");
					transactionInfo.RecordNumber = element1 != null ? element1.Value : "";
				}
			} while (flag);

			return true;
		}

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
