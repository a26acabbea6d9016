/*
 * Rewrites a promotion's ReductionType from NewPrice to NewIndividualPrice when the promotion is
 * an order-reduction promotion. New items qualify by their NewItemType. Edited items qualify by
 * looking up their Id in the location settings, which Execute fetches through the delegate on
 * every call.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V17
{
    using PromotionType = Pos.PromotionType;

    public class OrderReductionPromotionReductionTypeConversion : ChangesetConversion
    {
        public OrderReductionPromotionReductionTypeConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        private void ConvertReductionTypeForAdd(Item item)
        {
            if (item.Type != ItemType.New)
            {
                return;
            }

            var itemManipulation = (NewItem) item;
            if (!itemManipulation.NewItemType.Equals("OrderReductionPromotion"))
            {
                return;
            }
            
            ReplaceReductionType(itemManipulation);
        }

        private void ConvertReductionTypeForEdit(Item item)
        {
            if (item.Type != ItemType.Edit)
            {
                return;
            }

            var itemManipulation = (PropertiedItem) item;
            // A missing Id becomes "-1", which then fails the lookup below unless a promotion with
            // Id -1 exists; Convert.ToInt32 throws on a non-numeric Id.
            var promoId = itemManipulation.Properties.FirstOrDefault(i => i.Name.Equals("Id"))?.Value ?? (-1).ToString();
            var id = Convert.ToInt32(promoId);
            // With null settings this comparison is null == false, which is false, so the method
            // goes on. The next check then sees null, which differs from OrderReduction, and
            // returns, so edits pass unchanged when there are no settings.
            if (_settings?.Promotions.ContainsKey(id) == false)
            {
                return;
            }

            if (_settings?.Promotions[id].Type != PromotionType.OrderReduction)
            {
                return;
            }

            ReplaceReductionType(itemManipulation);
        }
        
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (item.Type == ItemType.Edit)
            {
                ConvertReductionTypeForEdit(item);
                return;
            }

            if (item.Type == ItemType.New)
            {
                ConvertReductionTypeForAdd(item);
            }
        }

        private void ReplaceReductionType(PropertiedItem item)
        {
            var reductionTypeProperty = item.Properties.FirstOrDefault(i => i.Name.Equals("ReductionType"));
            if (reductionTypeProperty == null)
            {
                return;
            }

            // Only the exact, case-sensitive value NewPrice is rewritten; any other value,
            // including NewIndividualPrice itself, is left as it is.
            if (reductionTypeProperty.Value.Equals("NewPrice"))
            {
                reductionTypeProperty.Value = "NewIndividualPrice";
            }
        }

        private readonly Func<ILocationSettings> _getSettings;
        /// <summary>
        /// Shared by every instance on the same thread and overwritten at the start of each
        /// Execute.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;
    }
}
