/*
 * Flattens a library discount into the display fields of one entry in a reward list.
 */
using Fenletec.PosLib.Common;

namespace Pos.Loyalty.Fenletec2
{
    public class FenletecRewardViewModel
    {
        public string Description { get; set; }
        public string Id { get; set; }
        public string ImageUrl { get; set; }
        public bool IsSelected { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// Reads DiscountDetails for the name, description and image, so both the discount and its
        /// details must be non-null. IsSelected stays false unless the caller marks the reward as
        /// already chosen.
        /// </summary>
        public static FenletecRewardViewModel GetRewardViewModel(global::Fenletec.PosLib.Common.Models.DiscountBasketItem discount, bool isSelected = false)
        {
            return new FenletecRewardViewModel()
            {
                Id = discount.DiscountId,
                Name = discount.DiscountDetails.Name,
                Description = discount.DiscountDetails.Description,
                Type = discount.DiscountType,
                ImageUrl = discount.DiscountDetails.Image,
                IsSelected = isSelected
            };
        }
    }
}
