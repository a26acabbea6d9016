using Newtonsoft.Json;

namespace Fenletec.PosLib.Common.Models
{
    /// <summary>
    /// The banked-currency amount a guest chose in the app for a single scan code.
    /// </summary>
    public class SelectedDiscountAmount
    {
        [JsonProperty(PropertyName = "banked_currency")]
        public string BankedCurrency { get; set; }

        [JsonProperty(PropertyName = "discount_type")]
        public string DiscountType { get; set; }
    }
}
