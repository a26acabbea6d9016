/*
 * Discount line read from JSON: RestSharp's DeserializeAs attributes bind the snake_case keys,
 * while Price, with no attribute, relies on RestSharp's default name matching.
 */
using RestSharp.Deserializers;

namespace Pos.Loyalty.Relevant.Entity {
    public class DiscountItem {
        [DeserializeAs(Name = "menu_item_id")]
        public int ItemId { get; set; }
        public decimal? Price { get; set; }
        [DeserializeAs(Name = "menu_item_combo_sum")]
        public decimal? MenuItemComboSum { get; set; }
        [DeserializeAs(Name = "level_size_id")]
        public decimal? LevelSizeId { get; set; }
    }
}
