/*
 * Adds an Id property to non-target items, taking its value from an older unique-key property and
 * passing it through the optional conversion function first. Items that already have an Id are
 * skipped.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion
{
    internal class UniqueKeyToIdConversion : ChangesetConversion
    {
        private readonly Func<string, string> _idConversionFunc;

        private readonly string _oldKeyName;

        public UniqueKeyToIdConversion(string path, string oldKeyName, Func<string, string> idConversionFunc = null)
            : base(path)
        {
            _oldKeyName = oldKeyName;
            _idConversionFunc = idConversionFunc;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            if (item.Type == ItemType.Target)
                return;

            // A single pass checks for an existing Id, which ends the call wherever it appears in
            // the list, and remembers the key's value. If the key occurs twice, the later value
            // wins.
            var propertiedItem = item as PropertiedItem;
            string oldValue = null;
            foreach (var property in propertiedItem.Properties)
            {
                if (property.Name == "Id")
                {
                    // Already converted?
                    return;
                }
                else if (property.Name == _oldKeyName)
                {
                    oldValue = property.Value;
                }
            }
            // A missing key, or one whose value is null, throws instead of being skipped.
            if (oldValue == null)
                throw new InvalidOperationException("Unique key property not found");
            if (_idConversionFunc != null)
                oldValue = _idConversionFunc(oldValue);
            // A Delete item must carry exactly one property, or Single throws, and that property
            // is renamed in place to Id. Other items keep the old key and get an Id appended.
            if (item.Type == ItemType.Delete)
            {
                var idProperty = propertiedItem.Properties.Single();
                idProperty.Name = "Id";
                idProperty.Value = oldValue;
            }
            else
            {
                var idProperty = new Property("Id", oldValue);
                propertiedItem.Properties.Add(idProperty);
            }
        }
    }
}
