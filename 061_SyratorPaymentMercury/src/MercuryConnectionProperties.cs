/*
 * Holds Mercury merchant credentials and chooses the connection type and the address list that
 * MercuryBase uses. The web service reads the first two entries as its primary and secondary
 * endpoints, while DSIClientX receives the whole list.
 */
using Syrator.Credit;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Syrator.Payment.Mercury
{
    public class MercuryConnectionProperties : ConnectionProperties
    {
        public string MerchantID { get; set; }
        public string Password { get; set; }
        public string ECommerceMerchantID { get; set; }
        public string ECommercePassword { get; set; }

        private readonly ConnectionType _type;
        public ConnectionType ConnectionType
        {
            get => _type;
        }

        // The addresses are dynamic based on the properties when loaded from JSON
        private readonly List<string> _addresses;
        public List<string> Addresses
        {
            get => _addresses;
        }

        public MercuryConnectionProperties (string merchantId, string password, string eCommerceMerchantId, string eCommercePassword, bool isWebServiceConnectionType, List<string> addresses)
        {
            MerchantID = merchantId;
            Password = password;
            ECommerceMerchantID = eCommerceMerchantId;
            ECommercePassword = eCommercePassword;
            // True selects WebService and false selects DSIClientX; the addresses list is kept as
            // passed, not copied.
            _type = isWebServiceConnectionType ? ConnectionType.WebService : ConnectionType.DSIClientX;
            _addresses = addresses;
        }

        /// <summary>
        /// Credential properties are not constructor parameters, so Json.NET fills them through
        /// their setters.
        /// </summary>
        [JsonConstructor]
        public MercuryConnectionProperties(bool useDialBackup, string address1, string address2, string webServiceAddress1, string webServiceAddress2, short terminalNumber, string host, bool forceWebService)
        {
            List<string> addresses = new List<string>();

            // forceWebService overrides dial backup.
            if (useDialBackup && !forceWebService)                
            {
                addresses.Add(address1);
                addresses.Add(address2);

                if (terminalNumber != 1 && !string.IsNullOrEmpty(host))
                {
                    addresses.Add(host);
                }
                _type = ConnectionType.DSIClientX;
                
                addresses.Add("127.0.0.1");
            }
            else
            {
                // This branch always adds two entries, which may be null; MercuryBase requires the
                // first and uses the second only when it is non-empty.
                addresses.Add(webServiceAddress1);
                addresses.Add(webServiceAddress2);
                _type = ConnectionType.WebService;
            }


            _addresses = addresses;
        }
    }
}
