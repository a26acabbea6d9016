/*
 * Shapes one qualifier entry for TLog JSON, pairing a modifier id and its third-party id with the
 * qualifier ids, a name, count, amount, price, a la carte price and mode.
 */
using System.Text.Json.Serialization;

namespace Chef.Common.TLog.ProductSale
{
    public class TLogSaleQualifier
    {
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int modifier_id { get; set; }
        public string modifier_third_party_id { get; set; }
        public string qualifier_id { get; set; }
        public string qualifier_third_party_id { get; set; }
        public string qualifier_name { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int count { get; set; }
        /// <summary>
        /// Written with WriteAsString, so a decimal of 1.5 appears as the JSON string "1.5" rather
        /// than the number 1.5.
        /// </summary>
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public decimal amount { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public decimal price { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public decimal a_la_carte_price { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int mode { get; set; }
    }
}
