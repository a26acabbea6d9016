/*
 * One journal entry tied to an order, terminal, employee and business date, holding an opaque Data
 * string.
 */
namespace Syrator.InStoreFrontendService.Contracts.Journal
{
    using System;

    public class JournalRow
    {
        public DateTime BusinessDate { get; set; }

        public DateTimeOffset Created { get; set; }

        public string Data { get; set; }

        public int EmployeeId { get; set; }

        public DateTimeOffset Modified { get; set; }

        public long OrderId { get; set; }

        public int Sequence { get; set; }

        public int Source { get; set; }

        public int SourceSequence { get; set; }

        /// <summary>
        /// A byte, so only values 0 to 255 fit; SetSequenceStatusCommand carries statuses as int.
        /// </summary>
        public byte Status { get; set; }

        public int TerminalId { get; set; }

        public string Type { get; set; }
    }
}
