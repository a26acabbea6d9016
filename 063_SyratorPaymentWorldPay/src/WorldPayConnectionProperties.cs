/*
 * Connection settings for the WorldPay processors: the Url that LynkAPIBase.Post sends to, a port,
 * a merchant id, and separate store and terminal ids for Credit and eCommerce accounts. GetStoreId
 * and GetTerminalId choose between those ids by MerchantAccountType.
 */
namespace Syrator.Payment.WorldPay
{
    using Syrator.Credit;

    public class WorldPayConnectionProperties : ConnectionProperties
    {
        public WorldPayConnectionProperties(string eCommerceStoreId, string eCommerceTerminalId, string merchantId, int port, string storeId, string terminalId, string url)
        {
            ECommerceStoreId = eCommerceStoreId;
            ECommerceTerminalId = eCommerceTerminalId;
            MerchantId = merchantId;
            Port = port;
            StoreId = storeId;
            TerminalId = terminalId;
            Url = url;
        }

        /// <summary>
        /// Leaves every string property null and Port zero, so callers can set them one by one.
        /// </summary>
        public WorldPayConnectionProperties()
        {
        }

        public string ECommerceStoreId { get; set; }

        public string ECommerceTerminalId { get; set; }

        public string MerchantId { get; set; }

        public int Port { get; set; }

        public string StoreId { get; set; }

        public string TerminalId { get; set; }

        public string Url { get; set; }
    }
}
