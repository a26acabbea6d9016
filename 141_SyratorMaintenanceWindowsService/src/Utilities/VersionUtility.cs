/*
 * Parses version strings with System.Version and compares them; strings that fail to parse make
 * the equality check false, make the comparison return -2, and are skipped when searching for the
 * latest version. The latest version is found by repeatedly dropping the smaller of the first two
 * parsed versions until one remains. Exceptions in the equality check and the latest-version
 * search are logged and turned into false or null.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using Syrator.Maintenance.WindowsService.Interfaces;


namespace Syrator.Maintenance.WindowsService.Utilities
{
    public class VersionUtility : IVersionUtility
    {
        private readonly ILogger _logger;

        public VersionUtility(ILogger<VersionUtility> logger)
        {
            _logger = logger;
        }

        public bool AreVersionsEqual(string versionAsStringA, string versionAsStringB)
        {
            try
            {
                // True only when both strings parse and match in every component, so "1.2" and
                // "1.2.0" are not equal because the first has no build number.
                if (Version.TryParse(versionAsStringA, out Version versionA) &&
                    Version.TryParse(versionAsStringB, out Version versionB) &&
                    versionA.Equals(versionB))
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "FAILED to discern if the VERSIONS are EQUAL due to an EXCEPTION");
                return false;
            }
        }

        /// <inheritdoc/>
        public int CompareVersions(string versionAsStringA, string versionAsStringB)
        {
            if (Version.TryParse(versionAsStringA, out Version versionA) &&
                Version.TryParse(versionAsStringB, out Version versionB))
            {
                return versionA.CompareTo(versionB);
            }

            // -2 signals that at least one string could not be parsed.
            return -2;
        }

        /// <param name="versionsAsStrings">Array of version numbers as string</param>
        public string FindLatestVersion(params string[] versionsAsStrings)
        {
            if (versionsAsStrings == null || versionsAsStrings.Length == 0)
            {
                return null; // Better to return null as there is nothing to compare
            }
            try
            {                
                var versions = new List<Version>();
                // Null or unparseable entries are skipped silently, so the result may come from
                // only part of the input.
                foreach (string s in versionsAsStrings)
                {
                    if (Version.TryParse(s, out Version version))
                    {
                        versions.Add(version);
                    }
                }

                if (versions.Count == 0) // Nothing to compare
                {
                    return null;
                }
                else if (versions.Count == 1) // No need to compare
                {
                    return versions[0].ToString();
                }

                do
                {
                    //At this point, the list contains atleast 2 Versions
                    Version v1 = versions[0];
                    Version v2 = versions[1];

                    // On a tie the first element is removed, which leaves an equal version. For
                    // example, ["1.0","2.0","1.5"] drops 1.0 and then 1.5, leaving 2.0.
                    if (v1.CompareTo(v2) <= 0)
                    {
                        versions.Remove(v1);
                    }
                    else
                    {
                        versions.Remove(v2);
                    }
                } while (versions.Count > 1);

                // Returns the parsed version's text, not the input string, so "01.2" comes back as
                // "1.2".
                return versions[0].ToString();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "FAILED to discern the LATEST VERSION due to an EXCEPTION");
                return null;
            }
        }
    }
}
