using Syrator.Foundation;
using Pos.Synchronization;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Message to read or write the synchronization groups.
    /// </summary>
    public class SynchronizeLocalNonStateDataRequest : RequestBase
    {
        /// <summary>
        /// The synchronization groups.
        /// </summary>
        public SynchronizationGroups Groups { get; set; }

        /// <summary>
        /// Default Constructor. Please do not remove.
        /// </summary>
        public SynchronizeLocalNonStateDataRequest()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public SynchronizeLocalNonStateDataRequest(SynchronizationGroups groups)
        {
            // Unlike the reply, this request uses the plain WriteObject, so Groups is expected to
            // be set before sending.
            Groups = groups;
        }


        /// <summary>
        /// Read the message using a reader.
        /// </summary>
        /// <param name="reader">The Reader</param>
        protected override void Read(IReader reader)
        {
            base.Read(reader);            
            // The plain ReadObject must pair with the plain WriteObject in Write; switching only
            // one side to the Null form breaks decoding.
            Groups = reader.ReadObject<SynchronizationGroups>();
        }

        /// <summary>
        /// Write the message using a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteObject(Groups);
        }
    }
}
