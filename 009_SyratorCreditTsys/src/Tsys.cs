/*
 * Implements IProcessCreditCards by exchanging XML messages with the processor's gateway over HTTP
 * POST. Each supported operation casts the connection properties, builds a request from device
 * data, optional card data and a TransactionInfo, and sends it through MakeRequest. It then checks
 * the returned status and copies results back into the caller's CreditCardTransactionInfo.
 * ProcessResponse stores the host reference as RecordNumber, and Adjust, CancelAuthorization,
 * PreAuthCapture and VoidSale send that RecordNumber back as TransactionId, so they depend on an
 * earlier PreAuth, ForceCapture or Refund. Sale, CaptureAll and VoidRefund throw
 * NotSupportedException, in line with the false capability flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Syrator.Credit.Tsys
{
	public class Tsys : IProcessCreditCards
	{
		public bool AreVoiceApprovalsSupported
		{
			get
			{
				return true;
			}
		}

		public bool CanAdjustBaseAmount
		{
			get
			{
				return false;
			}
		}

		public bool IsPreAuthSupported
		{
			get
			{
				return true;
			}
		}

		public bool IsSaleSupported
		{
			get
			{
				return false;
			}
		}

		public bool IsTrack2Required
		{
			get
			{
				return false;
			}
		}

		public bool IsVoidRefundSupported
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Milliseconds; used for both the connect/response timeout and the stream read/write
		/// timeout.
		/// </summary>
		private const int Timeout = 45000;

		private readonly ILogger<Syrator.Credit.Tsys.Tsys> _logger;

		private readonly string NL = Environment.NewLine;

		public Tsys(ILoggerFactory loggerFactory)
		{
			// Without a factory a NullLogger is used, so logging calls still work and write
			// nothing.
			this._logger = ((loggerFactory != null) ? loggerFactory.CreateLogger<Syrator.Credit.Tsys.Tsys>() : new NullLogger<Tsys>());
		}

		/// <summary>
		/// Sends a Modify with the new amount and tip against the stored RecordNumber; with no
		/// Type, Validate requires the amount. Returns true or throws on any non-zero status.
		/// </summary>
		public bool Adjust(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, CreditCardTransactionInfo transactionInfo)
		{
			this.LogMethodInfo("Adjust", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					Amount = new decimal?(amount),
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Modify,
					TransactionId = transactionInfo.RecordNumber,
					Tip = new decimal?(tip)
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			Tsys.CheckResponse(cardResponse.Status);
			return true;
		}

		/// <summary>
		/// Closes the device's current batch; controlNumber is always set to null and the summary
		/// argument is not read.
		/// </summary>
		public bool BatchClose(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, BatchSummary summary, CreditCardTransactionInfo transactionInfo, out string controlNumber)
		{
			this.LogInformation(string.Concat(new string[]
			{
				"Beginning logic in BatchClose",
				string.Format("\n Merchant Account Type: {0}", merchantAccountType),
				"\n ConnectionProperty: ",
				connectionProperties.JsonSettings,
				"\n ConnectionProperty: ",
				connectionProperties.JsonSettings,
				string.Format("\n Credit Transaction Info: {0}", transactionInfo.TerminalId)
			}), new long?((long)transactionInfo.TerminalTransactionNumber));
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			BatchCloseRequest requestData = new BatchCloseRequest
			{
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties)
			};
			BatchCloseResponse batchCloseResponse = this.MakeRequest<BatchCloseRequest, BatchCloseResponse>(requestData, tsysConnectionProperties.Url, true);
			Tsys.CheckResponse(batchCloseResponse.Status);
			controlNumber = null;
			this.LogInformation("Ending logic in BatchClose", new long?((long)transactionInfo.TerminalTransactionNumber));
			return true;
		}

		/// <summary>
		/// Requests the batch total report and maps its grand-total row into a BatchSummary.
		/// </summary>
		public bool BatchSummary(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo, out BatchSummary summary)
		{
			this.LogInformation(string.Concat(new string[]
			{
				"Beginning logic in BatchSummary",
				string.Format("\n Merchant Account Type: {0}", merchantAccountType),
				"\n ConnectionProperty: ",
				connectionProperties.JsonSettings,
				"\n ConnectionProperty: ",
				connectionProperties.JsonSettings,
				string.Format("\n Credit Transaction Info: {0}", transactionInfo.TerminalId)
			}), new long?((long)transactionInfo.TerminalTransactionNumber));
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			ReportDataRequest requestData = new ReportDataRequest
			{
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				ReportId = ReportId.BatchTotal
			};
			ReportDataResponse reportDataResponse = this.MakeRequest<ReportDataRequest, ReportDataResponse>(requestData, tsysConnectionProperties.Url, true);
			// Status 5209 means there is no batch data, so an empty summary is returned instead of
			// throwing.
			if (reportDataResponse.Status.Code == (int)ErrorCode.NotDataFound)
			{
				summary = new BatchSummary();
				this.LogInformation(string.Format("{0} : {1}", "BatchSummary", ErrorCode.NotDataFound));
			}
			else
			{
				Tsys.CheckResponse(reportDataResponse.Status);
				BatchTotalGrandTotalReportData data = reportDataResponse.GrandTotals.Row.GetData<BatchTotalGrandTotalReportData>();
				// Counts and amounts are combined, e.g. 5 sales of 150.00 total and 2 returns of
				// 20.00 total give BatchItemCount 7 and NetBatchTotal 130.00.
				summary = new BatchSummary
				{
					BatchItemCount = data.ReturnCount + data.SalesCount,
					CreditPurchaseAmount = data.SalesAmount,
					CreditPurchaseCount = data.SalesCount,
					CreditReturnAmount = data.ReturnTotal,
					CreditReturnCount = data.ReturnCount,
					NetBatchTotal = data.SalesAmount - data.ReturnTotal
				};
			}
			this.LogInformation("Ending logic in BatchSummary", new long?((long)transactionInfo.TerminalTransactionNumber));
			return true;
		}

		/// <summary>
		/// Cancel needs only the stored RecordNumber as TransactionId; no amount is sent or
		/// required.
		/// </summary>
		public bool CancelAuthorization(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, CreditCardTransactionInfo transactionInfo)
		{
			this.LogMethodInfo("CancelAuthorization", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Cancel,
					TransactionId = transactionInfo.RecordNumber
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			Tsys.CheckResponse(cardResponse.Status);
			return true;
		}

		public bool CaptureAll(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, List<CreditCardTransactionInfo> transactions)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Any code other than 0 throws, with the code padded to four digits, e.g. code 7 gives
		/// "message (0007)". Callers that accept partial approval or map CannotModify must test for
		/// them before calling this.
		/// </summary>
		private static void CheckResponse(Status status)
		{
			if (status.Code != (int)ErrorCode.Success)
			{
				throw new CreditCardException(string.Format("{0} ({1})", status.Message, status.Code.ToString("0000")));
			}
		}

		/// <summary>
		/// Posts a forced sale: the voice authorization code goes in HostReferenceNumber, which
		/// Validate limits to 50 characters.
		/// </summary>
		public bool ForceCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string voiceAuthCode, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo)
		{
			this.LogMethodInfo("ForceCapture", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				CardInfo = Tsys.GetCardInfo(card, address, cvvData, merchantAccountType, transactionInfo),
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					Amount = new decimal?(amount),
					HostReferenceNumber = voiceAuthCode,
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Auth,
					Tip = new decimal?(tip),
					Type = TransactionType.Forced
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			Tsys.CheckResponse(cardResponse.Status);
			Tsys.ProcessResponse(cardResponse, transactionInfo);
			return true;
		}

		/// <summary>
		/// Sends the credentials without the transaction container and judges the result by
		/// Succeeded rather than a status code; nothing in the request or response body is logged.
		/// </summary>
		public string GenerateTransactionKey(string url, string merchantId, string userId, string password, string existingTransactionKey = null)
		{
			GenerateKeyRequest requestData = new GenerateKeyRequest
			{
				MerchantId = merchantId,
				UserId = userId,
				Password = password,
				TransactionKey = existingTransactionKey
			};
			GenerateKeyResponse generateKeyResponse = this.MakeRequest<GenerateKeyRequest, GenerateKeyResponse>(requestData, url, false);
			if (!generateKeyResponse.Succeeded)
			{
				throw new CreditCardException(string.Format("{0} ({1})", generateKeyResponse.ResponseMessage, generateKeyResponse.ResponseCode));
			}
			return generateKeyResponse.TransactionKey;
		}

		/// <summary>
		/// Only the ZIP code is sent; a null address or blank ZIP yields no Address element data at
		/// all.
		/// </summary>
		private static Address GetAddress(CardAddress cardAddress)
		{
			bool flag = cardAddress == null || string.IsNullOrWhiteSpace(cardAddress.ZipCode);
			Address result;
			if (flag)
			{
				result = null;
			}
			else
			{
				result = new Address
				{
					Zip = cardAddress.ZipCode
				};
			}
			return result;
		}

		/// <summary>
		/// Entry mode is Swipe when either track is non-empty, otherwise Manual. CVV availability
		/// is Present for a non-blank CVV, otherwise NotProvided. Source is Internet only for
		/// Ecommerce merchant accounts.
		/// </summary>
		private static CardInfo GetCardInfo(ICreditCard card, CardAddress address, string cvv, MerchantAccountType merchantAccountType, CreditCardTransactionInfo transactionInfo)
		{
			return new CardInfo
			{
				Address = Tsys.GetAddress(address),
				CvvAvailability = ((!string.IsNullOrWhiteSpace(cvv)) ? CvvAvailability.Present : CvvAvailability.NotProvided),
				Cvv = cvv,
				EntryMode = ((!string.IsNullOrEmpty(card.Track1) || !string.IsNullOrEmpty(card.Track2)) ? EntryMode.Swipe : EntryMode.Manual),
				Expiration = Tsys.GetExpiration(card.Expiration),
				Number = card.Number,
				Source = ((merchantAccountType == MerchantAccountType.Ecommerce) ? CardSource.Internet : CardSource.Present),
				Track1 = card.Track1,
				Track2 = card.Track2,
				Type = transactionInfo.CardType
			};
		}

		private static DeviceInfo GetDeviceInfo(MerchantAccountType merchantAccountType, TsysConnectionProperties connectionProperties)
		{
			return new DeviceInfo
			{
				DeviceId = ((merchantAccountType == default(MerchantAccountType)) ? connectionProperties.DeviceId : connectionProperties.ECommerceDeviceId),
				TransactionKey = connectionProperties.TransactionKey,
				Version = Tsys.GetVersion()
			};
		}

		/// <summary>
		/// Parses an MMYY-style string, e.g. "1227" gives month 12 and passes 27 to
		/// GetYearWithCentury, producing the first day of that month. Null or empty gives
		/// DateTime.MinValue. Strings shorter than two characters or with non-digits throw from
		/// Substring or int.Parse.
		/// </summary>
		private static DateTime GetExpiration(string expiration)
		{
			bool flag = string.IsNullOrEmpty(expiration);
			DateTime result;
			if (flag)
			{
				result = DateTime.MinValue;
			}
			else
			{
				int month = int.Parse(expiration.Substring(0, 2));
				int yearWithCentury = Syrator.DateTimeHelper.GetYearWithCentury(int.Parse(expiration.Substring(2)));
				result = new DateTime(yearWithCentury, month, 1);
			}
			return result;
		}

		/// <summary>
		/// Collects values to be starred out in the logged XML: CVV, Track1 and the transaction
		/// key. Card number and Track2 are masked separately in MakeRequest.
		/// </summary>
		private static List<string> GetHiddenValues(Request requestData)
		{
			List<string> list = new List<string>();
			DeviceInfo deviceInfo = null;
			CardRequest cardRequest = requestData as CardRequest;
			if (cardRequest != null)
			{
				if (cardRequest.CardInfo != null)
				{
					list.Add(cardRequest.CardInfo.Cvv);
					list.Add(cardRequest.CardInfo.Track1);
				}
				deviceInfo = cardRequest.DeviceInfo;
			}
			else if (requestData is BatchCloseRequest)
			{
				deviceInfo = ((BatchCloseRequest)requestData).DeviceInfo;
			}
			else if (requestData is ReportDataRequest)
			{
				deviceInfo = ((ReportDataRequest)requestData).DeviceInfo;
			}
			if (deviceInfo != null)
			{
				list.Add(deviceInfo.TransactionKey);
			}
			// Empty values are dropped; otherwise every empty leaf element in the log would match
			// and be rewritten.
			list.RemoveAll(string.IsNullOrEmpty);
			return list;
		}

		/// <summary>
		/// The device's software version (3 to 20 characters): this assembly's version.
		/// </summary>
		private static string GetVersion()
		{
			return typeof(Tsys).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Reports only PartialAuthSupported as available, matching the partial-approval handling
		/// in PreAuth.
		/// </summary>
		public bool HasOption(CreditProcessorOptions option)
		{
			this.LogDebug("Beginning logic for HasOption" + string.Format("\nOption: {0}", option));
			if (option != CreditProcessorOptions.PartialAuthSupported)
			{
				return false;
			}
			return true;
		}

		private void LogError(string message)
		{
			this._logger?.LogError("TSYS CreditProcessor - " + message, Array.Empty<object>());
		}

		private void LogDebug(string message)
		{
			this._logger?.LogDebug("TSYS CreditProcessor - " + message, Array.Empty<object>());
		}

		private void LogInformation(string message)
		{
			this._logger?.LogInformation("TSYS CreditProcessor - " + message, Array.Empty<object>());
		}

		/// <summary>
		/// Uses its own prefix with the order id instead of the private overloads' prefix.
		/// </summary>
		public void LogInformation(string message, long? orderId)
		{
			string processorName = "TSYS Credit Processor";
			string logMessage = string.Format("{0} - {1}:\n", processorName, orderId) + message;
			this._logger?.LogInformation(logMessage, Array.Empty<object>());
		}

		/// <summary>
		/// Serializes the request, wrapped in TransactionContainer and MessageContainer when
		/// useContainer is true, posts it and parses the XML reply into TResponse the same way.
		/// Network failures become CardProcessorCommunicationException, while reply parse errors
		/// propagate as thrown.
		/// </summary>
		private TResponse MakeRequest<TRequest, TResponse>(TRequest requestData, string url, bool useContainer = true) where TRequest : Request where TResponse : Response, new()
		{
			string name = typeof(TRequest).Name;
			this.LogInformation("request to '" + url + "'");
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Timeout = Timeout;
			httpWebRequest.ReadWriteTimeout = Timeout;
			XElement requestXml;
			if (useContainer)
			{
				TransactionContainer transactionContainer = new TransactionContainer(new MessageContainer(requestData));
				requestXml = transactionContainer.ToXml();
			}
			else
			{
				requestXml = requestData.ToXml();
			}
			// The body bytes are taken before the masking below, which mutates requestXml, so the
			// gateway receives real values while only the logged copy is masked.
			byte[] bytes = Encoding.ASCII.GetBytes(requestXml.ToString(SaveOptions.DisableFormatting));
			foreach (XElement cardNumberElement in requestXml.Descendants("Number").Concat(requestXml.Descendants("Track2")).ToList<XElement>())
			{
				cardNumberElement.SetValue(CardHelper.MaskNumber(cardNumberElement.Value));
			}
			List<string> hiddenValues = Tsys.GetHiddenValues(requestData);
			// Only leaf elements whose whole value equals a hidden value are replaced, by
			// asterisks of the same length.
			foreach (XElement hiddenElement in requestXml.Descendants().Where(e => !e.HasElements && hiddenValues.Contains(e.Value)).ToList<XElement>())
			{
				hiddenElement.SetValue(new string('*', hiddenElement.Value.Length));
			}
			// Non-container requests, i.e. key generation, log an empty body.
			this.LogInformation(name + " request:" + this.NL + (useContainer ? requestXml.ToString(SaveOptions.None) : string.Empty));
			Uri uri = new Uri(url);
			httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			httpWebRequest.ContentLength = (long)bytes.Length;
			httpWebRequest.KeepAlive = false;
			httpWebRequest.Host = uri.Host;
			httpWebRequest.ProtocolVersion = HttpVersion.Version11;
			httpWebRequest.Method = "POST";
			string responseText = string.Empty;
			Stream stream = null;
			StreamReader streamReader = null;
			WebResponse webResponse = null;
			TResponse result;
			try
			{
				stream = httpWebRequest.GetRequestStream();
				stream.Write(bytes, 0, bytes.Length);
				stream.Close();
				webResponse = httpWebRequest.GetResponse();
				stream = webResponse.GetResponseStream();
				streamReader = new StreamReader(stream);
				responseText = streamReader.ReadToEnd();
			}
			catch (Exception arg)
			{
				throw new CardProcessorCommunicationException(arg.Message);
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Close();
				}
				if (stream != null)
				{
					stream.Close();
				}
				if (webResponse != null)
				{
					webResponse.Close();
				}
			}
			XElement responseXml = XElement.Parse(responseText);
			this.LogInformation(name + " response:" + this.NL + (useContainer ? responseXml.ToString(SaveOptions.None) : string.Empty));
			if (useContainer)
			{
				// The container is built empty and filled from the reply, then the typed response
				// is taken from its message container.
				TransactionContainer responseContainer = new TransactionContainer(null);
				responseContainer.FromXml(responseXml);
				result = responseContainer.MessageContainer.GetResponse<TResponse>();
			}
			else
			{
				// Without a container the whole reply element is read directly by a new TResponse.
				TResponse tresponse = Activator.CreateInstance<TResponse>();
				tresponse.FromXml(responseXml);
				result = tresponse;
			}
			return result;
		}

		/// <summary>
		/// Authorizes authAmount only; purchaseAmount is not sent. On partial approval (status 2)
		/// the host's returned amount becomes approvedAmount, otherwise the status must be 0 and
		/// the full authAmount is reported. AVS and CVV results are then reset to None after
		/// ProcessResponse.
		/// </summary>
		public bool PreAuth(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
		{
			this.LogInformation("Beginning logic in PreAuth", new long?((long)transactionInfo.TerminalTransactionNumber));
			this.LogMethodInfo("PreAuth", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				CardInfo = Tsys.GetCardInfo(card, address, cvvData, merchantAccountType, transactionInfo),
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					Amount = new decimal?(authAmount),
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Auth
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			if (cardResponse.Status.Code == (int)ErrorCode.PartialApproval)
			{
				approvedAmount = cardResponse.TransactionInfo.Amount.Value;
				this.LogInformation("PreAuth Partial amount approved");
			}
			else
			{
				Tsys.CheckResponse(cardResponse.Status);
				approvedAmount = authAmount;
				this.LogInformation("PreAuth Full amount approved");
			}
			Tsys.ProcessResponse(cardResponse, transactionInfo);
			transactionInfo.AvsResult = AvsResult.None;
			transactionInfo.CvvResult = CvvResult.None;
			this.LogInformation("Ending logic in PreAuth", new long?((long)transactionInfo.TerminalTransactionNumber));
			return true;
		}

		/// <summary>
		/// Settles a prior authorization through a Modify with Type Settle against the stored
		/// RecordNumber. Status 7 is turned into AlreadySettledException before the general check,
		/// and success marks the transaction settled.
		/// </summary>
		public bool PreAuthCapture(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, decimal authAmount, decimal tip, CreditCardTransactionInfo transactionInfo)
		{
			this.LogInformation("Beginning logic in PreAuthCapture", new long?((long)transactionInfo.TerminalTransactionNumber));
			this.LogMethodInfo("PreAuthCapture", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					Amount = new decimal?(authAmount),
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Modify,
					Type = TransactionType.Settle,
					TransactionId = transactionInfo.RecordNumber,
					Tip = new decimal?(tip)
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			if (cardResponse.Status.Code == (int)ErrorCode.CannotModify)
			{
				throw new AlreadySettledException(cardResponse.Status.Message);
			}
			Tsys.CheckResponse(cardResponse.Status);
			transactionInfo.IsSettled = true;
			this.LogInformation("Ending logic in PreAuthCapture", new long?((long)transactionInfo.TerminalTransactionNumber));
			return true;
		}

		/// <summary>
		/// RecordNumber is overwritten with the host reference, which later Modify, Cancel and
		/// Reversal calls send as TransactionId. Balance is copied and flagged valid only when the
		/// host returned one.
		/// </summary>
		private static void ProcessResponse(CardResponse response, CreditCardTransactionInfo transactionInfo)
		{
			transactionInfo.AuthorizationCode = response.Status.AuthCode;
			transactionInfo.RecordNumber = response.Status.ReferenceNumber.ToString();
			if (response.CardInfo.Balance.HasValue)
			{
				transactionInfo.Balance = response.CardInfo.Balance.Value;
				transactionInfo.IsBalanceValid = true;
			}
		}

		/// <summary>
		/// Sends a Return with the absolute amount, e.g. -12.50 is sent as 12.50 (1250 cents). No
		/// CVV or address is included, and success marks the transaction settled.
		/// </summary>
		public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, CreditCardTransactionInfo transactionInfo)
		{
			this.LogMethodInfo("Refund", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				CardInfo = Tsys.GetCardInfo(card, null, null, merchantAccountType, transactionInfo),
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					Amount = new decimal?(Math.Abs(amount)),
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Auth,
					Tip = new decimal?(tip),
					Type = TransactionType.Return
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			Tsys.CheckResponse(cardResponse.Status);
			Tsys.ProcessResponse(cardResponse, transactionInfo);
			transactionInfo.IsSettled = true;
			return true;
		}

		public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal amount, decimal tip, ICreditCard card, string cvvData, CardAddress address, CreditCardTransactionInfo transactionInfo, out decimal approvedAmount)
		{
			throw new NotSupportedException();
		}

		public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// A Reversal without Type makes Validate require TransactionId instead of an amount, so
		/// the amount argument is not sent.
		/// </summary>
		public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal amount, CreditCardTransactionInfo transactionInfo)
		{
			this.LogMethodInfo("VoidSale", merchantAccountType, connectionProperties, transactionInfo);
			TsysConnectionProperties tsysConnectionProperties = (TsysConnectionProperties)connectionProperties;
			CardRequest requestData = new CardRequest
			{
				DeviceInfo = Tsys.GetDeviceInfo(merchantAccountType, tsysConnectionProperties),
				TransactionInfo = new TransactionInfo
				{
					ServiceCode = ServiceCode.Credit,
					SubServiceCode = SubServiceCode.Reversal,
					TransactionId = transactionInfo.RecordNumber
				}
			};
			CardResponse cardResponse = this.MakeRequest<CardRequest, CardResponse>(requestData, tsysConnectionProperties.Url, true);
			Tsys.CheckResponse(cardResponse.Status);
			return true;
		}

		/// <summary>
		/// Debug log of the operation name, account type, connection JSON and terminal id.
		/// </summary>
		private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, CreditCardTransactionInfo transactionInfo)
		{
			this.LogDebug(string.Concat(new string[]
			{
				"Beginning logic for ",
				methodName,
				": ",
				string.Format("\n Merchant Account Type: {0}", merchantAccountType),
				"\n ConnectionProperty: ",
				connectionProperties.JsonSettings,
				string.Format("\n Credit Transaction Info: {0}", transactionInfo.TerminalId)
			}));
		}
	}
}
