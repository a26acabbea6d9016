using System;
using System.Collections.Generic;

using Pos.Settings.Changes.Conversion.V14;

namespace Pos.Settings.Changes.Conversion.V14
{
    using GiftCardProcessingMode = Pos.GiftCardProcessingMode;
    using Options = Pos.Options;

    /// <summary>
    /// Represents a converter for <see cref="Changeset"/> from <see cref="OrderingOptions.VersionNumber"/> 13 to 14.
    /// </summary>
    internal class From13To14Converter : IChangesetConverter
    {
        /// <summary>
        /// Thread-static so concurrent conversions on separate threads keep their own settings for
        /// the lambdas below.
        /// </summary>
        [ThreadStatic]
        private static ILocationSettings _settings;
        /// <summary>
        /// The conversions run in list order; the ReceiptMessages rename is applied to the root
        /// node.
        /// </summary>
        private static readonly List<ChangesetConversion> _conversions = new List<ChangesetConversion>
        {
            new ModifierRoutingConversion("$/Items", () => _settings),
            new SecurityLevelConversion("$/SecurityLevels", () => _settings),
            new NodeNameConversion("$", "ReceiptMessages", "PrinterMessages"),
            new PropertyNameConversion("$/PaymentDevices", "VerifoneGiftCardProcessingMode", "GiftCardProcessingMode"),           
            new OnlineOrderingConversion("$/Options/OnlineOrdering", () => _settings),
        };

        public void Execute(Changeset changeset, ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                // Reset in finally so no settings leak into a later run on this thread.
                _settings = null;
            }
        }
    }
}
