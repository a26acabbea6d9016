/*
 * Sends GMF credit and gift card messages to the card processor through a SOAP transaction service
 * and turns the replies into typed responses. MakeRequest serializes a request, passes it to
 * Process, and hands the first element of the returned XML to the subclass's ProcessResponse. The
 * private Process wraps the GMF payload in a transaction envelope with client identifiers, sends
 * it once, logs both directions through MaskMessage, and sorts the result into success, a thrown
 * card exception or a communication failure. On a communication failure under the Reverse action
 * it sleeps and runs a reversal callback, usually built by TimeoutReverse, which goes back through
 * Process with no further reversal.
 */
using Syrator.Payment.DrameMex.Requests;
using Syrator.Payment.DrameMex.Responses;

namespace Syrator.Payment.DrameMex
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Reflection;
	using System.ServiceModel;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Web.Services.Protocols;
	using System.Xml.Linq;

	using Syrator.Credit;

	using Microsoft.Extensions.Logging;

	using Newtonsoft.Json;

	public abstract class DrameMexBase
	{
		/// <summary>
		/// Chooses what the private Process does after a timeout or a retryable return code. Only
		/// Reverse leads to reversal attempts; None and Retry both make it throw at once.
		/// </summary>
		public enum CommunicationFailureAction
		{
			None,
			Retry,
			Reverse,
			/// <summary>
			/// ReverseWithData has the same underlying value as Reverse, so every comparison
			/// against Reverse also matches it.
			/// </summary>
			ReverseWithData = Reverse
		}

		/// <summary>
		/// CreditTppId and GiftTppId fill the reversal's TppId, and TimeoutReverse picks between
		/// them with the isGift flag.
		/// </summary>
		public const string CreditTppId = "RBR001";

		public const string GiftTppId = "RBR002";

		/// <summary>
		/// Read once in the constructor; its major and minor numbers form the user agent, and it is
		/// passed to the request's client reference builders.
		/// </summary>
		protected Version _version;

		/// <summary>
		/// MakeRequest and MaskMessage call this without a null check, so it has to be assigned
		/// before any request is sent.
		/// </summary>
		public ILogger Logger { get; set; }

		protected DrameMexBase()
		{
			this._version = Assembly.GetExecutingAssembly().GetName().Version;
		}

		/// <summary>
		/// Serializes the request and derives its client reference from the assembly version, then
		/// sends it with the caller's failure action and reversal callback. Timeout and WCF
		/// communication exceptions from the send are rewrapped as
		/// CardProcessorCommunicationException. The reply is parsed, its outer element is skipped,
		/// and its first child node is cast to XElement, so that node must be an element.
		/// </summary>
		protected TResponse MakeRequest<TRequest, TResponse>(TRequest request, CommunicationFailureAction communicationFailureAction, Action reversalAction = null)
			where TRequest : RequestBase
			where TResponse : DrameMexResponse, new()
		{
			string message = request.ToXml();
			string clientRef = request.GetClientRef(this._version);
			string rawResponse;
			try
			{
				rawResponse = this.Process(
					request.MerchantAccountType,
					request.ConnectionProperties,
					message,
					clientRef,
					communicationFailureAction,
					reversalAction,
					request.IsGift);
			}
			catch (TimeoutException ex)
			{
				this.Logger.LogWarning(ex, "Error processing transaction: " + ex.Message);
				throw new CardProcessorCommunicationException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				this.Logger.LogWarning("Error processing transaction: " + ex.Message);
				throw new CardProcessorCommunicationException(ex.Message);
			}

			var root = (XElement)XElement.Parse(rawResponse, LoadOptions.SetBaseUri).FirstNode;
			return this.ProcessResponse<TResponse>(root);
		}

		/// <summary>
		/// For callers that carry reversal data instead of a ready callback. Under Reverse it
		/// builds a closure that runs TimeoutReverse with the captured arguments; under any other
		/// action the callback is null, and the private Process invokes it only under Reverse.
		/// </summary>
		protected string Process(
			MerchantAccountType merchantAccountType,
			DrameMexConnectionProperties connectionProperties,
			string gmfRequest,
			string clientRef,
			string invoiceNumber,
			TimeoutReversalData reversalData,
			CommunicationFailureAction communicationFailureAction,
			bool isGift = false)
		{
			Action reversalAction;
			if (communicationFailureAction == CommunicationFailureAction.Reverse)
			{
				reversalAction = delegate
				{
					this.TimeoutReverse(merchantAccountType, connectionProperties, invoiceNumber, reversalData, isGift);
				};
			}
			else
			{
				reversalAction = null;
			}

			return this.Process(
				merchantAccountType,
				connectionProperties,
				gmfRequest,
				clientRef,
				communicationFailureAction,
				reversalAction,
				isGift);
		}

		/// <summary>
		/// Data from the original transaction that TimeoutReverse copies into a timeout reversal.
		/// Credit reversals use CardNumber, ExpirationDate and Token, and gift reversals use
		/// EmbossedCardNumber.
		/// </summary>
		public class TimeoutReversalData
		{
			public decimal Amount { get; set; }

			public string CardNumber { get; set; }

			public CardType CardType { get; set; }

			public string ECommURL { get; set; }

			public string EmbossedCardNumber { get; set; }

			public string ExpirationDate { get; set; }

			public string HoldInfo { get; set; }

			public bool IsCardPresent { get; set; }

			public string OriginalSTAN { get; set; }

			public DateTime OriginalTransmissionTime { get; set; }

			public int TerminalId { get; set; }

			public short TerminalTransactionNumber { get; set; }

			public string Track1 { get; set; }

			public string Track2 { get; set; }

			public int TransactionType { get; set; }

			public string Token { get; set; }

			/// <summary>
			/// TimeoutReverse invokes this before reading any other field, so it must be non-null.
			/// </summary>
			public Action UpdateTerminalTransactionNumberAction { get; set; }
		}

		/// <summary>
		/// Return codes 000 and 001 return the payload text. Codes in the retry list,
		/// TimeoutException, SoapException, and WebException with Timeout or ReceiveFailure status
		/// all mark a retry. A non-OK status or any other return code throws GiftCardException or
		/// CreditCardException, chosen by isGift. The original message is never resent: a marked
		/// retry leads only to reversal attempts and always ends in
		/// CardProcessorCommunicationException carrying the recorded error message.
		/// </summary>
		private string Process(
			MerchantAccountType merchantAccountType,
			DrameMexConnectionProperties connectionProperties,
			string gmfRequest,
			string clientRef,
			CommunicationFailureAction communicationFailureAction,
			Action reversalAction,
			bool isGift)
		{
			// The failed original send counts as attempt 1, and the loop below compares this count
			// with connectionProperties.RetryCount.
			int retryCount = 1;
			bool isRetryNeeded = false;
			string retryErrorMessage = string.Empty;

			try
			{
				var datawireId = HelperMethods.GetDatawireId(merchantAccountType, connectionProperties);
				var groupId = HelperMethods.GetGroupId(merchantAccountType, connectionProperties);
				var merchantId = HelperMethods.GetMerchantId(merchantAccountType, connectionProperties);
				var terminalId = HelperMethods.GetTerminalId(merchantAccountType, connectionProperties);

				// Auth joins the group and merchant IDs with no separator and puts the terminal ID
				// after a pipe, so G1, M2 and T3 give "G1M2|T3".
				var request = new ReqClientIDType
				{
					App = connectionProperties.ApplicationId,
					Auth = string.Format("{0}{1}|{2}", groupId, merchantId, terminalId),
					ClientRef = clientRef,
					DID = datawireId
				};

				var transRequest = new RequestType
				{
					ClientTimeout = "30",
					ReqClientID = request
				};

				var payload = new PayloadType
				{
					Encoding = PayloadTypeEncoding.cdata,
					Value = gmfRequest
				};

				var transaction = new TransactionType
				{
					Payload = payload,
					ServiceID = connectionProperties.ServiceId
				};
				transRequest.Transaction = transaction;

				transRequest.Version = "3";
				string returnMessage = string.Empty;

				// The user agent joins major and minor with no separator, so version 4.12 gives
				// "SyratorPOS_412".
				var client = new rcService
				{
					Url = connectionProperties.Address1,
					UserAgent = string.Format("SyratorPOS_{0}{1}", this._version.Major, this._version.Minor)
				};

				// log the request
				this.MaskMessage<RequestType>(transRequest);

				// The request has already been logged at this point, so it appears in the log even
				// when the send throws.
				var response = client.rcTransaction(transRequest);

				// log the response
				this.MaskMessage<ResponseType>(response);

				if (response != null)
				{
					if (response.Status != null && response.Status.StatusCode != null)
					{
						if (response.Status.StatusCode.Equals("OK"))
						{
							if (response.TransactionResponse != null)
							{
								if (response.TransactionResponse.Payload != null)
								{
									// A cdata payload is used as it is, and a base payload gets
									// the entity decoding below. Any other encoding leaves
									// returnMessage empty.
									if (response.TransactionResponse.Payload.Encoding == PayloadTypeEncoding.cdata)
									{
										returnMessage = response.TransactionResponse.Payload.Value;
									}
									else if (response.TransactionResponse.Payload.Encoding == PayloadTypeEncoding.@base)
									{
										if (response.TransactionResponse.Payload.Value != null)
										{
											// Only these three entities are decoded. &amp; goes
											// last so that "&amp;lt;" ends as "&lt;", not "<".
											returnMessage = response.TransactionResponse.Payload.Value.Replace("&gt;", ">").Replace("&lt;", "<").Replace("&amp;", "&");
										}
									}
								}
							}
						}
						else
						{
							// A non-OK status is treated as a final failure, so it throws rather
							// than marking a retry.
							string message = string.Format("DrameMex Transaction Failed: Status returned was {0}", response.Status.StatusCode);
							this.Logger.LogWarning(message);
							if (isGift)
							{
								throw new GiftCardException(message);
							}
							throw new CreditCardException(message);
						}
					}
				}

				// A return code in this list sends the exchange down the retry path instead of
				// failing it outright.
				List<string> retryErrorCodes = new List<string>()
				{
					"200", "201", "202", "203", "205", "206", "405", "505", "008"
				};

				if (retryErrorCodes.Contains(response.TransactionResponse.ReturnCode))
				{
					isRetryNeeded = true;
					retryErrorMessage = string.Format("Error Returned: {0}", response.TransactionResponse.ReturnCode);
				}
				else if (response.TransactionResponse.ReturnCode == "000" || response.TransactionResponse.ReturnCode == "001")
				{
					// return if the CardProcessing app is returning success or partial approval
					return returnMessage;
				}
				else
				{
					if (isGift)
					{
						throw new GiftCardException(string.Format("Error Returned: {0}", response.TransactionResponse.ReturnCode));
					}
					throw new CreditCardException(string.Format("Error Returned: {0}", response.TransactionResponse.ReturnCode));
				}
			}
			catch (TimeoutException ex)
			{
				this.Logger?.LogInformation("DrameMex : transaction timeout : retrying request ...");

				isRetryNeeded = true;
				retryErrorMessage = ex.Message;
			}
			catch (SoapException ex)
			{
				this.Logger?.LogInformation("DrameMex : soap error : retrying request ...");

				isRetryNeeded = true;
				retryErrorMessage = ex.Message;
			}
			catch (WebException ex)
			{
				// Only these two statuses count as retryable; every other WebException status ends
				// the request at once.
				if (ex.Status == WebExceptionStatus.Timeout || ex.Status == WebExceptionStatus.ReceiveFailure)
				{
					this.Logger?.LogInformation($"DrameMex : web error {ex.Status} received : retrying request ...");

					isRetryNeeded = true;
					retryErrorMessage = ex.Message;
				}
				else
				{
					this.Logger?.LogInformation($"DrameMex : web error {ex.Status} is not a timeout or failure. Ending request ...");

					throw new CardProcessorCommunicationException(ex.Message);
				}
			}

			if (isRetryNeeded)
			{
				while (true)
				{
					this.Logger?.LogInformation($"DrameMex : Retrying .... {retryCount}/{connectionProperties.RetryCount}");

					// Any action other than Reverse, or a count already at the limit, ends here.
					// With RetryCount 1, no reversal runs at all.
					if (communicationFailureAction != CommunicationFailureAction.Reverse || retryCount >= connectionProperties.RetryCount)
					{
						this.Logger?.LogInformation($"DrameMex : Retry {retryCount}/{connectionProperties.RetryCount} attempt(s) failed. Ending request ...");

						throw new CardProcessorCommunicationException(retryErrorMessage);
					}

					if (communicationFailureAction == CommunicationFailureAction.Reverse)
					{
						// RetryDelay is in seconds, so 35 gives a 35000 ms sleep before each
						// reversal.
						Thread.Sleep(connectionProperties.RetryDelay * 1000);

						bool isCardProcessorCommunicationException = false;

						try
						{
							// A reversal that fails with CardProcessorCommunicationException is
							// counted and may be tried again. Any other exception from it leaves
							// this method.
							reversalAction.Invoke();
						}
						catch (CardProcessorCommunicationException)
						{
							isCardProcessorCommunicationException = true;
						}

						retryCount++;

						// The loop stops after a reversal that raised no communication failure, or
						// when the count reaches the limit. With RetryCount 3, a failed first
						// reversal makes the count 2, the second reversal makes it 3 and the loop
						// breaks, so at most two reversals run.
						if (retryCount == connectionProperties.RetryCount || !isCardProcessorCommunicationException)
						{
							break;
						}
					}
				}

				this.Logger?.LogInformation($"DrameMex : Retry {retryCount}/{connectionProperties.RetryCount} attempt(s) failed. Ending request ...");

				// Even after a successful reversal, the original transaction is reported to the
				// caller as a communication failure.
				throw new CardProcessorCommunicationException(retryErrorMessage);
			}

			return string.Empty;
		}

		/// <summary>
		/// Logs the message as JSON under the name of T. The lazy single-line pattern captures text
		/// between AcctNum tags. Only the first match is masked with CardHelper.MaskNumber, and
		/// Regex.Replace then writes that one masked value over every match.
		/// </summary>
		private void MaskMessage<T>(object message)
		{
			var typeName = typeof(T).Name;
			var messageJson = JsonConvert.SerializeObject(message);
			string pattern = @"(?s)(?<=<AcctNum>).*?(?=</AcctNum>)";
			var match = Regex.Match(messageJson, pattern);
			if (match.Success)
			{
				var cardNumber = match.ToString();
				var replacement = CardHelper.MaskNumber(cardNumber);
				var resultString = Regex.Replace(messageJson, pattern, replacement);
				this.Logger.LogInformation($"DrameMex : {typeName} : {resultString}");
			}
			else
			{
				this.Logger.LogInformation($"DrameMex : {typeName} : {messageJson}");
			}
		}

		/// <summary>
		/// Sends the reversal through Process with the None action, so a retryable failure throws
		/// CardProcessorCommunicationException at once instead of starting another reversal. The
		/// reply text is discarded.
		/// </summary>
		protected void TimeoutReverse(
			MerchantAccountType merchantAccountType,
			DrameMexConnectionProperties connectionProperties,
			string invoiceNumber,
			TimeoutReversalData reversalData,
			bool isGift)
		{
			var drameMexConnectionProperties = connectionProperties;

			var timeoutReversalRequest = new TimeoutReversalRequest();

			// This runs before GetStan and GetClientRef read TerminalTransactionNumber, so any
			// update the action makes to reversalData is what the reversal carries.
			reversalData.UpdateTerminalTransactionNumberAction.Invoke();

			timeoutReversalRequest.CardGroup.CardType = reversalData.CardType;

			// The amount sent is never negative: -12.50 goes out as 12.50.
			timeoutReversalRequest.CommonGroup.Amount = System.Math.Abs(reversalData.Amount);
			timeoutReversalRequest.CommonGroup.CardCaptCapType = HelperMethods.GetCardCaptureCapability(merchantAccountType);
			timeoutReversalRequest.CommonGroup.GroupId = HelperMethods.GetGroupId(merchantAccountType, drameMexConnectionProperties);
			timeoutReversalRequest.CommonGroup.InvoiceNumber = invoiceNumber;
			// The reversal's local time is now, while both original times below come from
			// OriginalTransmissionTime.
			timeoutReversalRequest.CommonGroup.LocalTransactionDateTime = DateTime.Now;
			timeoutReversalRequest.CommonGroup.MerchantId = HelperMethods.GetMerchantId(merchantAccountType, drameMexConnectionProperties);
			timeoutReversalRequest.CommonGroup.PosConditionCode = HelperMethods.GetPosConditionMode(reversalData.IsCardPresent, merchantAccountType);
			timeoutReversalRequest.CommonGroup.PosEntryMode = HelperMethods.GetPosEntryMode(reversalData.IsCardPresent, merchantAccountType);
			timeoutReversalRequest.CommonGroup.PosTerminalId = reversalData.TerminalId;
			timeoutReversalRequest.CommonGroup.PymtType = isGift ? PymtTypeType.GC : PymtTypeType.C;
			timeoutReversalRequest.CommonGroup.ReversalIndicator = ReversalIndType.Timeout;
			timeoutReversalRequest.CommonGroup.ReversalIndicatorSpecified = true;
			timeoutReversalRequest.CommonGroup.Stan = HelperMethods.GetStan(reversalData.TerminalId, reversalData.TerminalTransactionNumber);
			timeoutReversalRequest.CommonGroup.TermCatCodeType = HelperMethods.GetTerminalCategoryCode(merchantAccountType);
			timeoutReversalRequest.CommonGroup.TermEntryCapabltType = HelperMethods.GetTerminalEntryCapability(merchantAccountType);
			timeoutReversalRequest.CommonGroup.TerminalId = HelperMethods.GetTerminalId(merchantAccountType, drameMexConnectionProperties);
			timeoutReversalRequest.CommonGroup.TerminalTransactionNumber = reversalData.TerminalTransactionNumber;
			timeoutReversalRequest.CommonGroup.TermLocIndType = HelperMethods.GetTerminalLocationIndicator(merchantAccountType);
			timeoutReversalRequest.CommonGroup.TppId = isGift ? GiftTppId : CreditTppId;
			// The stored int is cast directly, so TransactionType must hold a TxnTypeType value.
			timeoutReversalRequest.CommonGroup.TxnType = (TxnTypeType)reversalData.TransactionType;

			if (reversalData.HoldInfo != null)
			{
				timeoutReversalRequest.AdditionalAmountsGroup.HoldInfo = reversalData.HoldInfo;
			}

			// Only Online accounts get the e-commerce indicator, and the URL is added only when it
			// is non-empty.
			if (merchantAccountType == MerchantAccountType.Online)
			{
				timeoutReversalRequest.ECommGroup.ECommTransactionIndicator = EcommTxnIndType.Item03;
				timeoutReversalRequest.ECommGroup.ECommTransactionIndicatorSpecified = true;
				if (!string.IsNullOrEmpty(reversalData.ECommURL))
				{
					timeoutReversalRequest.ECommGroup.ECommURL = reversalData.ECommURL;
				}
			}

			timeoutReversalRequest.OriginalAuthorizationGroup.OriginalLocalDateTime = reversalData.OriginalTransmissionTime;
			timeoutReversalRequest.OriginalAuthorizationGroup.OriginalStan = reversalData.OriginalSTAN;
			timeoutReversalRequest.OriginalAuthorizationGroup.OriginalTransmissionDateTime = reversalData.OriginalTransmissionTime;

			// Gift reversals send the embossed number and replace the card type set above with
			// Unknown. Credit reversals send the card number, expiry and token instead.
			if (isGift)
			{
				timeoutReversalRequest.CommonGroup.AlternateMerchantId = HelperMethods.GetAlternateMerchantId(merchantAccountType, drameMexConnectionProperties);
				timeoutReversalRequest.CardGroup.AccountNumber = reversalData.EmbossedCardNumber;
				timeoutReversalRequest.CardGroup.IsGiftCard = true;
				timeoutReversalRequest.CardGroup.CardType = CardType.Unknown;
				// Redemption reversals also mark partial authorization capability as present.
				if (timeoutReversalRequest.CommonGroup.TxnType == TxnTypeType.Redemption)
				{
					timeoutReversalRequest.AdditionalAmountsGroup.PartialAuthorizationApprovalCapabilitiesSpecified = true;
				}
			}
			else
			{
				timeoutReversalRequest.CommonGroup.MerchantCategoryCode = HelperMethods.GetMerchantCategoryCode(merchantAccountType, drameMexConnectionProperties);
				timeoutReversalRequest.CardGroup.AccountNumber = reversalData.CardNumber;
				timeoutReversalRequest.CardGroup.CardExpiryDate = reversalData.ExpirationDate;
				timeoutReversalRequest.TransArmorGroup.TokenType = HelperMethods.GetTokenType(merchantAccountType, drameMexConnectionProperties);
				timeoutReversalRequest.TransArmorGroup.Token = reversalData.Token;
			}

			var gmfRequest = timeoutReversalRequest.ToXml();
			var formattedClientRef = timeoutReversalRequest.GetClientRef(reversalData.TerminalId, reversalData.TerminalTransactionNumber, this._version);

			this.Process(
				merchantAccountType,
				connectionProperties,
				gmfRequest,
				formattedClientRef,
				invoiceNumber,
				reversalData,
				CommunicationFailureAction.None);
		}

		/// <summary>
		/// Subclasses implement this to turn the reply's first element into the response type T.
		/// </summary>
		protected abstract T ProcessResponse<T>(XElement rootElement)
			where T : DrameMexResponse, new();
	}
}
