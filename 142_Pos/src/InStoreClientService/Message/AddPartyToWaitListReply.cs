/*
 * Reply holding the Guid of a new wait-list entry. Its explicit ISerialize members read and write
 * only that one Guid, with nothing before or after it.
 */
namespace Pos.InStoreClientService.Message
{
    using System;
    using Syrator.Foundation;
    using Newtonsoft.Json;

    [XmlSerializeIgnore]
    public class AddPartyToWaitListReply : ISerialize
    {
        public Guid EntryId { get; set; }

        public AddPartyToWaitListReply()
        {
        }

        [JsonConstructor]
        public AddPartyToWaitListReply(Guid entryId)
        {
            EntryId = entryId;
        }

        void ISerialize.Read(IReader reader)
        {
            EntryId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(EntryId);
        }
    }
}
