using Syrator.Gift.Paytronix;

namespace Pos.Loyalty.Paytronix
{
    /// <summary>
    /// The Paytronix connection of the loyalty provider: the gift plug-in's connection properties,
    /// built from the loyalty settings.
    /// </summary>
    public class PaytronixLoyaltyConnectionProperties : PaytronixConnectionProperties
    {
        public PaytronixLoyaltyConnectionProperties(string username, string password, int merchantId, string storeCode, string url)
            : base(username, password, merchantId, storeCode, url)
        {
        }
    }
}
