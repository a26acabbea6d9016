using System;

namespace Par.DalneTo.TerminalComponents
{
    /// <summary>
    /// What the host tells the data feed about the terminal it runs on (AddDalneTo's delegate).
    /// </summary>
    public class DataFeedOptions
    {
        public Guid LocationId { get; set; }
        public int TerminalId { get; set; }
        public string? TerminalVersion { get; set; }
        /// <summary>
        /// The outbox database; null keeps it beside the program as DataFeed.db.
        /// </summary>
        public string? ConnectionString { get; set; }
    }
}
