/*
 * Gives PromotionCode buttons in new or edited records a default BehaviorParameters property when
 * they have none: a PromotionCodeParameters object with its processor set, serialized with ToXml.
 * Execute loads settings through the supplied accessor into a thread-static field and skips the
 * item when they are null. Otherwise it hands the item to the static helper, which casts it to
 * ParentItem and checks Behavior before touching anything.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V10
{
    using SingleUsePromotionProcessor = Pos.SingleUsePromotionProcessor;

    public class PromotionCodeButtonBehaviorConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;

        [ThreadStatic]
        private static ILocationSettings _settings;

        public PromotionCodeButtonBehaviorConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        private static void ConvertPromotionCodeButton(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            var parentItem = (ParentItem) item;
            var behaviorProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "Behavior");
            if (behaviorProperty == null)
            {
                return;
            }

            // Find the PromotionCode button
            if (behaviorProperty.Value != "PromotionCode")
            {
                return;
            }

            // Check if any properties exist for the button's behavior parameters.
            var behaviorParametersProperty = parentItem.Properties.FirstOrDefault(i => i.Name == "BehaviorParameters");
            // An existing BehaviorParameters property is kept whatever its content; only a missing
            // one gets the default.
            if (behaviorParametersProperty != null)
            {
                return;
            }

            // No properties for the PromotionCode button exist, so add the default properties.
            parentItem.Properties.Add(new Property("BehaviorParameters", new PromotionCodeParameters { Processor = SingleUsePromotionProcessor.Syrator }.ToXml()));
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (_settings == null)
            {
                return;
            }

            ConvertPromotionCodeButton(item);
        }
    }
}
