/*
 * Describes one upgrade of a system to a version: when terminals should download it, an optional
 * daily download window, and the installer package for each client type. Records are keyed per
 * system by CreateId and ordered within it by their raw version string. GetVersionComparer and
 * GetVersionOrdinal give numeric version ordering where that is needed. AreEqual compares two
 * records by version, active flag, download timing, window and installer set, and relies on the
 * equality of TimeRange and InstallerRecord.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.UpgradeService.Common.Models
{
    public class UpgradeRecord : UpgradeServiceModel
    {
        public DateTimeOffset? CreatedTime { get; set; }
        public TimeRange DailyDownloadWindow { get; set; } = null;
        /// <summary>
        /// Membership depends on InstallerRecord's Equals and GetHashCode, so each installer needs
        /// a non-empty PackageUrl to be found again.
        /// </summary>
        public HashSet<InstallerRecord> Installers { get; set; } = new HashSet<InstallerRecord>();
        public bool IsActive { get; set; }

        /// <summary>
        /// False while TargetDownloadDateTime is null. Otherwise it becomes true once the current
        /// UTC instant reaches the target. The DateTime is converted to a DateTimeOffset with
        /// offset zero, so the comparison is by instant.
        /// </summary>
        public bool ShouldDownloadNow
        {
            get
            {
                var timeNow = DateTime.UtcNow;

                return TargetDownloadDateTime.HasValue && timeNow >= TargetDownloadDateTime;
            }
        }

        public string SystemId { get; set; }
        public DateTimeOffset? TargetDownloadDateTime { get; set; }
        public string Version { get; set; }

        public UpgradeRecord() : base(DataType.UpgradeRecord)
        {
        }

        public UpgradeRecord(string systemId, string version, bool isActive) : base(DataType.UpgradeRecord)
        {
            SystemId = systemId;
            Version = version;
            IsActive = isActive;
            CreatedTime = DateTimeOffset.UtcNow;
        }

        public override string CreateId()
        {
            return CreateId(SystemId);
        }

        public static string CreateId(string systemId)
        {
            return $"system_{systemId}_{DataType.UpgradeRecord.ToString()}";
        }

        public override string CreateSortKey()
        {
            return CreateSortKey(Version);
        }

        /// <summary>
        /// The version string is used verbatim, so records sort as text: "10.0.0" comes before
        /// "9.0.0".
        /// </summary>
        public static string CreateSortKey(string version)
        {
            return version;
        }

        /// <summary>
        /// If both strings parse as System.Version, they are compared numerically, so "10.2.0" is
        /// greater than "9.5.1". If either fails to parse (null included), they fall back to
        /// ordinal string order, where "10.2.0" is less than "9.5.1".
        /// </summary>
        public static IComparer<string> GetVersionComparer()
        {
            return Comparer<string>.Create((a, b) =>
            {
                Version lhs;
                Version rhs;
                if(System.Version.TryParse(a, out lhs) && System.Version.TryParse(b, out rhs))
                {
                    return lhs.CompareTo(rhs);
                }
                return string.CompareOrdinal(a, b);
            });
        }

        /// <summary>
        /// Needs at least three dot-separated integer parts; fewer parts or non-numbers throw, and
        /// any fourth part is ignored. Example: "5.12.3" gives 3 + 12 * 100000 + 5 * 1000000 =
        /// 6200003.
        /// </summary>
        public long GetVersionOrdinal()
        {
            var subVersions = Version.Split(new[] { '.' });
            return long.Parse(subVersions[2]) + long.Parse(subVersions[1]) * 100000 + long.Parse(subVersions[0]) * 1000000;
        }

        /// <summary>
        /// SystemId and CreatedTime take no part in this comparison.
        /// </summary>
        public bool AreEqual(UpgradeRecord other)
        {
            if (GetVersionComparer().Compare(Version, other.Version) != 0)
            {
                return false;
            }

            // If the other record has no TargetDownloadDateTime, the result is false, so records
            // without a target never count as equal.
            if (string.IsNullOrEmpty(other.TargetDownloadDateTime?.ToString()))
            {
                return false;
            }

            // These two checks return false when only one side has a download window.
            if (DailyDownloadWindow == null && other.DailyDownloadWindow != null)
            {
                return false;
            }

            if (DailyDownloadWindow != null && other.DailyDownloadWindow == null)
            {
                return false;
            }

            // Target times are compared as UTC instants, so the same moment written with different
            // offsets still matches.
            if ((IsActive != other.IsActive)
                || (DailyDownloadWindow != null && !DailyDownloadWindow.Equals(other.DailyDownloadWindow))
                || (TargetDownloadDateTime?.UtcDateTime != other.TargetDownloadDateTime?.UtcDateTime))
            {
                return false;
            }

            // Comparing counts first and then testing each of this record's installers in the
            // other set means both sets must hold the same installers.
            if (other.Installers == null || Installers.Count != other.Installers.Count)
            {
                return false;
            }

            foreach (var installer in Installers)
            {
                if (!other.Installers.Contains(installer))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// TargetDownloadDateTime is written twice, once in its own offset and once in UTC.
        /// </summary>
        public override string ToString()
        {
            string r = " Version:" + Version + ",  TargetDownloadDateTime:" + TargetDownloadDateTime?.ToString() + ","
                        + string.Format(" IsActive: {0}, DailyDownloadWindow: {1}, TargetDownloadDateTime: {2}"
                        , IsActive, DailyDownloadWindow, TargetDownloadDateTime?.UtcDateTime) + " Installers:[";
            foreach (var installer in Installers)
            {
                r += string.Format("ClientType: {0}, PackageUrl: {1},", installer.ClientType, installer.PackageUrl);
            }
            // Removes the comma after the last installer. With no installers the text ends in "["
            // and the list prints as "[]".
            if (r.EndsWith(","))
            {
                r = r.Remove(r.Length - 1, 1);
            }
            r += "]";
            return r;
        }
    }
}
