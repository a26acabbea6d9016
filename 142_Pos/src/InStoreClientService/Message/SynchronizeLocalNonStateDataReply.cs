using Syrator.Foundation;
using Pos.Synchronization;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Message to read or write the synchronization groups.
    /// </summary>
    public class SynchronizeLocalNonStateDataReply : ISerialize
    {
        /// <summary>
        /// The synchronization groups.
        /// </summary>
        public SynchronizationGroups Groups { get; set; }

        /// <summary>
        /// Default Constructor. Please do not remove.
        /// </summary>
        public SynchronizeLocalNonStateDataReply()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [JsonConstructor]
        public SynchronizeLocalNonStateDataReply(SynchronizationGroups groups)
        {
            // Null is allowed; Read and Write use the null-aware object calls.
            Groups = groups;
        }
        
        /// <summary>
        /// Read the message using a reader.
        /// </summary>
        /// <param name="reader">The Reader</param>
        void ISerialize.Read(IReader reader)
        {
            // Groups may be absent; the Null variants keep a presence marker so null survives the
            // round trip.
            Groups = reader.ReadObjectNull<SynchronizationGroups>();
        }

        /// <summary>
        /// Write the message using a writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        void ISerialize.Write(IWriter writer)
        {
            // Must pair with ReadObjectNull above; mixing the null-aware and plain forms shifts
            // the stream.
            writer.WriteObjectNull(Groups);
        }
    }
}
