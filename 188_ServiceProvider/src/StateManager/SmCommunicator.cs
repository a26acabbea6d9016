/*
 * Holds a log4net logger fetched by a fixed name, a private four-string response shape, and a
 * helper that extracts the host from a URI string.
 */
using System;
using Newtonsoft.Json;
using log4net;

namespace ServiceProvider.StateManager
{
    public class SmCommunicator
    {
        private static readonly ILog Log = LogManager.GetLogger("SMFILEAPPENDER");
        private class JsonResponse
        {
            public string DeviceCode { get; set; }
            public string DeviceEnableCode { get; set; }
            public string ResponseCode { get; set; }
            public string ResponseText { get; set; }
        }

        #region [SM15] Global Validation

        /// <summary>
        /// Returns the Host that UriBuilder parses from strURI; if the constructor throws, as for
        /// null or malformed input, the exception is swallowed and an empty string comes back.
        /// </summary>
        string GetHostName(string strURI)
        {
            string strHostName = string.Empty;
            try
            {
                UriBuilder uriBuilder = new UriBuilder(strURI);
                strHostName = uriBuilder.Host;
            }
            catch (Exception)
            {
            }
            return strHostName;
        }
        #endregion
    }
}
