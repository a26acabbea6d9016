using Syrator.Foundation;
using Newtonsoft.Json;
using System;

namespace Pos.InStoreClientService.Message
{
    /// <summary>
    /// Request from a client to remove an entry from the wait list
    /// </summary>
    [XmlSerializeIgnore]
    public class RemovePartyFromWaitListRequest : RequestBase
    {
        /// <summary>
        /// Gets or sets ID of party entry to remove
        /// </summary>
        public Guid EntryId { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePartyFromWaitListRequest"/> class.
        /// </summary>
        /// <param name="entryId"></param>
        [JsonConstructor]
        public RemovePartyFromWaitListRequest(Guid entryId)
        {
            // Guid is a value type, so EntryId is never null. The default constructor leaves it as
            // Guid.Empty.
            EntryId = entryId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemovePartyFromWaitListRequest"/> class.
        /// </summary>
        public RemovePartyFromWaitListRequest()
        {
        }

        /// <summary>
        /// Read function implementation for the class
        /// </summary>
        protected override void Read(IReader reader)
        {
            base.Read(reader);

            // The Guid is the only field after the base fields.
            EntryId = reader.ReadGuid();
        }

        /// <summary>
        /// Write function implementation for the class
        /// </summary>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.WriteGuid(EntryId);
        }
    }
}
