/*
 * Upgrades location settings in place from format version 0 to 2 and reports whether it assigned
 * anything. Three steps run regardless of FormatVersion: dropping panel -3, filling zero terminal
 * numbers, and giving promotions without destinations every live destination. Card re-encryption
 * runs only below version 1, and the tax, discount, job and promotion flag updates run only below
 * version 2.
 */
using System.Linq;

using Pos.Compatibility;

namespace Pos.Settings.Conversion
{
    using Destination = Pos.Destination;
    using Discount = Pos.Discount;
    using Employee = Pos.Employee;
    using Job = Pos.Job;

    internal class From0To2Converter : ISettingsConverter
    {
        public bool Execute(ILocationSettings settings, string xml)
        {
            // Set by any step that assigns to the settings; several loops below set it even when
            // the new value equals the old one, so true means touched rather than different.
            bool changed = false;

            // Convert from format version 0 to 1.

            if (settings.Panels.ContainsKey(-3))
            {
                settings.Panels.Remove(-3);
                changed = true;
            }

            // Default station number.
            foreach (Pos.Clients.Terminal i in settings.Terminals.Values)
            {
                // A zero number is treated as unset and replaced by the terminal id narrowed to
                // short; e.g. terminal id 4 with number 0 gets number 4.
                if (i.Number == 0)
                {
                    i.Number = (short)i.Id;
                    changed = true;
                }
            }

            foreach (Promotion i in settings.Promotions.Values)
            {
                // Only empty lists are filled, so a rerun adds nothing; if every destination is
                // deleted the list stays empty and nothing is flagged.
                if (i.ValidDestinationIds.Count == 0)
                {
                    foreach (Destination j in settings.Destinations.Values)
                    {
                        if (!j.IsDeleted)
                        {
                            i.ValidDestinationIds.Add(j.Id);
                            changed = true;
                        }
                    }
                }
            }

            if (settings.FormatVersion < 1)
            {
                using (RijndaelEncryptor encryptor = new RijndaelEncryptor())
                {
                    // Converter the encryption of employee cards.
                    foreach (Employee i in settings.Employees.Values.Where(i => i.CardNumber != null))
                    {
                        // Each card number is decrypted with the disposable encryptor and
                        // re-encrypted with the static Encryptor.
                        string data = encryptor.Decrypt(i.CardNumber);
                        i.CardNumber = Encryptor.Encrypt(data);
                        changed = true;
                    }
                }
            }

            // Convert from format version 1 to 2.
            if (settings.FormatVersion < 2)
            {
                foreach (Tax i in settings.Taxes.Values.Where(t => !t.IsDeleted))
                {
                    // True only when the tax already lists destinations, e.g. {3} gives true and
                    // an empty list gives false.
                    i.LimitDestinations = i.DestinationIds.Count > 0;
                    changed = true;
                }

                foreach (Discount i in settings.Discounts.Values)
                {
                    // A zero maximum gives false, e.g. 0.00 turns enforcement off and 25.00 turns
                    // it on.
                    i.EnforceMaximumAmount = i.MaximumAmount > 0.0m;
                    changed = true;
                }

                foreach (Job i in settings.Jobs.Values.Where(j => !j.IsDeleted))
                {
                    if (i.LimitedDestinationId != 0)
                    {
                        i.LimitedDestinationId = 0;
                        changed = true;
                    }
                }

                foreach (Promotion i in settings.Promotions.Values)
                {
                    i.EnforceMaximumAmount = i.MaximumAmount > 0.0m;
                    changed = true;
                }
            }

            return changed;
        }
    }
}
