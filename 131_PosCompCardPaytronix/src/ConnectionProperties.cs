/*
 * Holds the username, password, merchant id, store code and URL that each Paytronix call receives.
 * In PaytronixCompCards it is built once from PaytronixSettings.
 */
using Syrator.Gift.Paytronix;

namespace Pos.CompCard.Paytronix
{
    public class ConnectionProperties : IPaytronixConnectionProperties
    {
        public int MerchantId { get; set; }

        public string Password { get; set; }

        public string StoreCode { get; set; }

        public string Url { get; set; }

        public string Username { get; set; }

        /// <summary>
        /// The parameter order differs from the property order, so positional callers must pass
        /// username first and URL last.
        /// </summary>
        public ConnectionProperties(string username, string password, int merchantId, string storeCode, string url)
        {
            MerchantId = merchantId;
            Password = password;
            StoreCode = storeCode;
            Url = url;
            Username = username;
        }
    }
}
