/*
 * Upgrades location settings from version 30 to 31 in three steps, reading old values from an
 * XDocument parsed from the same XML. External tenders stop requiring authorization when no
 * external processor is configured. Jobs that could open any order gain access to any tab and any
 * table. The tip-and-signature dialog placement moves from payment options onto each register
 * terminal. Each step can set the shared _changed flag, which Execute returns.
 */
namespace Pos.Settings.Conversion.V31
{
    using DialogPlacementType = Pos.DialogPlacementType;
    using TenderType = Pos.TenderType;

    using Syrator.Foundation;
    using Pos.Clients;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Converts settings from 30's to 31's version
    /// </summary>
    public class From30To31Converter : ISettingsConverter
    {
        private bool _changed = false;

        private const string canAccessAnyTabProp = "CanAccessAnyTab";
        private const string canAccessAnyTableProp = "CanAccessAnyTable";
        private const string canOpenAnyOrderProp = "CanOpenAnyOrder";

        ///<inheritdoc cref="ISettingsConverter"/>
        public bool Execute(ILocationSettings settings, string xml)
        {
            // The Syrator reader is loaded but not used by the steps below. All XML checks here use
            // the XDocument instead.
            var xmlReader = new Syrator.Foundation.XmlReader();
            // XDocument.Parse throws on malformed XML before any step runs.
            var xDoc = XDocument.Parse(xml);
            xmlReader.Load(xml);

            // Section Update
            SetExternalTenderAuthorization(settings);
            SetCanAccessTabsAndTables(settings, xDoc);
            MoveTipAndSignatureDialogPlacementTypeToRegisterEntity(settings, xDoc);

            return this._changed;

        }

        private void MoveTipAndSignatureDialogPlacementTypeToRegisterEntity(ILocationSettings settings, XDocument xDoc)
        {
            // Follows Root, Options, Payment and TipAndSignature, taking the first element of each
            // name; a missing level yields null and the step does nothing.
            var paymentElement = xDoc
                .Root?
                .Elements()
                .FirstOrDefault(e => e.Name == "Options")?
                .Elements()
                .FirstOrDefault(o=> o.Name == "Payment")?
                .Elements()
                .FirstOrDefault(p => p.Name == "TipAndSignature");

            var dialogPlacementTypeAttribute = paymentElement?
                .Attributes()
                .FirstOrDefault(t => t.Name == "DialogPlacementType");

            if (dialogPlacementTypeAttribute != null)
            {
                var terminals = settings.Terminals.Where(t => t.Value.TerminalType == TerminalType.Register);
                foreach(var terminal in terminals)
                {
                    var r = (RegisterTerminal)terminal.Value;
                    // If the value does not parse, TryParse leaves the enum's zero value, which is
                    // still assigned to every register.
                    Enum.TryParse(dialogPlacementTypeAttribute.Value, out DialogPlacementType dialogPlacementType);
                    // This step sets _changed, so a change made only here is reported by Execute.
                    r.DialogPlacementType = dialogPlacementType;
                    this._changed = true;
                }
            }

        }

        ///<summary>Set CanAccessAnyTab, CanAccessAnyTable to both be set to true and remove CanOpenAnyOrder instances.</summary>
        public void SetCanAccessTabsAndTables(ILocationSettings settings, XDocument xDoc)
        {
            // Takes the direct children of every root-level Jobs element, one element per job.
            var jobs = xDoc.Root?.Elements().Where(e => e.Name == "Jobs").Elements();
            foreach (var jobElement in jobs)
            {
                var attributes = jobElement.Attributes();
                // A job with no Id attribute, an empty Id or a non-numeric Id is skipped.
                if (string.IsNullOrEmpty(attributes.FirstOrDefault(a => a.Name == "Id")?.Value) ||
                    int.TryParse(attributes.FirstOrDefault(a => a.Name == "Id").Value, out var jobId) == false)
                {
                    continue;
                }

                // A job that already carries either new attribute counts as converted and is left
                // untouched.
                var hasTabsTablesAttributes = attributes.Any(attr => attr.Name == canAccessAnyTabProp || attr.Name == canAccessAnyTableProp);

                //don't execute if it's already been updated.
                if (hasTabsTablesAttributes)
                    continue;

                var canOpenAnyOrderAttr = attributes.FirstOrDefault(a => a.Name == canOpenAnyOrderProp);
                var canOpenAnyOrder = canOpenAnyOrderAttr?.Value;
                if (canOpenAnyOrderAttr != null)
                {
                    // The attribute is removed from the parsed document, and _changed is set
                    // whatever its value was.
                    canOpenAnyOrderAttr.Remove();
                    this._changed = true;

                    // Only the exact string "True" grants access; "true" or "False" leaves the job
                    // as it is.
                    if (canOpenAnyOrder != bool.TrueString)
                        continue;

                    // A job Id that is absent from settings is skipped without error.
                    var currentJob = settings.Jobs.Values.FirstOrDefault(j => j.Id == jobId);

                    if (currentJob != null)
                    {
                        currentJob.CanAccessAnyTab = true;
                        currentJob.CanAccessAnyTable = true;
                    }
                }
            }
        }

        private void SetExternalTenderAuthorization(ILocationSettings settings)
        {
            // Runs only when the processor is None; _changed is set then, even if there are no
            // external tenders.
            if(settings.Options.Payment.ExternalPayment.Processor == ExternalProcessorType.None)
            {
                var externalTenders = settings.Tenders.Values.Where(t => t.Type == TenderType.External).ToList();
                if(externalTenders.Count > 0)
                {
                    externalTenders.ForEach(t => t.RequiresAuthorization = false);
                }

                this._changed = true;
            }
        }
    }
}
