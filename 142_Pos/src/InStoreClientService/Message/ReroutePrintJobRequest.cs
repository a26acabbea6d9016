/*
 * Sends a PrintJob object and an expiration DateTime. Write emits the job through the Null object
 * pair after the base fields, then the date, and Read takes them back in that order.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Reroutes a print job, keeping it until its expiration date.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReroutePrintJobRequest : RequestBase
    {
        public PrintJob PrintJob { get; private set; }

        public DateTime ExpirationDate { get; private set; }

        /// <summary>
        /// Leaves PrintJob null and ExpirationDate at DateTime.MinValue until Read or a caller
        /// fills them.
        /// </summary>
        public ReroutePrintJobRequest()
        {
        }

        [JsonConstructor]
        public ReroutePrintJobRequest(PrintJob printJob, DateTime expirationDate)
        {
            PrintJob = printJob;
            ExpirationDate = expirationDate;
        }

        protected override void Read(IReader reader)
        {
            base.Read(reader);
            PrintJob = reader.ReadObjectNull<PrintJob>();
            ExpirationDate = reader.ReadDateTime();
        }

        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObjectNull(PrintJob);
            writer.WriteDateTime(ExpirationDate);
        }
    }
}
