/*
 * Bundles Valutec connection settings: the constructor takes a client key, two terminal IDs and an
 * address list, and stores them for later reads.
 */
using System.Collections.Generic;

namespace Syrator.Payment.Valutec
{
    public class ValutecConnectionProperties : Credit.ConnectionProperties
    {
        public List<string> Addresses => _addresses;

        public ValutecConnectionProperties(string clientKey, 
            string terminalId,
            string eCommerceTerminalId,
            List<string> addresses)
        {
            // The caller's list is kept by reference, so later changes to it show through
            // Addresses.
            _addresses = addresses;

            ClientKey = clientKey;
            ECommerceTerminalId = eCommerceTerminalId;
            TerminalId = terminalId;
        }
    }
}
