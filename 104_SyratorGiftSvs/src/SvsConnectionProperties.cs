/*
 * Holds the SVS host, port and merchant, store and division identifiers, set once through a
 * constructor that Newtonsoft.Json uses when deserializing. It matches JSON properties to the
 * constructor parameter names. The values are read-only afterwards; Svs passes them to Connection
 * and to each request message.
 */
using Syrator.Credit;
using Newtonsoft.Json;

namespace Syrator.Gift.Svs
{
    public class SvsConnectionProperties : ConnectionProperties
    {
        private readonly string _divisionNumber;
        private readonly string _host;
        private readonly string _merchantNumber;
        private readonly int _port;
        private readonly string _storeNumber;

        public string DivisionNumber => _divisionNumber;
        public string Host => _host;
        public string MerchantNumber => _merchantNumber;
        public int Port => _port;
        public string StoreNumber => _storeNumber;

        [JsonConstructor]
        public SvsConnectionProperties(string host, int port, string merchantNumber, 
                                       string storeNumber, string divisionNumber)
        {
            _host = host;
            _port = port;
            _merchantNumber = merchantNumber;
            _storeNumber = storeNumber;
            _divisionNumber = divisionNumber;
        }
    }
}
