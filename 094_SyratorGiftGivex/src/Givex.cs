/*
 * Implements IProcessGiftCards against the Givex SOAP service. Each card operation casts the
 * connection properties to GivexConnectionProperties, builds an Identification and a request
 * object, and logs that request with sensitive elements masked. It then sends the request through
 * MakeRequest, logs the response and copies results such as auth code, balance and masked card
 * number into the caller's GiftCardTransactionInfo. MakeRequest sets the network policy: Givex
 * faults become GiftCardException, and timeouts or communication failures trigger an optional
 * reversal followed by one retry on the other address. The _usePrimaryAddress flag is instance
 * state, so a failover switch stays in force for later calls on the same object.
 */
using Syrator.Credit;
using Syrator.Gift.Givex.GivexSoapApi;
using Syrator.Payment.Givex;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.IO;
using System.ServiceModel;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using transPortTypeClient = Syrator.Gift.Givex.GivexSoapApi.transPortTypeClient;

namespace Syrator.Gift.Givex
{
    public class Givex : IProcessGiftCards
    {
        /// <summary>
        /// Never null after construction, because the constructor falls back to a NullLogger when
        /// the factory is null or returns null.
        /// </summary>
        private readonly ILogger<Givex> _logger;
        /// <summary>
        /// GetClient uses Addresses[0] when true and Addresses[1] when false. MakeRequest flips it
        /// on failover and nothing flips it back, so every later call on this instance starts on
        /// whichever address the last failover chose.
        /// </summary>
        private bool _usePrimaryAddress = true;
        /// <summary>
        /// Used for the open, send, receive and close timeouts alike in GetClient.
        /// </summary>
        private const int TimeoutSeconds = 20;

        public Givex(ILoggerFactory loggerFactory)
        {
            _logger = loggerFactory?.CreateLogger<Givex>() ?? new NullLogger<Givex>();
        }

        #region Public Interface Members
        /// <summary>
        /// Reads the card balance into transactionInfo.Balance. No reversal action is passed, since
        /// an inquiry changes nothing, so a timeout goes straight to the failover retry. Returns
        /// true whenever no exception escapes.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Balance", merchantAccountType, connectionProperties, transactionInfo);

            // The cast throws InvalidCastException if properties of another type are passed; every
            // card operation here has the same precondition.
            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            Balance result = null;
            GetBalance getBalance = new GetBalance
            {
                givexNumber = card.Number,
                id = identification
            };
            // The request is logged once, before sending, even if MakeRequest later resends it to
            // the other address.
            LogGivexRequestResponse("Balance", getBalance, true);
            MakeRequest(givexConnectionProperties, (client) => { result = client.GetBalance(getBalance); });

            LogGivexRequestResponse("Balance", result, false);

            transactionInfo.Balance = result.certBalance;

            return true;
        }

        /// <summary>
        /// Shared by all four void operations. It sends the original transaction's authorisation
        /// code, read from transactionInfo.ReferenceNumber, and then overwrites ReferenceNumber
        /// with the cancel's own code. The read must therefore happen before the writes below. No
        /// reversal action is supplied.
        /// </summary>
        private void Cancel(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Cancel", merchantAccountType, connectionProperties, transactionInfo);

            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            CancelResponse result = null;
            Cancel cancel = new Cancel
            {
                amount = purchaseAmount,
                authCode = transactionInfo.ReferenceNumber,
                givexNumber = card.Number,
                id = identification,
                reference = invoiceNumber
            };
            LogGivexRequestResponse("Cancel", cancel, true);
            MakeRequest(givexConnectionProperties, (client) => { result = client.Cancel(cancel); });

            LogGivexRequestResponse("Cancel", result, false);

            // The response code, converted to text, becomes both AuthorizationCode and
            // ReferenceNumber, so a later Cancel can read it back from ReferenceNumber.
            var authCode = result.authCode.ToString();
            transactionInfo.AuthorizationCode = authCode;
            transactionInfo.Balance = result.certBalance;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = authCode;
        }

