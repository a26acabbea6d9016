/*
 * Request message that names a web content item by a group GUID and a content GUID, serialized in
 * that order.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class DeleteWebContentRequest : ISerialize
    {
        public Guid _groupId;
        public Guid _webContentId;

        public DeleteWebContentRequest () {}

        public DeleteWebContentRequest (Guid groupId, Guid webContentId)
        {
            _groupId = groupId;
            _webContentId = webContentId;
        }

        /// <summary>
        /// Group comes before content id on both sides, and both are GUIDs, so swapping the order
        /// in only one method would silently exchange the two values.
        /// </summary>
        void ISerialize.Read (IReader reader)
        {
            _groupId = reader.ReadGuid();
            _webContentId = reader.ReadGuid();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteGuid(_groupId);
            writer.WriteGuid(_webContentId);
        }
    }
}
