/*
 * Describes one POS menu line under menu_* and item_* JSON keys. DiscountBasketMenuItem's
 * constructor copies it: null amount or quantity become 0, and menu_item_id, menu_family and
 * menu_major_group move to item_id, item_family and item_group.
 */
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class MenuItem
    {
        [JsonProperty(PropertyName = "item_name")]
        public string ItemName { get; set; }
        [JsonProperty(PropertyName = "item_amount")]
        public double? ItemAmount { get; set; }
        [JsonProperty(PropertyName = "item_qty")]
        public double? ItemQty { get; set; }
        [JsonProperty(PropertyName = "menu_family")]
        public string MenuFamily { get; set; }
        [JsonProperty(PropertyName = "menu_item_id")]
        public string MenuItemId { get; set; }
        [JsonProperty(PropertyName = "menu_item_type")]
        public string MenuItemType { get; set; }
        [JsonProperty(PropertyName = "menu_major_group")]
        public string MenuMajorGroup { get; set; }
        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }
    }
}
