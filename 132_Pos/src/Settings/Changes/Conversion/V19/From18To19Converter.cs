/*
 * Converts a version 18 changeset to version 19 with a single conversion for payment devices. The
 * settings pass through a thread-static field that is set for the call and cleared in finally.
 */
using System;
using System.Collections.Generic;

namespace Pos.Settings.Changes.Conversion.V19
{
    public class From18To19Converter : IChangesetConverter
    {
        public void Execute(Changeset changeset,
            ILocationSettings settings)
        {
            try
            {
                _settings = settings;
                var converter = new ChangesetConverter(changeset, _conversions);
                converter.Execute();
            }
            finally
            {
                _settings = null;
            }
        }

        [ThreadStatic]
        private static ILocationSettings _settings;

        private static readonly List<ChangesetConversion> _conversions =
            new List<ChangesetConversion>
            {
                new SetDefaultSecureDevicesConversion("$/PaymentDevices", () => _settings)
            };
    }
}
