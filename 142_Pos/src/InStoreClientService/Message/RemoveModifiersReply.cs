/*
 * Returns a list of entry IDs. The property has only a getter; the list starts empty under the
 * parameterless constructor and is replaced wholesale by Read.
 */
using Syrator.Foundation;

namespace Pos.InStoreClientService.Message
{
    [XmlSerializeIgnore]
    public class RemoveModifiersReply : ISerialize
    {
        private IdList _entryIds;
        public IdList EntryIds
        {
            get { return _entryIds; }
        }

        public RemoveModifiersReply()
        {
            _entryIds = new IdList();
        }

        [Newtonsoft.Json.JsonConstructor]
        public RemoveModifiersReply(IdList entryIds)
        {
            _entryIds = entryIds;
        }

        /// <summary>
        /// Explicit ISerialize members, reachable only through an ISerialize reference.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            _entryIds = reader.ReadObject<IdList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(_entryIds);
        }
    }
}
