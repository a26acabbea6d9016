namespace Pos.Settings.Changes.Conversion.V21
{
    using Tender = Pos.Tender;
    using TenderType = Pos.TenderType;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syrator.Foundation;

    /// <summary>
    /// Conversion for the External Tenders.
    /// When no external payment processor is configured, external tenders are set to not require authorization.
    /// </summary>
    public class ExternalTendersConversion : ChangesetConversion
    {
        private readonly Func<ILocationSettings> _getSettings;
        [System.ThreadStatic]
        private static ILocationSettings _settings;

        public ExternalTendersConversion(string path, Func<ILocationSettings> getSettings)
            : base(path)
        {
            _getSettings = getSettings;
        }

        public override void Execute(Item item, ChangesetConverterContext context)
        {
            _settings = _getSettings();
            if (_settings == null) return;

            UpdateExternalTenders(item);

        }

        /// <summary>
        /// Runs only when no external processor is set; otherwise nothing changes.
        /// </summary>
        private void UpdateExternalTenders(Item item)
        {
            //if External processor is None, then determine if there are external tenders setting that will need remediating
            if (_settings.Options.Payment.ExternalPayment.Processor != Pos.ExternalProcessorType.None)
            {
                return;
            }

            // if processor is None, but there are external tenders, then the external tender will need to be set not requiring authorization
            List<Tender> externalTenders = _settings.Tenders.Values.Where(t => t.Type == TenderType.External).ToList();

            if (externalTenders.Count > 0)
            {
                //need to update all external tenders in the converter. 
                externalTenders.ForEach(t => t.RequiresAuthorization = false);
            }
        }

    }
}
