/*
 * Resolves time zone ids to TimeZoneInfo through a dictionary of the system's zones, built once
 * when the type is first used. Ids missing from that dictionary fall back to TimeZoneConverter.
 * ConvertLegacyIdToNewId turns numeric legacy codes into the Windows zone names defined as
 * constants below. GetTimeZoneOffset resolves the zone through GetById and reports its UTC offset
 * for a date in hours.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Settings.Common
{
    public static class TimeZoneHelper
    {
        static TimeZoneHelper()
        {
            // ToDictionary throws if two system zones share an Id, which would fail type
            // initialization; keys use the default case-sensitive comparer.
            TimeZones = TimeZoneInfo.GetSystemTimeZones().ToDictionary(i => i.Id);
        }

        public static Dictionary<string, TimeZoneInfo> TimeZones { get; }

        public static string ConvertLegacyIdToNewId(string legacyId)
        {
            // Null, empty or whitespace input becomes "0", which parses and falls to the Pacific
            // default; non-numeric ids such as "Eastern Standard Time" fail parsing and are
            // returned unchanged.
            if (!int.TryParse(!string.IsNullOrWhiteSpace(legacyId) ? legacyId : "0", out var intId))
            {
                return legacyId;
            }

            switch (intId)
            {
                case 1:
                    return EasternStandardTime;
                case 2:
                    return CentralStandardTime;
                case 3:
                    return MountainStandardTime;
                case 4:
                    return AlaskanStandardTime;
                case 5:
                    return HawaiianStandardTime;
                case 7:
                    return UsMountainStandardTime;
                case 8:
                    return AtlanticStandardTime;
                case 9:
                    return CanadaCentralStandardTime;
                case 10:
                    return IndiaStandardTime;
                // Every unlisted number lands here, for example "0", "6" or "-1", all giving
                // Pacific Standard Time.
                default:
                    return PacificStandardTime;
            }
        }

        public static TimeZoneInfo GetById(string timeZoneId)
        {
            if (string.IsNullOrWhiteSpace(timeZoneId))
            {
                throw new ArgumentException($"timeZoneId is invalid: {timeZoneId}");
            }

            // The lookup is case-sensitive. Where the system names its zones otherwise (IANA ids
            // under Mono on Linux), a Windows id is converted; an unknown id throws
            // TimeZoneNotFoundException.
            return TimeZones.TryGetValue(timeZoneId, out var timeZone)
                ? timeZone
                : TimeZoneConverter.TZConvert.GetTimeZoneInfo(timeZoneId);
        }

        public static double GetTimeZoneOffset(string timeZoneId, DateTime date)
        {
            // A Local value is relabeled Unspecified so GetUtcOffset reads the clock time as time
            // in the target zone instead of converting it from the machine's zone.
            if (date.Kind == DateTimeKind.Local)
            {
                date = DateTime.SpecifyKind(date, DateTimeKind.Unspecified);
            }

            var timezone = GetById(timeZoneId);

            // Hours are fractional and depend on the date: India Standard Time gives 5.5, while
            // Eastern Standard Time gives -5 in January and -4 in July.
            return timezone.GetUtcOffset(date).TotalHours;
        }

        #region "Timezone Constants"

        /// <summary>
        /// Windows zone ids; ConvertLegacyIdToNewId can return each of them except GmtStandardTime.
        /// </summary>
        public const string AlaskanStandardTime = "Alaskan Standard Time";
        public const string AtlanticStandardTime = "Atlantic Standard Time";
        public const string CanadaCentralStandardTime = "Canada Central Standard Time";
        public const string CentralStandardTime = "Central Standard Time";
        public const string EasternStandardTime = "Eastern Standard Time";
        public const string GmtStandardTime = "GMT Standard Time";
        public const string HawaiianStandardTime = "Hawaiian Standard Time";
        public const string MountainStandardTime = "Mountain Standard Time";
        public const string PacificStandardTime = "Pacific Standard Time";
        public const string UsMountainStandardTime = "US Mountain Standard Time";
        public const string IndiaStandardTime = "India Standard Time";

        #endregion
    }
}
