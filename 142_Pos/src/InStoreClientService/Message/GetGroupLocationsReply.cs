/*
 * Returns a group location collection serialized as a single nested object. ISerialize is
 * implemented directly with no virtual hooks, so the format is fixed here. The parameterless form
 * leaves Locations null until Read or the setter fills it.
 */
namespace Pos.InStoreClientService.Message
{
    using Syrator.Foundation;
    using Newtonsoft.Json;
    using Pos.Groups;

    public class GetGroupLocationsReply : ISerialize
    {
        public GroupLocationCollection Locations { get; set; }

        public GetGroupLocationsReply()
        {
        }

        [JsonConstructor]
        public GetGroupLocationsReply(GroupLocationCollection locations)
        {
            Locations = locations;
        }

        void ISerialize.Read(IReader reader)
        {
            Locations = reader.ReadObject<GroupLocationCollection>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteObject(Locations);
        }
    }
}
