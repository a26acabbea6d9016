/*
 * Removes the AssignMenu, CanProcessPayments and ManualCardEntry properties from edited or new
 * security level items when location settings are present. Execute pulls the settings through the
 * converter-supplied getter and returns early on null. It then runs three static helpers in turn;
 * each one checks the item type again and edits the property list in place.
 */
using System;
using System.Linq;

using Pos.Settings.Changes.Conversion.V14;

namespace Pos.Settings.Changes.Conversion.V14
{
    public class SecurityLevelConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;

        public SecurityLevelConversion(string path, Func<ILocationSettings> getSettings) : base(path)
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

            // The three removals touch different names and are independent, so their order does
            // not change the result.
            RemoveAssignMenuProperty(item);
            RemoveCanProcessPaymentsProperty(item);
            RemoveManualCardEntryProperty(item);
        }

        #endregion ChangesetConversion Overrides

        #region From13To14 Conversions
        /// <summary>
        /// Removes only the first AssignMenu property; Delete items and other types pass through
        /// unchanged, and Edit or New items must cast to ParentItem.
        /// </summary>
        private static void RemoveAssignMenuProperty(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                var assignMenuProperty = parent.Properties.FirstOrDefault(i => i.Name == "AssignMenu");
                if (assignMenuProperty is not null)
                {
                    parent.Properties.Remove(assignMenuProperty);
                }
            }
        }

        /// <summary>
        /// Same pattern as above, for CanProcessPayments: only the first match is removed.
        /// </summary>
        private static void RemoveCanProcessPaymentsProperty(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                var canProcessPaymentsProperty = parent.Properties.FirstOrDefault(i => i.Name == "CanProcessPayments");
                if (canProcessPaymentsProperty is not null)
                {
                    parent.Properties.Remove(canProcessPaymentsProperty);
                }
            }
        }

        /// <summary>
        /// Same pattern for ManualCardEntry; an item that lacks the property is left as it is.
        /// </summary>
        private static void RemoveManualCardEntryProperty(Item item)
        {
            if (item.Type is ItemType.Edit or ItemType.New)
            {
                var parent = (ParentItem)item;
                var manualCardEntryProperty = parent.Properties.FirstOrDefault(i => i.Name == "ManualCardEntry");
                if (manualCardEntryProperty is not null)
                {
                    parent.Properties.Remove(manualCardEntryProperty);
                }
            }
        }

        #endregion From13To14 Conversions
    }
}
