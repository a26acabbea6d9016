/*
 * Describes one gift card by its number or track 2 data, an amount, and activation and expiration
 * dates, all as strings.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace IApiInterface.Request
{
  

    [XmlRoot(ElementName = "GiftCard")]
    public class GiftCard
    {
        [JsonProperty("4.4.1.1")]
        public string GiftCardNumber { get; set; }
        [JsonProperty("300.71")]
        public string GiftTrack2Data { get; set; }
        [JsonProperty("301.53")]
        public string Amount { get; set; }
        [JsonProperty("4.74")]
        public string CardActivationDate { get; set; }
        [JsonProperty("300.70")]
        public string CardExpirationDate { get; set; }
    }

    /// <summary>
    /// Despite its name, GiftCardList wraps a single GiftCard property rather than a collection, so
    /// it holds at most one card.
    /// </summary>
    [XmlRoot(ElementName = "GiftCardList")]
    public class GiftCardList
    {
        [JsonProperty("301.52")]
        public GiftCard GiftCard { get; set; }
    }
}
