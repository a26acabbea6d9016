/*
 * Sends Mercury credit and gift transactions through the DSIClientX COM component or the SOAP web
 * service, and builds the Account and Admin XML nodes that subclasses put into those transactions.
 * ProcessTransaction is the entry point: its first call runs Initialize with that call's
 * connection properties to create the endpoints and SOAP client, and later calls reuse them. On a
 * communication failure or timeout, the web service path retries once, with SwitchServer logging a
 * warning and replacing the client with one for the other endpoint. The client, the current
 * address number and the endpoints persist across calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Syrator.Credit;
using Microsoft.Extensions.Logging;
using Syrator.Collections.Generic;

namespace Syrator.Payment.Mercury
{
    public class MercuryBase : IDisposable
    {
        #region Declarations
        /// <summary>
        /// Sent as the Memo element of every Admin node through GetInterfaceVersion.
        /// </summary>
        private static readonly string _interfaceVersion = "BMI - Version 1.1.0";
        /// <summary>
        /// Thirty seconds, applied to the open, send, receive and close timeouts of the web service
        /// binding.
        /// </summary>
        private static readonly TimeSpan _webServiceTimeout = new TimeSpan(0, 0, 30);
        private BasicHttpBinding _bindingMPS;
        private MercuryPay.wsSoapClient _client;
        private EndpointAddress _endPointAddress1;
        private EndpointAddress _endPointAddress2;
        /// <summary>
        /// Set once Initialize returns; connection properties passed to later calls do not rebuild
        /// the endpoints or the client.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// 1 means the primary endpoint and 2 the secondary; SwitchServer flips it and nothing
        /// resets it, so later calls start on whichever server was used last.
        /// </summary>
        private int _currentAddressNumber = 1;
        protected bool _mercuryDevEnvironmentUsed;
        #endregion

        #region Constructor / IDisposable / Destructor
        public MercuryBase()
        {
            // A missing or empty setting leaves the flag false; text that bool.Parse cannot read
            // makes the constructor throw.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["MercuryDevEnvironment"]))
            {
                _mercuryDevEnvironmentUsed = bool.Parse(ConfigurationManager.AppSettings["MercuryDevEnvironment"]);
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Disposes the current client, which may be a replacement made by SwitchServer, and drops
        /// the reference; nothing is released when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ((IDisposable)_client)?.Dispose();
                _client = null;
            }
        }
        #endregion
        /// <summary>
        /// Receives failover warnings from SwitchServer and is passed to HandleNetworkErrors, so it
        /// needs to be set before web service transactions run.
        /// </summary>
        public ILogger Logger { get; set; }

        #region Properties
        protected TimeSpan WebServiceTimeout => _webServiceTimeout;
        #endregion

        #region Methods      
        /// <summary>
        /// Picks one source in order: Track2, else Track1, else the keyed card number with an
        /// optional ExpDate. A card with both Track2 and Number yields only Track2, and only AcctNo
        /// is marked with Mask true.
        /// </summary>
        protected void AddAccountNode(XElement transaction, ICardBase card)
        {
            XElement account = new XElement("Account");
            if (!string.IsNullOrEmpty(card.Track2))
            {
                account.Add(new XElement("Track2", card.Track2, new XAttribute("Mask", false)));
            }
            else if (!string.IsNullOrEmpty(card.Track1))
            {
                account.Add(new XElement("Track1", card.Track1, new XAttribute("Mask", false)));
            }
            else
            {
                account.Add(new XElement("AcctNo", card.Number, new XAttribute("Mask", true)));
                if (!string.IsNullOrEmpty(card.Expiration))
                {
                    account.Add(new XElement("ExpDate", card.Expiration));
                }
            }

            transaction.Add(account);
        }
        protected string GetInterfaceVersion()
        {
            return _interfaceVersion;
        }
        /// <summary>
        /// The eCommerce account type selects the e-commerce ID, and every other type falls back to
        /// MerchantID; GetMerchantPassword follows the same rule.
        /// </summary>
        protected string GetMerchantId(MerchantAccountType merchantAccountType, MercuryConnectionProperties mercuryConnectionProperties)
        {
            string merchantId;
            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                merchantId = mercuryConnectionProperties.ECommerceMerchantID;
            }
            else
            {
                merchantId = mercuryConnectionProperties.MerchantID;
            }
            return merchantId;
        }
        private string GetMerchantPassword(MerchantAccountType merchantAccountType, MercuryConnectionProperties mercuryConnectionProperties)
        {
            string password;
            if (merchantAccountType == MerchantAccountType.eCommerce)
            {
                password = mercuryConnectionProperties.ECommercePassword;
            }
            else
            {
                password = mercuryConnectionProperties.Password;
            }
            return password;
        }
        protected XElement GetAdminTransaction(MerchantAccountType merchantAccountType, MercuryConnectionProperties mercuryConnectionProperties)
        {
            XElement admin = new XElement("Admin");
            admin.Add(new XElement("MerchantID", GetMerchantId(merchantAccountType, mercuryConnectionProperties)));
            admin.Add(new XElement("Memo", GetInterfaceVersion()));
            // In the dev environment an OperatorID of test is also added.
            if (_mercuryDevEnvironmentUsed)
            {
                admin.Add(new XElement("OperatorID", "test"));
            }
            return admin;
        }
        /// <summary>
        /// Only the web service connection type builds anything here; DSIClientX reads its
        /// addresses on each call. Addresses needs at least two entries: the first must be
        /// non-empty, and an empty second leaves _endPointAddress2 null, which turns off failover.
        /// </summary>
        private void Initialize(MercuryConnectionProperties mercuryConnectionProperties, bool isCredit)
        {
            if (mercuryConnectionProperties.ConnectionType == ConnectionType.WebService && string.IsNullOrEmpty(mercuryConnectionProperties.Addresses[0]))
            {
                if (isCredit)
                {
                    throw new CreditCardException("Primary credit server address is not configured.");
                }
                else
                {
                    throw new GiftCardException("Primary gift server address is not configured.");
                }
            }
            if (mercuryConnectionProperties.ConnectionType == ConnectionType.WebService)
            {
                Uri uri1 = new Uri(mercuryConnectionProperties.Addresses[0]);
                _endPointAddress1 = new EndpointAddress(uri1);
                if (!string.IsNullOrEmpty(mercuryConnectionProperties.Addresses[1]))
                {
                    Uri uri2 = new Uri(mercuryConnectionProperties.Addresses[1]);
                    _endPointAddress2 = new EndpointAddress(uri2);
                }
                _bindingMPS = new BasicHttpBinding()
                {
                    Name = "MPS"
                };
                // Transport security makes the binding carry traffic over HTTPS, so the configured
                // addresses need the https scheme.
                _bindingMPS.Security.Mode = BasicHttpSecurityMode.Transport;
                SetWebServiceTimeouts(_bindingMPS);
                _client = new MercuryPay.wsSoapClient(_bindingMPS, _endPointAddress1);
            }
        }
        private string ProcessActiveXTransaction(string transaction, List<string> addresses, string password, bool isCredit)
        {
            DSICLIENTXLib.DSICLientX dsiClientX = null;
            try
            {
                dsiClientX = new DSICLIENTXLib.DSICLientX();
            }
            catch (COMException ex)
            {
                // This one COM error code is reported as the DSIClientX software being absent and
                // becomes a credit or gift exception; any other COM error is rethrown unchanged.
                if (ex.ErrorCode == -2147221164)
                {
                    string message = "The DSIClientX Software is not installed.";
                    if (isCredit)
                    {
                        throw new CreditCardException(message);
                    }
                    else
                    {
                        throw new GiftCardException(message);
                    }
                }
                else
                {
                    throw;
                }
            }

            dsiClientX.SetConnectTimeout(5);
            // Every address in the list, including any host and loopback entries from the
            // connection properties, is passed as one string separated by ';'.
            dsiClientX.ServerIPConfig(addresses.ToSeparatedString(';'), 1);
            return dsiClientX.ProcessTransaction(transaction, 1, password, "");
        }
        protected string ProcessTransaction(MerchantAccountType merchantAccountType, string transaction, MercuryConnectionProperties mercuryConnectionProperties, bool isCredit)
        {
            if (!_initialized)
            {
                // _initialized is set only after Initialize returns, so a configuration exception
                // leaves it false and the next call tries again.
                Initialize(mercuryConnectionProperties, isCredit);
                _initialized = true;
            }
            string password = GetMerchantPassword(merchantAccountType, mercuryConnectionProperties);
            string reply;
            if (mercuryConnectionProperties.ConnectionType == ConnectionType.DSIClientX)
            {
                reply = ProcessActiveXTransaction(transaction, mercuryConnectionProperties.Addresses, password, isCredit);
            }
            else
            {
                reply = ProcessWebServiceTransaction(transaction, password, isCredit);
            }
            return reply;
        }
        /// <summary>
        /// Makes at most two attempts. Trace: the first attempt fails, and SwitchServer, with a
        /// secondary configured, keeps allowRetry true and moves to the other server, so retrying
        /// becomes true. On the second pass allowRetry is cleared first, so a second failure
        /// switches back once more and throws CardProcessorCommunicationException. Success on
        /// either pass clears allowRetry and ends the loop.
        /// </summary>
        private string ProcessWebServiceTransaction(string transaction, string password, bool isCredit)
        {
            string reply = null;
            bool allowRetry = true;
            bool retrying = false;
            do
            {
                if (retrying)
                {
                    allowRetry = false;
                }
                try
                {
                    // Only a CommunicationException or TimeoutException leaving this call is
                    // caught below; any other exception goes straight to the caller.
                    CardProcessorCommunicationsHelper.HandleNetworkErrors(Logger, () =>
                    {
                        // The first client and each replacement from SwitchServer all start in the
                        // Created state and are opened here before their first call.
                        if (_client.State == CommunicationState.Created)
                        {
                            _client.Open();
                        }
                        reply = isCredit ? _client.CreditTransaction(transaction, password) : _client.GiftTransaction(transaction, password);
                    });
                    allowRetry = false;
                }
                catch (CommunicationException communicationException)
                {
                    // SwitchServer decides, from whether a secondary endpoint exists and from the
                    // current allowRetry, whether another pass is allowed.
                    SwitchServer(ref allowRetry, isCredit, false);
                    if (allowRetry)
                    {
                        retrying = true;
                    }
                    else
                    {
                        // Only the original message is carried into the new exception.
                        throw new CardProcessorCommunicationException(communicationException.Message);
                    }
                }
                catch (TimeoutException timeoutException)
                {
                    // Timeouts take the same path and differ only in the wording of the warning.
                    SwitchServer(ref allowRetry, isCredit, true);
                    if (allowRetry)
                    {
                        retrying = true;
                    }
                    else
                    {
                        throw new CardProcessorCommunicationException(timeoutException.Message);
                    }
                }
            }
            while (allowRetry);

            return reply;
        }
        private void SetWebServiceTimeouts(BasicHttpBinding binding)
        {
            binding.CloseTimeout = _webServiceTimeout;
            binding.OpenTimeout = _webServiceTimeout;
            binding.ReceiveTimeout = _webServiceTimeout;
            binding.SendTimeout = _webServiceTimeout;
        }
        /// <summary>
        /// With no secondary endpoint it logs a primary-server message, forces allowRetry false and
        /// keeps the client. Otherwise it logs the outcome, then flips the address number and
        /// builds a new client on the same binding, even on the final failure when no further
        /// attempt follows.
        /// </summary>
        private void SwitchServer(ref bool allowRetry, bool isCredit, bool isTimeout)
        {
            string currentAddressDescription = _currentAddressNumber == 1 ? "primary" : "secondary";
            // Paired with the line above, number 1 reads primary then secondary, and number 2
            // reads secondary then primary.
            string otherAddressDescription = _currentAddressNumber == 2 ? "primary" : "secondary";
            string tranType = isCredit ? "Credit" : "Gift";
            string errorType = isTimeout ? "timed out" : "failed";
            if (_endPointAddress2 == null)
            {
                string message = $"{tranType} transaction {errorType} against primary server and secondary server is not configured.";
                Logger.LogWarning(message);
                allowRetry = false;
            }
            else
            {
                string message;
                if (allowRetry)
                {
                    message = $"{tranType} transaction {errorType} against {currentAddressDescription} server, trying {otherAddressDescription} server.";
                }
                else
                {
                    message = $"{tranType} transaction {errorType} against {currentAddressDescription} server.";
                }
                Logger.LogWarning(message);
                _currentAddressNumber = _currentAddressNumber == 1 ? 2 : 1;
                EndpointAddress newAddress = _currentAddressNumber == 2 ? _endPointAddress2 : _endPointAddress1;
                _client = new MercuryPay.wsSoapClient(_bindingMPS, newAddress);
            }
        }
        #endregion
    }
}
