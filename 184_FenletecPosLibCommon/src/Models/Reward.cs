/*
 * JSON reward with a 64-bit numeric id, unlike the string ids nearby, and a name.
 */
using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    public class Reward
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
