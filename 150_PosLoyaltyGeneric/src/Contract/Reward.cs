using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Pos.Loyalty.Generic.Contract
{
    /// <summary>
    /// A reward of the member's, applied to the order as a loyalty discount that carries the reward
    /// as camel-case JSON.
    /// </summary>
    public class Reward
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        /// <summary>The POS discount to apply the reward as; the settings' default discount when the POS has none by that id.</summary>
        public int SyratorDiscountId { get; set; }

        /// <summary>
        /// Reads a reward back from a discount's JSON; false when the text is no reward.
        /// </summary>
        public static bool FromString(string text, out Reward reward)
        {
            try
            {
                reward = JsonConvert.DeserializeObject<Reward>(text, new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() });
            }
            catch (JsonException)
            {
                reward = null;
            }
            return !string.IsNullOrEmpty(reward?.Id);
        }
    }
}
