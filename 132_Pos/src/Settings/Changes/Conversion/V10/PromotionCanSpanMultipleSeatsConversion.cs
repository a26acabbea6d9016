/*
 * For newly created promotions that apply automatically, adds CanSpanMultipleSeats set to True
 * when that property is absent. Edits, promotions without AutomaticallyApply, and promotions that
 * already carry CanSpanMultipleSeats with any value are left as they are.
 */
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V10
{
    public class PromotionCanSpanMultipleSeatsConversion : ChangesetConversion
    {
        public PromotionCanSpanMultipleSeatsConversion(string path) : base(path)
        {
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            if (item.Type != ItemType.New)
            {
                return;
            }

            var itemWithProperties = (PropertiedItem) item;
            var automaticProperty = itemWithProperties.Properties.FirstOrDefault(i => i.Name == "AutomaticallyApply");
            // The comparison is ordinal and case-sensitive, so a value of "true" does not qualify.
            if (automaticProperty == null || automaticProperty.Value != "True")
            {
                return;
            }

            var canSpanMultipleProperty = itemWithProperties.Properties.FirstOrDefault(i => i.Name == "CanSpanMultipleSeats");
            if (canSpanMultipleProperty != null)
            {
                return;
            }

            itemWithProperties.Properties.Add(new Property("CanSpanMultipleSeats", "True"));
        }
    }
}
