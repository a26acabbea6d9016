/*
 * Adds a PrintOnMemberSummaryOption property to added or edited loyalty rewards. The value comes
 * from the item's PrintOnMemberSummary flag and, for rewards found in the location settings as
 * discount rewards, from their discount. Unlike its sibling conversions, it keeps the settings in
 * an instance field and guards each Execute with a lock on this instance.
 */
using System;
using System.Linq;
using Pos.Loyalty;

namespace Pos.Settings.Changes.Conversion.V18
{
    using Discount = Pos.Discount;
    using DiscountReward = Pos.DiscountReward;

    public class LoyaltyRewardConversion : ChangesetConversion
    {
        public LoyaltyRewardConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // The lock keeps another thread from replacing _settings between the fetch and its
            // use, since the field is shared by every caller of this instance.
            lock (_lock)
            {
                _settings = _getSettings();

                if (_settings == null)
                {
                    return;
                }
            
                UpdatePrintOnMemberSummaryOptionProperty(item);
            }
        }

        private void UpdatePrintOnMemberSummaryOptionProperty(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            var discriminator = (ParentItem)item;
            var printOnMemberSummaryProperty = discriminator.Properties.FirstOrDefault(i => i.Name == "PrintOnMemberSummary");
            Discount discount = null;

            // A non-numeric Id, an Id not in LoyaltyRewards, or a reward that isn't a
            // DiscountReward leaves discount null.
            if (int.TryParse(discriminator.Properties.FirstOrDefault(i => i.Name == "Id").Value, out var id) &&
                _settings.LoyaltyRewards.ContainsKey(id))
            {
                var loyaltyReward = _settings.LoyaltyRewards[id];
                if (loyaltyReward is DiscountReward)
                {
                    discount = _settings.Discounts.Values.FirstOrDefault(d => d.Id == ((DiscountReward)loyaltyReward).DiscountId);
                }
            }

            // True with a discount gives DollarValue when the discount enforces a maximum amount
            // and Count when it does not; true without a discount, false, or a missing value on an
            // add all give None.
            if (bool.TryParse(printOnMemberSummaryProperty?.Value, out var printOnMemberSummary))
            {
                // Example: with the flag True, reward 7 a DiscountReward with DiscountId 3, and
                // discount 3 not enforcing a maximum amount, the result is Count. The property is
                // appended without checking for an existing one.
                discriminator.Properties.Add(new Property("PrintOnMemberSummaryOption", printOnMemberSummary && discount != null ? discount.EnforceMaximumAmount ? PrintOnMemberSummaryOption.DollarValue.ToString() : PrintOnMemberSummaryOption.Count.ToString() : PrintOnMemberSummaryOption.None.ToString()));
            }
            else if (item.Type == ItemType.New)
            {
                // Reached only for adds; an edit without a parsable flag gets no property, so its
                // stored option is untouched.
                discriminator.Properties.Add(new Property("PrintOnMemberSummaryOption", PrintOnMemberSummaryOption.None.ToString()));
            }
        }
        
        private readonly Func<ILocationSettings> _getSettings;
        private ILocationSettings _settings;
        private readonly object _lock = new object();
    }
}
