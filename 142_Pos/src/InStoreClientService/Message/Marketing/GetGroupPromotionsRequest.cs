/*
 * Requests the promotions of one group by its Guid, which is the only field written and read. It
 * implements ISerialize directly rather than deriving from RequestBase, so no base fields come
 * before the group id.
 */
using System;
using Syrator.Foundation;
using Newtonsoft.Json;

namespace Pos.InStoreClientService.Message.Marketing
{
    public class GetGroupPromotionsRequest : ISerialize
    {
        public Guid GroupId { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public GetGroupPromotionsRequest()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [JsonConstructor]
        public GetGroupPromotionsRequest(Guid groupId)
        {
            GroupId = groupId;
        }

        void ISerialize.Read(IReader reader)
        {
            GroupId = reader.ReadGuid();
        }

        void ISerialize.Write(IWriter writer)
        {
            writer.WriteGuid(GroupId);
        }
    }
}
