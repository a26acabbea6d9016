using System.Collections.Generic;

namespace Pos.Settings.Conversion
{
    /// <summary>
    /// A chain of settings converters that can be run in series.
    /// </summary>
    internal class SettingsConverterChain : ISettingsConverter
    {
        /// <summary>
        /// The constructor replaces this empty list, so callers should not change the passed list
        /// afterwards.
        /// </summary>
        private readonly List<ISettingsConverter> _converters = new List<ISettingsConverter>();

        /// <summary>
        /// The constructor to use when creating a chain of converters.
        /// </summary>
        /// <param name="converters">The converters that will execute in order.</param>
        internal SettingsConverterChain(List<ISettingsConverter> converters)
        {
            _converters = converters;
        }

        /// <summary>
        /// Executes the chain of settings converters.
        /// </summary>
        /// <param name="settings">The settings that the converters will modify.</param>
        /// <param name="xml">The xml of the settings.</param>
        /// <returns>A boolean indicating if the <paramref name="settings"/> parameter was modified by any converter.</returns>
        public bool Execute(ILocationSettings settings, string xml)
        {
            bool anyModified = false;

            // Converters run in list order, lowest version first, and each sees the settings as
            // the previous one left them. All of them run even after one reports a change.
            foreach (ISettingsConverter converter in _converters)
            {
                if (converter.Execute(settings, xml))
                {
                    anyModified = true;
                }
            }
            return anyModified;
        }
    }
}
