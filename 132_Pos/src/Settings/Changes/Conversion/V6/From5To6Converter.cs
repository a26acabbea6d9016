using System;
using System.Collections.Generic;
using Pos.Settings.Changes.Conversion;

namespace Pos.Settings.Changes.Conversion.V6
{
    using Options = Pos.Options;

    /// <summary>
    /// Upgrades changesets from schema 5 to 6.
    /// </summary>
    internal class From5To6Converter : IChangesetConverter
    {
        /// <summary>
        /// ThreadStatic so that concurrent conversions on different threads each see their own
        /// settings.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;

        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new CustomConversion("$/Options/Ordering/AutoNumbering", ConvertAutoNumberingOptions),
        };


        #region Conversion methods

        /// <summary>
        /// Replaces the single UseAutoNumbering flag with three show flags that all copy its value.
        /// </summary>
        static void ConvertAutoNumberingOptions(Item item)
        {
            if (item.Type != ItemType.Edit)
                return;

            // Convert old property to new properties
            var propertiedItem = (PropertiedItem)item;
            int c = propertiedItem.Properties.Count - 1;
            Property oldProperty = null;
            // Iterates backwards so that removing a property does not skip the next one.
            for (; c >= 0; c--)
            {
                var property = propertiedItem.Properties[c];
                switch (property.Name)
                {
                    case "ShowOnChits":
                    case "ShowOnKitchen":
                    case "ShowOnOrderList":
                        // Any show flags already present are dropped, so the re-added ones are
                        // never duplicated.
                        propertiedItem.Properties.Remove(property);
                        continue;
                    case "UseAutoNumbering":
                        oldProperty = property;
                        break;
                }
            }

            if (oldProperty != null)
            {
                var showOnChits = new Property("ShowOnChits", null);
                var showOnKitchen = new Property("ShowOnKitchen", null);
                var showOnOrderList = new Property("ShowOnOrderList", null);
                // Boolean.Parse throws on a null or non-boolean value.
                if (Boolean.Parse(oldProperty.Value))
                {
                    showOnChits.Value = showOnKitchen.Value = showOnOrderList.Value = "true";
                }
                else
                {
                    showOnChits.Value = showOnKitchen.Value = showOnOrderList.Value = "false";
                }

                propertiedItem.Properties.Add(showOnChits);
                propertiedItem.Properties.Add(showOnKitchen);
                propertiedItem.Properties.Add(showOnOrderList);
            }

        }


        #endregion Conversion methods


        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                // Settings are exposed to the static conversion methods only for the length of
                // this call, and the finally block clears them even if conversion throws.
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }
    }
}
