using System;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using Syrator.Credit;
using Syrator.Payment.Vantiv.Constants;
using Microsoft.Extensions.Logging;

namespace Syrator.Payment.Vantiv
{
    /// <summary>
    /// Represents a abstract class with common functionality for all Vantiv 6.1.0 transaction classes.
    /// </summary>
    public abstract class Vantiv610Base
    {
        /// <summary>
        /// Up to five reversal attempts with 30 s between them, so a timeout can block for about
        /// two more minutes after the 45 s request timeout.
        /// </summary>
        private const byte ReversalAttempts = 5;
        private const int ReversalDelay = 30000;
        private const int Timeout = 45000;
        private readonly bool _isCredit;
        public ILogger Logger { get; set; }

        /// <summary>
        /// Creates a new Vantiv610Base class.
        /// </summary>
        protected Vantiv610Base(bool isCredit)
        {
            _isCredit = isCredit;
        }

        /// <summary>
        /// Returns a bank id from the connection properties depending on the merchant account type.
        /// </summary>
        /// <param name="merchantAccountType">The merchant account type.</param>
        /// <param name="connectionProperties">The Vantiv connection properties.</param>
        /// <returns>A bank id.</returns>
        protected static string GetBankId(MerchantAccountType merchantAccountType,
            VantivConnectionProperties connectionProperties)
        {
            var merchantId = merchantAccountType == MerchantAccountType.ECommerce
                ? connectionProperties.ECommerceBankId
                : connectionProperties.BankId;

            return merchantId;
        }

        /// <summary>
        /// Returns the correct expriation date for the Vantiv gateway.
        /// </summary>
        /// <param name="expirationDate">The expiration date.</param>
        /// <returns>A correctly formatted expiration date.</returns>
        protected static string GetExpirationDate(string expirationDate)
        {
            if (string.IsNullOrEmpty(expirationDate))
            {
                // Used when no expiration date is given.
                return "4912";
            }
            // Swaps the two halves: "1225" becomes "2512". The input needs at least four
            // characters.
            return expirationDate.Substring(2, 2) + expirationDate.Substring(0, 2);
        }

        /// <summary>
        /// Returns a three digit lane id.
        /// </summary>
        /// <param name="terminalId">The terminal id.</param>
        /// <returns>A three digit lane id.</returns>
        protected static string GetLaneId(int terminalId)
        {
            // Out-of-range IDs, meaning zero or less, or 1000 and above, fall back to "099"
            // instead of throwing. IDs from 100 to 999 throw below.
            if (terminalId <= 0 || terminalId >= 1000)
            {
                return "099";
            }

            if (terminalId > 99)
            {
                throw new InvalidOperationException("Terminal id must be less than 100 for Vantiv");
            }

            // 7 becomes "007".
            return terminalId.ToString("D3");
        }

        /// <summary>
        /// Reassembles and removes the expiration date from the masked card number.
        /// </summary>
        /// <param name="maskedCardNumber">A formatted masked card number with an expiration date.</param>
        /// <returns>A masked card number.</returns>
        protected static string GetMaskedCardNumber(string maskedCardNumber)
        {
            if (string.IsNullOrEmpty(maskedCardNumber))
            {
                return maskedCardNumber;
            }
            // Keeps only the last four characters: "XXXXXXXXXXXX1234" becomes "XX1234". The input
            // needs at least four characters.
            return "XX" + maskedCardNumber.Substring(maskedCardNumber.Length - 4);
        }

        /// <summary>
        /// Returns the merchant id from the connection properties depending on the merchant account type.
        /// </summary>
        /// <param name="merchantAccountType">The merchant account type.</param>
        /// <param name="connectionProperties">The Vantiv connection properties.</param>
        /// <returns>A merchant id.</returns>
        protected static string GetMerchantId(MerchantAccountType merchantAccountType,
            VantivConnectionProperties connectionProperties)
        {
            var merchantId = merchantAccountType == MerchantAccountType.ECommerce
                ? connectionProperties.ECommerceMerchantId
                : connectionProperties.MerchantId;

            return merchantId;
        }

        /// <summary>
        /// Returns the optional processing indicators for this transaction.
        /// </summary>
        /// <param name="merchantAccountType">The merchant account type.</param>
        /// <returns>The optional processing indicators for this transaction.</returns>
        protected static OptionalProcessingIndicators GetOptionalProcessingIndicators(
            MerchantAccountType merchantAccountType)
        {

            return new OptionalProcessingIndicators(merchantAccountType);
        }

        /// <summary>
        /// Returns a new point of service condition code.
        /// </summary>
        /// <param name="merchantAccountType">The merchant account type</param>
        /// <param name="isUsingToken">The possibility to get more detail about the card.</param>
        /// <returns>A new point of service condition code.</returns>
        protected static string GetPointOfServiceConditionCode(MerchantAccountType merchantAccountType, bool isUsingToken = false)
        {
            string merchantTypeIdentifier;

            if (merchantAccountType == MerchantAccountType.ECommerce)
            {
                merchantTypeIdentifier =
                    isUsingToken
                        ? PosConditionCodeConstants.EcommerceWithTokenConditionCode
                        : PosConditionCodeConstants.EcommerceConditionCode;
            }
            else
            {
                merchantTypeIdentifier =
                    isUsingToken
                        ? PosConditionCodeConstants.StandardWithTokenConditionCode
                        : PosConditionCodeConstants.StandardConditionCode;
            }

            return merchantTypeIdentifier;
        }

