/*
 * Gives panels a placeholder name instead of a blank or missing one. An edit whose Name is empty
 * gets Undefined followed by the panel's Id, and an add with no Name property gets a new one in
 * the same form. Settings are fetched only to skip the work when the delegate returns null.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V18
{
    public class SetDefaultPanelNameLayoutConversion : ChangesetConversion
    {
        public SetDefaultPanelNameLayoutConversion(string path, Func<ILocationSettings> getSettings) : base(path)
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

            SetDefaultPanelName(item);
        }

        private void SetDefaultPanelName(Item item)
        {
            if (item.Type != ItemType.Edit && item.Type != ItemType.New)
            {
                return;
            }

            // An edit with no Name property and an add whose Name is empty are both left as they
            // are.
            var propertiedItem = (PropertiedItem)item;
            var nameProp = propertiedItem?.Properties.FirstOrDefault(i => i.Name == "Name");
            var idProp = propertiedItem?.Properties.FirstOrDefault(i => i.Name == "Id");

            // If the name is blank, then set it to "Undefined"
            if (item.Type == ItemType.Edit && 
                nameProp != null && nameProp.Value.ToString() == string.Empty)
            {
                // Example: Id 12 gives Undefined - 12; a non-numeric Id gives plain Undefined.
                if (int.TryParse(idProp.Value, out var idNumber))
                { 
                    nameProp.Value = $"Undefined - {idNumber}";
                }
                else
                { 
                    nameProp.Value = "Undefined";
                }
            }

            // If the name field wasn't included on add, then set it to "Undefined" 
            if (item.Type == ItemType.New && nameProp == null)
            {
                if (int.TryParse(idProp.Value, out var idNumber))
                { 
                    propertiedItem.Properties.Add(new Property("Name", $"Undefined - {idNumber}"));
                }
                else
                { 
                    propertiedItem.Properties.Add(new Property("Name", $"Undefined"));
                }
            }
        }

        private readonly Func<ILocationSettings> _getSettings;
        /// <summary>
        /// Thread-static and replaced on each Execute; this class reads it only for the null check.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;
    }
}
