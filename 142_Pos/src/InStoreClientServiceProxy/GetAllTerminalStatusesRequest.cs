/*
 * Request message carrying only a group GUID, so its wire form is that single identifier, read and
 * written with the GUID calls.
 */
using System;
using Syrator.Foundation;
using Pos.InStoreClientService.Message;

namespace Pos.InStoreClientServiceProxy
{
    public class GetAllTerminalStatusesRequest : ISerialize
    {
        public Guid _groupId;

        public GetAllTerminalStatusesRequest () {}

        public GetAllTerminalStatusesRequest (Guid groupId)
        {
            _groupId = groupId;
        }

        void ISerialize.Read (IReader reader)
        {
            _groupId = reader.ReadGuid();
        }

        void ISerialize.Write (IWriter writer)
        {
            writer.WriteGuid(_groupId);
        }
    }
}
