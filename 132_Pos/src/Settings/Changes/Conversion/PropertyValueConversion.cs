/*
 * On any non-target item, replaces a property's value only where both the property name and its
 * current value match exactly. Names are never changed.
 */
using System;

namespace Pos.Settings.Changes.Conversion
{
    public class PropertyValueConversion : ChangesetConversion
    {
        private readonly string _newValue;
        private readonly string _oldValue;
        private readonly string _propertyName;

        public PropertyValueConversion(string path, string propertyName, string oldValue, string newValue)
            : base(path)
        {
            _propertyName = propertyName;
            _oldValue = oldValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Same rule, with a null base path.
        /// </summary>
        public PropertyValueConversion(string propertyName, string oldValue, string newValue)
            : this(null, propertyName, oldValue, newValue)
        { }

        /// <summary>
        /// Executes conversion by modifying given item.
        /// </summary>
        public override void Execute(Item item, ChangesetConverterContext context)
        {
            if (item.Type == ItemType.Target)
                return;

            var properties = (item as PropertiedItem).Properties;
            foreach (var property in properties)
                if (property.Name == _propertyName && property.Value == _oldValue)
                {
                    property.Value = _newValue;
                    // The method stops at the first hit, so at most one property per item changes.
                    return;
                }
        }
    }
}
