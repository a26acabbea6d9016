/*
 * Returns a group Guid and four ID lists as a reply serialized through explicit ISerialize
 * methods. Image and sound IDs are IdList values; location and web content IDs are GuidList
 * values.
 */
using Syrator.Foundation;
using System;

namespace Pos.InStoreClientService.Message
{
    public class GetValidateNodeSettingsContextReply : ISerialize
    {
        public Guid GroupId { get; set; }
        public IdList ImageIds { get; set; }
        public GuidList LocationIds { get; set; }
        public IdList SoundIds { get; set; }
        public GuidList WebContentIds { get; set; }

        /// <summary>
        /// Leaves all four lists null until Read or a property setter assigns them.
        /// </summary>
        public GetValidateNodeSettingsContextReply()
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public GetValidateNodeSettingsContextReply(Guid groupId, IdList imageIds, GuidList locationIds, IdList soundIds, GuidList webContentIds)
        {
            this.GroupId = groupId;
            this.ImageIds = imageIds;
            this.LocationIds = locationIds;
            this.SoundIds = soundIds;
            this.WebContentIds = webContentIds;
        }

        /// <summary>
        /// Reads in the order group, images, locations, sounds, web content, alternating IdList and
        /// GuidList. Write keeps the same order, and both methods must change together because
        /// adjacent lists differ in type.
        /// </summary>
        void ISerialize.Read(IReader reader)
        {
            this.GroupId = reader.ReadGuid();
            this.ImageIds = reader.ReadObject<IdList>();
            this.LocationIds = reader.ReadObject<GuidList>();
            this.SoundIds = reader.ReadObject<IdList>();
            this.WebContentIds = reader.ReadObject<GuidList>();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(this.GroupId);
            writer.WriteObject(this.ImageIds);
            writer.WriteObject(this.LocationIds);
            writer.WriteObject(this.SoundIds);
            writer.WriteObject(this.WebContentIds);
        }
    }
}
