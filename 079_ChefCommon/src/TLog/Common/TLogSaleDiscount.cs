/*
 * Shapes one discount entry for TLog JSON, carrying ids, a name, count, amount and mode; the
 * attributes make each numeric field be written as a JSON string.
 */
using System.Text.Json.Serialization;

namespace Chef.Common.TLog.Common
{
    public class TLogSaleDiscount
    {
        /// <summary>
        /// With WriteAsString, an id of 5 is written as "5" rather than 5.
        /// </summary>
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int discount_id { get; set; }
        public string third_party_id { get; set; }
        public string discount_reference_uid { get; set; }
        public string discount_name { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int count { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public decimal amount { get; set; }
        [JsonNumberHandling(JsonNumberHandling.WriteAsString)]
        public int mode { get; set; }
    }
}
