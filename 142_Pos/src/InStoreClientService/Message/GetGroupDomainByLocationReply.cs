/*
 * Returns a group domain that may be absent. The [SerializeNull] property goes through the Null
 * variants in both Read and Write, so an absent domain can be sent. The explicit ISerialize
 * members forward to the protected virtual methods, which a subclass may override.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.Groups;

    [XmlSerializeIgnore]
    public class GetGroupDomainByLocationReply : ISerialize
    {
        [SerializeNull]
        public GroupDomain GroupDomain { get; set; }

        public GetGroupDomainByLocationReply()
        {
        }

        [JsonConstructor]
        public GetGroupDomainByLocationReply(GroupDomain groupDomain)
        {
            GroupDomain = groupDomain;
        }

        protected virtual void Read(IReader reader)
        {
            GroupDomain = reader.ReadObjectNull<GroupDomain>();
        }

        protected virtual void Write(IWriter writer)
        {
            writer.WriteObjectNull(GroupDomain);
        }

        void ISerialize.Read(IReader reader)
        {
            Read(reader);
        }

        void ISerialize.Write(IWriter writer)
        {
            Write(writer);
        }
    }
}