        /// <summary>
        /// Returns a new system trace audit number.
        /// </summary>
        /// <param name="terminalId">The terminal Id.</param>
        /// <param name="terminalTransactionNumber">The terminal transaction number.</param>
        /// <returns>A new system trace audit number.</returns>
        protected static string GetStan(int terminalId, short terminalTransactionNumber)
        {
            // Ensures the terminal transaction number fits the 4-digit parameters.
            if (terminalTransactionNumber > 9999)
            {
                throw new InvalidOperationException("Transaction Number must be less 10,000 for Vantiv");
            }

            int number;

            // With an out-of-range terminal ID, the STAN is just the transaction number, e.g. 23
            // becomes "000023".
            if (terminalId <= 0 || terminalId >= 1000)
            {
                number = terminalTransactionNumber;
            }
            else
            {
                if (terminalId > 99)
                {
                    throw new InvalidOperationException("Terminal id must be less than 100 for Vantiv");
                }
                // The terminal id forms the leading two digits, followed by
                // the four-digit terminal transaction number.
                number = (terminalId * 10000) + terminalTransactionNumber - 1;
            }

            return number.ToString("D6");
        }

        /// <summary>
        /// Returns a terminal id from the connection properties depending on the merchant account type.
        /// </summary>
        /// <param name="merchantAccountType">The merchant account type.</param>
        /// <param name="connectionProperties">The Vantiv connection properties.</param>
        /// <returns>A terminal id.</returns>
        protected static string GetTerminalId(MerchantAccountType merchantAccountType,
            VantivConnectionProperties connectionProperties)
        {
            var terminalId = merchantAccountType == MerchantAccountType.ECommerce
                ? connectionProperties.ECommerceTerminalId
                : connectionProperties.TerminalId;

            return terminalId;
        }

        /// <summary>
        /// Posts the data to Vantiv.
        /// </summary>
        /// <param name="data">The data to post.</param>
        /// <param name="properties">The connection properties.</param>
        /// <param name="reversalAction">The action to take in a reversal/timeout case.</param>
        /// <returns>The response from Vantiv.</returns>
        protected string Post(string data, VantivConnectionProperties properties, Action reversalAction = null)
        {
            // Create HttpWebRequest.
            var request = (HttpWebRequest)WebRequest.Create(properties.Url);
            request.Timeout = Timeout;
            request.ReadWriteTimeout = Timeout;

            // Prefix of "BT", the data length as four digits, then 15 spaces. The length counts
            // only the data and not the prefix: 120 characters gives "BT0120" followed by the
            // spaces.
            var messageLength = "BT" + data.Length.ToString("D4") + "               ";

            // ASCII encoding: any non-ASCII characters in the data are sent as '?'.
            var dataBytes = Encoding.ASCII.GetBytes(messageLength + data);

            var uri = new Uri(properties.Url);

            // Define the HTTP method.
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = dataBytes.Length;
            request.KeepAlive = false;
            request.Host = uri.Host;
            request.ProtocolVersion = HttpVersion.Version11;
            request.Method = "POST";

            var basicAuth = string.Format("{0}:{1}", properties.Username, properties.Password);
            var basicAuthBytes = Encoding.ASCII.GetBytes(basicAuth);
            // Credentials are sent as Base64 of "username:password" in the Authorization header.
            request.Headers.Add("Authorization", "basic " + Convert.ToBase64String(basicAuthBytes));

            // Create the response
            var response = string.Empty;
            Stream requestStream = null;
            StreamReader reader = null;
            WebResponse webResponse = null;
            try
            {
                requestStream = request.GetRequestStream();
                requestStream.Write(dataBytes, 0, dataBytes.Length);
                requestStream.Close();

                webResponse = request.GetResponse();
                // The request stream variable is reused for the response stream, so the finally
                // block closes whichever one is open.
                requestStream = webResponse.GetResponseStream();
                reader = new StreamReader(requestStream);
                response = reader.ReadToEnd();
            }
            catch (WebException wex)
            {
                // Reversal is tried only on a timeout, and only when an action is given. Other web
                // errors skip straight to the throw.
                if (wex.Status == WebExceptionStatus.Timeout && reversalAction != null)
                {
                    byte counter = 1;
                    var success = false;

                    while (true)
                    {
                        try
                        {
                            reversalAction.Invoke();
                            // The first reversal that does not throw ends the retries. Exceptions
                            // from the reversal itself are dropped.
                            success = true;
                        }
                        catch
                        {
                            // ignored
                        }

                        if (success)
                        {
                            break;
                        }

                        counter++;

                        // With counter starting at 1, the action runs at most five times, with a
                        // sleep between each pair of tries.
                        if (counter > ReversalAttempts)
                        {
                            break;
                        }

                        Thread.Sleep(ReversalDelay);
                    }
                }

                // Even after a successful reversal, the caller still gets a
                // CardProcessorCommunicationException.
                throw new CardProcessorCommunicationException(wex.Message);
            }
            catch (Exception ex)
            {
                // All other failures are wrapped too, so callers see a single exception type. Only
                // the message is kept.
                throw new CardProcessorCommunicationException(ex.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (requestStream != null)
                {
                    requestStream.Close();
                }
                if (webResponse != null)
                {
                    webResponse.Close();
                }
            }

            return response;
        }
    }
}
