/*
 * Adds AllowMaster=True to a newly added register terminal that is active and has no AllowMaster
 * yet. It does so only if the terminal's number is one of the two lowest among the active,
 * non-deleted register terminals in the location settings whose names don't mark them as tablets.
 * Edits and other item types are left alone, and nothing runs when the settings delegate returns
 * null.
 */
using System;
using System.Linq;
using Pos.Clients;
using System.Text.RegularExpressions;

namespace Pos.Settings.Changes.Conversion.V17
{
    public class RegisterTerminalAllowMasterConversion : ChangesetConversion
    {
        public RegisterTerminalAllowMasterConversion(string path, Func<ILocationSettings> getSettings) : base(path)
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

            AddAllowMasterPropertyIfMissing(item);
        }

        private void AddAllowMasterPropertyIfMissing(Item item)
        {
            if (item.Type == ItemType.New)
            {
                // Only items whose NewItemType equals the Register terminal type's enum name go
                // on.
                if (!(((PropertiedItem)item) is PropertiedItem propertiedItem) || ((NewItem)propertiedItem)?.NewItemType != Pos.Clients.TerminalType.Register.ToString())
                {
                    return;
                }

                var allowMasterProperty = propertiedItem.Properties.FirstOrDefault(i => i.Name.Equals("AllowMaster"));
                if (allowMasterProperty != null)
                {
                    return;
                }

                var activeProperty = propertiedItem.Properties.FirstOrDefault(i => i.Name.Equals("Active"));
                // Active must be exactly the string True; a missing Active, False or a lowercase
                // true adds nothing.
                if (activeProperty?.Value != null && activeProperty.Value.Equals(bool.TrueString))
                {
                    SetAllowMasterToTrue(propertiedItem);
                }
            }
        }

        private void SetAllowMasterToTrue(PropertiedItem item)
        {
            var numberProperty = item.Properties.FirstOrDefault(i => i.Name.Equals("Number"))?.Value;
            if (numberProperty == null || !short.TryParse(numberProperty, out var number))
            {
                return;
            }
            // Example: active registers numbered 9, 2 and 5, plus one numbered 1 named Tablet 1,
            // give 2, 5, 9 once the tablet is dropped. Take(2) keeps 2 and 5, so a new register
            // numbered 5 gets AllowMaster and one numbered 9 does not. The numbers come only from
            // the existing settings, not from other items in the changeset.
            var masterNumbers = _settings.Terminals.Values.Where(i => i.Active && !i.IsDeleted && !TerminalNameRegex.IsMatch(i.Name) && i.TerminalType == Pos.Clients.TerminalType.Register).OrderBy(i => i.Number).Select(i => i.Number).Take(2).ToArray();
            if (!masterNumbers.Contains(number))
            {
                return;
            }

            item.Properties.Add(new Property("AllowMaster", bool.TrueString));
        }
        
        /// <summary>
        /// Matches tablet or tblt anywhere in a terminal name, ignoring case.
        /// </summary>
        private const string TerminalNameRegexPattern = "(tablet|tblt)";

        private Regex TerminalNameRegex
        {
            get;
        } = new Regex(TerminalNameRegexPattern,
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private readonly Func<ILocationSettings> _getSettings;
        [ThreadStatic]
        private static ILocationSettings _settings;
    }
}
