/*
 * JSON result of a created transaction, keeping only its id as a string.
 */
using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    public class TransactionResponse
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
