/*
 * Plain settings for a terminal and its upgrade services, with no logic; under Newtonsoft.Json the
 * terminal type is read and written by enum name.
 */
using System;
using Syrator.Maintenance.WindowsService.Constants;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Pos.InStore.Maintenance.WindowsService.Configurations
{
    public class TransientBmsSettings
    {
        /// <summary>
        /// Nullable, so a missing value stays null rather than becoming false.
        /// </summary>
        public bool? BmsPerformSelfUpgrade { get; set; }
        public Guid LocationId { get; set; }
        public int TerminalId { get; set; }
        public string TerminalLogFileFolder { get; set; }
        public int TerminalNumber { get; set; }

        /// <summary>
        /// With this converter, Json.NET writes the enum name instead of its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TerminalSoftwareType TerminalType { get; set; }

        public string Version { get; set; }
        public string TerminalName { get; set; }

        public Uri UpgradeServiceUrl { get; set; }

        public Uri IsfsUrl { get; set; }
    }
}
