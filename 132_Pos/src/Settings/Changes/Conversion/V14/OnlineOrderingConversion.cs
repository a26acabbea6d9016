/*
 * Strips the DesktopSkin property from edited or new items when location settings are available.
 * Execute fetches the settings through the converter's getter and, if they are non-null, calls the
 * static helper, which changes the item's property list in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V14;

namespace Pos.Settings.Changes.Conversion.V14
{
    /// <summary>
    /// Represents the conversions the boiler plate conversions need to be worked into to handle <see cref="OnlineOrderingConversion"/>.
    /// </summary>
    public class OnlineOrderingConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public OnlineOrderingConversion(string path, Func<ILocationSettings> getSettings) : base(path)
        {
            _getSettings = getSettings;
        }

        #region ChangesetConversion Overrides

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (!(_settings is null))
            {
                RemoveDesktopSkinProperty(item);
            }
        }        

        #endregion ChangesetConversion Overrides

        #region From13To14 Conversions

        /// <summary>
        /// Delete items and other item types are left alone; Edit and New items are cast to
        /// ParentItem, so those types must derive from it.
        /// </summary>
        private static void RemoveDesktopSkinProperty(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                // Only the first DesktopSkin match is removed; any duplicates stay.
                var skin = parent.Properties.FirstOrDefault(i => i.Name == "DesktopSkin");
                if (skin is not null)
                {
                    parent.Properties.Remove(skin);
                }
            }
        }
        #endregion From13To14 Conversions
    }
}
