/*
 * Wraps a failed HTTP exchange in an exception whose details are kept in the Data dictionary. The
 * property getters read back the keys that the response constructor stores.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Syrator.UpgradeService.Client
{
    public class HttpClientException : Exception
    {
        /// <summary>
        /// Stores nothing in Data, so the StatusCode, ReasonPhrase and Uri getters throw when read
        /// on an instance built this way.
        /// </summary>
        public HttpClientException(string message, Exception e) : base(message, e)
        {
        }

        public HttpClientException(string url, HttpResponseMessage httpResponseMessage)
            : base(string.Format("Unable to complete {0} request to {1}. \nStatus: {2} Reason: {3}. See Data for more details.", httpResponseMessage.RequestMessage.Method, url, httpResponseMessage.StatusCode, httpResponseMessage.ReasonPhrase))
        {
            Data["uri"] = url;
            Data["statuscode"] = httpResponseMessage.StatusCode;
            Data["reasonphrase"] = httpResponseMessage.ReasonPhrase;
            // Each header is written as its name directly followed by its comma-joined values, and
            // headers are separated by "; ". A header "A" with values x and y becomes "Ax,y".
            Data["headers"] = string.Join("; ", httpResponseMessage.Headers.Select(i => i.Key + string.Join(",", i.Value.Select(j => j))));
        }

        public HttpStatusCode StatusCode
        {
            get
            {
                // Unboxes the value stored at construction.
                return (HttpStatusCode) Data["statuscode"];
            }
        }

        public string ReasonPhrase
        {
            get
            {
                return Data["reasonphrase"].ToString();
            }
        }

        public string Uri
        {
            get
            {
                return Data["uri"].ToString();
            }
        }
    }
}
