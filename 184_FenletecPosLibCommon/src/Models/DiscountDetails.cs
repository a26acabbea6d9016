/*
 * Holds the details of a discount as public fields bound to JSON keys. Points, MetaDetail and
 * EndDateTz are typed object, so they take whatever JSON shape arrives. StartDateTz and CreatedAt,
 * by contrast, are read as dates.
 */
using System;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class DiscountDetails
    {
        [JsonProperty("item_id")]
        public int? ItemId;
        [JsonProperty("name")]
        public string Name;
        [JsonProperty("image")]
        public string Image;
        [JsonProperty("points")]
        public object Points;
        [JsonProperty("base_amount")]
        public double? BaseAmount;
        [JsonProperty("description")]
        public string Description;
        [JsonProperty("item_properties")]
        public string ItemProperties;
        [JsonProperty("meta_detail")]
        public object MetaDetail;
        [JsonProperty("start_date_tz")]
        public DateTime? StartDateTz;
        [JsonProperty("end_date_tz")]
        public object EndDateTz;
        [JsonProperty("created_at")]
        public DateTime? CreatedAt;
        [JsonProperty("prompt_text_short")]
        public string PromptTextShort;
        [JsonProperty("prompt_text_long")]
        public string PromptTextLong;
        /// <summary>
        /// Non-nullable, so a missing key leaves the value at 0.
        /// </summary>
        [JsonProperty("max_applicable_quantity")]
        public double MaxApplicableQuantity;
        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET maps it by its own member name.
        /// </summary>
        public bool PromptToGuest { get; set; }
    }
}
