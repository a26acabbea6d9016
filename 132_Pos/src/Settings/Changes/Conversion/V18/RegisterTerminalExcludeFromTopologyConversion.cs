/*
 * Adds ExcludeFromTopology=True to a newly added register terminal that is active, has no
 * ExcludeFromTopology yet and isn't marked AllowMaster=True, so master-capable registers keep the
 * default. The settings are fetched only so the conversion can be skipped when the delegate
 * returns null. Edits and other item types are never changed.
 */
using System;
using System.Linq;

namespace Pos.Settings.Changes.Conversion.V18
{
    public class RegisterTerminalExcludeFromTopologyConversion : ChangesetConversion
    {
        public RegisterTerminalExcludeFromTopologyConversion(string path, Func<ILocationSettings> getSettings) : base(path)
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

            AddExcludeFromTopologyPropertyIfMissing(item);
        }

        private void AddExcludeFromTopologyPropertyIfMissing(Item item)
        {
            if (item.Type == ItemType.New)
            {
                if (!(((PropertiedItem) item) is PropertiedItem propertiedItem) || ((NewItem) propertiedItem)?.NewItemType != Pos.Clients.TerminalType.Register.ToString())
                {
                    return;
                }

                var allowMasterProperty = propertiedItem.Properties.FirstOrDefault(i => i.Name.Equals("AllowMaster"));
                // Only the exact string True counts as master; AllowMaster=False or a missing
                // AllowMaster goes on to the checks below.
                if (allowMasterProperty != null && allowMasterProperty.Value.Equals(bool.TrueString))
                {
                    return;
                }

                var excludeFromTopologyProvider = propertiedItem.Properties.FirstOrDefault(i => i.Name.Equals("ExcludeFromTopology"));
                // Any value already present, True or False, is kept.
                if (excludeFromTopologyProvider != null)
                {
                    return;
                }

                var activeProperty = propertiedItem.Properties.FirstOrDefault(i => i.Name.Equals("Active"));
                // Active must be exactly the string True; False, lowercase true or a missing
                // Active adds nothing.
                if (activeProperty?.Value != null && activeProperty.Value.Equals(bool.TrueString))
                {
                    SetExcludeFromTopologyDefault(propertiedItem);
                }
            }
        }

        private void SetExcludeFromTopologyDefault(PropertiedItem item)
        {
            // if this is a master terminal, use the default value for bool in LocationSettings
            var allowMasterProperty = item.Properties.FirstOrDefault(i => i.Name.Equals("AllowMaster"));
            if (allowMasterProperty != null && allowMasterProperty.Value.Equals(bool.TrueString))
            {
                return;
            }

            // Example: a new active register with no AllowMaster, or with AllowMaster=False, gets
            // ExcludeFromTopology=True here.
            item.Properties.Add(new Property("ExcludeFromTopology", bool.TrueString));
        }

        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;
    }
}
