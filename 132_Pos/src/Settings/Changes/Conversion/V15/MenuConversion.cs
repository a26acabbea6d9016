/*
 * Removes the Description and ImageId properties from edited or new menu items when location
 * settings are available. Execute gets the settings through the converter-supplied getter and
 * returns early when they are null. Otherwise it runs two static helpers, each of which rechecks
 * the item type and edits the property list in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V15;

namespace Pos.Settings.Changes.Conversion.V15
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle 
    /// <see cref="MenuConversion"/>.
    /// </summary>
    public class MenuConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public MenuConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        #region ChangesetConversion Overrides

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();

            if (_settings is null)
            {
                return;
            }

            // The two removals touch different property names, so running them in either order
            // gives the same result.
            RemoveDescriptionProperty(item);
            RemoveImageProperty(item);
        }

        #endregion ChangesetConversion Overrides

        #region From14To15 Conversions

        /// <summary>
        /// Removes only the first Description match; Delete items and other types pass through.
        /// </summary>
        private static void RemoveDescriptionProperty(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                var descriptionProperty = parent.Properties.FirstOrDefault(i => i.Name == "Description");
                if (descriptionProperty is not null)
                {
                    parent.Properties.Remove(descriptionProperty);
                }
            }
        }

        /// <summary>
        /// The property removed is named ImageId, not Image; only its first occurrence is removed.
        /// </summary>
        private static void RemoveImageProperty(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                var imageIdProperty = parent.Properties.FirstOrDefault(i => i.Name == "ImageId");
                if (imageIdProperty is not null)
                {
                    parent.Properties.Remove(imageIdProperty);
                }
            }
        }

        #endregion From14To15 Conversions
    }
}
