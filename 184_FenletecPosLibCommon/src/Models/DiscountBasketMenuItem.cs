/*
 * Holds one line item in the shape that the discount lookup and batch redemption requests send as
 * line_items. It can be built from a POS MenuItem by copying that item's fields under new JSON
 * keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace Fenletec.PosLib.Common.Models
{
    public class DiscountBasketMenuItem
    {
        [JsonProperty(PropertyName = "item_name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "item_qty")]
        public double Quantity { get; set; }
        [JsonProperty(PropertyName = "amount")]
        public double Amount { get; set; }
        [JsonProperty(PropertyName = "item_type")]
        public string ItemType { get; set; }
        [JsonProperty(PropertyName = "item_id")]
        public string ItemId { get; set; }
        [JsonProperty(PropertyName = "item_family")]
        public string ItemFamily { get; set; }
        [JsonProperty(PropertyName = "item_group")]
        public string ItemGroup { get; set; }
        [JsonProperty(PropertyName = "serial_number")]
        public string SerialNumber { get; set; }
        /// <summary>
        /// This parameterless constructor lets Json.NET create instances when it reads line items.
        /// </summary>
        public DiscountBasketMenuItem()
        {
        }
        /// <summary>
        /// Copies each field across. A null ItemQty or ItemAmount becomes 0, so a MenuItem with
        /// quantity null and amount 4.5 yields Quantity 0 and Amount 4.5. A null menuItem throws
        /// NullReferenceException.
        /// </summary>
        public DiscountBasketMenuItem(MenuItem menuItem)
        {
            Name = menuItem.ItemName;
            Quantity = menuItem.ItemQty.GetValueOrDefault();
            Amount = menuItem.ItemAmount.GetValueOrDefault();
            ItemType = menuItem.MenuItemType;
            ItemId = menuItem.MenuItemId;
            ItemFamily = menuItem.MenuFamily;
            ItemGroup = menuItem.MenuMajorGroup;
            SerialNumber = menuItem.SerialNumber;
        }
    }
}
