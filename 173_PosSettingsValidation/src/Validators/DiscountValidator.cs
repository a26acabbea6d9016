/*
 * Eligible item groups are checked only when the discount's filters include the Item flag. HasFlag
 * is true even when other flags are set too. With the flag cleared, no checks run.
 */
using System.Diagnostics.CodeAnalysis;
using Pos.Settings.Typing;
using Pos.Settings.Validation.Messages;
using Pos.Utilities;

namespace Pos.Settings.Validation.Validators
{
    internal class DiscountValidator : NodeSettingsValidator
    {
        public DiscountValidator(ValidationContext validationContext) : base(validationContext) { }

        protected override void ValidateCore()
        {
            if (Discount.Filters.HasFlag(DiscountFilters.Item))
            {
                ValidateChildCollection(Discount.EligibleItemGroups, i => i.ItemGroupId, ns => ns.ItemGroups, "ItemGroupId", DataType.ItemGroup);
            }
        }

        private Discount Discount { get { return Target as Discount; } }
    }
}
