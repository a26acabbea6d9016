/*
 * Converts SKU items that hold only a Value property to the Id/Sku form. When an item has no Id
 * but has a non-empty Value, it gains a random Id and a Sku equal to the old Value, and Value is
 * removed. Execute reloads the per-thread settings and changeset from the delegates and skips the
 * item when settings are null.
 */
namespace Pos.Settings.Changes.Conversion.V21
{
    using System;
    using Syrator.Foundation;
    using System.Linq;

    public class ItemSkusIdConversion : ChangesetConversion
    {
        private readonly Func<Changeset> _getChangeset;
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static Changeset _changeset;
        [System.ThreadStatic]
        private static ILocationSettings _settings;
        /// <summary>
        /// The generator is seeded from a new Guid's hash, so instances created at the same moment
        /// are unlikely to start from the same sequence.
        /// </summary>
        private Random _randomSeed = new Random(Guid.NewGuid().GetHashCode());

        public ItemSkusIdConversion(string path, Func<ILocationSettings> getSettings, Func<Changeset> getChangeset)
            : base(path)
        {
            _getSettings = getSettings;
            _getChangeset = getChangeset;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            _changeset = _getChangeset();
            if (_settings == null)
            {
                return;
            }

            UpdateItemSkuId(item);
        }

        private void UpdateItemSkuId(Item item)
        {
            PropertiedItem propItem = item as PropertiedItem;
            if (propItem == null) return;

            var idProperty = propItem.Properties.FirstOrDefault(x => x.Name == "Id");

            // Items that already have an Id are left as they are, so a second run changes nothing.
            if (idProperty == null)
            {
                var valueProp = propItem.Properties.FirstOrDefault(x => x.Name == "Value");

                if (!string.IsNullOrEmpty(valueProp?.Value))
                {
                    // Next(0, Int32.MaxValue) returns a value from 0 to 2147483646. Example: Value
                    // "ABC123" becomes Sku "ABC123" plus a random numeric Id.
                    propItem.Properties.Add(new Property("Id", _randomSeed.Next(0, Int32.MaxValue).ToString()));
                    propItem.Properties.Add(new Property("Sku", valueProp.Value));
                    // Value is removed only after its text has been copied into Sku.
                    propItem.Properties.Remove(valueProp);
                }
            }
        }
    }
}
