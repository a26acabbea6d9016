/*
 * Sends gift card operations to a Valutec SOAP web service and copies the results into a
 * GiftCardTransactionInfo. The operations are balance, sale, refund, issue, reload, cash out and
 * voids. Each public operation casts the connection properties, logs the method and a masked
 * request, and runs one SOAP call through MakeRequest. It turns timeout and communication errors
 * into CardProcessorCommunicationException, logs the response as XML, throws GiftCardException
 * when the reply is not authorized, and then parses the returned amounts. MakeRequest picks the
 * endpoint from the _usePrimaryAddress field and can switch once to the second address. The field
 * stays switched, so later calls on the same instance keep using the address chosen last. CashOut
 * runs Balance first, and all four void operations share VoidInternal.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;
using Syrator.Credit;
using Syrator.Gift.Valutec.ValuetecApi;
using Microsoft.Extensions.Logging;
using Syrator.Payment.Valutec;

namespace Syrator.Gift.Valutec
{
    /// <summary>
    /// The only mutable state is the endpoint choice in _usePrimaryAddress, so every operation
    /// called on one instance shares the same current address.
    /// </summary>
    public class Valutec : IProcessGiftCards
    {
        public ILogger<Valutec> Logger { get; set; }

        public Valutec(ILoggerFactory loggerFactory)
        {
            // With a null factory, or a factory that returns null, the logger falls back to
            // NullLogger, so Logger is non-null after construction.
            Logger = loggerFactory?.CreateLogger<Valutec>() ?? new Microsoft.Extensions.Logging.Abstractions.NullLogger<Valutec>();
        }
        #region IProcessGiftCards Implementations

        /// <summary>
        /// Sets the balance to the -0.1 marker before calling the service, so any thrown failure
        /// leaves that marker in place. Only an authorized reply replaces it with the parsed
        /// balance. The account number comes from GetAccountNumber, using the card's Cvv as the
        /// PIN.
        /// </summary>
        public bool Balance(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("Balance", merchantAccountType, connectionProperties, transactionInfo);

            var hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;

            transactionInfo.Balance = -.1M;

            TransactionResponse response = null;
            // Logs the request before the call with the same arguments the SOAP call will use. The
            // client key and account number are masked by LogValutecRequest.
            this.LogValutecRequest("Balance", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);
            try
            {
                // The lambda writes the reply into the captured response variable. If MakeRequest
                // fails over and runs the lambda a second time, the reply from the backup address
                // is the one kept.
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_CardBalance(hypercomConnectionProperties.ClientKey, this.GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                // EndpointNotFoundException derives from CommunicationException, so a failover
                // that also fails, or a case with no usable backup, ends up here. It is rethrown
                // as CardProcessorCommunicationException carrying the original message.
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            
            this.LogValutecResponse("Balance", response);
            // A declined reply throws with the processor's ErrorMsg text and leaves
            // transactionInfo.Balance at -0.1.
            if(!response.Authorized)
            {
                throw new GiftCardException(response.ErrorMsg);
            }
            // decimal.Parse uses the current culture and throws on an empty or non-numeric Balance
            // string, even after an authorized reply.
            transactionInfo.Balance = decimal.Parse(response.Balance);
            return true;
        }

        /// <summary>
        /// Cashes out the card's whole balance. The amount parameter is overwritten by the balance
        /// returned from Balance before the cash out request is built, so the value the caller
        /// passes does not reach the service.
        /// </summary>
        public bool CashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal amount, GiftCardTransactionInfo transactionInfo, out decimal cashedOutAmount)
        {
            this.LogMethodInfo("CashOut", merchantAccountType, connectionProperties, transactionInfo);

            TransactionResponse response = null;

            ValutecConnectionProperties hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;
            
            try
            {
                // A Balance failure throws from inside Balance, so no cash out request is sent. A
                // successful Balance call also writes the current balance into transactionInfo.
                this.Balance(merchantAccountType, connectionProperties, invoiceNumber, card, transactionInfo);
                // The balance becomes the requested amount. For example, a balance of 17.5 is sent
                // as "17.50" through ToString("F2").
                amount = transactionInfo.Balance;

                this.LogValutecRequest("CashOut", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);
                // The cash out call takes no program type, and it passes an empty PIN.
                // GetAccountNumber therefore sends Track2 if present, otherwise the bare card
                // number, without "=pin".
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_CashOut(hypercomConnectionProperties.ClientKey, this.GetTerminalId(merchantAccountType, hypercomConnectionProperties), this.GetAccountNumber(card, ""), amount.ToString("F2"), null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                // These two handlers put the error text only into the warning log. The thrown
                // CardProcessorCommunicationException carries no message, unlike the other
                // operations.
                Logger?.LogWarning($"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException();
            }
            catch (CommunicationException ex)
            {
                Logger?.LogWarning($"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException();
            }

            this.LogValutecResponse("CashOut", response);
            if (!response.Authorized)
            {
                throw new GiftCardException(response.ErrorMsg);
            }
                        
            transactionInfo.AuthorizationCode = response.AuthorizationCode;
            transactionInfo.Balance = decimal.Parse(response.Balance);
            // The masked number is always built from card.Number, even when the request was sent
            // using Track2 data.
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.AuthorizationCode;
            // The amount actually paid out is read from the reply's Refund field, not from the
            // requested amount.
            cashedOutAmount = decimal.Parse(response.Refund);
            return true;
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public string[] FormatCustomDisplayIntoIndividualLines(string output)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Chooses what goes in the account number field. Non-empty Track2 data wins. Otherwise a
        /// non-empty PIN is appended after "=", for example number "6000" with PIN "12" gives
        /// "6000=12". With neither, only the card number is sent.
        /// </summary>
        private string GetAccountNumber(IGiftCard card, string pin)
        {
            if (!string.IsNullOrEmpty(card.Track2)) return card.Track2;
            if (!string.IsNullOrEmpty(pin)) return card.Number + "=" + pin;
            return card.Number;
        }

        /// <summary>
        /// Builds a fresh SOAP client for each request. When toggleEndPoint is true, it flips the
        /// shared _usePrimaryAddress field first, so the switch lasts beyond this request.
        /// </summary>
        private ValutecWSSoapClient GetSoapClient(ValutecConnectionProperties hypercomConnectionProperties, bool toggleEndPoint)
        {
            if(toggleEndPoint)
            {
                _usePrimaryAddress = !_usePrimaryAddress;
            }

            // Transport security mode needs an https address. A plain http entry in Addresses
            // makes client creation or the call fail.
            var customBinding = new BasicHttpBinding
            {
                Name = "Valutec",
                Security =
                {
                    Mode = BasicHttpSecurityMode.Transport
                }
            };

            // Index 0 is the primary address and index 1 the backup. When the field is false,
            // Addresses must hold at least two entries or the indexer throws.
            int useAddressIndex = _usePrimaryAddress ? 0 : 1;
            var endPointAddress = new EndpointAddress(new Uri(hypercomConnectionProperties.Addresses[useAddressIndex]));

            return new ValutecWSSoapClient(customBinding, endPointAddress);
        }

        /// <summary>
        /// Primary accounts use TerminalId and Ecommerce accounts use ECommerceTerminalId. Any
        /// other account type sends an empty terminal id.
        /// </summary>
        private string GetTerminalId(MerchantAccountType merchantAccountType, ValutecConnectionProperties connectionProperties)
        {
            switch (merchantAccountType)
            {
                case MerchantAccountType.Primary:
                    return connectionProperties.TerminalId;
                case MerchantAccountType.Ecommerce:
                    return connectionProperties.ECommerceTerminalId;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Always throws NotImplementedException.
        /// </summary>
        public string GetTranslatedCardNumber(IGiftCard card)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reports exactly two supported options, ManualKeyId and Track2LuhnReversed. Every other
        /// option returns false.
        /// </summary>
        public bool HasOption(GiftProcessorOptions option)
        {
            return option == GiftProcessorOptions.ManualKeyId || option == GiftProcessorOptions.Track2LuhnReversed;
        }

        /// <summary>
        /// Runs one SOAP action against the current address and closes the client afterwards. Only
        /// EndpointNotFoundException triggers a single retry on the other address. Every other
        /// exception closes the client and is rethrown unchanged, and the calling operation then
        /// maps it.
        /// </summary>
        private void MakeRequest(ValutecConnectionProperties connectionProperties, Action<ValutecWSSoapClient> requestAction)
        {
            var client = this.GetSoapClient(connectionProperties, false);
            try
            {
                // The action stores its reply in the caller's captured variable, so MakeRequest
                // itself returns nothing.
                requestAction(client);
                // The client is closed after a successful call. If Close throws, the general
                // handler below closes the client again and rethrows.
                client.Close();
            }
            catch (EndpointNotFoundException)
            {
                // The unreachable client is closed before deciding whether a retry is possible.
                client.Close();

                // Only fail over if we have a good backup address
                if (connectionProperties.Addresses.Count != 2 ||
                    string.IsNullOrEmpty(connectionProperties.Addresses[1]) ||
                    connectionProperties.Addresses[0] == connectionProperties.Addresses[1])
                {
                    // A bare throw keeps the original EndpointNotFoundException and its stack
                    // trace for the caller. This happens when there are not exactly two addresses,
                    // the second is empty, or both are the same.
                    throw;
                }

                // Switch the client to the backup address
                client = this.GetSoapClient(connectionProperties, true);

                // Retry the request with the backup address, but don't swallow an error if it happens again
                try
                {
                    // The retry uses the address just switched to. The switch stays in effect even
                    // if this retry fails, so the next operation starts from the backup address.
                    requestAction(client);
                }
                finally
                {
                    // The retry client is closed whether or not the retry succeeds, and any retry
                    // error still reaches the caller.
                    client.Close();
                }
            }
            catch (Exception)
            {
                // TimeoutException and CommunicationException other than EndpointNotFoundException
                // also pass through here. They are rethrown for the calling operation to convert.
                client.Close();
                throw;
            }
        }

        /// <summary>
        /// Charges purchaseAmount to the card. The amount reported back can be smaller when the
        /// reply reports a CardAmountUsed value.
        /// </summary>
        public bool Sale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            this.LogMethodInfo("Sale", merchantAccountType, connectionProperties, transactionInfo);

            var hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;

            // authorizedAmount and the transactionInfo fields are reset before the call. A thrown
            // failure then leaves -0.1 amounts and empty strings instead of values from an earlier
            // use of the same object.
            authorizedAmount = -.1M;

            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.Balance = -.1M;
            transactionInfo.CvvResult = CvvResult.NA;
            transactionInfo.MaskedCardNumber = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;

            TransactionResponse response = null;

            this.LogValutecRequest("Sale", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);

            try
            {
                // The purchase amount is sent with two decimals, for example 12.5 becomes "12.50".
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_Sale( hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), purchaseAmount.ToString("F2"), null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }

            this.LogValutecResponse("Sale", response);
            if (!response.Authorized)
            {
                throw new GiftCardException(response.ErrorMsg);
            }

            // Defaults to the full purchase amount, then replaces it with CardAmountUsed when the
            // reply has one. For example, a 50.00 sale where the card covered 20.00 reports 20.
            authorizedAmount = purchaseAmount;
            if (!string.IsNullOrEmpty(response.CardAmountUsed))
            {
                authorizedAmount = decimal.Parse(response.CardAmountUsed);
            }
            // An authorized reply that used 0 of the card is treated as a failure and throws with
            // the resource message. In that case transactionInfo keeps its reset values.
            if (authorizedAmount == 0) throw new GiftCardException(Syrator.Gift.Valutec.Properties.Resources.AuthorizedAmountZeroDollars);

            transactionInfo.AuthorizationCode = response.AuthorizationCode;
            // The remaining card balance is parsed from the reply. An empty or non-numeric value
            // throws here, after the sale was authorized.
            transactionInfo.Balance = decimal.Parse(response.Balance);
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.AuthorizationCode;
            return true;
        }

        /// <summary>
        /// Returns money to the card by sending an add-value request with the negated amount.
        /// Unlike Sale, it does not reject a zero CardAmountUsed.
        /// </summary>
        public bool Refund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, DateTime businessDate, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo, out decimal authorizedAmount)
        {
            this.LogMethodInfo("Refund", merchantAccountType, connectionProperties, transactionInfo);

            var hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;

            transactionInfo.AuthorizationCode = string.Empty;
            transactionInfo.ReferenceNumber = string.Empty;
            transactionInfo.MaskedCardNumber = string.Empty;
            authorizedAmount = -.1M;
            // Balance and authorizedAmount use the same -0.1 marker as Sale, so a failed refund is
            // recognizable.
            transactionInfo.Balance = -.1M; //added for defult value

            TransactionResponse response = null;

            this.LogValutecRequest("Refund", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);

            try
            {
                // The amount is negated before formatting, for example purchaseAmount 12.5 is sent
                // as "-12.50".
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_AddValue(hypercomConnectionProperties.ClientKey, this.GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), (-1.0M * purchaseAmount).ToString("F2"), null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }

            this.LogValutecResponse("Refund", response);
            if (!response.Authorized)
            {
                throw new GiftCardException(response.ErrorMsg);
            }

            // As in Sale, CardAmountUsed replaces the requested amount when present.
            authorizedAmount = purchaseAmount;
            if (!string.IsNullOrEmpty(response.CardAmountUsed))
            {
                authorizedAmount = decimal.Parse(response.CardAmountUsed);
            }

            transactionInfo.AuthorizationCode = response.AuthorizationCode;
            transactionInfo.Balance = decimal.Parse(response.Balance);
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.AuthorizationCode;
            return true;
        }

        /// <summary>
        /// Activates the card with purchaseAmount as its starting value. Unlike Sale and Refund,
        /// transactionInfo fields are not reset first, so a failure leaves whatever values they
        /// already held.
        /// </summary>
        public bool Issue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("Issue", merchantAccountType, connectionProperties, transactionInfo);

            var hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;

            TransactionResponse response = null;

            this.LogValutecRequest("Issue", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift,  this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);
            try
            {
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_ActivateCard(hypercomConnectionProperties.ClientKey, this.GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), purchaseAmount.ToString("F2"), null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            this.LogValutecResponse("Issue", response);
            if(!response.Authorized)
            {
                throw new GiftCardException(response.ErrorMsg);
            }
            transactionInfo.AuthorizationCode = response.AuthorizationCode;
            // The balance after activation is parsed from the reply, as in the other operations.
            transactionInfo.Balance = decimal.Parse(response.Balance);
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.AuthorizationCode;
            return true;
        }

        /// <summary>
        /// Adds value with the positive purchase amount through the same AddValue call that Refund
        /// uses with a negative amount.
        /// </summary>
        public bool Reload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("Reload", merchantAccountType, connectionProperties, transactionInfo);

            var hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;

            TransactionResponse response = null;

            this.LogValutecRequest("Reload", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);
            try
            {
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_AddValue(hypercomConnectionProperties.ClientKey, this.GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), purchaseAmount.ToString("F2"), null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            this.LogValutecResponse("Reload", response);
            if(!response.Authorized)
            {
                throw new GiftCardException(response.ErrorMsg);
            }
            transactionInfo.AuthorizationCode = response.AuthorizationCode;
            transactionInfo.Balance = decimal.Parse(response.Balance);
            transactionInfo.MaskedCardNumber = CardHelper.MaskGiftCardNumber(card.Number);
            transactionInfo.ReferenceNumber = response.AuthorizationCode;
            return true;
        }

        /// <summary>
        /// Always throws NotSupportedException, so a cash out cannot be voided through this class.
        /// </summary>
        public bool VoidCashOut(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal cashOutAmount, GiftCardTransactionInfo transactionInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Voids an earlier transaction, identified by transactionInfo.AuthorizationCode. The
        /// caller must leave the code from the original reply in that field. On success it returns
        /// true without changing any transactionInfo field.
        /// </summary>
        private bool VoidInternal(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            var hypercomConnectionProperties = (ValutecConnectionProperties)connectionProperties;

            TransactionResponse response = null;
            this.LogValutecRequest("VoidInternal", hypercomConnectionProperties.ClientKey, GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), null, invoiceNumber);
            try
            {
                // Both the card account number and the stored authorization code go in the void
                // request. The amount parameter is not sent.
                this.MakeRequest(hypercomConnectionProperties,
                    client => { response = client.Transaction_Void( hypercomConnectionProperties.ClientKey, this.GetTerminalId(merchantAccountType, hypercomConnectionProperties), ProgramType.Gift, this.GetAccountNumber(card, transactionInfo.Cvv), transactionInfo.AuthorizationCode, null, invoiceNumber); });
            }
            catch (TimeoutException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                Logger.LogWarning(ex, $"Error processing gift transaction: {ex.Message}");
                throw new CardProcessorCommunicationException(ex.Message);
            }
            this.LogValutecResponse("VoidInternal", response);
            if (!response.Authorized)
            {
                // A declined void throws GiftCardException with the processor's message, like the
                // other operations.
                throw new GiftCardException(response.ErrorMsg);
            }

            return true;
        }

        /// <summary>
        /// Logs the method name and then uses the shared void path.
        /// </summary>
        public bool VoidIssue(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("VoidIssue", merchantAccountType, connectionProperties, transactionInfo);

            return this.VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        /// <summary>
        /// Same as VoidIssue apart from the name logged.
        /// </summary>
        public bool VoidReload(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, decimal purchaseAmount, IGiftCard card, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("VoidReload", merchantAccountType, connectionProperties, transactionInfo);
            return this.VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        /// <summary>
        /// Same void path, with the card and amount parameters in a different order in the
        /// signature.
        /// </summary>
        public bool VoidRefund(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("VoidRefund", merchantAccountType, connectionProperties, transactionInfo);

            return this.VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        /// <summary>
        /// Voids a sale through the same void path, keyed by the authorization code stored in
        /// transactionInfo.
        /// </summary>
        public bool VoidSale(MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties, string invoiceNumber, IGiftCard card, decimal purchaseAmount, GiftCardTransactionInfo transactionInfo)
        {
            this.LogMethodInfo("VoidSale", merchantAccountType, connectionProperties, transactionInfo);
            return this.VoidInternal(merchantAccountType, connectionProperties, invoiceNumber, card, purchaseAmount, transactionInfo);
        }

        #endregion IProcessGiftCards Implementations

        /// <summary>
        /// Starts on the primary address and is flipped only by GetSoapClient during a failover. It
        /// is never reset back to true, so after a failover every later call begins on the backup
        /// address.
        /// </summary>
        private bool _usePrimaryAddress = true;

        /// <summary>
        /// Writes a debug entry with the account type, the connection settings JSON and the
        /// transaction info's terminal id. TerminalTransactionNumber is passed as a format
        /// argument, and 0 is used when it is unavailable.
        /// </summary>
        private void LogMethodInfo(string methodName, MerchantAccountType merchantAccountType, ConnectionProperties connectionProperties,
                                   GiftCardTransactionInfo transactionInfo)
        {

            Logger?.LogDebug("Beginning logic for " + methodName + ": " +
                                 $"\n Merchant Account Type: {merchantAccountType}" +
                                 "\n ConnectionProperty: " + connectionProperties.JsonSettings + 
                                 $"\n Credit Transaction Info: {transactionInfo.TerminalId}",
                             transactionInfo?.TerminalTransactionNumber ?? 0);
        }

        /// <summary>
        /// Logs request fields at information level. The client key and card account number go
        /// through MaskSecret. Every caller passes null for ServerID.
        /// </summary>
        private void LogValutecRequest(string methodName, string ClientKey, string TerminalID,
            ProgramType ProgramType,
            string CardNumber,
            string ServerID,
            string Identifier)
        {
            Logger?.LogInformation("Valutec request for " + methodName + ": "
                                 + "\n ClientKey: " + MaskSecret(ClientKey)
                                 + "\n TerminalID: " + TerminalID
                                 + $"\n ProgramType: {ProgramType}"
                                 + "\n CardNumber: " + MaskSecret(CardNumber)
                                 + "\n ServerID: " + ServerID
                                 + "\n Identifier: " + Identifier);
        }

        /// <summary>
        /// Keeps the length and hides every character. For example, "SOLMEREN123" becomes "******". Null
        /// and empty values are logged as they are.
        /// </summary>
        private static string MaskSecret(string value)
        {
            // Replaces each character with '*', so the output has the same length as the input.
            // For example, "abcd" becomes "****". Null and empty values pass through.
            return string.IsNullOrEmpty(value) ? value : new string('*', value.Length);
        }

        /// <summary>
        /// Serializes the whole reply to XML and logs it at information level. Each operation calls
        /// it before checking Authorized, so declined replies are logged too.
        /// </summary>
        private void LogValutecResponse(string methodName, TransactionResponse response)
        {
            // A new XmlSerializer is built on every call to log a TransactionResponse.
            var serializer = new XmlSerializer(typeof(TransactionResponse));
            using (var sw = new StringWriter())
            {
                serializer.Serialize(sw, response);
                Logger?.LogInformation("Valutec response for " + methodName + ": \n" + sw);
            }
        }
    }
}
