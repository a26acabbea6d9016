using Syrator.Foundation;
using Newtonsoft.Json;
using Pos.Messages;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request that carries one maintenance service error. The binary form is the base request
    /// fields followed by the error object.
    /// </summary>
    [XmlSerializeIgnore]
    public class ReportMaintenanceServiceErrorRequest : RequestBase
    {
        public MaintenanceServiceErrorMessage MaintenanceServiceErrorMessage { get; set; }

        /// <summary>
        /// Default Constructor. Please do not remove this.
        /// </summary>
        public ReportMaintenanceServiceErrorRequest()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="maintenanceServiceErrorMessage">Error object.</param>
        [JsonConstructor]
        public ReportMaintenanceServiceErrorRequest(MaintenanceServiceErrorMessage maintenanceServiceErrorMessage)
        {
            MaintenanceServiceErrorMessage = maintenanceServiceErrorMessage;
        }

        /// <summary>
        /// Read the message using a reader.
        /// </summary>
        /// <param name="reader">The Reader</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);
            // Must stay in the same position as the write below; the reader has no field tags and
            // relies on order alone.
            MaintenanceServiceErrorMessage = reader.ReadObject<MaintenanceServiceErrorMessage>();
        }

        /// <summary>
        /// Write the message using a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            // The cast selects the ISerialize overload of WriteObject for this property type.
            writer.WriteObject((ISerialize)MaintenanceServiceErrorMessage);
        }
    }
}
