using System;
using System.Collections.Generic;
using Pos.Settings.Conversion.V15;
using Pos.Settings.Conversion.V16;
using Pos.Settings.Conversion.V17;
using Pos.Settings.Conversion.V18;
using Pos.Settings.Conversion.V20;
using Pos.Settings.Conversion.V21;
using Pos.Settings.Conversion.V22;
using Pos.Settings.Conversion.V23;
using Pos.Settings.Conversion.V24;
using Pos.Settings.Conversion.V25;
using Pos.Settings.Conversion.V26;
using Pos.Settings.Conversion.V27;
using Pos.Settings.Conversion.V28;
using Pos.Settings.Conversion.V29;
using Pos.Settings.Conversion.V30;
using Pos.Settings.Conversion.V31;
using Pos.Settings.Conversion.V32;
using Pos.Settings.Conversion.V33;
using Pos.Settings.Conversion.V34;
using Pos.Settings.Conversion.V35;
using Pos.Settings.Conversion.V36;
using Pos.Settings.Conversion.V37;
using Pos.Settings.Conversion.V38;

namespace Pos.Settings.Conversion
{
    /// <summary>
    /// A class for handling conversion of settings between versions.
    /// </summary>
    public class SettingsConversionManager : ISettingsConversionManager
    {
        /// <summary>
        /// Lazy gives one shared manager, built on first use.
        /// </summary>
        private static readonly Lazy<SettingsConversionManager> _instance = new Lazy<SettingsConversionManager>(() => new SettingsConversionManager());

        /// <summary>
        /// A static instance of the conversion manager.
        /// </summary>
        public static ISettingsConversionManager Instance
        {
            get { return _instance.Value; }
        }

        private static readonly bool PreReleaseMode = false;

        /// <summary>
        /// Keys are the format version a converter reads. 0 and 1 share one converter, and 18 has
        /// no entry, so a version-18 start skips straight to the 19 converter.
        /// </summary>
        private static readonly Dictionary<int, ISettingsConverter> _converters =
          new Dictionary<int, ISettingsConverter>
          {
            { 0, new From0To2Converter() },
            { 1, new From0To2Converter() },
            { 2, new From2To3Converter() },
            { 3, new From3To4Converter() },
            { 4, new From4To5Converter() },
            { 5, new From5To6Converter() },
            { 6, new From6To7Converter() },
            { 7, new From7To8Converter() },
            { 8, new From8To9Converter() },
            { 9, new From9To10Converter() },
            { 10, new From10To11Converter() },
            { 11, new From11To12Converter() },
            { 12, new From12To13Converter() },
            { 13, new From13To14Converter() },
            { 14, new From14To15Converter() },
            { 15, new From15To16Converter() },
            { 16, new From16To17Converter() },
            { 17, new From17To18Converter() },
            { 19, new From19To20Converter() },
            { 20, new From20To21Converter() },
            { 21, new From21To22Converter() },
            { 22, new From22To23Converter() },
            { 23, new From23To24Converter() },
            { 24, new From24To25Converter() },
            { 25, new From25To26Converter() },
            { 26, new From26To27Converter() },
            { 27, new From27To28Converter() },
            { 28, new From28To29Converter() },
            { 29, new From29To30Converter() },
            { 30, new From30To31Converter() },
            { 31, new From31To32Converter() },
            { 32, new From32To33Converter() },
            { 33, new From33To34Converter() },
            { 34, new From34To35Converter() },
            { 35, new From35To36Converter() },
            { 36, new From36To37Converter() },
            { 37, new From37To38Converter() }
          };

        /// <summary>
        /// Creates a canonical converter to convert from one version to another.
        /// </summary>
        /// <param name="fromVersion">The version to convert from.</param>
        /// <param name="toVersion">The version to convert to.  The resulting conversion will be up to, but never include, this version.</param>
        /// <returns>The canonical converter representing the conversion.</returns>
        private ISettingsConverter CreateConverter(int fromVersion, int toVersion)
        {
            // Versions with no entry are stepped over silently. From 5 to 38 the chain is 5, 6,
            // and on through 37, with 18 missing.
            List<ISettingsConverter> converterChain = new List<ISettingsConverter>();

            // Create the chain of conversion
            while (fromVersion < toVersion)
            {
                ISettingsConverter converter;

                if (_converters.TryGetValue(fromVersion, out converter))
                {
                    converterChain.Add(converter);
                }
                fromVersion++;
            }

            // Simplify the chain if possible
            if (converterChain.Count == 1)
            {
                // A single converter is run directly, with no chain around it.
                return converterChain[0];
            }
            return new SettingsConverterChain(converterChain);
        }

        /// <summary>
        /// Converts a <see cref="ILocationSettings">ILocationSettings</see> instance to the latest version.
        /// </summary>
        /// <param name="settings">The settings instance to convert.</param>
        /// <param name="xml">The xml of the settings that could be used for conversion.</param>
        /// <returns>A boolean indicating if the instance was modified.</returns>
        public bool Convert(ILocationSettings settings, string xml)
        {
            if (settings == null)
            {
                return false;
            }

            // Convert the instance if it is not the latest version already.
            int fromVersion = settings.FormatVersion;
            // In pre-release mode a version-38 store is treated as 37, so the last converter runs
            // again; that mode also leaves the stored version unchanged below.
            if (PreReleaseMode && fromVersion == 38)
                fromVersion--;
            // A version above 38 is treated as current and left alone.
            if (fromVersion < 38)
            {
                bool modified = CreateConverter(fromVersion, 38).Execute(settings, xml);
                if (!PreReleaseMode)
                    settings.FormatVersion = 38;
                return modified;
            }

            return false;
        }
    }
}
