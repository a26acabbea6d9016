namespace Pos.Register.Data.DataAccess
{
    /// <summary>
    /// Bound from configuration through IOptions. The minimum value is declared here, but this
    /// class does not enforce it.
    /// </summary>
    public class JournalEventLogOptions
    {
        public const string BackupRetentionPeriodInDaysConfig = "BackupRetentionPeriodInDays";

        // The default retention period of backup databases.
        public const int DefaultBackupRetentionPeriodInDays = 30;

        // The minimum retention period of backup databases.
        public const int MinimumBackupRetentionPeriodInDays = 7;

        public string DatabaseName { get; set; }
        /// <summary>
        /// The number of days of journal events to keep before they are purged; this defaults to
        /// 30.
        /// </summary>
        public int NumberDaysToStore { get; set; } = DefaultBackupRetentionPeriodInDays;
    }
}
