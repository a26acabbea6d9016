/*
 * Upgrades loaded settings from version 6 to 7 in three independent steps, each setting the shared
 * _changed flag that Execute returns when it modifies the settings. Every active, non-deleted
 * destination is added as a future ordering destination; a Tips account found under the old GL
 * export XML is moved into the one export's Others list; and true manual-entry CVV or ZIP flags in
 * the payment XML become masks of the terminal types that require them.
 */
using System.Linq;
using XmlReader = Syrator.Foundation.XmlReader;

namespace Pos.Settings.Conversion
{
    using CreditCardOptions = Pos.CreditCardOptions;
    using Destination = Pos.Destination;
    using GLExportOtherAccountType = Pos.GLExportOtherAccountType;
    using OnlineOrderingDestination = Pos.OnlineOrderingDestination;
    using Options = Pos.Options;

    internal class From6To7Converter : ISettingsConverter
    {
        private bool _changed;

        public bool Execute(ILocationSettings settings, string xml)
        {
            XmlReader settingsXml = new XmlReader();
            settingsXml.Load(xml);
            // Needs no XML: it works only from the destinations already loaded.
            UpdateFutureOrderDestinations(settings);
            UpdateOtherGLExportAccounts(settings, settingsXml);
            UpdateCreditCardManualEntryOptions(settings, settingsXml);
            return _changed;
        }

        private void UpdateCreditCardManualEntryOptions(ILocationSettings settings, XmlReader xmlReader)
        {
            XmlReader optionsXml = xmlReader.GetObjectReader("Options");
            XmlReader paymentXml = optionsXml.GetObjectReader("Payment");
            // Without a Payment or CreditCard element both manual-entry masks keep their loaded
            // values.
            if (paymentXml == null)
            {
                return;
            }
            XmlReader creditCardXml = paymentXml.GetObjectReader("CreditCard");
            if (creditCardXml == null)
            {
                return;
            }
            CreditCardOptions creditCardOptions = settings.Options.Payment.CreditCard;
            // Each requirement, when set, applies to all three terminal types in this mask.
            const ValidTerminalType terminalTypes = ValidTerminalType.Register | ValidTerminalType.CustomerPortal | ValidTerminalType.CustomerPortalMobile;
            // A missing flag reads as false, leaving the existing mask untouched.
            if (creditCardXml.ReadBoolean("RequireCvvForManualEntry", false))
            {
                creditCardOptions.RequireCvvForManualEntryTerminalTypes = terminalTypes;
                _changed = true;
            }
            if (creditCardXml.ReadBoolean("RequireZipForManualEntry", false))
            {                                       
                creditCardOptions.RequireZipForManualEntryTerminalTypes = terminalTypes;
                _changed = true;
            }
        }

        private void UpdateFutureOrderDestinations(ILocationSettings settings)
        {
            Options options = settings.Options;

            // Inactive or deleted destinations are skipped; each remaining one is appended, so
            // existing future ordering destinations are kept.
            foreach (Destination destination in settings.Destinations.Values.Where(d => d.Active && !d.IsDeleted))
            {
                OnlineOrderingDestination futureOrderDestination = new OnlineOrderingDestination { DestinationId = destination.Id };
                options.FutureOrdering.Destinations.Add(futureOrderDestination);
                _changed = true;
            }
        }

        private void UpdateOtherGLExportAccounts(ILocationSettings settings, XmlReader xmlReader)
        {
            // A missing Options, Accounting or GLExport element leaves the tips account unmoved.
            XmlReader exportsXml = xmlReader.GetObjectReader("Options")?.GetObjectReader("Accounting")?.GetObjectReader("GLExport")?.GetObjectReader("Exports");
            if (exportsXml != null)
            {
                XmlReader exportXml = exportsXml.GetObjectReader("Export");
                if (exportXml != null)
                {
                    XmlReader tipsXml = exportXml.GetObjectReader("Tips");
                    if (tipsXml != null)
                    {
                        GLExportOtherAccount account = tipsXml.ReadObject<GLExportOtherAccount>();
                        // The account's Type is set from the Tips element it came from, overriding
                        // whatever ReadObject left in it.
                        account.Type = GLExportOtherAccountType.Tips;
                        // Single throws InvalidOperationException unless the settings hold exactly
                        // one export.
                        settings.Options.Accounting.GLExport.Exports.Single().Others.Add(account);
                        _changed = true;
                    }
                }
            }
        }
    }
}
