using System;
using Syrator;
using Syrator.Foundation;

namespace Pos.State.Events
{
    /// <summary>
    /// This class allows you to reroute a print job
    /// </summary>
    [XmlSerializeIgnore]
    public class ReroutePrintJobEvent : EventBase
    {
        /// <summary>
        /// This event has only a binary form; the class attribute keeps it out of XML, so no named
        /// XML fields exist for it.
        /// </summary>
        private DateTime _expirationDate;
        private PrintJob _printJob;

        /// <summary>
        /// This will return the expiration date
        /// </summary>
        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
        }

        /// <summary>
        /// This will return the print job
        /// </summary>
        public PrintJob PrintJob
        {
            get { return _printJob; }
        }

        /// <summary>
        /// Reroute a print job
        /// </summary>
        public ReroutePrintJobEvent() : base(Event.ReroutedPrintJob, false)
        {
        }

        /// <summary>
        /// Reroute a print job
        /// </summary>
        public ReroutePrintJobEvent(PrintJob printJob, DateTime expirationDate) : this()
        {
            _printJob = printJob;
            _expirationDate = expirationDate;
        }

        #region Read/Save/Write

        /// <summary>
        /// A method to override
        /// </summary>
        protected override void Read(IReader reader)
        {
            // Read parent class
            base.Read(reader);

            // Read values
            _expirationDate = reader.ReadDateTime();
            // The expiration date is read before the print job, matching the order Write uses.
            _printJob = reader.ReadObject<PrintJob>();
        }

        /// <summary>
        /// A method to override
        /// </summary>
        protected override void Write(IWriter writer)
        {
            // Write parent class
            base.Write(writer);

            // Write values
            writer.WriteDateTime(_expirationDate);
            // Write and Read must keep date-then-job order; swapping either side corrupts the
            // stream.
            writer.WriteObject(_printJob);
        }

        #endregion
    }
}
