/*
 * Adapts the gift-card interface to Paytronix. Balance, cash-out, issue, refund, reload and sale
 * calls cast their connection properties to PaytronixConnectionProperties, build a request from
 * GetHeaderInfo and GetCardInfo, make sure GetWalletCode has loaded the static wallet code, and
 * send the request through Process. Process serializes the request to JSON and passes it, with a
 * path and a service name, to the IPaytronixProvider, then deserializes the reply. CheckResult
 * throws unless the code is 200 or 201, and reply fields are copied onto GiftCardTransactionInfo
 * only after that. Voids of issue, refund, reload and sale share one reversal path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using Syrator.Credit;
using Syrator.Gift.Paytronix.Messages;
using Syrator.Gift.Paytronix.Structures;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Gift.Paytronix.Resources;

namespace Syrator.Gift.Paytronix
{
    public class Paytronix : IProcessGiftCards, ILoyaltyPaytronix
    {
        /// <summary>
        /// Static, so one wallet code serves every instance and every merchant configuration in the
        /// process. -1 means not loaded yet. GetWalletCode replaces it with the code of the first
        /// wallet of walletType 4, and leaves it at -1 when none comes back, so the lookup is
        /// retried on the next call.
        /// </summary>
        private static int _giftWalletCode;
        public ILogger<Paytronix> Logger { get; set; }
        /// <summary>
        /// Does the actual transport; Process and ProcessGet only build and parse the strings it
        /// sends and returns.
        /// </summary>
        private readonly IPaytronixProvider _paytronixProvider;
        /// <summary>
        /// Static, yet reassigned by every constructor call. GetNextCounter reads it, so a header
        /// can only be built after at least one instance has been constructed.
        /// </summary>
        private static Random _random;

        static Paytronix()
        {
            _giftWalletCode = -1;
            // Runs once per process and registers a certificate check for connections made through
            // ServicePointManager: a server certificate passes only when no SSL policy error was
            // reported. The handler is added to a global callback, so it also applies to other
            // HTTP traffic in the same process.
            ServicePointManager.ServerCertificateValidationCallback += (se, cert, chain, sslerror) =>
            {
                return sslerror == SslPolicyErrors.None;
            };
        }

        /// <summary>
        /// A null factory, or one that returns null, falls back to a NullLogger, so Logger is
        /// non-null right after construction. The provider is stored as given, without a null
        /// check.
        /// </summary>
        public Paytronix(ILoggerFactory loggerFactory, IPaytronixProvider _provider)
        {
            Logger = loggerFactory?.CreateLogger<Paytronix>() ?? new NullLogger<Paytronix>();
            _paytronixProvider = _provider;
            _random = new Random();
        }

        /// <summary>
        /// Builds the default PaytronixProvider from the same logger factory.
        /// </summary>
        public Paytronix(ILoggerFactory loggerFactory) : this(loggerFactory, new PaytronixProvider(loggerFactory))
        {
        }

        /// <summary>
        /// Reads the stored-value balance with one balanceInquiry call under the PX program id and
        /// writes it to transactionInfo.Balance. GetWalletCode runs even though the wallet code is
        /// not part of this request, so a balance check made before the code is loaded also pays
        /// for a loadMap round trip.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Balance), merchantAccountType, connectionProperties, transactionInfo);
            // Throws InvalidCastException when the caller passes any other ConnectionProperties
            // subtype; every operation here that contacts the service makes the same cast.
            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

			// Request built for the Balance Inquiry
			BalanceInquiryRequest request = new BalanceInquiryRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdPX, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                storeAndForward = false
            };

            // Process gift wallet code
            GetWalletCode(paytronixConnectionProperties, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber);

            BalanceInquiryResponse response = Process<BalanceInquiryRequest, BalanceInquiryResponse>(request, paytronixConnectionProperties,
                                                                                                         PathConstants.BalanceInquiry, ServiceConstants.Transaction);
            CheckResult(response);

            // decimal.Parse uses the current culture and throws if svCurrentBalance is null or not
            // numeric. It only runs after CheckResult has accepted the response.
            transactionInfo.Balance = decimal.Parse(response.svCurrentBalance);

            return true;
        }

        /// <summary>
        /// Takes two calls. A balanceInquiry under the PX program id reads the full balance. A
        /// voidAddRedeem under the SV program id then carries that balance in addWalletContents,
        /// with the caller's current ReferenceNumber as pxTransactionId. The amount argument is not
        /// used; the quantity sent is the balance just read.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card,
            decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            LogMethodInfo(nameof(CashOut), merchantAccountType, connectionProperties, transactionInfo);
            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

            // Request built for the Balance Inquiry (PX Card)
            BalanceInquiryRequest balanceRequest = new BalanceInquiryRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdPX, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                storeAndForward = false
            };

            // Process gift wallet code
            GetWalletCode(paytronixConnectionProperties, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber);

            // If this inquiry fails, CheckResult throws before any cash-out request is sent.
            BalanceInquiryResponse balanceResponse = Process<BalanceInquiryRequest, BalanceInquiryResponse>(balanceRequest, paytronixConnectionProperties,
				PathConstants.BalanceInquiry, ServiceConstants.Transaction);

            CheckResult(balanceResponse);

            decimal balance = decimal.Parse(balanceResponse.svCurrentBalance);

			// Request built for void
			VoidAddRedeemRequest request = new VoidAddRedeemRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdSV, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                pxTransactionId = transactionInfo.ReferenceNumber,
                storeAndForward = false
            };

			// Request built for the Cash Out (SV Card)
			walletContent wallet = new walletContent()
            {
                quantity = balance,
                walletCode = _giftWalletCode
            };

			// The wallet content is created only after GetWalletCode has run, because it copies
			// the int _giftWalletCode at construction; created earlier on a first call, it would
			// carry -1.
			request.addWalletContents.Add(wallet);

            VoidAddRedeemResponse response = Process<VoidAddRedeemRequest, VoidAddRedeemResponse>(request, paytronixConnectionProperties,
                                                                                                        PathConstants.VoidAddRedeem, ServiceConstants.Transaction);
            CheckResult(response);

            // Reply fields overwrite transactionInfo. ReferenceNumber now holds this cash-out's
            // own Paytronix transaction id, not the one that was sent.
            transactionInfo.AuthorizationCode = response.pxAuthCode;
            transactionInfo.Balance = decimal.Parse(response.svCurrentBalance);
            transactionInfo.CvvResult = CvvResult.None;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(response.maskedCardNumber);
            transactionInfo.ReferenceNumber = response.pxTransactionId.ToString();
            // Math.Abs drops any sign from svTransactionAmount, so "-25.00" and "25.00" both give
            // 25.00.
            cashedOutAmount = Math.Abs(decimal.Parse(response.svTransactionAmount));

            return true;
        }

        /// <summary>
        /// Callers get NotSupportedException; this processor has no custom display text.
        /// </summary>
        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Accepts only response codes 200 and 201. Any other code throws GiftCardException with
        /// the service message followed by the code in parentheses; for example, message "Declined"
        /// with code 400 becomes "Declined (400)".
        /// </summary>
        internal static void CheckResult(ResponseBase response)
        {
            if ((response.responseCode != 200) && (response.responseCode != 201))
            {
                throw new GiftCardException($"{response.responseMessage} ({response.responseCode})");
            }
        }

        /// <summary>
        /// Builds the headerInfo required by every Paytronix message. It holds the operator id, terminal id,
        /// merchant id, store code, pos transaction id (invoice number) and more. The <code>programId</code> is the External Program Id.
        /// </summary>
        public HeaderInfo GetHeaderInfo(IPaytronixConnectionProperties connectionProperties, string programId, int employeeId, int terminalId, string posTransactionId)
        {
            // Merchant and store come from the connection properties, SenderId is fixed, and
            // employee, terminal and invoice come from the caller. The timestamp is local time in
            // the current culture's default format. sequenceNumber is drawn fresh from
            // GetNextCounter, so two headers built for the same invoice still differ, as with
            // CashOut's two requests.
            return new HeaderInfo()
            {
                merchantId = connectionProperties.MerchantId,
                storeCode = connectionProperties.StoreCode,
                senderId = PaytronixIdConstants.SenderId,
                operatorId = employeeId.ToString(),
                posTransactionId = posTransactionId,
                programId = programId,
				// terminal Id
				terminalId = terminalId.ToString(),
                posTransactionDatetime = DateTime.Now.ToString(),
                // sequence number
                sequenceNumber = GetNextCounter()
            };
		}

        /// <summary>
        /// A non-empty Track2 means the card was swiped: only trackInfo is sent and
        /// printedCardNumber stays unset. A null or empty Track2 falls back to the keyed number in
        /// printedCardNumber, with swipeFlag false.
        /// </summary>
        public CardInfo GetCardInfo(IGiftCard card)
        {
            CardInfo cardInfo = new CardInfo();

            if (string.IsNullOrEmpty(card.Track2))
            {
                cardInfo.swipeFlag = false;
                cardInfo.printedCardNumber = card.Number;
            }
            else
            {
                cardInfo.swipeFlag = true;
                cardInfo.trackInfo = card.Track2;
            }

            return cardInfo;
        }

        /// <summary>
        /// Turns each public instance property of the request into a name/value string pair for
        /// ProcessGet. The dictionary is assigned only when ToDictionary finishes. Any failure,
        /// such as a null property value whose ToString throws, therefore yields the empty
        /// dictionary rather than a partial one, after the request type is logged.
        /// </summary>
        private Dictionary<string, string> GetParameters(object request, string requestType)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            try
            {
                parameters = request
                    .GetType()
                    .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .ToDictionary(param => param.Name, param => param.GetValue(request).ToString());
            }
            catch
            {
                Logger?.LogError($"Paytronix - Failed to get the parameters for {requestType}. Returning empty Dictionary");
            }

            return parameters;
        }

        /// <summary>
        /// Serializes into a memory buffer and decodes the bytes with Encoding.Default to get the
        /// JSON text that Process sends.
        /// </summary>
        private static string GetJsonString(DataContractJsonSerializer serializer, object obj)
        {
            MemoryStream ms = new MemoryStream();
            
            serializer.WriteObject(ms, obj);

            return Encoding.Default.GetString(ms.ToArray());
        }

        /// <summary>
        /// Joins two numbers as digits: the ticks (100 ns units) elapsed since 2000-01-01 by local
        /// clock, and a draw from 1 through 999998, because Next excludes its upper bound. There is
        /// no padding or separator, so ticks 1234 and a draw of 56 give "123456", and the length
        /// varies with the draw.
        /// </summary>
        public static string GetNextCounter()
        {
			// To Ticks since 2000-01-01, added with a randomizer from 1 to 999999
			return ((DateTime.Now - new DateTime(2000, 1, 1)).Ticks.ToString() + _random.Next(1, 999999).ToString());
		}

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Loads the gift wallet code through a loadMap call under the PX program id, reusing the
        /// caller's header values. A failed loadMap throws from CheckResult and aborts the calling
        /// operation before its own request goes out. When wallets is null or has no entry of
        /// walletType 4, nothing is stored and the next operation repeats the call.
        /// </summary>
        private void GetWalletCode(PaytronixConnectionProperties paytronixConnectionProperties, int employeeId, int terminalId, string posTransactionId)
        {
			// Check if the wallet code has already been retrieved.
			if (_giftWalletCode == -1)
            {
                // Check to see if wallet needs to be set
                Logger?.LogDebug("GetWalletCode: Wallet code not found. Creating a new one.");

                LoadMapRequest request = new LoadMapRequest()
                {
                    headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdPX, employeeId, terminalId, posTransactionId),
                    storeAndForward = false
                };

                LoadMapResponse response = Process<LoadMapRequest, LoadMapResponse>(request, paytronixConnectionProperties,
                                                                                    PathConstants.LoadMap, ServiceConstants.Transaction);
                CheckResult(response);

                // The ?. turns a missing wallets list into null, and if several wallets share
                // walletType 4, the first one in the reply wins.
                wallet wallet = response.wallets?.FirstOrDefault(i => i.walletType == 4);
                if (null != wallet)
                {
                    Logger?.LogDebug("GetWalletCode: Wallet(s) retrieved");
                    _giftWalletCode = wallet.walletCode;
                }
                else
                {
                    Logger?.LogDebug("GetWalletCode: No wallet(s) retrieved");
                }
            }
            else
            {
                Logger?.LogDebug("GetWalletCode: Wallet code exists");
            }
        }

        /// <summary>
        /// Reports only SupportsRefundOnExpiredCards as supported; every other option returns
        /// false.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            if (option == GiftProcessorOptions.SupportsRefundOnExpiredCards)
                return true;

            return false;
        }

        /// <summary>
        /// Activates the card and loads purchaseAmount onto it in one activateAdd call under the SV
        /// program id. The amount is sent as given, with no sign check.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Issue), merchantAccountType, connectionProperties, transactionInfo);

            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

            ActivateAddRequest request = new ActivateAddRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdSV, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                storeAndForward = false
            };

            // Process gift wallet code
            GetWalletCode(paytronixConnectionProperties, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber);

            // Created only after GetWalletCode, because walletCode takes the current value of
            // _giftWalletCode here; created earlier on a first call, it would hold -1.
            walletContent content = new walletContent()
            {
                quantity = purchaseAmount,
                walletCode = _giftWalletCode
            };

            request.addWalletContents.Add(content);

            ActivateAddResponse response = Process<ActivateAddRequest, ActivateAddResponse>(request, paytronixConnectionProperties,
                                                                                            PathConstants.ActivateAdd, ServiceConstants.Transaction);
            CheckResult(response);

            transactionInfo.AuthorizationCode = response.pxAuthCode;
            transactionInfo.Balance = decimal.Parse(response.svCurrentBalance);
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(response.maskedCardNumber);
            transactionInfo.ReferenceNumber = response.pxTransactionId.ToString();

            return true;
        }

        //
        // Methods
        //

        public RESP Process<REQ, RESP>(REQ request, IPaytronixConnectionProperties paytronixConnectionProperties,
                                     string requestType, string service)
		{
			// Creates a serializer for each type on every call. The request becomes JSON text, and
			// the provider returns the reply body as a string.
			DataContractJsonSerializer requestSerializer = new DataContractJsonSerializer(typeof(REQ));
			DataContractJsonSerializer responseSerializer = new DataContractJsonSerializer(typeof(RESP));
			string requestJsonString = GetJsonString(requestSerializer, request);
			// Exceptions from the provider are not caught here and reach the caller unchanged.
			string responseJsonString = _paytronixProvider.ProcessRequest(paytronixConnectionProperties, requestType, requestJsonString, service);

			// The reply text is re-encoded as UTF-16 bytes so the serializer can read it from a
			// stream.
			using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseJsonString)))
			{
				try
				{
					// Only a SerializationException, meaning the reply did not fit RESP's data
					// contract, is logged and replaced by CardProcessorCommunicationException with
					// a user-facing message. The raw reply text itself is not logged.
					return (RESP)responseSerializer.ReadObject(ms);
				}
				catch (System.Runtime.Serialization.SerializationException e)
				{
					Logger?.LogError(e, $"Error processing gift transaction: {e.Message}");
					throw new CardProcessorCommunicationException(UserMessages.UnexpectedApiResponse);
				}
			}
        }

        /// <summary>
        /// Same round trip as Process but over GET. Instead of a JSON body, GetParameters turns the
        /// request's public properties into string parameters, so REQ is only inspected by
        /// reflection. If that reflection fails, the request still goes out with an empty parameter
        /// set.
        /// </summary>
        public RESP ProcessGet<REQ, RESP>(REQ request, IPaytronixConnectionProperties paytronixConnectionProperties,
                                                    string requestType, string service)
        {
            DataContractJsonSerializer responseSerializer = new DataContractJsonSerializer(typeof(RESP));
            Dictionary<string, string> parameters = GetParameters(request, requestType);
            string responseJsonString = _paytronixProvider.ProcessGetRequest(paytronixConnectionProperties, requestType, service, parameters);

            using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(responseJsonString)))
            {
                try
                {
                    return (RESP)responseSerializer.ReadObject(ms);
                }
                catch (System.Runtime.Serialization.SerializationException e)
                {
                    Logger?.LogError(e, $"Error serializing GET request {requestType}: {e.Message}");
                    throw new CardProcessorCommunicationException(UserMessages.UnexpectedApiResponse);
                }
            }
        }

        /// <summary>
        /// Sends the refund to voidAddRedeem under the SV program id, with the amount in
        /// redeemWalletContents. Unlike Sale and CashOut, authorizedAmount is taken from
        /// svTransactionAmount as returned, sign included.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, 
            GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Refund), merchantAccountType, connectionProperties, transactionInfo);
            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

            VoidAddRedeemRequest request = new VoidAddRedeemRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdSV, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                storeAndForward = false
            };

            // Process gift wallet code
            GetWalletCode(paytronixConnectionProperties, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber);

            // A negative amount is made positive before it is sent, so -12.50 and 12.50 both send
            // 12.50.
            if (purchaseAmount < 0)
            {
                purchaseAmount = purchaseAmount * -1;
            }

            walletContent content = new walletContent()
            {
                quantity = purchaseAmount,
                walletCode = _giftWalletCode
            };

            request.redeemWalletContents.Add(content);

            VoidAddRedeemResponse response = Process<VoidAddRedeemRequest, VoidAddRedeemResponse>(request, paytronixConnectionProperties,
                                                                                                    PathConstants.VoidAddRedeem, ServiceConstants.Transaction);
            CheckResult(response);

            authorizedAmount = decimal.Parse(response.svTransactionAmount);
            transactionInfo.AuthorizationCode = response.pxAuthCode;
            transactionInfo.Balance = decimal.Parse(response.svCurrentBalance);
            transactionInfo.CvvResult = CvvResult.None;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(response.maskedCardNumber);
            transactionInfo.ReferenceNumber = response.pxTransactionId.ToString();

            return true;
        }

        /// <summary>
        /// Adds purchaseAmount through addRedeem under the SV program id, in addWalletContents;
        /// Sale uses the same path but fills redeemWalletContents. The amount is sent as given,
        /// with no sign normalization.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber,
                            decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(Reload), merchantAccountType, connectionProperties, transactionInfo);
            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

            AddRedeemRequest request = new AddRedeemRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdSV, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                storeAndForward = false
            };

            // Process gift wallet code
            GetWalletCode(paytronixConnectionProperties, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber);

            walletContent content = new walletContent()
            {
                quantity = purchaseAmount,
                walletCode = _giftWalletCode
            };

            request.addWalletContents.Add(content);

            AddRedeemResponse response = Process<AddRedeemRequest, AddRedeemResponse>(request, paytronixConnectionProperties,
                                                                                        PathConstants.AddRedeem, ServiceConstants.Transaction);
            CheckResult(response);

            transactionInfo.AuthorizationCode = response.pxAuthCode;
            transactionInfo.Balance = decimal.Parse(response.svCurrentBalance);
            transactionInfo.CvvResult = CvvResult.None;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(response.maskedCardNumber);
            transactionInfo.ReferenceNumber = response.pxTransactionId.ToString();

            return true;
        }

        /// <summary>
        /// Redeems purchaseAmount from the card through addRedeem under the SV program id, placing
        /// the amount in redeemWalletContents.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, 
            GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo(nameof(Sale), merchantAccountType, connectionProperties, transactionInfo);
            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

            AddRedeemRequest request = new AddRedeemRequest
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdSV, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                cardInfo = GetCardInfo(card),
                storeAndForward = false
            };

            authorizedAmount = 0.0m;

            // Process gift wallet code
            GetWalletCode(paytronixConnectionProperties, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber);

            walletContent content = new walletContent()
            {
                quantity = purchaseAmount,
                walletCode = _giftWalletCode
            };

            request.redeemWalletContents.Add(content);

            AddRedeemResponse response = Process<AddRedeemRequest, AddRedeemResponse>(request, paytronixConnectionProperties,
                                                                                        PathConstants.AddRedeem, ServiceConstants.Transaction);
            CheckResult(response);

            // Math.Abs reports the redeemed amount as positive whatever sign the reply uses, so
            // "-20.00" gives 20.00.
            authorizedAmount = Math.Abs(decimal.Parse(response.svTransactionAmount));
            transactionInfo.AuthorizationCode = response.pxAuthCode;
            transactionInfo.Balance = decimal.Parse(response.svCurrentBalance);
            transactionInfo.CvvResult = CvvResult.None;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(response.maskedCardNumber);
            transactionInfo.ReferenceNumber = response.pxTransactionId.ToString();

            return true;
        }

        /// <summary>
        /// Logs and returns false without contacting Paytronix; no cash-out reversal is sent.
        /// </summary>
        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidCashOut), merchantAccountType, connectionProperties, transactionInfo);
            return false;
        }

        /// <summary>
        /// Reverses an earlier transaction by the Paytronix id read from
        /// transactionInfo.ReferenceNumber. That field must still hold the original operation's id
        /// as integer text, or int.Parse throws. On success ReferenceNumber is overwritten with the
        /// reversal's own id, while Balance and MaskedCardNumber keep their old values.
        /// </summary>
        private bool VoidInternal(ConnectionProperties connectionProperties, string invoiceNumber, GiftCardTransactionInfo transactionInfo)
        {
            PaytronixConnectionProperties paytronixConnectionProperties = (PaytronixConnectionProperties)connectionProperties;

            ReversalRequest request = new ReversalRequest()
            {
                headerInfo = GetHeaderInfo(paytronixConnectionProperties, PaytronixIdConstants.ProgramIdSV, transactionInfo.EmployeeId, transactionInfo.TerminalId, invoiceNumber),
                pxTransactionId = int.Parse(transactionInfo.ReferenceNumber),
                storeAndForward = false
            };

            ReversalResponse response = Process<ReversalRequest, ReversalResponse>(request, paytronixConnectionProperties,
                                                                                    PathConstants.Reverse, ServiceConstants.Transaction);
            CheckResult(response);

            transactionInfo.AuthorizationCode = response.pxAuthCode;
            transactionInfo.CvvResult = CvvResult.None;
            transactionInfo.ReferenceNumber = response.pxTransactionId.ToString();

            return true;
        }

        /// <summary>
        /// Card and amount are ignored; the reversal relies only on the stored reference number.
        /// </summary>
        public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidIssue), merchantAccountType, connectionProperties, transactionInfo);
            return VoidInternal(connectionProperties, invoiceNumber, transactionInfo);
        }

        /// <summary>
        /// Same reversal path as VoidIssue; card and amount are unused.
        /// </summary>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, 
            string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidRefund), merchantAccountType, connectionProperties, transactionInfo);
            return VoidInternal(connectionProperties, invoiceNumber, transactionInfo);
        }

        /// <summary>
        /// Same reversal path as VoidIssue; card and amount are unused.
        /// </summary>
        public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidReload), merchantAccountType, connectionProperties, transactionInfo);
            return VoidInternal(connectionProperties, invoiceNumber, transactionInfo);
        }

        /// <summary>
        /// Same reversal path as VoidIssue; card and amount are unused.
        /// </summary>
        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
            string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo(nameof(VoidSale), merchantAccountType, connectionProperties, transactionInfo);
            return VoidInternal(connectionProperties, invoiceNumber, transactionInfo);
        }

        /// <summary>
        /// Writes a debug line with the operation name, account type, the connection's JsonSettings
        /// and the terminal id. connectionProperties and transactionInfo must be non-null, since
        /// both are dereferenced while the message is built.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            Logger?.LogDebug("Beginning logic for " + methodName + ": " + $"\n Merchant Account Type: {merchantAccountType}" +
                             "\n ConnectionProperty: " + connectionProperties.JsonSettings +
                             $"\n Credit Transaction Info: {transactionInfo.TerminalId}", transactionInfo?.TerminalTransactionNumber ?? 0);
        }
    }
}
