/*
 * On every non-target item, renames the first property named the old name to the new name and
 * leaves its value untouched.
 */
using System;

namespace Pos.Settings.Changes.Conversion
{
    public class PropertyNameConversion : ChangesetConversion
    {
        private readonly string _newName;
        private readonly string _oldName;

        public PropertyNameConversion(string path, string oldName, string newName)
            : base(path)
        {
            _oldName = oldName;
            _newName = newName;
        }

        /// <summary>
        /// Overload without a path, which passes null as the base path.
        /// </summary>
        public PropertyNameConversion(string oldName, string newName)
            : this(null, oldName, newName)
        { }

        /// <summary>
        /// Executes conversion by modifying given item.
        /// </summary>
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            // Target items are skipped, and every other item is cast to PropertiedItem.
            if (item.Type == ItemType.Target)
                return;

            var properties = (item as PropertiedItem).Properties;
            foreach (var property in properties)
                if (property.Name == _oldName)
                {
                    property.Name = _newName;
                    // Only the first matching property is renamed, so later duplicates keep the
                    // old name.
                    return;
                }
        }
    }
}
