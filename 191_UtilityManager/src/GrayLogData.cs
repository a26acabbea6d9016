namespace UtilityManager
{
    /// <summary>
    /// Terminal and store ids that the log lines of one terminal carry to Graylog.
    /// </summary>
    public class GrayLogData
    {
        public string TerminalId { get; set; }
        public string StoreId { get; set; }
    }
}
