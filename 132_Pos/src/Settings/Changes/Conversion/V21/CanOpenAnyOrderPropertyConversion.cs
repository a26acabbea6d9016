/*
 * Replaces the CanOpenAnyOrder property on a job item with two properties, CanAccessAnyTab and
 * CanAccessAnyTable, each carrying the old value. Execute reloads the per-thread settings from the
 * delegate and returns when they are null. ConvertToNewProperties does the replacement, but only
 * on non-deleted propertied items. From20To21Converter registers this conversion for "$/Jobs".
 */
namespace Pos.Settings.Changes.Conversion.V21
{
    using System;
    using Syrator.Foundation;
    using System.Linq;

    public class CanOpenAnyOrderPropertyConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static ILocationSettings _settings;
        private string _propNameForCanOpenAnyOrder = "CanOpenAnyOrder";
        private string _propNameForCanAccessAnyTab = "CanAccessAnyTab";
        private string _propNameForCanAccessAnyTable = "CanAccessAnyTable";

        public CanOpenAnyOrderPropertyConversion(string path, Func<ILocationSettings> getSettings)
            : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (_settings == null)
            {
                return;
            }

            ConvertToNewProperties(item);
        }

        private void ConvertToNewProperties(Item item)
        {
            if (item.Type == ItemType.Delete)
            {
                return;
            }

            PropertiedItem jobItem = item as PropertiedItem;
            if (jobItem == null)
            {
                return;
            }

            // finds if new properties are already added, return immediately if they are.
            if (jobItem.Properties.Exists(p => p.Name == _propNameForCanAccessAnyTab) || jobItem.Properties.Exists(p => p.Name == _propNameForCanAccessAnyTable))
            {
                return;
            }

            // Without CanOpenAnyOrder there is nothing to split, so the item is unchanged.
            Property canOpenAnyOrderProp = jobItem.Properties.FirstOrDefault(p => p.Name == _propNameForCanOpenAnyOrder);
            if (canOpenAnyOrderProp == null)
            {
                return;
            }

            // The value is captured before the property is removed. Example:
            // CanOpenAnyOrder="True" becomes CanAccessAnyTab="True" and CanAccessAnyTable="True",
            // and CanOpenAnyOrder is gone.
            var value = canOpenAnyOrderProp.Value;

            // After removal, a second run finds no source property, and the guard above also stops
            // it because the new properties are already present.
            jobItem.Properties.Remove(canOpenAnyOrderProp);

            var canAccessAnyTabProp = new Property(_propNameForCanAccessAnyTab, value);
            var canAccessAnyTableProp = new Property(_propNameForCanAccessAnyTable, value);

            //add the new properties with the removed proeprty's values.
            jobItem.Properties.Add(canAccessAnyTabProp);
            jobItem.Properties.Add(canAccessAnyTableProp);
        }
    }
}
