/*
 * Gives derived classes two services. It picks the store and terminal ids that match a merchant
 * account type from WorldPayConnectionProperties. It also sends a string body by synchronous HTTP
 * POST to the configured Url and returns the whole reply as text. Any exception while sending or
 * receiving becomes a CardProcessorCommunicationException that carries only the original message.
 * The class holds no state beyond the Logger property.
 */
namespace Syrator.Payment.WorldPay
{
    using Syrator.Credit;
    using Microsoft.Extensions.Logging;
    using System;
    using System.IO;
    using System.Net;
    using System.Text;

    public class LynkAPIBase
    {
        public ILogger Logger { get; set; }

        /// <summary>
        /// Credit maps to StoreId and eCommerce to ECommerceStoreId. Any other account type yields
        /// an empty string rather than an exception.
        /// </summary>
        protected string GetStoreId(MerchantAccountType merchantAccountType, WorldPayConnectionProperties connectionProperties)
        {
            switch (merchantAccountType)
            {
                case MerchantAccountType.Credit:
                    {
                        return connectionProperties.StoreId;
                    }
                case MerchantAccountType.eCommerce:
                    {
                        return connectionProperties.ECommerceStoreId;
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Uses the same mapping as GetStoreId: TerminalId for Credit, ECommerceTerminalId for
        /// eCommerce, and an empty string otherwise.
        /// </summary>
        protected string GetTerminalId(MerchantAccountType merchantAccountType, WorldPayConnectionProperties connectionProperties)
        {
            switch (merchantAccountType)
            {
                case MerchantAccountType.Credit:
                    {
                        return connectionProperties.TerminalId;
                    }
                case MerchantAccountType.eCommerce:
                    {
                        return connectionProperties.ECommerceTerminalId;
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// The body is written as given, with no URL escaping, so data must already be in
        /// name=value&amp;name=value form, such as the output of NameValuePairs.ToString().
        /// </summary>
        protected string Post(string data, WorldPayConnectionProperties properties)
        {
            //create the request to the Payment Gateway
            HttpWebRequest request = WebRequest.Create(properties.Url) as HttpWebRequest;

            //serialize the request
            byte[] encodedData = Encoding.UTF8.GetBytes(data);
            request.ProtocolVersion = HttpVersion.Version10;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // ContentLength is the UTF-8 byte count, which is larger than data.Length when data
            // holds non-ASCII characters.
            request.ContentLength = encodedData.Length;

            //Declare variables used to receive the response
            string returnValue = string.Empty;
            Stream stream = null;
            StreamReader reader = null;
            WebResponse response = null;

            try
            {
                //Send the request
                stream = request.GetRequestStream();
                stream.Write(encodedData, 0, encodedData.Length);
                // The request stream is closed before GetResponse so that the body is complete
                // when the reply is requested.
                stream.Close();

                //Receive the response
                response = request.GetResponse();
                // The stream variable is reused for the response stream, so the finally block
                // closes the response stream; the request stream is already closed.
                stream = response.GetResponseStream();
                reader = new StreamReader(stream);
                returnValue = reader.ReadToEnd();
            }
            catch (WebException ex)
            {
                // Both handlers rethrow only the message text, so callers see one exception type
                // for both network and other failures.
                throw new CardProcessorCommunicationException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new CardProcessorCommunicationException(ex.Message);
            }
            finally
            {
                // Each null check covers a partial failure. For example, if GetResponse throws,
                // reader and response are still null, and only the stream is closed.
                if (reader != null)
                {
                    reader.Close();
                }

                if (stream != null)
                {
                    stream.Close();
                }

                if (response != null)
                {
                    response.Close();
                }
            }

            return returnValue;
        }
    }
}
