/*
 * Sends a page by an HTTP GET to a transmitter's send_page.php, with the pager number and message
 * passed as query values, then reads a one-letter status code from the reply. Initialize does
 * nothing, so SendPage can be called straight away. Every failure leaves as a PagerException:
 * status errors, web errors and anything else, such as a reply too short to hold a status.
 */
using System;
using System.IO.Ports;
using System.Net;
using Microsoft.Extensions.Logging;

namespace Syrator.Hardware.Pager
{
    public class HmePagerTransmitter : PagerTransmitter, IPagerTransmitter
    {
        public HmePagerTransmitter(PagerSettings pagerSettings, ILogger<HmePagerTransmitter> logger)
            : base(pagerSettings, logger)
        {
        }

        public void Initialize()
        {
        }

        #region Interface Implementation

        public void SendPage(string pager, string message)
        {
            var client = new WebClient();

            // Add querystring values
            client.QueryString.Add("pager", pager);
            client.QueryString.Add("msg", message);

            try
            {
                var response = client.DownloadString($@"http://{PagerSettings.Address}/send_page.php");

                // The third and fourth characters of the reply are the status letter and a digit;
                // a reply shorter than four characters throws here and is wrapped by the general
                // catch.
                var echo = response.Substring(2, 1);
                // A non-digit leaves problemLevel at 0.
                int.TryParse(response.Substring(3, 1), out var problemLevel);

                string error = null;
                switch (echo)
                {
                    case "c":
                        LogDiagnostic("Processed OK");
                        break;

                    case "d":
                        error = "Bad parameter level";
                        break;

                    case "e":
                        error = "Bad parameter value";
                        break;

                    case "f":
                        error = "Unsupported .php page";
                        break;

                    case "g":
                        // Only levels 1 and 4 count as errors; any other level, like any unlisted
                        // status letter, returns without throwing.
                        switch (problemLevel)
                        {
                            case 1:
                                error = "Internal buffer queue full, unable to accept but processed 1";
                                break;

                            case 4:
                                error = "Internal buffer queue full, unable to accept but processed 4";
                                break;
                        }
                        break;

                    case "h":
                        error = "Good URL + data, but pager number is missing";
                        break;
                }

                if (error != null)
                {
                    LogError(error);
                    throw new PagerException(error);
                }
            }
            catch (WebException ex)
            {
                LogError(ex.Message);
                throw new PagerException(ex);
            }
            catch (Exception ex) when (!(ex is PagerException))
            {
                // The filter lets the PagerException thrown above pass through unwrapped, since it
                // has already been logged.
                LogError(ex.Message);
                throw new PagerException(ex);
            }
            finally
            {
                client.Dispose();
            }
        }
        #endregion    
    }            
}
