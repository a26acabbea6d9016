/*
 * Holds Valutec connection settings (a client key, two terminal ids and an address list), built
 * either directly or, through Json.NET, from two single address fields.
 */
using System.Collections.Generic;
using Syrator.Credit;
using Newtonsoft.Json;

namespace Syrator.Payment.Valutec
{
    public class ValutecConnectionProperties : ConnectionProperties
    {
        private readonly List<string> _addresses;

        public string ClientKey { get; set; }

        public string ECommerceTerminalId { get; set; }

        public string TerminalId { get; set; }

        public List<string> Addresses
        {
            get { return _addresses; }
        }

        public ValutecConnectionProperties(string clientKey, string terminalId, string eCommerceTerminalId, List<string> addresses)
        {
            // Stores the caller's list itself, not a copy, so later changes on either side are
            // shared.
            _addresses = addresses;
            ClientKey = clientKey;
            ECommerceTerminalId = eCommerceTerminalId;
            TerminalId = terminalId;
        }

        /// <summary>
        /// Json.NET calls this constructor, which leaves the key and ids unset.
        /// </summary>
        [JsonConstructor]
        public ValutecConnectionProperties(string address1, string address2)
        {
            _addresses = new List<string>();

            // Null or empty addresses are skipped, so the list holds zero to two entries, in
            // order.
            if (!string.IsNullOrEmpty(address1))
            {
                _addresses.Add(address1);
            }
            if (!string.IsNullOrEmpty(address2))
            {
                _addresses.Add(address2);
            }
        }
    }
}
