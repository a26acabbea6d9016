/*
 * Holds the library's settings: location and business keys, environment, client secret, retry and
 * queueing switches, URLs, TCP options, terminal, log level, POS and app details, and a nested
 * queue-service block. None of these members carries a JSON attribute, so any JSON read into them
 * must use the property names as keys.
 */
using Newtonsoft.Json;
using Fenletec.PosLib.Common.Enums;
namespace Fenletec.PosLib.Common.Models
{
    public class FenletecConfiguration
    {
        #region Public Properties
        public string LocationKey { get; set; }
        public string BusinessKey { get; set; }
        public Enums.FenletecEnvironment Environment { get; set; }
        public string ClientSecret { get; set; }
        public bool IsRetryCalls { get; set; }
        public bool IsQueueingEnabled { get; set; }
        public string POSUrl { get; set; }
        public string ISLUrl { get; set; }
        public string ConfigPath { get; set; }
        public bool EnableTCP { get; set; }
        public TCP TCP { get; set; }
        public string TerminalID { get; set; }
        public int LogLevel { get; set; }
        public string POSType { get; set; }
        public string POSVersion { get; set; }
        public string AppVersion { get; set; }
        /// <summary>
        /// Null until assigned. QueueServiceConfiguration below holds a log upload URL, schedule
        /// numbers, day counts for kept records, and an ImmutableConfig switch.
        /// </summary>
        public QueueServiceConfiguration QSConfig { get; set; }
        #endregion
    }
    public class QueueServiceConfiguration
    {
        #region Public Properties
        public string LogUploadUrl { get; set; }
        public int DaystoKeepRecordPendingRequest { get; set; }
        public int DaystoKeepRecordTransaction { get; set; }
        public int LogUploadScheduleHour { get; set; }
        public int LogUploadScheduleMin { get; set; }
        public int LogUploadScheduleInterval { get; set; }
        public bool ImmutableConfig { get; set; }
        #endregion
    }
}