        /// <summary>
        /// Sends a forced cash-back carrying the security code, and records the balance, auth code
        /// and security-code result. The paid-out amount reported in cashedOutAmount is taken from
        /// the response, not from the request.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            LogMethodInfo("CashOut", merchantAccountType, connectionProperties, transactionInfo);

            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            CashBackForcedResponse result = null;
            CashBackForced forcedCashBack = new CashBackForced
            {
                givexNumber = card.Number,
                id = identification,
                reference = invoiceNumber,
                securityCode = transactionInfo.SecurityCode
            };
            LogGivexRequestResponse("CashOut", forcedCashBack, true);
            MakeRequest(givexConnectionProperties, (client) => { result = client.CashBackForced(forcedCashBack); });

            LogGivexRequestResponse("CashOut", result, false);

            var authCode = result.authCode.ToString();
            transactionInfo.AuthorizationCode = authCode;
            transactionInfo.Balance = result.certBalance;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = authCode;
            transactionInfo.SecurityCodeResult = result.securityCode;

            cashedOutAmount = result.amount;

            return true;
        }

        /// <summary>
        /// Not supported by this processor; callers always get NotSupportedException.
        /// </summary>
        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends a Reversal for the same card, amount and invoice reference on the client that
        /// MakeRequest supplies. It is the reversalAction for Issue, Refund, Reload and Sale. The
        /// response is only logged, and any exception propagates into MakeRequest, which logs and
        /// swallows reversal failures.
        /// </summary>
        private void ExecuteReversal(transPortTypeClient client, Identification identification, string cardNumber, decimal amount, string invoiceNumber)
        {
            var reversal = new Reversal
            {
                amount = amount,
                givexNumber = cardNumber,
                id = identification,
                reference = invoiceNumber
            };
            LogGivexRequestResponse("ExecuteReversal", reversal, true);
            var result = client.Reversal(reversal);
            LogGivexRequestResponse("ExecuteReversal", result, false);
        }

        /// <summary>
        /// Builds a fresh SOAP client for each MakeRequest call, using a BasicHttpBinding in
        /// Transport security mode, so the address must be an https URI. The Uri constructor throws
        /// if the chosen address is malformed or null.
        /// </summary>
        private transPortTypeClient GetClient(GivexConnectionProperties givexConnectionProperties)
        {
            var timeSpan = new TimeSpan(0, 0, TimeoutSeconds);
            var basicHttpBinding = new BasicHttpBinding()
            {
                Name = "Givex",
                Security = { Mode = BasicHttpSecurityMode.Transport },
                ReceiveTimeout = timeSpan,
                SendTimeout = timeSpan,
                CloseTimeout = timeSpan,
                OpenTimeout = timeSpan
            };

            // Index 1 requires a second address. MakeRequest flips the flag only after checking
            // that Count > 1 and Addresses[1] is non-empty.
            var index = _usePrimaryAddress ? 0 : 1;
            var endpointAddress = new EndpointAddress(new Uri(givexConnectionProperties.Addresses[index]));

            return new transPortTypeClient(basicHttpBinding, endpointAddress);
        }

        /// <summary>
        /// Builds a new Identification per operation from the connection credentials, with the
        /// operator set to the employee id as text. The request and its reversal share the same
        /// instance.
        /// </summary>
        private Identification GetIdentification(GivexConnectionProperties givexConnectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            var identification = new Identification
            {
                language = "en",
                oper = transactionInfo.EmployeeId.ToString(),
                operPasswd = "",
                token = givexConnectionProperties.Token,
                user = givexConnectionProperties.UserId,
                userPasswd = givexConnectionProperties.Password,
            };

            return identification;
        }

        /// <summary>
        /// Not supported; always throws NotSupportedException.
        /// </summary>
        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reports exactly two capabilities, security codes and partial authorisation; every other
        /// option returns false.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            switch (option)
            {
                case GiftProcessorOptions.HasSecurityCode:
                case GiftProcessorOptions.SupportsPartialAuth:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Activates the card with purchaseAmount as its value. A reversal for the same amount is
        /// passed so that, after a timeout leaves the outcome unknown, the activation is backed out
        /// before the retry. Unlike the other value operations, it does not copy a balance.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Issue", merchantAccountType, connectionProperties, transactionInfo);

            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            ActivateResponse result = null;
            Activate giftActivation = new Activate
            {
                amount = purchaseAmount,
                givexNumber = card.Number,
                id = identification,
                reference = invoiceNumber
            };

            LogGivexRequestResponse("Issue", giftActivation, true);
            MakeRequest(
             givexConnectionProperties,
             (client) => { result = client.Activate(giftActivation); },
             (client) => { ExecuteReversal(client, identification, card.Number, purchaseAmount, invoiceNumber); });

            LogGivexRequestResponse("Issue", result, false);

            var authCode = result.authCode.ToString();
            transactionInfo.AuthorizationCode = authCode;
            transactionInfo.ReferenceNumber = authCode;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);

            return true;
        }

        /// <summary>
        /// This is the preferred way to make Givex calls to allow failover, otherwise all calls across all threads will need to be serialized.
        /// <b>NOTE: YOU CANNOT USE A REQUEST OBJECT MORE THAN ONCE. THEY ARE NOT REUSABLE AFTER THEY ARE USED. You must create a new one each time you need to make a call</b>
        /// </summary>
        /// <param name="connectionProperties">Connection details</param>
        /// <param name="requestAction">The primary action to make with Givex. Specify an action for executing the Givex request. This action should NOT be considered reusable!</param>
        /// <param name="reversalAction">The secondary action to make with Givex. Specify an action for executing a Givex reversal request - this is optional. The reversalAction action should NOT be considered reusable!</param>
        /// <param name="allowRetry">Sets whether retry is allowed</param>
        private void MakeRequest(GivexConnectionProperties connectionProperties, Action<transPortTypeClient> requestAction, Action<transPortTypeClient> reversalAction = null, bool allowRetry = true)
        {
            // Holds a timeout or communication failure. Handling happens after the using block, so
            // the failed client is disposed before the reversal and retry open new clients.
            Exception exception = null;
            using (var client = GetClient(connectionProperties))
            {
                try
                {
                    // On success the method returns at once, with no reversal and no retry.
                    CardProcessorCommunicationsHelper.HandleNetworkErrors(_logger, () => { requestAction(client); });
                    return;
                }
                catch (FaultException<GivexFaultMessage> fe)
                {
                    // FaultException<GivexFaultMessage> derives from CommunicationException, so
                    // this clause must stay ahead of that catch. A Givex fault is a definite
                    // answer: it is rethrown as GiftCardException carrying the fault's message,
                    // and both reversal and retry are skipped.
                    throw new GiftCardException(fe.Detail.message);
                }
                catch (TimeoutException te)
                {
                    // TimeoutException is not a CommunicationException, so it needs its own clause
                    // to reach the reversal and retry path.
                    exception = te;
                }
                catch (CommunicationException ce)
                {
                    exception = ce;
                }
            }

            if (exception != null)
            {
                // The reversal runs on the address that just failed, because the flag has not
                // flipped yet. It is passed allowRetry false and no reversal of its own, so it
                // gets exactly one attempt.
                if (reversalAction != null)
                {
                    try
                    {
                        // This is the crazy part where Givex doesn't give us the proper CommunicationException when the SecurityCode has an issue with the card...it gives a timeout 
                        // and because of that we don't know for sure when it was or wasn't applied...Givex gave us no method to determine if it was or it wasn't...Moving on...
                        // So this is us saying "try to reverse it, just in case it was set" in the cases where we thought it wouldn't come back AND hoping Givex handles the reversal for us if the
                        // issue was actually a connection/credit card problem and not a SecurityCode problem and the first request didn't make it
                        MakeRequest(connectionProperties, reversalAction, null, false);
                    }
                    catch (Exception e)
                    {
                        // Reversal errors are logged and dropped, so the original failure still
                        // drives the retry or the throw below.
                        _logger.LogError(e, "Reversal failed");
                    }
                }

                // if we should retry with the other address
                if (allowRetry && connectionProperties.Addresses.Count > 1 && !string.IsNullOrEmpty(connectionProperties.Addresses[1])
                        && connectionProperties.Addresses[0] != connectionProperties.Addresses[1])    // if addresses are same, no reason to retry
                {
                    // Example: with Addresses [A, B] and the flag true, A times out, the flag
                    // becomes false, and the request is resent to B with no reversal and
                    // allowRetry false. If B also fails, the inner call throws
                    // CardProcessorCommunicationException, and the flag stays false.
                    _usePrimaryAddress = !_usePrimaryAddress;
                    MakeRequest(connectionProperties, requestAction, null, false);
                    return;
                }

                // Reached when there is a single address, an empty second address or two equal
                // addresses, or when this call is itself a reversal or a retry. Only the original
                // exception's message is kept.
                throw new CardProcessorCommunicationException(exception.Message);
            }
        }

        /// <summary>
        /// Sends MerchandiseCredit with the amount negated: purchaseAmount 25.00 goes out as
        /// -25.00, and the reversal also uses -25.00. authorizedAmount reports the requested
        /// purchaseAmount, not a value from the response.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo("Refund", merchantAccountType, connectionProperties, transactionInfo);

            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            MerchandiseCreditResponse result = null;
            MerchandiseCredit merchandiseCredit = new MerchandiseCredit
            {
                amount = -purchaseAmount,
                givexNumber = card.Number,
                id = identification,
                reference = invoiceNumber
            };

            LogGivexRequestResponse("Refund", merchandiseCredit, true);
            MakeRequest(
                givexConnectionProperties,
                (client) => { result = client.MerchandiseCredit(merchandiseCredit); },
                (client) => { ExecuteReversal(client, identification, card.Number, -purchaseAmount, invoiceNumber); });

            LogGivexRequestResponse("Refund", result, false);

            var authCode = result.authCode.ToString();
            transactionInfo.AuthorizationCode = authCode;
            transactionInfo.Balance = result.certBalance;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = authCode;

            authorizedAmount = purchaseAmount;

            return true;
        }

        /// <summary>
        /// Adds purchaseAmount to the card through Increment, with the security code. It uses the
        /// same reversal-on-timeout path as Issue and Sale and records the balance and
        /// security-code result.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            LogMethodInfo("Reload", merchantAccountType, connectionProperties, transactionInfo);

            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            IncrementResponse result = null;
            Increment increment = new Increment
            {
                amount = purchaseAmount,
                givexNumber = card.Number,
                id = identification,
                reference = invoiceNumber,
                securityCode = transactionInfo.SecurityCode
            };

            LogGivexRequestResponse("Reload", increment, true);
            MakeRequest(givexConnectionProperties,
                    (client) => { result = client.Increment(increment); },
                    (client) => { ExecuteReversal(client, identification, card.Number, purchaseAmount, invoiceNumber); });

            LogGivexRequestResponse("Reload", result, false);

            var authCode = result.authCode.ToString();
            transactionInfo.AuthorizationCode = authCode;
            transactionInfo.Balance = result.certBalance;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = authCode;
            transactionInfo.SecurityCodeResult = result.securityCode;

            return true;
        }

        /// <summary>
        /// Redeems through RedeemForced with the security code. authorizedAmount is taken from
        /// result.amount rather than purchaseAmount, so any difference between the requested and
        /// redeemed amounts reaches the caller.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            LogMethodInfo("Sale", merchantAccountType, connectionProperties, transactionInfo);

            GivexConnectionProperties givexConnectionProperties = (GivexConnectionProperties)connectionProperties;
            Identification identification = GetIdentification(givexConnectionProperties, transactionInfo);
            RedeemForcedResponse result = null;
            RedeemForced redeemForced = new RedeemForced
            {
                amount = purchaseAmount,
                givexNumber = card.Number,
                id = identification,
                reference = invoiceNumber,
                securityCode = transactionInfo.SecurityCode
            };

            LogGivexRequestResponse("Sale", redeemForced, true);
            MakeRequest(givexConnectionProperties,
                (client) => { result = client.RedeemForced(redeemForced); },
                (client) => { ExecuteReversal(client, identification, card.Number, purchaseAmount, invoiceNumber); });

            LogGivexRequestResponse("Sale", result, false);

            var authCode = result.authCode.ToString();
            transactionInfo.AuthorizationCode = authCode;
            transactionInfo.Balance = result.certBalance;
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = authCode;
            transactionInfo.SecurityCodeResult = result.securityCode;

            authorizedAmount = result.amount;

            return true;
        }

        /// <summary>
        /// Passes the cash-out amount to Cancel unchanged; all results land in transactionInfo
        /// through Cancel.
        /// </summary>
        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            Cancel(merchantAccountType, connectionProperties, invoiceNumber, cashOutAmount, card, transactionInfo);
            return true;
        }

        /// <summary>
        /// Passes purchaseAmount to Cancel as given, with no sign adjustment.
        /// </summary>
        public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            Cancel(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, card, transactionInfo);
            return true;
        }

        /// <summary>
        /// A refund amount may arrive negative, mirroring the negated amount Refund sends. The sign
        /// is dropped, so Cancel receives a non-negative amount: -25.00 becomes 25.00.
        /// </summary>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            if (purchaseAmount < 0)
                purchaseAmount = -purchaseAmount;

            Cancel(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, card, transactionInfo);
            return true;
        }

        /// <summary>
        /// Like VoidIssue, passes purchaseAmount to Cancel as given.
        /// </summary>
        public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            Cancel(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, card, transactionInfo);
            return true;
        }

        /// <summary>
        /// Applies the same sign rule as VoidRefund before cancelling, so -12.50 is sent as 12.50.
        /// </summary>
        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            if (purchaseAmount < 0)
                purchaseAmount = -purchaseAmount;

            Cancel(merchantAccountType, connectionProperties, invoiceNumber, purchaseAmount, card, transactionInfo);
            return true;
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Writes a Debug-level entry log with the operation name, account type, the connection's
        /// JsonSettings text and the terminal id. The terminal transaction number is passed as a
        /// logger argument.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, GiftCardTransactionInfo transactionInfo)
        {
            _logger?.LogDebug($"Beginning logic for {methodName}: " +
                $"\n Merchant Account Type: {merchantAccountType}" +
                $"\n ConnectionProperty: {connectionProperties.JsonSettings}" +
                $"\n Credit Transaction Info: {transactionInfo.TerminalId}",
                transactionInfo?.TerminalTransactionNumber);
        }

        /// <summary>
        /// Serializes a request or response with XmlSerializer for T, masks sensitive elements, and
        /// logs the result at Information level. Any exception is logged with its message and never
        /// rethrown, so a logging problem cannot fail a transaction.
        /// </summary>
        private void LogGivexRequestResponse<T>(string methodName, T response, bool isRequest)
        {
            try
            {
                // The serializer is built from the static type T, so the generic argument chosen
                // at each call decides the XML root element.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
                using (StringWriter textWriter = new StringWriter())
                {
                    xmlSerializer.Serialize(textWriter, response);
                    // The backreference \1 makes the closing tag match the opening one. For
                    // example, <token>solmeren</token> becomes <token>***</token>. Only these five
                    // elements are masked; user is logged as it is.
                    var logText = Regex.Replace(textWriter.ToString(), "<(userPasswd|operPasswd|token|securityCode|givexNumber)>[^<]*</\\1>", "<$1>***</$1>");
                    _logger?.LogInformation("Givex " + (isRequest ? "request" : "response") + " for " + methodName + ": \n" + logText);
                }
            }
            catch (Exception e)
            {
                _logger?.LogInformation("Exception logging Givex " + (isRequest ? "request" : "response") + " for " + methodName + ": \n" + e.Message);
            }

        }
        #endregion
    }
}
